using System;
using System.Collections.Generic;
using System.Linq;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Implements the interface IWorkspace.
    /// </summary>
    public class Workspace : IWorkspace, IModifiable, ISelectable, INotifiable
    {
        #region Attributes

        #region Project

        /// <summary>
        /// Occurs after a project is set to be created.
        /// </summary>
        public event ProjectEventHandler            BeforeCreateProjectEventHandler;

        /// <summary>
        /// Occurs on creation of a project.
        /// </summary>
        public event ProjectEventHandler            OnCreateProjectEventHandler;

        /// <summary>
        /// Occurs after a project was created.
        /// </summary>
        public event ProjectEventHandler            AfterCreateProjectEventHandler;

        /// <summary>
        /// Occurs before a project will be closed.
        /// </summary>
        public event ProjectEventHandler            BeforeCloseProjectEventHandler;

        /// <summary>
        /// Occurs on close of a project.
        /// </summary>
        public event ProjectEventHandler            OnCloseProjectEventHandler;

        /// <summary>
        /// Occurs after a project was closed.
        /// </summary>
        public event ProjectEventHandler            AfterCloseProjectEventHandler;

        /// <summary>
        /// Occurs before a project will be opened.
        /// </summary>
        public event ProjectEventHandler            BeforeOpenProjectEventHandler;

        /// <summary>
        /// Occurs on opening of a project.
        /// </summary>
        public event ProjectEventHandler            OnOpenProjectEventHandler;

        /// <summary>
        /// Occurs after a project was opened.
        /// </summary>
        public event ProjectEventHandler            AfterOpenProjectEventHandler;

        /// <summary>
        /// Occurs before a project will be saved.
        /// </summary>
        public event ProjectEventHandler            BeforeSaveProjectEventHandler;

        /// <summary>
        /// Occurs on saving of a project.
        /// </summary>
        public event ProjectEventHandler            OnSaveProjectEventHandler;

        /// <summary>
        /// Occurs after a project was saved.
        /// </summary>
        public event ProjectEventHandler            AfterSaveProjectEventHandler;

        /// <summary>
        /// Occurs on change of a project.
        /// </summary>
        public event ProjectEventHandler            OnChangeProjectEventHandler;

        /// <summary>
        /// Occurs on change of the project list.
        /// </summary>
        public event EventHandler                   OnChangeProjectListEventHandler;

        #endregion Project

        #region Config

        /// <summary>
        /// Occurs before a config will be loaded.
        /// </summary>
        public event ConfigEventHandler             BeforeLoadConfigEventHandler;

        /// <summary>
        /// Occurs on loading of a config.
        /// </summary>
        public event ConfigEventHandler             OnLoadConfigEventHandler;

        /// <summary>
        /// Occurs after a config was loaded.
        /// </summary>
        public event ConfigEventHandler             AfterLoadConfigEventHandler;

        /// <summary>
        /// Occurs before a config will be saved.
        /// </summary>
        public event ConfigEventHandler             BeforeSaveConfigEventHandler;

        /// <summary>
        /// Occurs on saving of a config.
        /// </summary>
        public event ConfigEventHandler             OnSaveConfigEventHandler;

        /// <summary>
        /// Occurs after a config was saved.
        /// </summary>
        public event ConfigEventHandler             AfterSaveConfigEventHandler;

        /// <summary>
        /// Occurs before a config will be uploaded.
        /// </summary>
        public event ConfigEventHandler             BeforeUploadConfigEventHandler;

        /// <summary>
        /// Occurs on uploading of a config.
        /// </summary>
        public event ConfigEventHandler             OnUploadConfigEventHandler;

        /// <summary>
        /// Occurs after a config was uploaded.
        /// </summary>
        public event ConfigEventHandler             AfterUploadConfigEventHandler;

        /// <summary>
        /// Occurs before a config will be downloaded.
        /// </summary>
        public event ConfigEventHandler             BeforeDownloadConfigEventHandler;

        /// <summary>
        /// Occurs on downloading of a config.
        /// </summary>
        public event ConfigEventHandler             OnDownloadConfigEventHandler;

        /// <summary>
        /// Occurs after a config was downloaded.
        /// </summary>
        public event ConfigEventHandler             AfterDownloadConfigEventHandler;

        /// <summary>
        /// Occurs on addition of a config.
        /// </summary>
        public event ConfigEventHandler             OnAddConfigEventHandler;

        /// <summary>
        /// Occurs on removal of a config.
        /// </summary>
        public event ConfigEventHandler             OnRemoveConfigEventHandler;

        /// <summary>
        /// Occurs on dispose of a config.
        /// </summary>
        public event ConfigEventHandler             OnDisposeConfigEventHandler;

        /// <summary>
        /// Occurs on change of a config.
        /// </summary>
        public event ConfigEventHandler             OnChangeConfigEventHandler;

        /// <summary>
        /// Occurs on change of the config list of the active project.
        /// </summary>
        public event EventHandler                   OnChangeConfigListEventHandler;

        #endregion Config

        #region Device

        /// <summary>
        /// Occurs on change of a device.
        /// </summary>
        public event DeviceEventHandler             OnChangeDeviceEventHandler;

        /// <summary>
        /// Occurs on change of the device list.
        /// </summary>
        public event EventHandler                   OnChangeDeviceListEventHandler;

        #endregion Device

        #region Model

        /// <summary>
        /// Occurs on change of a model.
        /// </summary>
        public event ModelEventHandler              OnChangeModelEventHandler;

        /// <summary>
        /// Occurs on change of the model list.
        /// </summary>
        public event EventHandler                   OnChangeModelListEventHandler;

        #endregion Model

        #region Selection

        /// <summary>
        /// Occurs after changed the selection.
        /// </summary>
        public event SelectionEventHandler          OnChangeSelectionEventHandler;

        #endregion Selection

        /// <summary>
        /// Model list of the workspace.
        /// </summary>
        protected ModelList                         m_pModels;

        /// <summary>
        /// Device list of the workspace.
        /// </summary>
        protected DeviceList                        m_pDevices;

        /// <summary>
        /// Project list of the workspace.
        /// </summary>
        protected ProjectList                       m_pProjects;

        #region Active

        /// <summary>
        /// Active configuration of the active project.
        /// </summary>
        protected IConfiguration                    m_pActiveConfiguration;

        /// <summary>
        /// Active device of the workspace.
        /// </summary>
        protected IDevice                           m_pActiveDevice;

        #endregion Active

        #region Mode

        /// <summary>
        /// Hardware access of the workspace.
        /// </summary>
        protected IHardwareAccess                   m_pHardwareAccess;

        /// <summary>
        /// User mode of the workspace.
        /// </summary>
        protected UserMode                          m_eUserMode;

        /// <summary>
        /// Support of a active device.
        /// </summary>
        protected bool                              m_eActiveDeviceSupport;

        #endregion Mode

        #region Modification

        /// <summary>
        /// Modification controller.
        /// </summary>
        private readonly IModificationController    m_pModificationController;

        #endregion Modification

        #region Selection

        /// <summary>
        /// Selection controller.
        /// </summary>
        private readonly ISelectionController       m_pSelectionController;
        #endregion Selection

        #region Notification

        /// <summary>
        /// Notification controller.
        /// </summary>
        private readonly INotificationController    m_pNotificationController;

        #endregion Notification

        /// <summary>
        /// Set only while Update runs the device sync on the UI thread, so other code can tell a
        /// list change came from hardware sync rather than from the user.
        /// </summary>
        bool isUpdatingDevices;

        #endregion Attributes

        #region Getters and Setters

        /// <summary>
        /// Getter for the model list of the workspace.
        /// </summary>
        public IModelList                           Models                          { get { return m_pModels; } }

        /// <summary>
        /// Getter for the device list of the workspace.
        /// </summary>
        public IDeviceList                          Devices                         { get { return m_pDevices; } }

        /// <summary>
        /// Getter for the hardware access.
        /// </summary>
        public IHardwareAccess                      HardwareAccess                  { get { return m_pHardwareAccess; } }

        /// <summary>
        /// Getter for the project list of the workspace.
        /// </summary>
        public IProjectList                         Projects                        { get { return m_pProjects; } }

        /// <summary>
        /// Getter for the active project the user is working with.
        /// Returns null if the active configuration is null.
        /// </summary>
        public IProject                             ActiveProject                   { get { return (m_pActiveConfiguration != null) ? m_pActiveConfiguration.Project : null; } }

        /// <summary>
        /// Getter and setter for the active configuration of the active project the user is working with.
        /// </summary>
        public IConfiguration                       ActiveConfiguration
        {
            get { return m_pActiveConfiguration; }
            set
            {
                // The value is stored before Activate is called, so anything Activate reads back
                // through ActiveConfiguration already sees the new configuration. A null value is
                // stored and then dereferenced, so callers must pass a configuration.
                m_pActiveConfiguration = value;
                m_pActiveConfiguration.Activate();
            }
        }

        /// <summary>
        /// Getter for the active device the user is working with.
        /// </summary>
        public IDevice                              ActiveDevice
        {
            get
            {
                // The stored device is kept even while support is off, so switching support back
                // on returns the last active device again.
                if (m_eActiveDeviceSupport)
                    return m_pActiveDevice;

                return null;
            }
        }

        /// <summary>
        /// Getter and setter for the user mode.
        /// </summary>
        public UserMode                             Mode
        {
            get { return m_eUserMode; }
            set
            {
                m_eUserMode = value;
                // The field is written first so that handlers and the hardware access read the new
                // mode.
                OnChangeUserMode();
            }
        }

        public bool                                 IsUpdatingDevices               { get { return isUpdatingDevices; } }

        /// <summary>
        /// Getter and setter for the active device support.
        /// </summary>
        public bool                                 ActiveDeviceSupport
        {
            get { return m_eActiveDeviceSupport; }
            set
            {
                m_eActiveDeviceSupport = value;
            }
        }

        #region Modification

        /// <summary>
        /// Getter for the modification controller.
        /// </summary>
        public IModificationController              ModificationController          { get { return m_pModificationController; } }

        #endregion Modification

        #region Selection

        /// <summary>
        /// Getter for the selection controller.
        /// </summary>
        public ISelectionController                 SelectionController             { get { return m_pSelectionController; } }

        #endregion Selection

        #region Notification

        /// <summary>
        /// Getter for the notification controller.
        /// </summary>
        public INotificationController              NotificationController          { get { return m_pNotificationController; } }

        #endregion Notification

        #endregion Getters and Setters

        #region Constructors and Destructor

        /// <summary>
        /// Constructor for a new instance.
        /// </summary>
        public Workspace()
        {
            try
            {
                ServiceProxy.Logging.AddEntry("Begin to initialize a new instance of the workspace.", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Full);

                #region Initialize variables

                // Defaults are set before the hardware access is initialized, because Initialize
                // receives this workspace and may read the mode or the active selection.
                m_eUserMode                                   = UserMode.Normal;
                isUpdatingDevices = false;
                m_pActiveConfiguration                        = null;
                m_pActiveDevice                               = null;

                #endregion Initialize variables

                #region Hardware access

                // Hardware access is set up before the lists are created. The lists do not exist
                // yet when Initialize runs, so it must not rely on them.
                m_pHardwareAccess                             = HardwareService.Instance;
                try
                {
                    m_pHardwareAccess.Initialize(this);
                }
                catch (Exception ex)
                {
                    ServiceProxy.Logging.AddEntry(ex);
                }

                #endregion Hardware access

                #region Model

                m_pModels                                     = new ModelList();
                m_pModels.Workspace                           = this;
                // Each list's modification controller reports to this workspace as its parent.
                // That is how changes inside models, devices and projects reach OnModified and
                // become the OnChange events.
                m_pModels.ModificationController.Parent       = this;
                m_pModels.OnAddModelEventHandler             += OnChangeModelList;
                m_pModels.OnRemoveModelEventHandler          += OnChangeModelList;

                #endregion Model

                #region Device

                m_pDevices                                    = new DeviceList();
                m_pDevices.Workspace                          = this;
                m_pDevices.ModificationController.Parent      = this;
                m_pDevices.OnAddDeviceEventHandler           += OnChangeDeviceList;
                m_pDevices.OnRemoveDeviceEventHandler        += OnChangeDeviceList;

                #endregion Device

                #region Project

                m_pProjects                                   = new ProjectList();
                m_pProjects.Workspace                         = this;
                m_pProjects.ModificationController.Parent     = this;
                m_pProjects.OnAddProjectEventHandler         += OnChangeProjectList;
                m_pProjects.OnRemoveProjectEventHandler      += OnChangeProjectList;

                #endregion Project

                #region Modification

                // Any exception in the constructor is only logged, so a failure partway leaves
                // later fields null. A failure in hardware initialization is logged on its own and
                // does not stop the lists and controllers from being created.
                m_pModificationController                     = new ModificationController();
                m_pModificationController.Owner               = this;
                ModificationController.OnModifiedEventHandler += OnModified;

                #endregion Modification

                #region Selection

                m_pSelectionController                        = new SelectionController();
                m_pSelectionController.Owner                  = this;
                m_pSelectionController.OnSelectedChangedEventHandler += OnChangeSelection;

                #endregion Selection

                #region Notification

                m_pNotificationController                     = new NotificationController();
                m_pNotificationController.Owner               = this;
                m_pNotificationController.OnNotifyEventHandler+= OnNotify;

                #endregion Notification
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Destructor for destroying the instance.
        /// </summary>
        ~Workspace()
        {
            // The finalizer runs on the finalizer thread. It only stops the periodic hardware
            // polling so that no updates arrive for a collected workspace.
            if (m_pHardwareAccess != null)
                m_pHardwareAccess.StopPeriodicalHardwareUpdate();
        }

        #endregion Constructors and Destructor

        #region Methods

        #region Get Info

        /// <summary>
        /// Getter for the configuration with the given identifier.
        /// </summary>
        /// <param name="strIdentifier">Identifier of the configuration.</param>
        /// <returns>Configuration with the given identifier.</returns>
        public IConfiguration                       GetConfiguration(string strIdentifier)
        {
            IConfiguration                          configuration;

            // The loop does not stop at the first match, so when identifiers repeat across
            // projects the last matching configuration wins. An unknown identifier returns null.
            configuration = null;
            foreach (IProject project in m_pProjects)
                foreach (IConfiguration config in project.Configurations)
                    if (config.Identifier == strIdentifier)
                        configuration = config;

            return configuration;
        }

        /// <summary>
        /// Getter for the model with the given identifier
        /// </summary>
        /// <param name="modelIdentifier">The identifer of the model to search for.</param>
        /// <returns>The model from the model list with the given identifier.</returns>
        public IModel GetModel(string modelIdentifier)
        {
            foreach (IModel model in m_pModels)
            {
                if (model.Identifier == modelIdentifier)
                    return model;
            }
            return null;
        }

        #endregion Get Info

        public void PrepareDeviceUpdate()
        {
            // The local list is emptied only when the hardware list has changed, so the next
            // Update rebuilds every device from scratch instead of reconciling them.
            if (HardwareProxy.Hardware.Devices.Modified)
                m_pDevices.Clear();
        }

        #region All Micro Controllers

        /// <summary>
        /// Getter for a list of all available micro controllers.
        /// </summary>
        /// <returns>List of micro controller names.</returns>
        public string[] GetAllAvailableMicroControllers()
        {
            // Contains keeps names unique in first-seen model order. With 3 models listing {A,B},
            // {B,C}, {A}, the result is {A,B,C}.
            List<string> microControllerList = new List<string>();
            foreach (IModel model in Models)
            {
                string[] microControllers = model.ModelData.SupportedMicroControllers;
                foreach (string microController in microControllers)
                {
                    if (!microControllerList.Contains(microController))
                        microControllerList.Add(microController);
                }
            }
            return microControllerList.ToArray();
        }
        #endregion All Micro Controllers

        #region Find   

        /// <summary>
        /// Find all logical devices that share the same IP address.
        /// </summary>
        /// <param name="device">Reference.</param>
        /// <returns>All other IP devices that share the same host address.</returns>
        public IDevice[] FindOtherLogicalDevices(IDevice device)
        {
            // Comparing addresses finds the other logical ports behind the same host. The
            // reference device itself is left out, so a lone device gives an empty array.
            return Devices.Where(d => d != device && d.IPSettings.Address == device.IPSettings.Address).ToArray();
        }

        #endregion Find
       
        /// <summary>
        /// Update the devices of the workspace to display connected hardware.
        /// </summary>
        public void Update()
        {
            try
            {
                ISynchronization synch = HardwareProxy.Hardware.Synchronization;
                // Device list changes raise list events that the UI consumes, so the whole sync
                // runs as a UI thread action. If the action throws, isUpdatingDevices stays true.
                synch.TryPerformUiThreadAction(() =>
                {
                    isUpdatingDevices = true;
                    UpdateInternal();
                    isUpdatingDevices = false;
                });
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        private void UpdateInternal()
        {
            bool devicesModified = false;
            var hardwareDeviceList = HardwareProxy.Hardware.Devices;
            // The add/remove reconciliation is skipped while the hardware list is unchanged.
            // Per-device state is still polled below on every call.
            if (hardwareDeviceList.Modified)
            {
                devicesModified = true;
                // Devices to drop are collected first and removed afterwards, because RemoveDevice
                // changes m_pDevices while it is being enumerated.
                List<IDevice> discardDevices = new List<IDevice>();

                foreach (IDevice device in m_pDevices)
                    if (!hardwareDeviceList.Contains(device.HardwareDevice))
                        discardDevices.Add(device);

                foreach (var device in discardDevices)
                    RemoveDevice(device, false);

                List<IHardwareDevice> ignoredHardwareDevices = new List<IHardwareDevice>();
                foreach (IHardwareDevice hardwareDevice in hardwareDeviceList)
                {
                    IDevice device = m_pDevices.Find(hardwareDevice);
                    if (device == null)
                    {
                        // Hardware that cannot be matched to a model yields null. It is collected
                        // and removed from the hardware list below, so it is not linked again on
                        // every update.
                        device = LinkHardwareDevice(hardwareDevice);
                        if (device != null)
                            m_pDevices.Add(device);
                        else
                            ignoredHardwareDevices.Add(hardwareDevice);
                    }
                    else
                    {
                        // Existing devices only take over the conflict index. Their other data is
                        // refreshed through the Modified path further down.
                        device.ConflictIndex = hardwareDevice.ConflictIndex;
                    }
                }

                foreach (IHardwareDevice hardwareDevice in ignoredHardwareDevices)
                {
                    hardwareDevice.Uninitialize();
                    // Removing from the hardware list while enumerating it would throw, so this
                    // happens only after the loop.
                    hardwareDeviceList.Remove(hardwareDevice);
                }

                // Cleared last because RemoveDevice sets Modified to true again. Clearing it
                // earlier would cause a repeated full resync on the next call.
                hardwareDeviceList.Modified = false;
            }

            var discardDevicesAfterCheck = new List<IDevice>();
            foreach (IDevice device in m_pDevices)
            {
                device.UpdateConnectionState();
                device.UpdateHardwareEvents();
                device.PrintHardwareMessages();

                // A device whose connection is lost keeps its Modified flag and is removed. Any
                // other modified device is refreshed and its flag is reset.
                if (device.HardwareDevice.Modified)
                {
                    if (device.HardwareDevice.ConnectionStatus == DeviceStatus.ConnectionLost)
                        discardDevicesAfterCheck.Add(device);
                    else
                    {
                        device.UpdateHardwareData();
                        device.HardwareDevice.Modified = false;
                    }
                }
            }

            foreach (IDevice device in discardDevicesAfterCheck)
                RemoveDevice(device, false);

            // Conflicts are recomputed only after the set of devices has changed, because
            // per-device refreshes do not add or remove conflicts.
            if (devicesModified)
                HardwareProxy.Hardware.UpdateConflicts();
        }

        private IDevice LinkHardwareDevice(IHardwareDevice hwDevice)
        {
            // Intermediate log entries from linking go through the suppression handler. The upload
            // use case is scoped to this link only and is disposed even when linking returns null.
            using (LoggingSuppressionHandler loggingSuppressionHandler = new LoggingSuppressionHandler())
            using (var uploadUseCase = new UploadUseCase())
                return LinkHardwareDeviceInternal(hwDevice, loggingSuppressionHandler);
        }

        private IDevice LinkHardwareDeviceInternal(IHardwareDevice hwDevice, LoggingSuppressionHandler loggingHandler)
        {
            Device device = new Device();
            device.HardwareDevice = hwDevice;

            ExchangeabilityHandler exchangeabilityHandler = new ExchangeabilityHandler(device);
            exchangeabilityHandler.SetUtilizedDeviceName();

            // Identity and status fields are copied from the hardware device before the model is
            // resolved. If no model is found, the device is thrown away.
            device.SerialNumber = HardwareProxy.Hardware.GetShortSerialNumber(hwDevice.HWSerialNumber, hwDevice.EtkDeviceType);
            device.Alias = hwDevice.Alias;
            device.XetkHostName = hwDevice.XetkHostName;
            device.ConnectionStatus = hwDevice.ConnectionStatus;
            device.ConflictIndex = hwDevice.ConflictIndex;
            device.FEtkPortID = hwDevice.FEtkPortID;
            device.EcuIndex = hwDevice.EcuIndex;
            
            if (hwDevice.CurrentConfiguration != null)
            {
                IProject newProject = new Project();
                IConfiguration configuration = new Configuration(newProject);
                newProject.Configurations.Add(configuration);

                var deviceType = hwDevice.EtkDeviceType;
                // The model is derived from the configuration the hardware currently holds. The
                // index 0 is passed unchanged to the model identification.
                var modelIdentification = ConfigFeaturesInfoProvider.GetModelIdentification(hwDevice.CurrentConfiguration, deviceType, 0);
                
                configuration.ModelIdentifier = modelIdentification.ModelIdentifier;
                
                // If no model identifier is found, the device cannot be represented, so null makes
                // Update ignore and remove this hardware device.
                if (String.IsNullOrEmpty(configuration.ModelIdentifier))
                {
                    if (deviceType == EDeviceType.ETK)
                        loggingHandler.AddIntermediateLoggingEntry("Text.Hardware.UnknownEtkDevice", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Minimal, hwDevice.HardwareType);
                    else
                        loggingHandler.AddIntermediateLoggingEntry("Text.Hardware.UnknownDevice", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Minimal, hwDevice.HardwareType);

                    return null;
                }

                if (modelIdentification.ExchangeabilityUsed)
                    loggingHandler.AddIntermediateLoggingEntry("Text.DeviceType.ExchangeabilityUsed", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Detailed, hwDevice.HardwareType, configuration.ModelIdentifier);

                // The dual-model flag is written back to the hardware device as well, so both
                // objects agree.
                hwDevice.IsDmEtk = modelIdentification.IsDualModelEtk;
                device.IsDmEtk = hwDevice.IsDmEtk;

                // A private project is filled from the hardware's current configuration and is
                // never added to m_pProjects. It only serves as this device's hardware
                // configuration.
                newProject.Populate(hwDevice.CurrentConfiguration, true);
                device.HardwareConfiguration = configuration;
                device.ModelIdentifier = configuration.ModelIdentifier;
            }
            else
            {
                if (hwDevice.EtkDeviceType == EDeviceType.ETK)
                    loggingHandler.AddIntermediateLoggingEntry("Text.Hardware.UnknownEtkDevice", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Minimal, hwDevice.HardwareType);
                else
                    loggingHandler.AddIntermediateLoggingEntry("Text.Hardware.UnknownDevice", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Minimal, hwDevice.HardwareType);
                return null;
            }

            if (device.ModelIdentifier == null)
                return null;

            var model = device.ModelData;

            if (model != null)
            {
                // Xetk monitoring is set up only when the resolved model supports it. It uses the
                // upload address space, page, address and size from the model data.
                if (device.ModelData.XetkMonitoring.IsSupportedByDevice)
                    hwDevice.InitUploadXetkMonitoring(
                        device.ModelData.XetkMonitoring.UploadConfigAddressSpace,
                        device.ModelData.XetkMonitoring.UploadConfigMemoryPage,
                        device.ModelData.XetkMonitoring.UploadConfigAddress,
                        device.ModelData.XetkMonitoring.UploadConfigSize);               
            }

            // Events are registered only on devices that are actually linked. Rejected hardware
            // gets no alias handler.
            RegisterDeviceEvents(device);

            return device;
        }

        /// <summary>
        /// Registers an event for each device if an alias is being modified.
        /// </summary>
        /// <param name="device">Reference to a device.</param>
        protected void RegisterDeviceEvents(IDevice device)
        {
            device.AliasModified += OnDeviceAliasModified;
        }

        /// <summary>
        /// Event that is being triggered if an alias modified has occured.
        /// </summary>
        /// <param name="device">Reference of device which has changed his alias.</param>
        private void OnDeviceAliasModified(IDevice device)
        {
            // Old devices that have allready been uploaded share the same polling IP with up to four ETK ports
            // When the alias of such a device is being changed, it has to be set for all of these devices.
            string alias = device.Alias;
            // Setting Alias on the other ports may raise AliasModified on them in turn. Each of
            // them receives the same alias.
            IDevice[] otherDevices = FindOtherLogicalDevices(device);
            foreach (IDevice otherDevice in otherDevices)
                otherDevice.Alias = alias;
        }

        /// <summary>
        /// Getter for the model list entry with the given device-, baseId- and extension type.
        /// </summary>
        /// <param name="deviceTypeName">Device type.</param>
        /// <param name="baseId">BaseId.</param>
        /// <param name="extension">Extension.</param>
        /// <returns>Model list entry with the same parameters.</returns>
        public IModel                   GetModel(string deviceTypeName, ulong baseId, ulong extension)
        {
            foreach (IModel model in m_pModels)
            {
                if (model.ModelData.XETK != null)
                {
                    IXetkIdentification  xetkIdentification  = model.ModelData.XETK;
                    // Only models with XETK data are compared, and all three of type name, base id
                    // and extension must match. The first match is returned.
                    if (xetkIdentification.DeviceTypeName == deviceTypeName &&
                        xetkIdentification.BaseId == baseId &&
                        xetkIdentification.ExtensionId == extension)
                        return model;
                }
            }
            return null;
        }
        #endregion Methods

        #region System

        /// <summary>
        /// Clears all entries of the workspace.
        /// </summary>
        public void      Clear()
        {
            try
            {
                ServiceProxy.Logging.AddEntry("Begin to remove all handles and data of the workspace.", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Full);

                // Initialize
                ModificationController.BeginModification();
                // Clearing is bracketed by begin/end so that the modification and selection
                // notifications are batched, not raised once for each removed item. The brackets
                // close in the reverse order they were opened.
                SelectionController.BeginSelection();

                // Clear
                m_pModels.Clear(true);
                // Devices are cleared before projects. Configurations may still reference devices,
                // and those references are not reset here, unlike in RemoveDevice.
                m_pDevices.Clear(true);
                m_pProjects.Clear(true);

                // Finalize
                SelectionController.EndSelection();
                ModificationController.EndModification();

                ServiceProxy.Logging.AddEntry("Removed all handles and data of the workspace.", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Full);
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Removes the given device without changing to the state of the physical device.
        /// </summary>
        /// <param name="device">Device to remove.</param>
        /// <param name="disconnectedByUser">true if the device has been disconnected by the user (not by connection loss)</param>
        public void RemoveDevice(IDevice device, bool disconnectedByUser)
        {
            // The hardware is uninitialized first. It is then removed from the hardware list,
            // which is flagged as modified so the next Update reconciles against it.
            HardwareAccess.UninitializeDevice(device);

            HardwareProxy.Hardware.Devices.Remove(device.HardwareDevice);
            HardwareProxy.Hardware.Devices.Modified = true;

            // Every configuration that still points to the device is unlinked, so no project keeps
            // a reference to a removed device.
            foreach (IProject project in m_pProjects)
                foreach (IConfiguration config in project.Configurations)
                    if (config.Device == device)
                        config.Device = null;

            m_pDevices.Remove(device);

            // The hardware access is told to clear its active device too, so it keeps no stale
            // reference.
            if (m_pActiveDevice == device)
            {
                m_pActiveDevice = null;
                m_pHardwareAccess.SetActiveDevice(null);
            }

            if (disconnectedByUser)
                ServiceProxy.Logging.AddResourceEntry("Text.Device.Disconnected", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Detailed, device.Name, device.SerialNumber);
            else
                ServiceProxy.Logging.AddResourceEntry("Text.Device.ConnectionLost", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Minimal, device.Name, device.SerialNumber);
        }

        public void Test()
        {

        }

        #endregion System

        #region Event Handling

        #region Modifications

        /// <summary>
        /// Trigges after one of the underlying elements has been modified.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        protected virtual void OnModified(IModifiable sender, IModificationEventArgs e)
        {
            try
            {
                foreach (IModifiable modifiable in e.Modifications)
                {
                    // One modification may match several of these casts, and every matching event
                    // is raised for it.
                    if ((modifiable as IProject) != null && OnChangeProjectEventHandler != null)
                        OnChangeProjectEventHandler(modifiable as IProject, new EventArgs());

                    if ((modifiable as IConfiguration) != null && OnChangeConfigEventHandler != null)
                        OnChangeConfigEventHandler(modifiable as IConfiguration, new EventArgs());

                    if ((modifiable as IDevice) != null && OnChangeDeviceEventHandler != null)
                        OnChangeDeviceEventHandler(modifiable as IDevice, new EventArgs());

                    if ((modifiable as IModel) != null && OnChangeModelEventHandler != null)
                        OnChangeModelEventHandler(modifiable as IModel, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Trigges after the project list has been modified.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        protected virtual void OnChangeProjectList(IProject sender, EventArgs e)
        {
            try
            {
                if (OnChangeProjectListEventHandler != null)
                    OnChangeProjectListEventHandler(this, e);
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Trigges after the device list has been modified.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        protected virtual void OnChangeDeviceList(IDevice sender, EventArgs e)
        {
            try
            {
                if (OnChangeDeviceListEventHandler != null)
                    OnChangeDeviceListEventHandler(this, e);
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Trigges after the model list has been modified.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        protected virtual void OnChangeModelList(IModel sender, EventArgs e)
        {
            try
            {
                if (OnChangeModelListEventHandler != null)
                    OnChangeModelListEventHandler(this, e);
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        #endregion Modifications

        #region Selections

        /// <summary>
        /// Triggers if the selection in the workspace has changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        protected virtual void OnChangeSelection(ISelectable sender, ISelectionEventArgs e)
        {
            try
            {
                //Reset values if selected == false
                if (m_pActiveConfiguration != null && !m_pActiveConfiguration.SelectionController.Selected)
                    m_pActiveConfiguration = null;

                foreach (ISelectable selectable in e.Selections)
                {
                    if ((selectable as IConfiguration) != null && selectable.SelectionController.Selected)
                    {
                        ActiveConfiguration = (selectable as IConfiguration);
                        break;
                    }
                }

                //Reset values if selected == false
                if (m_pActiveDevice != null && !m_pActiveDevice.SelectionController.Selected)
                {
                    m_pActiveDevice = null;
                    m_pHardwareAccess.SetActiveDevice(null);                    
                }

                foreach (ISelectable selectable in e.Selections)
                {
                    if ((selectable as IDevice) != null && selectable.SelectionController.Selected)
                    {
                        m_pActiveDevice = (selectable as IDevice);
                        m_pHardwareAccess.SetActiveDevice(m_pActiveDevice);
                        break;
                    }
                }

                // The selection event is raised only after the active configuration and device are
                // updated, so handlers see the new state.
                if (OnChangeSelectionEventHandler != null)
                    OnChangeSelectionEventHandler(this, e);
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        #endregion Selections

        #region Mode

        /// <summary>
        /// Triggers if the user mode has been changed.
        /// </summary>
        protected virtual void OnChangeUserMode()
        {
            try
            {
                // Listeners are notified before the hardware access gets the new mode. If a
                // listener throws, SetUserMode is skipped and the exception is only logged.
                if (UserModeChanged != null)
                    UserModeChanged(this, new EventArgs());

                m_pHardwareAccess.SetUserMode(m_eUserMode);
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        public event EventHandler                   UserModeChanged;

        #endregion Mode

        #region Notify

        /// <summary>
        /// Triggers if a notification has been triggered.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        protected virtual void OnNotify(INotifiable sender, INotificationEventArgs e)
        {
            try
            {
                // Notifications are dispatched only when the argument type and the sender type
                // match. A config notification from a non-configuration sender is dropped.
                if ((e as IConfigNotifyEventArgs) != null && (sender as IConfiguration) != null)
                {
                    switch ((e as IConfigNotifyEventArgs).Notification)
                    {
                        case ConfigNotification.BeforeLoad:
                            if (BeforeLoadConfigEventHandler != null)
                                BeforeLoadConfigEventHandler(sender as IConfiguration, new EventArgs());
                            break;
                        case ConfigNotification.OnLoad:
                            if (OnLoadConfigEventHandler != null)
                                OnLoadConfigEventHandler(sender as IConfiguration, new EventArgs());
                            break;
                        case ConfigNotification.AfterLoad:
                            if (AfterLoadConfigEventHandler != null)
                                AfterLoadConfigEventHandler(sender as IConfiguration, new EventArgs());
                            break;
                        case ConfigNotification.BeforeSave:
                            if (BeforeSaveConfigEventHandler != null)
                                BeforeSaveConfigEventHandler(sender as IConfiguration, new EventArgs());
                            break;
                        case ConfigNotification.OnSave:
                            if (OnSaveConfigEventHandler != null)
                                OnSaveConfigEventHandler(sender as IConfiguration, new EventArgs());
                            break;
                        case ConfigNotification.AfterSave:
                            if (AfterSaveConfigEventHandler != null)
                                AfterSaveConfigEventHandler(sender as IConfiguration, new EventArgs());
                            break;
                        case ConfigNotification.BeforeUpload:
                            if (BeforeUploadConfigEventHandler != null)
                                BeforeUploadConfigEventHandler(sender as IConfiguration, new EventArgs());
                            break;
                        case ConfigNotification.OnUpload:
                            if (OnUploadConfigEventHandler != null)
                                OnUploadConfigEventHandler(sender as IConfiguration, new EventArgs());
                            break;
                        case ConfigNotification.AfterUpload:
                            if (AfterUploadConfigEventHandler != null)
                                AfterUploadConfigEventHandler(sender as IConfiguration, new EventArgs());
                            break;
                        case ConfigNotification.BeforeDownload:
                            if (BeforeDownloadConfigEventHandler != null)
                                BeforeDownloadConfigEventHandler(sender as IConfiguration, new EventArgs());
                            break;
                        case ConfigNotification.OnDownload:
                            if (OnDownloadConfigEventHandler != null)
                                OnDownloadConfigEventHandler(sender as IConfiguration, new EventArgs());
                            break;
                        case ConfigNotification.AfterDownload:
                            if (AfterDownloadConfigEventHandler != null)
                                AfterDownloadConfigEventHandler(sender as IConfiguration, new EventArgs());
                            break;
                        case ConfigNotification.OnDispose:
                            if (OnDisposeConfigEventHandler != null)
                                OnDisposeConfigEventHandler(sender as IConfiguration, new EventArgs());
                            break;
                        // Adding and removing a config raises both the single-config event and the
                        // config list event.
                        case ConfigNotification.OnAdd:
                            if (OnAddConfigEventHandler != null)
                                OnAddConfigEventHandler(sender as IConfiguration, new EventArgs());

                            if (OnChangeConfigListEventHandler != null)
                                OnChangeConfigListEventHandler(this, new EventArgs());
                            break;
                        case ConfigNotification.OnRemove:
                            if (OnRemoveConfigEventHandler != null)
                                OnRemoveConfigEventHandler(sender as IConfiguration, new EventArgs());

                            if (OnChangeConfigListEventHandler != null)
                                OnChangeConfigListEventHandler(this, new EventArgs());
                            break;
                    }
                }

                if ((e as IProjectNotifyEventArgs) != null && (sender as IProject) != null)
                {
                    switch ((e as IProjectNotifyEventArgs).Notification)
                    {
                        case ProjectNotification.BeforeCreate:
                            if (BeforeCreateProjectEventHandler != null)
                                BeforeCreateProjectEventHandler(sender as IProject, new EventArgs());
                            break;
                        case ProjectNotification.OnCreate:
                            if (OnCreateProjectEventHandler != null)
                                OnCreateProjectEventHandler(sender as IProject, new EventArgs());
                            break;
                        case ProjectNotification.AfterCreate:
                            if (AfterCreateProjectEventHandler != null)
                                AfterCreateProjectEventHandler(sender as IProject, new EventArgs());
                            break;
                        case ProjectNotification.BeforeOpen:
                            if (BeforeOpenProjectEventHandler != null)
                                BeforeOpenProjectEventHandler(sender as IProject, new EventArgs());
                            break;
                        case ProjectNotification.OnOpen:
                            if (OnOpenProjectEventHandler != null)
                                OnOpenProjectEventHandler(sender as IProject, new EventArgs());
                            break;
                        case ProjectNotification.AfterOpen:
                            if (AfterOpenProjectEventHandler != null)
                                AfterOpenProjectEventHandler(sender as IProject, new EventArgs());
                            break;
                        case ProjectNotification.BeforeSave:
                            if (BeforeSaveProjectEventHandler != null)
                                BeforeSaveProjectEventHandler(sender as IProject, new EventArgs());
                            break;
                        case ProjectNotification.OnSave:
                            if (OnSaveProjectEventHandler != null)
                                OnSaveProjectEventHandler(sender as IProject, new EventArgs());
                            break;
                        case ProjectNotification.AfterSave:
                            if (AfterSaveProjectEventHandler != null)
                                AfterSaveProjectEventHandler(sender as IProject, new EventArgs());
                            break;
                        case ProjectNotification.BeforeClose:
                            if (BeforeCloseProjectEventHandler != null)
                                BeforeCloseProjectEventHandler(sender as IProject, new EventArgs());
                            break;
                        case ProjectNotification.OnClose:
                            if (OnCloseProjectEventHandler != null)
                                OnCloseProjectEventHandler(sender as IProject, new EventArgs());
                            break;
                        case ProjectNotification.AfterClose:
                            if (AfterCloseProjectEventHandler != null)
                                AfterCloseProjectEventHandler(sender as IProject, new EventArgs());
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        #endregion Notify

        #endregion Event Handling

        public IList<IModel> GetExchangeableModels(IModelData model)
        {
            IList<IModel>                       list;

            // Create new list
            list = new List<IModel>();
            foreach (IModel m in m_pModels)
            {
                // Models are grouped only by XETK base id. A listed model without XETK data is
                // skipped; an argument without XETK data throws a NullReferenceException.
                if (m.ModelData.XETK != null && m.ModelData.XETK.BaseId == model.XETK.BaseId)
                    list.Add(m);
            }

            return list;
        }

        public void RebootDevice(IDevice device)
        {
            // The reboot holds the hardware sync root so that it does not overlap a hardware
            // update. The device is removed afterwards as if the user had disconnected it.
            lock (HardwareProxy.Hardware.Synchronization.SyncRoot)
                device.RebootDevice();

            RemoveDevice(device, true);
        }
    }
}
