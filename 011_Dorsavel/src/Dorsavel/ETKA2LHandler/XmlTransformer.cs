/*
 * Builds an XML configuration data model from a parsed A2L file. CreateGenericXml walks the
 * parser's block tree and writes each element as a nested XML element, with leaf values in
 * SubElement children, then reloads that file as the generic document that DetermineAMLVersion and
 * DetermineCalibrationMethodDefined read next. GetXmlDataModel selects sections by bit flags and
 * extracts the matching parts of the generic document. It runs each part through an XSLT chosen by
 * a numeric id and the AML version, validates the results against XSD schemas and appends them
 * under one root. Per-instance fields cache extracted and transformed sections, compiled
 * stylesheets sit in a static dictionary shared by all instances, and each instance builds the
 * finished model only once.
 */
namespace Dorsavel.ETKA2LHandler
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.XPath;
    using System.Xml.Xsl;

    using global::QuaneRix.FeatureToggle;

    using global::ValreRex.ASAP2.Parser;

    /// <summary>
    /// Main Class that let us create the configuration XML that we need for an A2L file with an embedded system program.
    /// </summary>
    public class XmlTransformer
    {
        #region private constant string.

        /// <summary>
        /// Name of the root element that CreateGenericXml wraps around the A2L root block; every
        /// XPath below starts with it.
        /// </summary>
        private const string COMPLETE_ROOT = "A2L_DATA";
        /// <summary>
        /// Prefix to which LoadIfDataSection appends a section identifier such as ETK_XETK; only
        /// the first matching child of IF_DATA is selected.
        /// </summary>
        private const string IF_DATA_XPATH = "A2L_DATA/PROJECT/MODULE/IF_DATA/";
        private const string MEMORY_SEGMENT_XPATH = "A2L_DATA/PROJECT/MODULE/MOD_PAR/MEMORY_SEGMENT";

        /// <summary>
        /// Xpath (global) to the list of available events
        /// </summary>
        private const string EVENT_XPATH_TCP = "A2L_DATA/PROJECT/MODULE/IF_DATA/XCPplus/XCP_ON_TCP_IP/DAQ/EVENT";

        /// <summary>
        /// UDP counterpart of EVENT_XPATH_TCP; LoadEvents reads TCP events first, so for an event
        /// id present under both, the TCP node is kept.
        /// </summary>
        private const string EVENT_XPATH_UDP = "A2L_DATA/PROJECT/MODULE/IF_DATA/XCPplus/XCP_ON_UDP_IP/DAQ/EVENT";
        /// <summary>
        /// The text of this element is handed to DispatchVersionString by DetermineAMLVersion and
        /// takes precedence over TP_BLOB_VERSION_XPATH.
        /// </summary>
        private const string AML_VERSION_XPATH = "A2L_DATA/PROJECT/MODULE/IF_DATA/ETK_XETK/ETK_XETK_LIST/Element1";
        private const string TP_BLOB_VERSION_XPATH = "A2L_DATA/PROJECT/MODULE/IF_DATA/ETK_XETK/TP_BLOB/Element1";
        /// <summary>
        /// Returned by GetTransformedCalibrationHandles when no supported calibration method
        /// remains, so its callers always receive at least one document.
        /// </summary>
        private const string EMPTY_CALIBRATION_HANDLES_BLOCK = "<CALIBRATION_HANDLES/>";
        private const string MEASUREMENTS_XPATH = "A2L_DATA/PROJECT/MODULE/MEASUREMENT";
        private const string COMPUMETHODS_XPATH = "A2L_DATA/PROJECT/MODULE/COMPU_METHOD";
        private const string VARIABLEGROUPS_XPATH = "A2L_DATA/PROJECT/MODULE/GROUP";

        private const string GENERIC_LOG_FILE = "A2LImportGeneric.xml";
        /// <summary>
        /// Log file names passed to PrintLogFile; each write replaces the previous file of the same
        /// name in the log folder.
        /// </summary>
        private const string TRANSFORMED_LOG_FILE = "A2LImportTransformed.xml";
        private const string BYPASS_LOG_FILE = "A2LImportBypass.xml";
        private const string MEASUREMENT_LOG_FILE = "A2LImportMeasurements.xml";
        private const string CALIBRATION_HANDLES_LOG_FILE = "A2LImportCalibrationHandles.xml";

        #endregion

        #region member attributes

        /// <summary>
        /// Temporal A2l parser (just in memory)
        /// </summary>
        private A2LParser a2lParser;
        /// <summary>
        /// Result flag of IsXmlValid; set to true before the reader loop and cleared by
        /// schemaValidationEventHandler or by an exception.
        /// </summary>
        private bool validationSucceeded;
        /// <summary>
        /// Message of the most recent transformation failure or schema validation event; callers
        /// put it into the exception they throw after a null transform result or a failed
        /// validation.
        /// </summary>
        private string lastValidationError;

        /// <summary>
        /// Compiled stylesheets keyed first by transformation id, then by AML version; because it
        /// is static, every XmlTransformer in the process reuses a stylesheet once GetTransform has
        /// compiled it.
        /// </summary>
        private static Dictionary<uint, Dictionary<AMLVersion, XslCompiledTransform>> transformationCache =
            new Dictionary<uint, Dictionary<AMLVersion, XslCompiledTransform>>();

        /// <summary>
        /// Complete generic representation of the A2l
        /// </summary>
        protected XmlDocument _genericXml;

        /// <summary>
        /// Lazily built by LoadGenericMemorySegmentSections and reused as the input of the memory
        /// segment transformation.
        /// </summary>
        private XmlDocument genericMemorySegments;

        /// <summary>
        /// Deduplicated EVENT nodes from LoadEvents, cached by LoadGenericEventSections.
        /// </summary>
        private XmlDocument _genericEvents;

        /// <summary>
        /// Transformed if Data
        /// </summary>
        private XmlDocument transformedIfData;

        /// <summary>
        /// The transformed-section caches stay null until their Get method first succeeds; after
        /// that, the method returns the same document object on every call.
        /// </summary>
        private XmlDocument transformedMemorySegments;

        private XmlDocument transformedBypass;

        private XmlDocument _transformedEvents;

        private XmlDocument _transformedXctProjectData;

        /// <summary>
        /// AML version read from the generic document; it selects which stylesheet and schema
        /// variant XmlFileManager returns and which structural fixes
        /// PostProcessDataModelTransformation applies. Stays AMLunknown until DetermineAMLVersion
        /// finds a version.
        /// </summary>
        protected AMLVersion genericAmlVersion = AMLVersion.AMLunknown;

        /// <summary>
        /// Cache of IF_DATA section nodes found in the generic document, keyed by section
        /// identifier; only sections that were found are stored.
        /// </summary>
        private Dictionary<string, XmlNode> genericIfDataSections = new Dictionary<string, XmlNode>();

        /// <summary>
        /// Type names that PrintBlock and PrintElement leave out of the generic XML; filled only
        /// when the constructor is called with useOptimization set.
        /// </summary>
        private readonly List<string> ignoredGenericA2LBlockes = new List<string>();

        /// <summary>
        /// IF_DATA blocks whose first element type name is not listed here are dropped entirely
        /// while the generic XML is written.
        /// </summary>
        private readonly List<string> consideredIfDataSections = new List<string>();

        /// <summary>
        /// Complete data model
        /// </summary>
        private XmlDocument completeDataModel;

        /// <summary>
        /// Calibration method names that count for CalibrationMethodDefined and may pass into the
        /// calibration handle transformation.
        /// </summary>
        private readonly List<string> _supportedCalibrationMethods = new List<string>();

        /// <summary>
        /// True when the generic document names at least one supported calibration method,
        /// including methods that are later ignored for the transformation.
        /// </summary>
        private bool _calibrationMethodDefined;

        /// <summary>
        /// Calibration methods that should be ignored for the transformation-result
        /// </summary>
        private readonly List<string> _ignoredCalibrationMethodsForTransformation = new List<string>();

        /// <summary>
        /// Remembers that the parser reported no bypass measurements, so later GetTransformedBypass
        /// calls return null without asking the parser again.
        /// </summary>
        private bool noBypassDataDefined;

        /// <summary>
        /// Static, so the client chosen through Client applies to every instance and to the static
        /// error helpers.
        /// </summary>
        private static A2LParserClient client;

        #endregion

        #region Properties

        /// <summary>
        /// Meaningful only after GetXmlDataModel has called DetermineCalibrationMethodDefined;
        /// false before that.
        /// </summary>
        public bool CalibrationMethodDefined => _calibrationMethodDefined;

        #endregion

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parser">Underlying parser</param>
        public XmlTransformer(A2LParser parser)
            : this(parser, true)
        {
        }

        /// <summary>
        /// With useOptimization the listed block types are skipped when the generic XML is written,
        /// which shrinks that document; without it the whole A2L is written out. The IF_DATA and
        /// calibration method lists are filled in both cases.
        /// </summary>
        public XmlTransformer(A2LParser parser, bool useOptimization)
        {
            // Parser reference
            this.Initialize();
            a2lParser = parser;

            if (useOptimization)
            {
                // These blocks will never be relevant for the transformation - but might be big in size!
                ignoredGenericA2LBlockes.Add("SEED_KEY");
                ignoredGenericA2LBlockes.Add("EVENT_GROUP");
                ignoredGenericA2LBlockes.Add("AXIS_PTS");
                ignoredGenericA2LBlockes.Add("COMPU_VTAB");
                ignoredGenericA2LBlockes.Add("FUNCTION");
                ignoredGenericA2LBlockes.Add("MOD_COMMON");
                ignoredGenericA2LBlockes.Add("COMPU_TAB");
                ignoredGenericA2LBlockes.Add("MEASUREMENT");
                ignoredGenericA2LBlockes.Add("CHARACTERISTIC");
            }

            // These are the only IF_DATA section types kept in the generic XML; PrintElement
            // checks the type of the first element of each IF_DATA block against this list.
            this.consideredIfDataSections.Add("ETK_XETK");
            this.consideredIfDataSections.Add("SYNCHRONIZED_DMA_STIM");
            this.consideredIfDataSections.Add("ASAP1B_Bypass");
            this.consideredIfDataSections.Add("XCPplus");

            // A method that appears here and also in the ignore list below, such as Slewing, still
            // sets CalibrationMethodDefined but is removed before the transformation.
            this._supportedCalibrationMethods.Add("FixedSizeMoveableEmuRAM");
            this._supportedCalibrationMethods.Add("ReconfigurableSizeMoveableEmuRAM");
            this._supportedCalibrationMethods.Add("FlashRangeSpecificEmuRAM");
            this._supportedCalibrationMethods.Add("FixedSizeNonMoveableEmuRAM");
            this._supportedCalibrationMethods.Add("AUTOSAR_SINGLE_POINTERED");
            this._supportedCalibrationMethods.Add("Slewing");
            this._supportedCalibrationMethods.Add("EcuBufferedCalibration");

            // calibration methods that should be ignored for transformation
            this._ignoredCalibrationMethodsForTransformation.Add("Slewing");
        }

        private void Initialize()
        {
        }

        #endregion

        #region public Members

        /// <summary>
        /// Last error that occured during the processing
        /// </summary>
        public string LastValidationError => lastValidationError;

        /// <summary>
        /// Generic XML document
        /// </summary>
        public XmlDocument GenericXmlDataModel => _genericXml;

        #endregion

        #region private Members

        /// <summary>
        /// Sets genericAmlVersion from the generic document. The ETK_XETK_LIST version string wins
        /// when present; otherwise a TP_BLOB version of TP_VERSION_1_0 maps to
        /// ETK_XETK_AML_VERSION_1_0_1. Any other TP_BLOB text leaves the field at its current
        /// value.
        /// </summary>
        protected void DetermineAMLVersion()
        {
            if (this._genericXml == null)
            {
                this.genericAmlVersion = AMLVersion.AMLunknown;
                return;
            }

            XmlNode xmlNode;
            xmlNode = this._genericXml.SelectSingleNode(AML_VERSION_XPATH);
            if (xmlNode != null)
            {
                // DispatchVersionString throws for unknown or unsupported strings, so an
                // unrecognised version aborts the whole data model creation here.
                DispatchVersionString(xmlNode.InnerText, out this.genericAmlVersion);
                return;
            }

            xmlNode = this._genericXml.SelectSingleNode(TP_BLOB_VERSION_XPATH);
            if (xmlNode == null)
            {
                this.genericAmlVersion = AMLVersion.AMLunknown;
                return;
            }
             
            // Exact, case-sensitive comparison; for example, TP_VERSION_1_1 or a lowercase
            // spelling does not match.
            if (xmlNode.InnerText == "TP_VERSION_1_0")
            {
                this.genericAmlVersion = AMLVersion.ETK_XETK_AML_VERSION_1_0_1;
            }
        }

        /// <summary>
        /// Determines the AML version from the given string
        /// </summary>
        /// <param name="versionString">String which contains the AML version</param>
        /// <param name="version">Determined version, AMLunknown if unsuccessful</param>
        public static void DispatchVersionString(string versionString, out AMLVersion version)
        {
            // TryParse matches the string against the AMLVersion member names, case-sensitively;
            // the parsed value must also differ from AMLunknown and pass AMLVersionAllowed.
            bool AMLVersionDetected = false;
            if (Enum.TryParse(versionString, out version))
            {
                if ((version != AMLVersion.AMLunknown) && AMLVersionAllowed(version))
                {
                    AMLVersionDetected = true;
                }
            }

            // Because version aliases the caller's variable, the AMLunknown assignment reaches it
            // even though an exception follows. A call with out this.genericAmlVersion therefore
            // leaves the field at AMLunknown.
            if (!AMLVersionDetected)
            {
                version = AMLVersion.AMLunknown;
                // The feature toggle only selects which error message is thrown; both branches
                // throw.
                var feature = new FeatureToggle("ETKSW_2524_MultipleLogicalECUForFETK");

                if (feature.Value)
                {
                    throw ErrorManager.CreateA2LError("Text.DataModel.Prototype");
                }

                throw ErrorManager.CreateA2LError(
                    "Text.DataModel.AML.UnsupportedVersion",
                    versionString,
                    GetA2LParserClientProduct());
            }
        }

        /// <summary>
        /// Returns true for every version, so acceptance rests on the name parse and the AMLunknown
        /// check in DispatchVersionString.
        /// </summary>
        private static bool AMLVersionAllowed(AMLVersion version)
        {
            return true;
        }

        /// <summary>
        /// Returns the name of the product which is currently associated with our handling of A2L files.
        /// This can be required to generate product-specific exceptions
        /// </summary>
        /// <returns>Appropriate product name</returns>
        public static string GetA2LParserClientProduct()
        {
            // Default
            if (client == A2LParserClient.Inca)
            {
                // Only the Inca client gets this product name; every other A2LParserClient value
                // falls through to the default below.
                return "INCA";
            }

            return "ETK Tools";
        }

        /// <summary>
        /// Defines which product uses the A2L parsing API
        /// </summary>
        public static A2LParserClient Client
        {
            get => client;
            set => client = value;
        }

        /// <summary>
        /// Creates a generic XML representation of the complete A2L file
        /// </summary>
        /// <param name="dataAccess">Access object</param>
        /// <returns>Complete generic XML representation</returns>
        public XmlDocument CreateGenericXml(DataAccess dataAccess)
        {
            // Compared with the type's default, which for a reference type is null, so the caller
            // gets an A2LException instead of a null dereference on RootBlock.
            if (dataAccess == default(DataAccess))
            {
                throw new A2LException("CreateGenericXml: null pointer");
            }

            // Create path into log dir
            string tempXMLFile = Path.Combine(
                ResourceManager.LogFilePath,
                "D571F3E1-F030-4d29-A4C7-0A3035A73580.xml");

            // Create a stream writer to generate a xml file
            StreamWriter streamWriter = new StreamWriter(tempXMLFile);
            // Because the file name in the log folder is fixed, each call overwrites the previous
            // generic XML file. That file is both the output of this walk and the source of the
            // in-memory document.
            XmlTextWriter xmlWriter = new XmlTextWriter(streamWriter);
            xmlWriter.Formatting = Formatting.Indented;

            Asap2Block rootBlock = dataAccess.RootBlock;
            // An invalid root block stops the method here, before anything is written under
            // A2L_DATA.
            if (rootBlock.IsNULL)
            {
                throw new A2LException("The A2L root element is invalid!");
            }

            // The root block's elements become children of A2L_DATA, so paths such as
            // A2L_DATA/PROJECT/MODULE follow the A2L nesting; PrintBlock recurses through all
            // embedded blocks.
            xmlWriter.WriteStartElement(COMPLETE_ROOT);
            this.PrintBlock(rootBlock, xmlWriter);
            xmlWriter.WriteEndElement();
            xmlWriter.Close();
            streamWriter.Close();

            // Read back for debug purposes
            this._genericXml = new XmlDocument();
            // Loading the file back assigns _genericXml, which every Load method,
            // DetermineAMLVersion and the transformations read afterwards.
            this._genericXml.Load(tempXMLFile);
            return this._genericXml;
        }

        /// <summary>
        /// Writes the given file contens to a file
        /// </summary>
        /// <param name="contents"></param>
        /// <param name="filename"></param>
        private void PrintLogFile(string contents, string filename)
        {
            // Writing is skipped when no log folder is configured or the folder does not exist.
            var path = ResourceManager.LogFilePath;
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
            {
                File.WriteAllText(Path.Combine(path, filename), contents);
            }
        }

        /// <summary>
        /// Returns the if Data section with the given identifier
        /// </summary>
        /// <param name="ifDataId"></param>
        /// <returns></returns>
        protected XmlNode LoadIfDataSection(string ifDataId)
        {
            if (_genericXml == null)
            {
                return null;
            }

            // SelectSingleNode returns only the first IF_DATA child with that name, or null when
            // the section is absent.
            return _genericXml.SelectSingleNode(IF_DATA_XPATH + ifDataId);
        }

        /// <summary>
        /// Copies every MEASUREMENT node of the generic document into a new document under a
        /// MEASUREMENTS root. With no matches the result holds only the empty root; without a
        /// generic document the method returns null.
        /// </summary>
        protected internal XmlDocument LoadMeasurementContent()
        {
            if (_genericXml == null)
            {
                return null;
            }

            var measurementContent = new XmlDocument();
            var rootNode = measurementContent.CreateElement("MEASUREMENTS");
            measurementContent.AppendChild(rootNode);

            foreach (XmlNode oldnode in _genericXml.SelectNodes(MEASUREMENTS_XPATH))
            {
                XmlDocumentFragment frag = measurementContent.CreateDocumentFragment();
                // Assigning OuterXml to a fragment of the new document re-parses the node there,
                // which moves content across documents without ImportNode; the generic document is
                // left untouched.
                frag.InnerXml = oldnode.OuterXml;
                rootNode.AppendChild(frag);
            }

            return measurementContent;
        }

        /// <summary>
        /// Uses the same copy pattern as LoadMeasurementContent, for COMPU_METHOD nodes under a
        /// COMPU_METHODS root.
        /// </summary>
        protected internal XmlDocument LoadMeasurementConversion()
        {
            if (_genericXml == null)
            {
                return null;
            }

            var measurementConversion = new XmlDocument();
            var rootNode = measurementConversion.CreateElement("COMPU_METHODS");
            measurementConversion.AppendChild(rootNode);

            foreach (XmlNode oldnode in _genericXml.SelectNodes(COMPUMETHODS_XPATH))
            {
                XmlDocumentFragment frag = measurementConversion.CreateDocumentFragment();
                frag.InnerXml = oldnode.OuterXml;
                rootNode.AppendChild(frag);
            }

            return measurementConversion;
        }

        /// <summary>
        /// Uses the same copy pattern as LoadMeasurementContent, for GROUP nodes under a GROUPS
        /// root.
        /// </summary>
        protected internal XmlDocument LoadMeasurementGroups()
        {
            if (_genericXml == null)
            {
                return null;
            }

            var measurementGroups = new XmlDocument();
            var rootNode = measurementGroups.CreateElement("GROUPS");
            measurementGroups.AppendChild(rootNode);

            foreach (XmlNode oldnode in _genericXml.SelectNodes(VARIABLEGROUPS_XPATH))
            {
                XmlDocumentFragment frag = measurementGroups.CreateDocumentFragment();
                frag.InnerXml = oldnode.OuterXml;
                rootNode.AppendChild(frag);
            }

            return measurementGroups;
        }

        /// <summary>
        /// Uses the same copy pattern as LoadMeasurementContent, for MEMORY_SEGMENT nodes under a
        /// MEMORY_SEGMENTS root.
        /// </summary>
        protected XmlDocument LoadMemorySegments()
        {
            if (_genericXml == null)
            {
                return null;
            }

            var memorySegments = new XmlDocument();
            var rootNode = memorySegments.CreateElement("MEMORY_SEGMENTS");
            memorySegments.AppendChild(rootNode);

            foreach (XmlNode oldnode in _genericXml.SelectNodes(MEMORY_SEGMENT_XPATH))
            {
                XmlDocumentFragment frag = memorySegments.CreateDocumentFragment();
                frag.InnerXml = oldnode.OuterXml;
                rootNode.AppendChild(frag);
            }

            return memorySegments;
        }

        private XmlDocument LoadEvents()
        {
            if (_genericXml == null)
            {
                return null;
            }

            // Unlike the other Load methods, events come from two XPaths and are deduplicated
            // before they are copied.
            var xmlDoc = new XmlDocument();
            var rootNode = xmlDoc.CreateElement("EVENTS");
            xmlDoc.AppendChild(rootNode);

            // Get nodes for all known connections first.
            var nodeList = _genericXml.SelectNodes(EVENT_XPATH_TCP).Cast<XmlNode>().ToList();
            nodeList.AddRange(_genericXml.SelectNodes(EVENT_XPATH_UDP).Cast<XmlNode>().ToArray()); // to array for O(1) index access
            // Workaround for ETKSW-2484: Duplicate events occur in A2L which result in much too large configurations
            // The goal with this patch is to sort out duplicates from the internal configuration, because the events are connection independent
            var knownEvents = new List<string>();
            // Example: TCP events with ids 1 and 2 and UDP events with ids 2 and 3 give three
            // EVENT nodes, 1 and 2 from TCP and 3 from UDP, because the first node seen for each
            // id wins.
            foreach (var oldnode in nodeList)
            {
                // Each EVENT must have an Element1/SubElement child; without one, SelectSingleNode
                // returns null and reading InnerText throws NullReferenceException. Ids compare as
                // exact strings, so 0x10 and 16 count as different events.
                var eventId = oldnode.SelectSingleNode("Element1/SubElement").InnerText;
                if (!knownEvents.Contains(eventId))
                {
                    knownEvents.Add(eventId);
                    XmlDocumentFragment frag = xmlDoc.CreateDocumentFragment();
                    frag.InnerXml = oldnode.OuterXml;
                    rootNode.AppendChild(frag);
                }
            }

            return xmlDoc;
        }

        /// <summary>
        /// Copies the children of the named IF_DATA section into targetNode, replacing whatever it
        /// held. A found section is cached by id for later calls; an absent section leaves
        /// targetNode unchanged and is looked up again next time.
        /// </summary>
        protected void LoadGenericIfDataSection(string ifDataId, XmlNode targetNode)
        {
            if (this.genericIfDataSections.ContainsKey(ifDataId))
            {
                targetNode.InnerXml = this.genericIfDataSections[ifDataId].InnerXml;
                return;
            }

            XmlNode node = this.LoadIfDataSection(ifDataId);
            if (node != null)
            {
                this.genericIfDataSections.Add(ifDataId, node);
                targetNode.InnerXml = node.InnerXml;
            }
        }

        /// <summary>
        /// Creates one XML document containing the given IF_DATA sections as children
        /// </summary>
        /// <param name="ifDataIds">Identifiers of the IF_DATA sections to be integrated</param>
        /// <returns>Resulting document</returns>
        protected XmlDocument LoadGenericIfDataSections(params string[] ifDataIds)
        {
            // Each requested section becomes a child element named after its id under IF_DATA_ROOT
            // and holds a copy of the section's content.
            var ifDataSectionsDoc = new XmlDocument();
            ifDataSectionsDoc.LoadXml("<IF_DATA_ROOT></IF_DATA_ROOT>");

            foreach (var ifDataId in ifDataIds)
            {
                var sectionElement = ifDataSectionsDoc.CreateElement(ifDataId);
                this.LoadGenericIfDataSection(ifDataId, sectionElement);
                // Sections that are missing or empty are not appended, so the root can end up with
                // no children, but the returned document is never null.
                if (!string.IsNullOrWhiteSpace(sectionElement.InnerXml))
                {
                    ifDataSectionsDoc.DocumentElement.AppendChild(sectionElement);
                }
            }

            return ifDataSectionsDoc;
        }

        /// <summary>
        /// Creates a transformed representation of A2L's IF_DATA ETK_XETK section
        /// </summary>
        /// <returns></returns>
        protected XmlDocument GetTransformedIfDataEtkXetkSection()
        {
            if (this.transformedIfData != null)
            {
                return this.transformedIfData;
            }

            // ASAP1B_Bypass is kept in the generic XML but not passed here; bypass data is
            // transformed separately from the whole generic document in GetTransformedBypass.
            XmlDocument xmlDoc = this.LoadGenericIfDataSections("ETK_XETK", "SYNCHRONIZED_DMA_STIM", "XCPplus");

            /* INCA-22203: special handling for "old" IF_DATA content that is not ETK_XETK, i.e. not the official version */
            if (xmlDoc == null)
            {
                xmlDoc = new XmlDocument();
                xmlDoc.LoadXml("<ETK></ETK>");

                /* if there is an old "IF_DATA ETK", we take this as data to be transformed */
                this.LoadGenericIfDataSection("ETK", xmlDoc.DocumentElement);
            }

            // The same id selects both the stylesheet and the schema, and it equals the bit that
            // GetXmlDataModel tests before calling this method.
            uint transformationId = 32;
            // GetValidTransformation returns null when the transformation fails and throws when
            // validation fails, so only the first case reaches the check below.
            this.transformedIfData = this.GetValidTransformation(xmlDoc, transformationId, transformationId);
            if (this.transformedIfData == null)
            {
                throw ErrorManager.CreateA2LError("Text.DataModel.ValidationFailed", this.lastValidationError);
            }

            return this.transformedIfData;
        }

        /// <summary>
        /// Extracts the memory segments lazily; repeated calls return the same cached document.
        /// </summary>
        protected XmlDocument LoadGenericMemorySegmentSections()
        {
            if (this.genericMemorySegments == null)
            {
                this.genericMemorySegments = this.LoadMemorySegments();
            }

            return this.genericMemorySegments;
        }

        protected XmlDocument LoadGenericEventSections()
        {
            if (this._genericEvents == null)
            {
                this._genericEvents = this.LoadEvents();
            }

            return this._genericEvents;
        }

        /// <summary>
        /// Transforms once with id 2, the bit GetXmlDataModel tests for memory segments, and caches
        /// the result; a null transform result becomes an A2L error that carries the stored
        /// message.
        /// </summary>
        protected XmlDocument GetTransformedMemorySegmentSections()
        {
            if (this.transformedMemorySegments == null)
            {
                XmlDocument xmlDoc = this.LoadGenericMemorySegmentSections();
                uint transformationId = 2;
                this.transformedMemorySegments = this.GetValidTransformation(xmlDoc, transformationId, transformationId);
                if (this.transformedMemorySegments == null)
                {
                    throw ErrorManager.CreateA2LError("Text.DataModel.ValidationFailed", this.lastValidationError);
                }
            }

            return this.transformedMemorySegments;
        }

        /// <summary>
        /// Caches transformation, if it has not yet been loaded
        /// </summary>
        /// <param name="id">ID of transformation</param>
        /// <param name="amlVersion">Version of AML</param>
        /// <returns></returns>
        protected XslCompiledTransform GetTransform(uint id, AMLVersion amlVersion)
        {
            // A cache hit needs both the id and the AML version. A known id with a new version
            // falls through and compiles a new stylesheet into the existing inner dictionary.
            if (transformationCache.ContainsKey(id))
            {
                if (transformationCache[id].ContainsKey(amlVersion))
                {
                    return transformationCache[id][amlVersion];
                }
            }
            else
            {
                transformationCache[id] = new Dictionary<AMLVersion, XslCompiledTransform>();
            }

            // The stylesheet text comes from XmlFileManager for this id and version; parse or
            // compile errors propagate to the caller, and nothing is cached for that pair.
            string transformation = XmlFileManager.GetTransformation(id, amlVersion);
            // The true argument enables XSLT debugging support in XslCompiledTransform.
            XslCompiledTransform retVal = new XslCompiledTransform(true);

            XmlDocument styleSheet = new XmlDocument();
            styleSheet.LoadXml(transformation);
            retVal.Load(styleSheet);

            transformationCache[id][amlVersion] = retVal;

            return retVal;
        }

        /// <summary>
        /// Builds the bypass section by transforming the whole generic document, adding one
        /// BYP_MEASUREMENT per bypass measurement from the parser, and validating the completed
        /// document. Returns null when the parser reports no bypass measurements, and caches both
        /// outcomes.
        /// </summary>
        protected XmlDocument GetTransformedBypass()
        {
            if (this.noBypassDataDefined)
            {
                return null;
            }

            if (this.transformedBypass != null)
            {
                return this.transformedBypass;
            }

            // Bypass measurements come straight from the parser, not from the generic XML; a null
            // or empty list marks the instance as having no bypass data.
            MeasurementList bpMeasList = this.a2lParser.GetBypassMeasurements();
            if ((bpMeasList == null) || (bpMeasList.Count == 0))
            {
                this.noBypassDataDefined = true;
                return null;
            }

            // The schema is fetched here but applied only at the end, after the measurement nodes
            // have been added, which is why GetValidTransformation is not used.
            uint transformationId = 4;
            XslCompiledTransform xslTransform = this.GetTransform(transformationId, this.genericAmlVersion);
            string validationSchema = XmlFileManager.GetSchema(transformationId, this.genericAmlVersion);

            // The input is the whole generic document rather than an extracted section.
            this.transformedBypass = this.Transform(this._genericXml, xslTransform);
            if (this.transformedBypass == null)
            {
                throw ErrorManager.CreateA2LError("Text.DataModel.ValidationFailed", this.lastValidationError);
            }

            SortedCharacteristicList charList = this.a2lParser.GetSortedCharacteristicsForBypass();

            SortedDictionary<string, string> recordLayoutSizes = new SortedDictionary<string, string>();
            // Maps each record layout name to its SIZE text; for duplicate names the first node
            // wins. These sizes fill the SIZE element of each measurement below.
            foreach (XmlNode outerRecordlayoutNode in this.transformedBypass.SelectNodes("BYPASS_INFO/RECORD_LAYOUTS/RECORD_LAYOUT"))
            {
                string outerRecordLayoutName = outerRecordlayoutNode.SelectSingleNode("NAME").InnerText;
                if (!recordLayoutSizes.ContainsKey(outerRecordLayoutName))
                {
                    recordLayoutSizes.Add(
                        outerRecordlayoutNode.SelectSingleNode("NAME").InnerText,
                        outerRecordlayoutNode.SelectSingleNode("SIZE").InnerText);
                }
            }

            XmlNode documentNode = this.transformedBypass.SelectSingleNode("BYPASS_INFO/MEASUREMENTS");
            foreach (A2LMeasurementInfo measInfo in bpMeasList)
            {
                // The child order per measurement is ECU_ADDRESS, SIZE, OFFSET and optionally
                // SOURCE_ID; SIZE is appended now and filled once the offset characteristic's
                // record layout is known.
                XmlNode measurementNode = this.transformedBypass.CreateElement("BYP_MEASUREMENT");
                documentNode.AppendChild(measurementNode);
                XmlNode ecuAddressNode = this.transformedBypass.CreateElement("ECU_ADDRESS");
                measurementNode.AppendChild(ecuAddressNode);
                ecuAddressNode.InnerText = measInfo.EcuAddress.ToString();
                XmlNode sizeNode = this.transformedBypass.CreateElement("SIZE");
                measurementNode.AppendChild(sizeNode);
                XmlNode offsetNode = this.transformedBypass.CreateElement("OFFSET");
                measurementNode.AppendChild(offsetNode);
                A2LCharacteristicInfo charInfo1 = null;
                try
                {
                    // Any exception from the characteristic lookup, such as a missing address, is
                    // turned into a BypassOffsetDefinitionMissing error that names the offset
                    // address.
                    charInfo1 = charList[measInfo.BypassOffsetAddress];
                }
                catch (Exception)
                {
                    throw ErrorManager.CreateA2LError("Text.DataModel.BypassOffsetDefinitionMissing", measInfo.BypassOffsetAddress);
                }

                XmlNode offsetAddrNode = this.transformedBypass.CreateElement("ADDRESS");
                offsetNode.AppendChild(offsetAddrNode);
                offsetAddrNode.InnerText = charInfo1.Address.ToString();
                XmlNode offsetDepositNode = this.transformedBypass.CreateElement("RECORD_LAYOUT");
                offsetNode.AppendChild(offsetDepositNode);
                offsetDepositNode.InnerText = charInfo1.Deposit;
                // The size comes from the record layout of the offset characteristic. Example:
                // Deposit RL_U16 with a RECORD_LAYOUT whose NAME is RL_U16 and SIZE is 2 gives
                // SIZE 2; a layout name without an entry makes the SortedDictionary indexer throw
                // KeyNotFoundException.
                sizeNode.InnerText = recordLayoutSizes[charInfo1.Deposit];
                // SOURCE_ID is written only when the measurement defines a source id address.
                if (measInfo.SourceIdAddress != null)
                {
                    A2LCharacteristicInfo charInfo2 = null;
                    try
                    {
                        charInfo2 = charList[measInfo.SourceIdAddress];
                    }
                    catch (Exception)
                    {
                        throw ErrorManager.CreateA2LError("Text.DataModel.BypassOffsetDefinitionMissing", measInfo.BypassOffsetAddress);
                    }

                    XmlNode sourceNode = this.transformedBypass.CreateElement("SOURCE_ID");
                    measurementNode.AppendChild(sourceNode);
                    offsetAddrNode = this.transformedBypass.CreateElement("ADDRESS");
                    sourceNode.AppendChild(offsetAddrNode);
                    offsetAddrNode.InnerText = charInfo2.Address.ToString();
                    offsetDepositNode = this.transformedBypass.CreateElement("RECORD_LAYOUT");
                    sourceNode.AppendChild(offsetDepositNode);
                    offsetDepositNode.InnerText = charInfo2.Deposit;
                }
            }

            // Logged before validation, so an invalid result can still be inspected in the log
            // folder.
            this.PrintLogFile(transformedBypass.OuterXml, BYPASS_LOG_FILE);
            if (!IsXmlValid(transformedBypass.OuterXml, validationSchema))
            {
                throw ErrorManager.CreateA2LError("Text.DataModel.BypassValidationFailed");
            }

            return this.transformedBypass;
        }

        /// <summary>
        /// Returns one transformed document per kept calibration method node, in the order set by
        /// GetSupportedCalibrationMethodNodes, or a single empty CALIBRATION_HANDLES document when
        /// none remain.
        /// </summary>
        protected List<XmlDocument> GetTransformedCalibrationHandles()
        {
            var transformedDocuments = new List<XmlDocument>();

            List<XmlNode> calibrationMethodNodes = this.GetSupportedCalibrationMethodNodes();
            // A null result, whether from no Method nodes, no surviving ones or an exception while
            // filtering, is handled like an empty list.
            if ((calibrationMethodNodes == null) || (calibrationMethodNodes.Count == 0))
            {
                var document = new XmlDocument();
                document.LoadXml(EMPTY_CALIBRATION_HANDLES_BLOCK);
                transformedDocuments.Add(document);
                return transformedDocuments;
            }

            uint transformationId = 8;
            XslCompiledTransform xslTransform = this.GetTransform(transformationId, this.genericAmlVersion);
            string validationSchema = XmlFileManager.GetSchema(transformationId, this.genericAmlVersion);

            // Each node's parent element is transformed on its own, and each result is validated
            // against the same schema before it is added.
            foreach (XmlNode calHandleNode in calibrationMethodNodes)
            {
                // BeforeTransform.xml and the handle log file are rewritten in every iteration, so
                // after the loop they show only the last node's input and output.
                this.PrintLogFile(calHandleNode.ParentNode.OuterXml, "BeforeTransform.xml");
                XmlDocument transformedDoc = this.Transform(calHandleNode.ParentNode, xslTransform);
                if (transformedDoc == null)
                {
                    throw ErrorManager.CreateA2LError("Text.DataModel.ValidationFailed", this.lastValidationError);
                }

                this.PrintLogFile(transformedDoc.OuterXml, CALIBRATION_HANDLES_LOG_FILE);

                if (!this.IsXmlValid(transformedDoc.OuterXml, validationSchema))
                {
                    throw ErrorManager.CreateA2LError("Text.DataModel.ValidationFailed", this.lastValidationError);
                }

                transformedDocuments.Add(transformedDoc);
            }

            return transformedDocuments;
        }

        /// <summary>
        /// Transforms the whole generic document with id 128 once, then on every call reduces
        /// XCT_PROJECT_DATA/AML_VERSIONS to a single XCP node, the one with the largest number.
        /// </summary>
        protected XmlDocument GetTransformedXctProjectData()
        {
            if (this._transformedXctProjectData == null && this._genericXml != null)
            {
                uint transformationId = 128;
                this._transformedXctProjectData = this.GetValidTransformation(this._genericXml, transformationId, transformationId);
                if (this._transformedXctProjectData == null)
                {
                    throw ErrorManager.CreateA2LError("Text.DataModel.ValidationFailed", this.lastValidationError);
                }
            }

            // Example: XCP nodes 1, 3 and 2 are all removed and the node with 3 is appended back
            // at the end of AML_VERSIONS. Among equal maximums the first is kept, and a node with
            // value 0 never beats the start value, so a list of only zeros ends up empty.
            uint currentHighest = 0;
            XmlNode xcpNodeWithHighestVersion = null;
            // ToList takes a snapshot before the loop removes nodes from the document it queries.
            foreach (XmlNode node in this._transformedXctProjectData.SelectNodes("XCT_PROJECT_DATA/AML_VERSIONS/XCP").Cast<XmlNode>().ToList())
            {
                // uint.Parse throws FormatException for non-numeric text and OverflowException for
                // negative or too large values.
                var xcpVersionNumber = uint.Parse(node.InnerText);
                if ((xcpVersionNumber) > currentHighest)
                {
                    currentHighest = xcpVersionNumber;
                    xcpNodeWithHighestVersion = node;
                }

                // All nodes will be deleted, the one with the highest version will be added again later
                node.ParentNode.RemoveChild(node);
            }

            // On later calls the single remaining node is removed and appended again, so the
            // result stays the same.
            if (xcpNodeWithHighestVersion != null)
            {
                this._transformedXctProjectData.SelectSingleNode("XCT_PROJECT_DATA/AML_VERSIONS")
                    .AppendChild(xcpNodeWithHighestVersion);
            }

            return this._transformedXctProjectData;
        }

        /// <summary>
        /// Filters the calibration Method nodes in place. Unsupported or ignored methods are
        /// removed from the generic document, and so are AUTOSAR_SINGLE_POINTERED nodes when more
        /// than one Method node was selected. The survivors are returned sorted by desiredOrder;
        /// the result is null when none are found or any exception occurs.
        /// </summary>
        private List<XmlNode> GetSupportedCalibrationMethodNodes()
        {
            try
            {
                XmlNodeList calMethodNodes =
                    this._genericXml.SelectNodes("A2L_DATA/PROJECT/MODULE/MOD_PAR/CALIBRATION_METHOD/Method");

                if (calMethodNodes == null || calMethodNodes.Count == 0)
                {
                    return null;
                }

                foreach (XmlNode node in calMethodNodes)
                {
                    // Each Method must carry a SubElement with the method name; a missing one
                    // throws, and the catch below returns null for the whole call.
                    var method = node.SelectSingleNode("SubElement").InnerText;

                    // A node is kept only if its method is supported and not ignored; Slewing, for
                    // example, is supported but ignored, so it is removed.
                    if (!(this._supportedCalibrationMethods.Contains(method) && !this._ignoredCalibrationMethodsForTransformation.Contains(method)))
                    {
                        node.ParentNode.RemoveChild(node);
                        continue;
                    }

                    // We replace the complete calibration block if there is at least one AUTOSAR method
                    if (method == "AUTOSAR_SINGLE_POINTERED" && calMethodNodes.Count > 1)
                    {
                        // Removing the node changes _genericXml itself, so later readers of the
                        // generic document no longer see this method either.
                        node.ParentNode.RemoveChild(node);
                    }
                }

                var desiredOrder = new List<string>
                {
                    "FixedSizeMoveableEmuRAM",
                    "FixedSizeNonMoveableEmuRAM",
                    "ReconfigurableSizeMoveableEmuRAM",
                    "FlashRangeSpecificEmuRAM"
                };

                // Removed nodes have no parent, which is how the survivors are found. OrderBy is
                // stable: EcuBufferedCalibration, FlashRangeSpecificEmuRAM,
                // FixedSizeMoveableEmuRAM sorts to FixedSizeMoveableEmuRAM (0),
                // FlashRangeSpecificEmuRAM (3), EcuBufferedCalibration (Int32.MaxValue), and
                // unlisted methods keep their relative order.
                var methodsToReturn = calMethodNodes.Cast<XmlNode>().Where(node => node.ParentNode != null).OrderBy(node =>
                {
                    var nodeMethod = node.SelectSingleNode("SubElement")?.InnerText;
                    var index = desiredOrder.IndexOf(nodeMethod);
                    return index != -1 ? index : Int32.MaxValue; // Put nodes that are not in the desired list at the end
                }).ToList();

                return methodsToReturn;
            }
            catch (Exception)
            {
                // Any failure while filtering gives null, which the caller treats like having no
                // calibration method and answers with the empty handles block.
                return null;
            }
        }

        /// <summary>
        /// Appends an XML document to another XML document.
        /// </summary>
        /// <param name="targetDoc">XML document to be appended to</param>
        /// <param name="toBeAppendedDoc">XML document that is going to be inserted</param>
        private void AppendDocument(XmlDocument targetDoc, XmlDocument toBeAppendedDoc)
        {
            // The appended document is re-parsed from its InnerXml as a fragment of targetDoc and
            // added after the existing children of targetDoc's root; the source document is left
            // unchanged.
            XmlDocumentFragment fragment = targetDoc.CreateDocumentFragment();
            fragment.InnerXml = toBeAppendedDoc.InnerXml;
            targetDoc.DocumentElement.AppendChild(fragment);
        }

        /// <summary>
        /// Complete workflow for creating one configuration data model from an A2L parser object
        /// </summary>
        /// <param name="dataAccess">A2L parser**</param>
        /// <returns>Generated XML</returns>
        public virtual XmlDocument GetXmlDataModel(DataAccess dataAccess, uint sections)
        {
            // sections is a bit mask: 32 IF_DATA, 256 events, 1 unique data id, 2 memory segments,
            // 4 bypass, 8 calibration handles, 128 XCT project data and 16 dynamic parameters. The
            // sections are added in that order, then post-processed and logged. The model is
            // validated against the complete schema only when bits 2 and 16 are both set.
            TimingsRecorder timings = TimingsRecorder.Instance;

            // A model is built only once per instance; every later call returns null instead of
            // rebuilding.
            if (completeDataModel != null)
            {
                return null;
            }

            timings.Start();
            CreateGenericXml(dataAccess);
            timings.Stop("Creating generic XML representation");

            timings.Start();

            // Must follow CreateGenericXml, because both steps read _genericXml, and the version
            // chooses every stylesheet and schema used below.
            DetermineAMLVersion();

            /* check if there are one or more supported calibration methods in the generic A2L file */
            DetermineCalibrationMethodDefined();

            XmlDocument xml = null;

            // With bit 32 the result is the cached transformedIfData object itself, so every
            // section appended below also lands in that cached document; without the bit, an empty
            // ETK_XETK_DATA root is used.
            if ((sections & 32) != 0)
            {
                xml = this.GetTransformedIfDataEtkXetkSection();
            }
            else
            {
                xml = new XmlDocument();
                xml.LoadXml("<ETK_XETK_DATA></ETK_XETK_DATA>");
            }

            timings.Stop("Creating transformed IF_DATA ETK_XETK section");
            if (xml == null)
            {
                throw ErrorManager.CreateA2LError("Text.DataModel.A2lInfoNotFound", "IF_DATA ETK_XETK");
            }

            // This workaround is used because sections which were already parsed when extracting the
            // XCP settings are not added to the internal config again
            timings.Start();
            // Events are appended before the unique id step, so with bit 256 set the root has
            // children even when bit 32 is clear.
            if ((sections & 256) != 0)
            {
                XmlDocument eventDoc = this.GetTransformedEvents();
                this.AppendDocument(xml, eventDoc);
            }

            timings.Stop("Add XCP events");

            timings.Start();
            // The id goes before the first existing child, and only when the root already has one;
            // a fresh GUID is generated on each build.
            if ((sections & 1) != 0 && xml.DocumentElement.ChildNodes.Count > 0)
            {
                XmlNode firstTouchPoint = xml.DocumentElement.ChildNodes[0];
                XmlElement uniqueDataId = xml.CreateElement("UNIQUE_DATA_ID");
                uniqueDataId.InnerText = Guid.NewGuid().ToString();
                xml.DocumentElement.InsertBefore(uniqueDataId, firstTouchPoint);
            }

            timings.Stop("Add unique data id");

            timings.Start();
            if ((sections & 2) != 0)
            {
                XmlDocument memSegmentDoc = this.GetTransformedMemorySegmentSections();
                if (memSegmentDoc == null)
                {
                    throw ErrorManager.CreateA2LError("Text.DataModel.A2lInfoNotFound", "MEMORY_SEGMENT");
                }

                this.AppendDocument(xml, memSegmentDoc);
            }

            timings.Stop("Creating transformed MEMORY_SEGMENTS section");

            timings.Start();
            // A null bypass document means there are no bypass measurements, and nothing is
            // appended.
            if ((sections & 4) != 0)
            {
                XmlDocument bypassDoc = this.GetTransformedBypass();
                if (bypassDoc != null)
                {
                    this.AppendDocument(xml, bypassDoc);
                }
            }

            timings.Stop("Creating transformed Bypass section");

            timings.Start();
            // Each kept calibration method contributes its own document, so the root can receive
            // several appended handle blocks.
            if ((sections & 8) != 0)
            {
                List<XmlDocument> calHandleDocs = this.GetTransformedCalibrationHandles();
                foreach (var handleDoc in calHandleDocs)
                {
                    this.AppendDocument(xml, handleDoc);
                }
            }

            timings.Stop("Creating transformed Calibration Handles section");

            timings.Start();
            // XCT project data is transformed from the whole generic document, not from an
            // extracted section.
            if ((sections & 128) != 0)
            {
                XmlDocument xctProjectDataDoc = this.GetTransformedXctProjectData();
                this.AppendDocument(xml, xctProjectDataDoc);
            }

            timings.Stop("Creating transformed XCT Project Data section");

            timings.Start();
            // Adds fixed defaults: a FlashTimeout of 0 and an empty RasterLimit.
            if ((sections & 16) != 0)
            {
                XmlDocumentFragment testFrag = xml.CreateDocumentFragment();
                testFrag.InnerXml = "<DynamicParameters>" +
                                    "<FlashTimeout>0</FlashTimeout>" +
                                    "<RasterLimit></RasterLimit>" +
                                    "</DynamicParameters>";
                xml.DocumentElement.AppendChild(testFrag);
            }

            timings.Stop("Dynamic parameters creation");

            timings.Start();

            // Do the final data model adaptions
            this.PostProcessDataModelTransformation(xml);

            timings.Stop("Post processing the data model before validating");

            timings.Start();

            // Example: sections 50 sets bits 2, 16 and 32, so the model is validated; sections 34
            // lacks bit 16, so the model is returned unvalidated.
            string dataModelXml = xml.OuterXml;
            this.PrintLogFile(dataModelXml, TRANSFORMED_LOG_FILE);

            // only validate if complete model is the requested one
            if (((sections & 2) != 0) &&
                ((sections & 16) != 0) &&
                (!this.IsXmlValid(dataModelXml, this.GetCompleteModelSchema())))
            {
                throw ErrorManager.CreateA2LError("Text.DataModel.ValidationFailed", this.lastValidationError);
            }

            timings.Stop("Logging and XML validation");

            // Stored only after validation passes, so a failed build leaves the instance able to
            // try again; GetIPAddress reads this document.
            this.completeDataModel = xml;

            return xml;
        }

        /// <summary>
        /// Sets CalibrationMethodDefined when any Method SubElement names a supported method;
        /// ignored methods such as Slewing count too. Without a generic document the flag keeps its
        /// value.
        /// </summary>
        private void DetermineCalibrationMethodDefined()
        {
            if (this._genericXml != null)
            {
                // ReSharper disable once StringLiteralTypo
                var method = this._genericXml.SelectNodes("A2L_DATA/PROJECT/MODULE/MOD_PAR/CALIBRATION_METHOD/Method/SubElement");

                this._calibrationMethodDefined = method.Cast<XmlNode>().Any(n => this._supportedCalibrationMethods.Contains(n.InnerText));
            }
        }

        /// <summary>
        /// Transforms the deduplicated events with id 256, matching the bit tested in
        /// GetXmlDataModel, and caches the result.
        /// </summary>
        private XmlDocument GetTransformedEvents()
        {
            if (this._transformedEvents == null)
            {
                XmlDocument xmlDoc = this.LoadGenericEventSections();
                uint transformationId = 256;
                this._transformedEvents = this.GetValidTransformation(xmlDoc, transformationId, transformationId);
                if (this._transformedEvents == null)
                {
                    throw ErrorManager.CreateA2LError("Text.DataModel.ValidationFailed", this.lastValidationError);
                }
            }

            return this._transformedEvents;
        }

        /// <summary>
        /// Adjusts the assembled model according to the AML version. Below 2.0.0 it adds an empty
        /// TIMER_CFG to the cached IF_DATA result. At 2.0.0 or above it moves BYPASS_INFO under
        /// BYPASS_METHODS/ETK_BYPASS and adds a DISTAB_CFG when one is missing. The comparisons
        /// rely on the numeric order of the AMLVersion members.
        /// </summary>
        private void PostProcessDataModelTransformation(XmlDocument doc)
        {
            // To ensure backwards compatibility, the TIMER_CFG is appended in case of an AML version below 2.0.0
            if (this.genericAmlVersion < AMLVersion.ETK_XETK_AML_VERSION_2_0_0 &&
                transformedIfData != null &&
                transformedIfData.SelectSingleNode("ETK_XETK_DATA/TP_BLOB/TIMER_CFG") == null)
            {
                // This edits transformedIfData, which is the same object as doc when bit 32 was
                // set, so the node shows up in the returned model.
                XmlNode timerCFGNode = transformedIfData.CreateElement("TIMER_CFG");
                XmlNode tpBlob = transformedIfData.SelectSingleNode("ETK_XETK_DATA/TP_BLOB");
                XmlNode disTabCfg = tpBlob.SelectSingleNode("DISTAB_CFG");
                // InsertAfter with a null reference node inserts at the start of TP_BLOB, so when
                // DISTAB_CFG is missing, TIMER_CFG becomes the first child.
                tpBlob.InsertAfter(timerCFGNode, disTabCfg);
            }

            // Bypass transformation has to be fixed here, because it is not possible with the xsl transformation file
            if (this.genericAmlVersion >= AMLVersion.ETK_XETK_AML_VERSION_2_0_0)
            {
                XmlNode bypassInfo = doc.SelectSingleNode("ETK_XETK_DATA/BYPASS_INFO");
                if (bypassInfo != null)
                {
                    XmlNode bypassMethodsNode = doc.SelectSingleNode("ETK_XETK_DATA/BYPASS_METHODS");
                    if (bypassMethodsNode == null)
                    {
                        // InsertBefore with a null reference node appends at the end, so without
                        // DynamicParameters, BYPASS_METHODS becomes the last child.
                        bypassMethodsNode = doc.CreateElement("BYPASS_METHODS");
                        doc.SelectSingleNode("ETK_XETK_DATA").InsertBefore(
                            bypassMethodsNode,
                            doc.SelectSingleNode("ETK_XETK_DATA/DynamicParameters"));
                    }

                    // BYPASS_INFO is detached from the root before it is re-attached, leaving a
                    // single copy under ETK_BYPASS.
                    bypassInfo.ParentNode.RemoveChild(bypassInfo);
                    XmlNode etkNode = bypassMethodsNode.AppendChild(doc.CreateElement("ETK_BYPASS"));
                    etkNode.AppendChild(bypassInfo);
                }

                XmlNode tpBlob = doc.SelectSingleNode("ETK_XETK_DATA/TP_BLOB");
                XmlNode disTabCfg = doc.SelectSingleNode("ETK_XETK_DATA/TP_BLOB/DISTAB_CFG");
                if (disTabCfg == null && tpBlob != null)
                {
                    // Other AML versions do not have ML_ECU_DATA, this element must be added to have a consistent structure
                    XmlNode xcpNodePrecedingDistabNode = tpBlob.SelectSingleNode("BYTE_ORDER");
                    // DISTAB_CFG goes after ML_ECU_DATA when present, otherwise after BYTE_ORDER;
                    // if neither exists, the reference is null and it becomes the first child of
                    // TP_BLOB.
                    XmlNode mlEcuData = tpBlob.SelectSingleNode("ML_ECU_DATA");
                    if (mlEcuData != null)
                    {
                        xcpNodePrecedingDistabNode = mlEcuData;
                    }

                    disTabCfg = doc.CreateElement("DISTAB_CFG");
                    disTabCfg.InnerXml = "<VERSION>13</VERSION>"; /* AML 2.0.0.0 means the disTabVersion is 13 */
                    tpBlob.InsertAfter(disTabCfg, xcpNodePrecedingDistabNode);
                }
            }
        }

        /// <summary>
        /// Returns the schema for validating the complete model.
        /// The schema file must match the code within <see cref="GetTransform"/> regarding the Id
        /// </summary>
        /// <returns>XML Schema as string</returns>
        protected string GetCompleteModelSchema()
        {
            // Looks up only a schema, using the current genericAmlVersion; GetXmlDataModel passes
            // the result to IsXmlValid, where a null schema counts as valid.
            uint transformationId = 127;
            return XmlFileManager.GetSchema(transformationId, this.genericAmlVersion);
        }

        /// <summary>
        /// Returns the schema for validating the complete model.
        /// </summary>
        /// <returns>XML Schema as string</returns>
        public string GetCompleteModelSchema(AMLVersion amlVersion)
        {
            // Overwrites genericAmlVersion, so later transformations and schema lookups on this
            // instance use the given version.
            this.genericAmlVersion = amlVersion;
            return this.GetCompleteModelSchema();
        }

        /// <summary>
        /// Runs a compiled stylesheet and reloads its text output as a new document; returns null
        /// on any failure, with the message left in LastValidationError.
        /// </summary>
        public XmlDocument Transform(XmlNode inputDocument,
            XslCompiledTransform xsltTransform)
        {
            XmlDocument outputDocument = null;

            StringBuilder builder = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;

            XmlWriter writer = XmlWriter.Create(builder, settings);

            try
            {
                // A node that is not a document is re-parsed into its own document, so the
                // stylesheet sees that node as the document root; GetTransformedCalibrationHandles
                // relies on this for the parents of calibration Method nodes.
                XmlDocument xmlDoc = inputDocument as XmlDocument;
                if (null == xmlDoc)
                {
                    xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(inputDocument.OuterXml);
                }

                // Output goes to a StringBuilder without an XML declaration and is parsed again;
                // output that is not a single well-formed element fails in LoadXml and yields
                // null.
                xsltTransform.Transform(xmlDoc, writer);

                outputDocument = new XmlDocument();
                outputDocument.LoadXml(builder.ToString());
            }
            catch (Exception ex)
            {
                // Any failure while transforming or reloading the result is swallowed and the
                // method returns null. The message is kept as the last validation error.
                this.lastValidationError = ex.Message;
            }

            return outputDocument;
        }

        /// <summary>
        /// Wrapper for xsl transformation.
        /// </summary>
        /// <param name="inputDocument">The input XmlNode</param>
        /// <param name="xsltTransform">The transform as string</param>
        /// <returns>Transformed xml document</returns>
        public XmlDocument Transform(
            XmlNode inputDocument,
            string xsltTransform)
        {
            // Compiles the stylesheet text on every call, with no caching. Parse or compile errors
            // in the stylesheet propagate to the caller, while errors in the transform itself
            // yield null and leave LastValidationError unchanged.
            XmlDocument outputDocument = null;

            XslCompiledTransform newTransformer = new XslCompiledTransform(true);

            XmlDocument styleSheet = new XmlDocument();
            styleSheet.LoadXml(xsltTransform);

            // Apply parameter to XSL
            newTransformer.Load(styleSheet);

            StringBuilder builder = new StringBuilder();

            // Deactivates header when passing the XML, so StringBuilder contains just XML (and not XML & header).
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;

            XmlWriter writer = XmlWriter.Create(builder, settings);

            try
            {
                // Load XML input
                XmlDocument xmlDoc = inputDocument as XmlDocument;
                if (null == xmlDoc)
                {
                    // Hardly the case, but happens for Bypass section (artificial node)
                    xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(inputDocument.OuterXml);
                }

                newTransformer.Transform(xmlDoc, writer);

                outputDocument = new XmlDocument();
                outputDocument.LoadXml(builder.ToString());
            }
            catch (Exception ex)
            {
                var stacktrace = ex.Message;
            }

            return outputDocument;
        }

        /// <summary>
        /// Validates xmlString against an XSD given as text. A null schema counts as valid;
        /// validation events and exceptions make the result false, and event messages are stored in
        /// lastValidationError.
        /// </summary>
        public bool IsXmlValid(
            string xmlString,
            string xsdXmlString)
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            if (xsdXmlString == null)
            {
                return true;
            }

            try
            {
                // Problems found while parsing the schema are reported through the same handler as
                // document validation events.
                XmlSchema xmlSchema = XmlSchema.Read(new StringReader(xsdXmlString), this.schemaValidationEventHandler);

                XmlSchemaSet set = new XmlSchemaSet();

                set.Add(xmlSchema);

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas = set;
                settings.ValidationEventHandler += new ValidationEventHandler(this.schemaValidationEventHandler);
                XmlReader reader = XmlReader.Create(new StringReader(xmlString), settings);
                // Reset just before the read loop; the handler clears it on any validation event
                // reported while the document is read.
                this.validationSucceeded = true;

                // Parse the file.
                while (reader.Read())
                {
                    // Do nothing
                }
            }
            catch (Exception)
            {
                // An exception, such as one caused by malformed XML, gives false without updating
                // lastValidationError.
                this.validationSucceeded = false;
            }

            return this.validationSucceeded;
        }

        /// <summary>
        /// Transforms and validates in one step, looking up the stylesheet and schema for the
        /// current AML version. Returns null when the transform fails and throws
        /// ApplicationException with the last validation message when validation fails; every
        /// caller passes the same id twice.
        /// </summary>
        private XmlDocument GetValidTransformation(XmlNode xml, uint xsltId, uint xsdId)
        {
            XslCompiledTransform xslTransform = this.GetTransform(xsltId, this.genericAmlVersion);
            string validationSchema = XmlFileManager.GetSchema(xsdId, this.genericAmlVersion);

            XmlDocument transformed = this.Transform(xml, xslTransform);
            if (transformed == null)
            {
                return null;
            }

            if (!this.IsXmlValid(transformed.OuterXml, validationSchema))
            {
                throw new ApplicationException(this.lastValidationError);
            }

            return transformed;
        }

        /// <summary>
        /// Recursively writes a parser block as XML: a block whose type name is ignored is dropped
        /// with all its content; otherwise each element is written in order.
        /// </summary>
        private void PrintBlock(
            Asap2Block block,
            XmlWriter writer)
        {
            if (this.ignoredGenericA2LBlockes.Contains(block.Type.TypeName.String))
            {
                return;
            }

            for (uint i = 0; i < block.Count; i++)
            {
                var element = block.GetElement(i);
                this.PrintElement(element, writer);
            }
        }

        /// <summary>
        /// Writes one element. An embedded block becomes an XML element named after the element
        /// type, with the block's elements nested inside; a value element becomes an element
        /// holding one SubElement per value, formatted with the invariant culture.
        /// </summary>
        private void PrintElement(
            Asap2Element element,
            XmlWriter writer)
        {
            // Elements that are not present in the A2L produce no output.
            if (!element.IsExisting)
            {
                return;
            }

            Asap2ElementType elementType = element.Type;

            string elementString = string.Empty;
            if (!elementType.IsNULL)
            {
                // ReSharper disable once StringLiteralTypo
                var elementTypeName = elementType.TypeName;
            }
            else
            {
                return;
            }

            elementString = elementType.TypeName.String;
            var ifDataIdentifer = elementString == "IF_DATA";

            // IsEmbeddedBlock is a numeric flag converted to bool, as are the other type flags
            // below.
            if (Convert.ToBoolean(elementType.IsEmbeddedBlock))
            {
                var writeElement = !string.IsNullOrEmpty(elementString);
                for (uint i = 0; i < element.Count; ++i)
                {
                    var embBlock = element.GetEmbeddedBlock(i);
                    // IF_DATA blocks are filtered by the type of their first element, so only
                    // sections listed in consideredIfDataSections are written; an empty IF_DATA
                    // block is not filtered.
                    if (ifDataIdentifer && embBlock.Count > 0)
                    {
                        var blockType = embBlock.GetElement(0).Type.TypeName.String;
                        if (!this.consideredIfDataSections.Contains(blockType))
                        {
                            continue;
                        }
                    }

                    // An ignored or empty type name suppresses only the wrapper element; the block
                    // content is still printed by PrintBlock, subject to that method's own type
                    // check.
                    if (writeElement && !this.ignoredGenericA2LBlockes.Contains(elementString))
                    {
                        writer.WriteStartElement(elementString);
                    }

                    this.PrintBlock(embBlock, writer);

                    if (writeElement && !this.ignoredGenericA2LBlockes.Contains(elementString))
                    {
                        writer.WriteEndElement();
                    }
                }
            }
            else
            {
                writer.WriteStartElement(elementString);

                // Integers tokens contain a maximum of 65535 entries (TAB_N: 65535 TAB_NOINTPOL_TO_INT: 13434 TAB_INTP: 65535)
                // It is very unlikely that the generic representation of an integer token contains more than one entry
                if (Convert.ToBoolean(elementType.IsInteger) && 1 < element.Count)
                {
                    // Handles integer elements with several values; the else branch writes the
                    // same integer format for a single value, so both paths yield identical
                    // SubElements.
                    for (uint i = 0; i < element.Count; ++i)
                    {
                        writer.WriteStartElement("SubElement");
                        string val = string.Format(CultureInfo.InvariantCulture, "{0}", element.GetInteger(i));
                        writer.WriteValue(val);
                        writer.WriteEndElement();
                    }
                }
                else
                {
                    for (uint i = 0; i < element.Count; ++i)
                    {
                        writer.WriteStartElement("SubElement");
                        string val = null;

                        // The types are checked in the order integer, real, identifier, string; a
                        // real 0.5, for example, is written as 0.5 under the invariant culture
                        // whatever the current locale.
                        if (Convert.ToBoolean(elementType.IsInteger))
                        {
                            val = string.Format(CultureInfo.InvariantCulture, "{0}", element.GetInteger(i));
                        }
                        else if (Convert.ToBoolean(elementType.IsReal))
                        {
                            val = string.Format(CultureInfo.InvariantCulture, "{0}", element.GetReal(i));
                        }
                        else if (Convert.ToBoolean(elementType.IsIdent))
                        {
                            val = string.Format(CultureInfo.InvariantCulture, "{0}", element.GetIdent(i).String);
                        }
                        else if (Convert.ToBoolean(elementType.IsString))
                        {
                            val = string.Format(CultureInfo.InvariantCulture, "{0}", element.GetString(i));
                        }

                        writer.WriteValue(val);
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Called for schema parse and validation events; each event overwrites
        /// lastValidationError, so only the latest message is kept.
        /// </summary>
        private void schemaValidationEventHandler(object sender, ValidationEventArgs e)
        {
            this.validationSucceeded = false;
            this.lastValidationError = e.Message;
        }

        #endregion

        /// <summary>
        /// Retrieves the ETK_XETK RESUME.XCP_SETTINGS.IP_ADDRESS from the transformed XetkConfig
        /// </summary>
        /// <returns>IP address found in data model; default address otherwise</returns>
        public string GetIPAddress()
        {
            // Needs a completed GetXmlDataModel call, since completeDataModel is null before that;
            // a model without XCP_SETTINGS/IP_ADDRESS gives the default address constant.
            return this.completeDataModel.SelectSingleNode("ETK_XETK_DATA/XCP_SETTINGS/IP_ADDRESS")?.InnerText ?? Constants.DEFAULT_IP_ADDRESS;
        }
    }
} // end of namespace ETKA2LHandler
