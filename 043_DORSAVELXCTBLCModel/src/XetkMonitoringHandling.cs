#pragma warning disable 1591, 1587, 1591, 1658
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Xml.XPath;
using FunctionLibrary;
namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Instanciation of the structured functionality of the XETK userMode.
    /// </summary>
    public class XetkMonitoringHandling : IXetkMonitoringHandling
    {
        #region Attributes
        private const string A2L_FILE_PATH = "CombinedMonitoringVariables.a2l";

        //! This is the address space of the XETK Monitoring variables
        private const uint XETK_MONITORING_ADDRESS_SPACE = 0xFD;
        //! This is the hard-coded memory page of the XETK Monitoring variables
        private const uint XETK_MONITORING_MEMORY_PAGE = 0x00;

        //! This is the containing upload configuration address of the monitoring variables.
        private uint _uploadConfigStartAddress;
        //! This is the containing upload configuration size of the monitoring variables.
        private uint _uploadConfigSize;

        // Checking the addresses for standard user mode USRCONFIG list.
        private uint _standardStartAddress;
        private uint _standardEndAddress;
        // Checking the addresses for extended user mode USRCONFIG list.
        private uint _extendedStartAddress;
        private uint _extendedEndAddress;

        private bool _applyDisplayTransformation;
        private string _a2lNamePrefix;

        private readonly List<IXetkMonitoringVariable> _monitoringVariablesList;
        private readonly Dictionary<string, XetkMonitoringCompuMethod> _compuMethods;

        private bool _isFeatureSupported;
        #endregion Attributes
        //! Constructor of the XetkMonitoringHandling class.
        public XetkMonitoringHandling()
        {
            _monitoringVariablesList = new List<IXetkMonitoringVariable>();
            _compuMethods = new Dictionary<string, XetkMonitoringCompuMethod>();
        }

        /// <summary>
        /// Property indicating whether the XETK monitoring feature is supported or not.
        /// </summary>
        public bool IsSupportedByDevice
        {
            get { return _isFeatureSupported; }
        }

        /// <summary>
        /// Information telling if the A2L shall be exported or not.
        /// </summary>
        private bool _a2lExport = true;

        /// <summary>
        /// The address space of the XETK Monitoring variables.
        /// </summary>
        public uint UploadConfigAddressSpace
        {
            get { return XETK_MONITORING_ADDRESS_SPACE; }
        }
        /// <summary>
        /// This is the hard-coded memory page of the XETK Monitoring variables.
        /// </summary>
        public uint UploadConfigMemoryPage
        {
            get { return XETK_MONITORING_MEMORY_PAGE; }
        }
        /// <summary>
        /// Byte-wise used start address, encloses all USRCONFIG monitoring variables.
        /// Includes preamble if necessary (first flag byte).
        /// </summary>
        public uint UploadConfigAddress
        {
            get { return _uploadConfigStartAddress; }
        }
        /// <summary>
        /// Size of the used upload configuration area.
        /// </summary>
        public uint UploadConfigSize
        {
            get { return _uploadConfigSize; }
        }
        /// <summary>
        /// Apply compu method transformations and deliver values from XETK (in contrast to applying numeric values only).
        /// </summary>
        public bool ApplyDisplayTransformation
        {
            get { return _applyDisplayTransformation; }
        }
        public IXetkMonitoringVariable[] XetkMonitoringVariables
        {
            get { return _monitoringVariablesList.ToArray(); }
        }

        public bool A2LExport
        {
            get { return _a2lExport; }
        }

        public void Load(XmlElement element, IXetkIdentification etkIdent)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                // Retrieve XML file absolute file name
                string monVarFilePath = string.Empty;
                switch (node.Name)
                {
                    case "StandardUserMode":
                        monVarFilePath = ModelHelpers.RetrieveAbsolutFilePath(node);
                        break;
                    case "ApplyDisplayTransformation":
                        // bool.Parse only accepts "True" or "False" in any case. Any other text
                        // throws FormatException, which is not caught here.
                        _applyDisplayTransformation = bool.Parse(node.InnerText);
                        break;
                    case "A2LExport":
                        _a2lExport = bool.Parse(node.InnerText);
                        break;
                }
                // Only the StandardUserMode child carries a path. Each existing file is parsed in
                // document order, and its variables are appended to the same list.
                if ((monVarFilePath.Length > 0) && File.Exists(monVarFilePath))
                {
                    // Parse monitoring variables XML
                    ParseMonVarXml(monVarFilePath, etkIdent);
                }
            }
        }

        private void ParseMonVarXml(string filePath, IXetkIdentification etkident)
        {
            // Import monitoring variables from XMLs
            var monVarDoc = new XmlDocument();
            monVarDoc.Load(filePath);
            var sd = monVarDoc.SelectSingleNode("MonitorVariables");

            // Create compu methods list from parsed XML
            var compuMethodsNode = sd.SelectSingleNode("CompuMethods");
            ParseCompumethods(compuMethodsNode);

            var monVarNode = sd.SelectSingleNode("Variables");
            _a2lNamePrefix = monVarNode.SelectSingleNode("A2Lprefix").InnerText;

            List<XmlNode> monVarRelevantList = new List<XmlNode>();

            var monVarNodeList = monVarNode.SelectNodes("Variable");

            // Create relevant monitoring variable list
            foreach (XmlNode variable in monVarNodeList)
            {
                // The filter runs before the address range is computed, so other devices'
                // variables never affect the upload area or the offsets.
                if (IsVariableRelevantforETK(variable, etkident))
                {
                    monVarRelevantList.Add(variable);
                }
            }

            CreateXetkUploadConfigurationXml(monVarRelevantList);
            CreateMonitoringVariablesXml(monVarRelevantList);
        }

        private void ParseCompumethods(XmlNode compuMethodsNode)
        {
            XetkMonitoringCompuMethod compuMethodInst = null;
            foreach (XmlNode compuMethod in compuMethodsNode.SelectNodes("CompuMethod"))
            {
                compuMethodInst = new XetkMonitoringCompuMethod();

                string name = compuMethod.SelectSingleNode("Name").InnerText;
                compuMethodInst.Name = name;
                string description = compuMethod.SelectSingleNode("Description").InnerText;
                compuMethodInst.Description = description;
                compuMethodInst.Format = compuMethod.SelectSingleNode("Format").InnerText;

                var unitNode = compuMethod.SelectSingleNode("Unit");
                // Unit is the only optional child. A missing Name, Description, Format or Coeffs
                // makes InnerText throw NullReferenceException.
                compuMethodInst.Unit = unitNode?.InnerText; // optional tag
                compuMethodInst.Coeffs = compuMethod.SelectSingleNode("Coeffs").InnerText;

                // Add throws ArgumentException on a duplicate name, so every CompuMethod name must
                // be unique across all loaded files.
                _compuMethods.Add(name, compuMethodInst);
            }
        }

        private void CreateMonitoringVariablesXml(List<XmlNode> monVars)
        {
            try
            {
                foreach (var variable in monVars)
                {
                    var monVar = new XetkMonitoringVariable(_applyDisplayTransformation);

                    //Compound name is <A2L-prefix>_<Family>_<Name> because of multi-ECUs
                    string family = variable.SelectSingleNode("Family").InnerText;
                    string varName = variable.SelectSingleNode("Name").InnerText;
                    // The prefix is joined directly to the family with no separator. Only the
                    // family and the name are joined with "_".
                    monVar.Name = _a2lNamePrefix + family + "_" + varName;

                    monVar.Description = variable.SelectSingleNode("Information").InnerText;
                    string dataType = variable.SelectSingleNode("Type").InnerText;
                    DataType type = (DataType)(Enum.Parse(typeof(DataType), dataType));
                    monVar.Size = DataTypeSize(type);
                    monVar.DataType = type;

                    monVar.Address = Converters.GetUintValue(variable.SelectSingleNode("Address").InnerText);
                    monVar.AddressExtension = XETK_MONITORING_ADDRESS_SPACE;
                    string xetkMode = variable.SelectSingleNode("Mode").InnerText;
                    EXetkMonVarUserMode userMode = (EXetkMonVarUserMode)(Enum.Parse(typeof(EXetkMonVarUserMode), xetkMode));
                    monVar.UserMode = userMode;

                    // After calculation of the start address of the monitoring variables we can compute the buffer offset.
                    monVar.BufferOffset = monVar.Address - _uploadConfigStartAddress;

                    monVar.Group = variable.SelectSingleNode("Group").InnerText;

                    string compuMethodName = variable.SelectSingleNode("CompuMethod").InnerText;
                    XetkMonitoringCompuMethod compuMethod = null;
                    // If the name is unknown, compuMethod stays null and the next line throws
                    // NullReferenceException. That exception is not in the filter below, so it
                    // escapes this method.
                    _compuMethods.TryGetValue(compuMethodName, out compuMethod);
                    monVar.Reference = compuMethod.Name;
                    monVar.CompuMethod = compuMethod;
                    _monitoringVariablesList.Add(monVar);
                }
                // If there is at least one variable available then set flag supported and sort list via address.
                if (_monitoringVariablesList.Count > 0)
                {
                    _isFeatureSupported = true;

                    // Sorting only happens after every variable is added, so callers see the list
                    // in address order, not file order.
                    _monitoringVariablesList.Sort((x, y) => x.Address.CompareTo(y.Address));
                }
            }
            catch (Exception exc) when (exc is System.Xml.XmlException ||
                                        exc is System.Xml.XPath.XPathException ||
                                        exc is System.ArgumentNullException ||
                                        exc is System.FormatException ||
                                        exc is System.OverflowException)
            {
                _isFeatureSupported = false;
            }
        }

        /// <summary>
        /// Types not listed return 0. The range calculation then treats such a variable as ending
        /// one byte before its address.
        /// </summary>
        private static uint DataTypeSize(DataType type)
        {
            switch (type)
            {
                case DataType.UINT8:
                    return 1;
                case DataType.UINT16:
                    return 2;
                case DataType.UINT32:
                case DataType.FLOAT32_IEEE:
                    return 4;
                default:
                    return 0;
            }
        }

        private void CreateXetkUploadConfigurationXml(List<XmlNode> monVars)
        {
            bool atLeastOneStandardMonVar = false;

            uint currAddress = 0;
            uint variableSize = 0;

            // The bounds fields are never reset, so a second file loaded into the same instance
            // widens the earlier range instead of replacing it.
            foreach (var variable in monVars)
            {
                // Determine total size of monitoring variables
                Converters.TryGetUIntValue(variable.SelectSingleNode("Address").InnerText, out currAddress);

                //Determine the variable type from the XML. We need that to compute its size
                //later on to find out the start and end address of the standard and extended mode
                string dataType = variable.SelectSingleNode("Type").InnerText;
                variableSize = DataTypeSize((DataType)(Enum.Parse(typeof(DataType), dataType)));
                //Determine if the current variable is extended or standard
                string xetkMode = variable.SelectSingleNode("Mode").InnerText;
                EXetkMonVarUserMode userMode = (EXetkMonVarUserMode)(Enum.Parse(typeof(EXetkMonVarUserMode), xetkMode));

                // Evaluate bounaries addresses of standard and extended monitoring $feature list
                if (userMode == EXetkMonVarUserMode.Standard)
                {
                    atLeastOneStandardMonVar = true;
                    // A start of 0 stands for "not set yet", so a variable placed at address 0
                    // cannot hold the minimum. A later, higher address would replace it.
                    if ((currAddress < _standardStartAddress) ||
                        (_standardStartAddress == 0)) // initial value handling
                    {
                        _standardStartAddress = currAddress;
                    }
                    // The end is only moved when the start address lies past the current end.
                    // Example: UINT32 at 0x100 sets the end to 0x103, and a UINT8 at 0x102 leaves
                    // it unchanged.
                    if (currAddress > _standardEndAddress)
                    {
                        // This is the last byte the variable covers. Example: UINT16 at 0x200
                        // gives 0x201. A size of 0 for an unknown type gives address - 1.
                        _standardEndAddress = currAddress + variableSize - 1;
                    }
                }
                else
                {
                    if ((currAddress < _extendedStartAddress) ||
                        (_extendedStartAddress == 0)) // initial value handling
                    {
                        _extendedStartAddress = currAddress;
                    }
                    if (currAddress > _extendedEndAddress)
                    {
                        _extendedEndAddress = currAddress + variableSize - 1;
                    }
                }
            }

            // If there are no standard variables, _standardStartAddress is still 0 and Math.Min
            // would always pick it, so only the extended start is used. Likewise, if the extended
            // start is still 0, only the standard start is used.
            _uploadConfigStartAddress = atLeastOneStandardMonVar ?
                                        (_extendedStartAddress == 0 ? _standardStartAddress :
                                        Math.Min(_extendedStartAddress, _standardStartAddress)) :
                                        _extendedStartAddress;
            uint uploadConfigEndAddress = Math.Max(_extendedEndAddress, _standardEndAddress);
            // Both end addresses start at 0 and only grow, so the larger one covers every relevant
            // variable. With no relevant variables, start and end stay 0 and the size comes out as
            // 1.
            _uploadConfigSize = uploadConfigEndAddress - _uploadConfigStartAddress + 1;
        }

        private static bool IsVariableRelevantforETK(XmlNode variable, IXetkIdentification etkIdent)
        {
            string xetkMode = variable.SelectSingleNode("Mode").InnerText;
            // This filters out unknown Mode text before Enum.Parse is called on it later.
            // IsDefined with a string is case-sensitive.
            if (!Enum.IsDefined(typeof(EXetkMonVarUserMode), xetkMode))
            {
                return false;
            }

            string family = variable.SelectSingleNode("Family").InnerText;
            bool xetkFamily = (family == etkIdent.DeviceTypeName);
            // A variable of family XETK also applies to an XETKM device, but FETK variables do not
            // apply to FETKM devices.
            bool xetkMonVarForm = (("XETK" == family) && ("XETKM" == (etkIdent.DeviceTypeName)));
            if (xetkFamily == false && xetkMonVarForm == false)
            {
                return false;
            }

            var deviceList = variable.SelectNodes("Device");
            foreach (XmlNode dev in deviceList)
            {
                if (ulong.Parse(dev.SelectSingleNode("BaseId").InnerText) == etkIdent.BaseId)
                {
                    var extension = dev.SelectSingleNode("Extension");
                    // A Device entry with no Extension matches any extension ID with the same base
                    // ID. The first matching entry decides.
                    if (extension == null || ulong.Parse(extension.InnerText) == etkIdent.ExtensionId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public string IncludeFileName()
        {
            return Path.GetFileName(A2L_FILE_PATH);
        }
    }
}
#pragma warning restore 1591, 1587, 1591, 1658
