/*
 * Builds the XCP IF_DATA text for an A2L export by filling %Placeholder% templates through chained
 * string replacements. A replacement with null removes the placeholder. Initialize copies the
 * export settings into instance state. CreateGlobalXcpBlock then composes the protocol layer, a
 * DAQ block with one EVENT per eligible raster, and the UDP and/or TCP transport wrappers;
 * CreateXcpMemorySegmentSections is called separately for each memory segment. Event numbers come
 * from trace trigger, stim and measurement-start attributes, from raster priority, or from the
 * lowest free number, depending on the generation method. Segment numbers and event short names
 * live in instance state that builds up across calls, so they stay unique for everything produced
 * by one instance.
 */
using System;
using System.Collections.Generic;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class contains A2L snippets in order to export the xcp description
    /// in a A2L file.
    /// </summary>
    public class XcpA2lInfoGenerator
    {
        #region A2L snippets

        /// <summary>
        /// Each snippet is a template whose %Name% tokens are filled by string.Replace calls in the
        /// Create methods. Tokens left at the end of a snippet, such as %Stim%%TimeStamp%%Events%,
        /// hold nested snippets built by other methods. A token that is replaced with null simply
        /// disappears from the output.
        /// </summary>
        private const string A2L_ADDRESS_MAPPING = "/begin ADDRESS_MAPPING\r\n/* source address      */ %Source%\r\n/* destination address */ %Destination%\r\n/* length              */ %Length%\r\n/end ADDRESS_MAPPING\r\n";
        private const string A2L_ALT_SAMPLE_COUNT = "ALT_SAMPLE_COUNT %SampleCount%\r\n";
        private const string A2L_CHECKSUM = "/begin CHECKSUM\r\n%XcpChecksumAlgorithm%\r\n/end CHECKSUM\r\n";
        /// <summary>
        /// Keyword written into the CHECKSUM block of DATA segments. It is chosen in Initialize
        /// from the export data's checksum algorithm, and add44 is the fallback.
        /// </summary>
        private const string A2L_CHECKSUM_ADD44 = "XCP_ADD_44";
        private const string A2L_CHECKSUM_CRC32 = "XCP_CRC_32";
        /// <summary>
        /// DAQ header template. Its trailing tokens are filled by CreateStim,
        /// CreateTimestampSupported and CreateEvents, so the event list always comes after the STIM
        /// and TIMESTAMP_SUPPORTED blocks.
        /// </summary>
        private const string A2L_DAQ = "/begin DAQ\r\n/* DAQ_CONFIG_TYPE                */ %ConfigType%\r\n/* MAX_DAQ                        */ %MaxDaq%\r\n/* MAX_EVENT_CHANNEL              */ %MaxEventChannel%\r\n/* MIN_DAQ                        */ %MinDaq%\r\n/* OPTIMISATION_TYPE              */ %OptimisationType%\r\n/* ADDRESS_EXTENSION              */ %AddressExtension%\r\n/* IDENTIFICATION_FIELD           */ %IdentificationField%\r\n/* GRANULARITY_ODT_ENTRY_SIZE_DAQ */ %Granularity%\r\n/* MAX_ODT_ENTRY_SIZE_DAQ         */ %MaxOdtEntrySize%\r\n/* OVERLOAD_INDICATION            */ %OverloadIndication%\r\n%Stim%%TimeStamp%%Events%/end DAQ\r\n";
        /// <summary>
        /// Per-event packed mode block. %AltSampleCounts% receives zero or more ALT_SAMPLE_COUNT
        /// lines, one per alternative sample count of the matching configuration.
        /// </summary>
        private const string A2L_DAQ_PACKED_MODE = "/begin DAQ_PACKED_MODE\r\n/* sample grouping */ %Grouping%\r\n/* timestamp mode  */ %Timestamp%\r\n/* packed mode     */ %Usage%\r\n/* sample count    */ %SampleCount%\r\n%AltSampleCounts%/end DAQ_PACKED_MODE\r\n";
        /// <summary>
        /// One EVENT block per exported raster. %DaqPackedMode% is replaced with an empty result
        /// when no packed mode configuration matches the raster name.
        /// </summary>
        private const string A2L_EVENT = "/begin EVENT\r\n/* EVENT_CHANNEL_NAME       */ \"%Name%\"\r\n/* EVENT_CHANNEL_SHORT_NAME */ \"%ShortName%\"\r\n/* EVENT_CHANNEL_NUMBER     */ %Number%\r\n/* EVENT_CHANNEL_TYPE       */ %Type%\r\n/* MAX_DAQ_LIST             */ %MaxDaqList%\r\n/* TIME_CYCLE               */ %TimeCycle%\r\n/* TIME_UNIT                */ %Unit%\r\n/* PRIORITY                 */ %Priority%\r\n%DaqPackedMode%/end EVENT\r\n";
        /// <summary>
        /// Composition order of the global XCP data. PAG and PGM are always removed in
        /// CreateGlobalXcpBlock, so only the protocol layer and the DAQ block remain.
        /// </summary>
        private const string A2L_GLOBAL_DATA = "%ProtocolLayer%%DAQ%%PAG%%PGM%";
        /// <summary>
        /// Header comment and slot for the fully wrapped IF_DATA text, which is the final result of
        /// CreateGlobalXcpBlock.
        /// </summary>
        private const string A2L_GLOBAL_BLOCK = "/* XCP definitions for XCP_ON_UPD_IP and XCP_ON_TCP_IP (copy this section into the MODULE section of the target A2L file) */\r\n%IfDataXcp%";
        private const string A2L_IP_ADDRESS = "ADDRESS \"{0}\"";
        /// <summary>
        /// Fixed base list of optional commands. %SpecificOptionalCommands% at the end receives the
        /// version- and settings-dependent extra commands from AppendSpecificOptionalCommands.
        /// </summary>
        private const string A2L_OPTIONAL_COMMANDS = "OPTIONAL_CMD GET_COMM_MODE_INFO\r\nOPTIONAL_CMD GET_ID\r\nOPTIONAL_CMD SET_MTA\r\nOPTIONAL_CMD UPLOAD\r\nOPTIONAL_CMD SHORT_UPLOAD\r\nOPTIONAL_CMD BUILD_CHECKSUM\r\nOPTIONAL_CMD USER_CMD\r\nOPTIONAL_CMD DOWNLOAD\r\nOPTIONAL_CMD DOWNLOAD_MAX\r\nOPTIONAL_CMD SHORT_DOWNLOAD\r\nOPTIONAL_CMD SET_CAL_PAGE\r\nOPTIONAL_CMD GET_CAL_PAGE\r\nOPTIONAL_CMD GET_PAG_PROCESSOR_INFO\r\nOPTIONAL_CMD GET_SEGMENT_INFO\r\nOPTIONAL_CMD GET_PAGE_INFO\r\nOPTIONAL_CMD GET_SEGMENT_MODE\r\nOPTIONAL_CMD COPY_CAL_PAGE\r\nOPTIONAL_CMD SET_DAQ_PTR\r\nOPTIONAL_CMD WRITE_DAQ\r\nOPTIONAL_CMD SET_DAQ_LIST_MODE\r\nOPTIONAL_CMD GET_DAQ_LIST_MODE\r\nOPTIONAL_CMD START_STOP_DAQ_LIST\r\nOPTIONAL_CMD START_STOP_SYNCH\r\nOPTIONAL_CMD GET_DAQ_CLOCK\r\nOPTIONAL_CMD READ_DAQ\r\nOPTIONAL_CMD GET_DAQ_PROCESSOR_INFO\r\nOPTIONAL_CMD GET_DAQ_RESOLUTION_INFO\r\nOPTIONAL_CMD GET_DAQ_LIST_INFO\r\nOPTIONAL_CMD GET_DAQ_EVENT_INFO\r\nOPTIONAL_CMD FREE_DAQ\r\nOPTIONAL_CMD ALLOC_DAQ\r\nOPTIONAL_CMD ALLOC_ODT\r\nOPTIONAL_CMD ALLOC_ODT_ENTRY\r\n%SpecificOptionalCommands%";
        private const string A2L_PAGE = "/begin PAGE\r\n/* PAGE_NUMBER           */ %PageNumber%\r\n/* ECU_ACCESS_TYPE       */ %EcuAccessType%\r\n/* XCP_READ_ACCESS_TYPE  */ %XcpReadAccessType%\r\n/* XCP_WRITE_ACCESS_TYPE */ %XcpWriteAccessType%\r\n/end PAGE\r\n";
        private const string A2L_PROTOCOL_LAYER = "/begin PROTOCOL_LAYER\r\n/* VERSION             */ %XcpVersion%\r\n/* T1 [ms]             */ %T1%\r\n/* T2 [ms]             */ %T2%\r\n/* T3 [ms]             */ %T3%\r\n/* T4 [ms]             */ %T4%\r\n/* T5 [ms]             */ %T5%\r\n/* T6 [ms]             */ %T6%\r\n/* T7 [ms]             */ %T7%\r\n/* MAX_CTO             */ %MaxCto%\r\n/* MAX_DTO             */ %MaxDto%\r\n/* BYTE_ORDER          */ %ByteOrder%\r\n/* ADDRESS_GRANULARITY */ %AddressGranularity%\r\n%OptionalCommands%/end PROTOCOL_LAYER\r\n";
        /// <summary>
        /// Same as A2L_PROTOCOL_LAYER except for the trailing %EcuState% token, which receives the
        /// ECU_STATES block. It is used only when the feature toggle in CreateProtocolLayer is on.
        /// </summary>
        private const string A2L_PROTOCOL_LAYER_XCP_1_0_3 = "/begin PROTOCOL_LAYER\r\n/* VERSION             */ %XcpVersion%\r\n/* T1 [ms]             */ %T1%\r\n/* T2 [ms]             */ %T2%\r\n/* T3 [ms]             */ %T3%\r\n/* T4 [ms]             */ %T4%\r\n/* T5 [ms]             */ %T5%\r\n/* T6 [ms]             */ %T6%\r\n/* T7 [ms]             */ %T7%\r\n/* MAX_CTO             */ %MaxCto%\r\n/* MAX_DTO             */ %MaxDto%\r\n/* BYTE_ORDER          */ %ByteOrder%\r\n/* ADDRESS_GRANULARITY */ %AddressGranularity%\r\n%OptionalCommands%%EcuState%/end PROTOCOL_LAYER\r\n";
        private const string A2L_SEGMENT = "/begin SEGMENT\r\n/* SEGMENT_NUMBER     */ %LogicalNumber%\r\n/* number of pages    */ %NumberOfPages%\r\n/* ADDRESS_EXTENSION  */ %AddressExtension%\r\n/* COMPRESSION_METHOD */ %CompressionMethod%\r\n/* ENCRYPTION_METHOD  */ %EncryptionMethod%\r\n%Checksum%%Pages%%AddressMapping%/end SEGMENT\r\n";
        private const string A2L_STIM = "/begin STIM\r\n/* GRANULARITY_ODT_ENTRY_SIZE_STIM */ %Granularity%\r\n/* MAX_ODT_ENTRY_SIZE_STIM         */ %Size%\r\n/end STIM\r\n";
        /// <summary>
        /// %Content% is not filled by GetStructuralDefinition, so callers receive it still in
        /// place.
        /// </summary>
        private const string A2L_STRUCTURAL_DEFINITION = "/* Structural Definitions for IF_DATA %IfData% */\r\n\r\n%Content%\r\n";
        private const string A2L_TIMESTAMP = "/begin TIMESTAMP_SUPPORTED\r\n/* TIMESTAMP_TICKS         */ %Ticks%\r\n/* TIMESTAMP_SIZE          */ %Size%\r\n/* RESOLUTION OF TIMESTAMP */ %Unit%\r\nTIMESTAMP_FIXED\r\n/end TIMESTAMP_SUPPORTED\r\n";
        /// <summary>
        /// Template for a single ECU state with two MEMORY_ACCESS entries. The placeholder
        /// spellings must match the Replace calls in CreateEcuState exactly, otherwise a token
        /// stays in the output.
        /// </summary>
        private const string A2L_XCP_ECU_STATE = "/begin ECU_STATES\r\n/begin STATE\r\n/* STATE_NUMBER                   */ %State_Number%\r\n/* STATE_NAME                     */ %State_Name%\r\n/* CAL/PAG RESSOURCE              */ %CAL_PAG_Resource%\r\n/* PGM RSSOURCE                   */ %PGM_Resource%\r\n/* STIM RESSOURCE                 */ %Stim_Resource%\r\n/* DAQ RESSOURCE                  */ %Daq_Resource%\r\n/begin MEMORY_ACCESS\r\n/* SEGEMENT                       */ %Segement1%\r\n/* PAGE                           */ %Page1%\r\n/* READ_ACCESS                    */ %ReadAccess1%\r\n/* WRITE_ACCESS                   */ %WriteAcess1%\r\n/end MEMORY_ACCESS\r\n/begin MEMORY_ACCESS\r\n/* SEGEMENT                       */ %Segement2%\r\n/* PAGE                           */ %Page2%\r\n/* READ_ACCESS                    */ %ReadAccess2%\r\n/* WRITE_ACCESS                   */ %WriteAcess2%\r\n/end MEMORY_ACCESS\r\n/end STATE\r\n/end ECU_STATES\r\n";
        private const string A2L_XCP_IF_DATA = "/begin IF_DATA %Version%\r\n%XcpData% /end IF_DATA\r\n";
        /// <summary>
        /// The two transport blocks are separated by a space. If neither transport is enabled, the
        /// result reduces to a single space.
        /// </summary>
        private const string A2L_XCP_IF_DATA_TCP_UDP = "%XCP_ON_UDP% %XCP_ON_TCP%";
        /// <summary>
        /// The UDP and TCP templates share the %PORT_COMMENT% and %Transport_Layer% tokens.
        /// CreateXcpIfDataWithTransportLayerInfo therefore has to resolve the UDP block completely
        /// before the TCP template is inserted.
        /// </summary>
        private const string A2L_XCP_IF_DATA_UDP = "/begin XCP_ON_UDP_IP\r\n/* VERSION */ %UDP_Version%\r\n%PORT_COMMENT%%UDP_Port%%UDP_IPAddress%%UDP_DATA%%Transport_Layer%/end XCP_ON_UDP_IP\r\n\r\n";
        private const string A2L_XCP_IF_DATA_TCP = "/begin XCP_ON_TCP_IP\r\n/* VERSION */ %TCP_Version%\r\n%PORT_COMMENT%%TCP_Port%%TCP_IPAddress%%TCP_DATA%%Transport_Layer%/end XCP_ON_TCP_IP\r\n";
        /// <summary>
        /// Transport layer instance line. It is inserted only for AML version 257 (0x101) or later
        /// with a non-blank instance name.
        /// </summary>
        private const string A2L_XCP_IF_DATA_TRANSPORT_LAYER = "\r\nTRANSPORT_LAYER_INSTANCE \"%Transport_Layer_Instance%\"\r\n";
        private const string A2L_XCP_VERSION = "0x0100";
        private const string A2L_XCP_VERSION_1_0_3 = "0x0103";
        /// <summary>
        /// Shared by the DAQ and STIM blocks as the maximum ODT entry size.
        /// </summary>
        private const string MAX_ODT_ENTRY_SIZE = "8";
        /// <summary>
        /// Short names are cut to this many characters before they are deduplicated in
        /// GetShortName.
        /// </summary>
        private const int MAX_SHORT_NAME_LENGTH = 9;

        #endregion

        #region private fields

        /// <summary>
        /// Every short name handed out so far. It is never cleared, so names stay reserved for the
        /// lifetime of this instance.
        /// </summary>
        private List<string> shortNames = new List<string>(); 
        /// <summary>
        /// Next segment number. It is post-incremented for each emitted segment and never reset, so
        /// the first segment is 0x0 and the next is 0x1.
        /// </summary>
        private uint memorySegmentCounter;
        private bool generateTdmRasters;
        private string _ipAddress;
        private uint port;
        /// <summary>
        /// Defaults to TCP on and UDP off until Initialize copies the actual settings.
        /// </summary>
        private bool _tcp= true;
        private string _transportLayerTcp=string.Empty;
        private string _transportLayerUdp = string.Empty;
        /// <summary>
        /// Set by CreateGlobalXcpBlock before the DAQ block is built. AutoGenerateEventNumbers
        /// reads it in Trigger mode.
        /// </summary>
        private bool _traceByValueUsed;
        private bool _udp;
        private XcpEventGeneration _generationMethod;
        /// <summary>
        /// When null, CreateXcpMemoryPage writes fixed default access types instead.
        /// </summary>
        private IXcpAccess _xcpAccessTypes;
        private uint _amlVersion;
        /// <summary>
        /// Filled only by the AMLVersion setter; both keywords stay null until AMLVersion is
        /// assigned.
        /// </summary>
        private string _ifDataKeyWord;
        private string _ifDataKeyWordPlusVersion;
        private XcpA2lExportData _xcpA2lExportData;
        /// <summary>
        /// Defaults to add44 and is overwritten on every Initialize call.
        /// </summary>
        private string _checksumAlgorithm=A2L_CHECKSUM_ADD44;
        /// <summary>
        /// Dereferenced without a null check in AppendSpecificOptionalCommands, so Initialize must
        /// have run before the protocol layer is built.
        /// </summary>
        private IA2LExportOptionalXcpCommands _optionalXcpCommands;
        #endregion

        /// <summary>
        /// This method is used to initialize the data used for export.
        /// </summary>
        /// <param name="exportSettings"> Export settings of RASTER or XCP export </param>
        /// <param name="xcpA2lExportData">Unique instance of xcp a2l export data</param>
        public void Initialize(IA2LExportSettings exportSettings, XcpA2lExportData xcpA2lExportData,
                               XcpEventGeneration generationMethod)
        {
            // Assigning through the property, not the field, also derives the IF_DATA keywords
            // from the version.
            AMLVersion = exportSettings.SelectedXcpVersion;
            GenerateTDMRasters = exportSettings.IncludeTdmRastersForXcp;
            IPAddress = exportSettings.IpAddress;
            Port = exportSettings.Port;
            // Only kept here and queried later when the optional command list is built.
            _optionalXcpCommands = exportSettings.OptionalCommands;
            
            _tcp = exportSettings.Tcp;
            _transportLayerTcp = exportSettings.TransportLayerIntanceTcp;

            _udp = exportSettings.Udp;
            _transportLayerUdp = exportSettings.TransportLayerIntanceUdp;
            
            // Stored for the packed mode lookup, the MaxDaqList value and the packed mode optional
            // commands. A null value is tolerated in each of those places.
            XcpA2lExportData = xcpA2lExportData;
            XcpEventGenerationMethod = generationMethod;
            // Null export data or a null algorithm falls back to add44. The default case also maps
            // any other enum value to add44, so the field always holds one of the two keywords.
            if (xcpA2lExportData?.ChecksumAlgorithm != null)
            {
                switch (xcpA2lExportData.ChecksumAlgorithm)
                {
                    case XcpChecksumAlgorithm.add44:
                        _checksumAlgorithm = A2L_CHECKSUM_ADD44;
                        break;
                    case XcpChecksumAlgorithm.crc32:
                        _checksumAlgorithm = A2L_CHECKSUM_CRC32;
                        break;
                    default:
                        _checksumAlgorithm = A2L_CHECKSUM_ADD44;
                        break;
                }
            }
            else
            {
                _checksumAlgorithm = A2L_CHECKSUM_ADD44;
            }
        }

        /// <summary>
        /// Property AMLVersion. This property is used to set the AML version used
        /// for the information generation.
        /// </summary>
        public uint AMLVersion
        {
            get { return _amlVersion; }
            set
            {
                _amlVersion = value;
                // 256 is 0x100, which yields the plain "XCP" keyword with no version suffix. Every
                // other value selects "XCPplus" with a hex suffix.
                if (_amlVersion == 256u)
                {
                    _ifDataKeyWord = "XCP";
                    _ifDataKeyWordPlusVersion = "XCP";
                }
                else
                {
                    _ifDataKeyWord = "XCPplus";
                    // ToString("X") writes uppercase hex without a prefix. For example, 257 gives
                    // "XCPplus 0x101" and 260 gives "XCPplus 0x104".
                    _ifDataKeyWordPlusVersion = "XCPplus 0x" + _amlVersion.ToString("X");
                }
            }
        }
        /// <summary>
        ///  Property IfDataDefaultKeyWord. This property contains  if data keyword 
        ///  "XCP" or "XCPplus" depending on the selected AML version.
        /// </summary>
        public string IfDataKeyWord
        {
            get
            {
                // Null until AMLVersion has been set.
                return _ifDataKeyWord;
            }
        }

        /// <summary>
        ///  Set xcp export data.
        /// </summary>
        public XcpA2lExportData XcpA2lExportData
        {
            set
            {
                _xcpA2lExportData = value;
            }
        }

        private string AmlVersionString
        {
            // Same hex formatting as the keyword suffix: 256 gives "0x100" and 259 gives "0x103".
            get { return "0x" + _amlVersion.ToString("X"); }
        }
       
        #region public methods

        /// <summary>
        /// Gets a comment about the abilities of the current XCP export and the
        /// legal status if the export.
        /// </summary>
        /// <returns>A comment for the legal status of the export</returns>
        public string GetXcpComment()
        {
            return ("The exported XCP A2L data is only a \"draft\".");
        }
        
        /// <summary>
        /// Gets the structural definition.
        /// </summary>
        /// <returns>The structural definition</returns>
        public string GetStructuralDefinition()
        {
            // If AMLVersion was never set, the keyword is null and the placeholder is removed.
            return A2L_STRUCTURAL_DEFINITION.Replace("%IfData%", _ifDataKeyWord);
        }

        /// <summary>
        /// Gets or sets a value indicating if TDM rasters will be generated 
        /// during the export. TDM rasters are not TRACE_TRIGGER, BYPASS,
        /// STIM_EVENT and MEASUREMENT_START_EVENT associated rasters.
        /// </summary>
        public bool GenerateTDMRasters
        {
            set { generateTdmRasters = value; }
        }

        /// <summary>
        /// XCP transport layer ip address.
        /// </summary>
        public string IPAddress
        {
            set { _ipAddress = value; }
        }

        /// <summary>
        /// XCP transport layer port.
        /// </summary>
        public uint Port
        {
            set { port = value; }
        }

        /// <summary>
        /// Property XcpEventGenerationMethod. This property is used to store
        /// the selected generation method for event generation
        /// </summary>
        public XcpEventGeneration XcpEventGenerationMethod
        {
            set { _generationMethod = value; }
        }


        /// <summary>
        /// Xcp access type settings for memory segment export
        /// </summary>
        public IXcpAccess XcpAccessTypes
        {
            set { _xcpAccessTypes = value; }
        }

        /// <summary>
        /// This method adds the XCP_ON_UDP_IP and/or XCP_ON_TCP_IP if data to the header 
        /// and footer of the handed a2l snippet.
        /// </summary>
        /// <param name="a2l">A2L snippet</param>
        /// <returns>A2L if data with header and footer</returns>
        public string CreateXcpIfData(string a2l)
        {
            //begin IF_DATA (XCPplus | XCPonEth)
            //  XCP_ON_UDP { XCP_ON_TCP }
            //end IF_DATA
            string if_data = A2L_XCP_IF_DATA.Replace("%Version%", _ifDataKeyWordPlusVersion);
            // The version is filled before the snippet is inserted, so a "%Version%" text inside
            // the snippet is not replaced. The closing tag is preceded by a space, as the template
            // prescribes.
            if_data = if_data.Replace("%XcpData%", a2l);

            return if_data;
        }

        /// <summary>
        /// This method adds the XCP_ON_UDP_IP and/or XCP_ON_TCP_IP if data to the header 
        /// and footer of the handed a2l snippet and also creates the tranportlayer 
        /// block for TCP and UDP.
        /// </summary>
        /// <param name="a2l">A2L snippet</param>
        /// <returns>A2L if data with header and footer</returns>
        public string CreateXcpIfDataWithTransportLayerInfo(string a2l)
        {
            // A new toggle is created on each call. When it is on, both transport blocks report
            // version 0x103 regardless of AMLVersion.
            var featureToggle=new QuaneRix.FeatureToggle.FeatureToggle("UrbanTurtle_437596_Xcp13ExtensionsForEcuStates");

            // Tokens are replaced in the order the template is expanded. Once a transport template
            // is inserted, each Replace affects every occurrence present at that moment.
            string transport = A2L_XCP_IF_DATA_TCP_UDP;
          
            if (_udp)
            {
                //UDP
                transport = transport.Replace("%XCP_ON_UDP%", A2L_XCP_IF_DATA_UDP);
                // The same snippet goes into the UDP block and, if TCP is enabled, into the TCP
                // block as well, so it appears twice when both transports are on.
                transport = transport.Replace("%UDP_DATA%", a2l);
                if (featureToggle.Value)
                {
                    transport = transport.Replace("%UDP_Version%", "0x103");
                }
                else
                {
                    transport = transport.Replace("%UDP_Version%", AmlVersionString);
                }

                if (port == 0)
                {
                    transport = transport.Replace("%PORT_COMMENT%", null);
                    transport = transport.Replace("%UDP_Port%", null);
                }
                else
                {
                    transport = transport.Replace("%PORT_COMMENT%", "/* PORT    */ ");
                    transport = transport.Replace("%UDP_Port%", port + "\r\n");
                }
                // Only null omits the ADDRESS line. An empty string still produces ADDRESS "".
                if (_ipAddress != null)
                {
                    string ipAddress = string.Format(A2L_IP_ADDRESS, _ipAddress);
                    transport = transport.Replace("%UDP_IPAddress%", ipAddress + "\r\n");
                }
                else
                {
                    transport = transport.Replace("%UDP_IPAddress%", null);
                }

                // 257 is AML 0x101. Without a non-blank UDP instance name, the transport layer
                // token is just removed.
                if (AMLVersion >= 257u && !string.IsNullOrWhiteSpace(_transportLayerUdp))
                {
                    transport = transport.Replace("%Transport_Layer%", A2L_XCP_IF_DATA_TRANSPORT_LAYER);
                    transport = transport.Replace("%Transport_Layer_Instance%", _transportLayerUdp);
                }
                else
                {
                    transport = transport.Replace("%Transport_Layer%", null);
                }
            }
            else
            {
                // With UDP disabled, the UDP slot vanishes and only the TCP part, or a lone space,
                // remains.
                transport = transport.Replace("%XCP_ON_UDP%", null);
            }
            
            //TCP
            if (_tcp)
            {
                // The TCP template is inserted only now, after the UDP block has consumed its
                // shared tokens. Its %PORT_COMMENT% and %Transport_Layer% therefore receive TCP
                // values rather than UDP values.
                transport = transport.Replace("%XCP_ON_TCP%", A2L_XCP_IF_DATA_TCP);
                if (featureToggle.Value)
                {
                    transport = transport.Replace("%TCP_Version%", "0x103");
                }
                else
                {
                    transport = transport.Replace("%TCP_Version%", AmlVersionString);
                }
                

                if (port == 0)
                {
                    transport = transport.Replace("%PORT_COMMENT%", null);
                    transport = transport.Replace("%TCP_Port%", null);
                }
                else
                {
                    transport = transport.Replace("%PORT_COMMENT%", "/* PORT    */ ");
                    transport = transport.Replace("%TCP_Port%", port + "\r\n");
                }
                if (_ipAddress != null)
                {
                    string ipAddress = string.Format(A2L_IP_ADDRESS, _ipAddress);
                    transport = transport.Replace("%TCP_IPAddress%", ipAddress + "\r\n");
                }
                else
                {
                    transport = transport.Replace("%TCP_IPAddress%", null);
                }

                // Unlike the UDP branch, the data is inserted after the port and address lines are
                // resolved, but before the transport layer token is handled.
                transport = transport.Replace("%TCP_DATA%", a2l);

                // Same rule as for UDP: AML 0x101 or later and a non-blank TCP instance name.
                if (AMLVersion >= 257u && !string.IsNullOrWhiteSpace(_transportLayerTcp))
                {
                    transport = transport.Replace("%Transport_Layer%", A2L_XCP_IF_DATA_TRANSPORT_LAYER);
                    transport = transport.Replace("%Transport_Layer_Instance%", _transportLayerTcp);
                }
                else
                {
                    transport = transport.Replace("%Transport_Layer%", null);
                }
            }
            else
            {
                transport = transport.Replace("%XCP_ON_TCP%", null);
            }
            // The combined transport text is wrapped in the IF_DATA header with the XCP or XCPplus
            // keyword.
            return CreateXcpIfData(transport);
        }

        /// <summary>
        /// This method creates the A2L text for a single XCP memory segment
        /// in the A2L.
        /// </summary>
        /// <param name="ohiSegment">Memory segment</param>
        /// <returns>memory segment as string</returns>
        public string CreateXcpMemorySegmentSections(MEMORY_SEGMENT ohiSegment)
        {
            // Segments whose first access entry has EMULATION_TYPE NOT_MAPPED yield an empty
            // string and do not consume a segment number.
            string segment = A2L_SEGMENT;

            // The first access entry is read without null checks, so IF_DATA_ETK_XETK and at least
            // one ETK_XETK_ACCESS entry must exist. A missing entry throws before the address
            // mapping check further down.
            if (ohiSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].EMULATION_TYPE !=
                xetkAccessType.NOT_MAPPED)
            {
                // DATA segments get two pages: reference page 0 and working page 1,
                // plus a CHECKSUM block with the configured algorithm.
                if (ohiSegment.PRG_TYPE == prgType.DATA)
                {
                    // Pages are appended in page-number order: the reference page as 0, then the
                    // working page as 1.
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append(CreateXcpMemoryPage(0, XcpPageType.ReferencePage));
                    sb.Append(CreateXcpMemoryPage(1, XcpPageType.WorkingPage));

                    segment = segment.Replace("%NumberOfPages%", "0x2");
                    segment = segment.Replace("%Pages%", sb.ToString());

                    string checkSum = A2L_CHECKSUM;
                    // Uses the keyword chosen in Initialize, either XCP_ADD_44 or XCP_CRC_32.
                    checkSum = checkSum.Replace("%XcpChecksumAlgorithm%", _checksumAlgorithm);
                    segment = segment.Replace("%Checksum%", checkSum);
                }
                else if(ohiSegment.PRG_TYPE == prgType.VARIABLES)
                {
                    // VARIABLES segments get a single working page 0. In CreateXcpMemoryPage a
                    // working page takes the Data access types, and there is no checksum block.
                    segment = segment.Replace("%NumberOfPages%", "0x1");
                    segment = segment.Replace("%Pages%", CreateXcpMemoryPage(0, XcpPageType.WorkingPage));
                    segment = segment.Replace("%Checksum%", null);
                }
                else if (ohiSegment.PRG_TYPE == prgType.CODE || ohiSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].EMULATION_TYPE != xetkAccessType.NOT_MAPPED)
                {
                    // A single page 0 with code-page access types and no checksum block.
                    segment = segment.Replace("%NumberOfPages%", "0x1");
                    segment = segment.Replace("%Pages%", CreateXcpMemoryPage(0, XcpPageType.CodePage));
                    segment = segment.Replace("%Checksum%", null);
                }
                else
                {
                    segment = segment.Replace(A2L_SEGMENT, null);
                    return segment;
                }
           }
            else
            {
                // segment still equals the whole template here, so replacing A2L_SEGMENT with null
                // yields an empty string.
                segment = segment.Replace(A2L_SEGMENT, null);
                return segment;
            }

            // The number is taken only after a segment is known to be emitted, so skipped segments
            // leave no gap. For example, the third emitted segment gets "0x2".
            segment = segment.Replace("%LogicalNumber%", GetHexString(memorySegmentCounter++));
            // Address extension, compression and encryption are always written as 0x0.
            segment = segment.Replace("%AddressExtension%", "0x0");
            segment = segment.Replace("%CompressionMethod%", "0x0");
            segment = segment.Replace("%EncryptionMethod%", "0x0");

            // Only the first address mapping entry is exported. Without one, the ADDRESS_MAPPING
            // block is omitted.
            if (ohiSegment.IF_DATA_ETK_XETK != null &&
                ohiSegment.IF_DATA_ETK_XETK.ADDRESS_MAPPING != null &&
                ohiSegment.IF_DATA_ETK_XETK.ADDRESS_MAPPING.Length > 0)
            {
                segment = segment.Replace("%AddressMapping%",
                    CreateXcpAddressMapping(ohiSegment.IF_DATA_ETK_XETK.ADDRESS_MAPPING[0]));
            }
            else
            {
                segment = segment.Replace("%AddressMapping%", null);
            }
            // Each segment gets its own IF_DATA header. Unlike the global block, it is not wrapped
            // in the UDP or TCP transport sections.
            return CreateXcpIfData(segment);
        }

        /// <summary>
        /// This method creates the A2L text for an XCPplus page snippet.
        /// </summary>
        /// <param name="index">Index of page</param>
        /// <param name="page">type of page</param>
        /// <returns>page snippet</returns>
        public string CreateXcpMemoryPage(int index, XcpPageType page)
        {
            // The page number is written in decimal, so page 1 appears as "1", unlike the hex
            // segment number.
            string memoryPage = A2L_PAGE.Replace("%PageNumber%", index.ToString());
            // Reference pages take the Variables access settings, code pages take the Code
            // settings, and every other page type, including working pages, takes the Data
            // settings.
            if (page == XcpPageType.ReferencePage)
            {
                // Configured access types are copied as given. Only a null _xcpAccessTypes
                // triggers the fixed defaults below.
                if (_xcpAccessTypes != null)
                {
                    memoryPage = memoryPage.Replace("%EcuAccessType%",
                        _xcpAccessTypes.Variables.EcuAccessType);
                    memoryPage = memoryPage.Replace("%XcpReadAccessType%",
                        _xcpAccessTypes.Variables.XcpReadAccessType);
                    memoryPage = memoryPage.Replace("%XcpWriteAccessType%",
                        _xcpAccessTypes.Variables.XcpWriteAccessType);
                }
                else
                {
                    memoryPage = memoryPage.Replace("%EcuAccessType%",
                                                    "ECU_ACCESS_DONT_CARE");
                    memoryPage = memoryPage.Replace("%XcpReadAccessType%",
                                                    "XCP_READ_ACCESS_DONT_CARE");
                    memoryPage = memoryPage.Replace("%XcpWriteAccessType%",
                        "XCP_WRITE_ACCESS_DONT_CARE");
                }
            }
            else if (page == XcpPageType.CodePage)
            {
                // Without configured access types, a code page allows no XCP writes.
                if (_xcpAccessTypes != null)
                {
                    memoryPage = memoryPage.Replace("%EcuAccessType%",
                        _xcpAccessTypes.Code.EcuAccessType);
                    memoryPage = memoryPage.Replace("%XcpReadAccessType%",
                        _xcpAccessTypes.Code.XcpReadAccessType);
                    memoryPage = memoryPage.Replace("%XcpWriteAccessType%",
                        _xcpAccessTypes.Code.XcpWriteAccessType);
                }
                else
                {
                    memoryPage = memoryPage.Replace("%EcuAccessType%",
                                                    "ECU_ACCESS_DONT_CARE");
                    memoryPage = memoryPage.Replace("%XcpReadAccessType%",
                                                    "XCP_READ_ACCESS_DONT_CARE");
                    memoryPage = memoryPage.Replace("%XcpWriteAccessType%",
                        "XCP_WRITE_ACCESS_NOT_ALLOWED");
                }
            }
            else
            {
                // This branch serves working pages. The defaults restrict ECU access to XCP and
                // XCP reads to ECU, and allow no XCP writes.
                if (_xcpAccessTypes != null)
                {
                    memoryPage = memoryPage.Replace("%EcuAccessType%",
                        _xcpAccessTypes.Data.EcuAccessType);
                    memoryPage = memoryPage.Replace("%XcpReadAccessType%",
                        _xcpAccessTypes.Data.XcpReadAccessType);
                    memoryPage = memoryPage.Replace("%XcpWriteAccessType%",
                        _xcpAccessTypes.Data.XcpWriteAccessType);
                }
                else
                {
                    memoryPage = memoryPage.Replace("%EcuAccessType%",
                        "ECU_ACCESS_WITH_XCP_ONLY");
                    memoryPage = memoryPage.Replace("%XcpReadAccessType%",
                        "XCP_READ_ACCESS_WITH_ECU_ONLY");
                    memoryPage = memoryPage.Replace("%XcpWriteAccessType%",
                        "XCP_WRITE_ACCESS_NOT_ALLOWED");
                }
            }
            return memoryPage;
        }

        /// <summary>
        /// This method creates the A2L text for the XCPplus ADDRESS_MAPPING
        /// snippet.
        /// </summary>
        /// <param name="mapping">ADDRESS_MAPPING sequence</param>
        /// <returns>XCPplus ADDRESS_MAPPING snippet</returns>
        public string CreateXcpAddressMapping(ADDRESS_MAPPING mapping)
        {
            // All three values use GetHexString, so a source address of 2147483648 is written as
            // 0x80000000.
            string addressMapping = A2L_ADDRESS_MAPPING.Replace("%Source%",
                                                                GetHexString(
                                                                    mapping.ASAP2StartAddress));
            addressMapping = addressMapping.Replace("%Destination%",
                                                    GetHexString(mapping.DeviceStartAddress));
            addressMapping = addressMapping.Replace("%Length%",
                                                    GetHexString(mapping.Length));
            return addressMapping;
        }

       
        /// <summary>
        /// This method checks for existence of trace by value triggers.
        /// These triggers are entered in the measurement
        /// list in the Measurement Configuration of the INCA experiment
        /// of the project.
        /// </summary>
        /// <param name="ohiData">The data of the OHI project file</param>
        /// <returns>true if trace by value triggers have been detected,
        ///          false otherwise</returns>
        private bool IsTraceByValueUsed(ETK_XETK_DATA ohiData)
        {
            // Only the first TRACE_TRIGGER_CFG is inspected. ohiData.TP_BLOB itself is
            // dereferenced without a check, so it must be present.
            if (ohiData.TP_BLOB.TRACE_TRIGGER_CFG != null &&
                ohiData.TP_BLOB.TRACE_TRIGGER_CFG.Length > 0 &&
                ohiData.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER != null &&
                ohiData.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER.Length > 0)
            {
                foreach (TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER trigger
                    in ohiData.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER)
                {
                    if (trigger.XETK_CONFIG_PAIRS != null)
                    {
                        foreach (TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERCONFIG current
                            in trigger.XETK_CONFIG_PAIRS)
                        {
                            // A single config pair named MaxTriggerValue on any trigger is enough;
                            // the search stops at the first match.
                            if (current.PARAMETER == "MaxTriggerValue")
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Creates the global XCP block. This includes the protocol layer and
        /// the DAQ description.
        /// </summary>
        /// <param name="ohiData">given ohi data</param>
        /// <returns>A2L snippet containing the global XCP block</returns>
        public string CreateGlobalXcpBlock(ETK_XETK_DATA ohiData)
        {
            // This must run before CreateDaq. The event numbering inside CreateEvents reads
            // _traceByValueUsed when the generation method is Trigger.
            _traceByValueUsed = IsTraceByValueUsed(ohiData);
            byteOrder bOrder = ohiData.TP_BLOB.BYTE_ORDER;
            RASTERSRASTER[] rasters = ohiData.RASTERS;
            // The protocol layer is built first and includes the optional commands and, with the
            // toggle on, the ECU states.
            string result = A2L_GLOBAL_DATA.Replace("%ProtocolLayer%", CreateProtocolLayer(bOrder));
            result = result.Replace("%DAQ%", CreateDaq(rasters));
            // PAG and PGM are always emptied, so the global block never contains them.
            result = result.Replace("%PAG%", null);
            result = result.Replace("%PGM%", null);
            // Wraps the protocol layer and DAQ text in the enabled UDP/TCP blocks and then in the
            // IF_DATA header.
            result = CreateXcpIfDataWithTransportLayerInfo(result);
            // The header comment is prepended last, outside the IF_DATA block.
            return A2L_GLOBAL_BLOCK.Replace("%IfDataXcp%", result);
        }


        /// <summary>
        /// Creates the XCP onEthernet improved MemorySegment. ECU_STATES tag including ECU states, ON,Standby and OFF.
        /// </summary>
        /// <returns>Xcp ECU_STATE snippet for ECU_States</returns>
        public string CreateEcuState()
        {
            string ECU_State = A2L_XCP_ECU_STATE;
            // Only one state is written, numbered 1, with stimulation inactive and calibration,
            // programming and DAQ resources active.
            ECU_State = ECU_State.Replace("%State_Number%", "1");
            ECU_State = ECU_State.Replace("%State_Name%", "ECU_ON");
            ECU_State = ECU_State.Replace("%CAL_PAG_Resource%", "ACTIVE");
            ECU_State = ECU_State.Replace("%PGM_Resource%", "ACTIVE");
            ECU_State = ECU_State.Replace("%Stim_Resource%", "NOT_ACTIVE");
            ECU_State = ECU_State.Replace("%Daq_Resource%", "ACTIVE");

            // Both memory access entries refer to segment 0. Page 0 and page 1 mirror the
            // reference and working pages of a DATA segment, and both allow reads and writes.
            ECU_State = ECU_State.Replace("%Segement1%", "0");
            ECU_State = ECU_State.Replace("%Page1%", "0");
            ECU_State = ECU_State.Replace("%ReadAccess1%", "READ_ACCESS_ALLOWED");
            ECU_State = ECU_State.Replace("%WriteAcess1%", "WRITE_ACCESS_ALLOWED");

            ECU_State = ECU_State.Replace("%Segement2%", "0");
            ECU_State = ECU_State.Replace("%Page2%", "1");
            ECU_State = ECU_State.Replace("%ReadAccess2%", "READ_ACCESS_ALLOWED");
            ECU_State = ECU_State.Replace("%WriteAcess2%", "WRITE_ACCESS_ALLOWED");

            return ECU_State;
        }

        /// <summary>
        /// This method creates the protocol layer snippet of XCP.
        /// </summary>
        /// <param name="bOrder">used byte order</param>
        /// <returns>snippet for protocol layer</returns>
        public string CreateProtocolLayer(byteOrder bOrder)
        {
            var featureToggle = new QuaneRix.FeatureToggle.FeatureToggle("UrbanTurtle_437596_Xcp13ExtensionsForEcuStates");
            string protocol;

            // With the toggle on, the protocol version is fixed at 0x0103 and the ECU state token
            // becomes available. With it off, the AML version is written instead.
            if (featureToggle.Value)
            {
                protocol = A2L_PROTOCOL_LAYER_XCP_1_0_3.Replace("%XcpVersion%", A2L_XCP_VERSION_1_0_3);
            }
            else
            {
                protocol = A2L_PROTOCOL_LAYER.Replace("%XcpVersion%", AmlVersionString);
            }

            // All seven timeouts are fixed at 1000 ms.
            protocol = protocol.Replace("%T1%", "1000");
            protocol = protocol.Replace("%T2%", "1000");
            protocol = protocol.Replace("%T3%", "1000");
            protocol = protocol.Replace("%T4%", "1000");
            protocol = protocol.Replace("%T5%", "1000");
            protocol = protocol.Replace("%T6%", "1000");
            protocol = protocol.Replace("%T7%", "1000");
            // MAX_CTO and MAX_DTO are fixed and do not depend on the transport or on the rasters.
            protocol = protocol.Replace("%MaxCto%", "255");
            protocol = protocol.Replace("%MaxDto%", "1248");
            // Writes the enum member name taken from the project's TP_BLOB byte order.
            protocol = protocol.Replace("%ByteOrder%", bOrder.ToString());
            protocol = protocol.Replace("%AddressGranularity%", "ADDRESS_GRANULARITY_BYTE");

            protocol = protocol.Replace("%OptionalCommands%", CreateOptionalCommandList());

            // The non-toggle template has no %EcuState% token, so nothing needs to be removed in
            // that case.
            if (featureToggle.Value)
            {
                protocol = protocol.Replace("%EcuState%", CreateEcuState());
            }
            return protocol;
        }

        /// <summary>
        /// This method creates the optional command section for the protocol layer 
        /// section of A2L.
        /// </summary>
        /// <returns>A2L snippet containing the optional commands</returns>
        public string CreateOptionalCommandList()
        {
            // The fixed command list is copied first. The specific commands then fill its trailing
            // token.
            string optionalCommands = A2L_OPTIONAL_COMMANDS;
            optionalCommands = AppendSpecificOptionalCommands(optionalCommands);
            return optionalCommands;
        }

        private string AppendSpecificOptionalCommands(string a2l)
        {
            // Starts empty, so when no condition holds the token is replaced with an empty string.
            var builder = new System.Text.StringBuilder();

            // Append specific OptionalCommand section if optional command for time correlation properties is in experiment defined
            if (_optionalXcpCommands.TimeCorrelationProperties && _amlVersion >= 259u)
            {
                // The guarding condition requires AML 259 (0x103) or later as well as the time
                // correlation setting.
                builder.Append("OPTIONAL_CMD TIME_CORRELATION_PROPERTIES\r\n");
            }

            // Packed mode commands need AML 0x104 (260) or later and at least one packed mode
            // configuration. Without XcpA2lExportData they are omitted.
            if (_xcpA2lExportData != null && _xcpA2lExportData.XcpDaqPackedModeConfigs.Count > 0 && _amlVersion >= 260u)
            {
                builder.Append("\r\nOPTIONAL_LEVEL1_CMD SET_DAQ_PACKED_MODE\r\n");
                builder.Append("OPTIONAL_LEVEL1_CMD GET_DAQ_PACKED_MODE\r\n");
            }

            // Exactly one token is replaced. Any extra commands land after ALLOC_ODT_ENTRY.
            return a2l.Replace("%SpecificOptionalCommands%", builder.ToString());
        }

        /// <summary>
        /// Creates timestamp supported snippet.
        /// </summary>
        /// <returns>A2L snippet containing the timestamp supported section</returns>
        public string CreateTimestampSupported()
        {
            // Fixed values: 1 tick per timestamp, a DWORD-sized stamp and the UNIT_1US resolution
            // keyword.
            string timestamp = A2L_TIMESTAMP.Replace("%Ticks%", "1");
            timestamp = timestamp.Replace("%Size%", "SIZE_DWORD");
            timestamp = timestamp.Replace("%Unit%", "UNIT_1US");
            return timestamp;
        }

        /// <summary>
        /// Creates stimulation snippet. 
        /// </summary>
        /// <returns>Stimulation snippet for lowlevel ECU communication</returns>
        public string CreateStim()
        {
            // STIM granularity is per byte, and the maximum entry size is the same constant used
            // by the DAQ block.
            string stim = A2L_STIM.Replace("%Granularity%", "GRANULARITY_ODT_ENTRY_SIZE_STIM_BYTE");
            stim = stim.Replace("%Size%", MAX_ODT_ENTRY_SIZE);
            return stim;
        }

        /// <summary>
        /// Creates event list.
        /// </summary>
        /// <param name="ohiRasters">Complete raster list</param>
        /// <returns>Event list snippet</returns>
        public string CreateEvents(RASTERSRASTER[] ohiRasters)
        {
            // A null raster list yields null, which CreateDaq turns into an empty event list.
            if (ohiRasters == null)
            {
                return null;
            }
            // Determine event number
            Dictionary<RASTERSRASTER, Int64> generatedEventNumbers = AutoGenerateEventNumbers(ohiRasters);

            // Create Event list section
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // Event numbers were already computed over all rasters. TDM and reserved rasters
            // skipped below still keep the numbers they claimed, which can leave gaps between
            // exported events.
            foreach (RASTERSRASTER raster in ohiRasters)
            {
                // Rasters without QP_BLOB or ETK_XETK_SPECIFICS received no event number either,
                // so the dictionary lookup further down is only reached for rasters that have one.
                if(raster.QP_BLOB == null || raster.QP_BLOB.ETK_XETK_SPECIFICS == null)
                    continue;
                // TDM rasters are emitted only when GenerateTDMRasters was set. Reserved rasters
                // are always skipped and logged.
                if (IsTDMRaster(raster) && !generateTdmRasters)
                {
                    continue;
                }
                if (IsReservedRaster(raster))
                {
                    continue;
                }

                string ev = A2L_EVENT.Replace("%Name%", raster.RASTER_NAME);
                // Each call reserves a new short name in shortNames, so exporting the same raster
                // twice on one instance gives it a different short name the second time.
                ev = ev.Replace("%ShortName%", GetShortName(raster.RASTER_NAME));
                ev = ev.Replace("%Number%",
                                GetHexString(generatedEventNumbers[raster]));
                ev = ev.Replace("%Type%", GetEventType(raster));
                // Only the first ETK specific is checked for BYPASS. A bypass raster always allows
                // two DAQ lists.
                if (raster.QP_BLOB.ETK_XETK_SPECIFICS[0].BYPASS != null)
                {
                    ev = ev.Replace("%MaxDaqList%", "0x02");
                }
                else
                {
                    // Without XcpA2lExportData the export data's default of one DAQ list is written.
                    string maxDaqList = FunctionLibrary.Converters.ValueToHexString(_xcpA2lExportData?.MaxDaqList ?? 1u);
                    ev = ev.Replace("%MaxDaqList%", maxDaqList);
                }

                // cycle and unit are scaled so that the cycle fits into 255. See GetEventTimeInfo.
                UInt32 cycle, unit;
                GetEventTimeInfo(raster, out cycle, out unit);
                ev = ev.Replace("%TimeCycle%", GetHexString(cycle));
                ev = ev.Replace("%Unit%", GetHexString(unit));
                // Priority is written one lower than RASTER_PRIORITY, so priority 1 becomes 0x0.
                ev = ev.Replace("%Priority%",
                                GetHexString(raster.QP_BLOB.RASTER_PRIORITY - 1u));

                //Add OPTIONAL_DAQ_PACKED_MODE snippet
                ev = ev.Replace("%DaqPackedMode%", GetDaqPackedMode(raster.RASTER_NAME));
                // Rasters are appended in input order, not event-number order.
                builder.Append(ev);
            }
            string eventList = builder.ToString();
            return eventList;
        }

        /// <summary>
        /// Creates DaqPackedMode snippet.
        /// </summary>
        ///  <returns>DaqPackedMode snippet</returns>
        private string GetDaqPackedMode(string rasterName)
        {
            // Stays null when there is no configuration, and Replace with null removes the
            // %DaqPackedMode% token.
            string daqPackedMode = null;
            // The configuration is matched by raster name. Null export data means no packed mode
            // block.
            var data = _xcpA2lExportData?.Find(rasterName);
            if (data != null)
            {
                // Each enum is mapped to one of two keywords. Any value other than Element, First
                // or Mandatory falls to the second keyword.
                daqPackedMode = A2L_DAQ_PACKED_MODE.Replace("%Grouping%", data.Grouping == XcpDaqPackedModeGrouping.Element
                                ? "ELEMENT_GROUPED" : "EVENT_GROUPED");
                daqPackedMode = daqPackedMode.Replace("%Timestamp%", data.TimeStamp == XcpDaqPackedModeTimeStamp.First
                                ? "STS_FIRST" : "STS_LAST");
                daqPackedMode = daqPackedMode.Replace("%Usage%", data.Usage == XcpDaqPackedModeUsage.Mandatory ? "MANDATORY" : "OPTIONAL");
                daqPackedMode = daqPackedMode.Replace("%SampleCount%", data.SampleCount.ToString());
                var builder = new System.Text.StringBuilder();
                // One line per alternative count. For counts 2 and 4 this writes "ALT_SAMPLE_COUNT
                // 2" and "ALT_SAMPLE_COUNT 4".
                foreach (var sampleCount in data.AlternativeSampleCounts)
                {
                    builder.Append(A2L_ALT_SAMPLE_COUNT.Replace("%SampleCount%", sampleCount.ToString()));
                }
                daqPackedMode = daqPackedMode.Replace("%AltSampleCounts%", builder.ToString());
            }

            return daqPackedMode;

        }

        /// <summary>
        /// Auto generation of event number which describes the XCP event number of the event.
        /// </summary>
        /// <param name="rasters">Given and complete raster list.</param>
        /// <returns>The Dictionary contains raster and associated event number.</returns>
        private Dictionary<RASTERSRASTER, Int64> AutoGenerateEventNumbers(RASTERSRASTER[] rasters)
        {
            Dictionary<RASTERSRASTER, Int64> eventNumbers = new Dictionary<RASTERSRASTER, Int64>();

            // An enum value not listed in the switch keeps the automatic numbering.
            bool autoIncrementEventNumber = true;
            switch (_generationMethod)
            {
                case XcpEventGeneration.Automatic:
                    autoIncrementEventNumber = true;
                    break;
                case XcpEventGeneration.Trigger:
                    // Trigger mode numbers automatically only if trace-by-value triggers were
                    // found. Otherwise it falls back to priority numbers.
                    autoIncrementEventNumber = _traceByValueUsed;
                    break;
                case XcpEventGeneration.Priority:
                    autoIncrementEventNumber = false;
                    break;
            }
            // Rasters first claim the numbers their attributes specify. Every raster left without
            // a number then gets the lowest unused number, starting at 0.
            if (autoIncrementEventNumber)
            {
                Dictionary<Int64, RASTERSRASTER> usedEventNumbers = new Dictionary<Int64, RASTERSRASTER>();

                List<RASTERSRASTER> rastersToBeAssigned = new List<RASTERSRASTER>();
                // Rasters are processed in array order, so when two rasters name the same number,
                // the earlier one keeps it and the later one tries its next attribute.
                foreach (RASTERSRASTER raster in rasters)
                {
                    if(raster.QP_BLOB == null || raster.QP_BLOB.ETK_XETK_SPECIFICS == null)
                        continue;
                    bool eventNumberDetermined = false;

                    // Workaround: Signal properties can end up in each ETK_XETK_SPECIFIC
                    // and can lead to different Event Numbers for one raster!
                    foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC etkSpecific in raster.QP_BLOB.ETK_XETK_SPECIFICS)
                    {
                        // Default is that the XCP export must generate a unique event number for each raster
                        // according to the related trace_trigger attribute

                        // The priority of trace triggers is highest
                        if (etkSpecific.TRACE_TRIGGER != -1 && !usedEventNumbers.ContainsKey(etkSpecific.TRACE_TRIGGER))
                        {
                            // Within one ETK specific, a trace trigger wins over a stim event,
                            // which wins over a start-measurement event. Each specific is fully
                            // checked before the next one. The first number not yet used is
                            // claimed, and the loop stops.
                            usedEventNumbers.Add(etkSpecific.TRACE_TRIGGER, raster);
                            eventNumbers.Add(raster, etkSpecific.TRACE_TRIGGER);
                            eventNumberDetermined = true;
                            break;
                        }

                        // -1 marks an unset attribute, so only explicitly assigned event numbers
                        // are claimed.
                        if (etkSpecific.STIM_EVENT != -1 && !usedEventNumbers.ContainsKey(etkSpecific.STIM_EVENT))
                        {
                            usedEventNumbers.Add(etkSpecific.STIM_EVENT, raster);
                            eventNumbers.Add(raster, etkSpecific.STIM_EVENT);
                            eventNumberDetermined = true;
                            break;
                        }

                        if (etkSpecific.START_MEASUREMENT_EVENT != -1 && !usedEventNumbers.ContainsKey(etkSpecific.START_MEASUREMENT_EVENT))
                        {
                            usedEventNumbers.Add(etkSpecific.START_MEASUREMENT_EVENT, raster);
                            eventNumbers.Add(raster, etkSpecific.START_MEASUREMENT_EVENT);
                            eventNumberDetermined = true;
                            break;
                        }
                    }

                    // A raster whose numbers are all unset or already taken waits for a free
                    // number.
                    if (!eventNumberDetermined)
                    {
                        AddRasterSortedByPrioDescending(raster, rastersToBeAssigned);
                    }
                }

                // Now assign event numbers to remaining rasters that do not contain important trace_trigger usages
                // The rasters will be assigned according to their priority (higher prio has higher event number)
                while (rastersToBeAssigned.Count > 0)
                {
                    // The list is kept in descending priority, so the highest-priority waiting
                    // raster takes the smallest free number. For example, if 0 and 1 are claimed,
                    // rasters with priorities 5 and 3 get 2 and 3.
                    var rasterResult = rastersToBeAssigned[0];
                    rastersToBeAssigned.RemoveAt(0);
                    Int64 eventNr = 0;

                    // Linear search from 0 for the first number not yet in use.
                    while (usedEventNumbers.ContainsKey(eventNr))
                    {
                        eventNr++;
                    }

                    usedEventNumbers.Add(eventNr, rasterResult);
                    eventNumbers.Add(rasterResult, eventNr);
                }
            }
            else
            // Use the raster priority -1 as event number
            {
                foreach (RASTERSRASTER raster in rasters)
                {
                    if(raster.QP_BLOB == null || raster.QP_BLOB.ETK_XETK_SPECIFICS == null)
                        continue;
                    // Each raster's number is its priority minus one. Unlike the automatic path,
                    // numbers are not checked for uniqueness.
                    eventNumbers.Add(raster, raster.QP_BLOB.RASTER_PRIORITY - 1u);
                }
            }

            return eventNumbers;
        }

        /// <summary>
        /// Add raster sorted by raster priority.
        /// </summary>
        /// <param name="raster">the raster</param>
        /// <param name="rastersToBeAssigned">list of rasters</param>
        private void AddRasterSortedByPrioDescending(RASTERSRASTER raster, List<RASTERSRASTER> rastersToBeAssigned)
        {
            // The insert goes before the first entry with lower priority, so equal priorities stay
            // in arrival order. For example, inserting priority 4 into [5, 3] gives [5, 4, 3].
            for (int counter = 0; counter < rastersToBeAssigned.Count; counter++)
            {
                RASTERSRASTER resultRaster = rastersToBeAssigned[counter];

                // Strict comparison: a raster never moves ahead of an equal-priority raster.
                if (raster.QP_BLOB.RASTER_PRIORITY > resultRaster.QP_BLOB.RASTER_PRIORITY)
                {
                    rastersToBeAssigned.Insert(counter, raster);
                    return;
                }
            }

            rastersToBeAssigned.Add(raster);
        }


        /// <summary>
        /// Determines wether the given raster is an TDM raster or not.
        /// </summary>
        /// <param name="raster">Raster to be verified</param>
        /// <returns>true if the given raster is TDM raster.
        ///          false otherwise</returns>
        private bool IsTDMRaster(RASTERSRASTER raster)
        {
            // Only the first ETK specific is examined to classify the raster.
            RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB qpDistabEntry = raster.QP_BLOB.ETK_XETK_SPECIFICS[0].QP_DISTAB;
            RASTERSRASTERQP_BLOBETK_XETK_SPECIFICECU_PROPERTY ecuProperty = raster.QP_BLOB.ETK_XETK_SPECIFICS[0].ECU_PROPERTY;
            Int64 traceTrigger = raster.QP_BLOB.ETK_XETK_SPECIFICS[0].TRACE_TRIGGER;

            // An ECU property or a set trace trigger means the raster is not a TDM raster,
            // regardless of its distab entry.
            if (ecuProperty != null)
            {
                return false;
            }

            if (traceTrigger != -1)
            {
                return false;
            }

            // A missing distab entry counts as TDM.
            if (qpDistabEntry == null)
            {
                return true;
            }

            // A distab entry is TDM only when LENGTH, OUTPUT_ADDRESS and OUTPUT_LENGTH are all
            // zero. Any nonzero value makes it a regular raster.
            if (!(qpDistabEntry.LENGTH == 0 &&
                qpDistabEntry.OUTPUT_ADDRESS == 0 &&
                qpDistabEntry.OUTPUT_LENGTH == 0))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines wether the given raster is an reserved raster or not.
        /// </summary>
        /// <param name="raster">Raster to be verified</param>
        /// <returns>true if the given raster is reserved raster.
        ///          false otherwise</returns>
        private bool IsReservedRaster(RASTERSRASTER raster)
        {
            // All ETK specifics are scanned. Either reserved-raster marker on any of them excludes
            // the raster.
            foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC etkSpecific in raster.QP_BLOB.ETK_XETK_SPECIFICS)
            {
                if(etkSpecific.RESERVED_RASTER_DISTAB_IGNORE_XETK != null || etkSpecific.RESERVED_RASTER_DISTAB_SETUP_XETK != null)
                {
                    // A warning with the raster name is logged on every check, so each exported
                    // raster list logs each reserved raster once.
                    ServiceProxy.Logging.AddResourceEntry("Text.XCP.Export.ReservedRasterIgnored", LoggingLevel.Warning,  raster.RASTER_NAME);
                    return true;
                }               
            }

            return false;
        }

        /// <summary>
        /// Calculates event time and unit.
        /// </summary>
        /// <param name="raster">Raster with given event time.</param>
        /// <param name="cycle">Calculated event cycle</param>
        /// <param name="unit">Calculated event unit</param>
        private void GetEventTimeInfo(RASTERSRASTER raster, out UInt32 cycle, out UInt32 unit)
        {
            // The starting unit is 3. Each division by 10 below raises the unit by one, so cycle
            // times ten to the power of (unit - 3) approximates RASTER_MIN_TIME.
            UInt32 minTime = raster.QP_BLOB.RASTER_MIN_TIME;
            unit = 3u;
            cycle = minTime;

            bool roundingOccured = false;
            // The loop runs until the cycle fits into 255.
            while (cycle > 255u)
            {
                bool increaseValue = false;
                if (cycle % 10 != 0)
                {
                    roundingOccured = true;
                    increaseValue = true;
                }
                // A division with a remainder is rounded up, so the stored time is never shorter.
                // For example, 1234 becomes 124 with unit 4 and a truncation warning, while 25600
                // becomes 2560, then 256, then 26 with unit 6.
                cycle = (cycle / 10) + (uint)(increaseValue ? 1 : 0);
                unit++;
                // Past unit 9 the method logs a warning and returns at once, leaving the last
                // computed cycle and unit. No truncation warning is logged on this path.
                if (unit > 9u)
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.XCP.Export.RasterMinTimeTooLarge", LoggingLevel.Warning,  minTime, raster.RASTER_NAME);
                    return;
                }
            }

            // The truncation warning is logged once, even if several steps were rounded.
            if (roundingOccured)
            {
                ServiceProxy.Logging.AddResourceEntry("Text.XCP.Export.RasterMinTimeTruncated", LoggingLevel.Warning,  minTime, raster.RASTER_NAME);
            }
        }

        /// <summary>
        /// Determines A2L event type of given raster.
        /// </summary>
        /// <param name="raster">Raster.</param>
        /// <returns>A2L event type of given raster.</returns>
        private string GetEventType(RASTERSRASTER raster)
        {
            // Specifics are checked in order, and the first one with either marker decides. A
            // STIM_EVENT in an earlier specific therefore wins over a BYPASS in a later one.
            foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC etkSpecific in raster.QP_BLOB.ETK_XETK_SPECIFICS)
            {
                if (etkSpecific.BYPASS != null)
                {
                    return "DAQ_STIM";
                }
                if (etkSpecific.STIM_EVENT != -1)
                {
                    return "STIM";
                }
            }
            return "DAQ";
        }

        /// <summary>
        /// Creates DAQ snippet with given list of rasters.
        /// </summary>
        /// <param name="ohiRasters">Rasters with corresponding parameters</param>
        /// <returns>DAQ snippet without any event</returns>
        public string CreateDaq(RASTERSRASTER[] ohiRasters)
        {
            // All DAQ header values are fixed. Only the STIM, timestamp and event blocks are
            // produced by other methods.
            string daq = A2L_DAQ.Replace("%ConfigType%", "DYNAMIC");
            daq = daq.Replace("%MaxDaq%", "64");
            daq = daq.Replace("%MaxEventChannel%", "64");
            daq = daq.Replace("%MinDaq%", "0");
            daq = daq.Replace("%OptimisationType%", "OPTIMISATION_TYPE_ODT_TYPE_ALIGNMENT");
            daq = daq.Replace("%AddressExtension%", "ADDRESS_EXTENSION_FREE");
            daq = daq.Replace("%IdentificationField%", "IDENTIFICATION_FIELD_TYPE_RELATIVE_WORD_ALIGNED");
            daq = daq.Replace("%Granularity%", "GRANULARITY_ODT_ENTRY_SIZE_DAQ_BYTE");
            daq = daq.Replace("%MaxOdtEntrySize%", MAX_ODT_ENTRY_SIZE);
            daq = daq.Replace("%OverloadIndication%", "OVERLOAD_INDICATION_EVENT");
            // STIM and timestamp blocks are always present, even when there are no rasters.
            daq = daq.Replace("%Stim%", CreateStim());
            daq = daq.Replace("%TimeStamp%", CreateTimestampSupported());
            // Building the events also assigns event numbers and short names and logs raster
            // warnings.
            daq = daq.Replace("%Events%", CreateEvents(ohiRasters));
            return daq;
        }

        /// <summary>
        /// Gets hex representation from an int 32.
        /// </summary>
        /// <param name="number">Number to be converted to hex</param>
        /// <returns>int 32 represented as string containing hex
        ///          value with current used culture</returns>
        private string GetHexString<T>(T number)
        {
            // Uppercase hex with a 0x prefix and no padding: 255 gives "0xFF" and 0 gives "0x0".
            return string.Format("0x{0:X}", number);
        }
        #endregion
        #region private methods


        /// <summary>
        /// Gets short name for A2L_EVENT section.
        /// After 'MAX_SHORT_NAME_LENGTH' letters the name will be shortened and
        /// shortname-rule must be fulfilled.
        /// </summary>
        /// <param name="name">name with higher length
        /// than 'MAX_SHORT_NAME_LENGTH' letters</param>
        /// <returns>incremental short name of above name</returns>
        private string GetShortName(String name)
        {            
            string result;
            // Names up to nine characters are kept whole. Longer names are cut to their first nine
            // characters.
            if (name.Length <= MAX_SHORT_NAME_LENGTH)
            {
                result = name;                
            }
            else
            {
                result = name.Substring(0, MAX_SHORT_NAME_LENGTH);
            }

            // The first use of a name reserves it in shortNames for later calls.
            if (!shortNames.Contains(result))
            {
                shortNames.Add(result);                
                return result;
            }
            else
            {
                // The counter's digits overwrite the end of the previous candidate, and the result
                // is always reused. For example, "MeasureRa" becomes "MeasureR1", then
                // "MeasureR2". At counter 10, "MeasureR9" becomes "Measure10".
                int counter = 1;
                do {
                    string counterString = counter.ToString();
                    System.Text.StringBuilder builder = new System.Text.StringBuilder();
                    // The candidate keeps its length, so a shortened name stays within
                    // MAX_SHORT_NAME_LENGTH.
                    builder.Append(result.Substring(0, result.Length - counterString.Length));
                    builder.Append(counterString);
                    result = builder.ToString();
                    counter++;
                } while (shortNames.Contains(result));
                shortNames.Add(result);
                return result;
            }
        }
        #endregion
    }
}
