/*
 * Reads an A2L file through the ASAP2 parser and turns its MEASUREMENT and CHARACTERISTIC blocks
 * into info objects. ParseFile must run first, because it stores the parsed data and the first
 * MODULE of the PROJECT. Every later lookup starts from these and yields null or nothing while
 * they are unset. GetMeasurements and GetBypassMeasurements share one pair of lists that is built
 * on first use. A measurement joins the bypass list when its ASAP1B_Bypass IF_DATA carries a
 * BUFFER_OFFSET. GetSortedCharacteristicsForBypass then keeps only VALUE characteristics whose
 * name matches such a measurement's BUFFER_OFFSET or SOURCE_ID string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ValreRex.ASAP2.Parser;

namespace Dorsavel.ETKA2LHandler
{
    /// <summary>
    /// This class provides functionality to read the contents of an A2L file.
    /// </summary>
    public class A2LParser : IDisposable
    {
        #region Member

        /// <summary>
        /// One parser per instance. InternalParser hands out this same object, and Dispose releases
        /// it, so the parser must not be used through either path after disposal.
        /// </summary>
        Asap2Parser parser =  Asap2ParserExtension.License(new Asap2Parser());

        private string a2lFilename;
        /// <summary>
        /// Stays null until ParseFile gets a result. ParseMeasurements and
        /// GetSortedCharacteristicsForBypass test it to return early.
        /// </summary>
        private DataAccess a2lData;

        private string logFilePath;
        private string logFileName;

        /// <summary>
        /// Both lists stay null until the first ParseMeasurements call and are then reused. A later
        /// ParseFile does not reset them.
        /// </summary>
        private MeasurementList measurements;
        private MeasurementList bypassMeasurements;
        /// <summary>
        /// The MODULE element found under the PROJECT block. Measurement and characteristic lookups
        /// both read its first embedded block.
        /// </summary>
        private Asap2Element a2LModule;
        #endregion

        #region ctor

        public A2LParser(string filename)
        {
            this.a2lFilename = filename;
        }

        public A2LParser() : this(null) {}

        #endregion

        #region Properties

        public Asap2Parser InternalParser
        {
            get { return this.parser; }
        }

        /// <summary>
        /// Gets or sets the name of the LogFile
        /// set: When only a file name is specified the path of this file is used,
        ///      otherwise the specified path is used.
        ///      When the file or the specified path doesn't exist it is created. 
        /// </summary>
        public string LogFileName
        {
            get
            {
                return this.logFileName;
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("value");
                }

                if (value.Length == 0)
                {
                    throw new System.ArgumentException("value");
                }

                // A rooted value also moves LogFilePath. For example, "C:\logs\run.txt" sets
                // LogFilePath to "C:\logs" and creates that folder if needed.
                if (Path.IsPathRooted(value))
                {
                    string path = Path.GetDirectoryName(value);
                    this.LogFilePath = path;
                }

                // Only the file-name part of the value is kept and joined to the current
                // LogFilePath. For a relative value like "sub\run.txt", "sub" is dropped and the
                // result is LogFilePath plus "\run.txt".
                this.logFileName = this.LogFilePath + Path.DirectorySeparatorChar +
                                   Path.GetFileName(value);
            }
        }

        /// <summary>
        /// Gets or sets the path of the LogFile
        /// set: When the specified path doesn't exists it is created.
        /// </summary>
        public string LogFilePath
        {
            get
            {
                return this.logFilePath;
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("value");
                }

                if (value.Length == 0)
                {
                    throw new System.ArgumentException("value");
                }

                string localPath = value;

                // Removes one trailing separator so that "C:\logs\" is stored as "C:\logs".
                // LogFileName can then add exactly one separator.
                if (localPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    localPath = localPath.Remove(localPath.Length - 1, 1);
                }

                if (!System.IO.Directory.Exists(localPath))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(localPath);
                    }
                    catch (System.Exception e)
                    {
                        // Any failure to create the folder is reported as an ArgumentException
                        // that carries only the original message. The field and ResourceManager
                        // keep their previous path.
                        throw new System.ArgumentException(e.Message);
                    }
                }

                this.logFilePath = localPath;

                // The same trimmed path is handed to ResourceManager so both places log to one
                // folder.
                ResourceManager.LogFilePath = localPath;
            }
        }

        #endregion

        #region Public Methods

        public DataAccess ParseFile()
        {
            try
            {
                this.parser.UseScheme(Asap2Parser.SchemeVersion.V16xx, false);
                // a2lFilename comes only from the constructor. The parameterless constructor
                // leaves it null.
                a2lData = parser.ParseFile(a2lFilename);

                if (a2lData != default(DataAccess))
                {
                    Asap2Element projectElement = this.a2lData.RootBlock.GetElementByKey(a2lData.PROJECT);
                    // Takes the MODULE element from the first block embedded in PROJECT. Later
                    // modules in the file are not read.
                    a2LModule = projectElement.GetEmbeddedBlock(0).GetElementByKey(a2lData.MODULE);
                    return a2lData;
                }
                else
                {
                    return default(DataAccess);
                }
            }
            catch (System.Exception ex)
            {
                // Every failure, including one from the lookups above, becomes an A2LException
                // that carries only the message text.
                throw new A2LException(ex.Message);
            }
        }

        private void ParseMeasurements()
        {
            if (a2lData == null)
            {
                return;
            }
            // Runs the parse at most once. Both lists are assigned together, so a non-null one
            // means the work is done.
            if (measurements != null
                || bypassMeasurements != null)
            {
                return;
            }

            // Count is the number of MEASUREMENT blocks in the module. Each one is converted in
            // file order.
            Asap2Element measurementElement = a2LModule.GetEmbeddedBlock(0).GetElementByKey(a2lData.MEASUREMENT);
            uint cnt = measurementElement.Count;

            measurements = new MeasurementList();
            bypassMeasurements = new MeasurementList();
            for (uint i = 0; i < cnt; i++)
            {
                Asap2Block measurementBlock = measurementElement.GetEmbeddedBlock(i);
                A2LMeasurementInfo info = this.CreateMeasurementInfo(measurementBlock);
                measurements.Add(info);
                // A measurement counts as bypass only if its IF_DATA set a BUFFER_OFFSET string.
                // SOURCE_ID alone does not qualify it, though it still joins the full list.
                if (info.BypassOffsetAddress != null)
                {
                    bypassMeasurements.Add(info);
                }
            }
        }

        public virtual MeasurementList GetMeasurements()
        {
            // Without a prior successful ParseFile, this returns null rather than an empty list.
            ParseMeasurements();
            return measurements;
        }

        public virtual MeasurementList GetBypassMeasurements()
        {
            ParseMeasurements();
            return bypassMeasurements;
        }


        private A2LMeasurementInfo CreateMeasurementInfo(Asap2Block block)
        {
            A2LMeasurementInfo info = new A2LMeasurementInfo();
            Asap2Element nameElement = block.GetElementByKey(a2lData.Name);
            info.Name = nameElement.GetIdent(0).String;

            Asap2Element dataTypeElement = block.GetElementByKey(a2lData.Datatype);
            string dataTypeName = dataTypeElement.GetIdent(0).String;

            info.DataType = ConvertDataType(dataTypeName);
            // The data type is checked first, so an unknown name throws here. The matching -1 from
            // ConvertSize is therefore never stored.
            if (info.DataType == -1)
            {
                throw ErrorManager.CreateA2LError("Text.MeasurementError.InvalidType",
                                                  new object[] { dataTypeName, info.Name });
            }
            info.Size = ConvertSize(dataTypeName);

            Asap2Element addressElement = block.GetElementByKey(a2lData.ECU_ADDRESS);
            // An absent ECU_ADDRESS leaves EcuAddress unset and EcuAddressSpecified false.
            if (addressElement.IsNULL)
            {
                info.EcuAddressSpecified = false;
            }
            else
            {
                info.EcuAddressSpecified = addressElement.IsExisting;    
            }
            

            Asap2Block addressBlock;
            if (info.EcuAddressSpecified)
            {
                addressBlock = addressElement.GetEmbeddedBlock(0);
                Asap2Element addressValueElement = addressBlock.GetElementByKey(a2lData.Address);
                info.EcuAddress = (ulong)addressValueElement.GetInteger(0);
            }

            Asap2Element adexElement = block.GetElementByKey(a2lData.ECU_ADDRESS_EXTENSION);
            if (adexElement.IsNULL)
            {
                info.EcuAddressExtensionSpecified = false;
            }
            else
            {
                info.EcuAddressExtensionSpecified = adexElement.IsExisting;
            }
            if (info.EcuAddressExtensionSpecified)
            {
                addressBlock = adexElement.GetEmbeddedBlock(0);
                Asap2Element extensionValueElement = addressBlock.GetElementByKey(a2lData.Extension);
                info.EcuAddressExtension = extensionValueElement.GetInteger(0);
                // The extension must fit a short, -32768 to 32767. A value of 40000 throws with
                // the measurement's name.
                if (info.EcuAddressExtension > short.MaxValue ||
                    info.EcuAddressExtension < short.MinValue)
                {
                    throw ErrorManager.CreateA2LError("Text.Measurement.EcuAddressExtensionOutOfRange",
                                                      new object[] {info.Name});
                }
            }

            SetIfDataSettings(block, info);

            return info;
        }

        private void SetIfDataSettings(Asap2Block block, A2LMeasurementInfo info)
        {
            Asap2Element ifDataElement = block.GetElementByKey(a2lData.IF_DATA);
            // Each IF_DATA block is read by the type name of its first element. Empty blocks and
            // unrecognised types are skipped. When several blocks of one kind exist, later ones
            // can overwrite values set by earlier ones.
            if (ifDataElement.IsExisting)
            {
                uint ifDataElementCount = ifDataElement.Count;
                // over all if_data elements
                for (uint i = 0; i < ifDataElementCount; i++)
                {
                    Asap2Block ifDataBlock = ifDataElement.GetEmbeddedBlock(i);
                    if (ifDataBlock.Count > 0)
                    {
                        Asap2Element ifDataElem = ifDataBlock.GetElement(0);
                        if (ifDataElem.Type.TypeName.String.Equals("ETK_XETK"))
                        {
                            this.SetEtkXetkSettings(ifDataElem, info);
                        }
                        else if (ifDataElem.Type.TypeName.String.Equals("ASAP1B_Bypass"))
                        {
                            this.SetAsap1bBypassSettings(ifDataElem, info);
                        }
                    }
                }
            }
        }

        private void SetEtkXetkSettings(Asap2Element ifDataElement, A2LMeasurementInfo info)
        {
            uint cntOfMeasAttributes = ifDataElement.Count;
            for (uint i = 0; i < cntOfMeasAttributes; i++)
            {
                uint cntOfAttributes = ifDataElement.GetEmbeddedBlock(i).Count;
                for (uint j = 0; j < cntOfAttributes; j++)
                {
                    Asap2Element ifDataAttribute = ifDataElement.GetEmbeddedBlock(i).GetElement(j);

                    // The first element of the attribute's first embedded block holds the raster
                    // list. Its Count sets the array length, and a later DEFAULT_RASTERS entry
                    // replaces an earlier array.
                    if (ifDataAttribute.Type.TypeName.String.Equals("DEFAULT_RASTERS"))
                    {
                        Asap2Block attBlock = ifDataAttribute.GetEmbeddedBlock(0);
                        Asap2Element defaultRasterElement = attBlock.GetElement(0);
                        uint cntOfDefRasters = defaultRasterElement.Count;
                        info.DefaultRasters = new uint[cntOfDefRasters];
                        for (uint k = 0; k < cntOfDefRasters; k++)
                        {
                            info.DefaultRasters[k] = (uint) defaultRasterElement.GetInteger(k);
                        }
                    }
                    else if (ifDataAttribute.Type.TypeName.String.Equals("AVAILABLE_RASTERS"))
                    {
                        Asap2Block attBlock = ifDataAttribute.GetEmbeddedBlock(0);
                        Asap2Element availableRasterElement = attBlock.GetElement(0);
                        uint cntOfDefRasters = availableRasterElement.Count;
                        info.AvailableRasters = new uint[cntOfDefRasters];
                        for (uint k = 0; k < cntOfDefRasters; k++)
                        {
                            info.AvailableRasters[k] = (uint) availableRasterElement.GetInteger(k);
                        }
                    }
                    else if (ifDataAttribute.Type.TypeName.String.Equals("ETK_XETK_SIGNAL_CONFIG"))
                    {
                        this.SetEtkXetkSignalConfigSettings(ifDataAttribute, info);
                    }
                }
            }
        }

        private void SetEtkXetkSignalConfigSettings(Asap2Element ifDataElement, A2LMeasurementInfo info)
        {
            uint cnt = ifDataElement.Count;
            for (uint i = 0; i < cnt; i++)
            {
                Asap2Element ifElement = ifDataElement.GetEmbeddedBlock(i).GetElement(0);
                // Only the first element of each embedded block is examined for
                // ECU_ADDRESS_EXTENSION. The flag is set before the short range check below.
                if (ifElement.Type.TypeName.String.Equals("ECU_ADDRESS_EXTENSION"))
                {
                    Asap2Block attBlock = ifElement.GetEmbeddedBlock(0);
                    Asap2Element adxElement = attBlock.GetElement(0);
                    info.EtkEcuAddressExtensionSpecified = true;
                    info.EtkEcuAddressExtension = adxElement.GetInteger(0);
                    if ((info.EtkEcuAddressExtension > short.MaxValue) ||
                        (info.EtkEcuAddressExtension < short.MinValue))
                    {
                        throw ErrorManager.CreateA2LError("Text.Measurement.EtkEcuAddressExtensionOutOfRange",
                                                          new object[] { info.Name });
                    }
                }
            }
        }

        private void SetAsap1bBypassSettings(Asap2Element ifDataElement, A2LMeasurementInfo info)
        {
            uint cnt = ifDataElement.Count;
            for (uint i = 0; i < cnt; i++)
            {
                Asap2Element ifDataAttribute = ifDataElement.GetEmbeddedBlock(i).GetElement(0);
                // Inside KP_BLOB, BUFFER_OFFSET and SOURCE_ID each store the first string of their
                // first element. These strings are later compared with CHARACTERISTIC names in
                // GetLinkedBypassMeasurement.
                if (ifDataAttribute.Type.TypeName.String.Equals("KP_BLOB"))
                {
                    Asap2Block attBlock = ifDataAttribute.GetEmbeddedBlock(0);
                    uint cntOfBoatts = attBlock.Count;
                    for (uint j = 0; j < cntOfBoatts; j++)
                    {
                        Asap2Element boattElement = attBlock.GetElement(j);
                        string attributeName = boattElement.Type.TypeName.String;
                        if (attributeName.Equals("BUFFER_OFFSET"))
                        {
                            Asap2Element offsetAddressElement = boattElement.GetEmbeddedBlock(0).GetElement(0);

                            info.BypassOffsetAddress = offsetAddressElement.GetString(0);
                        }
                        else if (attributeName.Equals("SOURCE_ID"))
                        {
                            Asap2Element offsetAddressElement = boattElement.GetEmbeddedBlock(0).GetElement(0);

                            info.SourceIdAddress = offsetAddressElement.GetString(0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the measurement datatype (as written in the .a2l file) to an internal
        /// integer data type.
        /// </summary>
        /// <param name="type">type to convert</param>
        /// <returns>
        /// 0 = [US]INT8, [US]INT16, [US]INT32, [US]INT64 | -1 = unknown type
        /// 1 = [S]INT8, [S]INT16, [S]INT32, [S]INT64     |
        /// 2 = [FLOAT32|FLOAT64]_IEEE                    |
        /// </returns>
        private static int ConvertDataType(string type)
        {
            // Signedness class, for example "SWORD" gives 1 and "FLOAT64_IEEE" gives 2. Keep the
            // names in step with ConvertSize.
            switch (type)
            {
                case "UBYTE":
                case "UWORD":
                case "ULONG":
                case "A_UINT64":
                    return 0;
                case "SBYTE":
                case "SWORD":
                case "SLONG":
                case "A_INT64":
                    return 1;
                case "FLOAT32_IEEE":
                case "FLOAT64_IEEE":
                    return 2;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Converts the measurement datatype to the number of bytes.
        /// </summary>
        /// <param name="size">type to convert</param>
        private static int ConvertSize(string size)
        {
            // Byte width for the same eight names as ConvertDataType, for example "SWORD" gives 2
            // and "A_INT64" gives 8.
            switch (size)
            {
                case "UBYTE":
                case "SBYTE":
                    return 1;
                case "UWORD":
                case "SWORD":
                    return 2;
                case "ULONG":
                case "SLONG":
                case "FLOAT32_IEEE":
                    return 4;
                case "FLOAT64_IEEE":
                case "A_UINT64":
                case "A_INT64":
                    return 8;
                default:
                    return -1;
            }
        }

        public virtual SortedCharacteristicList GetSortedCharacteristicsForBypass()
        {
            // Returns null when no file has been parsed, but an empty list when the file has no
            // bypass measurements. In the second case the CHARACTERISTIC blocks are not read.
            if (a2lData == null)
            {
                return null;
            }

            SortedCharacteristicList cl = new SortedCharacteristicList();

            // Ensures bypassMeasurements is built before CreateCharacteristicInfo searches it.
            ParseMeasurements();
            if (bypassMeasurements == null ||
                bypassMeasurements.Count == 0)
            {
                return cl;
            }

            Asap2Element characasteristicElement = a2LModule.GetEmbeddedBlock(0).GetElementByKey(a2lData.CHARACTERISTIC);

            uint cnt = characasteristicElement.Count;
            for (uint i = 0; i < cnt; i++)
            {
                Asap2Block block = characasteristicElement.GetEmbeddedBlock(i);
                A2LCharacteristicInfo info = this.CreateCharacteristicInfo(block);
                cl.Add(info);
            }

            return cl;
        }

        private A2LCharacteristicInfo CreateCharacteristicInfo(Asap2Block block)
        {
            Asap2Element typeElement = block.GetElementByKey(a2lData.Type);

            // Only characteristics of type VALUE are considered.
            if (!typeElement.GetIdent(0).String.Equals("VALUE"))
            {
                return null;
            }

            // Element
            Asap2Element nameElement = block.GetElementByKey(a2lData.Name);
            string name = nameElement.GetIdent(0).String;

            // A characteristic is kept only when its name equals a bypass measurement's
            // BUFFER_OFFSET or SOURCE_ID string.
            if (GetLinkedBypassMeasurement(name) == null)
            {
                return null;
            }

            Asap2Element addressElement = block.GetElementByKey(a2lData.Address);
            ulong address = (ulong) addressElement.GetInteger(0);

            Asap2Element depositElement = block.GetElementByKey(a2lData.Deposit_);
            string deposit = depositElement.GetIdent(0).String;

            return new A2LCharacteristicInfo() {Name = name, Address = address, Deposit = deposit};
        }

        private A2LMeasurementInfo GetLinkedBypassMeasurement(string name)
        {
            foreach (A2LMeasurementInfo info in bypassMeasurements)
            {
                // Uses a case-sensitive string comparison and returns the first match in list
                // order.
                if (info.BypassOffsetAddress == name || info.SourceIdAddress == name)
                {
                    return info;
                }
            }

            return null;
        }

        #endregion

        #region Dispose Methods

        #region IDisposable Member

        public void Dispose()
        {
            if (parser != null)
                parser.Dispose();
        }
        #endregion

        #endregion
    }
}
