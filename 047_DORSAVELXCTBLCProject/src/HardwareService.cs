namespace DORSAVEL.XCT.BLC.Project
{
  using DORSAVEL.XCT.ASC.Logging;
  using DORSAVEL.XCT.BLC.Model;
  using DORSAVEL.XCT.HAC.Project;
  using FunctionLibrary;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;

  /// <summary>
  /// this is a class to handle communication with hardware devices (instrumentation and light
  ///   stimulator)
  /// </summary>
  public class HardwareService : IHardwareAccess
  {
    public const int SERIAL_NO_LENGTH = 7;

    private static HardwareService instance = null;

    private IWorkspace workspace = null;

    private Guid sessionId;

    private HardwareStatusThread _hardwareStatusThread;

    /// <summary>
    /// Runs once before the first use of the type. It registers the COM server found next to the
    /// running executable, ahead of any hardware access.
    /// </summary>
    static HardwareService()
    {
      //register Asap1bAccess.dll as in-process COM server
      string serverName = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
      serverName += "\\Asap1bAccess.dll";

      COMSupport.RegisterInprocServer(serverName);

      instance = null;
    }

    /// <summary>
    /// constructor to init instance members
    /// </summary>
    private HardwareService()
    {
      // The singleton starts with no workspace. Callers that need one call Initialize again with
      // it.
      Initialize(null);
    }

    /// <summary>
    /// property to return the instance of this class
    /// </summary>
    public static HardwareService Instance
    {
      // The instance is created on first access and reused afterwards.
      get
      {
        if (instance == null)
        {
          instance = new HardwareService();
        }

        return instance;
      }
    }

    /// <summary>
    /// gets the guid of the current access service in string format, the guid is an unique session
    ///   identifier 
    /// </summary>
    public string SessionID
    {
      get { return sessionId.ToString(); }
    }

    /// <summary>
    /// initializes the hardware service with all communication objects on the given workspace
    /// </summary>
    /// <param name="workspace"></param>
    public void Initialize(IWorkspace workspace)
    {
      // The old poll timer is stopped before its owner is replaced, so two timers never poll the
      // hardware at once.
      if (_hardwareStatusThread != null)
      {
        _hardwareStatusThread.StopPeriodicalUpdate();
      }

      _hardwareStatusThread = new HardwareStatusThread(this);

      this.workspace = workspace;

      // Every Initialize call starts a new session with a fresh id.
      sessionId = Guid.NewGuid();
      ServiceProxy.Logging.AddEntry(string.Format("Generated unique session id: {0}.",
        sessionId.ToString()), LoggingLevel.Verbose);
    }

    /// <summary>
    /// searches for hardware devices connected to the network
    /// </summary>
    /// <param name="devices">Not filled here: the workspace adds the devices found to its list on its next Update</param>
    /// <param name="projects">Not filled here: a search finds no projects</param>
    public void SearchForHardware(IDeviceList devices, IProjectList projects)
    {
      // The search needs a file next to the executable with the same name and ".bin" in place of
      // ".exe". For example, "Tool.exe" requires "Tool.bin".
      string binPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(Environment.GetCommandLineArgs()[0])).Replace(".exe", ".bin");
      if (!File.Exists(binPath))
      {
        // If that file is missing, an error is logged and no search happens.
        ServiceProxy.Logging.AddResourceEntry("Text.Hardware.BinFileMissing", LoggingLevel.Error, binPath);
        return;
      }

      SearchForHardwareThread();
    }

    /// <summary>
    /// searches for hardware devices hence it is possible to send requests to one or more device
    ///   measurement modules and/or stimulator modules (until the first time, this function is
    ///   called, no communication objects are available!), the calling thread is blocked while
    ///   searching. 
    /// </summary>
    private void SearchForHardwareThread()
    {
      // The device list is rebuilt on the worker thread while the periodic poll is paused, so the
      // poll never walks the list during the rebuild.
      ISynchronization synchronization = HardwareProxy.Hardware.Synchronization;
      using (SynchronizationWrapper sync = new SynchronizationWrapper(synchronization))
      {
        synchronization.TryPerformWorkerThreadAction(() =>
          {
            // stop periodical update to avoid multiple access to cpd_proxy via different threads (asynchronous)
            StopPeriodicalHardwareUpdate();
            try
            {
              // update list of devices
              HardwareProxy.Hardware.UpdateDeviceList();
            }
            finally
            {
              // start periodical update again
              StartPeriodicalHardwareUpdate();
            }
          }, true);
      }
    }

    /// <summary>
    /// this method updates all connection states of the list of devices you manage, this
    ///   function is blocking
    /// </summary>
    public void UpdateConnectionStates()
    {
      IHardwareDeviceList list = HardwareProxy.Hardware.Devices;
      if (list != null && list.Count > 0)
      {
        foreach (IHardwareDevice device in list) 
        {
          device.UpdateConnectionState();
        }
      }
    }

    /// <summary>
    /// this method updates the hardware state of the given device, this function is blocking
    /// </summary>
    public void UpdateHardwareState(IHardwareDevice device)
    {
      if (device != null)
      {
        device.UpdateHardwareState();
      }
    }

    /// <summary>
    /// updates all unprocessed events from hardware (e.g. log entries, error codes)
    /// </summary>
    public void UpdateHardwareEvents()
    {
      IHardwareDeviceList list = HardwareProxy.Hardware.Devices;
      if (list != null && list.Count > 0)
      {
        foreach (IHardwareDevice device in list)
        {
          // Events are read only from devices that are currently connected.
          if (device.ConnectionStatus == DeviceStatus.Connected)
          {
            device.UpdateHardwareEvents();
          }
        }
      }
    }
    
    /// <summary>
    /// uploads the configuration onto the physical device
    /// </summary>
    /// <param name="configuration"></param>
    /// <param name="device"></param>
    public void Upload(IConfiguration configuration, IDevice device)
    {
      // A device with no hardware counterpart is skipped silently. A failed read throws instead.
      if (device.HardwareDevice == null)
      {
        return; 
      }

      lock (HardwareProxy.Hardware.Synchronization.SyncRoot)
      {
        ETK_XETK_DATA ohiData = device.HardwareDevice.Upload();
        if (ohiData != null)
        {
          ExchangeabilityHandler exchangeability = new ExchangeabilityHandler(device);
          // The data model is adapted to the read data before the project is populated from it.
          exchangeability.AdaptDataModel(ohiData);
          
          IFlashConfig flashConfiguration = configuration.ConfigData.FlashConfiguration;
          if (flashConfiguration != null)
          {
            flashConfiguration.Initialize();

            if (flashConfiguration.IsAvailable)
            {
              // The target folder must exist before the flash files are read into it.
              if (!Directory.Exists(flashConfiguration.AbsoluteFlashProgrammingPath))
              {
                Directory.CreateDirectory(flashConfiguration.AbsoluteFlashProgrammingPath);
              }

              device.HardwareDevice.UploadFlashConfigurationFiles(flashConfiguration.FlashProgrammingFilesAbsolute);
            }
          }

          configuration.Project.RemoveExclusivelyUsedData(configuration); // flash kernel code still has to be 'False'!
          // Project data used only by this configuration is removed before repopulating, so values
          // from the previous content do not remain.
          configuration.Project.Populate(ohiData, true, configuration);          

          // set model identifier to indicate, which model the project was populated with
          device.HardwareDevice.DownloadedModelIdentifier = configuration.ModelIdentifier;
        } 
        else
        {
          throw new ApplicationException(ServiceProxy.ResourceService.LoadString("Text.Hardware.ConfigReadError"));
        }
      }
    }

    /// <summary>
    /// downloads the given configuration to the measurement module
    /// </summary>
    /// <param name="device"></param>
    /// <param name="configuration"></param>
    /// <param name="downloadPhysicalConfiguration"></param>
    /// <returns></returns>
    public bool Download(IConfiguration configuration, IDevice device, bool downloadPhysicalConfiguration)
    {
      // The steps run in order under the hardware lock: build data, add online flags, write,
      // verify, copy Logical flags, write flash files. A write failure returns false. A verify
      // mismatch throws.
      if (device.HardwareDevice == null)
      {
        return false;
      }

      lock (HardwareProxy.Hardware.Synchronization.SyncRoot)
      {
        ETK_XETK_DATA ohiData = configuration.CreateDownloadData(device.HardwareDevice);

        CreateXctInfoOnlineData(ohiData, configuration.IsDistab17MemoryDistributedInDevice, device, downloadPhysicalConfiguration);

        if (!DownloadConfigurationToDevice(ohiData, configuration, device))
        {
          return false;
        }

        IDistabConfiguration distab = configuration.Project.ProjectData.DistabConfiguration;
        // Fixed handling applies only when the project distab has version 17 and fixed usage. For
        // example, version 17 with FixedUsage true gives true, and version 16 gives false.
        bool fixedDistab17 = distab != null && distab.Version == 17 && distab.FixedUsage;

        Verify(ohiData, device, configuration.ModelData.ConfigFeatureHandling.GetVerificationRelevantKeys(true), fixedDistab17);
        
        // Logical flags are copied from the configuration read back during Verify. Keys are
        // matched ignoring case.
        HashSet<string> modifiedConfigFeatures = new HashSet<string>(device.HardwareConfiguration.ConfigData.
          ConfigFeatures.ConfigFeature.Where(c => c.Logical).Select(c => c.Key.ToLower()));

        foreach(IConfigFeature configFeature in configuration.ConfigData.ConfigFeatures.ConfigFeature)
        {
          configFeature.Logical = modifiedConfigFeatures.Contains(configFeature.Key.ToLower());
        }

        return DownloadFlashConfigFiles(configuration, device);
      }
    }

    private static bool DownloadConfigurationToDevice(ETK_XETK_DATA ohiData, IConfiguration configuration, IDevice device)
    {
      // The device model identifier changes only after a successful write.
      if (device.HardwareDevice.Download(ohiData))
      {
        // we set model identifier to the current model.
        // so that the hardware access shows, if initialization must be redone.
        device.ModelIdentifier = configuration.ModelIdentifier;

        return true;
      }
      return false;
    }

    public void CreateXctInfoOnlineData(ETK_XETK_DATA ohiData, bool distab17MemoryDistributedInDevice, IDevice device, bool downloadPhysicalConfiguration)
    {
      // An existing XCT_INFO is kept, but ONLINE_DATA is always rebuilt, so no online flags from
      // earlier calls remain.
      ohiData.XCT_INFO = ohiData.XCT_INFO ?? new ETK_XETK_DATAXCT_INFO();
      ohiData.XCT_INFO.ONLINE_DATA = new ETK_XETK_DATAXCT_INFOONLINE_DATA();
      // This is the default unless the distributed distab 17 case below clears it.
      ohiData.XCT_INFO.ONLINE_DATA.CONFIGURE_FIXED_DISTAB17 = true;
      ohiData.XCT_INFO.ONLINE_DATA.DOWNLOAD_PHYSICAL_CONFIG = downloadPhysicalConfiguration;

      bool isDistab17 = ohiData.TP_BLOB != null && ohiData.TP_BLOB.DISTAB_CFG != null && ohiData.TP_BLOB.DISTAB_CFG.VERSION == 17;
      if (isDistab17 && distab17MemoryDistributedInDevice && ohiData.XCT_INFO != null)
      {
        bool canHandleFixed17 = device.HardwareDevice.SupportsDistab17MemoryAllocation;
        if (!canHandleFixed17)
        {
          // Distab 17 memory spread across the device is refused for hardware that cannot allocate
          // it.
          throw new ApplicationException(ServiceProxy.ResourceService.LoadString("Text.Device.Distab17MemoryDistributionNotSupported"));
        }

        // This line is reached only when the device supports the allocation, so the flag is
        // cleared here.
        ohiData.XCT_INFO.ONLINE_DATA.CONFIGURE_FIXED_DISTAB17 = !canHandleFixed17;
      }
    }

    private static bool DownloadFlashConfigFiles(IConfiguration configuration, IDevice device)
    {
      IFlashConfig flashConfiguration = configuration.ConfigData.FlashConfiguration;
      if (flashConfiguration != null && flashConfiguration.IsAvailable)
      {
        bool deleteEmptyFlashConfigFiles = false;
        // An empty flash configuration gets placeholder files for the download. They are released
        // only after a successful download.
        if (flashConfiguration.IsEmpty)
        {
          flashConfiguration.CreateEmptyFlashConfig();
          deleteEmptyFlashConfigFiles = true;
        }

        if (!device.HardwareDevice.DownloadFlashConfigurationFiles(
          flashConfiguration.FlashProgrammingFilesAbsolute))
        {
          return false;
        }
        
        if (deleteEmptyFlashConfigFiles)
        {
          flashConfiguration.ReleaseEmptyFlashConfig();
        }
      }
      return true;
    }

    /// <summary>
    /// creates the XML data for a given configuration (if you are working with an ECU, but not in online mode)
    /// </summary>
    /// <param name="configuration"></param>
    /// <param name="modelData"></param>
    /// <param name="outpath"></param> the file path, where you want to have your OHI XML data written to
    /// <returns></returns> true, if device could read config from driver successfully, otherwise
    ///   false 
    public bool CreateXcpDeviceConfiguration(IConfiguration configuration, IModelData modelData, string outpath)
    {
      lock (HardwareProxy.Hardware.Synchronization.SyncRoot)
      {
        // No hardware device is passed, because the data goes to a file through the driver and not
        // to a device.
        ETK_XETK_DATA ohiData = configuration.CreateDownloadData(null);

        if (ohiData.XCT_INFO != null)
        {
          // we need to add this here for XCP:
          ohiData.XCT_INFO.ONLINE_DATA = new ETK_XETK_DATAXCT_INFOONLINE_DATA();
          // Here the flag is the inverse of the distributed setting, without the device support
          // check used in Download.
          ohiData.XCT_INFO.ONLINE_DATA.CONFIGURE_FIXED_DISTAB17 = !configuration.IsDistab17MemoryDistributedInDevice;
        }

        string standardXcpData = ExtractStandardXcpData(modelData);
        return HardwareProxy.Hardware.RequestXcpDeviceConfigurationFromDriver(ohiData, standardXcpData, outpath);
      }
    }

    /// <summary>
    /// extracts a chunk of xml, which represents the standard xcp data
    /// </summary>
    /// <param name="modelData"></param>
    /// <returns></returns>
    private string ExtractStandardXcpData(IModelData modelData)
    {
      return modelData.VisualParameters.TriggerLayout.TimerTrigger.SerializeToXml();
    }

    public void Verify(ETK_XETK_DATA desired, IDevice device, string[] consideredFeatureKeys, bool fixedDistab17)
    {
      if (device == null || device.HardwareDevice == null)
      {
        return;
      }
      // Verification reads the configuration back from the device and compares it with what was
      // sent.
      ETK_XETK_DATA actual = device.HardwareDevice.Upload();
      if (actual == null)
      {
        throw new ApplicationException(ServiceProxy.ResourceService.LoadString("Text.Download.UploadForVerifyFailed"));
      }

      // Plausibility checks are suppressed while the device's own configuration is rebuilt from
      // the read data.
      using (PlausibilityCheckSuppressor suppressor = new PlausibilityCheckSuppressor())
      {
        device.HardwareConfiguration.Project.Clear();
        device.HardwareConfiguration.Project.Populate(actual, true);
      }

      string errorMessage = null;
      try
      {
        OhiDataTransformer.Compare(desired, actual, consideredFeatureKeys, fixedDistab17);
      }
      catch (Exception exception)
      {
        errorMessage = exception.Message;
      }

      // Comparison warnings are logged whether or not the comparison failed.
      foreach (string warning in OhiDataTransformer.Warnings)
      {
        ServiceProxy.Logging.AddEntry(warning, LoggingLevel.Warning);
      }

      if (string.IsNullOrEmpty(errorMessage))
      {
        ExchangeabilityHandler exchangeability = new ExchangeabilityHandler(device);
        exchangeability.SetUtilizedDeviceName();
        return;
      }

      // Only the message of the comparison exception is kept. Its type and stack trace are lost.
      throw new ApplicationException(errorMessage);
    }

    /// <summary>
    /// uninitializes the specified device, because it has to be reinitialized with new binaries / 
    /// configuration
    /// </summary>
    /// <param name="device"></param>
    public void UninitializeDevice(IDevice device)
    {
      lock (HardwareProxy.Hardware.Synchronization.SyncRoot)
      {
        device.HardwareDevice.Uninitialize();
      }
    }

    /// <summary>
    /// starts a periodical update of the hardware devices which are managed by this object
    /// </summary>
    public void StartPeriodicalHardwareUpdate()
    {
      _hardwareStatusThread.StartPeriodicalUpdate();
    }
    
    /// <summary>
    /// stops the periodical update
    /// </summary>
    public void StopPeriodicalHardwareUpdate()
    {
      _hardwareStatusThread.StopPeriodicalUpdate();
    }

    /// <summary>
    /// sets the device whose hardware state is updated periodically
    /// </summary>
    /// <param name="device"></param>
    public void SetActiveDevice(IDevice device)
    {
      // stop periodical update to protect hardware during timeout
      StopPeriodicalHardwareUpdate();

      try
      {
        // The active device is cleared first, so a null device leaves no active device.
        _hardwareStatusThread.ActiveDevice = null;
        if (device != null)
        {
          // Setting the device contacts the hardware. The poll timer is paused around this step.
          _hardwareStatusThread.ActiveDevice = device.HardwareDevice;
        }
      }
      finally
      {
        // start periodical update again
        StartPeriodicalHardwareUpdate();
      }
    }

    /// <summary>
    /// this method switches the Hardware Service to Admin or User mode 
    /// </summary>
    public void SetUserMode(UserMode userMode)
    {
      bool isAdmin = userMode == UserMode.Admin;
      IHardware hardware = HardwareProxy.Hardware;
      // Does nothing when the hardware object could not be created.
      if (hardware != null)
      {
        hardware.SetUserMode(isAdmin);
      }
    }
  }

  internal class ThreadConstants
  {
    /// <summary>
    /// The poll period in milliseconds: 1000 ms is one tick per second.
    /// </summary>
    public const int UPDATE_RATE = 1000;
  }
}
