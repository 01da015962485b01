using System;

namespace FunctionLibrary
{
    /// <summary>
    /// This class provides the global constants.
    /// </summary>
    public static class GlobalConstants
    {	
		/// <summary>
        ///  ETK-TOOLS version of DORSAVEL DCI Demo Server.
        /// </summary>
        public const string ETK_TOOLS_VERSION = "4.5";

        /// <summary>
        /// ETK-Base identifier string.
        /// </summary>
        public const string BASE_ID = "BaseId";

        /// <summary>
        /// f.ex. E451
        /// </summary>
        public const string CPU_TYPE = "CpuType";

        /// <summary>
        /// ETK-Extension identifier string.
        /// </summary>
        public const string EXTENSION_ID = "Extension";

        /// <summary>
        /// ETK identifier string.
        /// </summary>
        public const string ETK_ID = "EtkId";

        /// <summary>
        /// ETK sub identifier string.
        /// </summary>
        public const string ETK_SUB_ID = "EtkSubId";

        /// <summary>
        /// ETK additional hardware version identifier string.
        /// </summary>
        public const string ETK_HW_ADV_ID = "HardwAdvId";

        /// <summary>
        /// Key to read the NOT_SUPPORTED_VALUE attribute from the supressed output of the RTA Trace OD
        /// (provides the value of NOT_SUPPORTED_VALUE attribute)
        /// </summary>
        public const string NOT_SUPPORTED_ID = "abeaa27a-0b59-409d-b1ff-242852d18d55";

        /// <summary>
        /// Message that ignore without TRACE_CFG key for CSignature
        /// we must add an own key for ignore calculation as signature is an internal element signature
        /// </summary>
        public const string TRACE_CFG_IGNORE_VAL = "861a24f2-0ccd-49f4-ba3c-4fe3229badb8";
	
		/// <summary>
		/// A const value is copied into each assembly that uses it at compile time. Changing it
		/// needs those assemblies rebuilt.
		/// </summary>
		public const string USE_SUPPLEMENTARY_DISTAB = "use_supplementary_distab";
        
        /// <summary>
        /// Same compile-time copying applies as for the const above.
        /// </summary>
        public const string MAX_TRIGGER_VALUE = "MaxTriggerValue";

        /// <summary>
        /// Version of the feature Dynamic Distab.
        /// </summary>
        public const int DYNAMIC_DISTAB_VERSION = 17;

        /// <summary>
        /// The maximum XCP version known by this implementation.
        /// </summary>
        public const uint MAX_XCP_VERSION = 0x0105;

        /// <summary>
        /// Only 8 ML ECU devices are supported in RTA Trace 2.10.0
        /// </summary>
        public const uint MAX_ML_ECU_DEVICES = 8;

        /// <summary>
        /// Default IP Address of DORSAVEL ETK Device.
        /// </summary>
        public static readonly String DEFAULT_DEVICE_IP_ADDRESS = "192.168.40.16";

        /// <summary>
        /// Default Subnet Mask of DORSAVEL ETK Device.
        /// </summary>
        public static readonly String DEFAULT_DEVICE_SUBNET_MASK = "255.255.255.0";
    }
}
