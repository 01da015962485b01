// Generated-model classes of the OHI ETK/XETK data model that the code uses and no generated file holds
// (RASTERSRASTER and its subtree, the ETK_XETK_DATA* sub-classes, TP_BLOBDATA_FREEZE, ERROR_ENTRY,
// DynamicParameters). Written from their uses and the XPath strings of the code; XmlSerializer names equal the
// element names. Global namespace, where their users name them.
using System.ComponentModel;
using System.Xml.Serialization;

#pragma warning disable

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class RASTERSRASTER
{
    /// <summary>
    /// Property names are the element names. Text that does not parse as a uint makes XmlSerializer
    /// throw InvalidOperationException for the whole document.
    /// </summary>
    public string RASTER_NAME { get; set; }
    public uint MINIMAL_PERIOD_NO { get; set; }
    public uint CSE_UNIT { get; set; }
    public RASTERSRASTERQP_BLOB QP_BLOB { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class RASTERSRASTERQP_BLOB
{
    /// <summary>
    /// No Specified flag or default is declared, so a missing element leaves 0, the same as an
    /// explicit 0.
    /// </summary>
    public uint RASTER_ID { get; set; }
    public uint RASTER_PRIORITY { get; set; }
    public uint RASTER_MIN_TIME { get; set; }

    /// <summary>
    /// Read from an ETK_XETK_SPECIFICS wrapper with ETK_XETK_SPECIFIC children; without the wrapper
    /// the array stays null.
    /// </summary>
    [XmlArrayItem("ETK_XETK_SPECIFIC", IsNullable = false)]
    public RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC[] ETK_XETK_SPECIFICS { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC
{
    /// <summary>
    /// XmlSerializer runs this constructor before reading, so a missing element keeps -1.
    /// DefaultValue only controls writing and does not set the property, which is why the
    /// constructor is needed. Together, -1 round-trips as "not given".
    /// </summary>
    public RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC()
    {
        TIMER = -1;
        TRIGGER_NO = -1;
        TRACE_TRIGGER = -1;
        STIM_EVENT = -1;
        START_MEASUREMENT_EVENT = -1;
    }

    /// <summary>
    /// Each DEVICE_ID child is parsed as a decimal ulong. For example, "4096" reads, while "0x1000"
    /// makes Deserialize throw.
    /// </summary>
    [XmlArrayItem("DEVICE_ID", IsNullable = false)]
    public ulong[] ETK_XETK_REF { get; set; }

    public RASTERSRASTERQP_BLOBETK_XETK_SPECIFICECU_PROPERTY ECU_PROPERTY { get; set; }

    /// <summary>
    /// Written only while TRIGGER_TYPESpecified is true. On reading, that flag is set only when the
    /// element is present.
    /// </summary>
    public triggerType TRIGGER_TYPE { get; set; }
    [XmlIgnore]
    public bool TRIGGER_TYPESpecified { get; set; }

    /// <summary>
    /// Because of DefaultValue, a value of -1 is left out on writing, and any other value, 0
    /// included, is written.
    /// </summary>
    [DefaultValue(typeof(long), "-1")]
    public long TIMER { get; set; }

    [DefaultValue(typeof(long), "-1")]
    public long TRIGGER_NO { get; set; }

    [DefaultValue(typeof(long), "-1")]
    public long TRACE_TRIGGER { get; set; }

    /// <summary>
    /// The Specified pair tells a missing TRIGGER_FLAG apart from an explicit 0, which a plain
    /// ulong could not do.
    /// </summary>
    public ulong TRIGGER_FLAG { get; set; }
    [XmlIgnore]
    public bool TRIGGER_FLAGSpecified { get; set; }

    [DefaultValue(typeof(long), "-1")]
    public long STIM_EVENT { get; set; }

    [DefaultValue(typeof(long), "-1")]
    public long START_MEASUREMENT_EVENT { get; set; }

    public RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB QP_DISTAB { get; set; }

    public RASTERSRASTERQP_BLOBETK_XETK_SPECIFICBYPASS BYPASS { get; set; }

    /// <summary>
    /// Typed as object, so none of its content is mapped to typed members. A caller can only test
    /// for null, which tells whether the element was there.
    /// </summary>
    public object RESERVED_RASTER_DISTAB_IGNORE_XETK { get; set; }

    /// <summary>
    /// The class has no members, so an empty instance marks that the element was present; child
    /// content is not mapped.
    /// </summary>
    public RASTERSRASTERQP_BLOBETK_XETK_SPECIFICRESERVED_RASTER_DISTAB_SETUP_XETK RESERVED_RASTER_DISTAB_SETUP_XETK { get; set; }

    /// <summary>
    /// An XETK_CONFIG_PAIRS wrapper holding CONFIG children, each a PARAMETER/VALUE string pair
    /// with no parsing.
    /// </summary>
    [XmlArrayItem("CONFIG", IsNullable = false)]
    public RASTERSRASTERQP_BLOBETK_XETK_SPECIFICCONFIG[] XETK_CONFIG_PAIRS { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class RASTERSRASTERQP_BLOBETK_XETK_SPECIFICECU_PROPERTY
{
    public RASTERSRASTERQP_BLOBETK_XETK_SPECIFICECU_PROPERTYPERFORMANCE PERFORMANCE { get; set; }

    /// <summary>
    /// NOT_ALLOWED_BITS elements repeat directly, with no wrapper. Inside this class the bare name
    /// would bind to the property, so global:: is needed to name the type.
    /// </summary>
    [XmlElement("NOT_ALLOWED_BITS")]
    public global::NOT_ALLOWED_BITS[] NOT_ALLOWED_BITS { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class RASTERSRASTERQP_BLOBETK_XETK_SPECIFICECU_PROPERTYPERFORMANCE
{
    /// <summary>
    /// CORE is a signed int, unlike the ulong rates beside it, so a negative value parses here.
    /// </summary>
    public int CORE { get; set; }
    public ulong VARIABLES_PERSECOND { get; set; }
    public ulong BYTES_PERSECOND { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB
{
    /// <summary>
    /// All four are ulong elements in decimal text. Nothing here checks that OUTPUT_ADDRESS and
    /// OUTPUT_LENGTH relate to ADDRESS and LENGTH.
    /// </summary>
    public ulong ADDRESS { get; set; }
    public ulong LENGTH { get; set; }
    public ulong OUTPUT_ADDRESS { get; set; }
    public ulong OUTPUT_LENGTH { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class RASTERSRASTERQP_BLOBETK_XETK_SPECIFICBYPASS
{
    /// <summary>
    /// Same ADDRESS/LENGTH shape as QP_DISTAB, but a separate class, so the two are not
    /// interchangeable.
    /// </summary>
    public ulong ADDRESS { get; set; }
    public ulong LENGTH { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class RASTERSRASTERQP_BLOBETK_XETK_SPECIFICCONFIG
{
    /// <summary>
    /// Both values are kept as raw strings; any conversion is left to whoever reads them.
    /// </summary>
    public string PARAMETER { get; set; }
    public string VALUE { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class RASTERSRASTERQP_BLOBETK_XETK_SPECIFICRESERVED_RASTER_DISTAB_SETUP_XETK
{
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATABYPASS_METHODS
{
    /// <summary>
    /// Either child may be missing, which leaves that property null.
    /// </summary>
    public ETK_XETK_DATABYPASS_METHODSETK_BYPASS ETK_BYPASS { get; set; }
    public ETK_XETK_DATABYPASS_METHODSSYNCHRONIZED_DMA_STIM SYNCHRONIZED_DMA_STIM { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATABYPASS_METHODSETK_BYPASS
{
    public ETK_XETK_DATABYPASS_METHODSETK_BYPASSBYPASS_INFO BYPASS_INFO { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATABYPASS_METHODSETK_BYPASSBYPASS_INFO
{
    /// <summary>
    /// RECORD_LAYOUTS wraps RECORD_LAYOUT items and MEASUREMENTS wraps BYP_MEASUREMENT items. An
    /// empty wrapper gives an empty array.
    /// </summary>
    [XmlArrayItem("RECORD_LAYOUT", IsNullable = false)]
    public ETK_XETK_DATABYPASS_METHODSETK_BYPASSBYPASS_INFORECORD_LAYOUT[] RECORD_LAYOUTS { get; set; }

    [XmlArrayItem("BYP_MEASUREMENT", IsNullable = false)]
    public ETK_XETK_DATABYPASS_METHODSETK_BYPASSBYPASS_INFOBYP_MEASUREMENT[] MEASUREMENTS { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATABYPASS_METHODSETK_BYPASSBYPASS_INFORECORD_LAYOUT
{
    /// <summary>
    /// The name is a free string and SIZE a decimal ulong.
    /// </summary>
    public string NAME { get; set; }
    public ulong SIZE { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATABYPASS_METHODSETK_BYPASSBYPASS_INFOBYP_MEASUREMENT
{
    public ulong ECU_ADDRESS { get; set; }
    public ulong SIZE { get; set; }
    /// <summary>
    /// OFFSET and SOURCE_ID share one class, each holding an ADDRESS and a RECORD_LAYOUT name
    /// string.
    /// </summary>
    public ETK_XETK_DATABYPASS_METHODSETK_BYPASSBYPASS_INFOBYP_MEASUREMENTREFERENCE OFFSET { get; set; }
    public ETK_XETK_DATABYPASS_METHODSETK_BYPASSBYPASS_INFOBYP_MEASUREMENTREFERENCE SOURCE_ID { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATABYPASS_METHODSETK_BYPASSBYPASS_INFOBYP_MEASUREMENTREFERENCE
{
    public ulong ADDRESS { get; set; }
    public string RECORD_LAYOUT { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATABYPASS_METHODSSYNCHRONIZED_DMA_STIM
{
    public ulong VERSION { get; set; }
    /// <summary>
    /// SELECTED is a uint, not a bool, so text such as "true" does not parse here.
    /// </summary>
    public uint SELECTED { get; set; }
    public ulong MAILBOX_ADDRESS { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATAXCP_SETTINGS
{
    /// <summary>
    /// Kept as a string; nothing here checks its format.
    /// </summary>
    public string IP_ADDRESS { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATACALIBRATION_HANDLE_SINGLE_POINTERED
{
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHOD
{
    public ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGS CALIBRATION_SETTINGS { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGS
{
    /// <summary>
    /// RANGES_COUNT is read on its own. Nothing in these classes keeps it equal to the length of
    /// RANGES.
    /// </summary>
    public uint RANGES_COUNT { get; set; }
    public ulong HANDLE_RANGE_LOWER { get; set; }
    public ulong HANDLE_RANGE_UPPER { get; set; }
    public ulong PAGE_SIZE_MIN { get; set; }
    public ulong PAGE_SIZE_MAX { get; set; }

    /// <summary>
    /// RANGE items sit inside a RANGES wrapper, each giving a START_ADDRESS and a SIZE.
    /// </summary>
    [XmlArrayItem("RANGE", IsNullable = false)]
    public ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGSRANGE[] RANGES { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATARECONFIGURABLE_CALIBRATION_METHODCALIBRATION_SETTINGSRANGE
{
    public ulong START_ADDRESS { get; set; }
    public ulong SIZE { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATAFLASHRANGE_SPECIFIC_CALIBRATION_METHOD
{
    /// <summary>
    /// Both wrappers hold OVERLAY items. The wrapper name alone decides whether an item becomes a
    /// GlobalOverlay or a ClusterOverlay.
    /// </summary>
    [XmlArrayItem("OVERLAY", IsNullable = false)]
    public GlobalOverlay[] GLOBAL_OVERLAY { get; set; }

    [XmlArrayItem("OVERLAY", IsNullable = false)]
    public ClusterOverlay[] CLUSTER_OVERLAY { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATAXCP_LOGGER
{
    /// <summary>
    /// Every setting here except MULTICAST_PORT is a string. A ulong port accepts values beyond the
    /// usual port range with no check.
    /// </summary>
    public string CONFIG_MODE { get; set; }
    public string TRANSPORT_LAYER { get; set; }
    public string PROTOCOL { get; set; }
    public string MULTICAST_ADDRESS { get; set; }
    public ulong MULTICAST_PORT { get; set; }
    public string START_CONDITION { get; set; }
    public string DEBUG_LOG { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATAXCT_PROJECT_DATA
{
    /// <summary>
    /// Both sub-blocks are optional and stay null when missing.
    /// </summary>
    public ETK_XETK_DATAXCT_PROJECT_DATANETWORK_SETTINGS NETWORK_SETTINGS { get; set; }
    public ETK_XETK_DATAXCT_PROJECT_DATAAML_VERSIONS AML_VERSIONS { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATAXCT_PROJECT_DATANETWORK_SETTINGS
{
    public string IP_ADDRESS { get; set; }
    public string SUBNET_MASK { get; set; }
    /// <summary>
    /// XCP_PORT is written only while XCP_PORTSpecified is true, so a missing port is told apart
    /// from port 0.
    /// </summary>
    public uint XCP_PORT { get; set; }
    [XmlIgnore]
    public bool XCP_PORTSpecified { get; set; }
    public string TCP_TRANSPORT_INSTANCE { get; set; }
    public string UDP_TRANSPORT_INSTANCE { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATAXCT_PROJECT_DATAAML_VERSIONS
{
    public string ETK_XETK { get; set; }
    public string XCP { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATAXCT_INFO
{
    public ETK_XETK_DATAXCT_INFOONLINE_DATA ONLINE_DATA { get; set; }
    public ETK_XETK_DATAXCT_INFOOFFLINE_DATA OFFLINE_DATA { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATAXCT_INFOONLINE_DATA
{
    /// <summary>
    /// These bool elements take "true", "false", "1" or "0"; other text makes Deserialize throw.
    /// </summary>
    public bool CONFIGURE_FIXED_DISTAB17 { get; set; }
    public bool DOWNLOAD_PHYSICAL_CONFIG { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATAXCT_INFOOFFLINE_DATA
{
    /// <summary>
    /// OFFLINE_DATA holds only RASTERS, whose CONFIG_MODE is a typed element and FORCE_FIXED_DISTAB
    /// a bool.
    /// </summary>
    public ETK_XETK_DATAXCT_INFOOFFLINE_DATARASTERS RASTERS { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ETK_XETK_DATAXCT_INFOOFFLINE_DATARASTERS
{
    public ETK_XETK_DATAXCT_INFOOFFLINE_DATARASTERSCONFIG_MODE CONFIG_MODE { get; set; }
    public bool FORCE_FIXED_DISTAB { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class DynamicParameters
{
    /// <summary>
    /// FlashTimeout parses as a uint. RasterLimit is left as a string.
    /// </summary>
    public uint FlashTimeout { get; set; }
    public string RasterLimit { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class TP_BLOBDATA_FREEZE
{
    /// <summary>
    /// CONFIG elements repeat directly under TP_BLOBDATA_FREEZE with no wrapper, unlike
    /// XETK_CONFIG_PAIRS.
    /// </summary>
    [XmlElement("CONFIG")]
    public TP_BLOBDATA_FREEZECONFIG[] CONFIG { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class TP_BLOBDATA_FREEZECONFIG
{
    public string PARAMETER { get; set; }
    public string VALUE { get; set; }
}

[System.SerializableAttribute()]
[XmlType(AnonymousType = true)]
public partial class ERROR_ENTRY
{
    /// <summary>
    /// A missing ERROR_NUMBER reads as 0.
    /// </summary>
    public uint ERROR_NUMBER { get; set; }
}
#pragma warning restore
