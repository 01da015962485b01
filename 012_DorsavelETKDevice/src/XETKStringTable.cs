/*
 * Gives typed, read-only access to localized strings stored as embedded resources in this assembly
 * under the base name used below. Each string property forwards its own resource key to one
 * shared, lazily created ResourceManager, together with the shared Culture value, so every lookup
 * in the process uses the same culture setting. No call is needed first: the first property read
 * creates the manager, and Culture can be set at any time to change all later lookups. Property
 * names mirror the resource keys, with each dot in a key written as an underscore.
 */
namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// The debugger attribute makes the debugger step over these members, so stepping into a string
    /// property goes straight back to the caller.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class XETKStringTable
    {
        /// <summary>
        /// Holds the manager once the ResourceManager getter first runs; it stays null until then
        /// and is never reset afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null unless Culture is set; a null culture passed to GetString means the current
        /// thread's UI culture is used for each lookup.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// All members are static, so an instance gives no access to anything that the class name
        /// alone does not already give.
        /// </summary>
        internal XETKStringTable()
        {
        }
        
        /// <summary>
        /// The EditorBrowsable Advanced setting keeps this member out of the default completion
        /// list but does not restrict who can call it.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            // Every string property reads through this getter, so the first string read from
            // anywhere creates the manager.
            get
            {
                // The manager is built only once; later reads return the cached instance and skip
                // the construction below.
                if ((resourceMan == null))
                {
                    // The base name must match the embedded resource name in this assembly, which
                    // is the namespace plus the resource file name; if the file or namespace is
                    // renamed without updating this text, the GetString calls below fail because
                    // no resource set is found. Satellite assemblies for other cultures are found
                    // through the same assembly.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dorsavel.ETKDevice.XETKStringTable", typeof(XETKStringTable).Assembly);
                    // Building the manager in a local first and assigning it afterwards means the
                    // field never holds a partly set up manager.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// This setting is static, so changing it affects every caller in the process and not just
        /// the code that set it.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                // Returns only what was last assigned; it does not report the culture that
                // GetString falls back to when this is null.
                return resourceCulture;
            }
            set
            {
                // Setting null restores the default of following the thread's UI culture on each
                // lookup.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each property performs a fresh GetString call on every read and caches nothing itself,
        /// so a change to Culture shows up on the next read. If the key exists in no culture,
        /// GetString returns null rather than throwing.
        /// </summary>
        internal static string A2LDeviceSelection
        {
            get
            {
                // The key text must match the resource entry exactly, since lookups are
                // case-sensitive by default; renaming the entry requires changing this string as
                // well as the property name.
                return ResourceManager.GetString("A2LDeviceSelection", resourceCulture);
            }
        }
        
        internal static string A2LDeviceSelectionDescription
        {
            get
            {
                return ResourceManager.GetString("A2LDeviceSelectionDescription", resourceCulture);
            }
        }
        
        internal static string A2LDeviceWithId
        {
            get
            {
                return ResourceManager.GetString("A2LDeviceWithId", resourceCulture);
            }
        }
        
        internal static string A2LDeviceWithIdAndName
        {
            get
            {
                return ResourceManager.GetString("A2LDeviceWithIdAndName", resourceCulture);
            }
        }
        
        internal static string A2LDisplayName
        {
            get
            {
                return ResourceManager.GetString("A2LDisplayName", resourceCulture);
            }
        }
        
        internal static string AddressMappingsIgnoredForSerialAccess
        {
            get
            {
                return ResourceManager.GetString("AddressMappingsIgnoredForSerialAccess", resourceCulture);
            }
        }
        
        internal static string AdvancedCodeChkUnsufficient
        {
            get
            {
                return ResourceManager.GetString("AdvancedCodeChkUnsufficient", resourceCulture);
            }
        }
        
        internal static string AlwaysRP
        {
            get
            {
                return ResourceManager.GetString("AlwaysRP", resourceCulture);
            }
        }
        
        internal static string AlwaysWP
        {
            get
            {
                return ResourceManager.GetString("AlwaysWP", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys in the AppInfo group contain a dot, which cannot appear in a C# identifier, so the
        /// property name uses an underscore instead; for example the key AppInfo.AccordingToA2LFile
        /// becomes AppInfo_AccordingToA2LFile.
        /// </summary>
        internal static string AppInfo_AccordingToA2LFile
        {
            get
            {
                return ResourceManager.GetString("AppInfo.AccordingToA2LFile", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is separate from the AlwaysRP entry above, so editing the text of one leaves
        /// the other unchanged.
        /// </summary>
        internal static string AppInfo_ALWAYS_RP
        {
            get
            {
                return ResourceManager.GetString("AppInfo.ALWAYS_RP", resourceCulture);
            }
        }
        
        internal static string AppInfo_ALWAYS_WP
        {
            get
            {
                return ResourceManager.GetString("AppInfo.ALWAYS_WP", resourceCulture);
            }
        }
        
        internal static string AppInfo_AUTOSTART_BEHAVIOUR
        {
            get
            {
                return ResourceManager.GetString("AppInfo.AUTOSTART_BEHAVIOUR", resourceCulture);
            }
        }
        
        internal static string AppInfo_ContinueMeasurementOnTraceOverflow
        {
            get
            {
                return ResourceManager.GetString("AppInfo.ContinueMeasurementOnTraceOverflow", resourceCulture);
            }
        }
        
        internal static string AppInfo_DaqOverloadPolicy
        {
            get
            {
                return ResourceManager.GetString("AppInfo.DaqOverloadPolicy", resourceCulture);
            }
        }
        
        /// <summary>
        /// AppInfo.disabled and the Disabled key further down are separate entries that differ in
        /// case as well as prefix, so each needs its own translation.
        /// </summary>
        internal static string AppInfo_disabled
        {
            get
            {
                return ResourceManager.GetString("AppInfo.disabled", resourceCulture);
            }
        }
        
        internal static string AppInfo_Drop
        {
            get
            {
                return ResourceManager.GetString("AppInfo.Drop", resourceCulture);
            }
        }
        
        /// <summary>
        /// AppInfo.enabled and the Enabled key further down are separate entries in the same way,
        /// and lookups never fall back from one to the other.
        /// </summary>
        internal static string AppInfo_enabled
        {
            get
            {
                return ResourceManager.GetString("AppInfo.enabled", resourceCulture);
            }
        }
        
        internal static string AppInfo_ExecuteProfUnconditionally
        {
            get
            {
                return ResourceManager.GetString("AppInfo.ExecuteProfUnconditionally", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys with two dots map to two underscores: AppInfo.ExecuteProfUnconditionally.No becomes
        /// AppInfo_ExecuteProfUnconditionally_No, and the base key
        /// AppInfo.ExecuteProfUnconditionally remains its own entry.
        /// </summary>
        internal static string AppInfo_ExecuteProfUnconditionally_No
        {
            get
            {
                return ResourceManager.GetString("AppInfo.ExecuteProfUnconditionally.No", resourceCulture);
            }
        }
        
        internal static string AppInfo_ExecuteProfUnconditionally_Yes
        {
            get
            {
                return ResourceManager.GetString("AppInfo.ExecuteProfUnconditionally.Yes", resourceCulture);
            }
        }
        
        internal static string AppInfo_InterfaceType
        {
            get
            {
                return ResourceManager.GetString("AppInfo.InterfaceType", resourceCulture);
            }
        }
        
        /// <summary>
        /// The .Message suffix names a separate entry; reading AppInfo_InterfaceType does not
        /// include this text.
        /// </summary>
        internal static string AppInfo_InterfaceType_Message
        {
            get
            {
                return ResourceManager.GetString("AppInfo.InterfaceType.Message", resourceCulture);
            }
        }
        
        internal static string AppInfo_JTAG
        {
            get
            {
                return ResourceManager.GetString("AppInfo.JTAG", resourceCulture);
            }
        }
        
        internal static string AppInfo_LAST_ACTIVE_PAGE
        {
            get
            {
                return ResourceManager.GetString("AppInfo.LAST_ACTIVE_PAGE", resourceCulture);
            }
        }
        
        internal static string AppInfo_LFAST
        {
            get
            {
                return ResourceManager.GetString("AppInfo.LFAST", resourceCulture);
            }
        }
        
        internal static string AppInfo_MultipleXcpMaster
        {
            get
            {
                return ResourceManager.GetString("AppInfo.MultipleXcpMaster", resourceCulture);
            }
        }
        
        internal static string AppInfo_NotAvailable
        {
            get
            {
                return ResourceManager.GetString("AppInfo.NotAvailable", resourceCulture);
            }
        }
        
        internal static string AppInfo_PerformanceLimit
        {
            get
            {
                return ResourceManager.GetString("AppInfo.PerformanceLimit", resourceCulture);
            }
        }
        
        internal static string AppInfo_SOCKET_TYPE
        {
            get
            {
                return ResourceManager.GetString("AppInfo.SOCKET_TYPE", resourceCulture);
            }
        }
        
        internal static string AppInfo_Stop
        {
            get
            {
                return ResourceManager.GetString("AppInfo.Stop", resourceCulture);
            }
        }
        
        internal static string AppInfo_synchronized
        {
            get
            {
                return ResourceManager.GetString("AppInfo.synchronized", resourceCulture);
            }
        }
        
        internal static string AppInfo_TCP_IP
        {
            get
            {
                return ResourceManager.GetString("AppInfo.TCP_IP", resourceCulture);
            }
        }
        
        internal static string AppInfo_UDP_IP
        {
            get
            {
                return ResourceManager.GetString("AppInfo.UDP_IP", resourceCulture);
            }
        }
        
        internal static string AppInfo_ValueTooBig
        {
            get
            {
                return ResourceManager.GetString("AppInfo.ValueTooBig", resourceCulture);
            }
        }
        
        internal static string AppInfo_ValueTooSmall
        {
            get
            {
                return ResourceManager.GetString("AppInfo.ValueTooSmall", resourceCulture);
            }
        }
        
        internal static string AppInfo_WorkingPageInitializationAfterEcuReset
        {
            get
            {
                return ResourceManager.GetString("AppInfo.WorkingPageInitializationAfterEcuReset", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has no dot after AppInfo, so it is not part of the AppInfo group above and its
        /// property name is the key itself without an underscore.
        /// </summary>
        internal static string AppInfoFileMissing
        {
            get
            {
                return ResourceManager.GetString("AppInfoFileMissing", resourceCulture);
            }
        }
        
        internal static string AppInfoInvalidCID
        {
            get
            {
                return ResourceManager.GetString("AppInfoInvalidCID", resourceCulture);
            }
        }
        
        internal static string AppInfoInvalidDataVersion
        {
            get
            {
                return ResourceManager.GetString("AppInfoInvalidDataVersion", resourceCulture);
            }
        }
        
        internal static string AppInfoInvalidFormat
        {
            get
            {
                return ResourceManager.GetString("AppInfoInvalidFormat", resourceCulture);
            }
        }
        
        internal static string AppInfoInvalidStructureVersion
        {
            get
            {
                return ResourceManager.GetString("AppInfoInvalidStructureVersion", resourceCulture);
            }
        }
        
        internal static string AppInfoParsingFailed
        {
            get
            {
                return ResourceManager.GetString("AppInfoParsingFailed", resourceCulture);
            }
        }
        
        internal static string AtMostOneAddressMapping
        {
            get
            {
                return ResourceManager.GetString("AtMostOneAddressMapping", resourceCulture);
            }
        }
        
        internal static string AutoStartBhvrLabel
        {
            get
            {
                return ResourceManager.GetString("AutoStartBhvrLabel", resourceCulture);
            }
        }
        
        internal static string AutoStartBhvrMessage
        {
            get
            {
                return ResourceManager.GetString("AutoStartBhvrMessage", resourceCulture);
            }
        }
        
        internal static string CalWakeupLabel
        {
            get
            {
                return ResourceManager.GetString("CalWakeupLabel", resourceCulture);
            }
        }
        
        internal static string CalWakeupMessage
        {
            get
            {
                return ResourceManager.GetString("CalWakeupMessage", resourceCulture);
            }
        }
        
        internal static string DeviceParameters
        {
            get
            {
                return ResourceManager.GetString("DeviceParameters", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the undotted Disabled key, distinct from AppInfo.disabled; the two can hold
        /// different texts for different cultures.
        /// </summary>
        internal static string Disabled
        {
            get
            {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        internal static string DisjointMailboxDeviceRefs
        {
            get
            {
                return ResourceManager.GetString("DisjointMailboxDeviceRefs", resourceCulture);
            }
        }
        
        internal static string EmptyA2LFileName
        {
            get
            {
                return ResourceManager.GetString("EmptyA2LFileName", resourceCulture);
            }
        }
        
        internal static string EmptyDataModel
        {
            get
            {
                return ResourceManager.GetString("EmptyDataModel", resourceCulture);
            }
        }
        
        internal static string EmptyMeasurements
        {
            get
            {
                return ResourceManager.GetString("EmptyMeasurements", resourceCulture);
            }
        }
        
        internal static string EmptyMemorySegments
        {
            get
            {
                return ResourceManager.GetString("EmptyMemorySegments", resourceCulture);
            }
        }
        
        internal static string EmptyVisMediator
        {
            get
            {
                return ResourceManager.GetString("EmptyVisMediator", resourceCulture);
            }
        }
        
        internal static string EmptyXPath
        {
            get
            {
                return ResourceManager.GetString("EmptyXPath", resourceCulture);
            }
        }
        
        internal static string EnableColdStartUseCase
        {
            get
            {
                return ResourceManager.GetString("EnableColdStartUseCase", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the undotted Enabled key, distinct from AppInfo.enabled.
        /// </summary>
        internal static string Enabled
        {
            get
            {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and XEtkIdNotUnique at the end of the class are separate entries, and each is
        /// looked up on its own.
        /// </summary>
        internal static string EtkIdNotUnique
        {
            get
            {
                return ResourceManager.GetString("EtkIdNotUnique", resourceCulture);
            }
        }
        
        internal static string FileReadError
        {
            get
            {
                return ResourceManager.GetString("FileReadError", resourceCulture);
            }
        }
        
        internal static string InvalidCharacteristic
        {
            get
            {
                return ResourceManager.GetString("InvalidCharacteristic", resourceCulture);
            }
        }
        
        internal static string InvalidDeviceRefsInCalWakeup
        {
            get
            {
                return ResourceManager.GetString("InvalidDeviceRefsInCalWakeup", resourceCulture);
            }
        }
        
        internal static string InvalidDeviceRefsInCodeChk
        {
            get
            {
                return ResourceManager.GetString("InvalidDeviceRefsInCodeChk", resourceCulture);
            }
        }
        
        internal static string InvalidDeviceRefsInColdstartHandshake
        {
            get
            {
                return ResourceManager.GetString("InvalidDeviceRefsInColdstartHandshake", resourceCulture);
            }
        }
        
        internal static string InvalidDeviceRefsInMailbox
        {
            get
            {
                return ResourceManager.GetString("InvalidDeviceRefsInMailbox", resourceCulture);
            }
        }
        
        internal static string InvalidDeviceRefsInPresencePattern
        {
            get
            {
                return ResourceManager.GetString("InvalidDeviceRefsInPresencePattern", resourceCulture);
            }
        }
        
        internal static string InvalidDeviceRefsInPSM
        {
            get
            {
                return ResourceManager.GetString("InvalidDeviceRefsInPSM", resourceCulture);
            }
        }
        
        internal static string InvalidDeviceRefsInReservedMemory
        {
            get
            {
                return ResourceManager.GetString("InvalidDeviceRefsInReservedMemory", resourceCulture);
            }
        }
        
        internal static string InvalidDeviceRefsInTriggerSegmentBase
        {
            get
            {
                return ResourceManager.GetString("InvalidDeviceRefsInTriggerSegmentBase", resourceCulture);
            }
        }
        
        internal static string InvalidDistabVersion
        {
            get
            {
                return ResourceManager.GetString("InvalidDistabVersion", resourceCulture);
            }
        }
        
        internal static string InvalidMeasurement
        {
            get
            {
                return ResourceManager.GetString("InvalidMeasurement", resourceCulture);
            }
        }
        
        internal static string InvalidMemorySegment
        {
            get
            {
                return ResourceManager.GetString("InvalidMemorySegment", resourceCulture);
            }
        }
        
        internal static string InvalidModule
        {
            get
            {
                return ResourceManager.GetString("InvalidModule", resourceCulture);
            }
        }
        
        internal static string InvalidRasterId
        {
            get
            {
                return ResourceManager.GetString("InvalidRasterId", resourceCulture);
            }
        }
        
        internal static string InvalidRasterPriority
        {
            get
            {
                return ResourceManager.GetString("InvalidRasterPriority", resourceCulture);
            }
        }
        
        internal static string InvalidXml
        {
            get
            {
                return ResourceManager.GetString("InvalidXml", resourceCulture);
            }
        }
        
        internal static string IPAddress
        {
            get
            {
                return ResourceManager.GetString("IPAddress", resourceCulture);
            }
        }
        
        internal static string LastActivePage
        {
            get
            {
                return ResourceManager.GetString("LastActivePage", resourceCulture);
            }
        }
        
        internal static string MailboxesMustContainDeviceRefs
        {
            get
            {
                return ResourceManager.GetString("MailboxesMustContainDeviceRefs", resourceCulture);
            }
        }
        
        internal static string MemorySegmentNameAlreadyExists
        {
            get
            {
                return ResourceManager.GetString("MemorySegmentNameAlreadyExists", resourceCulture);
            }
        }
        
        internal static string MlEcuIdMustBeDefined
        {
            get
            {
                return ResourceManager.GetString("MlEcuIdMustBeDefined", resourceCulture);
            }
        }
        
        internal static string NoAccessToDataModel
        {
            get
            {
                return ResourceManager.GetString("NoAccessToDataModel", resourceCulture);
            }
        }
        
        internal static string NoDeviceRefInAddressMappings
        {
            get
            {
                return ResourceManager.GetString("NoDeviceRefInAddressMappings", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property and the other No...DefinitionFound properties that follow each read a
        /// separate key that differs only in the device prefix, so each one needs its own entry in
        /// every culture.
        /// </summary>
        internal static string NoETKDefinitionFound
        {
            get
            {
                return ResourceManager.GetString("NoETKDefinitionFound", resourceCulture);
            }
        }
        
        internal static string NoFETKDefinitionFound
        {
            get
            {
                return ResourceManager.GetString("NoFETKDefinitionFound", resourceCulture);
            }
        }
        
        internal static string NoFETKMDefinitionFound
        {
            get
            {
                return ResourceManager.GetString("NoFETKMDefinitionFound", resourceCulture);
            }
        }
        
        internal static string NoGETKDefinitionFound
        {
            get
            {
                return ResourceManager.GetString("NoGETKDefinitionFound", resourceCulture);
            }
        }
        
        internal static string NoIfDataXetkInCharacteristics
        {
            get
            {
                return ResourceManager.GetString("NoIfDataXetkInCharacteristics", resourceCulture);
            }
        }
        
        internal static string NoMETKDefinitionFound
        {
            get
            {
                return ResourceManager.GetString("NoMETKDefinitionFound", resourceCulture);
            }
        }
        
        internal static string NoXETKDefinitionFound
        {
            get
            {
                return ResourceManager.GetString("NoXETKDefinitionFound", resourceCulture);
            }
        }
        
        internal static string NoXETKMDefinitionFound
        {
            get
            {
                return ResourceManager.GetString("NoXETKMDefinitionFound", resourceCulture);
            }
        }
        
        internal static string OutOfTimerTriggerRange
        {
            get
            {
                return ResourceManager.GetString("OutOfTimerTriggerRange", resourceCulture);
            }
        }
        
        internal static string Parameters
        {
            get
            {
                return ResourceManager.GetString("Parameters", resourceCulture);
            }
        }
        
        internal static string ParseError
        {
            get
            {
                return ResourceManager.GetString("ParseError", resourceCulture);
            }
        }
        
        internal static string Rasters
        {
            get
            {
                return ResourceManager.GetString("Rasters", resourceCulture);
            }
        }
        
        internal static string RequiredA2LParameterMissing
        {
            get
            {
                return ResourceManager.GetString("RequiredA2LParameterMissing", resourceCulture);
            }
        }
        
        internal static string ReservedRangesCreationFailed
        {
            get
            {
                return ResourceManager.GetString("ReservedRangesCreationFailed", resourceCulture);
            }
        }
        
        internal static string StandardDeviceSelectionHandling
        {
            get
            {
                return ResourceManager.GetString("StandardDeviceSelectionHandling", resourceCulture);
            }
        }
        
        internal static string SuggestedChange
        {
            get
            {
                return ResourceManager.GetString("SuggestedChange", resourceCulture);
            }
        }
        
        internal static string TransformationError
        {
            get
            {
                return ResourceManager.GetString("TransformationError", resourceCulture);
            }
        }
        
        internal static string UnableToConnectToDeviceDataManager
        {
            get
            {
                return ResourceManager.GetString("UnableToConnectToDeviceDataManager", resourceCulture);
            }
        }
        
        internal static string ValidationDataModelFailed
        {
            get
            {
                return ResourceManager.GetString("ValidationDataModelFailed", resourceCulture);
            }
        }
        
        internal static string ValidationMeasurementsFailed
        {
            get
            {
                return ResourceManager.GetString("ValidationMeasurementsFailed", resourceCulture);
            }
        }
        
        internal static string ValidationMemorySegmentsFailed
        {
            get
            {
                return ResourceManager.GetString("ValidationMemorySegmentsFailed", resourceCulture);
            }
        }
        
        internal static string WrongMlEcuIdDefined
        {
            get
            {
                return ResourceManager.GetString("WrongMlEcuIdDefined", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last accessor; a new string is added by adding a resource entry and a
        /// property of the same form that passes the exact key to ResourceManager.GetString with
        /// resourceCulture.
        /// </summary>
        internal static string XEtkIdNotUnique
        {
            get
            {
                return ResourceManager.GetString("XEtkIdNotUnique", resourceCulture);
            }
        }
    }
}
