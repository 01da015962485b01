/*
 * Loads an A2L file through the ValreRex parser, turns the result into an XML data model, and
 * serves that model in several forms. LoadA2LDataFromFile drives the pipeline: parse, collect
 * measurements, build the XML through an XmlTransformer, preprocess, rewrite bypass addresses
 * through memory segment mappings, sort the bypass measurements by ECU address, and read the AML
 * version. CreateAndUpdateObjectModel and UpdateToNewestVersion lift a copy of that XML through a
 * chain of version steps and deserialize it with XmlSerializer. The lazily built measurement
 * models, the IP address and the calibration flag all come from the shared transformer, so a load
 * normally comes first.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using ValreRex.ASAP2.Parser;

#endregion
namespace Dorsavel.ETKA2LHandler
{
    public class DataModelHandler
    {
        /// <summary>
        /// Path of the version element that DetermineAMLVersion reads and that every update step
        /// after 1.1.0 rewrites; the 1.1.0 step is the one that creates it.
        /// </summary>
        private const string XPATH_AML_VERSION = "ETK_XETK_DATA/ETK_XETK_DEVICES/AMLVersion";
        /// <summary>
        /// Parent element under which the update steps insert the version element and append the
        /// new, empty device lists.
        /// </summary>
        private const string XPATH_DEVICE_LIST = "ETK_XETK_DATA/ETK_XETK_DEVICES";

        /// <summary>
        /// Forwarded from the parser only when a handler is attached before LoadA2LDataFromFile
        /// starts; handlers added after the load has begun are not hooked into that parse.
        /// </summary>
        public event OnA2LErrorDelegate OnParsingError;
        public event OnA2LProgressDelegate OnParsingProgress;
        /// <summary>
        /// Null until set. LoadA2LDataFromFile copies it to the parser, takes back the parser's
        /// value, and uses it as the folder for Timings.log.
        /// </summary>
        string logFilePath;
        string logFileName;
        /// <summary>
        /// XML data model from the last load or from the A2LDataModelXML setter; it is the source
        /// for every export and every version update.
        /// </summary>
        protected XmlDocument _a2lDataModelXML;
        private MeasurementList measurementList;
        /// <summary>
        /// These three models are built lazily from the transformer and reset to null on each load,
        /// so they are rebuilt from the file that was read last.
        /// </summary>
        private XmlDocument measurementContentModel;
        private XmlDocument measurementConversionModel;
        private XmlDocument measurementGroupModel;
        /// <summary>
        /// Version of _a2lDataModelXML as read by DetermineAMLVersion; UpdateToNewestVersion
        /// advances it as it applies each step, and GetDataModelSchema picks its schema by it.
        /// </summary>
        private AMLVersion amlVersion;
        /// <summary>
        /// Created on the first load, or by GetDataModelSchema without a parser, and reused from
        /// then on; the test accessor can set it beforehand.
        /// </summary>
        protected XmlTransformer xmlTransformer;
        /// <summary>
        /// Cleared at the start of each load and then filled with the preprocessor's warnings.
        /// </summary>
        private List<String> warnings = new List<string>();
        protected A2LParserClient _client;


        /// <summary>
        /// The client is also stored in XmlTransformer's static Client, which every transformer
        /// shares, so the most recently constructed handler decides its value.
        /// </summary>
        public DataModelHandler(A2LParserClient client)
        {
            _client = client;
            XmlTransformer.Client = client;
        }

        /// <summary>
        /// Hands out the list itself rather than a copy, so a caller holding it sees it emptied
        /// when the next load begins.
        /// </summary>
        public List<string> Warnings
        {
            get { return warnings; }
        }

        public bool CalibrationMethodDefined
        {
            get
            {
                // Reports true before any transformer exists, that is before the first load.
                if (xmlTransformer != null)
                    return xmlTransformer.CalibrationMethodDefined;
                return true;
            }
        }

        /// <summary>
        /// Builds one mapping per memory segment that carries IF_DATA_ETK_XETK/ADDRESS_MAPPING and
        /// skips segments without one. The three values go through UInt64.Parse, so they must be
        /// plain decimal text: "4096" parses, while "0x1000" throws FormatException and aborts the
        /// load.
        /// </summary>
        private List<AddressMappingInfo> CreateAddressMappings()
        {
            List<AddressMappingInfo> result = new List<AddressMappingInfo>();

            foreach (XmlNode ms in _a2lDataModelXML.SelectNodes("ETK_XETK_DATA/MEMORY_SEGMENTS/MEMORY_SEGMENT"))
            {
                XmlNode addressMappingNode = ms.SelectSingleNode("IF_DATA_ETK_XETK/ADDRESS_MAPPING");
                if (addressMappingNode != null)
                {
                    AddressMappingInfo ma = new AddressMappingInfo();
                    ma.OriginAddress = UInt64.Parse(addressMappingNode.SelectSingleNode("ASAP2StartAddress").InnerText);
                    ma.MappedAddress = UInt64.Parse(addressMappingNode.SelectSingleNode("DeviceStartAddress").InnerText);
                    ma.Size = UInt64.Parse(addressMappingNode.SelectSingleNode("Length").InnerText);
                    result.Add(ma);
                }
            }
            return result;
        }


        /// <summary>
        /// Tries the mappings in list order and returns the first result that differs from the
        /// input. A mapping that leaves the address as it is counts as no match, and when no
        /// mapping changes it, the address comes back unchanged.
        /// </summary>
        private UInt64 GetMappedAddress(List<AddressMappingInfo> addressMappings, UInt64 address)
        {
            foreach (AddressMappingInfo ma in addressMappings)
            {
                UInt64 mappedAddress = ma.GetMappedAddress(address);
                if (mappedAddress != address)
                {
                    return mappedAddress;
                }
            }
            return address;
        }


        /// <summary>
        /// Rewrites the bypass measurement addresses in place in _a2lDataModelXML. For every
        /// BYP_MEASUREMENT that has OFFSET/ADDRESS, that address and ECU_ADDRESS are mapped, and
        /// SOURCE_ID/ADDRESS as well when it is present. Measurements without OFFSET/ADDRESS are
        /// left untouched, even when they carry an ECU_ADDRESS.
        /// </summary>
        protected void HandleBypassAddressMappings()
        {
            List<AddressMappingInfo> addressMappings = CreateAddressMappings();
            // Without mappings no address can change, so the walk over the measurements is
            // skipped.
            if (addressMappings.Count == 0)
            {
                return;
            }

            foreach (XmlNode measurement in _a2lDataModelXML.SelectNodes("ETK_XETK_DATA/BYPASS_INFO/MEASUREMENTS/BYP_MEASUREMENT"))
            {
                XmlNode addressNode = measurement.SelectSingleNode("OFFSET/ADDRESS");
                if (addressNode != null)
                {
                    // Each address is parsed as decimal and written back with ToString, so the
                    // text in the model stays decimal after mapping.
                    UInt64 address = UInt64.Parse(addressNode.InnerText);
                    UInt64 mappedAddress = GetMappedAddress(addressMappings, address);

                    addressNode.InnerText = mappedAddress.ToString();

                    // ECU_ADDRESS is read here without a null check, so any measurement that has
                    // OFFSET/ADDRESS must also carry ECU_ADDRESS.
                    addressNode = measurement.SelectSingleNode("ECU_ADDRESS");

                    address = UInt64.Parse(addressNode.InnerText);
                    mappedAddress = GetMappedAddress(addressMappings, address);


                    addressNode.InnerText = mappedAddress.ToString();

                    addressNode = measurement.SelectSingleNode("SOURCE_ID/ADDRESS");

                    if (addressNode != null)
                    {
                        address = UInt64.Parse(addressNode.InnerText);
                        mappedAddress = GetMappedAddress(addressMappings, address);
                        addressNode.InnerText = mappedAddress.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Reorders the BYP_MEASUREMENT children by ascending numeric ECU_ADDRESS: it detaches them
        /// all and re-appends them in the key order of a SortedDictionary. For example, addresses
        /// 300, 100 and 200 come back as 100, 200 and 300. Two measurements with the same
        /// ECU_ADDRESS make SortedDictionary.Add throw ArgumentException.
        /// </summary>
        private void SortBypassDataModel()
        {
            //NewBypass format the MEASUREMENT list items must be sorted by their ECU_ADDRESS,
            // because the ETK-Wizard demands that as mandatory format(starting firmware version below 2.0)

            
            XmlNodeList bypassMeasurements = _a2lDataModelXML.SelectNodes("ETK_XETK_DATA/BYPASS_INFO/MEASUREMENTS/BYP_MEASUREMENT");
            SortedDictionary<UInt64, XmlNode> sortedBypassMeasurementList = new SortedDictionary<UInt64, XmlNode>();

            List<XmlNode> bypassMeasurementNodes = new List<XmlNode>();
            foreach (XmlNode node in bypassMeasurements)
                bypassMeasurementNodes.Add(node);

            foreach (XmlNode bypassMeasurement in bypassMeasurementNodes)
            {
                UInt64 key = UInt64.Parse(bypassMeasurement.SelectSingleNode("ECU_ADDRESS").InnerText);
                sortedBypassMeasurementList.Add(key, bypassMeasurement);
                // The nodes were collected into a separate list first, so detaching them here
                // does not disturb the enumeration.
                bypassMeasurement.ParentNode.RemoveChild(bypassMeasurement);
            }

            // Only BYP_MEASUREMENT elements were removed, so the re-appended nodes land after any
            // other children that MEASUREMENTS still holds.
            XmlNode bypassNode = _a2lDataModelXML.SelectSingleNode("ETK_XETK_DATA/BYPASS_INFO/MEASUREMENTS");

            // re-attach all nodes back in the right order
            foreach (XmlNode bypMeasurementNode in sortedBypassMeasurementList.Values)
            {
                bypassNode.AppendChild(bypMeasurementNode);
            }
        }

        /// <summary>
        /// Writes A2LImportMeasurements.xml into LogFilePath with one MEASUREMENT element per entry
        /// of the measurement list. The ECU address and the address extension appear only when
        /// flagged as specified. DEFAULT_RASTERS appears whenever the raster collection is
        /// non-null, so an empty collection still yields an empty element.
        /// </summary>
        private void PrintMeasurementsLogFile()
        {
            string measurementsFileName = Path.Combine(LogFilePath,"A2LImportMeasurements.xml");
            XmlDocument measurementList = new XmlDocument();
            measurementList.LoadXml("<MEASUREMENTS></MEASUREMENTS>");
            XmlNode measurementListRoot = measurementList.DocumentElement;

            foreach (A2LMeasurementInfo info in this.measurementList)
            {
                XmlNode measurement = measurementList.CreateElement("MEASUREMENT");
                measurementListRoot.AppendChild(measurement);

                XmlNode name = measurementList.CreateElement("NAME");
                measurement.AppendChild(name);
                name.InnerText = info.Name;

                XmlNode dataType = measurementList.CreateElement("DATA_TYPE");
                measurement.AppendChild(dataType);
                dataType.InnerText = info.DataType.ToString();

                XmlNode size = measurementList.CreateElement("SIZE");
                measurement.AppendChild(size);
                size.InnerText = info.Size.ToString();

                if (info.EcuAddressSpecified)
                {
                    XmlNode ecuAddress = measurementList.CreateElement("ECU_ADDRESS");
                    measurement.AppendChild(ecuAddress);
                    ecuAddress.InnerText = info.EcuAddress.ToString();
                }
                if (info.EcuAddressExtensionSpecified)
                {
                    XmlNode ecuAddressExtension = measurementList.CreateElement("ECU_ADDRESS_EXTENSION");
                    measurement.AppendChild(ecuAddressExtension);
                    ecuAddressExtension.InnerText = info.EcuAddressExtension.ToString();
                }

                if (info.DefaultRasters != null)
                {
                    XmlNode rastersNode = measurementList.CreateElement("DEFAULT_RASTERS");
                    measurement.AppendChild(rastersNode);
                    foreach (uint withRaster in info.DefaultRasters)
                    {
                        ulong rasterId = withRaster;
                        XmlNode rasterNode = measurementList.CreateElement("RASTER");
                        rastersNode.AppendChild(rasterNode);
                        rasterNode.InnerText = rasterId.ToString();
                    }
                }
            }
            measurementList.Save(measurementsFileName);
        }

        /// <summary>
        /// Parses the file and rebuilds all loaded state, with sections passed unchanged to the
        /// transformer. It returns false only when the parser yields no data; the error is then
        /// reported through OnParsingError. In that case the model, the measurements and the cached
        /// models keep the previous load's values, while the warnings list has already been
        /// cleared.
        /// </summary>
        public bool LoadA2LDataFromFile(string filename, uint sections)
        {
            using (A2LParser parser = new A2LParser(filename))
            {
                warnings.Clear();

                // Each parser event is hooked only when the matching public event has a subscriber
                // at this point; the private handlers forward every call.
                if (this.OnParsingError != null)
                    parser.InternalParser.OnError += new ErrorDelegate(this.OnErrorHandler);
                if (this.OnParsingProgress != null)
                    parser.InternalParser.OnProgress += new ProgressDelegate(this.OnProgressHandler);

                if (!string.IsNullOrEmpty(this.logFilePath))
                {
                    // The value is read back so that the handler keeps whatever the parser stores,
                    // and that stored value later decides where Timings.log goes.
                    parser.LogFilePath = this.logFilePath;
                    this.logFilePath = parser.LogFilePath;
                }

                if (!string.IsNullOrEmpty(this.logFileName))
                {
                    parser.LogFileName = this.logFileName;
                    this.logFileName = parser.LogFileName;
                }

                TimingsRecorder timings = TimingsRecorder.Instance;
                timings.Initialize();
                timings.Start();
                DataAccess dataDecl = parser.ParseFile();
                timings.Stop("Using ValreRex parser");

                if (dataDecl == default(DataAccess))
                    return false; // do not error message here, this should be handled through the error
                //event delegate

                timings.Start();
                this.measurementList = parser.GetMeasurements();
                timings.Stop("Creating transformed MEASUREMENTS section");

                // Only the first load creates the transformer, bound to that load's parser; later
                // loads reuse it and pass it the new dataDecl.
                if (xmlTransformer == null)
                {
                    xmlTransformer = new XmlTransformer(parser);
                }

                _a2lDataModelXML = xmlTransformer.GetXmlDataModel(dataDecl, sections);
                // The measurement models of the file just read are built when first asked for.
                measurementContentModel = null;
                measurementConversionModel = null;
                measurementGroupModel = null;

                timings.Start();

                // The order matters here. Preprocessing works on the fresh model, address mapping
                // follows, and sorting comes last, so the sort key is the already mapped
                // ECU_ADDRESS.
                DataModelPreProcessor preProc = new DataModelPreProcessor(_a2lDataModelXML, _client);
                preProc.PerformPreprocessing();
                foreach (string line in preProc.Warnings)
                {
                    warnings.Add(line);
                }
                timings.Stop("Pre processing the resulting data model");
                timings.Start();
                HandleBypassAddressMappings();
                timings.StopStart("Handling bypass address mappings");
                SortBypassDataModel();
                timings.Stop("Sorting the bypass data model");
                // The version is read from the finished model; a model without an AMLVersion
                // element is treated as 1.0.1.
                DetermineAMLVersion();

                // logFilePath may still be null here when no path was set; the timings are then
                // not saved.
                if (!string.IsNullOrEmpty(this.logFilePath))
                    timings.SaveTimings(Path.Combine(this.logFilePath, "Timings.log"));
            }
            return true;
        }

        public MeasurementList Measurements
        {
            get { return measurementList; }
        }

        /// <summary>
        /// Built from the transformer on first access and cached until the next load; read before
        /// any load, xmlTransformer is still null and the access throws NullReferenceException.
        /// </summary>
        public string MeasurementContentModel
        {
            get
            {
                if (measurementContentModel == null)
                    measurementContentModel = xmlTransformer.LoadMeasurementContent();
                return measurementContentModel.OuterXml;
            }
        }

        public string MeasurementConversionModel
        {
            get
            {
                if (measurementConversionModel == null)
                    measurementConversionModel = xmlTransformer.LoadMeasurementConversion();
                return measurementConversionModel.OuterXml;
            }
        }

        public string MeasurementGroupModel
        {
            get
            {
                if (measurementGroupModel == null)
                    measurementGroupModel = xmlTransformer.LoadMeasurementGroups();
                return measurementGroupModel.OuterXml;
            }
        }

        /// <summary>
        /// Returns the data model as an ETK_XETK_DATA object. Bit 32 of sections selects upgrading
        /// a copy to the newest AML version first: the default 127 includes that bit, while 31
        /// deserializes the XML exactly as loaded. The result is null when the XML does not
        /// deserialize, because ParseXmlString swallows the error.
        /// </summary>
        public ETK_XETK_DATA CreateAndUpdateObjectModel(UInt32 sections = 127)
        {
            string xml = _a2lDataModelXML.OuterXml;
            if ((sections & 32) != 0)
                xml = UpdateToNewestVersion();

            ETK_XETK_DATA result = null;
            ParseXmlString(xml, out result);
            return result;
        }

        /// <summary>
        /// The XML schema is built using a reference model. The purpose of this method is to retrieve the appropriate schema for the current model. 
        /// </summary>
        public string GetDataModelSchema()
        {
            // When no transformer exists yet, one is made without a parser, so a schema can be had
            // without loading a file; the schema is chosen by amlVersion.
            if (xmlTransformer == null)
            {
                xmlTransformer = new XmlTransformer(null);
            }
            return xmlTransformer.GetCompleteModelSchema(amlVersion);
        }

        /// <summary>
        /// Sets amlVersion from the AMLVersion element, trimming surrounding whitespace before
        /// DispatchVersionString reads the text. When no model is loaded it returns early and keeps
        /// the previous amlVersion.
        /// </summary>
        private void DetermineAMLVersion()
        {
            if (_a2lDataModelXML == null)
                return;
            XmlNode versionNode = _a2lDataModelXML.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode == null)
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_1_0_1;
            else
                XmlTransformer.DispatchVersionString(versionNode.InnerText.Trim(), out amlVersion);
        }

        /// <summary>
        /// Upgrades a copy of the loaded XML and returns it as a string, or null when nothing is
        /// loaded. The if blocks are not chained with else, and each step sets amlVersion to the
        /// version the next block tests, so the chain runs from the current version through 2.11.0.
        /// A model at 2.9.0, for example, gets only the 2.10.0 and 2.11.0 steps. amlVersion is left
        /// at the version reached, which changes what later calls and GetDataModelSchema see.
        /// </summary>
        public string UpdateToNewestVersion()
        {
            if (_a2lDataModelXML == null)
                return null;
            // A fresh document is parsed from the OuterXml string, so the steps edit a separate
            // copy and _a2lDataModelXML stays as loaded.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(_a2lDataModelXML.OuterXml);
            // Only the enum's default value enters at the 1.1.0 step; any value not named in these
            // blocks passes through with no step applied.
            if (amlVersion == default(AMLVersion))
            {
                UpdateToVersion_1_1_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_1_1_0;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_1_1_0)
            {
                UpdateToVersion_1_2_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_1_2_0;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_1_2_0)
            {
                UpdateToVersion_1_3_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_1_3_0;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_1_3_0)
            {
                UpdateToVersion_2_0_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_2_0_0;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_2_0_0)
            {
                UpdateToVersion_2_1_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_2_1_0;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_2_1_0)
            {
                UpdateToVersion_2_2_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_2_2_0;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_2_2_0)
            {
                UpdateToVersion_2_2_1(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_2_2_1;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_2_2_1)
            {
                UpdateToVersion_2_3_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_2_3_0;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_2_3_0)
            {
                UpdateToVersion_2_4_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_2_4_0;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_2_4_0)
            {
                UpdateToVersion_2_5_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_2_5_0;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_2_5_0)
            {
                UpdateToVersion_2_6_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_2_6_0;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_2_6_0)
            {
                UpdateToVersion_2_7_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_2_7_0;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_2_7_0)
            {
                UpdateToVersion_2_8_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_2_8_0;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_2_8_0)
            {
                UpdateToVersion_2_9_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_2_9_0;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_2_9_0)
            {
                UpdateToVersion_2_10_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_2_10_0;
            }
            if (amlVersion == AMLVersion.ETK_XETK_AML_VERSION_2_10_0)
            {
                UpdateToVersion_2_11_0(xmlDoc);
                amlVersion = AMLVersion.ETK_XETK_AML_VERSION_2_11_0;
            }
            
            return xmlDoc.OuterXml;
        }

        public string LogFilePath
        {
            get
            {
                return this.logFilePath;
            }
            set
            {
                this.logFilePath = value;
            }
        }

        public string LogFileName
        {
            get
            {
                return this.logFileName;
            }
            set
            {
                this.logFileName = value;
            }
        }

        /// <summary>
        /// Null before a transformer exists, or while the transformer has no generic model.
        /// </summary>
        public string GenericXmlModel
        {
            get
            {
                if (xmlTransformer != null && xmlTransformer.GenericXmlDataModel != null)
                {
                    return xmlTransformer.GenericXmlDataModel.InnerXml;
                }
                return null;
            }
        }

        /// <summary>
        /// The getter gives an empty string when nothing is loaded. The setter replaces the model
        /// with the parsed text and re-reads amlVersion from it; malformed text makes LoadXml throw
        /// XmlException.
        /// </summary>
        public string A2LDataModelXML
        {
            get
            {
                if (_a2lDataModelXML == null)
                    return "";
                return _a2lDataModelXML.OuterXml;
            }
            set
            {
                _a2lDataModelXML = new XmlDocument();
                _a2lDataModelXML.LoadXml(value);
                DetermineAMLVersion();
            }
        }

        /// <summary>
        /// Setting this overrides the version that UpdateToNewestVersion starts from and that
        /// GetDataModelSchema uses.
        /// </summary>
        public AMLVersion AMLVersion
        {
            get
            {
                return this.amlVersion;
            }
            set
            {
                this.amlVersion = value;
            }
        }

        /// <summary>
        /// Falls back to Constants.DEFAULT_IP_ADDRESS until a transformer exists.
        /// </summary>
        public string IPAddress
        {
            get
            {
                if (xmlTransformer != null)
                    return xmlTransformer.GetIPAddress();
                return Constants.DEFAULT_IP_ADDRESS;
            }
        }

        /// <summary>
        /// Forwards parser errors to OnParsingError. It converts MessageSeverity to
        /// ParseErrorSeverity by a plain cast, so the two enums must keep matching numeric values.
        /// It always returns false to the parser, and it checks for a subscriber again because
        /// subscribers may have left since the hook was attached.
        /// </summary>
        private bool OnErrorHandler(string pathName,
                                    uint line,
                                    uint column,
                                    MessageSeverity severity,
                                    uint errorNo,
                                    string errorText)
        {
            if (this.OnParsingError != null)
                this.OnParsingError(pathName, line, column, (ParseErrorSeverity)severity, errorNo, errorText);

            return false;
        }

        /// <summary>
        /// Follows the same pattern for progress: a call is forwarded only while a subscriber
        /// remains, and false is always returned.
        /// </summary>
        private bool OnProgressHandler(string pathName, uint line)
        {
            if (this.OnParsingProgress != null)
                this.OnParsingProgress(pathName, line);

            return false;
        }

        /// <summary>
        /// 
        /// Creates an XML document from an xml file.
        /// The caller will pass a reference to an object
        /// of convenient type, e.g. ETK_XETK_DATA.
        /// <param name="filename">Name of the file.</param>
        /// <param name="xmlGraph">Output object.</param>
        /// </summary>
        public static void LoadXmlContents<T>(string filename, out T xmlGraph)
        {
            // A missing file gives default(T), which is null for reference types, without any
            // exception. Errors from File.ReadAllText happen outside ParseXmlString's try block,
            // so they propagate to the caller.
            xmlGraph = default(T);
            if (!File.Exists(filename))
                return;
            ParseXmlString(File.ReadAllText(filename), out xmlGraph);
        }

        /// <summary>
        /// 
        /// Creates an XML document from an xml string.
        /// The caller will pass a reference to an object
        /// of convenient type, e.g. ETK_XETK_DATA.
        /// <param name="xmlString">The xml string to parse.</param>
        /// <param name="xmlGraph">Output object.</param>
        /// </summary>
        public static void ParseXmlString<T>(string xmlString, out T xmlGraph)
        {
            // Null or empty input and any exception during deserialization, for example XML whose
            // root does not match T, all give default(T), so callers cannot tell these cases
            // apart.
            xmlGraph = default(T);
            if (String.IsNullOrEmpty(xmlString))
                return;
            try
            {
                using (TextReader reader = new StringReader(xmlString))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    xmlGraph = (T)serializer.Deserialize(reader);
                    reader.Close();
                }
            }
            catch (Exception)
            {
                xmlGraph = default(T);
            }
        }

        /// <summary>
        /// 
        /// Translates an XML graph to string format.
        /// </summary>
        public static String ToString<T>(T xmlGraph) where T : class
        {
            // Null input and any serialization exception both give an empty string.
            if (xmlGraph == null)
                return String.Empty;

            string result = String.Empty;
            try
            {
                using (StringWriter writer = new StringWriter())
                {
                    // With NewLine empty, line ends written through this writer add no characters
                    // to the result.
                    writer.NewLine = "";
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(writer, xmlGraph);
                    result = writer.ToString();
                    writer.Close();
                }
            }
            catch (Exception)
            {
                result = String.Empty;
            }

            return result;
        }
        #region DataModel versions update routines

        /// <summary>
        /// Upgrade step from a model without AMLVersion to 1.1.0. Like every step, it edits the
        /// passed document in place.
        /// </summary>
        private static void UpdateToVersion_1_1_0(XmlDocument doc)
        {
            foreach (XmlNode qp_blob in doc.SelectNodes("ETK_XETK_DATA/RASTERS/RASTER/QP_BLOB"))
            {
                //remove QP_VERSION
                XmlNode qpVersionNode = qp_blob.SelectSingleNode("QP_VERSION");
                if (qpVersionNode != null)
                {
                    qp_blob.RemoveChild(qpVersionNode);
                }

                //add	<TRACE_TRIGGER>-1</TRACE_TRIGGER> after each occurrence of </TIMER>
                foreach (XmlNode specific in qp_blob.SelectNodes("ETK_XETK_SPECIFICS/ETK_XETK_SPECIFIC"))
                {
                    // Every ETK_XETK_SPECIFIC ends up with TRACE_TRIGGER set to -1, whether the
                    // element existed before or not.
                    XmlNode traceTriggerNode = specific.SelectSingleNode("TRACE_TRIGGER");
                    if (traceTriggerNode == null)
                    {
                        XmlNode timerNode = specific.SelectSingleNode("TIMER");
                        traceTriggerNode = doc.CreateElement("TRACE_TRIGGER");
                        traceTriggerNode.InnerText = "-1";
                        // The new element goes right after TIMER; when TIMER is missing,
                        // InsertAfter gets a null reference and places the element first.
                        specific.InsertAfter(traceTriggerNode, timerNode);
                    }
                    else
                    {
                        traceTriggerNode.InnerText = "-1";
                    }
                }
            }

            //remove TP_BLOB/VERSION
            XmlNode tpBlobVersionNode = doc.SelectSingleNode("ETK_XETK_DATA/TP_BLOB/VERSION");
            if (tpBlobVersionNode != null)
            {
                tpBlobVersionNode.ParentNode.RemoveChild(tpBlobVersionNode);
            }
            //remove RASTERS/RASTER/QP_BLOB/QP_VERSION
            foreach (XmlNode qpVersionNode in doc.SelectNodes("ETK_XETK_DATA/RASTERS/RASTER/QP_BLOB/QP_VERSION"))
            {
                // The first loop removed only the first QP_VERSION of each QP_BLOB, so this pass
                // removes any that remain.
                qpVersionNode.ParentNode.RemoveChild(qpVersionNode);
            }
            //add <AMLVersion>ETK_XETK_AML_VERSION_1_1_0</AMLVersion> to the beginning of <ETK_XETK_DEVICES>
            XmlNode devicesNode = doc.SelectSingleNode(XPATH_DEVICE_LIST);
            // Without ETK_XETK_DEVICES no AMLVersion element is written, and every later step's
            // version update then finds nothing to change.
            if (devicesNode != null)
            {
                XmlNode versionNode = doc.CreateElement("AMLVersion");
                // The text is the enum name, which has the same form the later steps write as
                // string literals.
                versionNode.InnerText = AMLVersion.ETK_XETK_AML_VERSION_1_1_0.ToString();
                if (devicesNode.ChildNodes.Count > 0)
                {
                    XmlNode referenceNode = devicesNode.ChildNodes[0];
                    devicesNode.InsertBefore(versionNode, referenceNode);
                }
                else
                {
                    devicesNode.AppendChild(versionNode);
                }
            }
        }

        /// <summary>
        /// The 1.2.0 step sets the version text, adds DISTAB_COLLECTION_VERSION, moves BYPASS_INFO
        /// under a new BYPASS_METHODS section, adds two event fields to each specific, and turns
        /// the mailbox type names into numbers.
        /// </summary>
        private static void UpdateToVersion_1_2_0(XmlDocument doc)
        {
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_1_2_0";
            }

            //add <DISTAB_COLLECTION_VERSION>STANDARD</DISTAB_COLLECTION_VERSION> to TP_BLOB/DISTAB_CFG section
            XmlNode distabCfm = doc.SelectSingleNode("ETK_XETK_DATA/TP_BLOB/DISTAB_CFG");
            if (distabCfm != null)
            {
                XmlNode distabCollectionVersion = doc.CreateElement("DISTAB_COLLECTION_VERSION");
                distabCollectionVersion.InnerText = "STANDARD";
                // The new element is appended as the last child of DISTAB_CFG.
                distabCfm.AppendChild(distabCollectionVersion);
            }

            //add new section <BYPASS_METHODS> before the <DynamicParameters> tag.
            //move section <BYPASS_INFO> to within the <BYPASS_METHODS>/<ETK_BYPASS> section.
            XmlNode bypassInfoMethodNode = doc.SelectSingleNode("ETK_XETK_DATA/BYPASS_INFO");
            if (bypassInfoMethodNode != null)
            {
                XmlNode bypassMethodsNode = doc.CreateElement("BYPASS_METHODS");
                // When DynamicParameters is absent, InsertBefore gets a null reference and
                // BYPASS_METHODS becomes the last child of ETK_XETK_DATA.
                doc.SelectSingleNode("ETK_XETK_DATA").InsertBefore(bypassMethodsNode, doc.SelectSingleNode("ETK_XETK_DATA/DynamicParameters"));
                // After the move, BYPASS_INFO sits under BYPASS_METHODS/ETK_BYPASS, away from the
                // path that HandleBypassAddressMappings and SortBypassDataModel read; those two
                // work on _a2lDataModelXML, not on this copy.
                bypassInfoMethodNode.ParentNode.RemoveChild(bypassInfoMethodNode);
                XmlNode etkBypassinfoMethodNode = bypassMethodsNode.AppendChild(doc.CreateElement("ETK_BYPASS"));
                etkBypassinfoMethodNode.AppendChild(bypassInfoMethodNode);
            }

            //Add <STIM_EVENT>
            //and <START_MEASUREMENT_EVENT> to ETK_XETK_DATA_SPECIFIC
            foreach (XmlNode specific in doc.SelectNodes("ETK_XETK_DATA/RASTERS/RASTER/QP_BLOB/ETK_XETK_SPECIFICS/ETK_XETK_SPECIFIC"))
            {
                XmlNode triggerTypeNode = specific.SelectSingleNode("TRIGGER_TYPE");
                // Specifics without TRIGGER_TYPE are skipped. When both events are new, the order
                // becomes STIM_EVENT, START_MEASUREMENT_EVENT, TRIGGER_TYPE, and existing ones
                // keep their place and get -1.
                if (triggerTypeNode != null)
                {
                    XmlNode stimEventNode = specific.SelectSingleNode("STIM_EVENT");
                    if (stimEventNode != null)
                    {
                        stimEventNode.InnerText = "-1";
                    }
                    else
                    {
                        System.Xml.XmlElement node = doc.CreateElement("STIM_EVENT");
                        node.InnerText = "-1";
                        specific.InsertBefore(node, triggerTypeNode);
                    }
                    XmlNode startMesEventNode = specific.SelectSingleNode("START_MEASUREMENT_EVENT");
                    if (startMesEventNode != null)
                    {
                        startMesEventNode.InnerText = "-1";
                    }
                    else
                    {
                        System.Xml.XmlElement node = doc.CreateElement("START_MEASUREMENT_EVENT");
                        node.InnerText = "-1";
                        specific.InsertBefore(node, triggerTypeNode);
                    }
                }
            }

            //change the type value in tag <MAILBOX> from string to integer
            foreach (XmlNode mailboxType in doc.SelectNodes("ETK_XETK_DATA/TP_BLOB/MAILBOXES/MAILBOX/TYPE"))
            {
                // Maps the old type names to integers: FLASH_APP_BUFFER 2, FLASHBACK_WP 3,
                // BOOT_LOADER_DORSAVEL_YAMP 4, BOOT_LOADER_CUST_SPECIFIC 5, and any other text,
                // including text that is already a number, 1.
                String valStr = mailboxType.InnerText;
                int valueInteger = 0;
                if (valStr == "FLASH_APP_BUFFER")
                {
                    valueInteger = 2;
                }
                else if (valStr == "FLASHBACK_WP")
                {
                    valueInteger = 3;
                }
                else if (valStr == "BOOT_LOADER_DORSAVEL_YAMP")
                {
                    valueInteger = 4;
                }
                else if (valStr == "BOOT_LOADER_CUST_SPECIFIC")
                {
                    valueInteger = 5;
                }
                else
                    valueInteger = 1;
                mailboxType.InnerText = valueInteger.ToString();
            }
        }

        private static void UpdateToVersion_1_3_0(XmlDocument doc)
        {
            //update the AMLVersion to ETK_XETK_AML_VERSION_1_3_0
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_1_3_0";
            }
            /**
             * Created new section
             * <XETK_CONFIG_PAIRS> and
             * </XETK_CONFIG_PAIRS>
             * after the ETK_CONFIG of each ETK tag.
             */
            foreach (XmlNode etkSectionNode in doc.SelectNodes("ETK_XETK_DATA/ETK_XETK_DEVICES/ETKS/ETK"))
            {
                XmlNode etkConfig = etkSectionNode.SelectSingleNode("ETK_CONFIG");
                // ETKs without ETK_CONFIG get no XETK_CONFIG_PAIRS element; for the others, the
                // new element is empty and sits right after ETK_CONFIG.
                if (etkConfig != null)
                {
                    XmlElement xetkpMasterChildNode = doc.CreateElement("XETK_CONFIG_PAIRS");
                    etkSectionNode.InsertAfter(xetkpMasterChildNode, etkConfig);
                }
            }
        }

        /// <summary>
        /// In this step only the version text changes; the same holds for 2.2.0, 2.2.1, 2.3.0 to
        /// 2.7.0, 2.9.0 and 2.10.0.
        /// </summary>
        private static void UpdateToVersion_2_0_0(XmlDocument doc)
        {
            //update the AMLVersion to ETK_XETK_AML_VERSION_2_0_0
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_2_0_0";
            }
        }

        private static void UpdateToVersion_2_1_0(XmlDocument doc)
        {

            //update the AMLVersion to ETK_XETK_AML_VERSION_2_1_0
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_2_1_0";
            }
            // Appends an empty FETKS as the last child of the device list, after any lists already
            // present.
            XmlNode devicesNode = doc.SelectSingleNode(XPATH_DEVICE_LIST);
            XmlNode fetksNode = doc.CreateElement("FETKS");
            devicesNode.AppendChild(fetksNode);
        }

        private static void UpdateToVersion_2_2_0(XmlDocument doc)
        {
            //update the AMLVersion to ETK_XETK_AML_VERSION_2_2_0
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_2_2_0";
            }
        }

        private static void UpdateToVersion_2_2_1(XmlDocument doc)
        {
            //update the AMLVersion to ETK_XETK_AML_VERSION_2_2_1
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_2_2_1";
            }
        }

        private static void UpdateToVersion_2_3_0(XmlDocument doc)
        {
            //update the AMLVersion to ETK_XETK_AML_VERSION_2_3_0
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_2_3_0";
            }
        }

        private static void UpdateToVersion_2_4_0(XmlDocument doc)
        {
            //update the AMLVersion to ETK_XETK_AML_VERSION_2_4_0
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_2_4_0";
            }
        }

        private static void UpdateToVersion_2_5_0(XmlDocument doc)
        {
            //update the AMLVersion to ETK_XETK_AML_VERSION_2_5_0
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_2_5_0";
            }
        }

        private static void UpdateToVersion_2_6_0(XmlDocument doc)
        {
            //update the AMLVersion to ETK_XETK_AML_VERSION_2_6_0
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_2_6_0";
            }
        }

        private static void UpdateToVersion_2_7_0(XmlDocument doc)
        {
            //update the AMLVersion to ETK_XETK_AML_VERSION_2_7_0
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_2_7_0";
            }
        }

        private static void UpdateToVersion_2_8_0(XmlDocument doc)
        {
            //update the AMLVersion to ETK_XETK_AML_VERSION_2_8_0
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_2_8_0";
            }

            // Appends empty XETKMS and then FETKMS at the end of the device list, in that order.
            XmlNode devicesNode = doc.SelectSingleNode(XPATH_DEVICE_LIST);
            XmlNode xetkmsNode = devicesNode.AppendChild(doc.CreateElement("XETKMS"));
            XmlNode fetkmsNode = devicesNode.AppendChild(doc.CreateElement("FETKMS"));
        }

        private static void UpdateToVersion_2_9_0(XmlDocument doc)
        {
            //update the AMLVersion to ETK_XETK_AML_VERSION_2_9_0
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_2_9_0";
            }
        }

        private static void UpdateToVersion_2_10_0(XmlDocument doc)
        {
            //update the AMLVersion to ETK_XETK_AML_VERSION_2_10_0
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_2_10_0";
            }
        }

        /// <summary>
        /// The last step of the chain appends an empty METKS at the end of the device list. A model
        /// upgraded from 2.0.0 therefore ends with FETKS, XETKMS, FETKMS and METKS, in that order.
        /// </summary>
        private static void UpdateToVersion_2_11_0(XmlDocument doc)
        {
            //update the AMLVersion to ETK_XETK_AML_VERSION_2_11_0
            XmlNode versionNode = doc.SelectSingleNode(XPATH_AML_VERSION);
            if (versionNode != null)
            {
                versionNode.InnerText = "ETK_XETK_AML_VERSION_2_11_0";
            }

            XmlNode devicesNode = doc.SelectSingleNode(XPATH_DEVICE_LIST);
            XmlNode metksNode = devicesNode.AppendChild(doc.CreateElement("METKS"));
        }

        #endregion
    }
    /// <summary>
    /// Test subclass that exposes the protected transformer so a test can put in its own before
    /// loading. LoadA2LDataFromFile then keeps that transformer, because it creates one only when
    /// the field is null. The fixed parser client passed to the base constructor also sets
    /// XmlTransformer.Client.
    /// </summary>
    public class DataModelHandlerUnitTestAccessor : DataModelHandler
    {
        public XmlTransformer TransformerUnitTestAccess
        {
            get { return xmlTransformer; }
            set { xmlTransformer = value; }
        }

        public DataModelHandlerUnitTestAccessor()
            : base(A2LParserClient.INCA)
        {
        }
    }
}
