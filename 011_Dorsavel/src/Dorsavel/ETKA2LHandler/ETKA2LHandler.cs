using System;
using ValreRex.ASAP2.Parser;

/// <summary>
/// Port type of an address section of an A2L file.
/// </summary>
[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.Xml.Serialization.XmlRoot("EMULATION_TYPE", Namespace="", IsNullable=false)]
public enum xetkAccessType
{
	
	/// <summary>
	/// Address section has no relevance for ETK/XETK communication.
	/// </summary>
	NOT_RELEVANT_FOR_ETK_XETK,
	
	/// <summary>
	/// All disjoint sections in emulation memory (modifiable variables and readable calibration data).
	/// </summary>
	ETK_XETK_EMULATION_MEMORY,
	
	/// <summary>
	/// The address section describes flash driver region needed for Serial interface (marked
	/// via /begin SERIAL).
	/// </summary>
	SERIAL_INTERFACE,
	
	/// <summary>
	/// The address section describes flash driver region needed for Trace interface (marked
	/// via /begin TRACE_INTFC).
	/// </summary>
	TRACE_INTERFACE,
	
	/// <summary>
	/// The address section describes variables which are linked to monitoring maneuver.
	/// </summary>
	MONITORING_VARIABLE,

	/// <summary>Segment not mapped to the emulation memory (used by the ETK device plug-in).</summary>
	NOT_MAPPED,

	/// <summary>Name the callers use for NOT_RELEVANT_FOR_ETK_XETK (not written to XML).</summary>
	[System.Xml.Serialization.XmlIgnore]
	NONE = NOT_RELEVANT_FOR_ETK_XETK,
}

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.Xml.Serialization.XmlRoot("MEMORY_TYPE", Namespace="", IsNullable=false)]
public enum memoryType
{
	FLASH,
	RAM,
	ROM,
	NOT_IN_ECU,
}

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.Xml.Serialization.XmlRoot("PRG_TYPE", Namespace="", IsNullable=false)]
public enum prgType
{
	CODE,
	DATA,
	VARIABLES,
	CALIBRATION_VARIABLES,
	RESERVED,
	OFFLINE_DATA,
	LIMITED_EMU_RAM,
	EXCLUDE_FROM_FLASH,
	SERAM,
	USER_DEFINED_MEMORY,
	RAM,
	RAM_DATA,
	DATA_XDATA,
	EXECUTE,
}

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
[System.Xml.Serialization.XmlRoot("ATTRIBUTE", Namespace="", IsNullable=false)]
public enum locationType {
	INTERN,
	EXTERN,
	EXECUTABLE,
	NOT_EXECUTABLE,
}

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
public enum stateType {
	ENABLED,
	DISABLED,
}

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
public enum triggerType {
	DIRECT,
	INDIRECT,
}

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
public enum frameUsage {
	CHECKSUM_EXCLUDE_ONLY,
	ECU_DISTAB_INPUT,
	ECU_DISTAB_OUTPUT,
	ECU_DISTAB_INOUT,
}

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
public enum frameLocation {
	INTERN,
	EXTERN,
}

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
public enum interfaceSpeed {
	INTERFACE_SPEED_8MBIT,
	INTERFACE_SPEED_100MBIT,

	/// <summary>Name the callers use for INTERFACE_SPEED_100MBIT (not written to XML).</summary>
	[System.Xml.Serialization.XmlIgnore]
	SPEED_100 = INTERFACE_SPEED_100MBIT,
}

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
public enum errorBehavior {
	NO_RESET,
	PERMANENT_RESET,
	ERRLEV_ERROR,
}

/// <summary>Access type code the ETK device plug-in writes into the signal-info blob for trace-window addresses.</summary>
public enum ETK_XETK_ACCESS_TYPE {
	COD_VAR = 16,
}

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
public enum pageType {
	CODE,
	DATA,
	RAM,
}

namespace Dorsavel.ETKA2LHandler
{
	/// <summary>
	/// The client for which the A2L file shall be parsed.
	/// </summary>
	public enum A2LParserClient
	{
		/// <summary>The A2L file is parsed for INCA client.</summary>
		INCA = 0,
		/// <summary>The A2L file is parsed for XCT client.</summary>
		XCT = 1,
		/// <summary>Names the callers use for these clients.</summary>
		Inca = INCA,
		Xcp = XCT,
		A2LPC_AUTOMOTIVE = XCT,
		ClientApp = XCT,
		/// <summary>The A2L file is parsed for the workbench client.</summary>
		WORKBENCH = 2
	};

	public enum OhiDeviceType
	{
		ETK,
		XETK,
		FETK,
		GETK,
		GETK_System,
		XETKM,
		FETKM,
		XETKM_System,
		FETKM_System,
		METK,
		NotRelevant,

		// The names the ETK device plug-in (Dorsavel.ETKDevice) uses for these device types.
		UNKNOWN = NotRelevant,
		OhiDeviceTypeEtk = ETK,
		eDEV_XETK = XETK,
		OhiDeviceTypeXetk = XETK,
		XETK_ASAP1B_NET4 = XETK,
		XETK_ASAP1B_QNX4 = XETK,
		XETK_ASAP1B_NET4_USB = XETK,
		eFastEtk = FETK,
		OhiDeviceTypeFetk = FETK,
		OhiDeviceTypeFetkFlash = FETK,
		OhiDeviceTypeGenericFetk = FETK,
		FETK_ASAP1B = FETK,
		eGeneralEtk = GETK,
		GETK_ASAP1B = GETK,
		GETK_ASAP1B_BATTERY = GETK,
		eGlobalEtkInfo = GETK_System,
		eDEV_XETK_SLAVE = XETKM,
		OhiDeviceTypeGenericXetkm = XETKM,
		eFastEtkM = FETKM,
		OhiDeviceTypeGenericFetkm = FETKM,
		FETKM_ETHERNET = FETKM,
		FETKM_USB = FETKM,
		eSYS_XETK_SLAVE = XETKM_System,
		eFastEtkMSystem = FETKM_System,
		Metk = METK,
		OhiDeviceTypeMetk = METK,
		METK_USB = METK
	};

	public enum RasterTriggerType
	{
		None,
		Hardware,
		Timer,
		Trace
	}

	internal struct TriggerUsage
	{
		public string rasterName;
		public bool directUsed;
	}

	internal struct triggerCfgUsage
	{
		public triggerType directOrIndirect;
	}

	public enum AMLVersion
	{
		ETK_XETK_AML_VERSION_1_0_1,
		ETK_XETK_AML_VERSION_1_1_0,
		ETK_XETK_AML_VERSION_1_2_0,
		ETK_XETK_AML_VERSION_1_3_0,
		ETK_XETK_AML_VERSION_2_0_0,
		ETK_XETK_AML_VERSION_2_1_0,
		ETK_XETK_AML_VERSION_2_2_0,
		ETK_XETK_AML_VERSION_2_2_1,
		ETK_XETK_AML_VERSION_2_3_0,
		ETK_XETK_AML_VERSION_2_4_0,
		ETK_XETK_AML_VERSION_2_5_0,
		ETK_XETK_AML_VERSION_2_6_0,
		ETK_XETK_AML_VERSION_2_7_0,
		ETK_XETK_AML_VERSION_2_8_0,
		ETK_XETK_AML_VERSION_2_9_0,
		ETK_XETK_AML_VERSION_2_10_0,
		ETK_XETK_AML_VERSION_2_11_0,
		AMLunknown,
		Unknown = AMLunknown
	}

	public delegate void OnA2LErrorDelegate(string pathName, uint line, uint column, ParseErrorSeverity severity, uint errorNo, string errorText);

	public enum ParseErrorSeverity
	{
		/// <summary>
		/// A catched error that produces a warning but data can be read.
		/// </summary>
		Warning = 1,

		/// <summary>
		/// An error that cannot be fixed.
		/// </summary>
		Error = 2,

		/// <summary>
		/// An error that will halt the process of parsing.
		/// </summary>
		FatalError = 3,

		/// <summary>Names the callers use for these severities.</summary>
		PES_PARSE_IGNORED = Warning,
		PES_ERROR = Error,
		Severity_Error = Error,
		ERROR = Error
	}

	public delegate void OnA2LProgressDelegate(string pathName, uint line);
}
