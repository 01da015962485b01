/*
 * Builds the text of an A2L file by filling %...% placeholder tokens in fixed string templates
 * with values from ETK/XETK data and from the export settings. CreateA2LData is the entry point.
 * It starts from either a prepared external A2L file or the built-in full template, then fills in
 * comments, AML definitions, calibration methods, memory segments and IF_DATA blocks in turn. The
 * ETK/XETK, XCP and synchronized DMA/STIM sections come from three helper generators held in
 * fields, and each is switched on by a flag copied from the settings in the constructor. AML
 * blocks are read from template files in the application's AML template directory, and a
 * placeholder comment is written when a file is missing. CreateMonitorVariableA2LData separately
 * builds MEASUREMENT, GROUP and COMPU_METHOD blocks for monitoring variables.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;

using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Generates the A2L file for the ETK data 
    /// </summary>
    public class A2LInfoGenerator
    {
        #region Constants

        /// <summary>
        /// Template for one fixed-size handle: the handle number, original address and size each
        /// sit on their own line. %FlashAddress% has no line break after it, so
        /// CreateCalibrationHandles either fills it with an address plus CRLF or removes it, and in
        /// both cases /end lands on a fresh line.
        /// </summary>
        private const string A2L_CALIBRATION_HANDLE = "/begin CALIBRATION_HANDLE\r\n" +
                                                      "%Handle%\r\n" +
                                                      "%OriginalAddress%\r\n" +
                                                      "%Size%\r\n" +
                                                      "%FlashAddress%" +
                                                      "/end CALIBRATION_HANDLE\r\n";

        /// <summary>
        /// Template for the single reconfigurable handle: handle bounds, page size bounds, then a
        /// range count line followed by %Ranges%, which must supply its own address and size lines,
        /// each ending in CRLF.
        /// </summary>
        private const string A2L_RECONFIG_HANDLE = "/begin CALIBRATION_HANDLE\r\n" +
                                                  "%HandleMin%\r\n" +
                                                  "%HandleMax%\r\n" +
                                                  "%SizeMin%\r\n" +
                                                  "%SizeMax%\r\n" +
                                                  "%RangeCount%\r\n" +
                                                  "%Ranges%" +
                                                  "/end CALIBRATION_HANDLE\r\n";

        /// <summary>
        /// Template for a cluster overlay handle. In the output the emulation ranges come before
        /// the target ranges, whatever order the Replace calls run in, because each token is
        /// distinct and keeps its place in this string.
        /// </summary>
        private const string A2L_FLASH_SPECIFIC_CLUSTER_HANDLE = "/begin CALIBRATION_HANDLE\r\n" +
                                                                "%OverlayType%\r\n" +
                                                                "%HandleStartIndex%\r\n" +
                                                                "%HandleCount%\r\n" +
                                                                "%HandleGroupSize%\r\n" +
                                                                "%HandlePageSize%\r\n" +
                                                                "%HandlePageSpacing%\r\n" +
                                                                "%EmuRangeCount%\r\n" +
                                                                "%EmuRanges%" +
                                                                "%TargetRangeCount%\r\n" +
                                                                "%TargetRanges%" +
                                                                "/end CALIBRATION_HANDLE\r\n";

        /// <summary>
        /// Template for a global overlay handle. It takes a minimum and maximum page size where the
        /// cluster template has group size, page size and page spacing; the range sections work the
        /// same way.
        /// </summary>
        private const string A2L_FLASH_SPECIFIC_GLOBAL_HANDLE = "/begin CALIBRATION_HANDLE\r\n" +
                                                               "%OverlayType%\r\n" +
                                                               "%HandleStartIndex%\r\n" +
                                                               "%HandleCount%\r\n" +
                                                               "%SizeMin%\r\n" +
                                                               "%SizeMax%\r\n" +
                                                               "%EmuRangeCount%\r\n" +
                                                               "%EmuRanges%" +
                                                               "%TargetRangeCount%\r\n" +
                                                               "%TargetRanges%" +
                                                               "/end CALIBRATION_HANDLE\r\n";

        /// <summary>
        /// Outer block shared by every calibration method kind. The name is written in quotes, and
        /// a blank line separates the version from the handle blocks; the ECU-buffered method
        /// leaves the handle slot empty.
        /// </summary>
        private const string A2L_CALIBRATION_METHOD = "/begin CALIBRATION_METHOD\r\n" +
                                                      "\"%Name%\"\r\n" +
                                                      "%Version%\r\n" +
                                                      "\r\n%CalibrationHandles%" +
                                                      "/end CALIBRATION_METHOD\r\n";

        /// <summary>
        /// The five method names below are written into %Name%; which of them appear depends on
        /// which parts of _ohiData are non-null in CreateA2LData.
        /// </summary>
        private const string A2L_CALIBRATION_METHOD_NAME_FIXED = "FixedSizeMoveableEmuRAM";

        private const string A2L_CALIBRATION_METHOD_NAME_FIXED_NON_MOVEABLE = "FixedSizeNonMoveableEmuRAM";

        private const string A2L_CALIBRATION_METHOD_NAME_RECONFIGURABLE = "ReconfigurableSizeMoveableEmuRAM";

        private const string A2L_CALIBRATION_METHOD_NAME_FLASHRANGESPECIFIC = "FlashRangeSpecificEmuRAM";

        private const string A2L_CALIBRATION_METHOD_NAME_ECU_BUFFERED = "EcuBufferedCalibration";

        /// <summary>
        /// Written as the version of every calibration method block, whichever kind it is.
        /// </summary>
        private const string A2L_CALIBRATION_METHOD_VERSION = "1";

        private const string A2L_COMMENT = "/* {0} */\r\n";

        /// <summary>
        /// Full skeleton used when no source A2L file exists. Only the %...% tokens change; every
        /// other line, including the HEADER and MOD_PAR values, is written exactly as it stands
        /// here.
        /// </summary>
        private const string A2L_COMPLETE_CONTENTS = "%SpecificComments%\r\n" +
                                                     "ASAP2_VERSION 1 70\r\n\r\n" +
                                                     "/begin PROJECT XCTA2lExport\r\n" +
                                                     "\"This project file has been exported with the ETK Configuration Tool\"\r\n\r\n" +
                                                     "/begin HEADER\r\n" +
                                                     "\"\"\r\n" +
                                                     "VERSION \"000\"\r\n" +
                                                     "PROJECT_NO ASD\r\n" +
                                                     "/end HEADER\r\n\r\n" +
                                                     "/begin MODULE ModuleName\r\n" +
                                                     "\"\"\r\n\r\n" +
                                                     "/* ------------------------------------------------------------------------------------------ */\r\n" +
                                                     "/*                                   Beginning of AML Definitions                             */\r\n" +
                                                     "/* ------------------------------------------------------------------------------------------ */\r\n\r\n" +
                                                     "/begin A2ML\r\n" +
                                                     "/* ------------------------------------------------------------------------------------------ */\r\n" +
                                                     "/*              Beginning of Structural Definitions (used within AML Definitions)             */\r\n" +
                                                     "/* ------------------------------------------------------------------------------------------ */\r\n\r\n" +
                                                     "%XCPDefs%\r\n" +
                                                     "\r\n" +
                                                     "block \"IF_DATA\" taggedunion if_data {\r\n\r\n" +
                                                     "%AML%\r\n" +
                                                     "};\r\n" +
                                                     "/end A2ML\r\n\r\n" +
                                                     "/* ------------------------------------------------------------------------------------------ */\r\n" +
                                                     "/*                                   Beginning of A2L Definitions                             */\r\n" +
                                                     "/* ------------------------------------------------------------------------------------------ */\r\n\r\n" +
                                                     "/begin MOD_PAR\r\n" +
                                                     "\"\"\r\n" +
                                                     "VERSION \"000\"\r\n" +
                                                     "SUPPLIER \"xxx\"\r\n" +
                                                     "CUSTOMER \"xxx\"\r\n" +
                                                     "CUSTOMER_NO \"000\"\r\n" +
                                                     "USER \"xxx\"\r\n" +
                                                     "PHONE_NO \"000\"\r\n" +
                                                     "ECU \"NO_ECU\"\r\n" +
                                                     "CPU_TYPE \"\"\r\n" +
                                                     "NO_OF_INTERFACES 1\r\n\r\n" +
                                                     "%CalibrationMethod%\r\n" +
                                                     "%MemorySegments%\r\n" +
                                                     "/end MOD_PAR\r\n\r\n" +
                                                     "%SynchronizedDmaStim%\r\n\r\n" +
                                                     "%BeginIfDataEtkXetk%\r\n" +
                                                     "%Devices%\r\n\r\n" +
                                                     "%TpBlob%\r\n\r\n" +
                                                     "%Rasters%" +
                                                     "%EndIfDataEtkXetk%\r\n\r\n" +
                                                     "%GlobalXcp%\r\n\r\n" +
                                                     "%MonitoringVariables%\r\n\r\n" +
                                                     "/end MODULE\r\n" +
                                                     "/end PROJECT\r\n";

        /// <summary>
        /// Wraps one AML template file's text under a heading comment that names its IF_DATA
        /// keyword.
        /// </summary>
        private const string A2L_IF_DATA_DEFINITION = "/* Definition of the IF_DATA %IfData% */\r\n\r\n" +
                                                      "%Content%\r\n";

        /// <summary>
        /// One MEMORY_SEGMENT block. The five trailing -1 values are fixed, and the ETK_XETK and
        /// XCP slots carry no line break of their own, so each is either filled with generator text
        /// or removed.
        /// </summary>
        private const string A2L_MEMORY_SEGMENT = "/begin MEMORY_SEGMENT\r\n" +
                                                  "%Name% \"%Description%\" %Type% %Location% %Address% %Length% -1 -1 -1 -1 -1\r\n" +
                                                  "%ETK_XETK%" +
                                                  "%XCP%" +
                                                  "/end MEMORY_SEGMENT\r\n";

        #endregion

        #region private variables

        /// <summary>
        /// Source data that CreateA2LData reads for calibration methods, memory segments and
        /// rasters.
        /// </summary>
        ETK_XETK_DATA _ohiData;

        /// <summary>
        /// Written over %Version% in the whole content after the AML and structure definitions have
        /// been inserted.
        /// </summary>
        private const string A2L_VERSION = "1.0.1";
        #endregion

        #region CTor

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="ohiData">generated ohi data</param>
        public A2LInfoGenerator(ETK_XETK_DATA ohiData, XcpA2lExportData xcpA2lExportData, IA2LExportSettings exportSettings, DORSAVEL.XCT.BLC.Model.XcpEventGeneration generationMethod)
        {
            // The data and settings are stored for later use by CreateA2LData and the AML helpers.
            this._ohiData = ohiData;
            this._exportSettings = exportSettings;

            // The three section flags are copied once here, so later changes to the settings
            // object do not switch sections on or off. Tcp and Udp, however, are read from
            // _exportSettings each time CreateA2LData runs.
            this._generateEtkXetkData = exportSettings.EtkXetkExport;
            this._generateXcpData = exportSettings.XcpExport;
            this._generateSyncDmaStimData = exportSettings.SyncDmaStimExport;

            // The helper generators already exist because field initializers run before the
            // constructor body, and they must be initialized here before any Create method uses
            // them.
            this._etkXetkGenerator.Initialize(ohiData, exportSettings);
            this._xcpGenerator.Initialize(exportSettings, xcpA2lExportData, generationMethod);
        }

        #endregion

        /// <summary>
        /// Creates the Calibration Method of the A2L content.
        /// </summary>
        /// <param name="handles">all needed handles in the ecu</param>
        /// <param name="isNonMoveable"> <see langword="true"/> if the calibration is non moveable</param>
        /// <returns>The Calibration Method as string</returns>
        public string CreateCalibrationMethodFixedSize(CALIBRATION_HANDLE[] handles, bool isNonMoveable)
        {
            // A null or empty array yields a comment instead of a method block. CreateA2LData
            // still appends that comment when the array is non-null but empty.
            if (handles == null || handles.Length == 0)
            {
                return "/* No Calibration Handles defined... */";
            }

            string result = A2L_CALIBRATION_METHOD;

            // The name is chosen from the same flag that is passed on to CreateCalibrationHandles,
            // so the method name and the handle layout always match.
            if (isNonMoveable)
            {
                result = result.Replace("%Name%", A2L_CALIBRATION_METHOD_NAME_FIXED_NON_MOVEABLE);
            }
            else
            {
                result = result.Replace("%Name%", A2L_CALIBRATION_METHOD_NAME_FIXED);
            }

            result = result.Replace("%Version%", A2L_CALIBRATION_METHOD_VERSION);
            // The handle text is inserted last, after the name and version tokens are already
            // filled.
            result = result.Replace("%CalibrationHandles%", this.CreateCalibrationHandles(handles, isNonMoveable));

            return result;
        }

        /// <summary>
        /// Create all calibration handles definitions for the given calibration handles
        /// </summary>
        /// <param name="handles">all calibration handles</param>
        /// <param name="isNonMoveable"> <see langword="true"/> if the calibration is non moveable</param>
        /// <returns>Calibration handle definition for FixedSizeMoveable<br/>
        /// Calibration handles with <see cref="CALIBRATION_HANDLEUSAGE.NOT_USED"/> will NOT be generated</returns>
        public string CreateCalibrationHandles(CALIBRATION_HANDLE[] handles, bool isNonMoveable)
        {
            // Each kept handle is emitted as one template block followed by an extra CRLF, so
            // consecutive handles are separated by a blank line.
            StringBuilder content = new StringBuilder();

            foreach (CALIBRATION_HANDLE handle in handles)
            {
                // Null entries and handles with usage NOT_USED are skipped, so the output can hold
                // fewer handles than the input.
                if (handle != null && handle.USAGE != CALIBRATION_HANDLEUSAGE.NOT_USED)
                {
                    // The handle number is written in decimal, while addresses and sizes go
                    // through GetHexString.
                    string modifiedHandle = A2L_CALIBRATION_HANDLE.Replace("%Handle%", handle.HANDLE.ToString());
                    modifiedHandle = modifiedHandle.Replace("%OriginalAddress%", GetHexString(handle.ORIGINAL_ADDRESS));
                    modifiedHandle = modifiedHandle.Replace("%Size%", GetHexString(handle.SIZE));

                    if (isNonMoveable)
                    {
                        modifiedHandle = modifiedHandle.Replace("%FlashAddress%", GetHexString(handle.EMULATED_ADDRESS) + "\r\n");
                    }
                    else
                    {
                        // Passing null to string.Replace removes the token, so moveable handles
                        // end right after the size line.
                        modifiedHandle = modifiedHandle.Replace("%FlashAddress%", null);
                    }

                    content.Append(modifiedHandle);
                    content.Append("\r\n");
                }
            }

            return content.ToString();
        }

        /// <summary>
        /// Creates the calibration method for reconfigurable
        /// </summary>
        /// <param name="reconfigData"></param>
        /// <returns></returns>
        private string CreateCalibrationMethodReconfigSize(ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHOD reconfigData)
        {
            // The caller checks only that the method object is non-null, so this check covers
            // missing settings inside it by writing a comment instead of a block.
            if (reconfigData.CALIBRATION_SETTINGS == null)
            {
                return "/* No Reconfigurable Calibration Method settings defined... */";
            }

            string result = A2L_CALIBRATION_METHOD.Replace("%Name%", A2L_CALIBRATION_METHOD_NAME_RECONFIGURABLE);
            result = result.Replace("%Version%", A2L_CALIBRATION_METHOD_VERSION);
            // The handle is built only after the settings were found non-null, because
            // CreateReconfigurableCalibrationHandle reads them without checking.
            result = result.Replace("%CalibrationHandles%", this.CreateReconfigurableCalibrationHandle(reconfigData));

            return result;
        }

        /// <summary>
        /// Creates the calibration method for ecu buffered
        /// </summary>
        /// <returns></returns>
        private static string CreateCalibrationMethodEcuBuffered()
        {
            // ECU-buffered calibration has no handles: the block holds only the name, the version
            // and a blank line.
            string result = A2L_CALIBRATION_METHOD.Replace("%Name%", A2L_CALIBRATION_METHOD_NAME_ECU_BUFFERED);
            result = result.Replace("%Version%", A2L_CALIBRATION_METHOD_VERSION);
            result = result.Replace("%CalibrationHandles%", null);

            return result;
        }

        /// <summary>
        /// Creates the reconfigurable calibration handle.
        /// </summary>
        /// <param name="reconfigData"></param>
        /// <returns></returns>
        private string CreateReconfigurableCalibrationHandle(ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHOD reconfigData)
        {
            ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGS settings = reconfigData.CALIBRATION_SETTINGS;
            // Handle bounds are written in decimal and page sizes in hex.
            string result = A2L_RECONFIG_HANDLE.Replace("%HandleMin%", settings.HANDLE_RANGE_LOWER.ToString());
            result = result.Replace("%HandleMax%", settings.HANDLE_RANGE_UPPER.ToString());
            result = result.Replace("%SizeMin%",  GetHexString(settings.PAGE_SIZE_MIN));
            result = result.Replace("%SizeMax%",  GetHexString(settings.PAGE_SIZE_MAX));

            if (settings.RANGES != null)
            {
                // The count is the array length and every entry is written below, so the count
                // always matches the number of address/size pairs.
                result = result.Replace("%RangeCount%", settings.RANGES.Length.ToString());

                StringBuilder rangeBuilder = new StringBuilder();
                foreach (ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGSRANGE range in settings.RANGES)
                {
                    // Each range adds two lines; for example, start 0x8000 and size 0x200 add
                    // "0x8000" and "0x200".
                    rangeBuilder.Append(GetHexString(range.START_ADDRESS));
                    rangeBuilder.Append("\r\n");
                    rangeBuilder.Append(GetHexString(range.SIZE));
                    rangeBuilder.Append("\r\n");
                }

                result = result.Replace("%Ranges%", rangeBuilder.ToString());
            }
            else
            {
                // With no ranges the count reads 0 and the range lines are removed, so the block
                // still has the fixed structure.
                result = result.Replace("%RangeCount%", "0");
                result = result.Replace("%Ranges%", null);
            }

            return result;
        }

        /// <summary>
        /// Creates the Calibration Method of the A2L content for FlashRangeSpecific.
        /// </summary>
        /// <param name="ohiData">the data from ohi source</param>
        /// <returns>The Calibration Method as string</returns>
        private string CreateCalibrationMethodFlashRangeSpecific(ETK_XETK_DATA ohiData)
        {
            // Returns null rather than a comment. StringBuilder.Append with a null string appends
            // nothing, so the caller then writes only a CRLF.
            if (ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD == null)
            {
                return null;
            }

            // A block is written if either overlay array has entries; cluster handles are all
            // written before global handles.
            bool hasOverlay = (ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD.CLUSTER_OVERLAY.Length != 0) ||
                              (ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD.GLOBAL_OVERLAY.Length != 0);

            if (hasOverlay)
            {
                string result = A2L_CALIBRATION_METHOD.Replace("%Name%", A2L_CALIBRATION_METHOD_NAME_FLASHRANGESPECIFIC);
                result = result.Replace("%Version%", A2L_CALIBRATION_METHOD_VERSION);
                StringBuilder contentBuilder = new StringBuilder();

                foreach (ClusterOverlay overlay in ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD.CLUSTER_OVERLAY)
                {
                    contentBuilder.Append(this.CreateClusterCalibrationHandle(overlay));
                }

                foreach (GlobalOverlay overlay in ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD.GLOBAL_OVERLAY)
                {
                    contentBuilder.Append(this.CreateGlobalCalibrationHandle(overlay));
                }

                result = result.Replace("%CalibrationHandles%", contentBuilder.ToString());
                return result;
            }

            // Reached when both overlay arrays are empty, with the same effect for the caller as
            // the missing-method case above.
            return null;
        }

        /// <summary>
        /// Creates a calibration handle for Cluster
        /// </summary>
        /// <param name="handle">the data from ohi source</param>
        /// <returns>an a2l string</returns>
        private string CreateClusterCalibrationHandle(ClusterOverlay handle)
        {
            string result = A2L_FLASH_SPECIFIC_CLUSTER_HANDLE;

            // The literal overlay type tells the two handle kinds apart: 0 here for a cluster
            // overlay, 1 in CreateGlobalCalibrationHandle.
            result = result.Replace("%OverlayType%", "0");
            result = result.Replace("%HandleStartIndex%", handle.HANDLE_START_INDEX.ToString());
            result = result.Replace("%HandleCount%", handle.HANDLE_COUNT.ToString());
            result = result.Replace("%HandleGroupSize%", handle.HANDLE_GROUP_SIZE.ToString());
            result = result.Replace("%HandlePageSize%", GetHexString(handle.HANDLE_PAGE_SIZE));
            // HANDLE_ALIGNMENT fills the slot named page spacing.
            result = result.Replace("%HandlePageSpacing%", GetHexString(handle.HANDLE_ALIGNMENT));

            // Same pattern as the reconfigurable ranges: the array length and one address/size
            // pair per entry, or a count of 0 and no range lines when the array is null.
            if (handle.TARGET_RANGES != null)
            {
                result = result.Replace("%TargetRangeCount%", handle.TARGET_RANGES.Length.ToString());
                StringBuilder rangeBuilder = new StringBuilder();
                foreach (RangePair pair in handle.TARGET_RANGES)
                {
                    rangeBuilder.Append(GetHexString(pair.START_ADDRESS));
                    rangeBuilder.Append("\r\n");
                    rangeBuilder.Append(GetHexString(pair.SIZE));
                    rangeBuilder.Append("\r\n");
                }

                result = result.Replace("%TargetRanges%", rangeBuilder.ToString());
            }
            else
            {
                result = result.Replace("%TargetRangeCount%", "0");
                result = result.Replace("%TargetRanges%", null);
            }

            // Emulation ranges follow the same count-plus-pairs rule, independently of the target
            // ranges.
            if (handle.EMULATION_RANGES != null)
            {
                result = result.Replace("%EmuRangeCount%", handle.EMULATION_RANGES.Length.ToString());
                StringBuilder rangeBuilder = new StringBuilder();
                foreach (RangePair pair in handle.EMULATION_RANGES)
                {
                    rangeBuilder.Append(GetHexString(pair.START_ADDRESS));
                    rangeBuilder.Append("\r\n");
                    rangeBuilder.Append(GetHexString(pair.SIZE));
                    rangeBuilder.Append("\r\n");
                }

                result = result.Replace("%EmuRanges%", rangeBuilder.ToString());
            }
            else
            {
                result = result.Replace("%EmuRangeCount%", "0");
                result = result.Replace("%EmuRanges%", null);
            }

            return result;
        }

        /// <summary>
        /// Creates a calibration handle for Global
        /// </summary>
        /// <param name="handle">the data from ohi source</param>
        /// <returns>an a2l string</returns>
        private string CreateGlobalCalibrationHandle(GlobalOverlay handle)
        {
            string result = A2L_FLASH_SPECIFIC_GLOBAL_HANDLE;

            // Global overlays are marked with type 1; the rest mirrors
            // CreateClusterCalibrationHandle except for the size fields.
            result = result.Replace("%OverlayType%", "1");
            result = result.Replace("%HandleStartIndex%", handle.HANDLE_START_INDEX.ToString());
            result = result.Replace("%HandleCount%", handle.HANDLE_COUNT.ToString());
            // Minimum and maximum page sizes are written in hex like every other size in this
            // file.
            result = result.Replace("%SizeMin%", GetHexString(handle.HANDLE_MIN_PAGE_SIZE));
            result = result.Replace("%SizeMax%", GetHexString(handle.HANDLE_MAX_PAGE_SIZE));

            // The target ranges are written as a count plus address/size pairs, or as 0 with no
            // pairs when null.
            if (handle.TARGET_RANGES != null)
            {
                result = result.Replace("%TargetRangeCount%", handle.TARGET_RANGES.Length.ToString());
                StringBuilder rangeBuilder = new StringBuilder();
                foreach (RangePair pair in handle.TARGET_RANGES)
                {
                    rangeBuilder.Append(GetHexString(pair.START_ADDRESS));
                    rangeBuilder.Append("\r\n");
                    rangeBuilder.Append(GetHexString(pair.SIZE));
                    rangeBuilder.Append("\r\n");
                }

                result = result.Replace("%TargetRanges%", rangeBuilder.ToString());
            }
            else
            {
                result = result.Replace("%TargetRangeCount%", "0");
                result = result.Replace("%TargetRanges%", null);
            }

            // The emulation ranges use the same rule as the target ranges above.
            if (handle.EMULATION_RANGES != null)
            {
                result = result.Replace("%EmuRangeCount%", handle.EMULATION_RANGES.Length.ToString());
                StringBuilder rangeBuilder = new StringBuilder();
                foreach (RangePair pair in handle.EMULATION_RANGES)
                {
                    rangeBuilder.Append(GetHexString(pair.START_ADDRESS));
                    rangeBuilder.Append("\r\n");
                    rangeBuilder.Append(GetHexString(pair.SIZE));
                    rangeBuilder.Append("\r\n");
                }

                result = result.Replace("%EmuRanges%", rangeBuilder.ToString());
            }
            else
            {
                result = result.Replace("%EmuRangeCount%", "0");
                result = result.Replace("%EmuRanges%", null);
            }

            return result;
        }

        /// <summary>
        /// Creates an A2L MEMORY_SEGMENT from the OHI MEMORY_SEGMENT
        /// </summary>
        /// <param name="ohiSegment">ohi source</param>
        /// <returns>A2L text representation</returns>
        public string CreateMemorySegment(MEMORY_SEGMENT ohiSegment)
        {
            // Spaces in the segment name become underscores, for example "Cal Data" becomes
            // "Cal_Data"; the description is inserted unchanged inside quotes.
            string result = A2L_MEMORY_SEGMENT.Replace("%Name%", ohiSegment.NAME.Replace(" ", "_"));
            result = result.Replace("%Description%", ohiSegment.LONG_ID);
            // For a program type without a mapping, GetMemorySegmentType returns null, and Replace
            // then removes the token, leaving that field empty.
            result = result.Replace("%Type%", GetMemorySegmentType(ohiSegment.PRG_TYPE, ohiSegment.MEMORY_TYPE));
            result = result.Replace("%Location%", ohiSegment.ATTRIBUTE.ToString());
            result = result.Replace("%Address%", GetHexString(ohiSegment.ADDRESS));
            result = result.Replace("%Length%", GetHexString(ohiSegment.SIZE));

            // The per-segment ETK_XETK text comes from the ETK/XETK generator only when that
            // export is enabled; otherwise the slot is removed.
            if (_generateEtkXetkData)
            {
                result = result.Replace("%ETK_XETK%", _etkXetkGenerator.CreateEtkXetkMemorySegmentSections(ohiSegment));
            }
            else
            {
                result = result.Replace("%ETK_XETK%", null);
            }

            // The XCP segment text is added independently of the ETK_XETK text, so a segment can
            // carry both, either or neither.
            if (_generateXcpData)
            {
                result = result.Replace("%XCP%", _xcpGenerator.CreateXcpMemorySegmentSections(ohiSegment));
            }
            else
            {
                result = result.Replace("%XCP%", null);
            }

            return result;
        }


        /// <summary>
        /// Gets the memory segment type.
        /// </summary>
        /// <param name="ohiType">the ohi-type of the memory.</param>
        /// <param name="memType"></param>
        /// <returns>The A2L string representation.</returns>
        public static string GetMemorySegmentType(prgType ohiType, memoryType memType)
        {
            // NOT_IN_ECU takes precedence over any program type.
            if (memType == memoryType.NOT_IN_ECU)
            {
                return "DATA NOT_IN_ECU";
            }

            // The memory type refines only some program types. For example, DATA with RAM gives
            // "DATA RAM", while DATA with any other memory type gives "DATA FLASH".
            switch (ohiType)
            {
                case prgType.CALIBRATION_VARIABLES:
                    // Calibration variables are FLASH only for FLASH memory; every other memory
                    // type maps to RAM.
                    if (memType == memoryType.FLASH)
                    {
                        return "CALIBRATION_VARIABLES FLASH";
                    }
                    return "CALIBRATION_VARIABLES RAM";
                // CODE, RESERVED, VARIABLES, EXCLUDE_FROM_FLASH and SERAM each ignore the memory
                // type and always return a fixed pair.
                case prgType.CODE:
                    return "CODE FLASH";
                case prgType.DATA:
                    if (memType == memoryType.RAM)
                    {
                        return "DATA RAM";
                    }
                    return "DATA FLASH";
                // Offline data is ROM only for ROM memory and FLASH otherwise.
                case prgType.OFFLINE_DATA:
                    if (memType == memoryType.ROM)
                    {
                        return "OFFLINE_DATA ROM";
                    }
                    return "OFFLINE_DATA FLASH";
                case prgType.RESERVED:
                    return "RESERVED FLASH";
                case prgType.VARIABLES:
                    return "VARIABLES RAM";
                case prgType.EXCLUDE_FROM_FLASH:
                    return "EXCLUDE_FROM_FLASH FLASH";
                case prgType.SERAM:
                    return "SERAM RAM";
            }

            // Any program type not listed, such as EXECUTE, maps to null; CreateA2LData skips
            // EXECUTE segments before calling CreateMemorySegment.
            return null;
        }

        /// <summary>
        /// Creates the A2L file content from the OHI file.
        /// </summary>
        /// <param name="configs">all configurations.</param>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <returns>A2L file content</returns>
        public string CreateA2LData(ConfigList configs, string sourceFilePath)
        {
            bool usesExternalFile;
            string rawContent;
            // File.Exists returns false for a null, empty or missing path, and any of those
            // selects the built-in template.
            if (File.Exists(sourceFilePath))
            {
                usesExternalFile = true;
                // These sections are removed from the source file because this method writes them
                // again below.
                List<string> pathsToBeRemoved = new List<string>(new string[] {
                                                          "/PROJECT/MODULE/MOD_PAR/CALIBRATION_METHOD",
                                                          "/PROJECT/MODULE/MOD_PAR/MEMORY_SEGMENT",
                                                          "/PROJECT/MODULE/IF_DATA:ETK_XETK",
                                                          "/PROJECT/MODULE/IF_DATA:SYNCHRONIZED_DMA_STIM"
                                                      });

                // The DAQ EVENT sections of the TCP and UDP transports are removed only when that
                // transport is enabled; the events are then written through %Events% further down.
                if(_exportSettings.Tcp)
                {
                    pathsToBeRemoved.Add("/PROJECT/MODULE/IF_DATA:XCPplus/XCP_ON_TCP_IP/DAQ/EVENT");
                }
                if (_exportSettings.Udp)
                {
                    pathsToBeRemoved.Add("/PROJECT/MODULE/IF_DATA:XCPplus/XCP_ON_UDP_IP/DAQ/EVENT");
                }

                A2LFileMerge.A2LFileMergePreparation reader = new A2LFileMerge.A2LFileMergePreparation(
                                                                            sourceFilePath,
                                                                            pathsToBeRemoved.ToArray(),
                                                                            new string[] { "ETK_XETK", "SYNCHRONIZED_DMA_STIM" });

                // The reader prepares its content first; the XCP AML version and the resulting
                // text are read from it afterwards.
                reader.PrepareFileContent();

                if (_generateXcpData)
                {
                    // The version string is parsed as hexadecimal, so "103" becomes 259. A string
                    // that is not valid hex makes Convert.ToUInt32 throw a FormatException.
                    _xcpGenerator.AMLVersion = Convert.ToUInt32(reader.XcpAmlVersion, 16);
                }

                rawContent = reader.GetResultingContent();
            }
            else
            {
                usesExternalFile = false;
                // The built-in template holds every placeholder used below, including %XCPDefs%
                // and %MonitoringVariables%.
                rawContent = A2L_COMPLETE_CONTENTS;
            }

            // set access types
            if(configs.Count >= 1 && configs[0].ModelData.A2LExport != null)
            {
                // Access types are taken from the first configuration only. If there are no
                // configurations or it has no export data, the XCP generator keeps its current
                // value.
                _xcpGenerator.XcpAccessTypes = configs[0].ModelData.A2LExport.XcpAccessTypes;
            }

            // Leading comments are collected in the fixed order ETK/XETK, XCP, bypass; each is
            // added only when its section is enabled and its text is non-empty.
            StringBuilder complete = new StringBuilder();
            if (_generateEtkXetkData)
            {
                string etkXetkComment = _etkXetkGenerator.GetEtkXetkComment();
                if (!string.IsNullOrEmpty(etkXetkComment))
                {
                    complete.Append(string.Format(A2L_COMMENT, etkXetkComment));
                }
            }
            if (_generateXcpData)
            {
                string xcpComment = _xcpGenerator.GetXcpComment();
                if (!string.IsNullOrEmpty(xcpComment))
                {
                    complete.Append(string.Format(A2L_COMMENT, xcpComment));
                }
            }
            if (_generateSyncDmaStimData)
            {
                string bypassComment = _bypassGenerator.GetBypassComment();
                if (!string.IsNullOrEmpty(bypassComment))
                {
                    complete.Append(string.Format(A2L_COMMENT, bypassComment));
                }
            }

            // With no comments, the token is replaced by an empty string, leaving just the CRLF
            // that follows it in the template.
            string content = rawContent.Replace("%SpecificComments%", complete.ToString());
            
            if (!usesExternalFile)
            {
                var xcpStructureDefinition = this.GetXcpStructureDefinitions();
                if (!string.IsNullOrEmpty(xcpStructureDefinition))
                {
                    content = content.Replace("%XCPDefs%", xcpStructureDefinition);
                }
                else
                {
                    content = content.Replace("%XCPDefs%", "/* None */");
                }
            }

            // GetAmlDefinitions leaves out the XCP AML block when an external file is used; the
            // ETK/XETK and DMA/STIM blocks still depend on their flags.
            content = content.Replace("%AML%", this.GetAmlDefinitions(usesExternalFile));
            // This replacement runs after the AML and structure text has been inserted, so any
            // %Version% token inside that inserted text is replaced too. Calibration methods are
            // inserted later and already carry their own version.
            content = content.Replace("%Version%", A2L_VERSION);

            // Method blocks are written in a fixed order: reconfigurable, flash-range specific,
            // fixed non-moveable, fixed moveable, ECU buffered, each followed by CRLF.
            StringBuilder methodCreator = new StringBuilder();
            if (_ohiData.RECONFIGURABLE_CALIBRATION_METHOD != null)
            {
                methodCreator.Append(this.CreateCalibrationMethodReconfigSize(_ohiData.RECONFIGURABLE_CALIBRATION_METHOD));
                methodCreator.Append("\r\n");
            }

            if (_ohiData.FLASHRANGE_SPECIFIC_CALIBRATION_METHOD != null)
            {
                // This may append nothing when neither overlay array has entries, leaving only the
                // CRLF.
                methodCreator.Append(this.CreateCalibrationMethodFlashRangeSpecific(_ohiData));
                methodCreator.Append("\r\n");
            }

            if (_ohiData.CALIBRATION_HANDLES_NON_MOVEABLE != null)
            {
                // Non-moveable handles come before moveable ones; both use
                // CreateCalibrationMethodFixedSize with the flag set accordingly.
                methodCreator.Append(this.CreateCalibrationMethodFixedSize(_ohiData.CALIBRATION_HANDLES_NON_MOVEABLE, true));
                methodCreator.Append("\r\n");
            }

            if (_ohiData.CALIBRATION_HANDLES != null)
            {
                methodCreator.Append(this.CreateCalibrationMethodFixedSize(_ohiData.CALIBRATION_HANDLES, false));
                methodCreator.Append("\r\n");
            }

            if (_ohiData.ECU_BUFFERED_CALIBRATION_METHOD != null)
            {
                methodCreator.Append(CreateCalibrationMethodEcuBuffered());
                methodCreator.Append("\r\n");
            }

            content = content.Replace("%CalibrationMethod%", methodCreator.ToString());

            // A new builder is started for the memory segments, so the calibration method text is
            // not repeated.
            methodCreator = new StringBuilder();
            foreach (MEMORY_SEGMENT segment in _ohiData.MEMORY_SEGMENTS)
            {
                // EXECUTE segments are left out of the A2L; every other segment becomes one
                // MEMORY_SEGMENT block followed by CRLF.
                if (segment.PRG_TYPE != prgType.EXECUTE)
                {
                    methodCreator.Append(this.CreateMemorySegment(segment));
                    methodCreator.Append("\r\n");
                }
            }

            content = content.Replace("%MemorySegments%", methodCreator.ToString());

            // The begin and end lines of the IF_DATA ETK_XETK block, and its device, TP blob and
            // raster content, are written or removed together, so the block is never half-open.
            if (_generateEtkXetkData)
            {
                content = content.Replace("%BeginIfDataEtkXetk%", "/begin IF_DATA ETK_XETK");
                content = content.Replace("%EndIfDataEtkXetk%", "/end IF_DATA");
                content = content.Replace("%Devices%", _etkXetkGenerator.CreateDeviceList());
                content = content.Replace("%TpBlob%", _etkXetkGenerator.CreateTPBlob());
                content = content.Replace("%Rasters%", _etkXetkGenerator.CreateRasters());
            }
            else
            {
                content = content.Replace("%BeginIfDataEtkXetk%", null);
                content = content.Replace("%EndIfDataEtkXetk%", null);
                content = content.Replace("%Devices%", null);
                content = content.Replace("%TpBlob%", null);
                content = content.Replace("%Rasters%", null);
            }

            if (usesExternalFile)
            {
                // With a merged external file, only the event list is generated, from the rasters,
                // into %Events%.
                content = content.Replace("%Events%", _xcpGenerator.CreateEvents(_ohiData.RASTERS));
            }
            //create events and write to global xcp node in one step
            else if(_generateXcpData)
            {
                // In the built-in template, the global XCP block is written only when XCP export
                // is on, and is otherwise removed.
                content = content.Replace("%GlobalXcp%", this._xcpGenerator.CreateGlobalXcpBlock(_ohiData));
            }
            else 
            {
                content = content.Replace("%GlobalXcp%", null);
            }

            if (_generateSyncDmaStimData)
            {
                // The SYNCHRONIZED_DMA_STIM block comes from the bypass generator and is removed
                // when that export is off.
                content = content.Replace("%SynchronizedDmaStim%", this._bypassGenerator.CreateSynchronizedDmaStimBlock(_ohiData));
            }
            else
            {
                content = content.Replace("%SynchronizedDmaStim%", null);
            }

            // A monitoring include line is added only to the built-in template, and only for the
            // first configuration whose device supports monitoring and has its export enabled.
            if (!usesExternalFile)
            {
                StringBuilder monitoringVars = new StringBuilder();

                foreach (IConfiguration config in configs)
                {
                    if(config.ModelData.XetkMonitoring.IsSupportedByDevice && config.ModelData.XetkMonitoring.A2LExport)
                    {
                        var fileName = config.ModelData.XetkMonitoring.IncludeFileName();
                        monitoringVars.Append("\r\n/include \"" + fileName + "\"");
                        // The loop stops after the first match, so at most one /include line is
                        // written.
                        break;
                    }
                }

                content = content.Replace("%MonitoringVariables%", monitoringVars.ToString());
            }

            return content;
        }


        /// <summary>
        /// Builds the MEASUREMENT, GROUP and COMPU_METHOD text for monitoring variables from every
        /// configuration that supports monitoring and has its export enabled. Duplicates are
        /// dropped by variable name and by compu method reference.
        /// </summary>
        public string CreateMonitorVariableA2LData(IConfigList configs)
        {
            Dictionary<string, string> varList = new Dictionary<string, string>();
            Dictionary<string, string> compuMethods = new Dictionary<string, string>();
            Dictionary<string, List<string>> groupVariables = new Dictionary<string, List<string>>();
            List<string> groups = new List<string>();

            // The workspace mode is read once; expert-only variables are exported only in expert
            // mode.
            bool isExpert = (WorkspaceProxy.Workspace.Mode == UserMode.EXPERT);

            // SelectMany flattens the variables of all qualifying configurations in configuration
            // order, so earlier configurations take precedence for duplicate names.
            var vars = configs.Where(c => c.ModelData.XetkMonitoring.IsSupportedByDevice && c.ModelData.XetkMonitoring.A2LExport)
                              .SelectMany(c => c.ModelData.XetkMonitoring.XetkMonitoringVariables);

            foreach (DORSAVEL.XCT.BLC.Model.IXetkMonitoringVariable monVar in vars)
            {
                // The first variable seen with a given name wins. If two configurations both list
                // "Temp", only the first one's measurement is written.
                if (!varList.ContainsKey(monVar.Name))
                {
                    // An expert-only variable skipped here is not recorded in varList, so a later
                    // non-expert variable with the same name can still be added.
                    if (monVar.UserMode != DORSAVEL.XCT.BLC.Model.EXetkMonVarUserMode.Expert || isExpert)
                    {
                        varList.Add(monVar.Name, CreateMonVarMeasurementA2L(monVar));

                        // Each group keeps its variable names in the order they were first
                        // accepted.
                        if (groupVariables.ContainsKey(monVar.Group))
                        {
                            var prev = groupVariables[monVar.Group];
                            prev.Add(monVar.Name);
                        }
                        else
                        {
                            List<string> newList = new List<string>();
                            newList.Add(monVar.Name);
                            groupVariables.Add(monVar.Group, newList);
                        }

                        // Variables that share a reference produce one compu method, built from
                        // the first such variable.
                        if (!compuMethods.ContainsKey(monVar.Reference))
                        {
                            compuMethods.Add(monVar.Reference, CreateCompuMethodA2L(monVar));
                        }
                    }
                }
            }

            // One GROUP block is built per distinct group name.
            foreach (var group in groupVariables.Keys)
            {
                groups.Add(CreateGroupA2L(group, groupVariables[group]));
            }

            // Each of the three sections is joined with CRLF; an empty section becomes an empty
            // line in the result.
            var content = A2L_MONITORVARIABLES_COMPLETE;
            content = content.Replace("%Measurements%", String.Join("\r\n", varList.Values));
            content = content.Replace("%Groups%", String.Join("\r\n", groups));
            content = content.Replace("%CompuMethods%", String.Join("\r\n", compuMethods.Values));

            return content;
        }

        #region MonVarA2L generation

        /// <summary>
        /// Combines the three monitoring sections, in the order measurements, groups, compu
        /// methods.
        /// </summary>
        private const string A2L_MONITORVARIABLES_COMPLETE = "%Measurements%\r\n" +
                                                            "%Groups%\r\n" +
                                                            "%CompuMethods%";

        /// <summary>
        /// MEASUREMENT template; the numeric lines between the compu method and the address are
        /// fixed for every variable.
        /// </summary>
        private const string A2L_MONITORVARIABLES_MEASUREMENT = "/begin MEASUREMENT\r\n" +
                                                               "%Name%\r\n" +
                                                               "\"%Description%\"\r\n" +
                                                               "%DataType%\r\n" +
                                                               "%CompuMethod%\r\n" +
                                                               "1\r\n" +
                                                               "100\r\n" +
                                                               "0.0\r\n" +
                                                               "4294967295.0\r\n" +
                                                               "ECU_ADDRESS %Address%\r\n" +
                                                               "ECU_ADDRESS_EXTENSION %AddressExtension%\r\n" +
                                                               "/end MEASUREMENT";

        /// <summary>
        /// GROUP template listing its member measurements one per line inside REF_MEASUREMENT.
        /// </summary>
        private const string A2L_MONITORVARIABLES_GROUP = "/begin GROUP\r\n" +
                                                         "%Name%\r\n" +
                                                         "\"%Description%\"\r\n" +
                                                         "/begin REF_MEASUREMENT\r\n" +
                                                         "%VariableNames%\r\n" +
                                                         "/end REF_MEASUREMENT\r\n" +
                                                         "/end GROUP";

        /// <summary>
        /// COMPU_METHOD template of kind RAT_FUNC; the coefficients are inserted as the variable's
        /// text as given.
        /// </summary>
        private const string A2L_MONITORVARIABLES_COMPUMETHOD = "/begin COMPU_METHOD\r\n" +
                                                              "%Name%\r\n" +
                                                              "\"%Description%\"\r\n" +
                                                              "RAT_FUNC\r\n" +
                                                              "\"%Format%\"\r\n" +
                                                              "\"%Unit%\"\r\n" +
                                                              "COEFFS %Coeffs%\r\n" +
                                                              "/end COMPU_METHOD";

        private static string CreateCompuMethodA2L(DORSAVEL.XCT.BLC.Model.IXetkMonitoringVariable monVar)
        {
            var result = A2L_MONITORVARIABLES_COMPUMETHOD;
            var compu = monVar.CompuMethod;

            // The reference is the compu method's name, which matches the %CompuMethod% value that
            // CreateMonVarMeasurementA2L writes for each measurement.
            result = result.Replace("%Name%", monVar.Reference);
            result = result.Replace("%Description%", compu.Description);
            result = result.Replace("%Format%", compu.Format);
            result = result.Replace("%Unit%", compu.Unit);
            result = result.Replace("%Coeffs%", compu.Coeffs);

            return result;
        }

        private static string CreateGroupA2L(string groupName, List<string> variableNames)
        {
            var result = A2L_MONITORVARIABLES_GROUP;

            result = result.Replace("%Name%", groupName);
            // Every group gets the same fixed description.
            result = result.Replace("%Description%", "Monitoring Variables collection of status information");
            result = result.Replace("%VariableNames%", String.Join("\r\n", variableNames));

            return result;
        }

        private static string CreateMonVarMeasurementA2L(DORSAVEL.XCT.BLC.Model.IXetkMonitoringVariable monVar)
        {
            string result = A2L_MONITORVARIABLES_MEASUREMENT;

            result = result.Replace("%Name%", monVar.Name);
            result = result.Replace("%Description%", monVar.Description);
            result = result.Replace("%DataType%", monVar.DataType.ToString());
            result = result.Replace("%CompuMethod%", monVar.Reference);
            // The address and extension use ToString rather than GetHexString, so they are not
            // written with a 0x prefix by this method.
            result = result.Replace("%Address%", monVar.Address.ToString());
            result = result.Replace("%AddressExtension%", monVar.AddressExtension.ToString());

            return result;
        }


        #endregion

        #region AML Generation

        /// <summary>
        /// Gets the AML definitions for ETK_XETK and GDI/FRS data.
        /// </summary>
        /// <param name="mergeToXcpMode">if sets to <see langword="true"/> then only ETK_XETK definition will generated.</param>
        /// <returns>complete AML data</returns>
        private string GetAmlDefinitions(bool mergeToXcpMode)
        {
            // Collects up to three AML blocks, in the order ETK/XETK, XCP, DMA/STIM, each followed
            // by CRLF when non-empty.
            StringBuilder amlFileMerge = new StringBuilder();

            string content = this.GetEtkXetkAmlDefinition();
            if (!string.IsNullOrEmpty(content))
            {
                amlFileMerge.Append(content);
                amlFileMerge.Append("\r\n");
            }

            if (!mergeToXcpMode)
            {
                content = this.GetXcpAmlDefinition();
                if (!string.IsNullOrEmpty(content))
                {
                    amlFileMerge.Append(content);
                    amlFileMerge.Append("\r\n");
                }
            }

            content = this.GetSynchronizedDmaStimAmlDefinition();
            if (!string.IsNullOrEmpty(content))
            {
                amlFileMerge.Append(content);
                amlFileMerge.Append("\r\n");
            }

            // Trim drops the final CRLF; with every section disabled, the result is an empty
            // string.
            return amlFileMerge.ToString().Trim();
        }

        /// <summary>
        /// Gets the ETK_XETK Aml definition depending on the AML version defined in ETKConfig.
        /// </summary>
        /// <returns>ETK_XETK Aml template Data</returns>
        private string GetEtkXetkAmlDefinition()
        {
            // Returns null when ETK/XETK export is off, and GetAmlDefinitions then skips this
            // block.
            if(!_generateEtkXetkData)
            {
                return null;
            }

            string result = A2L_IF_DATA_DEFINITION.Replace("%IfData%", "ETK_XETK");
            string amlTemplateDir = GetAmlTemplateDirectory();
            // The version value comes from the ETK/XETK generator, which was initialized in the
            // constructor.
            uint version = _etkXetkGenerator.AMLVersion;
            string amlTemplate = null;

            // Each listed version selects its own template file; a version not listed leaves
            // amlTemplate null.
            switch (version)
            {
                case 65536: // 1.0
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V100.aml");
                    break;
                case 65537: // 1.0.1
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V101.aml");
                    break;
                case 65792: // 1.1
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V110.aml");
                    break;
                case 66048: // 1.2
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V120.aml");
                    break;
                case 66304: // 1.3
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V130.aml");
                    break;
                case 131072: // 2.0
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V200.aml");
                    break;
                case 131328: // 2.1
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V210.aml");
                    break;
                case 131584: // 2.2
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V220.aml");
                    break;
                case 131585: // 2.2.1
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V221.aml");
                    break;
                case 131840: // 2.3
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V230.aml");
                    break;
                case 132096: // 2.4
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V240.aml");
                    break;
                case 132352: // 2.5
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V250.aml");
                    break;
                case 132608: // 2.6
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V260.aml");
                    break;
                case 132864: // 2.7
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V270.aml");
                    break;
                case 133120: // 2.8
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V280.aml");
                    break;
                case 133376: // 2.9
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V290.aml");
                    break;
                case 133632: // 2.10
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V2100.aml");
                    break;
                case 133888: // 2.11
                    amlTemplate = Path.Combine(amlTemplateDir, "ETK_XETK_V2110.aml");
                    break;
                default:
                    break;
            }

            // A missing file, or an unlisted version, yields a "not found" comment instead of AML
            // text, so export continues.
            if (!string.IsNullOrEmpty(amlTemplate) && File.Exists(amlTemplate))
            {
                result = result.Replace("%Content%", File.ReadAllText(amlTemplate));
            }
            else
            {
                result = result.Replace("%Content%", "/* ETK_XETK AML file not found! */");
            }

            return result;
        }

        /// <summary>
        /// Gets the XCPplus Aml definition depending on the AML version defined in ETKConfig.
        /// </summary>
        /// <returns>XCPplus Aml template Data</returns>
        private string GetXcpAmlDefinition()
        {
            if(!_generateXcpData)
            {
                return null;
            }

            // The IF_DATA keyword in the heading comes from the XCP generator rather than a fixed
            // string.
            string result = A2L_IF_DATA_DEFINITION.Replace("%IfData%", this._xcpGenerator.IfDataKeyWord);
            string amlTemplate = null;

            // Only version 256 selects XCP_V10.aml; every other value, including a version never
            // set, selects XCPplus.aml.
            if (this._xcpGenerator.AMLVersion == 256)
            {
                amlTemplate = Path.Combine(this.GetAmlTemplateDirectory(), "XCP_V10.aml");
            }
            else
            {
                amlTemplate = Path.Combine(this.GetAmlTemplateDirectory(), "XCPplus.aml");
            }

            if (File.Exists(amlTemplate))
            {
                result = result.Replace("%Content%", File.ReadAllText(amlTemplate));
            }
            else
            {
                result = result.Replace("%Content%", "/* XCP AML file not found! */");
            }

            return result;
        }

        /// <summary>
        /// Gets the needed type definitions "XCPDefs" for the A2L file.
        /// </summary>
        /// <returns>The type definitions for the A2L file.</returns>
        private string GetXcpStructureDefinitions()
        {
            if(!_generateXcpData)
            {
                return null;
            }

            string amlTemplate;
            // The toggle is checked on each call; when it is on, one fixed definition file is used
            // and the AML version is ignored.
            QuaneRix.FeatureToggle.FeatureToggle ecuStateFeature = new QuaneRix.FeatureToggle.FeatureToggle("UrbanTurtle_437596_Xcp13ExtensionsForEcuStates");
            if (ecuStateFeature.Value)
            {
                 amlTemplate = Path.Combine(this.GetAmlTemplateDirectory(), "XCP_Def_V1_0_3.aml");
            }
            else
            {
                // A version not listed falls back to the 1.0 definitions file.
                switch (this._xcpGenerator.AMLVersion)
                {
                    case 256:   // 1.0
                        amlTemplate = Path.Combine(this.GetAmlTemplateDirectory(), "XCP_Defs_V10.aml");
                        break;
                    case 257:   // 1.1
                        amlTemplate = Path.Combine(this.GetAmlTemplateDirectory(), "XCP_Defs_V11.aml");
                        break;
                    case 258:   // 1.2
                        amlTemplate = Path.Combine(this.GetAmlTemplateDirectory(), "XCP_Defs_V12.aml");
                        break;
                    case 259:   // 1.3
                        amlTemplate = Path.Combine(this.GetAmlTemplateDirectory(), "XCP_Defs_V13.aml");
                        break;
                    case 260:   // 1.4
                        amlTemplate = Path.Combine(this.GetAmlTemplateDirectory(), "XCP_Defs_V14.aml");
                        break;
                    case 261:   // 1.5
                        amlTemplate = Path.Combine(this.GetAmlTemplateDirectory(), "XCP_Defs_V15.aml");
                        break;
                    default:
                        amlTemplate = Path.Combine(this.GetAmlTemplateDirectory(), "XCP_Defs_V10.aml");
                        break;
                }
            }
            // The generator's structural definition holds a %Content% token, which receives the
            // file text.
            string result = this._xcpGenerator.GetStructuralDefinition();

            if (File.Exists(amlTemplate))
            {
                result = result.Replace("%Content%", File.ReadAllText(amlTemplate)); 
            }
            else
            {
                // A missing definitions file is replaced by a comment, so the A2ML section still
                // gets text.
                result = result.Replace("%Content%", "/* XCP structure file not found */");
            }

            return result;
        }

        /// <summary>
        /// Gets the SYNCHRONIZED_DMA_STIM Aml definition.
        /// </summary>
        /// <returns>SYNCHRONIZED_DMA_STIM Aml template Data</returns>
        private string GetSynchronizedDmaStimAmlDefinition()
        {
            if(!_generateSyncDmaStimData)
            {
                return null;
            }

            string result = A2L_IF_DATA_DEFINITION.Replace("%IfData%", "SYNCHRONIZED_DMA_STIM");
            // A single fixed template file serves DMA/STIM; no version is checked.
            string amlTemplate = Path.Combine(this.GetAmlTemplateDirectory(), "SYNC_DMA_STIM_V100.aml");

            if(File.Exists(amlTemplate))
            {
                result = result.Replace("%Content%", File.ReadAllText(amlTemplate));
            }
            else
            {
                result = result.Replace("%Content%", "/* SYNCHRONIZED_DMA_STIM AML file not found */");
            }

            return result;
        }

        /// <summary>
        /// Gets the directory which contains all AML templates.
        /// </summary>
        /// <returns>full path of the AML template directory</returns>
        private string GetAmlTemplateDirectory()
        {
            // The template directory sits under the application directory, and the subpath uses a
            // backslash separator as written.
            return Path.Combine(TempFiles.ApplicationDirectory, "Template\\AML");
        }

        #endregion
        #region private helper functions

        /// <summary>
        /// Gets the hexadecimal number string from a given number
        /// </summary>
        /// <param name="number">to convert</param>
        /// <returns>A2L conform number</returns>
        private string GetHexString(UInt64 number)
        {
            // Uppercase hex without padding and with a 0x prefix; for example, 255 becomes "0xFF"
            // and 0 becomes "0x0".
            return string.Format("0x{0:X}", number);
        }

        #endregion

        #region private variables
        /// <summary>
        /// The helper generators are created by field initializers and set up through Initialize in
        /// the constructor.
        /// </summary>
        private EtkXetkA2lInfoGenerator _etkXetkGenerator = new EtkXetkA2lInfoGenerator();
        private BypassA2lInfoGenerator _bypassGenerator = new BypassA2lInfoGenerator();
        private XcpA2lInfoGenerator _xcpGenerator = new XcpA2lInfoGenerator();
        /// <summary>
        /// Kept so that CreateA2LData can read the Tcp and Udp settings when it runs.
        /// </summary>
        private readonly IA2LExportSettings _exportSettings;
        /// <summary>
        /// Section switches copied in the constructor and read by every method that writes or
        /// removes an ETK/XETK, XCP or DMA/STIM section.
        /// </summary>
        private bool _generateEtkXetkData;
        private bool _generateXcpData;
        private bool _generateSyncDmaStimData;
        #endregion
    }
}
