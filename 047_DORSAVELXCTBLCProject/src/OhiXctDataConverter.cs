using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// converter class to convert from Ohi XML data (generated from schema) to XCT specific data objects 
    /// (and in the other direction as well) 
    /// </summary>
    public static class OhiXctDataConverter
    {
        /// <summary>
        /// The %Key% style placeholders are meant to be replaced by text substitution. Only the
        /// trigger base template uses a string.Format placeholder.
        /// </summary>
        private const string A2L_CONFIG_ITEM = "CONFIG \"%Key%\" \"%Value%\"\r\n";
        private const string A2L_MEMORY_SEGMENT = "/begin MEMORY_SEGMENT\r\n" +
                "%Name% \"%Description%\" %Type% %Location% %Address%  %Length%  -1 -1 -1 -1 -1\r\n\r\n" +
                "/begin IF_DATA ETK_XETK\r\n" +
                "%AddressMapping%" +
                "/begin ETK_XETK_ACCESS\r\n" +
                "%Access%\r\n" +
                "PHYSICAL_ADDRESS %Physical%\r\n" +
                "/end ETK_XETK_ACCESS\r\n" +
                "/end IF_DATA\r\n" +
                "/end MEMORY_SEGMENT\r\n";

        private const string A2L_ADDRESS_MAPPING = "/begin ADDRESS_MAPPING\r\n" +
                                "%A2LAddress%\r\n" +
                                "%DeviceAddress%\r\n" +
                                "%Length%\r\n" +
                                "/end ADDRESS_MAPPING\r\n";

        private const string A2L_DEVICE_LIST = "/begin ETK_XETK_LIST\r\n\r\n" +
            "%Device%\r\n\r\n" +
            "/begin RASTER_CHECK\r\n" +
            "OFFLINE_DEVICE 1\r\n" +
            "ONLINE_RESPECT_OFFLINE_LIMIT\r\n" +
            "/end RASTER_CHECK\r\n\r\n" +
            "/end ETK_XETK_LIST\r\n";
        private const string A2L_TRIGGER_SEG_BASE = "/begin TRIGGER_SEGMENT_BASE\r\n" +
            "0x{0:X}\r\n" +
            "/end TRIGGER_SEGMENT_BASE\r\n";

        private const string A2L_XETK_DEVICE = "/begin XETK\r\n" +
            "%ID%\r\n" +
            "%CFG%\r\n" +
            "/end XETK\r\n";
        private const string A2L_FETK_DEVICE = "/begin FETK\r\n" +
            "%ID%\r\n" +
            "%CFG%\r\n" +
            "/end FETK\r\n";

        private const string HEADER_TEMPLATE = "<ETKTPBlob>%1</ETKTPBlob>";
        private const string BLOB_ID = "UNIQUE_DATA_ID";
        private const string PATH_TO_BLOB_ID = "//ETK_XETK_DATA/UNIQUE_DATA_ID";
        private const string TRIGG_SEG_ADD = "TriggerSegmentAddress";

        /// <summary>
        /// Any location other than INTERN or EXTERN returns null.
        /// </summary>
        private static string GetLocationString(MemorySegmentLocation location)
        {
            switch (location)
            {
                case MemorySegmentLocation.Intern:
                    return "INTERN";
                case MemorySegmentLocation.Extern:
                    return "EXTERN";
            }

            return null;
        }

        private static void GenerateDynamicParameters(ETK_XETK_DATA data)
        {
            // The dynamic parameters are always replaced with new ones that use a zero timeout and
            // an empty raster limit.
            data.DynamicParameters = new DynamicParameters();
            data.DynamicParameters.FlashTimeout = 0;
            data.DynamicParameters.RasterLimit = "";
        }

        /// <summary>
        /// Convertes a MemorySegmentLocation from XCT data base
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public static MemorySegmentLocation Ohi2XctLocation(locationType location)
        {
            switch (location)
            {
                case locationType.INTERN:
                    return MemorySegmentLocation.Intern;
                // Every location value that is not INTERN, including unknown ones, maps to EXTERN.
                default:
                case locationType.EXTERN:
                    return MemorySegmentLocation.Extern;
            }
        }

        /// <summary>
        /// Convertes the MemoryType (prgType, memoryType) from and to XCT specific type
        /// </summary>
        /// <param name="type">prgType</param>
        /// <param name="memType">memoryType</param>
        /// <returns>XCT MemorySegmentType</returns>
        public static MemorySegmentType Ohi2XctType(prgType type, memoryType memType)
        {
            // NOT_IN_ECU is checked first, so it always gives a shared code block whatever the
            // program type is. Xct2OhiType turns that back into CODE.
            if (memType == memoryType.NOT_IN_ECU)
            {
                return MemorySegmentType.CODE_BLOCK_SHARED;
            }
            switch (type)
            {
                case prgType.CODE:
                    return MemorySegmentType.CODE_BLOCK;
                case prgType.LIMITED_EMU_RAM:
                    return MemorySegmentType.CODE_BLOCK_EMULATION;
                case prgType.CALIBRATION_VARIABLES:
                    return MemorySegmentType.CALIBRATION_RAM;
                case prgType.VARIABLES:
                    return MemorySegmentType.Var;
                case prgType.OFFLINE_DATA:
                    // Only the ROM memory type gives the internal calibration ROM. Every
                    // other memory type gives the external one.
                    return memType == memoryType.ROM ? MemorySegmentType.CALIBRATION_ROM : MemorySegmentType.CALIBRATION_ROM_EXTERNAL;
                case prgType.RESERVED:
                    return MemorySegmentType.Reserved;
                case prgType.DATA:
                    switch (memType)
                    {
                        // Data in any memory type other than external RAM is treated as internal,
                        // which gives MEMORY_SEGMENT_2.
                        default:
                        case memoryType.ROM:
                            return MemorySegmentType.MEMORY_SEGMENT_2;
                        case memoryType.RAM:
                            return MemorySegmentType.MEMORY_SEGMENT_3;
                    }
                case prgType.USER_DEFINED_MEMORY:
                    return MemorySegmentType.LOADER_NEWCODE;
                case prgType.EXCLUDE_FROM_FLASH:
                    return MemorySegmentType.LOADER_BOOT_ROM;
                default:
                    // Unknown program types fall back to RESERVED, so the round trip through
                    // Xct2OhiType loses them.
                    return MemorySegmentType.Reserved;
            }
        }

        /// <summary>
        /// Converts the Autostart behavior types
        /// </summary>
        /// <param name="behavior">autostartBehavior</param>
        /// <returns>EAutostartBehavior</returns>
        public static EAutostartBehavior Ohi2XctAutostartBehavior(autostartBehavior behavior)
        {
            switch (behavior)
            {
                case autostartBehavior.LAST_ACTIVE_PAGE:
                    return EAutostartBehavior.HALT;
                case autostartBehavior.ALWAYS_WP:
                    return EAutostartBehavior.RESET_AND_RUN;
                case autostartBehavior.ALWAYS_RP:
                    return EAutostartBehavior.RUN;
                default:
                    // Unknown values are logged only at Info level and are replaced with HALT.
                    ServiceProxy.Logging.AddEntry(
                        "The passed autostart behavior is unknown!",
                        LoggingLevel.Info);
                    return EAutostartBehavior.HALT;
            }
        }

        /// <summary>
        /// Converts calibration handle usage
        /// </summary>
        /// <param name="usage">CALIBRATION_HANDLEUSAGE</param>
        /// <returns>CalibrationHandleUsage</returns>
        public static CalibrationHandleUsage Ohi2XctCalibrationHandleUsage(CALIBRATION_HANDLEUSAGE usage)
        {
            switch (usage)
            {
                case CALIBRATION_HANDLEUSAGE.FIXED:
                    return CalibrationHandleUsage.ABSOLUTE_REFERENCE;

                case CALIBRATION_HANDLEUSAGE.DYNAMIC:
                    return CalibrationHandleUsage.FOR_BANKING;

                case CALIBRATION_HANDLEUSAGE.NOT_USED:
                    return CalibrationHandleUsage.TRADITIONAL;

                default:
                    // Unknown values are logged at Info level and fall back to ABSOLUTE_REFERENCE.
                    ServiceProxy.Logging.AddEntry(
                        "The passed calibration handle usage is unknown!",
                        LoggingLevel.Info);
                    return CalibrationHandleUsage.ABSOLUTE_REFERENCE;
            }
        }

        /// <summary>
        /// Converts XCT MemorySegmentType to Ohi base prgType
        /// </summary>
        /// <param name="type">MemorySegmentType</param>
        /// <returns>the Ohi base prgType equivalent</returns>
        public static prgType Xct2OhiType(MemorySegmentType type)
        {
            switch (type)
            {
                case MemorySegmentType.CODE_BLOCK:
                    return prgType.CODE;
                case MemorySegmentType.CODE_BLOCK_EMULATION:
                    return prgType.LIMITED_EMU_RAM;
                case MemorySegmentType.CALIBRATION_RAM:
                    return prgType.CALIBRATION_VARIABLES;
                case MemorySegmentType.Var:
                    return prgType.VARIABLES;
                case MemorySegmentType.CALIBRATION_ROM:
                case MemorySegmentType.CALIBRATION_ROM_EXTERNAL:
                    return prgType.OFFLINE_DATA;
                case MemorySegmentType.MEMORY_SEGMENT_2:
                case MemorySegmentType.MEMORY_SEGMENT_3:
                    return prgType.DATA;
                case MemorySegmentType.LOADER_NEWCODE:
                    return prgType.USER_DEFINED_MEMORY;
                case MemorySegmentType.LOADER_BOOT_ROM:
                    return prgType.EXCLUDE_FROM_FLASH;
                // Shared code blocks are written as CODE. The segment is still recognised as
                // shared when read back, because Xct2OhiMemType gives NOT_IN_ECU.
                case MemorySegmentType.CODE_BLOCK_SHARED:
                    return prgType.CODE;
                // All reserved variants are written as RESERVED. Which variant it was is carried
                // by the write-at-data-update attribute instead.
                default:
                    return prgType.RESERVED;
            }
        }

        /// <summary>
        /// Converts XCT MemorySegmentType to Ohi base memoryType
        /// </summary>
        /// <param name="type">MemorySegmentType</param>
        /// <returns>the Ohi base memoryType</returns>
        public static memoryType Xct2OhiMemType(MemorySegmentType type)
        {
            switch (type)
            {
                // Calibration RAM is written as FLASH. On reading back, Ohi2XctType decides
                // from the program type, so the memory type makes no difference there.
                case MemorySegmentType.CALIBRATION_RAM:
                case MemorySegmentType.CALIBRATION_ROM_EXTERNAL:
                case MemorySegmentType.LOADER_BOOT_ROM:
                    return memoryType.FLASH;
                case MemorySegmentType.MEMORY_SEGMENT_3:
                case MemorySegmentType.Var:
                    return memoryType.RAM;
                case MemorySegmentType.CODE_BLOCK_SHARED:
                    return memoryType.NOT_IN_ECU;
                case MemorySegmentType.MEMORY_SEGMENT_2:
                // Every type not listed above is written as ROM, which keeps calibration ROM
                // internal when it is read back.
                default:
                    return memoryType.ROM;
            }
        }

        /// <summary>
        /// converts MemorySegmentLocation to Ohi base locationType
        /// </summary>
        /// <param name="location">MemorySegmentLocation</param>
        /// <returns>Ohi base locationType</returns>
        public static locationType Xct2OhiLocation(MemorySegmentLocation location)
        {
            switch (location)
            {
                case MemorySegmentLocation.Intern:
                    return locationType.INTERN;
                default:
                case MemorySegmentLocation.Extern:
                    return locationType.EXTERN;
            }
        }

        /// <summary>
        /// converts EAutostartBehaviour to Ohi base autostartBehaviour
        /// </summary>
        /// <param name="behavior">EAutostartBehaviour</param>
        /// <returns>autostartBehaviour</returns>
        public static autostartBehavior Xct2OhiAutostartBehavior(EAutostartBehavior behavior)
        {
            switch (behavior)
            {
                case EAutostartBehavior.HALT:
                    return autostartBehavior.LAST_ACTIVE_PAGE;
                case EAutostartBehavior.RESET_AND_RUN:
                    return autostartBehavior.ALWAYS_WP;
                case EAutostartBehavior.RUN:
                    return autostartBehavior.ALWAYS_RP;
                default:
                    ServiceProxy.Logging.AddEntry(
                        "The passed autostart behavior is unknown!",
                        LoggingLevel.Info);
                    return autostartBehavior.LAST_ACTIVE_PAGE;
            }
        }

        /// <summary>
        /// converts CalibrationHandleUsage to Ohi base CALIBRATION_HANDLEUSAGE
        /// </summary>
        /// <param name="usage">CalibrationHandleUsage</param>
        /// <returns>CALIBRATION_HANDLEUSAGE</returns>
        public static CALIBRATION_HANDLEUSAGE Xct2OhiCalibrationUsage(CalibrationHandleUsage usage)
        {
            switch (usage)
            {
                case CalibrationHandleUsage.ABSOLUTE_REFERENCE:
                    return CALIBRATION_HANDLEUSAGE.FIXED;
                case CalibrationHandleUsage.FOR_BANKING:
                    return CALIBRATION_HANDLEUSAGE.DYNAMIC;
                case CalibrationHandleUsage.TRADITIONAL:
                    return CALIBRATION_HANDLEUSAGE.NOT_USED;
                default:
                    ServiceProxy.Logging.AddEntry(
                        "The passed calibration handle usage is unknown!",
                        LoggingLevel.Info);
                    return CALIBRATION_HANDLEUSAGE.FIXED;
            }
        }


        /// <summary>
        /// converts a XCT base memory segment data to a Ohi ohiSegment data and backwards
        /// </summary>
        /// <param name="ohiSegment">Ohi base segment</param>
        /// <param name="xctSegment">XCT ProjectMemorySegment</param>
        public static void SetCommonMemorySegmentData(MEMORY_SEGMENT ohiSegment, ProjectMemorySegment xctSegment)
        {
            // Despite the name, this method copies data only from the XML segment into the model
            // segment.
            xctSegment.Name = ohiSegment.NAME;
            xctSegment.Location = Ohi2XctLocation(ohiSegment.ATTRIBUTE);
            // The address and size go through the internal setters, probably so that loading is
            // not reported as a user change.
            xctSegment.SetVirtualInternal(ohiSegment.ADDRESS);
            xctSegment.SetSizeInternal(ohiSegment.SIZE);
            // The end address is inclusive. For example, address 0x1000 with size 0x100 gives an
            // end of 0x10FF, and size 0 gives an end one below the start.
            xctSegment.SetEndInternal(xctSegment.VirtualAddress + xctSegment.Size - 1);
            // The type is worked out from both the program type and the memory type, because
            // neither one on its own tells the segment type.
            xctSegment.Type = Ohi2XctType(ohiSegment.PRG_TYPE, ohiSegment.MEMORY_TYPE);
            xctSegment.Description = ohiSegment.LONG_ID;
        }

        /// <summary>
        /// converts XCT base memory segment data to Ohi XTC segment data
        /// </summary>
        /// <param name="ohiSegment">XCT ProjectMemorySegment</param>
        /// <param name="xctSegment">Ohi base segment</param>
        public static void GetCommonMemorySegmentData(MEMORY_SEGMENT ohiSegment, ProjectMemorySegment xctSegment)
        {
            // A null name is written as an empty string, but a null description is passed through
            // unchanged.
            ohiSegment.NAME = (xctSegment.Name != null)?xctSegment.Name:"";
            ohiSegment.PRG_TYPE = Xct2OhiType(xctSegment.Type);
            ohiSegment.MEMORY_TYPE = Xct2OhiMemType(xctSegment.Type);
            ohiSegment.ATTRIBUTE = Xct2OhiLocation(xctSegment.Location);
            ohiSegment.ADDRESS = xctSegment.VirtualAddress;
            ohiSegment.SIZE = xctSegment.Size;
            ohiSegment.LONG_ID = xctSegment.Description;

            // This has to follow the type conversion, because it sets the reserved variant that
            // PRG_TYPE reduces to plain RESERVED.
            AddWriteAtDataUpdate(xctSegment, ohiSegment);
        }

        /// <summary>
        /// converts a Ohi XCTaccess type into a XCT specific memory segment access type and backwards
        /// </summary>
        /// <param name="ohiAccess">xetkAccessType</param>
        /// <returns>MemorySegmentAccess</returns>
        public static MemorySegmentAccess Ohi2XctMemorySegmentAccess(xetkAccessType ohiAccess)
        {
            switch (ohiAccess)
            {
                // Every access value that is not SERIAL_INTERFACE, including unknown ones, is treated as
                // READ_WRITE.
                default:
                case xetkAccessType.ETK_XETK_EMULATION_MEMORY:
                    return MemorySegmentAccess.READ_WRITE;
                case xetkAccessType.SERIAL_INTERFACE:
                    return MemorySegmentAccess.Read;
            }
        }

        /// <summary>
        /// Writes a single trace Window to the given Ohi xml segment data
        /// </summary>
        /// <param name="xctSegment">The XCT Config segment containing the TraceWindows</param>
        /// <param name="ohiSegment">The Ohi base segment to add the TraceWindows to</param>
        private static void AddTraceWindowsToOhiSegment(ConfigMemorySegment xctSegment, MEMORY_SEGMENT ohiSegment)
        {
            int traceWindowCount = xctSegment.TraceWindows.Count;

            // write only data if needed ...
            if (traceWindowCount > 0)
            {
                // The IF_DATA block may already exist from the write-at-data-update step, so it is
                // reused and not replaced.
                if (ohiSegment.IF_DATA_ETK_XETK == null)
                {
                    ohiSegment.IF_DATA_ETK_XETK = new IF_DATA_ETK_XETK();
                }
                // Any trace windows already in the segment are replaced by the full current list.
                // With no windows, the old ones are left untouched.
                ohiSegment.IF_DATA_ETK_XETK.TRACE_WINDOW =
                    new TRACE_WINDOW[traceWindowCount];

                for (int i = 0; i < traceWindowCount; i++)
                {
                    ITraceWindow traceWindow = xctSegment.TraceWindows[i];
                    TRACE_WINDOW ohiTraceWindow = new TRACE_WINDOW();
                    traceWindow.ExtractData(ohiTraceWindow);
                    ohiSegment.IF_DATA_ETK_XETK.TRACE_WINDOW[i] = ohiTraceWindow;
                }
            }
        }

        /// <summary>
        /// Adds the Write At Data Update attribute to the ETK_XETK data
        /// </summary>
        /// <param name="xctSegment">The project memory segment (that contains the needed information)</param>
        /// <param name="ohiSegment">The Ohi XML MEMORY_SEGMENT to add the attribute to</param>
        private static void AddWriteAtDataUpdate(ProjectMemorySegment xctSegment, MEMORY_SEGMENT ohiSegment)
        {
            // Only the reserved variants are handled here. Plain RESERVED gets no attribute.
            if (xctSegment.IsReserved && (xctSegment.Type != MemorySegmentType.Reserved))
            {
                if (ohiSegment.IF_DATA_ETK_XETK == null)
                {
                    ohiSegment.IF_DATA_ETK_XETK = new IF_DATA_ETK_XETK();
                }
                // A reserved variant not listed here still gets the Specified flag set, and the
                // attribute keeps its default value.
                switch (xctSegment.Type)
                {
                    case MemorySegmentType.RESERVED_MERGED:
                        ohiSegment.IF_DATA_ETK_XETK.WRITE_AT_DATA_UPDATE =
                            IF_DATA_ETK_XETKWRITE_AT_DATA_UPDATE.USE_FILE;
                        break;
                    case MemorySegmentType.RESERVED_NN_0_FF:
                        ohiSegment.IF_DATA_ETK_XETK.WRITE_AT_DATA_UPDATE =
                            IF_DATA_ETK_XETKWRITE_AT_DATA_UPDATE.USE_ECU_FLASH;
                        break;
                    case MemorySegmentType.RESERVED_NN_FF_0:
                        ohiSegment.IF_DATA_ETK_XETK.WRITE_AT_DATA_UPDATE =
                            IF_DATA_ETK_XETKWRITE_AT_DATA_UPDATE.ERASE;
                        break;
                }
                // The Specified flag is required, or the XML serializer leaves out the value-type
                // attribute.
                ohiSegment.IF_DATA_ETK_XETK.WRITE_AT_DATA_UPDATESpecified = true;
            }
        }
    }
}
