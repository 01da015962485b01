/*
 * Discovers measurement hardware on the network and keeps the resulting device list, flags devices
 * that share a fixed IP setting, and sends an offline XCP configuration request to the driver.
 * UpdateDeviceList fills a search object from the user-selected adapter addresses, runs its
 * searches, and rebuilds the list: devices already known by serial number are reused, and new ones
 * are built through CreateHardwareDevice. UpdateConflicts then groups devices with equal fixed IP
 * settings, and logs each group when ConflictLogFlag was set by a list change. Device-list access
 * is guarded by the SyncRoot lock of the Synchronization object.
 */
using FunctionLibrary;
using System;
using System.IO;
using System.Text;
using Interop.Asap1bAccess;
using System.Collections.Generic;
using System.Net;
using QuaneRix.FeatureToggle;

namespace DORSAVEL.XCT.HAC.Project
{
  /// <summary>
  /// Holds the current device list and the search object across calls, so each refresh is compared
  /// against the previous result.
  /// </summary>
  public class Hardware : IHardware
  {
    /// <summary>
    /// Number of trailing characters kept by GetShortSerialNumber for log and conflict messages.
    /// </summary>
    public const int SERIAL_NO_LENGTH = 7;
    public const string XETK_DRIVER_NAME = "a1b_XETK";
    private const string OFFLINE_SESSION_ID = "4E7AE12A-2549-4505-BB77-5AB43FAD774E";
    private IHardwareDeviceList _hardwareDeviceList;
    private ISynchronization synchronization;
    private Dictionary<int, string> m_lstKnownDevices;
    /// <summary>
    /// Created lazily on the first UpdateDeviceList call and reused afterwards; its address list is
    /// cleared before every search.
    /// </summary>
    private ISearchForXEtk _sfXetk = null;
    /// <summary>
    /// When true, UpdateDeviceList logs the error message of each device that the search reports as
    /// an error case.
    /// </summary>
    private bool _isExtendedUserMode;

    #region IHardware Members
    public void SetUserMode(bool isExtendedMode)
    {
      _isExtendedUserMode = isExtendedMode;
    }

    /// <summary>
    /// Set when the device list is rebuilt or a known device is found again, and cleared after
    /// UpdateConflicts has logged the conflict groups.
    /// </summary>
    public bool ConflictLogFlag { get; set; }

    public Hardware()
    {
      synchronization = new Synchronization();
      _hardwareDeviceList = new HardwareDeviceList();
      m_lstKnownDevices = new Dictionary<int, string>();
      m_lstKnownDevices.Add(0x5000, "XETK");
      m_lstKnownDevices.Add(0x2200, "ES590/ES690");
      m_lstKnownDevices.Add(0x5100, "FETK");
      ConflictLogFlag = false;
      _isExtendedUserMode = false;
    }

    public IHardwareDeviceList Devices
    {
      get { return _hardwareDeviceList; }
    }

    public ISynchronization Synchronization
    {
      get { return synchronization; }
    }

    public IHardwareDevice CreateHardwareDevice(string serialNumber, 
                                                string systemSerialNumber,
                                                uint systemType,
                                                uint etkPortNum,
                                                int fetkPortID,
                                                uint ipAddress,
                                                EDeviceType deviceType,
                                                int ecuIndex)
    {
      // The device is created per system type, then its identity and address are filled in before
      // the driver connection is opened.
      IHardwareDevice dev = ServiceProxy.CreateInstance<HardwareDevice, IHardwareDevice>(systemType);

      dev.HWSerialNumber = serialNumber; // needs to be set before device type below
      dev.IPSettings.Address = ipAddress;
      dev.EtkDeviceType = deviceType;
      dev.EtkPortNumber = etkPortNum;
      dev.SystemSerialNumber = systemSerialNumber;
      dev.FEtkPortID = fetkPortID;
      dev.EcuIndex = ecuIndex;

      //Temporary Asap1bWrapper which contains only asap1b access and not a device
      IAsap1bWrapper asap1bTemp = ServiceProxy.CreateInstance<Asap1bWrapper, IAsap1bWrapper>(dev);
      // Opens driver access for this device with a fresh INI path; if that fails the device is
      // discarded and null is returned, which UpdateDeviceList checks for.
      if (asap1bTemp.Initialize(XETK_DRIVER_NAME, TempFiles.GetNewIniFilePath(), deviceType) == false)
      {
        string shortSerail = GetShortSerialNumber(serialNumber, deviceType);
        // The IP is shown in dotted form in the log entry, next to the shortened serial.
        string hexIpAddress = new IPAddress(ipAddress).ToString();

        ServiceProxy.Logging.AddResourceEntry("Text.Hardware.ConnectionFailed", DORSAVEL.XCT.ASC.Logging.LoggingLevel.InformationL1, shortSerail, hexIpAddress);

        return null;
      }
      // The wrapper is attached before Upload so that the upload can reach the hardware.
      dev.Asap1bAccess = asap1bTemp;
      ETK_XETK_DATA ohiData = null;

      // A failed or throwing upload only logs a message; the device is still returned, with no
      // upload data.
      try
      {
        ohiData = dev.Upload(false);
      }
      catch ( Exception ex )
      {
        ServiceProxy.Logging.AddEntry( ex );
        ohiData = null;
      }

      if ( ohiData == null )
      {
        ServiceProxy.Logging.AddResourceEntry("Text.Hardware.DeviceUploadFailed", DORSAVEL.XCT.ASC.Logging.LoggingLevel.InformationL1, serialNumber);
      }

      return dev;
    }

    /// <summary>
    /// Builds an XML request from the upload data plus extra XML, writes it to a temporary file,
    /// and asks the driver through a general service call to write its result to outpath; returns
    /// true only when the driver answers 1.
    /// </summary>
    public bool RequestXcpDeviceConfigurationFromDriver(ETK_XETK_DATA ohiData, string additionalData, string outpath)
    {
      // A wrapper with no device, used only for this one service call and released at the end.
      Asap1bWrapper tempWrapper = new Asap1bWrapper(null);
      EDeviceType type = GetDeviceType(ohiData);
      if (tempWrapper.Initialize(XETK_DRIVER_NAME, TempFiles.GetNewIniFilePath(), type) == false)
      {
        return false;
      }
      // The request is tagged with the fixed offline session ID, which is also sent in the buffer
      // below.
      ohiData.UNIQUE_DATA_ID = OFFLINE_SESSION_ID;
      string requestXml = "<StandardXCPConfig>" + OhiDataTransformer.OhiToString(ohiData) + additionalData + "</StandardXCPConfig>";
      string inpath = TempFiles.GetDataExchangeDownFilePath();
      File.WriteAllText(inpath, requestXml);

      // Buffer layout: 4 bytes of service ID, then for the session ID, inpath and outpath a
      // one-byte length followed by the characters. The 3 counts the length bytes and the 4 the
      // ID; for example, a 36-character ID with 20- and 30-character paths needs 36+20+30+3+4 = 93
      // bytes.
      int size = OFFLINE_SESSION_ID.Length + inpath.Length + outpath.Length + 3 + 4;
      byte[] sendBuffer = new byte[size];
      int idx = 0;

      byte[] tmp = BitConverter.GetBytes(0x216); // service ID
      ArrayConverter.CopyBuffer(tmp, sendBuffer, ref idx);

      // data
      Encoding enc = Encoding.GetEncoding(28591);
      sendBuffer[idx++] = (byte)OFFLINE_SESSION_ID.Length;
      tmp = enc.GetBytes(OFFLINE_SESSION_ID);
      ArrayConverter.CopyBuffer(tmp, sendBuffer, ref idx);
      sendBuffer[idx++] = (byte)inpath.Length;
      tmp = enc.GetBytes(inpath);
      ArrayConverter.CopyBuffer(tmp, sendBuffer, ref idx);
      sendBuffer[idx++] = (byte)outpath.Length;
      tmp = enc.GetBytes(outpath);
      ArrayConverter.CopyBuffer(tmp, sendBuffer, ref idx);

      bool isValid = false;
      byte[] receiveBuffer = new byte[4];
      // The driver reply is 4 bytes read as an unsigned integer; when the call itself fails,
      // isValid stays false.
      if (tempWrapper.GeneralAsapService(ref sendBuffer, ref receiveBuffer))
      {
        uint valid = BitConverter.ToUInt32(receiveBuffer, 0);
        Converters.TransformToHex(inpath);
        isValid = valid == 1;
      }

      // The wrapper is uninitialized on both the success and the failure path of the service call,
      // but not when Initialize fails, since that path returns earlier.
      tempWrapper.Uninitialize();

      return isValid;
    }

    /// <summary>
    /// Picks the type of the first non-empty device array, checked in the order ETK, XETK, FETK,
    /// XETKM, FETKM, METK; when every array is null or empty the result is XETK. Data holding both
    /// FETKS and XETKS entries yields XETK.
    /// </summary>
    public static EDeviceType GetDeviceType(ETK_XETK_DATA ohiData)
    {
      if (ohiData.ETK_XETK_DEVICES.ETKS != null && ohiData.ETK_XETK_DEVICES.ETKS.Length > 0)
      {
        return EDeviceType.ETK;
      }
      if (ohiData.ETK_XETK_DEVICES.XETKS != null && ohiData.ETK_XETK_DEVICES.XETKS.Length > 0)
      {
        return EDeviceType.XETK;
      }
      if (ohiData.ETK_XETK_DEVICES.FETKS != null && ohiData.ETK_XETK_DEVICES.FETKS.Length > 0)
      {
        return EDeviceType.FETK;
      }
      if (ohiData.ETK_XETK_DEVICES.XETKMS != null && ohiData.ETK_XETK_DEVICES.XETKMS.Length > 0)
      {
        return EDeviceType.XETKM;
      }
      if (ohiData.ETK_XETK_DEVICES.FETKMS != null && ohiData.ETK_XETK_DEVICES.FETKMS.Length > 0)
      {
        return EDeviceType.FETKM;
      }
      if (ohiData.ETK_XETK_DEVICES.METKS != null && ohiData.ETK_XETK_DEVICES.METKS.Length > 0)
      {
        return EDeviceType.METK;
      }

      return EDeviceType.XETK;
    }

    public void UpdateDeviceList( ) 
    {
      // The whole refresh runs under SyncRoot so that the list replacement below is not
      // interleaved with other users of the lock.
      lock ( synchronization.SyncRoot ) 
      {
        // Holds the IDs of devices created in this pass, so a second search hit with the same IP,
        // port ID and ECU index creates no second device.
        List<string> ipList = new List<string>( );

        HardwareDeviceList newHardwareList = new HardwareDeviceList( );
        // The modified flag is reset first, so a list kept as it is reports no change.
        _hardwareDeviceList.Modified = false;
        if ( null == _sfXetk )
        {
          _sfXetk = new SearchForXEtkClass( );
        }

        uint num = 0;
        try
        {
          //Get the list of available network adapters from NetworkAdapterManager.
          INetworkAdapterManager mgr = ServiceProxy.NetworkAdapterManager;
          List<INetworkAdapter> adapterList = mgr.NetworkAdapters;

          _sfXetk.Clear_ipAddList( );

          ServiceProxy.Logging.AddEntry( String.Format("number of adapters: {0}", adapterList.Count), ASC.Logging.LoggingLevel.DetailsL3);

          //Pass the selected IP's of adapter having selection to sfXetk.
          for (int i=0; i<adapterList.Count; i++)
          {
            // selectedByUserList holds indexes into the adapter's ipAddList and subnetList; only
            // those chosen address and subnet pairs are searched.
            for (int j=0; j<adapterList[i].selectedByUserList.Count; j++)
            {
              _sfXetk.Add_ipAddList( adapterList[i].ipAddList[(int)adapterList[i].selectedByUserList[j]], adapterList[i].subnetList[(int)adapterList[i].selectedByUserList[j]] );
            }
          }

          ServiceProxy.Logging.AddEntry( "Search IPM", ASC.Logging.LoggingLevel.DetailsL3);
          _sfXetk.IPM_Search( );

          ServiceProxy.Logging.AddEntry( "Search DHCP", ASC.Logging.LoggingLevel.DetailsL3);
          _sfXetk.DHCP_Search( );

          ServiceProxy.Logging.AddEntry( "Search ETK", ASC.Logging.LoggingLevel.DetailsL3);
          _sfXetk.Etk_Search( );
          ServiceProxy.Logging.AddEntry( "Search Done", ASC.Logging.LoggingLevel.DetailsL3);

          num = _sfXetk.NumberOfXEtks;
          uint index;
          for ( index = 0; index < num; index++ ) 
          {
            // Devices reported as error cases are skipped entirely; their message is logged only
            // in extended user mode.
            if (_sfXetk.get_DeviceErrorUseCase( index ))
            {
              if (_isExtendedUserMode)
              {
                string txt = _sfXetk.get_DeviceErrorMessage(index);
                ServiceProxy.Logging.AddResourceEntry("Text.Hardware.DeviceErrorMessageVisualization"
                  , ASC.Logging.LoggingLevel.InformationL2, _sfXetk.get_FEtkPortID(index), txt);
              }
              continue;
            }

            string hardwareSerialNumber = _sfXetk.get_SerialNumber( index );

            IHardwareDevice dev = _hardwareDeviceList.GetElement( hardwareSerialNumber ) ;
            // A device already known by serial number is carried over as the same object, so its
            // state survives the refresh.
            if ( null != dev ) 
            {
              newHardwareList.AddSorted( dev );
              ConflictLogFlag = true;
            }
            else 
            {
              HardwareDevice hd = null;
              EDeviceType deviceType = (EDeviceType)_sfXetk.get_EtkType( index );
              string systemSerialNumber = _sfXetk.get_SystemSerialNumber( index );
              uint systemType = _sfXetk.get_SystemType( index );
              uint etkPortNum = _sfXetk.get_EtkPortNum( index );
              int fetkPortId = _sfXetk.get_FEtkPortID( index );
              int ecuIndex = _sfXetk.get_EcuIndex(index);
              // The search result is byte-swapped before conversion, while HardwareAddress below
              // keeps the value as returned by the search.
              byte[] byteIp = ArrayFunctions.SwapByteArray( BitConverter.GetBytes( _sfXetk.get_IpAddress( index ) ) );
              uint ipAddress = BitConverter.ToUInt32( byteIp, 0 );

              string deviceId = GetUniqueDeviceId(ipAddress, fetkPortId, ecuIndex);
              if (!ipList.Contains(deviceId))
              {
                ipList.Add(deviceId);
                hd = CreateHardwareDevice( hardwareSerialNumber, systemSerialNumber, systemType, etkPortNum, fetkPortId, ipAddress
                  , deviceType, ecuIndex) as HardwareDevice;

                if ( null != hd ) 
                {
                  hd.IPSettings.HardwareAddress = _sfXetk.get_IpAddress( index );
                  hd.IPSettings.SubnetMask = _sfXetk.get_subnetMask( index );
                  hd.CurrentIP = hd.IPSettings.HardwareAddress;
                  hd.CurrentSubnet = hd.IPSettings.SubnetMask;
                  hd.Alias = _sfXetk.get_Alias( index );
                  hd.XetkHostName = _sfXetk.get_XetkHostName(index);
                  hd.MacAddress = _sfXetk.get_MacAddress(index);
                  hd.IPM_mode = _sfXetk.get_IPM_mode(index);
                  hd.ConnectionStatus = DeviceStatus.Online;
                  newHardwareList.AddSorted( hd );
                  newHardwareList.Modified = true;
                  LogFoundDevice(_sfXetk, index);
                }
              }
            }
          }

          // The old list is replaced when a new device was created or the count changed; only the
          // count shows a device that has gone away.
          if ( newHardwareList.Modified || newHardwareList.Count != _hardwareDeviceList.Count ) 
          {
            _hardwareDeviceList = newHardwareList;
            _hardwareDeviceList.Modified = true;
            ConflictLogFlag = true;
          }
        }
        catch ( Exception ex )
        {
          ServiceProxy.Logging.AddResourceEntry("Text.Hardware.ErrorWhileSearing",  ASC.Logging.LoggingLevel.InformationL1);
          ServiceProxy.Logging.AddEntry( ex.Message, ASC.Logging.LoggingLevel.InformationL1);
        }
        // num stays 0 when the search throws before NumberOfXEtks is read, so an error also
        // produces the "no devices" entry.
        if ( 0 == num ) 
        {
          ServiceProxy.Logging.AddResourceEntry("Text.HAC.NoDevicesCheckConnection",  ASC.Logging.LoggingLevel.InformationL2);
        }
      }
    }

    /// <summary>
    /// For example, address 3232235777, port ID 1 and ECU index 0 give "3232235777::1::0".
    /// </summary>
    public static string GetUniqueDeviceId(uint ipAddress, int fetkPortID, int ecuIndex)
    {
      return string.Format("{0}::{1}::{2}", ipAddress, fetkPortID, ecuIndex);
    }

    /// <summary>
    /// Indices are cleared first so that groups from an earlier run do not carry over; 0 means the
    /// device is in no conflict.
    /// </summary>
    public void UpdateConflicts( )
    {
      //Calculate conflicts
      uint conflictNum = 0;

      // reset the conflict index in all devices
      foreach ( IHardwareDevice dev in _hardwareDeviceList )
      {
        dev.ConflictIndex = 0;
      }

      foreach ( IHardwareDevice dev in _hardwareDeviceList )
      {
        if ( dev.IPSettingsSupported ) {
          dev.ReadIPSettings();
          foreach ( IHardwareDevice com in _hardwareDeviceList ) {

            // Only the compared device is filtered by the XETKM check; the outer device is not.
            // Equal serial numbers mark the same device and are skipped.
            if ( ( com.IPSettingsSupported ) && (com.EtkDeviceType != EDeviceType.XETKM) && ( dev.HWSerialNumber != com.HWSerialNumber ) ) {

              com.ReadIPSettings();
              if ( dev.IPSettings.Address == com.IPSettings.Address && 
                  ( dev.IPSettings.SubnetMask == com.IPSettings.SubnetMask) &&
                  dev.IPSettings.Fixed && com.IPSettings.Fixed ) {

                // conflict found
                if ( dev.ConflictIndex == 0 && com.ConflictIndex == 0 ) {
                  //take a new index
                  conflictNum++;
                  // Each new group takes the next index, kept below 10 by the modulo.
                  conflictNum = conflictNum % 10;
                  dev.ConflictIndex=conflictNum;
                  com.ConflictIndex=conflictNum;
                }
                else {
                  // When one side already belongs to a group, both take the larger index; a device
                  // in group 2 meeting an ungrouped device puts both in group 2.
                  uint largerIndex = ( ( com.ConflictIndex > dev.ConflictIndex) ? com.ConflictIndex : dev.ConflictIndex );

                  dev.ConflictIndex = largerIndex;
                  com.ConflictIndex = largerIndex;
                }
              }
            }
          }
        }
      }

      if (ConflictLogFlag)
      {
        // show one Messages for every conflict group
        for (int grp=1; grp <= 10; grp++ ) {
          bool showMsg=false;
          string text = null;
          foreach ( IHardwareDevice dev in _hardwareDeviceList ) {
            if ( grp == dev.ConflictIndex ) {
              text += GetShortSerialNumber(dev.HWSerialNumber, dev.EtkDeviceType) + ", ";
              showMsg = true;
            }
          }
          if ( showMsg ) {
            // Drops the trailing ", " so "1234567, 7654321, " becomes "1234567, 7654321".
            text = text.Remove( text.Length - 2 );
            ServiceProxy.Logging.AddResourceEntry("Text.Hardware.IPconflictWarning", ASC.Logging.LoggingLevel.InformationL2, text);
          }
        }
        // Cleared so the same conflicts are logged again only after another list change sets the
        // flag.
        ConflictLogFlag = false;
      }
    }

    #endregion

    private void LogFoundDevice( ISearchForXEtk systems, uint index ) 
    {
      ServiceProxy.Logging.AddResourceEntry("Text.Hardware.SerialNumberOfConnectedDevice", ASC.Logging.LoggingLevel.InformationL3, GetShortSerialNumber(systems.get_SerialNumber( index ), (EDeviceType) systems.get_EtkType( index )) );
    }

    public string GetShortSerialNumber(string serialNumber, EDeviceType deviceType )
    {
      string serial = serialNumber;
      FeatureToggle feature = new FeatureToggle("ETKSW_2524_MultipleLogicalECUForFETK");
      // XETKM serials, and FETKM serials when the feature toggle is on, are returned whole.
      if (deviceType == EDeviceType.XETKM || (feature.Value && deviceType == EDeviceType.FETKM))
      {
        return serial;
      }
      int serialLength = serial.Length;
      // Keeps the last seven characters: "AB12345678" has length 10, so 3 are removed, giving
      // "2345678". Serials of seven or fewer characters are returned unchanged.
      int removeCount = serialLength - SERIAL_NO_LENGTH;
      if (removeCount > 0)
      {
        return serial.Substring(removeCount);
      }
      return serial;
    }

    /// <summary>
    /// Linear search of the current list by serial number; returns null when no device matches or
    /// the match is not a HardwareDevice.
    /// </summary>
    private HardwareDevice GetHWDevice( string serialNumber ) 
    {
      foreach ( IHardwareDevice dev in _hardwareDeviceList ) 
      {
        if ( dev.HWSerialNumber == serialNumber ) 
        {
          return dev as HardwareDevice;
        }

      }
      return null;
    }
  }
}
