/*
 * Converts the ETK_XETK_DATA configuration model to and from XML strings and files, including
 * combined XCT documents that also hold an XcpA2lExportData, and builds skeleton models and TP
 * blob strings. Most of the code checks a desired model against a current one read from a device.
 * Compare normalises project ids and stores the desired distab version. It then walks devices,
 * memory segments, TP blob, rasters, bypass and logger settings, throwing a function error at the
 * first mismatch. The helpers read static state (_warnings, _distabVersion, currentVerifyRaster)
 * that Compare sets first. Further methods re-indent A2L text and turn FETK device entries into
 * ETK entries and back on a deep copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Solrolin.Framework.Core;
using System.Text.RegularExpressions;
using Dorsavel.ETKA2LHandler;

namespace FunctionLibrary
{    
    public static class OhiDataTransformer
    {
        /// <summary>
        /// Template for the TP blob header; GenerateTpBlob(string) puts the id where %1 stands, so
        /// id "7" yields &lt;ETKTPBlob&gt;7&lt;/ETKTPBlob&gt;.
        /// </summary>
        private const string HEADER_TEMPLATE = "<ETKTPBlob>%1</ETKTPBlob>";
        private const string BLOB_ID = "UNIQUE_DATA_ID";
        /// <summary>
        /// XPath that finds a UNIQUE_DATA_ID element directly under any ETK_XETK_DATA element of
        /// the document; GenerateTpBlob(string, ETK_XETK_DATA) appends one to the root when this
        /// finds nothing.
        /// </summary>
        private const string PATH_TO_BLOB_ID = "//ETK_XETK_DATA/UNIQUE_DATA_ID";
        /// <summary>
        /// Parameter name that CompareTraceTriggerRasterSettings looks for in the first config pair
        /// of the device's first trace trigger, to choose the direct trace-trigger comparison.
        /// </summary>
        private const string MAX_TRIGGER_VALUE = "MaxTriggerValue";
        /// <summary>
        /// Shared by every caller of this static class. Compare clears it at the start of a
        /// comparison, unless it returns early on an ETK-only desired model, and adds the project
        /// id notice to it; Warnings hands out this same list instance, not a copy.
        /// </summary>
        private static List<string> _warnings = new List<string>();
        public static List<string> Warnings
        {
            get => _warnings;
        }

        /// <summary>
        /// Serialises the model with XmlSerializer, reparses the text and strips every attribute
        /// from the root element, which removes the namespace declarations the serializer writes
        /// there. The result is the root's outer XML without an XML declaration, the form that
        /// GenerateTpBlob, CreateDeepCopy and GetConfigFeatureKeys build on.
        /// </summary>
        public static string OhiToString(ETK_XETK_DATA pOhi)
        {
            StringWriter sw = new StringWriter();
            XmlSerializer xs = new XmlSerializer(typeof(ETK_XETK_DATA));
            xs.Serialize(sw, pOhi);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(sw.ToString());
            XmlElement elem = xmlDoc.DocumentElement;
            elem.Attributes.RemoveAll();

            return elem.OuterXml;
        }

        /// <summary>
        /// Same serialise, reparse and strip-root-attributes steps as OhiToString, for any type T.
        /// The result carries no XML declaration, so SaveToFile can place it as the InnerXml of a
        /// document fragment.
        /// </summary>
        public static string DataModelToXml<T>(T data)
        {
            StringWriter sw = new StringWriter();
            XmlSerializer xs = new XmlSerializer(typeof(T));
            xs.Serialize(sw, data);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(sw.ToString());
            XmlElement elem = xmlDoc.DocumentElement;
            elem.Attributes.RemoveAll();

            return elem.OuterXml;
        }

        /// <summary>
        /// Inverse of OhiToString: deserialises the XML text into a new ETK_XETK_DATA. Malformed
        /// XML, or a root the serializer does not expect, raises InvalidOperationException from
        /// XmlSerializer, and nothing here catches it.
        /// </summary>
        public static ETK_XETK_DATA StringToOhi(string xml)
        {
            ETK_XETK_DATA result;

            using (StringReader stringReader = new StringReader(xml))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ETK_XETK_DATA));
                result = (ETK_XETK_DATA)serializer.Deserialize(stringReader);
                stringReader.Close();
            }

            return result;
        }

        /// <summary>
        /// Generic form of StringToOhi, used for the two child nodes of an XCT document. The result
        /// starts as default(T) but is replaced by the deserialised object, or the method throws.
        /// </summary>
        public static T XmlToObject<T>(string xml)
        {
            T result = default(T);

            using (StringReader stringReader = new StringReader(xml))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                result = (T)serializer.Deserialize(stringReader);
                stringReader.Close();
            }

            return result;
        }
        /// <summary>
        /// Deep copy by round trip through OhiToString and StringToOhi, so only the members
        /// XmlSerializer writes reach the copy, and the copy shares no objects with the original.
        /// TransformFetkToEtk and TransformEtkToFetk edit such a copy, which leaves their input
        /// untouched.
        /// </summary>
        public static ETK_XETK_DATA CreateDeepCopy(ETK_XETK_DATA original)
        {
            if (original == null)
                return null;

            return StringToOhi(OhiToString(original));
        }

        /**
         * Generates TP_BLOB from XETK_DATA and generated id
         * If data contains tp_blob element, value of UNIQUE_DATA_ID tag is replaced with new id
         **/
        public static string GenerateTpBlob(string id, ETK_XETK_DATA pOhi)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(OhiToString(pOhi));

            var node = xmlDoc.SelectSingleNode(PATH_TO_BLOB_ID);

            // With no UNIQUE_DATA_ID present, a new empty element is appended as the last child of
            // the root; an existing one keeps its place and only has its text replaced.
            if (node == null)
            {
                XmlElement xdata = xmlDoc.DocumentElement;
                node = xmlDoc.CreateElement(BLOB_ID);
                xdata.AppendChild(node);
            }

            node.InnerText = id;

            // The header comes first and the edited model follows: with id "A1" the text starts
            // <ETKTPBlob>A1</ETKTPBlob>, followed by the model's XML whose UNIQUE_DATA_ID now
            // reads A1.
            return GenerateTpBlob(id) + xmlDoc.OuterXml;
        }

        /**
         * Generates TpBlob containing only ETKTPBlob element
         **/
        public static string GenerateTpBlob(string id)
        {
            // Every %1 in the template is replaced by the id as given; a null id makes
            // String.Replace remove the placeholder, giving <ETKTPBlob></ETKTPBlob>.
            return HEADER_TEMPLATE.Replace("%1", id);
        }

        /**
         * Generates valid ETK_XETK_DATA object for comparison and source data
         */
        public static ETK_XETK_DATA GenerateValidDataObject()
        {
            ETK_XETK_DATA result = new ETK_XETK_DATA();

            // Each Generate call fills a different member, so their order does not matter.
            // GenerateTpBlob(result) resolves to the ETK_XETK_DATA overload, not the string one.
            // The empty arrays let the Compare methods loop over the result without null checks,
            // and the DISTAB_CFG version of 0 counts as no distab in CompareDistabVersion.
            GenerateDeviceList(result);
            GenerateTpBlob(result);
            GenerateRasters(result);
            GenerateMemorySegments(result);
            GenerateDynamicParameters(result);

            return result;
        }

        /// <summary>
        /// Method to read an ohi data model from file. The data model is updated to the newest version before it is read.
        /// </summary>
        public static ETK_XETK_DATA LoadFromFile(string filename, string defaultController = null)
        {
            // A missing file yields null rather than an exception; the same null comes back when
            // deserialising or setting the controller fails below.
            if (!File.Exists(filename))
            {
                return null;
            }

            var ohiDataModel = File.ReadAllText(filename);
            // The file text goes to DataModelHandler, and the result of UpdateToNewestVersion is
            // what gets deserialised. This call sits outside the try block, so its exceptions
            // reach the caller instead of becoming null.
            DataModelHandler dataModelHandler = new DataModelHandler(A2LParserClient.ClientApp) { A2LDataModelXML = ohiDataModel };
            var latestDataModel = dataModelHandler.UpdateToNewestVersion();
          
            try
            {
                ETK_XETK_DATA ohiData = null;

                using (TextReader reader = new StringReader(latestDataModel))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ETK_XETK_DATA));
                    ohiData = (ETK_XETK_DATA)serializer.Deserialize(reader);
                    reader.Close();
                }
                // With a non-blank defaultController, every CpuType pair of every ETK, XETK and
                // FETK gets that value. The three device arrays must be non-null here; otherwise
                // the NullReferenceException is caught below and the whole load returns null.
                if (!string.IsNullOrWhiteSpace(defaultController))
                {
                    foreach (var etk in ohiData.ETK_XETK_DEVICES.ETKS)
                    {
                        SetDefaultController(etk, defaultController);
                    }

                    foreach (var xetk in ohiData.ETK_XETK_DEVICES.XETKS)
                    {
                        SetDefaultController(xetk, defaultController);
                    }

                    foreach (var fetk in ohiData.ETK_XETK_DEVICES.FETKS)
                    {
                        SetDefaultController(fetk, defaultController);
                    }
                }

                return ohiData;
            }
            catch (Exception)
            {
                // Any exception inside the try block, whether from the serializer or from the
                // controller loop, reaches the caller only as a null result.
                return null;
            }
        }

        /// <summary>
        /// Takes the device as dynamic, so one method serves the ETK, XETK and FETK lists of
        /// LoadFromFile. Member access is bound at run time: a device without XETK_CONFIG_PAIRS,
        /// PARAMETER or VALUE fails only when this runs, and LoadFromFile's catch turns that
        /// failure into null.
        /// </summary>
        private static void SetDefaultController(dynamic device, string defaultController)
        {
            if (device.XETK_CONFIG_PAIRS == null)
            {
                return;
            }

            foreach (var cfg in device.XETK_CONFIG_PAIRS)
            {
                // Matching on CpuType is case-sensitive and every matching pair is overwritten; a
                // device without a CpuType pair gets none added.
                if (cfg.PARAMETER.Equals("CpuType"))
                {
                    cfg.VALUE = defaultController;
                }
            }
        }

        /// <summary>
        /// Method to read xct/ohi from a file. When the file is xct.xml then XcpA2lExportData is also filled. Furthermore this method handles both ohi and xct.
        /// </summary>
        public static void LoadFromFile(string filePath, out ETK_XETK_DATA ohiData, out XcpA2lExportData xcpData)
        {
            // Both outputs start as null and stay null when the file is missing or its root
            // element is neither ETK_XETK_DATA nor XCT; malformed XML makes doc.Load throw.
            ohiData = null;
            xcpData = null;

            if (!File.Exists(filePath))
            {
                return;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(filePath);

            // A plain model file is read a second time through LoadFromFile, so it gets the
            // version upgrade and becomes null on failure; the XCP part is then a freshly
            // constructed XcpA2lExportData.
            if (doc.DocumentElement.Name.Equals("ETK_XETK_DATA"))
            {
                ohiData = LoadFromFile(filePath);
                xcpData = new XcpA2lExportData();
            }
            else if (doc.DocumentElement.Name.Equals("XCT"))
            {
                // An XCT file is split by child element name, and each child is deserialised
                // directly, without the version upgrade that the plain-file path applies. A
                // missing child leaves its node null, and the OuterXml access then throws.
                XmlNode ohiNode = doc.SelectSingleNode("XCT/ETK_XETK_DATA");
                ohiData = XmlToObject<ETK_XETK_DATA>(ohiNode.OuterXml);
                XmlNode xcpNode = doc.SelectSingleNode("XCT/XcpA2lExportData");
                xcpData = XmlToObject<XcpA2lExportData>(xcpNode.OuterXml);
            }
        }

        public static void SaveToFile(ETK_XETK_DATA data, string filename)
        {
            // Writes the serializer's full output, XML declaration and namespace attributes
            // included, unlike OhiToString; StreamWriter(filename) replaces any existing file of
            // that name.
            using (TextWriter writer = new StreamWriter(filename))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ETK_XETK_DATA));
                serializer.Serialize(writer, data);
                writer.Close();
            }
        }

        /// <summary>
        /// Util method to save xct file
        /// </summary>
        public static void SaveToFile(ETK_XETK_DATA ohiData, XcpA2lExportData xcpData, string filePath)
        {
            // Builds an <XCT> root holding the model first and the XCP data second;
            // LoadFromFile(filePath, out, out) finds both again by element name.
            XmlDocument document = new XmlDocument();
            document.LoadXml("<XCT></XCT>");
            // A document fragment parses the serialised XML in the context of this document so it
            // can be appended. Appending moves the fragment's children into the root and leaves it
            // empty, so the second child gets a fragment of its own.
            XmlDocumentFragment fragment = document.CreateDocumentFragment();
            fragment.InnerXml = DataModelToXml(ohiData);
            document.DocumentElement.AppendChild(fragment);
            fragment = document.CreateDocumentFragment();
            fragment.InnerXml = DataModelToXml(xcpData);
            document.DocumentElement.AppendChild(fragment);
            document.Save(filePath);
        }

        /// <summary>
        /// Resets the device lists to three empty arrays; the XETKMS, FETKMS and METKS lists that
        /// CompareDevices also reads are not set here.
        /// </summary>
        public static void GenerateDeviceList(ETK_XETK_DATA data)
        {
            data.ETK_XETK_DEVICES = new ETK_XETK_DEVICES();
            data.ETK_XETK_DEVICES.ETKS = new ETK_XETK_DEVICESETK[] { };
            data.ETK_XETK_DEVICES.XETKS = new ETK_XETK_DEVICESXETK[] { };
            data.ETK_XETK_DEVICES.FETKS = new ETK_XETK_DEVICESFETK[] { };
        }

        /// <summary>
        /// Creates a fresh TP_BLOB with Intel byte order, distab version 0 and empty timer,
        /// reserved memory, mailbox and presence pattern arrays. Version 0 counts as no distab in
        /// CompareDistabVersion, and it leaves _distabVersion at 0 in DetermineDistabVersion.
        /// </summary>
        public static void GenerateTpBlob(ETK_XETK_DATA data)
        {
            data.TP_BLOB = new TP_BLOB();
            data.TP_BLOB.BYTE_ORDER = byteOrder.INTEL;
            data.TP_BLOB.DISTAB_CFG = new TP_BLOBDISTAB_CFG();
            data.TP_BLOB.DISTAB_CFG.VERSION = 0;
            data.TP_BLOB.TIMER_CFG = new TP_BLOBTIMER_CFG[] { };
            data.TP_BLOB.RESERVED_MEMORIES = new TP_BLOBRESERVED_MEMORY[] { };
            data.TP_BLOB.MAILBOXES = new TP_BLOBMAILBOX[] { };
            data.TP_BLOB.PRESENCE_PATTERNS = new TP_BLOBPRESENCE_PATTERN[] { };
        }

        public static void GenerateRasters(ETK_XETK_DATA data)
        {
            data.RASTERS = new RASTERSRASTER[] { };
        }

        public static void GenerateMemorySegments(ETK_XETK_DATA data)
        {
            data.MEMORY_SEGMENTS = new MEMORY_SEGMENT[] { };
        }

        public static void GenerateDynamicParameters(ETK_XETK_DATA data)
        {
            data.DynamicParameters = new DynamicParameters();
            data.DynamicParameters.FlashTimeout = 0;
            data.DynamicParameters.RasterLimit = "";
        }

        // compare variant considering the feature keys contained in the desired configuration
        public static void Compare(ETK_XETK_DATA desired, ETK_XETK_DATA current, bool fixedDistab17)
        {
            // Every PARAMETER name found in the desired model's device config pairs becomes a
            // considered key, so each feature the desired model configures is checked on the
            // device.
            string[] featureKeys = GetConfigFeatureKeys(desired);
            Compare(desired, current, featureKeys, fixedDistab17);
        }


        /// <summary>
        /// The raster being verified. CompareRasters sets it before comparing a raster, and the
        /// bypass, ignore-flag and raster-feature checks read its name for their error messages, so
        /// those checks depend on CompareRasters having run first. Compare resets it to null.
        /// </summary>
        private static RASTERSRASTER currentVerifyRaster = null;
        /// <summary>
        /// Distab version of the desired model. DetermineDistabVersion writes it and
        /// IsDynamicDistab17Raster reads it; Compare calls DetermineDistabVersion before
        /// CompareRasters, so the value belongs to the running comparison.
        /// </summary>
        private static uint _distabVersion = 0;

        /**
         * Compares a 'verified' (the desired) ETK_XETK_DATA object with the
         * 'to be verified' (the current) ETK_XETK_DATA object.
         *
         * Verification check list for target:
         * - PROJECT_ID
         * - ETK_XETK_DEVICES: configuration features of the considered feature keys
         * - MEMORY_SEGMENTS: candidates to be verified, search and compare the same candidate on XETK
         * - TP_BLOB: trigger segment, distab, page switch method and coldstart pattern
         * - RASTERS
         * - BYPASS_METHODS
         * - XCP_LOGGER
         **/
        public static void Compare(ETK_XETK_DATA desired, ETK_XETK_DATA current, string[] consideredFeatureKeys, bool fixedDistab17)
        {
            // FETKS may be missing from the desired model; the failed access is caught and the
            // count stays 0.
            int fetkCount = 0;
            try
            {
                fetkCount = desired.ETK_XETK_DEVICES.FETKS.Length;
            }
            catch (Exception)
            {
                // no FETK list available
            }
            // A desired model with ETK devices but neither XETKs nor FETKs is not verified at all.
            // The method returns before clearing _warnings, so the list still holds the previous
            // comparison's entries.
            if (desired.ETK_XETK_DEVICES.ETKS.Length != 0 && desired.ETK_XETK_DEVICES.XETKS.Length == 0 && fetkCount == 0)
            {
                //DO nothing
                return;
            }

            currentVerifyRaster = null;
            _warnings.Clear();

            // Empty project ids become null on both models, which changes the caller's objects, so
            // that "" and a missing id compare as equal below.
            if (current.PROJECT_ID == "")
                current.PROJECT_ID = null;
            if (desired.PROJECT_ID == "")
                desired.PROJECT_ID = null;

            // When the device reports this fixed project id, a non-empty desired id only adds a
            // warning instead of failing. Any other device id must equal the desired one ignoring
            // case, and two nulls count as equal.
            if (String.Equals(current.PROJECT_ID, "abeaa27a-0b59-409d-b1ff-242852d18d55"))
            {
                // put out an info that the desired project ID is not persisted to device
                if (!String.IsNullOrEmpty(desired.PROJECT_ID))
                {
                    _warnings.Add(ResourceInfoProvider.LoadString("Text.Functions.Verification.ProjectIdNotSupported"));
                }
            }
            else if (String.Compare(desired.PROJECT_ID, current.PROJECT_ID, true) != 0)
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Functions.Verification.ProjectIdError");
            }

            // Must run before CompareRasters, because IsDynamicDistab17Raster reads the version
            // stored here to decide which rasters are skipped.
            DetermineDistabVersion(desired);

            // The sections run in this order, and each throws on its first mismatch, so a failure
            // in an early section hides any later difference.
            CompareDevices(desired, current, consideredFeatureKeys);

            CompareMemorySegments(desired, current);

            CompareTPBlob(desired, current);

            CompareRasters(desired, current, fixedDistab17);

            CompareBypassDefinitions(desired, current);

            CompareXcpLogger(desired, current);
        }

        /// <summary>
        /// Determines the distab version of the desired data
        /// </summary>
        /// <param name="desired">The desired data model</param>
        public static void DetermineDistabVersion(ETK_XETK_DATA desired)
        {
            // Reset first, so that a model without TP_BLOB or DISTAB_CFG does not inherit the
            // previous comparison's version.
            _distabVersion = 0;

            if (desired.TP_BLOB != null && desired.TP_BLOB.DISTAB_CFG != null)
                _distabVersion = desired.TP_BLOB.DISTAB_CFG.VERSION;
        }

        public static void CompareBypassDefinitions(ETK_XETK_DATA desired, ETK_XETK_DATA current)
        {
            // Only the synchronized DMA STIM method is checked. A desired model without it passes,
            // while a device lacking it when it is desired fails.
            if (desired.BYPASS_METHODS == null || desired.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM == null)
            {
                return;
            }

            if (current.BYPASS_METHODS == null || current.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM == null)
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.Bypass.SyncDownloadFailed");
            }

            //Sync Method is the only direct method which is supported right now
            //Therefore, this is the only part implemented
            var desiredMethod = desired.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM;
            var currentMethod = current.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM;

            // SELECTED, VERSION and MAILBOX_ADDRESS are compared in this order, and the first
            // difference raises its own error id.
            if (desiredMethod.SELECTED != currentMethod.SELECTED)
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.Bypass.SyncActiveInvalid");
            }

            if (desiredMethod.VERSION != currentMethod.VERSION)
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.Bypass.SyncVersionInvalid");
            }

            if (desiredMethod.MAILBOX_ADDRESS != currentMethod.MAILBOX_ADDRESS)
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.Bypass.SyncMailboxAddressInvalid");
            }
        }

        /// <summary>
        /// Check the saved paremeters in the device
        /// The logic is to check if every considered feature of the desired configuration
        /// is available on the current device and has the same value
        /// </summary>
        /// <param name="desiredDevice">The desired device</param>
        /// <param name="currentDevice">The current device</param>
        public static void CompareDeviceConfig<TDeviceType>(TDeviceType desiredDevice, TDeviceType currentDevice, string[] consideredFeatureKeys)
        {
            // Reflection lets one method serve every device class. TDeviceType needs an
            // XETK_CONFIG_PAIRS property whose array can be cast to object[], and each element
            // needs PARAMETER and VALUE properties. Both devices must carry a non-null pair array.
            object[] currentConfigPairs = (object[])typeof(TDeviceType).GetProperty("XETK_CONFIG_PAIRS").GetValue(currentDevice);
            object[] desiredConfigPairs = (object[])typeof(TDeviceType).GetProperty("XETK_CONFIG_PAIRS").GetValue(desiredDevice);

            // The considered-key test uses List.Contains, which is case-sensitive, while the
            // device lookup in GetMatchingFeature ignores case; pairs found only on the device are
            // never examined.
            List<string> compFeatureList = new List<string>(consideredFeatureKeys);

            foreach (object desiredCfg in desiredConfigPairs)
            {
                string desiredParam = desiredCfg.GetType().GetProperty("PARAMETER").GetValue(desiredCfg) as string;

                // only check features that are part of the considered feature set
                if (compFeatureList.Contains(desiredParam))
                {
                   // A considered desired feature must exist on the device under the same name
                   // ignoring case. A missing one fails with the parameter name as message
                   // argument; a found one has its value compared.
                   object matchingCfg = GetMatchingFeature(currentConfigPairs, desiredParam);

                   if (matchingCfg != null)
                   {
                       CompareConfigFeatureValues(desiredCfg, matchingCfg);
                   }
                   else
                   {
                       throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.ConfigFeatureNotAcceptedByDevice", desiredParam);
                   }
                }
            }
        }

        /// <summary>
        /// Returns the first device pair whose PARAMETER equals the name ignoring case, so later
        /// duplicates on the device are not examined; null means there is no such pair.
        /// </summary>
        private static object GetMatchingFeature(object[] currentConfigPairs, string desiredParam)
        {
            foreach (var currentCfg in currentConfigPairs)
            {
                string currentParam = currentCfg.GetType().GetProperty("PARAMETER").GetValue(currentCfg) as string;
                if (String.Compare(desiredParam, currentParam, true) == 0)
                {
                    return currentCfg;
                }
            }
            return null;
        }

        private static void CompareConfigFeatureValues(object desiredCfg, object matchingCfg)
        {
            string desiredValue = desiredCfg.GetType().GetProperty("VALUE").GetValue(desiredCfg) as string;
            string currentValue = matchingCfg.GetType().GetProperty("VALUE").GetValue(matchingCfg) as string;
            // The name is read from the device's pair, so the Extension rule below applies only
            // when the device spells it exactly "Extension".
            string paramName = matchingCfg.GetType().GetProperty("PARAMETER").GetValue(matchingCfg) as string;

            // Extension values are parsed as unsigned integers, and the device may hold a higher
            // one: desired 3 with device 5 passes, desired 6 with device 5 fails. A value that is
            // not a number makes UInt32.Parse throw FormatException.
            if (paramName == "Extension")
            {
                //exchangeability is ensured if desired value <= current value
                uint versionValueDevice = UInt32.Parse(currentValue);
                if (UInt32.Parse(desiredValue) > versionValueDevice)
                {
                    throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.ExchangeabilityViolated");
                }
            }
            else if (String.Compare(currentValue, desiredValue, true) != 0 && !Converters.StringValuesEqual(desiredValue, currentValue))
            {
                // Any other value passes when the two match ignoring case or when
                // Converters.StringValuesEqual reports them equal. Only when both tests fail is
                // the error raised, with the name, the desired value and the device value.
                throw FunctionErrorManager.CreateFunctionError("Text.Functions.Verification.ConfigurationParametersFailed",
                            paramName,
                            desiredValue,
                            currentValue);
            }
        }

        /// <summary>
        /// Compare XETK/FETK/... device lists in final condition
        /// </summary>
        /// <param name="desired">The desired devices</param>
        /// <param name="current">The current devices</param>
        public static void CompareDevices(ETK_XETK_DATA desired, ETK_XETK_DATA current, string[] consideredFeatureKeys)
        {
            // Each device list is compared on its own. ETKS is not among the lists compared here,
            // and a null ETK_XETK_DEVICES on either model makes the first access throw.
            CompareSpecificDeviceLists<ETK_XETK_DEVICESXETK>(desired.ETK_XETK_DEVICES.XETKS, current.ETK_XETK_DEVICES.XETKS, consideredFeatureKeys);
            CompareSpecificDeviceLists<ETK_XETK_DEVICESFETK>(desired.ETK_XETK_DEVICES.FETKS, current.ETK_XETK_DEVICES.FETKS, consideredFeatureKeys);
            CompareSpecificDeviceLists<ETK_XETK_DEVICESXETKM>(desired.ETK_XETK_DEVICES.XETKMS, current.ETK_XETK_DEVICES.XETKMS, consideredFeatureKeys);
            CompareSpecificDeviceLists<ETK_XETK_DEVICESFETKM>(desired.ETK_XETK_DEVICES.FETKMS, current.ETK_XETK_DEVICES.FETKMS, consideredFeatureKeys);
            CompareSpecificDeviceLists<ETK_XETK_DEVICESMETK>(desired.ETK_XETK_DEVICES.METKS, current.ETK_XETK_DEVICES.METKS, consideredFeatureKeys);
        }


        /// <summary>
        /// Compare exactly 1 specific device 
        /// We need to handle the list as we have no XETK inheritance (is currently implemented as a collection), 
        /// but a device must have an entry for every non configured device or at least an empty list.
        /// So currently we only check 1 device on the target
        /// </summary>
        /// <param name="desiredDeviceList">The desired devices</param>
        /// <param name="currentDeviceList">The current devices</param>
        public static void CompareSpecificDeviceLists<TDeviceType>(TDeviceType[] desiredDeviceList, TDeviceType[] currentDeviceList, string[] consideredFeatureKeys)
        {
            // Each flag is true only when its list holds exactly one device.
            bool emptyDesiredList = desiredDeviceList != null && desiredDeviceList.Length == 1;
            bool emptyCurrentList = currentDeviceList != null && currentDeviceList.Length == 1;
            // One device on one side but not on the other fails. One device on both sides has its
            // config compared. In every other case, such as two desired and none current or both
            // lists null, nothing is checked.
            if (emptyDesiredList ^ emptyCurrentList)
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.Device.TypeMismatch");
            }
            else if (emptyDesiredList && emptyCurrentList)
            {
                CompareDeviceConfig(desiredDeviceList[0], currentDeviceList[0], consideredFeatureKeys);
            }
        }



        /// <summary>
        /// Compare the current memory segments with the desired ones
        /// </summary>
        /// <param name="current">The current ETK_XETK_DATA</param>
        /// <param name="desired">The desired ETK_XETK_DATA</param>
        public static void CompareMemorySegments(ETK_XETK_DATA desired, ETK_XETK_DATA current)
        {
            var currentSegments = current.MEMORY_SEGMENTS;
            var desiredSegments = desired.MEMORY_SEGMENTS;

            bool emptyCurrentSegments = currentSegments == null || currentSegments.Length == 0;
            bool emptyDesiredSegments = desiredSegments == null || desiredSegments.Length == 0;

            // No desired segments means there is nothing to verify; desired segments against a
            // device with none fail before any per-segment check.
            if (emptyDesiredSegments)
            {
                return;
            }
            else if (emptyCurrentSegments)
            {
                // we have desired segments but no current segments
                throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.MemorySegment.NoSegmentsInDevice");
            }

            // Segments whose first ETK_XETK_ACCESS entry has emulation type NONE are skipped.
            // Every other desired segment must exist on the device by name, and a match also has
            // its trace windows compared.
            foreach (var desiredSegment in desiredSegments)
            {
                // memory segments with an emulation type of NONE are ignored
                if (desiredSegment.IF_DATA_ETK_XETK != null
                    && desiredSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS != null
                    && desiredSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS.Length > 0
                    && desiredSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].EMULATION_TYPE == xetkAccessType.NONE)
                {
                    continue;
                }

                var matchingSegment = FindMatchingMemorySegment(currentSegments, desiredSegment);

                if (matchingSegment != null)
                {
                    CompareTraceWindows(matchingSegment, desiredSegment);
                }
                else
                {
                    // we did not find a corresponding segment in the device
                    throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.MemorySegmentNotDownloaded", desiredSegment.NAME);
                }
            }
        }

        /// <summary>
        /// Finds the first device segment with the same name ignoring case. A name match with a
        /// different address or size throws at once with both values in hex, so a second device
        /// segment of that name is never tried; null means no name matched.
        /// </summary>
        private static MEMORY_SEGMENT FindMatchingMemorySegment(MEMORY_SEGMENT[] currentSegments, MEMORY_SEGMENT desiredSegment)
        {
            foreach (var currentSegment in currentSegments)
            {
                // check name, address, size
                if (String.Compare(currentSegment.NAME, desiredSegment.NAME, true) == 0)
                {
                    //no check for max_size

                    if (currentSegment.ADDRESS != desiredSegment.ADDRESS)
                    {
                        throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.MemorySegment.WrongAddress", desiredSegment.NAME,
                                   Converters.ValueToHexString(desiredSegment.ADDRESS),
                                   Converters.ValueToHexString(currentSegment.ADDRESS));
                    }

                    if (currentSegment.SIZE != desiredSegment.SIZE)
                    {
                        throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.MemorySegment.WrongSize", desiredSegment.NAME,
                                Converters.ValueToHexString(desiredSegment.SIZE),
                                Converters.ValueToHexString(currentSegment.SIZE));
                    }

                    return currentSegment;
                }
            }

            return null;
        }


        /// <summary>
        /// Compare the current trace windows with the desired ones
        /// </summary>
        /// <param name="currentSegment">The current memory segment</param>
        /// <param name="desiredSegment">The desired memory segment</param>
        public static void CompareTraceWindows(MEMORY_SEGMENT currentSegment, MEMORY_SEGMENT desiredSegment)
        {
            // Trace windows count as present only when IF_DATA_ETK_XETK exists and its
            // TRACE_WINDOW array is non-empty, and presence must agree on both sides.
            bool currentHasTraceWindows = HasTraceWindowsDefined(currentSegment);
            bool desiredHasTraceWindows = HasTraceWindowsDefined(desiredSegment);

            // check if both trace windows are either defines or not defined
            if (currentHasTraceWindows ^ desiredHasTraceWindows)
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.TraceWindows.DonwloadFailed", currentSegment.NAME);
            }
            else if (!(currentHasTraceWindows && desiredHasTraceWindows))
            {
                // neither of the segments have trace windows defined
                return;
            }

            // With windows on both sides the counts must be equal. Beyond that only the desired
            // windows are looked up, so device windows are not checked in the other direction.
            var currentTraceWindows = currentSegment.IF_DATA_ETK_XETK.TRACE_WINDOW;
            var desiredTraceWindows = desiredSegment.IF_DATA_ETK_XETK.TRACE_WINDOW;

            // we don't need to compare each definition in detail since exactly matching TW's are part of verification. now just have to check if the number of trace windows and their physical address matches.
            if (currentTraceWindows.Length != desiredTraceWindows.Length)
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.TraceWindows.InvalidCount", currentSegment.NAME);
            }

            CompareTraceWindows(desiredTraceWindows, currentTraceWindows, desiredSegment.NAME);
        }

        private static bool HasTraceWindowsDefined(MEMORY_SEGMENT segment)
        {
            var hasIfData = segment.IF_DATA_ETK_XETK != null;
            var hasTraceWindows = hasIfData && segment.IF_DATA_ETK_XETK.TRACE_WINDOW != null;

            return hasTraceWindows && segment.IF_DATA_ETK_XETK.TRACE_WINDOW.Length > 0;
        }

        private static void CompareTraceWindows(TRACE_WINDOW[] desiredTraceWindows, TRACE_WINDOW[] currentTraceWindows, string segmentName)
        {
            // Each desired window must find a device window through GetMatchingTraceWindow. The
            // two must then agree on the physical start, which falls back to StartAddress when
            // PHYSICAL_ADDRESS is not specified.
            foreach (TRACE_WINDOW desiredTW in desiredTraceWindows)
            {
                TRACE_WINDOW foundTW = GetMatchingTraceWindow(desiredTW, currentTraceWindows);

                if (foundTW == null)
                {
                    throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.TraceWindows.TraceWindowMissing", desiredTW.StartAddress.ToString("X"), segmentName);
                }
                else
                {
                    // Check Physical Address of both TW matches
                    var currentPhysicalStart = foundTW.PHYSICAL_ADDRESSSpecified ? foundTW.PHYSICAL_ADDRESS : foundTW.StartAddress;
                    var desiredPhysicalStart = desiredTW.PHYSICAL_ADDRESSSpecified ? desiredTW.PHYSICAL_ADDRESS : desiredTW.StartAddress;

                    // Example: desired start 0x1000 without a physical address, against device
                    // start 0x1000 with physical 0x8000, compares 0x1000 with 0x8000 and fails.
                    if (currentPhysicalStart != desiredPhysicalStart)
                    {
                        throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.TraceWindows.TraceWindowPhysicalAddressMissmatch", desiredTW.StartAddress.ToString("X"), segmentName);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first device window with the same start and size whose config pairs cover
        /// the desired ones. Both pair arrays null is a match and exactly one null skips the
        /// candidate. Otherwise every desired pair needs a device pair with equal PARAMETER and
        /// VALUE, compared case-sensitively.
        /// </summary>
        public static TRACE_WINDOW GetMatchingTraceWindow(TRACE_WINDOW desired, TRACE_WINDOW[] currentWindows)
        {
            foreach (var current in currentWindows)
            {
                // check the absolute trace window address, size
                if (desired.StartAddress == current.StartAddress && desired.Size == current.Size)
                {
                    // if there are any config features both need to have them!
                    if (desired.XETK_CONFIG_PAIRS == null || current.XETK_CONFIG_PAIRS == null)
                    {
                        if (desired.XETK_CONFIG_PAIRS == null && current.XETK_CONFIG_PAIRS == null)
                        {
                            // could find direct match on the current TW, return it
                            return current;
                        }
                        else
                        {
                            // not adequate match
                            continue;
                        }
                    }

                    // The inner search stops at the first desired pair with no counterpart,
                    // leaving foundFeature false. With an empty desired pair array foundFeature
                    // also stays false, so that candidate is not returned.
                    bool foundFeature = false;

                    foreach (var desiredFeature in desired.XETK_CONFIG_PAIRS)
                    {
                        foundFeature = false;

                        foreach (var currentFeature in current.XETK_CONFIG_PAIRS)
                        {
                            if (desiredFeature.PARAMETER == currentFeature.PARAMETER)
                            {
                                if (desiredFeature.VALUE == currentFeature.VALUE)
                                {
                                    foundFeature = true;
                                    break;
                                }
                            }
                        }

                        if (!foundFeature)
                        {
                            break;
                        }
                    }

                    if (foundFeature)
                    {
                        // perfect match found, return it
                        return current;
                    }
                }
            }

            return null;
        }

        public static void CompareTPBlob(ETK_XETK_DATA desired, ETK_XETK_DATA current)
        {
            // Skipped when either side lacks a TP_BLOB; the sub-checks take (current, desired) in
            // that order, the reverse of Compare.
            if (current.TP_BLOB == null || desired.TP_BLOB == null)
                return;

            CompareTriggerSegment(current.TP_BLOB.TRIGGER_SEGMENT_BASE, desired.TP_BLOB.TRIGGER_SEGMENT_BASE);
            CompareDistabVersion(current.TP_BLOB.DISTAB_CFG, desired.TP_BLOB.DISTAB_CFG);

            // activate dynamic distab configuration
            if (desired.XCT_INFO != null && desired.XCT_INFO.ONLINE_DATA != null && (!desired.XCT_INFO.ONLINE_DATA.CONFIGURE_FIXED_DISTAB17))
            {
                // Output areas are checked only when the desired model's XCT_INFO.ONLINE_DATA
                // exists and CONFIGURE_FIXED_DISTAB17 is false; the fixedDistab17 flag passed to
                // Compare plays no part here.
                CompareDynamicDistabConfiguration(current.TP_BLOB, desired.TP_BLOB);
            }

            // page switch
            ComparePageSwitchMethod(current, desired);

            //Coldstart
            CompareColdstartPattern(current.TP_BLOB.COLDSTART_PATTERN, desired.TP_BLOB.COLDSTART_PATTERN);
        }

        public static void CompareDynamicDistabConfiguration(TP_BLOB currentBlob, TP_BLOB desiredBlob)
        {
            // Applies only when the desired blob has event config output areas. The device must
            // then have some, each desired area must find a device area by LOCAL_DISTAB_AREA_ID
            // and match its four address and size fields, and a specified desired TABLE_ALIGNMENT
            // must be specified and equal on the device.
            bool desiredDistab17 = desiredBlob.EVENT_CONFIG_OUTPUT_AREA != null && desiredBlob.EVENT_CONFIG_OUTPUT_AREA.Length != 0;
            bool currentDistab17 = currentBlob.EVENT_CONFIG_OUTPUT_AREA != null && currentBlob.EVENT_CONFIG_OUTPUT_AREA.Length != 0;
            if (desiredDistab17)
            {
                CheckThrowError(currentDistab17, "Text.Functions.Verification.EventConfigOutputAreasMissing");
            }
            else
            {
                return;
            }

            foreach (var desiredOutputArea in desiredBlob.EVENT_CONFIG_OUTPUT_AREA)
            {
                var matchingArea = FindMatchingConfigOutputAreaByMemoryId(desiredOutputArea, currentBlob);

                CheckThrowError(matchingArea != null, "Text.Functions.Verification.EventConfigOutputAreaWithMemIdMissing", desiredOutputArea.LOCAL_DISTAB_AREA_ID);

                CompareEventConfigOutputArea(matchingArea, desiredOutputArea);
            }

            if (desiredBlob.TABLE_ALIGNMENTSpecified)
            {
                CheckThrowError(currentBlob.TABLE_ALIGNMENTSpecified, "Text.Functions.Verification.TableAlignmentMissing");
                CheckThrowError(currentBlob.TABLE_ALIGNMENT == desiredBlob.TABLE_ALIGNMENT, "Text.Functions.Verification.TableAlignmentDifferent");
            }
        }

        /// <summary>
        /// Pairs areas by LOCAL_DISTAB_AREA_ID. An area whose id is specified on only one side is
        /// skipped, both unspecified matches the first such device area, and both specified needs
        /// equal ids. Example: desired id 2 skips a device area without an id and matches the first
        /// device area with id 2.
        /// </summary>
        private static TP_BLOBEVENT_CONFIG_OUTPUT_AREA FindMatchingConfigOutputAreaByMemoryId(TP_BLOBEVENT_CONFIG_OUTPUT_AREA desiredArea, TP_BLOB currentBlob)
        {
            foreach (var currentOutputArea in currentBlob.EVENT_CONFIG_OUTPUT_AREA)
            {
                //check whether both are specified
                if (desiredArea.LOCAL_DISTAB_AREA_IDSpecified ^ currentOutputArea.LOCAL_DISTAB_AREA_IDSpecified)
                {
                    continue;
                }
                //if none is specified or if both are same
                else if (!desiredArea.LOCAL_DISTAB_AREA_IDSpecified || desiredArea.LOCAL_DISTAB_AREA_ID == currentOutputArea.LOCAL_DISTAB_AREA_ID)
                {
                    return currentOutputArea;
                }
            }

            return null;
        }

        /// <summary>
        /// Compares the current event config output area with the desired one
        /// </summary>
        /// <param name="currentAreas">The current output area</param>
        /// <param name="desiredAreas">The desired output area</param>
        private static void CompareEventConfigOutputArea(TP_BLOBEVENT_CONFIG_OUTPUT_AREA currentAreas, TP_BLOBEVENT_CONFIG_OUTPUT_AREA desiredAreas)
        {
            // The first argument is the device area, since CompareDynamicDistabConfiguration
            // passes the matching device area first; each field has its own error id.
            CheckThrowError(currentAreas.START_CONFIGAREA_ADDRESS == desiredAreas.START_CONFIGAREA_ADDRESS, "Text.Functions.Verification.StartAddressConfigAreaDifferent");
            CheckThrowError(currentAreas.CONFIGAREA_SIZE == desiredAreas.CONFIGAREA_SIZE, "Text.Functions.Verification.SizeConfigAreaDifferent");
            CheckThrowError(currentAreas.START_OUTPUTAREA_ADDRESS == desiredAreas.START_OUTPUTAREA_ADDRESS, "Text.Functions.Verification.StartAddressOutputAreaDifferent");
            CheckThrowError(currentAreas.OUTPUTAREA_SIZE == desiredAreas.OUTPUTAREA_SIZE, "Text.Functions.Verification.SizeOutputAreaDifferent");


        }

        /// <summary>
        /// A pattern counts as absent when it is null, empty or a single zero word; [0, 0] and [5]
        /// both count as defined.
        /// </summary>
        private static bool IsColdstartPatternDefined(uint[] pattern)
        {
            //Sometimes a ready pattern with 0x0 is assumed to be not defined
            return !(pattern == null
                    || pattern.Length == 0
                    || (pattern.Length == 1 && pattern[0] == 0x0));
        }

        public static void CompareColdstartPattern(TP_BLOBCOLDSTART_PATTERN current, TP_BLOBCOLDSTART_PATTERN desired)
        {
            var currentIsDefined = current != null;
            var desiredIsDefined = desired != null;

            // A desired pattern that is null, has address 0 or has an absent ready pattern is not
            // verified. Otherwise the device must have a pattern at the same address whose ready
            // pattern is identical element by element.
            if (!desiredIsDefined)
            {
                return;
            }
            else if (desired.ADDRESS == 0 || !IsColdstartPatternDefined(desired.READY_PATTERN))
            {
                // ignore pattern which are explicitly set to 0 AND are not specified by a ready-pattern
                return;
            }

            CheckThrowError(
                currentIsDefined == desiredIsDefined,
                "Text.Function.Verification.ColdstartHandshakeFailed");

            if (currentIsDefined)
            {
                CheckThrowError(
                    current.ADDRESS == desired.ADDRESS,
                    "Text.Function.Verification.ColdstartHandshakeFailed");

                var currentReadyPatternIsDefined = IsColdstartPatternDefined(current.READY_PATTERN);
                var desiredReadyPatternIsDefined = IsColdstartPatternDefined(desired.READY_PATTERN);

                // The desired ready pattern is known to be defined here, so this check requires
                // the device's ready pattern to be defined too. Every failure in this method
                // shares one error id.
                CheckThrowError(
                    currentReadyPatternIsDefined == desiredReadyPatternIsDefined,
                    "Text.Function.Verification.ColdstartHandshakeFailed");

                if (currentReadyPatternIsDefined)
                {
                    CheckThrowError(
                        current.READY_PATTERN.Length == desired.READY_PATTERN.Length,
                        "Text.Function.Verification.ColdstartHandshakeFailed");

                    for (int i = 0; i < current.READY_PATTERN.Length; ++i)
                    {
                        CheckThrowError(
                            current.READY_PATTERN[i] == desired.READY_PATTERN[i],
                            "Text.Function.Verification.ColdstartHandshakeFailed");
                    }
                }
            }
        }

        /// <summary>
        /// Compares the distab version
        /// </summary>
        public static void CompareDistabVersion(TP_BLOBDISTAB_CFG current, TP_BLOBDISTAB_CFG desired)
        {
            // A null config and version 0 both count as no distab, and the two sides must agree on
            // that; for example, desired 17 against device 0 fails.
            bool currentDefined = current != null && current.VERSION != 0x0;
            bool desiredDefined = desired != null && desired.VERSION != 0x0;

            CheckThrowError(currentDefined == desiredDefined, "Text.Function.Verification.DistabFailed");

            // With both defined, the versions must be equal: desired 13 against device 17 fails.
            if (currentDefined && desiredDefined)
            {
                if (desired.VERSION != 13 || current.VERSION != 0)
                {
                    CheckThrowError(current.VERSION == desired.VERSION, "Text.Function.Verification.DistabFailed");
                }
            }
        }

        public static void CompareTriggerSegment(TP_BLOBTRIGGER_SEGMENT_BASE current, TP_BLOBTRIGGER_SEGMENT_BASE desired)
        {
            bool currentDefined = current != null;
            bool desiredDefined = desired != null;

            // Both absent passes, one absent fails, and both present requires the same ADDRESS.
            if (!(currentDefined || desiredDefined))
            {
                return;
            }

            CheckThrowError(currentDefined == desiredDefined, "Text.Function.Verification.TriggerSegmentFailed");

            if (currentDefined)
            {
                CheckThrowError(current.ADDRESS == desired.ADDRESS, "Text.Function.Verification.TriggerSegmentFailed");
            }
        }

        /// <summary>
        /// Compares current page switch methode with desired
        /// </summary>
        /// <param name="current">The device</param>
        /// <param name="desired">The verified object</param>
        public static void ComparePageSwitchMethod(ETK_XETK_DATA current, ETK_XETK_DATA desired)
        {
            // Takes (current, desired), unlike Compare. Both models need a TP_BLOB here, which
            // CompareTPBlob checks before calling.
            TP_BLOBPAGE_SWITCH_METHOD currentPageSwitch = current.TP_BLOB.PAGE_SWITCH_METHOD;
            TP_BLOBPAGE_SWITCH_METHOD desiredPageSwitch = desired.TP_BLOB.PAGE_SWITCH_METHOD;


            // don't compare paging flags if an OMD is desired but no calibration handles are defined
            if (desiredPageSwitch != null && desiredPageSwitch.OMD != null && !CalibrationHandlesDefined(desired))
            {
                return;
            }

            // Nothing is compared when the desired OMD exists without any non-null calibration
            // handle, or when either side has no page switch method; a method present on only one
            // side therefore passes.
            bool currentDefined = currentPageSwitch != null;
            bool desiredDefined = desiredPageSwitch != null;

            if (!currentDefined || !desiredDefined)
            {
                return;
            }


            CheckThrowError(currentDefined == desiredDefined, "Text.Function.Verification.PageSwitchMethodFailed");

            // From here on both methods exist. The autostart specified flags must match, and the
            // AUTOSTART_BEHAVIOUR values must be equal as well.
            CheckThrowError(
                currentPageSwitch.AUTOSTART_BEHAVIOURSpecified == desiredPageSwitch.AUTOSTART_BEHAVIOURSpecified,
                "Text.Function.Verification.PageSwitchMethodFailed");

            CheckThrowError(
                currentPageSwitch.AUTOSTART_BEHAVIOUR == desiredPageSwitch.AUTOSTART_BEHAVIOUR,
                "Text.Function.Verification.PageSwitchMethodFailed");

            // Mailbox presence must match, and a present mailbox must agree on version, address
            // and setup time.
            currentDefined = currentPageSwitch.MAILBOX != null;
            desiredDefined = desiredPageSwitch.MAILBOX != null;

            CheckThrowError(currentDefined == desiredDefined, "Text.Function.Verification.PageSwitchMethodFailed");

            if (currentDefined)
            {
                CheckThrowError(
                    currentPageSwitch.MAILBOX.VERSION == desiredPageSwitch.MAILBOX.VERSION,
                    "Text.Function.Verification.PageSwitchMethodFailed");

                CheckThrowError(
                    currentPageSwitch.MAILBOX.ADDRESS == desiredPageSwitch.MAILBOX.ADDRESS,
                    "Text.Function.Verification.PageSwitchMethodFailed");

                CheckThrowError(
                    currentPageSwitch.MAILBOX.SETUP_TIME == desiredPageSwitch.MAILBOX.SETUP_TIME,
                    "Text.Function.Verification.PageSwitchMethodFailed");
            }

            // OCT WP
            currentDefined = currentPageSwitch.OCT_WP != null && currentPageSwitch.OCT_WP.LENGTH != 0;
            desiredDefined = desiredPageSwitch.OCT_WP != null && desiredPageSwitch.OCT_WP.LENGTH != 0;

            // The flags above count an OCT_WP area as defined only when it exists with a non-zero
            // LENGTH, so a zero-length area equals a missing one; defined areas need the same
            // address and length. OCT_RP below follows the same rule.
            CheckThrowError(currentDefined == desiredDefined, "Text.Function.Verification.PageSwitchMethodFailed");

            if (currentDefined)
            {
                CheckThrowError(
                    currentPageSwitch.OCT_WP.ADDRESS == desiredPageSwitch.OCT_WP.ADDRESS,
                    "Text.Function.Verification.PageSwitchMethodFailed");

                CheckThrowError(
                    currentPageSwitch.OCT_WP.LENGTH == desiredPageSwitch.OCT_WP.LENGTH,
                    "Text.Function.Verification.PageSwitchMethodFailed");
            }

            // OCT RP
            currentDefined = currentPageSwitch.OCT_RP != null && currentPageSwitch.OCT_RP.LENGTH != 0;
            desiredDefined = desiredPageSwitch.OCT_RP != null && desiredPageSwitch.OCT_RP.LENGTH != 0;

            CheckThrowError(currentDefined == desiredDefined, "Text.Function.Verification.PageSwitchMethodFailed");

            if (currentDefined)
            {
                CheckThrowError(
                    currentPageSwitch.OCT_RP.ADDRESS == desiredPageSwitch.OCT_RP.ADDRESS,
                    "Text.Function.Verification.PageSwitchMethodFailed");

                CheckThrowError(
                    currentPageSwitch.OCT_RP.LENGTH == desiredPageSwitch.OCT_RP.LENGTH,
                    "Text.Function.Verification.PageSwitchMethodFailed");
            }

            // OMD
            currentDefined = currentPageSwitch.OMD != null
                            && (currentPageSwitch.OMD.OMD_ADDRESS != 0 || currentPageSwitch.OMD.OMD_VERSION != 0
                            || currentPageSwitch.OMD.OMD_MAX_LENGTH != 0 || currentPageSwitch.OMD.OMD_NUMBER_OF_EMU_HANDLES != 0);

            desiredDefined = desiredPageSwitch.OMD != null
                            && (desiredPageSwitch.OMD.OMD_ADDRESS != 0 || desiredPageSwitch.OMD.OMD_VERSION != 0
                            || desiredPageSwitch.OMD.OMD_MAX_LENGTH != 0 || desiredPageSwitch.OMD.OMD_NUMBER_OF_EMU_HANDLES != 0);

            // The flags above count an OMD as defined when it exists and any of address, version,
            // maximum length or emulation handle count is non-zero. OMD_CID is compared below but
            // is not part of that test.
            CheckThrowError(currentDefined == desiredDefined, "Text.Function.Verification.PageSwitchMethodFailed");

            if (currentDefined)
            {
                CheckThrowError(
                    currentPageSwitch.OMD.OMD_VERSION == desiredPageSwitch.OMD.OMD_VERSION,
                    "Text.Function.Verification.PageSwitchMethodFailed");

                CheckThrowError(
                    currentPageSwitch.OMD.OMD_CID == desiredPageSwitch.OMD.OMD_CID,
                    "Text.Function.Verification.PageSwitchMethodFailed");

                CheckThrowError(
                    currentPageSwitch.OMD.OMD_ADDRESS == desiredPageSwitch.OMD.OMD_ADDRESS,
                    "Text.Function.Verification.PageSwitchMethodFailed");

                CheckThrowError(
                    currentPageSwitch.OMD.OMD_MAX_LENGTH == desiredPageSwitch.OMD.OMD_MAX_LENGTH,
                    "Text.Function.Verification.PageSwitchMethodFailed");

                // The device may report fewer emulation handles than desired, but not more:
                // desired 8 with device 6 passes, device 10 fails.
                CheckThrowError(
                    currentPageSwitch.OMD.OMD_NUMBER_OF_EMU_HANDLES <= desiredPageSwitch.OMD.OMD_NUMBER_OF_EMU_HANDLES,
                    "Text.Function.Verification.PageSwitchMethodFailed");
            }
        }

        /// <summary>
        /// True as soon as any element of CALIBRATION_HANDLES is non-null; a null array, an empty
        /// one or one holding only nulls gives false.
        /// </summary>
        public static bool CalibrationHandlesDefined(ETK_XETK_DATA desired)
        {
            if (desired.CALIBRATION_HANDLES != null && desired.CALIBRATION_HANDLES.Length > 0)
            {
                for (int i = 0; i < desired.CALIBRATION_HANDLES.Length; ++i)
                {
                    if (desired.CALIBRATION_HANDLES[i] != null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #region Helper methods

        /// <summary>
        /// Central assertion helper: a false condition throws the error that FunctionErrorManager
        /// creates from the id, with args passed along; a true condition does nothing.
        /// </summary>
        public static void CheckThrowError(bool condition, string errorId, params object[] args)
        {
            if (!condition)
            {
                throw FunctionErrorManager.CreateFunctionError(errorId, args);
            }
        }

        /// <summary>
        /// Compares the current rasters with the new desired ones
        /// </summary>
        /// <param name="desired">The desired data</param>
        /// <param name="current">The current data</param>
        public static void CompareRasters(ETK_XETK_DATA desired, ETK_XETK_DATA current, bool fixedDistab17)
        {
            // No desired rasters means nothing to check; otherwise each raster that
            // IgnoreRasterForComparison keeps must exist on the device by name.
            bool desiredDefined = desired.RASTERS != null && desired.RASTERS.Length != 0;

            if (!desiredDefined)
            {
                return;
            }

            foreach (RASTERSRASTER desiredRaster in desired.RASTERS)
            {
                if (!IgnoreRasterForComparison(desiredRaster, fixedDistab17))
                {
                    // Stored for the nested checks, which name this raster in their error
                    // messages.
                    currentVerifyRaster = desiredRaster;

                    // A device model without rasters gets an empty array, which changes the
                    // caller's current object, so the lookup finds nothing and the raster fails
                    // with RasterNotFound.
                    if (current.RASTERS == null)
                    {
                        current.RASTERS = new RASTERSRASTER[] { };
                    }

                    RASTERSRASTER currentRaster = FindMatchingRaster(desiredRaster, current.RASTERS);

                    if (currentRaster != null)
                    {
                        // The checks run in this order: device QP_BLOB present, CSE unit and
                        // minimal period number, then raster id, minimal time and priority from
                        // the QP blob, then the per-device specifics. The first difference throws
                        // with the raster name.
                        CheckThrowError(currentRaster.QP_BLOB != null, "Text.Functions.Verification.RasterQpBlobMissing", currentRaster.RASTER_NAME);

                        CheckThrowError(currentRaster.CSE_UNIT == desiredRaster.CSE_UNIT, "Text.Function.Verification.RasterCseUnitDifferent", currentRaster.RASTER_NAME);

                        // Raster period
                        CheckThrowError(currentRaster.MINIMAL_PERIOD_NO == desiredRaster.MINIMAL_PERIOD_NO, "Text.Functions.Verification.RasterPeriodDifferent", currentRaster.RASTER_NAME);

                        RASTERSRASTERQP_BLOB currentRQpBlob = currentRaster.QP_BLOB;
                        RASTERSRASTERQP_BLOB desiredRQpBlob = desiredRaster.QP_BLOB;

                        // Raster ID
                        CheckThrowError(currentRQpBlob.RASTER_ID == desiredRQpBlob.RASTER_ID, "Text.Function.Verification.RasterIDDifferent", currentRaster.RASTER_NAME);

                        // Raster minimal time
                        CheckThrowError(currentRQpBlob.RASTER_MIN_TIME == desiredRQpBlob.RASTER_MIN_TIME, "Text.Function.Verification.RasterMinimumTimeDifferent", currentRaster.RASTER_NAME);

                        // Raster priority
                        CheckThrowError(currentRQpBlob.RASTER_PRIORITY == desiredRQpBlob.RASTER_PRIORITY, "Text.Function.Verification.RasterPriorityDifferent", currentRaster.RASTER_NAME);

                        // Raster specific data (Trigger, Distab, Features, ..)
                        CompareRasterSpecifics(
                            currentRQpBlob.ETK_XETK_SPECIFICS,
                            current,
                            desiredRQpBlob.ETK_XETK_SPECIFICS,
                            desired,
                            desiredRQpBlob.RASTER_MIN_TIME,
                            currentRaster.RASTER_NAME);
                    }
                    else
                    {
                        // currentVerifyRaster holds the desired raster here, so the error names
                        // the raster as the desired model spells it.
                        throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.RasterNotFound", currentVerifyRaster.RASTER_NAME);
                    }
                }
            }
        }

        /// <summary>
        /// Check if the desired raster is excluded from comparison
        /// </summary>
        /// <param name="desiredRaster">The desired raster</param>
        private static bool IgnoreRasterForComparison(RASTERSRASTER desiredRaster, bool fixedDistab17)
        {
            // Ignore rasters without specifics
            if (desiredRaster.QP_BLOB == null || desiredRaster.QP_BLOB.ETK_XETK_SPECIFICS == null)
            {
                // A raster is skipped when it has no QP_BLOB, a null or empty specifics array,
                // dynamic distab 17 applies, or its first specific carries a distab ignore or
                // setup flag.
                return true;
            }

            if (desiredRaster.QP_BLOB.ETK_XETK_SPECIFICS.Length == 0)
            {
                return true;
            }

            // ignore dynamic distab 17 rasters
            if (IsDynamicDistab17Raster(desiredRaster, fixedDistab17))
            {
                // IsDynamicDistab17Raster does not look at the raster itself, so with a desired
                // distab version of 17 and fixedDistab17 false every raster is skipped.
                return true;
            }

            // The ignore and setup flags are read from the first specific only.
            RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC desiredVerifyingSpecific = desiredRaster.QP_BLOB.ETK_XETK_SPECIFICS[0];

            // Ignore raster with distab ignore or setup flag set
            if (desiredVerifyingSpecific.RESERVED_RASTER_DISTAB_IGNORE_XETK != null)
                return true;
            if (desiredVerifyingSpecific.RESERVED_RASTER_DISTAB_SETUP_XETK != null)
                return true;

            return false;
        }

        private static RASTERSRASTER FindMatchingRaster(RASTERSRASTER desiredRaster, RASTERSRASTER[] rasters)
        {
            // Returns the first device raster whose name equals the desired name ignoring case,
            // with only the desired side trimmed: " R1 " matches "r1" but not "r1 ".
            foreach (RASTERSRASTER raster in rasters)
            {
                // Check if desired raster exists
                if (String.Compare(desiredRaster.RASTER_NAME.Trim(), raster.RASTER_NAME, true) == 0)
                {
                    return raster;
                }
            }

            return null;
        }

        /// <summary>
        /// Determines if a raster is a dynamic distab17 raster
        /// </summary>
        /// <param name="raster">The raster</param>
        /// <param name="fixedDistab17">true, if fixed distab 17 is used</param>
        public static bool IsDynamicDistab17Raster(RASTERSRASTER raster, bool fixedDistab17)
        {
            // Depends only on the stored desired distab version and the flag: version 17 with
            // fixedDistab17 false gives true, and anything else gives false.
            return _distabVersion == 17 && !fixedDistab17;
        }

        /// <summary>
        /// Compares the raster specific information on the current
        /// </summary>
        /// <param name="currentSpecifics">The current raster specifics</param>
        /// <param name="desiredSpecifics">The desired raster specifics</param>
        public static void CompareRasterSpecifics(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC[] currentSpecifics, ETK_XETK_DATA current, RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC[] desiredSpecifics, ETK_XETK_DATA desired, uint desiredRasterMinTime, string rasterName)
        {
            // Every desired specific needs a device specific chosen by GetMatchingRasterSpecific.
            // The matched pair then goes through the trigger, timer, trace, event, bypass, distab,
            // ignore-flag and feature checks in this order.
            foreach (var desiredSpecific in desiredSpecifics)
            {
                var currentSpecific = GetMatchingRasterSpecific(desiredSpecific, currentSpecifics);
                if (currentSpecific == null)
                {
                    throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.RasterSpecificsMissing", rasterName);
                }

                //TriggerFlag
                CheckThrowError(currentSpecific.TRIGGER_FLAGSpecified == desiredSpecific.TRIGGER_FLAGSpecified, "Text.Functions.Verification.RasterTriggerFlagDifferent", rasterName);
                // The specified flags must match first; the flag values are then compared only
                // when the device's flag is specified.
                CheckThrowError(!currentSpecific.TRIGGER_FLAGSpecified || (currentSpecific.TRIGGER_FLAG == desiredSpecific.TRIGGER_FLAG), "Text.Functions.Verification.RasterTriggerFlagDifferent", rasterName);

                //TriggerNo
                CheckThrowError(currentSpecific.TRIGGER_NO == desiredSpecific.TRIGGER_NO, "Text.Functions.Verification.RasterTriggerNumberDifferent", rasterName);

                //TriggerType
                CheckThrowError(currentSpecific.TRIGGER_TYPE == desiredSpecific.TRIGGER_TYPE, "Text.Functions.Verification.RasterTriggerTypeDifferent", rasterName);

                //Time Trigger
                CompareTimerTriggerRasterSettings(currentSpecific, desiredSpecific, current, desired, rasterName);

                //TRACE_TRIGGER
                CompareTraceTriggerRasterSettings(currentSpecific, desiredSpecific, current, desired, rasterName);

                //Stim Event
                CheckThrowError(currentSpecific.STIM_EVENT == desiredSpecific.STIM_EVENT, "Text.Functions.Verification.StimEventDifferentForRaster", rasterName);

                //Start Measurment Event
                CheckThrowError(currentSpecific.START_MEASUREMENT_EVENT == desiredSpecific.START_MEASUREMENT_EVENT, "Text.Functions.Verification.StartMeasurementEventDifferentForRaster", rasterName);

                //BYPASS

                CompareRasterBypassDefinitions(currentSpecific, desiredSpecific);

                CompareDistabDefinitions(currentSpecific.QP_DISTAB, desiredSpecific.QP_DISTAB, desired, rasterName);

                //RESERVED_RASTER_DISTAB_SETUP_XETK/RESERVED_RASTER_DISTAB_IGNORE_XETK
                CompareRasterIgnoreDefinitions(currentSpecific, desiredSpecific);

                // Raster config features are checked for presence only: each desired PARAMETER
                // must exist on the device specific with a non-null value, whatever that value is.
                if (desiredSpecific.XETK_CONFIG_PAIRS != null && desiredSpecific.XETK_CONFIG_PAIRS.Length > 0)
                {
                    foreach (var cfg in desiredSpecific.XETK_CONFIG_PAIRS)
                    {
                        string rasterFeature = GetRasterConfigFeature(currentSpecific, cfg);
                        if (rasterFeature == null)
                        {
                            // The message names the raster through currentVerifyRaster, which
                            // CompareRasters set, not through the rasterName argument.
                            throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.RasterFeaturesMissing", cfg.PARAMETER, currentVerifyRaster.RASTER_NAME);
                        }
                    }
                }
            }
        }

        private static void CompareRasterIgnoreDefinitions(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC currentSpecific, RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC desiredSpecific)
        {
            // A specific counts as ignore-type when either the distab ignore flag or the setup
            // flag is set; both sides must agree, and the error names currentVerifyRaster.
            bool currentIsIgnore = currentSpecific.RESERVED_RASTER_DISTAB_IGNORE_XETK != null || currentSpecific.RESERVED_RASTER_DISTAB_SETUP_XETK != null;

            bool desiredIsIgnore = desiredSpecific.RESERVED_RASTER_DISTAB_IGNORE_XETK != null || desiredSpecific.RESERVED_RASTER_DISTAB_SETUP_XETK != null;

            if (currentIsIgnore ^ desiredIsIgnore)
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.RasterTypeFailed", currentVerifyRaster.RASTER_NAME);
            }
        }

        private static void CompareTimerTriggerRasterSettings(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC currentSpecific, RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC desiredSpecific, ETK_XETK_DATA current, ETK_XETK_DATA desired, string rasterName)
        {
            // A TIMER of -1 on the device requires -1 on the desired side too. Otherwise both must
            // use a timer, both models need a first TIMER_CFG with a TIMER array, and the periods
            // of the referenced timers are compared rather than their ids.
            if (currentSpecific.TIMER != -1)
            {
                if (desiredSpecific.TIMER != -1)
                {
                    if (current.TP_BLOB.TIMER_CFG == null || current.TP_BLOB.TIMER_CFG.Length == 0 ||
                        desired.TP_BLOB.TIMER_CFG == null || desired.TP_BLOB.TIMER_CFG.Length == 0)
                    {
                        throw FunctionErrorManager.CreateFunctionError("Text.Functions.Verification.TimerTriggerConfigMissing");
                    }
                    if (current.TP_BLOB.TIMER_CFG[0].TIMER == null || desired.TP_BLOB.TIMER_CFG[0].TIMER == null)
                    {
                        throw FunctionErrorManager.CreateFunctionError("Text.Functions.Verification.TimerTriggerConfigMissing");
                    }

                    // Only the first TIMER_CFG is searched, and an id that is not found leaves the
                    // period at 0. Example: device timer 2 with period 10 against desired timer 5
                    // with period 10 passes, and two ids both missing from their lists give 0 and
                    // 0 and pass as well.
                    ulong currentPeriod = 0;
                    foreach (var timer in current.TP_BLOB.TIMER_CFG[0].TIMER)
                    {
                        if (timer.TIMER_ID == (ulong)currentSpecific.TIMER)
                        {
                            currentPeriod = timer.TIMER_PERIOD;
                            break;
                        }
                    }

                    ulong desiredPeriod = 0;
                    foreach (var timer in desired.TP_BLOB.TIMER_CFG[0].TIMER)
                    {
                        if (timer.TIMER_ID == (ulong)desiredSpecific.TIMER)
                        {
                            desiredPeriod = timer.TIMER_PERIOD;
                            break;
                        }
                    }

                    CheckThrowError(currentPeriod == desiredPeriod, "Text.Functions.Verification.TimerTriggerPeriodDifferent", rasterName);

                }
                else
                {
                    throw FunctionErrorManager.CreateFunctionError("Text.Functions.Verification.TriggerTypeDifferent", rasterName);
                }
            }
            else
            {
                CheckThrowError(desiredSpecific.TIMER == -1, "Text.Functions.Verification.TriggerTypeDifferent", rasterName);
            }
        }

        private static void CompareTraceTriggerRasterSettings(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC currentSpecific, RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC desiredSpecific, ETK_XETK_DATA current, ETK_XETK_DATA desired, string rasterName)
        {
            // Follows the timer check, with -1 as the no-trigger value for TRACE_TRIGGER. Both
            // models need a first TRACE_TRIGGER_CFG, and the device's config must hold at least
            // one trace trigger for the test below.
            if (currentSpecific.TRACE_TRIGGER != -1)
            {
                if (current.TP_BLOB.TRACE_TRIGGER_CFG == null || current.TP_BLOB.TRACE_TRIGGER_CFG.Length == 0 ||
                desired.TP_BLOB.TRACE_TRIGGER_CFG == null || desired.TP_BLOB.TRACE_TRIGGER_CFG.Length == 0)
                {
                    throw FunctionErrorManager.CreateFunctionError("Text.Functions.Verification.TraceTriggerConfigMissingInDevice");
                }

                // Special handling for onboard traces!
                if (current.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER[0].XETK_CONFIG_PAIRS != null
                && current.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER[0].XETK_CONFIG_PAIRS.Length != 0
                && current.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER[0].XETK_CONFIG_PAIRS[0].PARAMETER == MAX_TRIGGER_VALUE
                && ulong.Parse(current.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER[0].XETK_CONFIG_PAIRS[0].VALUE) != 0)
                {
                    // When the device's first trace trigger starts with a MaxTriggerValue pair
                    // whose value parses to a non-zero number, the raster's trigger numbers are
                    // compared directly. A non-numeric value makes ulong.Parse throw.
                    CheckThrowError(currentSpecific.TRACE_TRIGGER == desiredSpecific.TRACE_TRIGGER, "Text.Functions.Verification.TraceTriggerValueDifferent", rasterName);
                }
                else
                {
                    // Otherwise the desired side must use a trace trigger as well. Each id is
                    // looked up in its own model's first config, and the two trigger definitions
                    // are then compared in full.
                    if (desiredSpecific.TRACE_TRIGGER != -1)
                    {
                        TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER currentTrigger = null;
                        foreach (var trigger in current.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER)
                        {
                            if (trigger.TRACE_TRIGGER_ID == (ulong)currentSpecific.TRACE_TRIGGER)
                            {
                                currentTrigger = trigger;
                                break;
                            }
                        }
                        CheckThrowError(currentTrigger != null, "Text.Functions.Verification.TraceTriggerConfigMissingForRaster", rasterName);

                        TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER desiredTrigger = null;
                        foreach (var trigger in desired.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER)
                        {
                            if (trigger.TRACE_TRIGGER_ID == (ulong)desiredSpecific.TRACE_TRIGGER)
                            {
                                desiredTrigger = trigger;
                                break;
                            }
                        }
                        CheckThrowError(desiredTrigger != null, "Text.Functions.Verification.TraceTriggerConfigMissingForRaster");

                        CompareTraceTriggerDefinitions(currentTrigger, desiredTrigger);
                    }
                    else
                    {
                        throw FunctionErrorManager.CreateFunctionError("Text.Functions.Verification.TriggerTypeDifferent", rasterName);
                    }
                }
            }
            else
            {
                CheckThrowError(desiredSpecific.TRACE_TRIGGER == -1, "Text.Functions.Verification.TriggerTypeDifferent", rasterName);
            }
        }

        private static RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC GetMatchingRasterSpecific(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC desiredSpecific, RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC[] currentSpecifics)
        {
            // A device specific without ETK_XETK_REF matches any desired specific. Otherwise the
            // desired refs go in as the first argument of CompareDeviceRefs, so every desired
            // reference must appear in the device's list. The first fitting device specific wins.
            foreach (var currentSpecific in currentSpecifics)
            {
                //only compare for ETK_XETK_REF of currentSpecific with desiredSpecific
                if (currentSpecific.ETK_XETK_REF == null || CompareDeviceRefs(desiredSpecific.ETK_XETK_REF, currentSpecific.ETK_XETK_REF))
                {
                    return currentSpecific;
                }
            }

            return null;
        }

        public static string GetRasterConfigFeature(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC currentSpecific, RASTERSRASTERQP_BLOBETK_XETK_SPECIFICCONFIG cfg)
        {
            // Returns the VALUE of the first device pair whose PARAMETER equals the desired one
            // case-sensitively, or null when there is none; a present pair with a null value also
            // yields null.
            if (currentSpecific.XETK_CONFIG_PAIRS != null)
            {
                foreach (var currentCfg in currentSpecific.XETK_CONFIG_PAIRS)
                {
                    if (currentCfg.PARAMETER.Equals(cfg.PARAMETER))
                    {
                        return currentCfg.VALUE;
                    }
                }
            }

            return null;
        }

        public static void CompareTraceTriggerDefinitions(TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER current, TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER desired)
        {
            // The addresses must match, and both triggers need non-null XETK_CONFIG_PAIRS for the
            // loops below.
            CheckThrowError(current.ADDRESS == desired.ADDRESS, "Text.Functions.Verification.TraceTriggerAddressDifferent", current.TRACE_TRIGGER_ID);

            // For each device pair, only the first desired pair with the same name
            // (case-sensitive) is compared, its value ignoring case; names found on just one side
            // are not checked.
            foreach (var currentCfg in current.XETK_CONFIG_PAIRS)
            {
                foreach (var desiredCfg in desired.XETK_CONFIG_PAIRS)
                {
                    if (currentCfg.PARAMETER == desiredCfg.PARAMETER)
                    {
                        if (string.Compare(currentCfg.VALUE, desiredCfg.VALUE, true) != 0)
                        {
                            throw FunctionErrorManager.CreateFunctionError("Text.Functions.Verification.TraceTriggerFeatureValueDifferent", currentCfg.PARAMETER, current.TRACE_TRIGGER_ID);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
               
            }

            // A desired ECU_ID requires the device to have one with the same ECU_ID_VALUE; without
            // a desired ECU_ID the device's value is not looked at.
            var currentIsDefined = current.ECU_ID != null;
            var desiredIsDefined = desired.ECU_ID != null;

            if (desiredIsDefined && !currentIsDefined)
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Functions.Verification.TraceTriggers.EcuIdError", desired.TRACE_TRIGGER_ID);
            }
            else if (desiredIsDefined && (current.ECU_ID.ECU_ID_VALUE != desired.ECU_ID.ECU_ID_VALUE))
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Functions.Verification.TraceTriggers.EcuIdError", desired.TRACE_TRIGGER_ID);
            }
        }

        /// <summary>
        /// Compares the distab definitions of current and desired rasters
        /// </summary>
        /// <param name="currentDistab">The current QP distab</param>
        /// <param name="desiredDistab">The desired QP distab</param>
        public static void CompareDistabDefinitions(RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB currentDistab, RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB desiredDistab, ETK_XETK_DATA desired, string rasterName)
        {
            // Passes when both are null. Dynamic distab rasters, where the desired
            // XCT_INFO.ONLINE_DATA exists with CONFIGURE_FIXED_DISTAB17 false, skip the check. A
            // missing desired distab with an all-zero device distab also passes.
            if (currentDistab == null && desiredDistab == null)
            {
                return;
            }

            // ignore QP_DISTAB for dynamic distab rasters
            if (desired.XCT_INFO != null && desired.XCT_INFO.ONLINE_DATA != null && !desired.XCT_INFO.ONLINE_DATA.CONFIGURE_FIXED_DISTAB17)
            {
                return;
            }

            if (desiredDistab == null && currentDistab.ADDRESS == 0x0 && currentDistab.LENGTH == 0x0 && currentDistab.OUTPUT_ADDRESS == 0x0 && currentDistab.OUTPUT_LENGTH == 0x0)
            {
                return;
            }

            // The address and length of the address and output tables are compared only when both
            // sides carry a distab; with just one side present the method returns without error.
            if (currentDistab != null && desiredDistab != null)
            {

                CheckThrowError(currentDistab.ADDRESS == desiredDistab.ADDRESS, "Text.Functions.Verification.Distab.AddressTableAddressDifferent", rasterName);
                CheckThrowError(currentDistab.LENGTH == desiredDistab.LENGTH, "Text.Functions.Verification.Distab.AddressTableSizeDifferent", rasterName);
                CheckThrowError(currentDistab.OUTPUT_ADDRESS == desiredDistab.OUTPUT_ADDRESS, "Text.Functions.Verification.Distab.OutputTableAddressDifferent", rasterName);
                CheckThrowError(currentDistab.OUTPUT_LENGTH == desiredDistab.OUTPUT_LENGTH, "Text.Functions.Verification.Distab.OutputTableSizeDifferent", rasterName);
            }
        }

        /// <summary>
        /// Compares the raster bypass definitions of current and desired rasters
        /// </summary>
        /// <param name="current">The current raster specific</param>
        /// <param name="desired">The desired raster specific</param>
        public static void CompareRasterBypassDefinitions(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC current, RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC desired)
        {
            // Bypass data is compared only for specifics with a desired QP_DISTAB. Then both
            // bypasses absent passes, one absent fails, and present bypasses must match in address
            // and length.
            if (desired.QP_DISTAB == null)
            {
                return;
            }

            RASTERSRASTERQP_BLOBETK_XETK_SPECIFICBYPASS currentBypass = current.BYPASS;
            RASTERSRASTERQP_BLOBETK_XETK_SPECIFICBYPASS desiredBypass = desired.BYPASS;

            if (currentBypass == null && desiredBypass == null)
            {
                return;
            }

            if ((desiredBypass != null && currentBypass == null) || (desiredBypass == null && currentBypass != null))
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Function.Verification.BypassInfoFailed", currentVerifyRaster.RASTER_NAME);
            }

            if (currentBypass.ADDRESS != desiredBypass.ADDRESS)
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Functions.Verification.BypassTableAddressFailed", currentVerifyRaster.RASTER_NAME);
            }

            CheckThrowError(currentBypass.LENGTH == desiredBypass.LENGTH, "Text.Functions.Verification.BypassTableSizeFailed", currentVerifyRaster.RASTER_NAME);
        }

        #region deviceRef comparsion

        /// <summary>
        /// Compares two ECU Device References, which is the reference from the raster to the device
        /// The comparison is:
        /// - if the current is null, desired needs to be null or hold exactly one reference
        /// - otherwise all current refs need to be included in the desired references
        /// </summary>
        /// <param name="current">The current reference</param>
        /// <param name="desired">The desired reference</param>
        public static bool CompareDeviceRefs(ulong[] current, ulong[] desired)
        {
            // go for the shortest path
            try
            {
                // Special handling for APN raster!
                if ((current == null && desired == null) ||
                    (current == null && desired.Length == 1))
                {
                    return true;
                }

                // A null first array reaches true, either through the check above or by skipping
                // this block, so the second array is not examined then.
                if (current != null)
                {
                    // Every element of the first array must occur in the second: [1, 2] against
                    // [3, 2, 1] gives true, [4] against [1] gives false, and an empty first array
                    // gives true.
                    foreach (ulong currentDevRef in current)
                    {
                        bool curDevRefIsValid = false;

                        foreach (ulong desiredDevRef in desired)
                        {
                            if (currentDevRef == desiredDevRef)
                            {
                                curDevRefIsValid = true;
                                break;
                            }
                        }

                        if (!curDevRefIsValid)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // A null second array with a non-null first one makes the inner loop throw, and
                // that ends here as false.
                return false;
            }
        }
        #endregion
        #endregion

        public static void CompareXcpLogger(ETK_XETK_DATA desired, ETK_XETK_DATA current)
        {
            // Logger presence must match on both sides. With loggers present, the text fields are
            // compared ignoring case and the port exactly, and each failure passes both values to
            // the error.
            CheckThrowError(
                (desired.XCP_LOGGER != null) == (current.XCP_LOGGER != null),
                "Text.Function.Verification.Logger.WholeConfigDifferent");

            if (desired.XCP_LOGGER != null && current.XCP_LOGGER != null)
            {
                CheckThrowError(string.Compare(desired.XCP_LOGGER.PROTOCOL, current.XCP_LOGGER.PROTOCOL, true) == 0,
                                "Text.Function.Verification.Logger.ProtocolDifferent",
                                desired.XCP_LOGGER.PROTOCOL, current.XCP_LOGGER.PROTOCOL);

                CheckThrowError(string.Compare(desired.XCP_LOGGER.TRANSPORT_LAYER, current.XCP_LOGGER.TRANSPORT_LAYER, true) == 0,
                                "Text.Function.Verification.Logger.TransportLayerDifferent",
                                desired.XCP_LOGGER.TRANSPORT_LAYER, current.XCP_LOGGER.TRANSPORT_LAYER);

                CheckThrowError(string.Compare(desired.XCP_LOGGER.MULTICAST_ADDRESS, current.XCP_LOGGER.MULTICAST_ADDRESS, true) == 0,
                                "Text.Function.Verification.Logger.MulticastAddressDifferent",
                                desired.XCP_LOGGER.MULTICAST_ADDRESS, current.XCP_LOGGER.MULTICAST_ADDRESS);

                CheckThrowError(string.Compare(desired.XCP_LOGGER.START_CONDITION, current.XCP_LOGGER.START_CONDITION, true) == 0,
                                "Text.Function.Verification.Logger.StartConditionDifferent",
                                desired.XCP_LOGGER.START_CONDITION, current.XCP_LOGGER.START_CONDITION);

                CheckThrowError(desired.XCP_LOGGER.MULTICAST_PORT == current.XCP_LOGGER.MULTICAST_PORT,
                                "Text.Function.Verification.Logger.MulticastPortDifferent",
                                desired.XCP_LOGGER.MULTICAST_PORT, current.XCP_LOGGER.MULTICAST_PORT);

                CheckThrowError(string.Compare(desired.XCP_LOGGER.CONFIG_MODE, current.XCP_LOGGER.CONFIG_MODE, true) == 0,
                                "Text.Function.Verification.Logger.StartConditionDifferent",
                                desired.XCP_LOGGER.CONFIG_MODE, current.XCP_LOGGER.CONFIG_MODE);

                // Debug log values are compared after conversion by Converters.TryGetULongValue.
                // Its success result is not used, so the two out values are compared whatever the
                // conversion reported.
                ulong desiredDebugLog;
                Converters.TryGetULongValue(desired.XCP_LOGGER.DEBUG_LOG, out desiredDebugLog);

                ulong currentDebugLog;
                Converters.TryGetULongValue(current.XCP_LOGGER.DEBUG_LOG, out currentDebugLog);

                CheckThrowError(desiredDebugLog == currentDebugLog,
                                "Text.Function.Verification.Logger.DebugLogDifferent",
                                desired.XCP_LOGGER.DEBUG_LOG, current.XCP_LOGGER.DEBUG_LOG);
            }
        }

        #region A2L formatting

        /// <summary>
        /// Format xml os a2l
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string FormatA2LText(string input)
        {
            // Trims the text and appends one line break so the last line also ends in \n and is
            // taken by the loop; from then on only \n line ends are used.
            input = input.Trim() + "\r\n";

            // replace new line characters
            input = input.Replace("\r\n", "\n");
            // Collapses every run of two or more blank or whitespace-only lines into one line
            // break: "a\n\n\n\nb" becomes "a\n\nb", keeping one empty line.
            input = Regex.Replace(input, @"(^[ \t]*\n){2,}", "\n", RegexOptions.Multiline);


            StringBuilder sb = new StringBuilder();
            int tabCount = 0;

            int idx = input.IndexOf("\n");
            // Each pass cuts one line off the front of input, trims it and writes it with four
            // spaces per level from GetTabString. A /end line lowers the level before it is
            // written, never below 0, and a /begin line raises it afterwards.
            while (idx >= 0)
            {
                string lineText = input.Substring(0, idx).Trim();
                input = input.Substring(idx + 1);

                // Example: "/begin PROJECT P", "/begin MODULE M", "/end MODULE" and "/end PROJECT"
                // come out at levels 0, 1, 1 and 0.
                if (lineText.StartsWith("/end"))
                {
                    tabCount--;
                }

                if (tabCount < 0)
                {
                    tabCount = 0;
                }

                sb.Append(GetTabString(tabCount));

                sb.Append(lineText);
                sb.Append("\r\n");

                if (lineText.StartsWith("/begin"))
                {
                    tabCount++;
                }


                // After a /begin A2ML line, everything up to the /end A2ML text is copied as one
                // trimmed block without re-indenting. The loop then resumes at /end A2ML, which
                // closes the level. The input must contain /end A2ML after such a line, or
                // Substring throws.
                if (lineText.StartsWith("/begin A2ML"))
                {
                    idx = input.IndexOf("/end A2ML") - 1;
                    string aml = input.Substring(0, idx).Trim();
                    sb.Append(aml);
                    sb.Append("\r\n");

                    input = input.Substring(idx + 1);
                }
                idx = input.IndexOf("\n");
            }

            // Turns every line end into \r\n, including the \n line ends inside the copied A2ML
            // block.
            return sb.ToString().Replace("\r\n", "\n").Replace("\n", "\r\n");
        }

        public static string FormatA2LTextLineBased(string input)
        {
            // Line-based variant: it keeps blank lines, indents with one tab per level and joins
            // lines with \r\n, adding no trailing line break. Inside an A2ML block, lines ending
            // in { and lines starting with } also open and close levels.
            input = input.Replace("\r\n", "\n");
            string[] lines = input.Split('\n');
            List<string> resultLines = new List<string>();

            int tabCount = 0;
            bool amlBlock = false;

            foreach (string lineRaw in lines)
            {
                string lineText = lineRaw.Trim();

                // The A2ML state switches before the level is adjusted, so the /begin A2ML line
                // itself already counts as inside the block and the /end A2ML line as outside it.
                if (lineText.StartsWith("/begin A2ML"))
                {
                    amlBlock = true;
                }
                else if (lineText.StartsWith("/end A2ML"))
                {
                    amlBlock = false;
                }

                // Here /begin and /end need a following space, unlike in FormatA2LText. Example
                // inside A2ML: "struct S {" raises the level for the next line, and "};" lowers it
                // before it is written. A blank line becomes only tabs at the current level.
                if (lineText.StartsWith("/end ") || IsAmlBlockEnd(lineText, amlBlock))
                {
                    tabCount--;
                    if (tabCount < 0)
                    {
                        tabCount = 0;
                    }
                }

                resultLines.Add(new string('\t', tabCount) + lineText);

                if (lineText.StartsWith("/begin ") || IsAmlBlockStart(lineText, amlBlock))
                {
                    tabCount++;
                }
            }

            return string.Join("\r\n", resultLines);
        }

        private static bool IsAmlBlockStart(string line, bool amlBlock)
        {
            //Aml and comment '/* */' in between
            line = Regex.Replace(line, @"/\*.*?\*/", "").Trim();

            return line.EndsWith("{") && amlBlock;
        }

        private static bool IsAmlBlockEnd(string line, bool amlBlock)
        {
            //Aml and comment '/* */' in between
            line = Regex.Replace(line, @"/\*.*?\*/", "").Trim();

            return line.StartsWith("}") && amlBlock;
        }

        /// <summary>
        /// Util method to format tabulator blank count
        /// </summary>
        public static string GetTabString(int tabCount)
        {
            // Four spaces per level: 2 gives eight spaces, and 0 or a negative count gives an
            // empty string.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < tabCount; i++)
            {
                sb.Append("    ");
            }

            return sb.ToString();
        }
        #endregion

        #region FETK Transformation
        // transforms an fetk datamodel to an etk datamodel
        public static ETK_XETK_DATA TransformFetkToEtk(ETK_XETK_DATA fetkDataModel)
        {
            // create deep copy of the data model (to not change the original fetkDataModel)
            ETK_XETK_DATA outputDataModel = CreateDeepCopy(fetkDataModel);

            // Only a copy with a non-empty FETKS list is changed; otherwise the copy, or null for
            // a null input, is returned as it is. Any ETKS array the model already had is replaced
            // by one ETK per FETK, in the same order.
            if (outputDataModel != null
                && outputDataModel.ETK_XETK_DEVICES != null
                && outputDataModel.ETK_XETK_DEVICES.FETKS != null
                && outputDataModel.ETK_XETK_DEVICES.FETKS.Length > 0)
            {
                int fetkCount = outputDataModel.ETK_XETK_DEVICES.FETKS.Length;
                outputDataModel.ETK_XETK_DEVICES.ETKS = new ETK_XETK_DEVICESETK[fetkCount];

                for (int i = 0; i < fetkCount; i++)
                {
                    ETK_XETK_DEVICESFETK fetk = outputDataModel.ETK_XETK_DEVICES.FETKS[i];
                    ETK_XETK_DEVICESETK etk = new ETK_XETK_DEVICESETK();

                    // An ETK keeps only the id and display name of its FETK: ETK_CONFIG is
                    // cleared, the interface speed is fixed at SPEED_100 and RESET_CFG is marked
                    // unspecified.
                    etk.DEVICE_ID = fetk.DEVICE_ID;
                    etk.DISPLAY_NAME = fetk.DISPLAY_NAME;
                    etk.ETK_CONFIG = null;
                    etk.INTERFACE_SPEED = interfaceSpeed.SPEED_100;
                    etk.RESET_CFGSpecified = false;

                    // The transformed pairs come first, followed by the copied ones; a pair missing
                    // from the FETK leaves no empty slot.
                    List<ETK_XETK_DEVICESETKCONFIG> configPairs = new List<ETK_XETK_DEVICESETKCONFIG>();
                    List<ETK_XETK_DEVICESETKCONFIG> copiedCfgs = new List<ETK_XETK_DEVICESETKCONFIG>();

                    ETK_XETK_DEVICESFETKCONFIG baseIdCfg = null;
                    ETK_XETK_DEVICESFETKCONFIG extensionCfg = null;
                    // Names are matched ignoring case. If BaseId or Extension occurs more than
                    // once, the last one is used, and all other pairs are copied in their order.
                    // The FETK needs a non-null pair array.
                    foreach (var cfg in fetk.XETK_CONFIG_PAIRS)
                    {
                        // save config for BaseId
                        if (cfg.PARAMETER.Equals("BaseId", StringComparison.InvariantCultureIgnoreCase))
                        {
                            baseIdCfg = cfg;
                        }
                        // save config for extension
                        else if (cfg.PARAMETER.Equals("Extension", StringComparison.InvariantCultureIgnoreCase))
                        {
                            extensionCfg = cfg;
                        }
                        // just take over remaining settings
                        else
                        {
                            ETK_XETK_DEVICESETKCONFIG copiedCfg = new ETK_XETK_DEVICESETKCONFIG();
                            copiedCfg.PARAMETER = cfg.PARAMETER;
                            copiedCfg.VALUE = cfg.VALUE;
                            copiedCfgs.Add(copiedCfg);
                        }
                    }

                    // transform "BaseId"
                    ETK_XETK_DEVICESETKCONFIG newCfg = null;
                    if (baseIdCfg != null)
                    {
                        newCfg = new ETK_XETK_DEVICESETKCONFIG();
                        newCfg.PARAMETER = "EtkId";
                        // BaseId is split before its last character: "12345" yields EtkId "1234"
                        // and EtkSubId "5". An empty BaseId value makes Substring throw.
                        newCfg.VALUE = baseIdCfg.VALUE.Substring(0, baseIdCfg.VALUE.Length - 1);
                        configPairs.Add(newCfg);

                        newCfg = new ETK_XETK_DEVICESETKCONFIG();
                        newCfg.PARAMETER = "EtkSubId";
                        newCfg.VALUE = baseIdCfg.VALUE.Substring(baseIdCfg.VALUE.Length - 1);
                        configPairs.Add(newCfg);
                    }

                    // transform "Extension"
                    if (extensionCfg != null)
                    {
                        // Extension becomes HardwAdvId, with the value unchanged.
                        newCfg = new ETK_XETK_DEVICESETKCONFIG();
                        newCfg.PARAMETER = "HardwAdvId";
                        newCfg.VALUE = extensionCfg.VALUE;
                        configPairs.Add(newCfg);
                    }

                    configPairs.AddRange(copiedCfgs);
                    etk.XETK_CONFIG_PAIRS = configPairs.ToArray();

                    outputDataModel.ETK_XETK_DEVICES.ETKS[i] = etk;
                }

                // set FETKS to null afterwards, because we don't need the old information anymore
                outputDataModel.ETK_XETK_DEVICES.FETKS = null;
            }

            return outputDataModel;
        }


        // transforms an etk datamodel to an fetk datamodel
        public static ETK_XETK_DATA TransformEtkToFetk(ETK_XETK_DATA etkDataModel)
        {
            // create deep copy of the data model (to not change the original etkDataModel)
            ETK_XETK_DATA outputDataModel = CreateDeepCopy(etkDataModel);

            // Reverses TransformFetkToEtk on a deep copy. Each ETK becomes an FETK with its id,
            // display name and converted pairs, the previous FETKS array is replaced and ETKS is
            // set to null; other ETK members are not carried over.
            if (outputDataModel != null
                && outputDataModel.ETK_XETK_DEVICES != null
                && outputDataModel.ETK_XETK_DEVICES.ETKS != null
                && outputDataModel.ETK_XETK_DEVICES.ETKS.Length > 0)
            {
                int etkCount = outputDataModel.ETK_XETK_DEVICES.ETKS.Length;
                outputDataModel.ETK_XETK_DEVICES.FETKS = new ETK_XETK_DEVICESFETK[etkCount];

                for (int i = 0; i < etkCount; i++)
                {
                    ETK_XETK_DEVICESETK etk = outputDataModel.ETK_XETK_DEVICES.ETKS[i];
                    ETK_XETK_DEVICESFETK fetk = new ETK_XETK_DEVICESFETK();

                    fetk.DEVICE_ID = etk.DEVICE_ID;
                    fetk.DISPLAY_NAME = etk.DISPLAY_NAME;

                    // The transformed pairs come first, followed by the copied ones; a pair missing
                    // from the ETK leaves no empty slot.
                    List<ETK_XETK_DEVICESFETKCONFIG> configPairs = new List<ETK_XETK_DEVICESFETKCONFIG>();
                    List<ETK_XETK_DEVICESFETKCONFIG> copiedCfgs = new List<ETK_XETK_DEVICESFETKCONFIG>();

                    ETK_XETK_DEVICESETKCONFIG etkIdCfg = null;
                    ETK_XETK_DEVICESETKCONFIG etkSubIdCfg = null;
                    ETK_XETK_DEVICESETKCONFIG hardwAdvIdCfg = null;
                    // EtkId, EtkSubId and HardwAdvId are captured, the last occurrence winning and
                    // names matched ignoring case, and none of them is copied as it is. An EtkId
                    // without an EtkSubId, or the reverse, is therefore dropped and no BaseId is
                    // made.
                    foreach (var cfg in etk.XETK_CONFIG_PAIRS)
                    {
                        // save config for EtkId
                        if (cfg.PARAMETER.Equals("EtkId", StringComparison.InvariantCultureIgnoreCase))
                        {
                            etkIdCfg = cfg;
                        }
                        // save config for EtkSubId
                        else if (cfg.PARAMETER.Equals("EtkSubId", StringComparison.InvariantCultureIgnoreCase))
                        {
                            etkSubIdCfg = cfg;
                        }
                        // save config for HardwAdvId
                        else if (cfg.PARAMETER.Equals("HardwAdvId", StringComparison.InvariantCultureIgnoreCase))
                        {
                            hardwAdvIdCfg = cfg;
                        }
                        // just take over remaining settings
                        else
                        {
                            ETK_XETK_DEVICESFETKCONFIG copiedCfg = new ETK_XETK_DEVICESFETKCONFIG();
                            copiedCfg.PARAMETER = cfg.PARAMETER;
                            copiedCfg.VALUE = cfg.VALUE;
                            copiedCfgs.Add(copiedCfg);
                        }
                    }

                    // transform "EtkId" and "EtkSubId"
                    ETK_XETK_DEVICESFETKCONFIG newCfg = null;
                    if (etkIdCfg != null && etkSubIdCfg != null)
                    {
                        newCfg = new ETK_XETK_DEVICESFETKCONFIG();
                        newCfg.PARAMETER = "BaseId";
                        // BaseId is the plain concatenation: EtkId "1234" and EtkSubId "5" give
                        // "12345", the value TransformFetkToEtk splits again.
                        newCfg.VALUE = String.Format("{0}{1}", etkIdCfg.VALUE, etkSubIdCfg.VALUE);
                        configPairs.Add(newCfg);
                    }

                    // transform "HardwAdvId"
                    if (hardwAdvIdCfg != null)
                    {
                        newCfg = new ETK_XETK_DEVICESFETKCONFIG();
                        newCfg.PARAMETER = "Extension";
                        newCfg.VALUE = hardwAdvIdCfg.VALUE;
                        configPairs.Add(newCfg);
                    }

                    configPairs.AddRange(copiedCfgs);
                    fetk.XETK_CONFIG_PAIRS = configPairs.ToArray();

                    outputDataModel.ETK_XETK_DEVICES.FETKS[i] = fetk;
                }

                // set ETKS to null afterwards, because we don't need the old information anymore
                outputDataModel.ETK_XETK_DEVICES.ETKS = null;
            }

            return outputDataModel;
        }
        #endregion

        #region get Configuration feature keys
        /// <summary>
        /// Gets all configuration feature keys from a configuration data set
        /// </summary>
        /// <param name="content">Content of the configuration data set as XML string</param>
        /// <returns>Array of all feature keys, which are included in the configuration</returns>
        public static string[] GetConfigFeatureKeys(string content)
        {
            // The content must be well-formed XML whose root is ETK_XETK_DATA. The XPath reads the
            // PARAMETER of every CONFIG pair of every device in every device list below
            // ETK_XETK_DEVICES.
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(content);

            List<string> featureKeys = new List<string>();

            // get key/parameter of all CONFIGs from all device types
            foreach (var configKeyNode in xDoc.SelectNodes("ETK_XETK_DATA/ETK_XETK_DEVICES/*/*/XETK_CONFIG_PAIRS/CONFIG/PARAMETER"))
            {
                string key = (configKeyNode as XmlNode).InnerText;
                // Keys are kept distinct, in first-seen order, using case-sensitive comparison, so
                // "CpuType" and "cputype" would both appear.
                if (!featureKeys.Contains(key))
                {
                    featureKeys.Add(key);
                }
            }

            return featureKeys.ToArray();
        }


        /// <summary>
        /// Gets all configuration feature keys from a configuration data set
        /// </summary>
        /// <param name="content">Content of the configuration data set as ETK_XETK_DATA object</param>
        /// <returns>Array of all feature keys, which are included in the configuration</returns>
        public static string[] GetConfigFeatureKeys(ETK_XETK_DATA content)
        {
            // Serialises the model with OhiToString and reads the keys from that XML;
            // Compare(desired, current, fixedDistab17) builds its considered keys through this
            // overload.
            return GetConfigFeatureKeys(OhiToString(content));
        }
        #endregion
    }
}
