/*
 * Holds the XCP logger settings of a project and exchanges them with the XCP_LOGGER section of an
 * ETK_XETK_DATA model. Populate reads that section into the fields, and ExtractData writes the
 * fields back into it. Each property setter stores a value only when it differs from the current
 * one, and then sets Modified on the modification controller. The multicast address and port
 * setters also reject invalid input with a localized ArgumentException.
 */
using System;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
  public class XcpLogger : IXcpLogger, IModifiable
  {
    #region Fields

    private readonly ModificationController _modificationController;
    private bool _enabled;
    private XcpLoggerProtocol _protocol;
    private XcpLoggerTransportLayer _transportLayer;
    /// <summary>
    /// These defaults come from the static fields declared further down. They stay in place when
    /// Populate finds no section, because Populate does not touch the fields in that case.
    /// </summary>
    private string _multicastAddress = DefaultMulticastAddress;
    private ulong _multicastPort = DefaultMulticastPort;
    private XcpLoggerStartCondition _startCondition;
    private ulong _debugLog;
    private XCPLoggerConfigMode _configMode;

    #endregion

    #region Properties

    public IModificationController ModificationController
    {
      get { return _modificationController; }
    }

    public bool Enabled
    {
      get { return _enabled; }
      set
      {
        // Assigning the value already held is ignored, so rebinding an unchanged setting does not
        // mark the project modified.
        if (_enabled != value)
        {
          _enabled = value;
          _modificationController.Modified = true;
         }
      }
    }

    public XcpLoggerProtocol Protocol
    {
      get { return _protocol; }
      set
      {
        if (_protocol != value)
        {
          _protocol = value;
          _modificationController.Modified = true;
        }
      }
    }

    public XcpLoggerTransportLayer TransportLayer
    {
      get { return _transportLayer; }
      set
      {
        if (_transportLayer != value)
        {
          _transportLayer = value;
          _modificationController.Modified = true;
        }
      }
    }

    public string MulticastAddress
    {
      get { return _multicastAddress; }
      set
      {
        if (_multicastAddress != value)
        {
          // Validation runs only for a changed value, so setting the current address again is
          // never checked and never throws.
          if (!DataValidation.IsValidIPAddress( value ))
          {
            throw new ArgumentException( String.Format( ServiceProxy.ResourceService.LoadString( "Text.XcpLogger.InvalidMulticastAddress" ), value ) );
          }
          _multicastAddress = value;
          _modificationController.Modified = true;
        }
      }
    }

      /// <summary>
      /// The port is stored as a ulong but exposed as text that the setter parses. For example,
      /// "abc" fails parsing and throws. "5577" while 5577 is stored returns without further
      /// checks. Any other number must pass IsValidMulticastPort before it is stored.
      /// </summary>
      public string MulticastPort
    {
      get { return _multicastPort.ToString(); }
      set
      {
        ulong ulValue;
        if (!Converters.TryGetULongValue(value, out ulValue))
        {
          throw new ArgumentException( String.Format( ServiceProxy.ResourceService.LoadString( "Text.XcpLogger.InvalidMulticastPort" ), value ) );
        }
        if (_multicastPort != ulValue)
        {
          if( !DataValidation.IsValidMulticastPort( ulValue ) )
          {
            throw new ArgumentException( String.Format( ServiceProxy.ResourceService.LoadString( "Text.XcpLogger.InvalidMulticastPort" ), value ) );
          }
          _multicastPort = ulValue;
          _modificationController.Modified = true;
        }
      }
    }

    public XcpLoggerStartCondition StartCondition
    {
      get { return _startCondition; }
      set
      {
        if (_startCondition != value)
        {
          _startCondition = value;
          _modificationController.Modified = true;
        }
      }
    }

    public ulong DebugLog
    {
      get { return _debugLog; }
      set
      {
        if (_debugLog != value)
        {
          _debugLog = value;
          _modificationController.Modified = true;
        }
      }
    }

    public XCPLoggerConfigMode ConfigMode
    {
      get { return _configMode; }
      set
      {
        if (_configMode != value)
        {
          _configMode = value;
          _modificationController.Modified = true;
        }
      }
    }

    #endregion

    #region Constructor 

    public XcpLogger(IModifiable parent)
    {
      // The controller propagates modification state to the parent, which is why every setter
      // sets Modified.
      _modificationController = new ModificationController { Owner = this, Parent = parent };
    }

    #endregion

    #region Methods

    #region public

      public static readonly string DefaultMulticastAddress = "239.255.42.1";
      public static readonly ulong DefaultMulticastPort = 5577;

    public void ExtractData(ETK_XETK_DATA dataModel)
    {
      if (Enabled)
        {
        // The section is written only while enabled. When disabled, the model's existing
        // XCP_LOGGER value is left as it is rather than cleared.
        dataModel.XCP_LOGGER = new ETK_XETK_DATAXCP_LOGGER();
        ETK_XETK_DATAXCP_LOGGER xcpLogger = dataModel.XCP_LOGGER;
        // Enum values are written as their member names, which Populate parses back
        // case-insensitively.
        xcpLogger.PROTOCOL = _protocol.ToString();
        xcpLogger.TRANSPORT_LAYER = _transportLayer.ToString();
        xcpLogger.MULTICAST_ADDRESS = _multicastAddress;
        xcpLogger.MULTICAST_PORT = _multicastPort;
        xcpLogger.START_CONDITION = _startCondition.ToString();
        // DebugLog is written as the text from ValueToHexString and read back in Populate through
        // TryGetULongValue.
        xcpLogger.DEBUG_LOG = Converters.ValueToHexString( _debugLog );
        xcpLogger.CONFIG_MODE = _configMode.ToString();
      }
    }

    public void Populate(ETK_XETK_DATA dataModel)
    {
      // Enabled is derived from whether the section exists. The backing fields are assigned
      // directly here, so loading does not set Modified, and the address and port bypass the
      // setters' validation.
      _enabled = dataModel.XCP_LOGGER != null;

      if (Enabled)
        {
        ETK_XETK_DATAXCP_LOGGER xcpLogger = dataModel.XCP_LOGGER;
        // When the text is null or not a member name, Enum.TryParse sets the field to the enum's
        // default value, so an unknown entry becomes the default instead of throwing.
        Enum.TryParse(xcpLogger.PROTOCOL, true, out _protocol);
        Enum.TryParse(xcpLogger.TRANSPORT_LAYER, true, out _transportLayer);
        Enum.TryParse(xcpLogger.START_CONDITION, true, out _startCondition);
        Enum.TryParse(xcpLogger.CONFIG_MODE, true, out _configMode);
        _multicastAddress = xcpLogger.MULTICAST_ADDRESS;
        _multicastPort = xcpLogger.MULTICAST_PORT;
        Converters.TryGetULongValue( xcpLogger.DEBUG_LOG, out _debugLog );
      }
    }

    #endregion
    #endregion

  }
}
