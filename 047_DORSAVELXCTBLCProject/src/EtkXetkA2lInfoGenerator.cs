/*
 * Turns an ETK/XETK data object into A2L text by filling string templates. Most templates hold
 * %Name% placeholders that a Create method fills with String.Replace. A few hold {n} slots that
 * string.Format fills instead. A placeholder replaced with null or "" disappears, and that is how
 * optional keywords and blocks are left out. Initialize must run first: it stores the data object
 * and the selected AML version, which CreateDeviceList, CreateTPBlob, CreateRasters and the raster
 * and memory-segment builders all read. The top-level builders call the smaller ones and splice
 * their output into their own templates, and the version decides which template variant and
 * keywords are used.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// A caller uses one instance per export: call Initialize, then the top-level Create methods.
    /// The instance keeps no output state of its own between calls, only the data object, the AML
    /// version and the DISTAB version.
    /// </summary>
    public class EtkXetkA2lInfoGenerator
    {
        // formatting internal info as a2l file
        // A2L entry formats
        #region A2L_Entry_Formats
        private const string A2L_ADDRESS_MAPPING = "/begin ADDRESS_MAPPING\r\n%A2LAddress%\r\n%DeviceAddress%\r\n%Length%\r\n%Ref%" +
            "/end ADDRESS_MAPPING\r\n";
        /// <summary>
        /// Uses {0}..{4} slots, not %Name% placeholders, because CreateCalibrationWakeup fills it
        /// with String.Format. The argument order there must match these slot numbers. Any literal
        /// brace added to this text would make Format throw. Slot {4} takes the device reference,
        /// which is either empty or ends with its own line break, so "/end" follows it directly.
        /// </summary>
        private const string A2L_CAL_WAKEUP = "/begin CAL_WAKEUP\r\nCAL_WAKEUP_PIN {0} \r\nCAL_TOOL_PRESENT\r\n{1}\r\n{2}\r\n{3}\r\n{4}" +
            "/end CAL_WAKEUP\r\n";
        /// <summary>
        /// Filled positionally by string.Format in CreateCodeCheck, so the same brace rule applies.
        /// The trailing blank line separates this block from whatever TP_BLOB places after it.
        /// </summary>
        private const string A2L_CODE_CHECK = "/begin CODE_CHK\r\n{0}\r\n{1}\r\n{2}\r\nPATTERN_REFRESH_TIMEOUT {3}\r\nERROR_BEHAVIOR {4}\r\n" +
            "/end CODE_CHK\r\n\r\n";
        /// <summary>
        /// %Wait%, %Ready% and %Ref% sit side by side with no separators. Each replacement is
        /// either empty or a full line ending in \r\n, so absent parts leave no blank lines behind.
        /// </summary>
        private const string A2L_COLDSTART_HANDSHAKE = "/begin COLDSTART_HANDSHAKE\r\n%Address%\r\n%Wait%%Ready%%Ref%/end COLDSTART_HANDSHAKE\r\n\r\n";
        /// <summary>
        /// Shared CONFIG line used by devices, trace windows, trace triggers, data freeze and
        /// raster specifics. For example, PARAMETER Mode and VALUE 1 give: CONFIG "Mode" "1"
        /// followed by a line break.
        /// </summary>
        private const string A2L_CONFIG_ITEM = "CONFIG \"%Key%\" \"%Value%\"\r\n";
        private const string A2L_CORE_PERFORMANCE = "CORE_PERFORMANCE %Core% %Vars% %Bytes%\r\n";
        private const string A2L_DATA_ACQUISITION = "/begin DATA_ACQUISITION\r\n%PriorityRanges%%Ref%/end DATA_ACQUISITION\r\n";
        private const string A2L_DATA_FREEZE = "/begin DATA_FREEZE\r\n%Configs%/end DATA_FREEZE\r\n";
        /// <summary>
        /// Device-list layout chosen by CreateDeviceList for AML versions below 2.5.0. It carries a
        /// fixed RASTER_CHECK block after the devices.
        /// </summary>
        private const string A2L_DEVICE_LIST_OLD = "/begin ETK_XETK_LIST\r\n%Version%%ProjectId%\r\n%Device%\r\n\r\n/begin RASTER_CHECK\r\nOFFLINE_DEVICE " +
            "1\r\nONLINE_RESPECT_OFFLINE_LIMIT\r\n/end RASTER_CHECK\r\n\r\n/end ETK_XETK_LIST\r\n";
        /// <summary>
        /// Device-list layout for AML 2.5.0 and later, without the RASTER_CHECK block. Both layouts
        /// place %Device% right after a line break, which the final cleanup in CreateDeviceList
        /// relies on.
        /// </summary>
        private const string A2L_DEVICE_LIST = "/begin ETK_XETK_LIST\r\n%Version%%ProjectId%\r\n%Device%\r\n\r\n" +
            "\r\n\r\n/end ETK_XETK_LIST\r\n";
        private const string A2L_DEVICE_REF = "ETK_XETK_REF %Ref%\r\n";
        private const string A2L_ECU_EVENT_LIST = "/begin ECU_EVENT_LIST\r\n%StartAddress%\r\n/end ECU_EVENT_LIST\r\n";
        private const string A2L_ECU_ID = "ECU_ID %id%";
        private const string A2L_ECU_PROPERTY = "/begin ECU_PROPERTY\r\n%OverallPerformance%%CorePerformances%/end ECU_PROPERTY\r\n";
        /// <summary>
        /// ETK devices always get the fixed INTERFACE_SPEED_100MBIT line. The other device kinds go
        /// through A2L_DEVICE_SECTION instead.
        /// </summary>
        private const string A2L_ETK_DEVICE = "/begin ETK\r\n%ID%\r\nINTERFACE_SPEED_100MBIT\r\n\r\n%CFG%\r\n%DISPLAY_NAME%\r\n/end ETK\r\n";
        private const string A2L_EVENT_AREA = "/begin EVENT_CONFIG_OUTPUT_AREA\r\n%EventStart%\r\n%EventSize%\r\n%OutputStart%\r\n%OutputSize%" +
            "\r\n%DistabMemId%\r\n/end EVENT_CONFIG_OUTPUT_AREA\r\n";
        private const string A2L_OVERALL_PERFORMANCE = "OVERALL_PERFORMANCE %Vars% %Bytes%\r\n";
        private const string A2L_PAGE_SWITCH_ADV_CODE_CHECK_WP_ADDRESS = "CODE_CHK_PATTERN_WP {0}\r\n";
        /// <summary>
        /// %Version% here is the page-switch method version written in hex, not the AML version.
        /// %Mailbox%, %Octs%, %Omd%, %Ebc% and %AdvCodeCheckWpAddress% are each either empty or
        /// complete lines, so they can be chained without separators.
        /// </summary>
        private const string A2L_PAGE_SWITCH_METHOD = "/begin PAGE_SWITCH_METHOD\r\n%Version%\r\n%Mailbox%AUTOSTART_BEHAVIOR %AutostartBehavior%\r\n" +
            "%Octs%%Omd%%Ebc%%AdvCodeCheckWpAddress%%Ref%/end PAGE_SWITCH_METHOD\r\n\r\n";
        private const string A2L_PAGE_SWITCH_MAILBOX = "MAILBOX\r\n%PageSwitchMailboxVersion%\r\n%PageSwitchMailboxSetupTime%\r\n%PageSwitchMailboxAddress%\r\n";
        private const string A2L_PAGE_SWITCH_OCTS = "OCT_WORKINGPAGE\r\n%WpType%\r\n%WpAddress%\r\n%WpMaxLen%\r\nOCT_REFERENCEPAGE\r\n%RpType%" +
            "\r\n%RpAddress%\r\n%RpMaxLen%\r\n";
        private const string A2L_PAGE_SWITCH_OMD = "OMD\r\n%Address%\r\n%Cid%\r\n%Version%\r\n%MaxLen%\r\n%EmuCount%\r\n";
        private const string A2L_PAGE_SWITCH_EBC = "EBC\r\n%Address%\r\n%Cid%\r\n%Version%\r\n%MaxLen%\r\n";
        private const string A2L_PRIORITY_RANGE = "PRIORITY_RANGE %First% %Last%\r\n";
        private const string A2L_PROJECT_IDENTIFICATION = "PROJECT_IDENTIFICATION \"%ProjectId%\"\r\n\r\n";
        private const string A2L_RASTER = "/begin SOURCE\r\n\"%Name%\"\r\n%CseUnit%\r\n%CsePeriod%\r\n/begin QP_BLOB\r\n%Version%%Id%\r\n%Prio%\r\n%MinTime%\r\n" +
            "%Specifics%/end QP_BLOB\r\n/end SOURCE\r\n";
        private const string A2L_RASTER_LIST = "%Rasters%\r\n";
        private const string A2L_RASTER_BYPASS = "/begin BYPASS_LAYOUT\r\n%Address%\r\n%Length%\r\n/end BYPASS_LAYOUT\r\n";
        private const string A2L_RASTER_DISTAB = "/begin DISTAB_LAYOUT\r\n%TableAddress%\r\n%TableCount%\r\n%OutputAddress%\r\n%OutputLength%\r\n/end DISTAB_LAYOUT\r\n";
        private const string A2L_RASTER_ECU_PROPERTY = "/begin ECU_PROPERTY\r\nPERFORMANCE %Core% %Vars% %Bytes%\r\n%NotAllowedList%/end ECU_PROPERTY\r\n";
        /// <summary>
        /// Layout for AML 2.2.1 and later, with the device reference (%Ref%) placed last, after the
        /// ECU property.
        /// </summary>
        private const string A2L_RASTER_SPECIFIC = "/begin ETK_XETK_SPECIFIC\r\n%Trigger%\r\n%CFG%%Distab%%Bypass%%Reserved%%EcuProperty%%Ref%/end ETK_XETK_SPECIFIC\r\n";
        /// <summary>
        /// Layout below AML 2.2.1, with %Ref% right after the bypass layout and before the reserved
        /// marker and the ECU property. Both layouts use the same placeholders, so
        /// CreateRasterSpecific fills either one the same way.
        /// </summary>
        private const string A2L_RASTER_SPECIFIC_PRE221 = "/begin ETK_XETK_SPECIFIC\r\n%Trigger%\r\n%CFG%%Distab%%Bypass%%Ref%%Reserved%" +
            "%EcuProperty%/end ETK_XETK_SPECIFIC\r\n";
        /// <summary>
        /// Has no trailing line break; the raster-specific template adds "\r\n" after %Trigger%.
        /// When type and flag are both empty the second line is a single space.
        /// </summary>
        private const string A2L_RASTER_TRIGGER = "%RasterTrigger% %Id%\r\n%Type% %Flag%";
        private const string A2L_READY_PATTERN = "READY %ReadyPattern%\r\n";
        private const string A2L_MEMORY_ACCESS = "/begin ETK_XETK_ACCESS\r\n%Type%\r\nPHYSICAL_ADDRESS %Physical%\r\n%Ref%/end ETK_XETK_ACCESS\r\n";
        private const string A2L_MEMORY_SOFTWARE_REVISION = "/begin SOFTWARE_REVISION\r\n%Address%\r\n\"%Pattern%\"\r\n/end SOFTWARE_REVISION\r\n";
        /// <summary>
        /// Starts with a line break so the block sits on its own line after the caller's text.
        /// CreateEtkXetkMemorySegmentSections removes the begin/end pair when every part inside it
        /// comes out empty.
        /// </summary>
        private const string A2L_MEMORY_SEGMENT_IF_DATA = "\r\n/begin IF_DATA ETK_XETK\r\n%AddressMapping%%Access%%SoftwareRevision%%WADU%%TraceWindows%/end IF_DATA\r\n";
        private const string A2L_ML_ECU_DATA = "/begin ML_ECU_DATA\r\n%Index%\r\n%PerformanceLimit%/end ML_ECU_DATA\r\n";
        private const string A2L_ML_ECU_PERFORMANCE_LIMIT = "PERFORMANCE_LIMIT %PerformanceLimit%\r\n";
        private const string A2L_TABLE_ALIGNMENT = "TABLE_ALIGNMENT %Val%\r\n";
        private const string A2L_TIMER = "TIMER %Id% %Period%\r\n";
        private const string A2L_TIMER_CFG = "/begin TIMER_CFG\r\n%Timers%/end TIMER_CFG\r\n";
        /// <summary>
        /// The order of placeholders here fixes the order of the TP_BLOB sub-blocks in the output.
        /// CreateTPBlob replaces every one of them, with null where a part is absent.
        /// </summary>
        private const string A2L_TP_BLOB = "/begin TP_BLOB\r\n%Version%%ByteOrder%\r\n%MlEcuData%%DistabCfg%\r\n%TSBA%%EcuEventList%" +
            "%TableAlignment%%EventArea%%DataAcq%%EcuProperty%%HwTrigger%%Timer%%Trace%%PSM%%ColdstartHandshake%%CalWakeUp%%AdvCodeCheck%" +
            "%DataFreeze%/end TP_BLOB\r\n";
        /// <summary>
        /// Ends without a line break because the TP_BLOB template puts "\r\n" right after
        /// %DistabCfg%.
        /// </summary>
        private const string A2L_TP_BLOB_DISTAB_CFG = "/begin DISTAB_CFG\r\n%DistabVersion%\r\n/end DISTAB_CFG";
        private const string A2L_TRACE_TRIGGER = "TRACE_TRIGGER %Id% %Address%\r\n%Config%%ECU_ID%";
        private const string A2L_TRACE_TRIGGER_CFG = "/begin TRACE_TRIGGER_CFG\r\n%TraceTrigger%/end TRACE_TRIGGER_CFG\r\n";
        private const string A2L_TRACE_WINDOW = "/begin TRACE_WINDOW\r\n%StartAddress%\r\n%Size%\r\n%PhysicalAddress%%Config%\r\n%Ref%/end TRACE_WINDOW\r\n";
        private const string A2L_TRIGGER = "TRIGGER %Nbr% %Type% %EcuId%\r\n";
        private const string A2L_TRIGGER_CFG = "/begin TRIGGER_CFG\r\n%Triggers%%Ref%/end TRIGGER_CFG\r\n";
        private const string A2L_TRIGGER_SEG_BASE = "/begin TRIGGER_SEGMENT_BASE\r\n%Address%\r\n%Ref%/end TRIGGER_SEGMENT_BASE\r\n";
        private const string A2L_WAIT_PATTERN = "WAIT %WaitPattern%\r\n";
        private const string A2L_WRITE_AT_DATA_UPDATE = "WRITE_AT_DATA_UPDATE %Value%\r\n";
        /// <summary>
        /// %SectionName% appears twice, so one Replace sets both the begin and the end keyword.
        /// Examples are XETK, XETKM, FETK, FETKM and METK.
        /// </summary>
        private const string A2L_DEVICE_SECTION = "/begin %SectionName%\r\n%ID%\r\n%CFG%\r\n%DISPLAY_NAME%\r\n/end %SectionName%\r\n";
        #endregion

        /// <summary>
        /// Packed as 0x00MMmmpp, one byte each for major, minor and patch, e.g. 0x00020201 is
        /// 2.2.1. Every version gate in this class compares against numbers in this form.
        /// </summary>
        private uint _amlVersion;
        /// <summary>
        /// Set in Initialize from TP_BLOB.DISTAB_CFG.VERSION and left unchanged when that block is
        /// absent. CreateDistabLayout reads it.
        /// </summary>
        private uint _distabVerion;
        /// <summary>
        /// The source data, set by Initialize. The top-level builders dereference it and its
        /// members.
        /// </summary>
        private ETK_XETK_DATA _ohiData;

        public uint AMLVersion
        {
            get { return _amlVersion; }
        }

        /// <summary>
        /// Rebuilds a dotted version string from the packed number. For example, 0x20500 formats as
        /// "20500", five digits, and gets a leading zero to become "020500". Its byte pairs 02, 05
        /// and 00 then parse as hex into "2.5.0".
        /// </summary>
        private string A2LVersion
        {
            get
            {
                string version = AMLVersion.ToString("X");

                // Only one zero is added, which covers packed values whose major part is a single
                // hex digit (five digits in total).
                if (version.Length < 6)
                {
                    version = "0" + version;
                }

                //Major
                uint major = Convert.ToUInt32(version.Substring(0, 2), 16);

                //Minor
                uint minor = Convert.ToUInt32(version.Substring(2, 2), 16);

                //Patch Level
                uint patchLevel = Convert.ToUInt32(version.Substring(4, 2), 16);

                return string.Format("{0}.{1}.{2}", major, minor, patchLevel);
            }
        }

        /// <summary>
        /// Must be called before any builder that reads the stored data or version. The AML version
        /// comes from the export settings, not from the data object.
        /// </summary>
        public void Initialize(ETK_XETK_DATA ohiData, IA2LExportSettings exportSettings)
        {
            // Retrieve AML version from export settings
            _amlVersion = exportSettings.SelectedEtkXetkAmlVersion;
            _ohiData = ohiData;

            // The DISTAB version is read only when both TP_BLOB and its DISTAB_CFG exist.
            if (ohiData.TP_BLOB != null && ohiData.TP_BLOB.DISTAB_CFG != null)
            {
                _distabVerion = ohiData.TP_BLOB.DISTAB_CFG.VERSION;
            }
        }

        public string GetEtkXetkComment()
        {
            // The version in this comment text comes from A2LVersion, so it follows the selected
            // export setting.
            return string.Format("The A2L entries contained in this file are conform to the AML ETK_XETK {0}", A2LVersion);
        }

        public string CreateConfigFeature(ETK_XETK_DEVICESXETKCONFIG ohiFeature)
        {
            // The three typed overloads and the dynamic variant produce identical text; they
            // differ only in the parameter type they accept.
            string a2l = A2L_CONFIG_ITEM;

            a2l = a2l.Replace("%Key%", ohiFeature.PARAMETER);
            a2l = a2l.Replace("%Value%", ohiFeature.VALUE);

            return a2l;
        }

        /// <summary>
        /// Members are bound at run time through dynamic. An object without PARAMETER or VALUE
        /// members raises a RuntimeBinderException here rather than a compile error.
        /// CreateDeviceSection relies on this to serve several device types.
        /// </summary>
        public string CreateConfigFeatureGeneric(dynamic ohiFeature)
        {
            string a2l = A2L_CONFIG_ITEM;
            a2l = a2l.Replace("%Key%", ohiFeature.PARAMETER);
            a2l = a2l.Replace("%Value%", ohiFeature.VALUE);

            return a2l;
        }

        public string CreateConfigFeature(ETK_XETK_DEVICESFETKCONFIG ohiFeature)
        {
            string a2l = A2L_CONFIG_ITEM;

            a2l = a2l.Replace("%Key%", ohiFeature.PARAMETER);
            a2l = a2l.Replace("%Value%", ohiFeature.VALUE);

            return a2l;
        }

        public string CreateConfigFeature(ETK_XETK_DEVICESETKCONFIG ohiFeature)
        {
            string a2l = A2L_CONFIG_ITEM;

            a2l = a2l.Replace("%Key%", ohiFeature.PARAMETER);
            a2l = a2l.Replace("%Value%", ohiFeature.VALUE);

            return a2l;
        }

        // Private functions
        private string ExtractDisplayName(string a2l, string displayName)
        {
            // Only an exactly empty name drops the DISPLAY_NAME line. Any other value is written
            // inside quotes, e.g. Board gives: DISPLAY_NAME "Board".
            if (displayName == "")
            {
                a2l = a2l.Replace("%DISPLAY_NAME%", "");
            }
            else
            {
                a2l = a2l.Replace("%DISPLAY_NAME%", "DISPLAY_NAME \"" + displayName + "\"");
            }

            return a2l;
        }

        // Public functions
        public string CreateDeviceSection(dynamic ohiDevice, string sectionName)
        {
            // Works on any device object exposing DEVICE_ID, XETK_CONFIG_PAIRS and DISPLAY_NAME;
            // the members are resolved at run time through dynamic.
            string a2l = A2L_DEVICE_SECTION.Replace("%SectionName%", sectionName);
            a2l = a2l.Replace("%ID%", ohiDevice.DEVICE_ID.ToString());

            // Device specific configurations
            foreach (dynamic config in ohiDevice.XETK_CONFIG_PAIRS)
            {
                // Each config line is inserted in front of a fresh %CFG% marker, so the pairs keep
                // their input order and the marker stays last. Each config line ends in \r\n, so
                // the marker always follows a complete line.
                a2l = a2l.Replace("%CFG%", CreateConfigFeatureGeneric(config) + "%CFG%");
            }

            // Removes the leftover marker together with the template's own line break after it.
            // With no pairs, this leaves the ID line followed directly by the display-name line.
            a2l = a2l.Replace("%CFG%\r\n", "");
            a2l = ExtractDisplayName(a2l, ohiDevice.DISPLAY_NAME);

            return a2l;
        }

        public string CreateEtkDevice(ETK_XETK_DEVICESETK ohiEtk)
        {
            // Same placeholder scheme as CreateDeviceSection, but typed for ETK devices and using
            // the fixed ETK template.
            string a2l = A2L_ETK_DEVICE.Replace("%ID%", ohiEtk.DEVICE_ID.ToString());

            // Device specific configurations
            foreach (ETK_XETK_DEVICESETKCONFIG config in ohiEtk.XETK_CONFIG_PAIRS)
            {
                a2l = a2l.Replace("%CFG%", CreateConfigFeature(config) + "%CFG%");
            }

            a2l = a2l.Replace("%CFG%\r\n", "");
            a2l = ExtractDisplayName(a2l, ohiEtk.DISPLAY_NAME);

            return a2l;
        }

        public string CreateDeviceList()
        {
            ETK_XETK_DEVICES ohiDevices = _ohiData.ETK_XETK_DEVICES;

            string a2l = A2L_DEVICE_LIST;
            // Below 2.5.0 the older layout with the RASTER_CHECK block is used. The version line
            // chosen below goes into whichever layout was picked.
            if (_amlVersion < 0x00020500u)
            {
                a2l = A2L_DEVICE_LIST_OLD;
            }

            // Version
            if (_amlVersion < 0x00010100u)
            {
                // Below 1.1.0 no version keyword is written at all. Every exact version from 1.1.0
                // to 2.10.0 gets its own keyword.
                a2l = a2l.Replace("%Version%", null);
            }
            else if (_amlVersion == 0x00010100)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_1_1_0\r\n");
            }
            else if (_amlVersion == 0x00010200)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_1_2_0\r\n");
            }
            else if (_amlVersion == 0x00010300)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_1_3_0\r\n");
            }
            else if (_amlVersion == 0x00020000)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_2_0_0\r\n");
            }
            else if (_amlVersion == 0x00020100)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_2_1_0\r\n");
            }
            else if (_amlVersion == 0x00020200)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_2_2_0\r\n");
            }
            else if (_amlVersion == 0x00020201)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_2_2_1\r\n");
            }
            else if (_amlVersion == 0x00020300)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_2_3_0\r\n");
            }
            else if (_amlVersion == 0x00020400)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_2_4_0\r\n");
            }
            else if (_amlVersion == 0x00020500)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_2_5_0\r\n");
            }
            else if (_amlVersion == 0x00020600)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_2_6_0\r\n");
            }
            else if (_amlVersion == 0x00020700)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_2_7_0\r\n");
            }
            else if (_amlVersion == 0x00020800)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_2_8_0\r\n");
            }
            else if (_amlVersion == 0x00020900)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_2_9_0\r\n");
            }
            else if (_amlVersion == 0x00020A00)
            {
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_2_10_0\r\n");
            }
            else
            {
                // Any value not matched above, including 0x00020B00 or an unlisted patch level
                // such as 0x00020501, is written as version 2.11.0.
                a2l = a2l.Replace("%Version%", "ETK_XETK_AML_VERSION_2_11_0\r\n");
            }

            //ProjectId
            if (_amlVersion >= 0x00020000u &&
                !string.IsNullOrEmpty(_ohiData.PROJECT_ID) &&
                (!"abeaa27a-0b59-409d-b1ff-242852d18d55".Equals(_ohiData.PROJECT_ID)))
            {
                // PROJECT_IDENTIFICATION is written only from AML 2.0.0 on, and only when the ID
                // is non-empty and differs from the fixed literal tested above. Its replacement
                // ends in a blank line.
                string projectIdLine = A2L_PROJECT_IDENTIFICATION.Replace("%ProjectId%", _ohiData.PROJECT_ID);
                a2l = a2l.Replace("%ProjectId%", projectIdLine);
            }
            else
            {
                a2l = a2l.Replace("%ProjectId%", null);
            }

            // Device list
            if (_amlVersion >= 0x00010300u)
            {
                // ETK devices are listed only from AML 1.3.0 on. The other device kinds below are
                // listed for every version, apart from METK.
                foreach (ETK_XETK_DEVICESETK tempEtk in ohiDevices.ETKS)
                {
                    // Each device is appended before a re-added "\r\n%Device%". Since each section
                    // ends with "\r\n", every device is followed by a blank line and the marker
                    // moves to the end.
                    a2l = a2l.Replace("%Device%", CreateEtkDevice(tempEtk) + "\r\n%Device%");
                }
            }

            // Device kinds are written in a fixed order: ETK, XETK, XETKM, FETK, FETKM, then METK.
            // Within a kind, the input array order is kept.
            foreach (ETK_XETK_DEVICESXETK tempXetk in ohiDevices.XETKS)
            {
                a2l = a2l.Replace("%Device%", CreateDeviceSection(tempXetk, "XETK") + "\r\n%Device%");
            }

            foreach (ETK_XETK_DEVICESXETKM tempXetkm in ohiDevices.XETKMS)
            {
                a2l = a2l.Replace("%Device%", CreateDeviceSection(tempXetkm, "XETKM") + "\r\n%Device%");
            }

            foreach (ETK_XETK_DEVICESFETK tempFetk in ohiDevices.FETKS)
            {
                a2l = a2l.Replace("%Device%", CreateDeviceSection(tempFetk, "FETK") + "\r\n%Device%");
            }

            foreach (ETK_XETK_DEVICESFETKM tempFetkm in ohiDevices.FETKMS)
            {
                a2l = a2l.Replace("%Device%", CreateDeviceSection(tempFetkm, "FETKM") + "\r\n%Device%");
            }

            if (_amlVersion >= 0x00020B00u)
            {
                // METK devices are written only from AML 2.11.0 on (0x00020B00).
                foreach (ETK_XETK_DEVICESMETK tempMetk in ohiDevices.METKS)
                {
                    a2l = a2l.Replace("%Device%", CreateDeviceSection(tempMetk, "METK") + "\r\n%Device%");
                }
            }
            // The remaining marker is always preceded by two line breaks, whether a device, the
            // project line or the template text sits before it. For example, with no devices and
            // version 2.5.0, "...VERSION_2_5_0\r\n" plus "\r\n%Device%" matches. Removing it
            // leaves exactly one blank line before the closing part of the template.
            a2l = a2l.Replace("\r\n\r\n%Device%", "");

            return a2l;
        }

        public string CreateEtkXetkMemorySegmentSections(MEMORY_SEGMENT ohiSegment)
        {
            // Builds the IF_DATA ETK_XETK block for one memory segment. The order of parts is
            // fixed by the template: address mappings, accesses, software revision,
            // write-at-data-update, then trace windows.
            string a2l = A2L_MEMORY_SEGMENT_IF_DATA;
            string addressMapping = CreateAddressMappings(ohiSegment);
            a2l = a2l.Replace("%AddressMapping%", addressMapping);

            string access = CreateMemorySegmentAccesses(ohiSegment);
            a2l = a2l.Replace("%Access%", access);

            string softwareRevision = CreateMemorySegmentSoftwareRevision(ohiSegment);
            a2l = a2l.Replace("%SoftwareRevision%", softwareRevision);

            // Returns null unless the flag is marked as specified, which drops the
            // WRITE_AT_DATA_UPDATE line.
            string wadu = CreateWriteAtDataUpdate(ohiSegment);
            a2l = a2l.Replace("%WADU%", wadu);

            // Represents the Trace Window specified on the memory segment
            string tracewindows;
            // Trace windows are written only from AML 1.1.0 on.
            if (_amlVersion < 0x00010100)
            {
                tracewindows = null;
            }
            else
            {
                tracewindows = CreateTraceWindows(ohiSegment);
            }
            // After this, every placeholder is filled. If every part came back null or empty, the
            // Replace below removes the empty wrapper, leaving only the leading "\r\n".
            a2l = a2l.Replace("%TraceWindows%", tracewindows);

            // Clean-up unnecessary IF_DATA fragment
            a2l = a2l.Replace("/begin IF_DATA ETK_XETK\r\n/end IF_DATA\r\n", "");

            return a2l;
        }

        private string CreateWriteAtDataUpdate(MEMORY_SEGMENT ohiSegment)
        {
            // The Specified flag, not the value, decides whether the line appears, so a specified
            // value of zero or false is still written.
            string result = null;
            if (ohiSegment.IF_DATA_ETK_XETK != null &&
                ohiSegment.IF_DATA_ETK_XETK.WRITE_AT_DATA_UPDATESpecified)
            {
                result = A2L_WRITE_AT_DATA_UPDATE.Replace("%Value%", ohiSegment.IF_DATA_ETK_XETK.WRITE_AT_DATA_UPDATE.ToString());
            }

            return result;
        }

        private string CreateTraceWindows(MEMORY_SEGMENT ohiSegment)
        {
            // Returns null for a missing IF_DATA block or a missing or empty window array, so the
            // caller's placeholder vanishes.
            if (ohiSegment.IF_DATA_ETK_XETK == null ||
                ohiSegment.IF_DATA_ETK_XETK.TRACE_WINDOW == null ||
                ohiSegment.IF_DATA_ETK_XETK.TRACE_WINDOW.Length == 0)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();

            foreach (TRACE_WINDOW temp in ohiSegment.IF_DATA_ETK_XETK.TRACE_WINDOW)
            {
                // Start address and size are written in hex, e.g. 4096 becomes 0x1000.
                string tmpTW = A2L_TRACE_WINDOW.Replace("%StartAddress%", GetHexString(temp.StartAddress));
                tmpTW = tmpTW.Replace("%Size%", GetHexString(temp.Size));

                string physAdd = null;
                // The PHYSICAL_ADDRESS line is added only when the value is marked as specified.
                // Otherwise the placeholder is removed with no blank line.
                if (temp.PHYSICAL_ADDRESSSpecified)
                {
                    physAdd = string.Format("PHYSICAL_ADDRESS {0}\r\n", GetHexString(temp.PHYSICAL_ADDRESS));
                }
                tmpTW = tmpTW.Replace("%PhysicalAddress%", physAdd);

                StringBuilder sbCfg = new StringBuilder();
                if (temp.XETK_CONFIG_PAIRS != null &&
                    temp.XETK_CONFIG_PAIRS.Length > 0)
                {
                    foreach (TRACE_WINDOWCONFIG cfg in temp.XETK_CONFIG_PAIRS)
                    {
                        // A VALUE holding a comma-separated list turns into one CONFIG line per
                        // item, with spaces trimmed. For example, PARAMETER Ch with VALUE "a, b"
                        // yields CONFIG "Ch" "a" and CONFIG "Ch" "b".
                        string[] values = cfg.VALUE.Split(new char[] { ',' });

                        foreach (string val in values)
                        {
                            string config = A2L_CONFIG_ITEM.Replace("%Key%", cfg.PARAMETER);
                            config = config.Replace("%Value%", val.Trim());
                            sbCfg.Append(config);
                        }
                    }
                }

                tmpTW = tmpTW.Replace("%Config%", sbCfg.ToString());

                // The device reference inside a trace window is written only from AML 2.3.0 on.
                // Below that, the placeholder is cleared.
                if (_amlVersion >= 0x00020300)
                {
                    tmpTW = tmpTW.Replace("%Ref%", CreateDeviceRef(temp.ETK_XETK_REF));
                }
                else
                {
                    tmpTW = tmpTW.Replace("%Ref%", "");
                }

                sb.Append(tmpTW);
            }

            return sb.ToString();
        }

        public string CreateAddressMappings(MEMORY_SEGMENT ohiSegment)
        {
            // A missing segment, IF_DATA block or mapping array gives null. An empty array gives
            // an empty string; both drop the part from the IF_DATA block.
            if (ohiSegment == null || ohiSegment.IF_DATA_ETK_XETK == null || ohiSegment.IF_DATA_ETK_XETK.ADDRESS_MAPPING == null) return null;

            StringBuilder sb = new StringBuilder();

            foreach (ADDRESS_MAPPING addressMapping in ohiSegment.IF_DATA_ETK_XETK.ADDRESS_MAPPING)
            {
                // The ASAP2 start address, device start address and length are all written in hex.
                // Mappings keep the order of the input array.
                string curMapping = A2L_ADDRESS_MAPPING.Replace("%A2LAddress%", GetHexString(addressMapping.ASAP2StartAddress));
                curMapping = curMapping.Replace("%DeviceAddress%", GetHexString(addressMapping.DeviceStartAddress));
                curMapping = curMapping.Replace("%Length%", GetHexString(addressMapping.Length));
                curMapping = curMapping.Replace("%Ref%", CreateDeviceRef(addressMapping.ETK_XETK_REF));
                sb.Append(curMapping);
            }

            return sb.ToString();
        }

        public string CreateMemorySegmentAccesses(MEMORY_SEGMENT ohiSegment)
        {
            if (ohiSegment == null || ohiSegment.IF_DATA_ETK_XETK == null || ohiSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS == null) return null;

            StringBuilder sb = new StringBuilder();

            foreach (ETK_XETK_ACCESS access in ohiSegment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS)
            {
                // Every access type is written under its own enum name.
                string curAccess = A2L_MEMORY_ACCESS.Replace("%Type%", access.EMULATION_TYPE.ToString());

                // A physical address of 0 means absent here: the whole PHYSICAL_ADDRESS line,
                // including its line break, is removed rather than written as 0x0.
                if (access.PHYSICAL_ADDRESS != 0)
                {
                    curAccess = curAccess.Replace("%Physical%", GetHexString(access.PHYSICAL_ADDRESS));
                }
                else
                {
                    curAccess = curAccess.Replace("PHYSICAL_ADDRESS %Physical%\r\n", "");
                }

                curAccess = curAccess.Replace("%Ref%", CreateDeviceRef(access.ETK_XETK_REF));
                sb.Append(curAccess);
            }

            return sb.ToString();
        }

        public string CreateMemorySegmentSoftwareRevision(MEMORY_SEGMENT ohiSegment)
        {
            if (ohiSegment == null || ohiSegment.IF_DATA_ETK_XETK == null || ohiSegment.IF_DATA_ETK_XETK.SOFTWARE_REVISION == null) return null;

            // The address is written in hex, while the pattern is written as text inside quotes.
            string tempRev = A2L_MEMORY_SOFTWARE_REVISION.Replace("%Address%", GetHexString(ohiSegment.IF_DATA_ETK_XETK.SOFTWARE_REVISION.Address));
            tempRev = tempRev.Replace("%Pattern%", ohiSegment.IF_DATA_ETK_XETK.SOFTWARE_REVISION.Pattern.ToString());

            return (tempRev);
        }

        public string CreateTriggerSegmentBaseAddress(TP_BLOBTRIGGER_SEGMENT_BASE ohiTSBA)
        {
            // Returns "" rather than null for a missing base. Both make Replace drop the
            // placeholder.
            if (ohiTSBA == null) return "";

            string segBaseAddr = A2L_TRIGGER_SEG_BASE.Replace("%Address%", GetHexString(ohiTSBA.ADDRESS));
            segBaseAddr = segBaseAddr.Replace("%Ref%", CreateDeviceRef(ohiTSBA.ETK_XETK_REF));

            return segBaseAddr;
        }

        public string CreateEcuEventList(TP_BLOBECU_EVENT_LIST eventList)
        {
            if (eventList == null) return null;

            // Only the start address is written, in hex.
            string sEventList = A2L_ECU_EVENT_LIST.Replace("%StartAddress%", GetHexString(eventList.START_ADDRESS));

            return sEventList;
        }

        public string CreateTableAlignment(TP_BLOB tpBlob)
        {
            // The Specified flag decides presence, so a specified alignment of 0 is still written.
            if (!tpBlob.TABLE_ALIGNMENTSpecified)
                return null;
            string sTableAlignment = A2L_TABLE_ALIGNMENT.Replace("%Val%", tpBlob.TABLE_ALIGNMENT.ToString());

            return sTableAlignment;
        }

        public string CreateEventConfigOutputAreas(TP_BLOBEVENT_CONFIG_OUTPUT_AREA[] areas)
        {
            // Null or empty input gives null, which CreateTPBlob relies on when it passes null.
            if (areas == null || areas.Length == 0) return null;

            StringBuilder sb = new StringBuilder();
            foreach (TP_BLOBEVENT_CONFIG_OUTPUT_AREA area in areas)
            {
                sb.Append(CreateEventConfigOutputArea(area));
                // Each area block is followed by a lone carriage return after its own closing
                // line.
                sb.Append("\r");
            }

            return sb.ToString();
        }

        public string CreateEventConfigOutputArea(TP_BLOBEVENT_CONFIG_OUTPUT_AREA ecoa)
        {
            if (ecoa == null) return null;

            // Config and output area starts and sizes are all written in hex.
            string sEventArea = A2L_EVENT_AREA.Replace("%EventStart%", GetHexString(ecoa.START_CONFIGAREA_ADDRESS));
            sEventArea = sEventArea.Replace("%EventSize%", GetHexString(ecoa.CONFIGAREA_SIZE));
            sEventArea = sEventArea.Replace("%OutputStart%", GetHexString(ecoa.START_OUTPUTAREA_ADDRESS));
            sEventArea = sEventArea.Replace("%OutputSize%", GetHexString(ecoa.OUTPUTAREA_SIZE));

            // The LOCAL_DISTAB_AREA_ID line appears only when marked specified. Otherwise its
            // placeholder and line break are removed, so "/end" follows the output size directly.
            if (ecoa.LOCAL_DISTAB_AREA_IDSpecified)
            {
                sEventArea = sEventArea.Replace("%DistabMemId%", ("LOCAL_DISTAB_AREA_ID " + ecoa.LOCAL_DISTAB_AREA_ID.ToString()));
            }
            else
            {
                sEventArea = sEventArea.Replace("%DistabMemId%\r\n", "");
            }

            return sEventArea;
        }

        public string CreateDataAcquisition(TP_BLOBDATA_ACQUISITION dataAcq)
        {
            // A block with no priority ranges is not written at all, even if it has a device
            // reference.
            if (dataAcq == null || dataAcq.PRIORITY_RANGE == null || dataAcq.PRIORITY_RANGE.Length == 0) return null;

            StringBuilder sbPrioRange = new StringBuilder();
            if (dataAcq.PRIORITY_RANGE != null)
            {
                foreach (TP_BLOBDATA_ACQUISITIONPRIORITY_RANGE prio in dataAcq.PRIORITY_RANGE)
                {
                    // Range bounds are written in decimal. For example, MINIMUM 0 and MAXIMUM 7
                    // give "PRIORITY_RANGE 0 7".
                    string tempPrio = A2L_PRIORITY_RANGE.Replace("%First%", prio.MINIMUM.ToString());
                    tempPrio = tempPrio.Replace("%Last%", prio.MAXIMUM.ToString());
                    sbPrioRange.Append(tempPrio);
                }
            }

            string sDataAcq = A2L_DATA_ACQUISITION.Replace("%PriorityRanges%", sbPrioRange.ToString());
            sDataAcq = sDataAcq.Replace("%Ref%", CreateDeviceRef(dataAcq.ETK_XETK_REF));

            return sDataAcq;
        }

        public string CreateEcuProperty(TP_BLOBECU_PROPERTY property)
        {
            if (property == null) return null;

            // The block is written when at least one of the two parts exists. The missing part's
            // placeholder is cleared.
            bool overall = property.OVERALL_PERFORMANCE != null;
            bool core = property.CORE_PERFORMANCE != null && property.CORE_PERFORMANCE.Length > 0;

            if (!overall && !core) return null;

            string sEcuProperty = A2L_ECU_PROPERTY;

            // Overall performance
            if (overall)
            {
                // Overall rates are written in decimal, variables per second first, then bytes per
                // second.
                string sOverallPerf = A2L_OVERALL_PERFORMANCE.Replace("%Vars%", property.OVERALL_PERFORMANCE.OVERALL_VARIABLES_PERSECOND.ToString());
                sOverallPerf = sOverallPerf.Replace("%Bytes%", property.OVERALL_PERFORMANCE.OVERALL_BYTES_PERSECOND.ToString());
                sEcuProperty = sEcuProperty.Replace("%OverallPerformance%", sOverallPerf);
            }
            else
            {
                sEcuProperty = sEcuProperty.Replace("%OverallPerformance%", null);
            }

            // Core performances
            StringBuilder sbCorePerfomances = new StringBuilder();
            if (core)
            {
                foreach (TP_BLOBECU_PROPERTYCORE_PERFORMANCE perf in property.CORE_PERFORMANCE)
                {
                    // One CORE_PERFORMANCE line per entry in input order, e.g. core 1, 2000
                    // variables and 8000 bytes give "CORE_PERFORMANCE 1 2000 8000".
                    string sCorePerf = A2L_CORE_PERFORMANCE.Replace("%Core%", perf.CORE.ToString());
                    sCorePerf = sCorePerf.Replace("%Vars%", perf.VARIABLES_PERSECOND.ToString());
                    sCorePerf = sCorePerf.Replace("%Bytes%", perf.BYTES_PERSECOND.ToString());
                    sbCorePerfomances.Append(sCorePerf);
                }
            }
            sEcuProperty = sEcuProperty.Replace("%CorePerformances%", sbCorePerfomances.ToString());

            return sEcuProperty;
        }

        public string CreateHardwareTriggers(TP_BLOBTRIGGER_CFG triggers)
        {
            // Null config, null trigger array and empty trigger array all give null, so no
            // TRIGGER_CFG block is written for them.
            if (triggers == null) return null;
            StringBuilder sbTrigger = new StringBuilder();
            if (triggers.TRIGGER != null)
            {
                foreach (TP_BLOBTRIGGER_CFGTRIGGER trigger in triggers.TRIGGER)
                {
                    string sTrigger = A2L_TRIGGER.Replace("%Nbr%", trigger.TRIGGER_NUMBER.ToString());
                    sTrigger = sTrigger.Replace("%Type%", trigger.TRIGGER_TYPE.ToString());
                    // For example, trigger number 2 with ECU_ID_VALUE 1 ends in "ECU_ID 1".
                    // Without an ECU_ID the line ends with a trailing space after the type.
                    if (trigger.ECU_ID != null)
                    {
                        string sEcuId = A2L_ECU_ID.Replace("%id%", trigger.ECU_ID.ECU_ID_VALUE.ToString());
                        sTrigger = sTrigger.Replace("%EcuId%", sEcuId);
                    }
                    else
                    {
                        sTrigger = sTrigger.Replace("%EcuId%", null);
                    }

                    sbTrigger.Append(sTrigger);
                }
            }
            else
            {
                return null;
            }

            if (triggers.TRIGGER != null && triggers.TRIGGER.Length > 0)
            {
                string sTrigger = A2L_TRIGGER_CFG.Replace("%Triggers%", sbTrigger.ToString());
                // The device reference goes after all TRIGGER lines, just before the closing
                // keyword.
                sTrigger = sTrigger.Replace("%Ref%", CreateDeviceRef(triggers.ETK_XETK_REF));

                return sTrigger;
            }
            else
            {
                return null;
            }
        }

        public string CreateTimerTriggers(TP_BLOBTIMER_CFG[] timerCfgs)
        {
            if (timerCfgs == null || timerCfgs.Length == 0) return null;

            // Only the first timer configuration in the array is rendered.
            TP_BLOBTIMER_CFG timerCfg = timerCfgs[0];

            StringBuilder sb = new StringBuilder();
            // If that configuration has no TIMER entries, an empty TIMER_CFG begin/end pair is
            // still written.
            if (timerCfg.TIMER != null)
            {
                foreach (TP_BLOBTIMER_CFGTIMER timer in timerCfg.TIMER)
                {
                    string strTimer = A2L_TIMER.Replace("%Id%", timer.TIMER_ID.ToString());
                    strTimer = strTimer.Replace("%Period%", timer.TIMER_PERIOD.ToString());
                    sb.Append(strTimer);
                }
            }

            string result = A2L_TIMER_CFG.Replace("%Timers%", sb.ToString());

            return result;
        }

        public string CreateTPBlob()
        {
            // Assumes Initialize stored data with a non-null TP_BLOB, since its members are read
            // without a null check.
            TP_BLOB ohiTPblob = _ohiData.TP_BLOB;
            string sTP_BLOB = A2L_TP_BLOB;

            //Version
            //Pre AMLv1.1
            if (_amlVersion < 0x00010100)
            {
                // The TP_VERSION_1_0 line is written only below AML 1.1.0. From 1.1.0 on, the
                // placeholder is cleared.
                sTP_BLOB = sTP_BLOB.Replace("%Version%", "TP_VERSION_1_0\r\n");
            }
            else
            {
                sTP_BLOB = sTP_BLOB.Replace("%Version%", null);
            }

            // Byte order
            sTP_BLOB = sTP_BLOB.Replace("%ByteOrder%", ohiTPblob.BYTE_ORDER.ToString());

            // Distab configuration
            if (ohiTPblob.DISTAB_CFG != null && ohiTPblob.DISTAB_CFG.VERSION > 0)
            {
                // DISTAB_CFG is written only for a version above 0. The version is written in
                // decimal.
                string tempDistabCfg = A2L_TP_BLOB_DISTAB_CFG;
                tempDistabCfg = tempDistabCfg.Replace("%DistabVersion%", ohiTPblob.DISTAB_CFG.VERSION.ToString());
                sTP_BLOB = sTP_BLOB.Replace("%DistabCfg%", tempDistabCfg);
            }
            else
            {
                sTP_BLOB = sTP_BLOB.Replace("%DistabCfg%", null);
            }

            // ML_ECU_DATA
            sTP_BLOB = sTP_BLOB.Replace("%MlEcuData%", CreateMlEcuData(ohiTPblob.ML_ECU_DATA));

            // Trigger segment base
            sTP_BLOB = sTP_BLOB.Replace("%TSBA%", CreateTriggerSegmentBaseAddress(ohiTPblob.TRIGGER_SEGMENT_BASE));

            // Ecu Event List
            sTP_BLOB = sTP_BLOB.Replace("%EcuEventList%", CreateEcuEventList(ohiTPblob.ECU_EVENT_LIST));

            // Table Alignment
            sTP_BLOB = sTP_BLOB.Replace("%TableAlignment%", CreateTableAlignment(ohiTPblob));

            // Event Config Output area
            if (ohiTPblob.EVENT_CONFIG_OUTPUT_AREA != null && ohiTPblob.EVENT_CONFIG_OUTPUT_AREA.Length > 0)
            {
                sTP_BLOB = sTP_BLOB.Replace("%EventArea%", CreateEventConfigOutputAreas(ohiTPblob.EVENT_CONFIG_OUTPUT_AREA));
            }
            else
            {
                // Passing null yields null, which removes the placeholder. The same pattern is
                // used for data acquisition, ECU property and hardware triggers below.
                sTP_BLOB = sTP_BLOB.Replace("%EventArea%", CreateEventConfigOutputAreas(null));
            }

            // Data Aquisition
            if (ohiTPblob.DATA_ACQUISITION != null && ohiTPblob.DATA_ACQUISITION.Length > 0)
            {
                StringBuilder sbdataAcq = new StringBuilder();
                foreach (TP_BLOBDATA_ACQUISITION cur in ohiTPblob.DATA_ACQUISITION)
                {
                    // Every DATA_ACQUISITION entry is rendered and concatenated in input order.
                    // Entries without priority ranges add nothing.
                    sbdataAcq.Append(CreateDataAcquisition(cur));
                }

                sTP_BLOB = sTP_BLOB.Replace("%DataAcq%", sbdataAcq.ToString());
            }
            else
            {
                sTP_BLOB = sTP_BLOB.Replace("%DataAcq%", CreateDataAcquisition(null));
            }

            // Ecu Property
            if (ohiTPblob.ECU_PROPERTY != null && ohiTPblob.ECU_PROPERTY.Length > 0)
            {
                // Only the first ECU_PROPERTY entry is written, even when the array holds more.
                sTP_BLOB = sTP_BLOB.Replace("%EcuProperty%", CreateEcuProperty(ohiTPblob.ECU_PROPERTY[0]));
            }
            else
            {
                sTP_BLOB = sTP_BLOB.Replace("%EcuProperty%", CreateEcuProperty(null));
            }

            // Hardware Trigger
            if (ohiTPblob.TRIGGER_CFG != null && ohiTPblob.TRIGGER_CFG.Length > 0)
            {
                StringBuilder sbHwTrigger = new StringBuilder();
                foreach (TP_BLOBTRIGGER_CFG trigger in ohiTPblob.TRIGGER_CFG)
                {
                    // Every trigger configuration is rendered in order. Those that return null add
                    // nothing to the builder.
                    sbHwTrigger.Append(CreateHardwareTriggers(trigger));
                }

                sTP_BLOB = sTP_BLOB.Replace("%HwTrigger%", sbHwTrigger.ToString());
            }
            else
            {
                sTP_BLOB = sTP_BLOB.Replace("%HwTrigger%", CreateHardwareTriggers(null));
            }

            // Timer
            sTP_BLOB = sTP_BLOB.Replace("%Timer%", CreateTimerTriggers(ohiTPblob.TIMER_CFG));

            // Trace triggers are written only from AML 1.1.0 on.
            if (_amlVersion < 0x00010100)
            {
                sTP_BLOB = sTP_BLOB.Replace("%Trace%", null);
            }
            else
            {
                sTP_BLOB = sTP_BLOB.Replace("%Trace%", CreateTraceTriggers(ohiTPblob.TRACE_TRIGGER_CFG));
            }

            // The last five parts are written in template order. Each builder returns null for a
            // missing source block.
            sTP_BLOB = sTP_BLOB.Replace("%PSM%", CreatePageSwitchMethod(ohiTPblob.PAGE_SWITCH_METHOD));

            sTP_BLOB = sTP_BLOB.Replace("%ColdstartHandshake%", CreateColdstartHandshake(ohiTPblob.COLDSTART_PATTERN));

            sTP_BLOB = sTP_BLOB.Replace("%CalWakeUp%", CreateCalibrationWakeup(ohiTPblob.CAL_WAKEUP));

            sTP_BLOB = sTP_BLOB.Replace("%AdvCodeCheck%", CreateCodeCheck(ohiTPblob.CODE_CHK));

            sTP_BLOB = sTP_BLOB.Replace("%DataFreeze%", CreateDataFreeze(ohiTPblob.DATA_FREEZE));

            return sTP_BLOB;
        }

        private string CreateMlEcuData(TP_BLOBML_ECU_DATA mlEcuData)
        {
            // A missing ML_ECU_DATA gives null, so the block is not written.
            if (mlEcuData == null) return null;

            string strTemp;
            string sMlEcuData = A2L_ML_ECU_DATA.Replace("%Index%", mlEcuData.INDEX.ToString());


            // A limit of 0 means absent here, so the PERFORMANCE_LIMIT line is left out rather
            // than written as 0.
            if (mlEcuData.PERFORMANCE_LIMIT != 0)
            {
                strTemp = A2L_ML_ECU_PERFORMANCE_LIMIT.Replace("%PerformanceLimit%", mlEcuData.PERFORMANCE_LIMIT.ToString());
                sMlEcuData = sMlEcuData.Replace("%PerformanceLimit%", strTemp);
            }
            else
            {
                sMlEcuData = sMlEcuData.Replace("%PerformanceLimit%", null);
            }

            return sMlEcuData;
        }

        private string CreateTraceTriggers(TP_BLOBTRACE_TRIGGER_CFG[] ohiTraceTriggerCfg)
        {
            // Only the first TRACE_TRIGGER_CFG entry is used. It must contain at least one
            // trigger, or no block is written.
            if (ohiTraceTriggerCfg == null ||
                ohiTraceTriggerCfg.Length == 0 ||
                ohiTraceTriggerCfg[0].TRACE_TRIGGER == null ||
                ohiTraceTriggerCfg[0].TRACE_TRIGGER.Length == 0)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            bool first = true;
            foreach (TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER tTrigger in ohiTraceTriggerCfg[0].TRACE_TRIGGER)
            {
                // The template has no trailing line break of its own. Config lines and the ECU_ID
                // line each end with one, so each entry ends wherever its last present line ends.
                string sTemp = A2L_TRACE_TRIGGER.Replace("%Id%", tTrigger.TRACE_TRIGGER_ID.ToString());
                sTemp = sTemp.Replace("%Address%", GetHexString(tTrigger.ADDRESS));

                StringBuilder sbConfig = new StringBuilder();
                if (tTrigger.XETK_CONFIG_PAIRS != null)
                {
                    foreach (TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERCONFIG tConfig in tTrigger.XETK_CONFIG_PAIRS)
                    {
                        string tempCfg = A2L_CONFIG_ITEM.Replace("%Key%", tConfig.PARAMETER);
                        tempCfg = tempCfg.Replace("%Value%", tConfig.VALUE);
                        sbConfig.Append(tempCfg);
                    }
                }

                sTemp = sTemp.Replace("%Config%", sbConfig.ToString());

                if (tTrigger.ECU_ID != null)
                {
                    sTemp = sTemp.Replace("%ECU_ID%", string.Format("ECU_ID {0}\r\n", tTrigger.ECU_ID.ECU_ID_VALUE));
                }
                else
                {
                    sTemp = sTemp.Replace("%ECU_ID%", "");
                }
                // A line break goes between entries, not before the first one. Because each entry
                // already ends with a line break, this leaves a blank line between triggers.
                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append("\r\n");
                }
                sb.Append(sTemp);
            }

            string sTraceTrigger = A2L_TRACE_TRIGGER_CFG.Replace("%TraceTrigger%", sb.ToString());
            return sTraceTrigger;
        }

        private string CreatePageSwitchMethod(TP_BLOBPAGE_SWITCH_METHOD pageSwitchMethod)
        {
            if (pageSwitchMethod == null) return null;

            // The PSM version is written in hex; for example, version 2 becomes 0x2.
            string sTemp = A2L_PAGE_SWITCH_METHOD.Replace("%Version%", GetHexString(pageSwitchMethod.VERSION));
            sTemp = sTemp.Replace("%AutostartBehavior%", pageSwitchMethod.AUTOSTART_BEHAVIOUR.ToString());

            if (pageSwitchMethod.MAILBOX != null)
            {
                // The mailbox sub-template is inserted first and its own placeholders are then
                // filled in the combined string. That works because those placeholder names appear
                // nowhere else in the template.
                sTemp = sTemp.Replace("%Mailbox%", A2L_PAGE_SWITCH_MAILBOX.ToString());
                sTemp = sTemp.Replace("%PageSwitchMailboxVersion%", pageSwitchMethod.MAILBOX.VERSION.ToString());
                sTemp = sTemp.Replace("%PageSwitchMailboxSetupTime%", pageSwitchMethod.MAILBOX.SETUP_TIME.ToString());
                sTemp = sTemp.Replace("%PageSwitchMailboxAddress%", GetHexString(pageSwitchMethod.MAILBOX.ADDRESS));
            }
            else
            {
                sTemp = sTemp.Replace("%Mailbox%", "");
            }

            // The OCT lines need both the working-page and reference-page entries. If either is
            // missing, both are left out. Types and addresses are written in hex, lengths in
            // decimal.
            if (pageSwitchMethod.OCT_WP != null && pageSwitchMethod.OCT_RP != null)
            {
                // Version 1 or newer
                string octTxt = A2L_PAGE_SWITCH_OCTS.Replace("%WpType%", GetHexString(pageSwitchMethod.OCT_WP.TYPE));
                octTxt = octTxt.Replace("%WpAddress%", GetHexString(pageSwitchMethod.OCT_WP.ADDRESS));
                octTxt = octTxt.Replace("%WpMaxLen%", pageSwitchMethod.OCT_WP.LENGTH.ToString());

                octTxt = octTxt.Replace("%RpType%", GetHexString(pageSwitchMethod.OCT_RP.TYPE));
                octTxt = octTxt.Replace("%RpAddress%", GetHexString(pageSwitchMethod.OCT_RP.ADDRESS));
                octTxt = octTxt.Replace("%RpMaxLen%", pageSwitchMethod.OCT_RP.LENGTH.ToString());
                sTemp = sTemp.Replace("%Octs%", octTxt);
            }
            else
            {
                // PageSwitch Method Version 0
                sTemp = sTemp.Replace("%Octs%", "");
            }

            // The OMD lines are written only when the method version is exactly 2. The OMD text is
            // filled on its own string, so its %Address% and %Version% do not collide with the
            // outer template.
            if (pageSwitchMethod.OMD != null && pageSwitchMethod.VERSION == 2)
            {
                // Version 2
                string omdTxt = A2L_PAGE_SWITCH_OMD.Replace("%Address%", GetHexString(pageSwitchMethod.OMD.OMD_ADDRESS));
                omdTxt = omdTxt.Replace("%Cid%", pageSwitchMethod.OMD.OMD_CID.ToString());
                omdTxt = omdTxt.Replace("%Version%", pageSwitchMethod.OMD.OMD_VERSION.ToString());
                omdTxt = omdTxt.Replace("%MaxLen%", pageSwitchMethod.OMD.OMD_MAX_LENGTH.ToString());
                omdTxt = omdTxt.Replace("%EmuCount%", pageSwitchMethod.OMD.OMD_NUMBER_OF_EMU_HANDLES.ToString());
                sTemp = sTemp.Replace("%Omd%", omdTxt);
            }
            else
            {
                sTemp = sTemp.Replace("%Omd%", "");
            }

            // The EBC lines are written only when the method version is exactly 3, so at most one
            // of OMD and EBC appears.
            if (pageSwitchMethod.EBC != null && pageSwitchMethod.VERSION == 3)
            {
                // Version 3
                string ebcTxt = A2L_PAGE_SWITCH_EBC.Replace("%Address%", GetHexString(pageSwitchMethod.EBC.EBC_ADDRESS));
                ebcTxt = ebcTxt.Replace("%Cid%", pageSwitchMethod.EBC.EBC_CID.ToString());
                ebcTxt = ebcTxt.Replace("%Version%", pageSwitchMethod.EBC.EBC_VERSION.ToString());
                ebcTxt = ebcTxt.Replace("%MaxLen%", pageSwitchMethod.EBC.EBC_MAX_LENGTH.ToString());
                sTemp = sTemp.Replace("%Ebc%", ebcTxt);
            }
            else
            {
                sTemp = sTemp.Replace("%Ebc%", "");
            }

            // Extend PSM to support advanced code check
            if (pageSwitchMethod.CODE_CHK_PATTERN_WP != null)
            {
                // The working-page pattern address goes through string.Format with the {0} slot,
                // not through Replace.
                sTemp = sTemp.Replace("%AdvCodeCheckWpAddress%", string.Format(A2L_PAGE_SWITCH_ADV_CODE_CHECK_WP_ADDRESS, GetHexString(pageSwitchMethod.CODE_CHK_PATTERN_WP.ADDRESS)));
            }
            else
            {
                sTemp = sTemp.Replace("%AdvCodeCheckWpAddress%", null);
            }

            // The device reference is filled last and sits right before the closing keyword.
            sTemp = sTemp.Replace("%Ref%", CreateDeviceRef(pageSwitchMethod.ETK_XETK_REF));

            return sTemp;
        }

        string GetPatternString(uint[] pattern)
        {
            // Writes each value in hex followed by a space, so the result keeps a trailing space.
            // For example, {0x12, 0xAB} gives "0x12 0xAB ". Null or empty input gives null, which
            // the coldstart builder uses to drop the line.
            if (pattern == null || pattern.Length == 0) return null;

            StringBuilder stringBuilder = new StringBuilder();

            for (uint n = 0; n < pattern.Length; n++)
            {
                stringBuilder.Append(GetHexString(pattern[n]));
                stringBuilder.Append(" ");
            }
            return stringBuilder.ToString();
        }

        private string CreateDataFreeze(TP_BLOBDATA_FREEZE dataFreeze)
        {
            // A present DATA_FREEZE is always written. Without configs it becomes an empty
            // begin/end pair.
            if (dataFreeze == null) return null;

            string configFreeze = CreateDataFreezeConfigList(dataFreeze);
            string sDataFreeze = A2L_DATA_FREEZE.Replace("%Configs%", configFreeze);

            return sDataFreeze;
        }

        private string CreateDataFreezeConfigList(TP_BLOBDATA_FREEZE dataFreeze)
        {
            if (dataFreeze.CONFIG == null || dataFreeze.CONFIG.Length == 0) return null;

            StringBuilder sb = new StringBuilder();

            foreach (TP_BLOBDATA_FREEZECONFIG config in dataFreeze.CONFIG)
            {
                // Config lines are written in input order, one CONFIG line per entry; unlike trace
                // windows, values are not split on commas.
                sb.Append(GetDataFreezeConfig(config));
            }

            return sb.ToString();
        }

        private string GetDataFreezeConfig(TP_BLOBDATA_FREEZECONFIG config)
        {
            string result = A2L_CONFIG_ITEM.Replace("%Key%", config.PARAMETER);
            result = result.Replace("%Value%", config.VALUE);

            return result;
        }

        private string CreateColdstartHandshake(TP_BLOBCOLDSTART_PATTERN coldstartHandshake)
        {
            if (coldstartHandshake == null) return null;

            // Writes the address in hex. The WAIT and READY lines are wrapped only when a pattern
            // exists, so a null pattern string removes its placeholder.
            string sColdStartHs = A2L_COLDSTART_HANDSHAKE.Replace("%Address%", GetHexString(coldstartHandshake.ADDRESS));

            string strTemp = GetPatternString(coldstartHandshake.WAIT_PATTERN);
            if (strTemp != null)
            {
                strTemp = A2L_WAIT_PATTERN.Replace("%WaitPattern%", strTemp);
            }

            sColdStartHs = sColdStartHs.Replace("%Wait%", strTemp);

            strTemp = GetPatternString(coldstartHandshake.READY_PATTERN);
            if (strTemp != null)
            {
                strTemp = A2L_READY_PATTERN.Replace("%ReadyPattern%", strTemp);
            }

            sColdStartHs = sColdStartHs.Replace("%Ready%", strTemp);

            sColdStartHs = sColdStartHs.Replace("%Ref%", CreateDeviceRef(coldstartHandshake.ETK_XETK_REF));

            return sColdStartHs;
        }

        private string CreateCalibrationWakeup(TP_BLOBCAL_WAKEUP calibrationWakeup)
        {
            // Both the wakeup block and its CAL_TOOL_PRESENT part must exist, since the
            // tool-present address, pattern and timeout fill three of the format slots.
            if (calibrationWakeup == null || calibrationWakeup.CAL_TOOL_PRESENT == null)
                return null;

            // Pay attention to the order
            string sCalWakeUp = String.Format
                (
                A2L_CAL_WAKEUP,
                calibrationWakeup.CAL_WAKEUP_PIN.ToString(),
                GetHexString(calibrationWakeup.CAL_TOOL_PRESENT.ADDRESS),
                GetHexString(calibrationWakeup.CAL_TOOL_PRESENT.PATTERN),
                calibrationWakeup.CAL_TOOL_PRESENT.TIMEOUT.ToString(),
                CreateDeviceRef(calibrationWakeup.ETK_XETK_REF)
                );

            return sCalWakeUp;
        }

        private string CreateCodeCheck(TP_BLOBCODE_CHK codeCheck)
        {
            if (codeCheck == null) return null;

            // The data address, EXRAM address and data length are written in hex. The refresh
            // timeout goes through string.Format's default formatting. The error behaviour is
            // written by its ToString name.
            return string.Format
            (
                A2L_CODE_CHECK,
                GetHexString(codeCheck.DATA_ADDRESS),
                GetHexString(codeCheck.EXRAM_ADDRESS),
                GetHexString(codeCheck.DATA_LENGTH),
                codeCheck.REFRESH_TIMEOUT,
                codeCheck.CODE_CHECK_ERROR_BHVR.ToString()
            );
        }

        public string CreateDistabLayout(RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB ohiDistab)
        {
            // Returns null when no DISTAB entry exists or when the DISTAB version read in
            // Initialize equals 17. In either case the raster-specific placeholder disappears.
            if (ohiDistab == null || _distabVerion == 17u) return null;

            // Table address, table count, output address and output length are all written in hex.
            // For example, a count of 16 becomes 0x10.
            string sDistabLayout = A2L_RASTER_DISTAB.Replace("%TableAddress%", GetHexString(ohiDistab.ADDRESS));

            sDistabLayout = sDistabLayout.Replace("%TableCount%", GetHexString(ohiDistab.LENGTH));

            sDistabLayout = sDistabLayout.Replace("%OutputAddress%", GetHexString(ohiDistab.OUTPUT_ADDRESS));

            sDistabLayout = sDistabLayout.Replace("%OutputLength%", GetHexString(ohiDistab.OUTPUT_LENGTH));

            return sDistabLayout;
        }

        public string CreateBypassLayout(RASTERSRASTERQP_BLOBETK_XETK_SPECIFICBYPASS ohiBypass)
        {
            if (ohiBypass == null) return null;

            // Both address and length are written in hex.
            string bypass = A2L_RASTER_BYPASS.Replace("%Address%", GetHexString(ohiBypass.ADDRESS));
            bypass = bypass.Replace("%Length%", GetHexString(ohiBypass.LENGTH));

            return bypass;
        }
        /// <summary>
        /// Builds the two-line trigger header of a raster specific. A value of -1 marks a trigger
        /// source as unset. The first set source wins in this order: timer, trace trigger, then
        /// (from AML 1.2.0) stim event and start-measurement event. Otherwise the trigger number is
        /// used. For example, TIMER -1 and TRACE_TRIGGER 3 give "TRACE_TRIGGER_REF 3".
        /// </summary>
        public string CreateRasterTriggerDefinition(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC rasterSpecific)
        {
            string newNode = A2L_RASTER_TRIGGER;

            // TriggerType
            if (rasterSpecific.TIMER != -1)
            {
                newNode = newNode.Replace("%RasterTrigger%", "TIMER_REF");
                newNode = newNode.Replace("%Id%", rasterSpecific.TIMER.ToString());
            }
            else if (rasterSpecific.TRACE_TRIGGER != -1)
            {
                newNode = newNode.Replace("%RasterTrigger%", "TRACE_TRIGGER_REF");
                newNode = newNode.Replace("%Id%", rasterSpecific.TRACE_TRIGGER.ToString());
            }
            else if (_amlVersion >= 0x00010200 && rasterSpecific.STIM_EVENT != -1)
            {
                newNode = newNode.Replace("%RasterTrigger%", "STIM_EVENT");
                newNode = newNode.Replace("%Id%", rasterSpecific.STIM_EVENT.ToString());
            }
            else if (_amlVersion >= 0x00010200 && rasterSpecific.START_MEASUREMENT_EVENT != -1)
            {
                newNode = newNode.Replace("%RasterTrigger%", "START_MEASUREMENT_EVENT");
                newNode = newNode.Replace("%Id%", rasterSpecific.START_MEASUREMENT_EVENT.ToString());
            }
            else
            {
                newNode = newNode.Replace("%RasterTrigger%", "TRG_NBR");
                // Fallback when no other source is set, or when only the stim or start-measurement
                // events are set but the AML version is below 1.2.0.
                newNode = newNode.Replace("%Id%", rasterSpecific.TRIGGER_NO.ToString());
            }

            // Trigger Type
            if (rasterSpecific.TRIGGER_TYPESpecified)
            {
                // Without TRIGGER_TYPESpecified, the type and flag are both blank. DIRECT writes
                // no flag. Any other type is written as INDIRECT with the flag in hex, e.g. flag 4
                // gives "INDIRECT 0x4".
                if (_amlVersion >= 0x00020201 && rasterSpecific.TIMER != -1)
                {
                    // AML 2.2.1 no trigger type specification for timer triggers
                    newNode = newNode.Replace("%Type%", "");
                    newNode = newNode.Replace("%Flag%", "");
                }
                else if (rasterSpecific.TRIGGER_TYPE == triggerType.DIRECT)
                {
                    newNode = newNode.Replace("%Type%", "DIRECT");
                    newNode = newNode.Replace("%Flag%", "");
                }
                else
                {
                    newNode = newNode.Replace("%Type%", "INDIRECT");
                    newNode = newNode.Replace("%Flag%", GetHexString(rasterSpecific.TRIGGER_FLAG));
                }
            }
            else
            {
                newNode = newNode.Replace("%Type%", "");
                newNode = newNode.Replace("%Flag%", "");
            }

            return newNode;
        }

        public string CreateRasterSpecific(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC specific)
        {
            // Both templates share the same placeholders, so every Replace below applies to
            // whichever one is picked.
            string a2l;
            // AML 2.2.1 moved the device reference to the end
            if (_amlVersion >= 0x00020201)
            {
                a2l = A2L_RASTER_SPECIFIC;
            }
            else
            {
                a2l = A2L_RASTER_SPECIFIC_PRE221;
            }

            // Trigger
            string newRaster = a2l.Replace("%Trigger%", CreateRasterTriggerDefinition(specific));

            // Distab
            newRaster = newRaster.Replace("%Distab%", CreateDistabLayout(specific.QP_DISTAB));
            newRaster = newRaster.Replace("%Bypass%", CreateBypassLayout(specific.BYPASS));
            // An absent reference array gives "", so no ETK_XETK_REF line appears in either
            // layout.
            newRaster = newRaster.Replace("%Ref%", CreateDeviceRef(specific.ETK_XETK_REF));
            // Only the presence of the reserved member matters; it adds a bare
            // RESERVED_RASTER_DISTAB_SETUP_XETK line.
            if (specific.RESERVED_RASTER_DISTAB_SETUP_XETK != null)
            {
                newRaster = newRaster.Replace("%Reserved%", "RESERVED_RASTER_DISTAB_SETUP_XETK\r\n");
            }
            else
            {
                newRaster = newRaster.Replace("%Reserved%", "");
            }

            // Ecu Property
            newRaster = newRaster.Replace("%EcuProperty%", CreateRasterEcuProperty(specific));

            // Config pairs are inserted in order before a moving %CFG% marker, as in the device
            // sections. Here the final marker is removed alone, because the template has no line
            // break after it.
            foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFICCONFIG conf in specific.XETK_CONFIG_PAIRS)
            {
                string config = A2L_CONFIG_ITEM.Replace("%Key%", conf.PARAMETER).Replace("%Value%", conf.VALUE);
                newRaster = newRaster.Replace("%CFG%", config + "%CFG%");
            }
            newRaster = newRaster.Replace("%CFG%", "");
            return newRaster;
        }

        private string CreateRasterEcuProperty(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC specific)
        {
            // Without an ECU property or its PERFORMANCE entry, nothing is written for this raster
            // specific.
            if (specific.ECU_PROPERTY == null || specific.ECU_PROPERTY.PERFORMANCE == null) return null;

            // Performance
            string sPerformance = A2L_RASTER_ECU_PROPERTY.Replace("%Core%", specific.ECU_PROPERTY.PERFORMANCE.CORE.ToString());
            sPerformance = sPerformance.Replace("%Vars%", specific.ECU_PROPERTY.PERFORMANCE.VARIABLES_PERSECOND.ToString());
            sPerformance = sPerformance.Replace("%Bytes%", specific.ECU_PROPERTY.PERFORMANCE.BYTES_PERSECOND.ToString());

            if (specific.ECU_PROPERTY.NOT_ALLOWED_BITS != null)
            {
                StringBuilder sb = new StringBuilder();
                // Each not-allowed entry is written by its ToString text on a line of its own. A
                // null list removes the placeholder, so "/end" follows the PERFORMANCE line.
                foreach (NOT_ALLOWED_BITS item in specific.ECU_PROPERTY.NOT_ALLOWED_BITS)
                {
                    sb.Append(item.ToString());
                    sb.Append("\r\n");
                }
                sPerformance = sPerformance.Replace("%NotAllowedList%", sb.ToString());
            }
            else
            {
                sPerformance = sPerformance.Replace("%NotAllowedList%", null);
            }

            return sPerformance;
        }

        public string CreateRasterSpecifics(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC[] specifics)
        {
            // Null or empty input gives null, which removes %Specifics% from the raster's QP_BLOB.
            if (specifics == null || specifics.Length == 0) return null;

            StringBuilder sb = new StringBuilder();

            foreach (RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC specific in specifics)
            {
                sb.Append(CreateRasterSpecific(specific));
            }

            return sb.ToString();
        }

        public string CreateRaster(RASTERSRASTER raster)
        {
            // Assumes QP_BLOB is present, since its members are read without a null check.
            string a2l = A2L_RASTER;

            // Version
            if (_amlVersion < 0x00010100)
            {
                // The QP_VERSION_1_0 line is written only below AML 1.1.0, mirroring the
                // TP_VERSION rule in CreateTPBlob.
                a2l = a2l.Replace("%Version%", "QP_VERSION_1_0\r\n");
            }
            else
            {
                a2l = a2l.Replace("%Version%", null);
            }

            // Raster list informations
            a2l = a2l.Replace("%Name%", raster.RASTER_NAME);
            // The name goes in quotes as given. The CSE unit and the minimal period number are
            // written in decimal.
            a2l = a2l.Replace("%CseUnit%", raster.CSE_UNIT.ToString());
            a2l = a2l.Replace("%CsePeriod%", raster.MINIMAL_PERIOD_NO.ToString());

            // QP_BLOB
            a2l = a2l.Replace("%Id%", raster.QP_BLOB.RASTER_ID.ToString());
            // Raster priority and minimum time are written in decimal.
            a2l = a2l.Replace("%Prio%", raster.QP_BLOB.RASTER_PRIORITY.ToString());
            a2l = a2l.Replace("%MinTime%", raster.QP_BLOB.RASTER_MIN_TIME.ToString());

            // QP_SPECIFIC
            a2l = a2l.Replace("%Specifics%", CreateRasterSpecifics(raster.QP_BLOB.ETK_XETK_SPECIFICS));

            return a2l;
        }

        public string CreateRasters()
        {
            // Null or empty rasters give null, so the caller can skip the section.
            RASTERSRASTER[] rasters = _ohiData.RASTERS;
            if (rasters == null || rasters.Length == 0) return null;

            StringBuilder sb = new StringBuilder();

            foreach (RASTERSRASTER temp in rasters)
            {
                sb.Append(CreateRaster(temp));
                // Each raster is followed by a blank line, and the list template adds one more
                // line break at the end.
                sb.Append("\r\n");
            }

            return A2L_RASTER_LIST.Replace("%Rasters%", sb.ToString());
        }

        /// <summary>
        /// Device IDs are written in decimal, each followed by a space. For example, [1, 3] gives
        /// "ETK_XETK_REF 1 3 " plus a line break. A null or empty array gives "", which removes the
        /// reference from every template that uses it.
        /// </summary>
        public string CreateDeviceRef(ulong[] deviceRef)
        {
            if (deviceRef == null || deviceRef.Length == 0) return "";

            StringBuilder sb = new StringBuilder();

            foreach (ulong id in deviceRef)
            {
                sb.Append(id);
                sb.Append(" ");
            }

            return A2L_DEVICE_REF.Replace("%Ref%", sb.ToString());
        }

        /// <summary>
        /// Formats any value with the X specifier behind a 0x prefix. For example, 255 gives "0xFF"
        /// and 0 gives "0x0". No zero padding is applied, so the width follows the value.
        /// </summary>
        private string GetHexString<T>(T number)
        {
            return string.Format("0x{0:X}", number);
        }
    }
}
