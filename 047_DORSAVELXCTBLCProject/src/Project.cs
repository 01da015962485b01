/*
 * Represents a project as a list of device configurations plus shared project data, and runs its
 * create, append, open, save and close sequences. Each sequence wraps its work in
 * BeginModification and EndModification and raises Before, On and After notifications. It also
 * defers PlausibilityCheck until a PlausibilityCheckSuppressor scope has ended. Open reads an
 * ETK_XETK_DATA object from file, fills project data first and then creates one configuration per
 * recognised device; Save and A2L export rebuild that object through CreateOHIDataModel. Memory
 * segments and rasters live once in project data and are mirrored into each configuration, so
 * changes to them fan out over all configurations.
 */
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.HAC.Project;
using FunctionLibrary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Instances of type <see cref="Project" /> represent projects.
    /// </summary>
    public class Project : IProject
    {
        #region PRIVATE_CONSTANTS

        #endregion
        #region PROTECTED_FIELDS

        /// <summary>
        /// Serves as backup field for <see cref="Identifier" />. 
        /// </summary>
        protected string m_strIdentifier;

        /// <summary>
        /// Serves as backup field for <see cref="Name" />. 
        /// </summary>
        protected string m_strName;

        /// <summary>
        /// Serves as backup field for <see cref="Workspace" />. 
        /// </summary>
        protected IWorkspace m_pWorkspace;

        /// <summary>
        /// Serves as backup field for <see cref="Configurations" />. 
        /// </summary>
        protected ConfigList m_pConfigurations;

        /// <summary>
        /// Serves as backup field for <see cref="IsTemporary" />. 
        /// </summary>
        protected bool m_bIsTemporary;

        /// <summary>
        /// Serves as backup field for <see cref="IsTrace2Ram" />. 
        /// </summary>
        protected bool m_isTrace2Ram;


        /// <summary>
        /// Serves as backup field for <see cref="FilePath" />. 
        /// </summary>
        protected string m_strFilePath;

        /// <summary>
        /// Serves as backup field for <see cref="ProjectData" />. 
        /// </summary>
        protected IProjectData m_pProjectData;
        #endregion
        #region PRIVATE_FIELDS

        /// <summary>
        /// Serves as a template for A2L files that contain memory layout, device list and TP_BLOB.
        /// </summary>
        private const string A2L_TEMPLATE = @"/* ***** Memory Segments ***** */

%MemorySegments%

/* ***** XETK Device List ***** */

%DeviceList%

/* ********* TP_BLOB      ********* */

%TpBlob%
";

        /// <summary>
        /// Serves as backup field for <see cref="ModificationController" />. 
        /// </summary>
        private IModificationController m_pModificationController;

        /// <summary>
        /// Serves as backup field for <see cref="SelectionController" />. 
        /// </summary>
        private ISelectionController m_pSelectionController;

        /// <summary>
        /// Serves as backup field for <see cref="NotificationController" />. 
        /// </summary>
        private INotificationController m_pNotificationController;
        /// <summary>
        /// Plain storage for ModelIdentifier; the constructor starts it as an empty string and it
        /// is never derived from Name or Identifier.
        /// </summary>
        private string m_ModelIdentifier;

        #endregion


        #region PRIVATE_STATIC_FIELDS

        /// <summary>
        /// Reentrancy counter shared by every Project instance. The Index getter raises it while
        /// searching for a free index. Nested reads of other projects' Index during that search
        /// then return their stored value instead of starting their own search, which would
        /// otherwise recurse without end.
        /// </summary>
        private static int m_iIndexing = 0;

        #endregion
        #region PUBLIC_EVENTS

        /// <summary>
        /// Create lifecycle events, raised in Before, On, After order by both Create overloads;
        /// every lifecycle event passes this project as sender and an empty EventArgs.
        /// </summary>
        public event ProjectEventHandler BeforeCreateProjectEventHandler;
        public event ProjectEventHandler OnCreateProjectEventHandler;
        public event ProjectEventHandler AfterCreateProjectEventHandler;

        /// <summary>
        /// Open lifecycle events raised by Open; the On and After events fire while plausibility
        /// checks are still suppressed.
        /// </summary>
        public event ProjectEventHandler BeforeOpenProjectEventHandler;
        public event ProjectEventHandler OnOpenProjectEventHandler;
        public event ProjectEventHandler AfterOpenProjectEventHandler;

        /// <summary>
        /// Save lifecycle events raised by Save; the After event fires only once the file is
        /// written and all modified flags are cleared.
        /// </summary>
        public event ProjectEventHandler BeforeSaveProjectEventHandler;
        public event ProjectEventHandler OnSaveProjectEventHandler;
        public event ProjectEventHandler AfterSaveProjectEventHandler;

        /// <summary>
        /// Close lifecycle events raised by Close, all inside its suppressor scope.
        /// </summary>
        public event ProjectEventHandler BeforeCloseProjectEventHandler;
        public event ProjectEventHandler OnCloseProjectEventHandler;
        public event ProjectEventHandler AfterCloseProjectEventHandler;

        /// <summary>
        /// Re-raised with this project as sender when the configuration list or the project data
        /// reports a modification; the constructor wires both subscriptions.
        /// </summary>
        public event ModificationEventHandler OnChangeConfigEventHandler;
        public event ModificationEventHandler OnChangeProjectDataEventHandler;

        /// <summary>
        /// Raised after a memory segment is removed or a memory property changes, with a
        /// ModificationEventArgs that carries null.
        /// </summary>
        public event ModificationEventHandler AfterMemoryLayoutChangedEventHandler;

        #endregion
        #region CONSTRUCTORS AND DESTRUCTOR

        /// <summary>
        /// Initializes a new instance of type <see cref="Project" />.
        /// </summary>
        public Project()
        {
            // Any exception while building the controllers and child objects is logged and not
            // rethrown, so the constructor always returns an instance.
            try
            {
                ServiceProxy.Logging.AddEntry("Begin to initialize a new instance of a project.", ASC.Logging.LoggingLevel.High);
                // -1 marks the index as unassigned; the Index getter replaces any value of zero or
                // below with the first free number once a workspace exists.
                m_iIndex = -1;
                m_strIdentifier = "";
                m_strName = "";
                m_pWorkspace = null;
                m_strFilePath = "";
                m_bIsTemporary = false;
                m_isTrace2Ram = false;

                // Each of the three controllers is given this project as Owner before any
                // configuration or project data exists.
                m_pModificationController = new ModificationController();
                m_pModificationController.Owner = this;

                m_pSelectionController = new SelectionController();
                m_pSelectionController.Owner = this;

                m_pNotificationController = new NotificationController();
                m_pNotificationController.Owner = this;

                // The configuration list points back to this project and its controllers report to
                // this project as Parent; its modification events are forwarded through
                // OnChangeConfig.
                m_pConfigurations = new ConfigList();
                m_pConfigurations.Project = this;
                m_pConfigurations.ModificationController.Parent = this;
                m_pConfigurations.NotificationController.Parent = this;
                m_pConfigurations.ModificationController.OnModifiedEventHandler += OnChangeConfig;

                // Project data receives this project in its constructor; its modification events
                // are forwarded through OnChangeProjectData.
                m_pProjectData = new ProjectData(this);
                m_pProjectData.ModificationController.OnModifiedEventHandler += OnChangeProjectData;

                ServiceProxy.Logging.AddEntry("Initializing a new instance of a project.", ASC.Logging.LoggingLevel.High);

                m_ModelIdentifier = "";
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        #endregion
        #region PUBLIC_METHODS_AND_OPERATORS

        /// <summary>
        /// Falls back to Name, then to the literal "Project", and stores that fallback in the field
        /// on first read. An identifier starting with a digit is returned as it is; otherwise a
        /// positive Index is prefixed. For example, Name "Engine" with Index 2 gives "2: Engine",
        /// while Index -1 without a workspace gives "Engine".
        /// </summary>
        public string Identifier
        {
            get
            {
                if (string.IsNullOrEmpty(m_strIdentifier))
                {
                    if (string.IsNullOrEmpty(m_strName))
                    {
                        m_strIdentifier = "Project";
                    }
                    else
                    {
                        m_strIdentifier = m_strName;
                    }
                }

                // Only the first character is tested, and Index is read only when it is not a
                // digit, so such a read may start the index search.
                if (char.IsDigit(m_strIdentifier, 0))
                {
                    return m_strIdentifier;
                }
                else if (Index > 0)
                {
                    return $"{Index}: {m_strIdentifier}";
                }
                else
                {
                    return m_strIdentifier;
                }
            }
            // Stores the raw value and the prefix is added only on read. Writing back a value
            // taken from the getter, such as "2: Engine", stores the prefix too, and because it
            // starts with a digit it is then returned unchanged.
            set
            {
                m_strIdentifier = value;
            }
        }

        /// <summary>
        /// Set directly or by the FilePath setter; it serves as the identifier fallback and appears
        /// in log messages.
        /// </summary>
        public string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
            }
        }

        public string ModelIdentifier
        {
            get => m_ModelIdentifier;
            set => m_ModelIdentifier = value;
        }

        protected int m_iIndex;
        /// <summary>
        /// Lazily assigns the smallest positive number not held by another project in
        /// WorkspaceProxy.Workspace. For example, if the other projects hold 1 and 3, the loop
        /// tries 1 (taken), then 2 (free), and stores 2. The search runs only when the stored index
        /// is zero or below and no search is already in progress in any project.
        /// </summary>
        public int Index
        {
            get
            {
                if (m_iIndex <= 0 && m_iIndexing <= 0)
                {
                    m_iIndexing++;
                    try
                    {
                        // Without a workspace nothing is assigned and the stored value, -1 after
                        // construction, is returned.
                        if (WorkspaceProxy.Workspace != null)
                        {
                            bool isIndexTaken;
                            int iIndex = 1;
                            while (true)
                            {
                                isIndexTaken = false;
                                // The other projects' Index getters see m_iIndexing above zero
                                // here, so they return their stored value instead of searching
                                // themselves.
                                foreach (IProject pProject in WorkspaceProxy.Workspace.Projects)
                                {
                                    // This project is skipped so that its own still-unassigned
                                    // value never blocks a candidate.
                                    if (pProject != this && iIndex == pProject.Index)
                                    {
                                        isIndexTaken = true;
                                        break;
                                    }
                                }

                                if (!isIndexTaken)
                                {
                                    m_iIndex = iIndex;
                                    break;
                                }
                                else
                                {
                                    iIndex++;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ServiceProxy.Logging.AddEntry(e);
                    }
                    // The decrement also runs after the catch, so a logged failure still releases
                    // the guard for later reads.
                    m_iIndexing--;
                }
                return m_iIndex;
            }
            // Assigning zero or a negative value makes the next read search for a free index
            // again.
            set
            {
                m_iIndex = value;
            }
        } 

        /// <summary>
        /// Plain reference set by the owner; Purge removes the project from this workspace, while
        /// Index searches WorkspaceProxy.Workspace instead.
        /// </summary>
        public IWorkspace Workspace
        {
            get
            {
                return m_pWorkspace;
            }
            set
            {
                m_pWorkspace = value;
            }
        }

        /// <summary>
        /// Setting a path also renames the project to the file name without extension; for example
        /// "projects/demo.xml" gives Name "demo". Open and Save both go through this setter.
        /// </summary>
        public string FilePath
        {
            get
            {
                return m_strFilePath;
            }
            set
            {
                m_strFilePath = value;
                Name = Path.GetFileNameWithoutExtension(m_strFilePath);
            }
        }

        /// <summary>
        /// Exposed read-only through the interface; the list object is created once in the
        /// constructor and then only cleared or filled.
        /// </summary>
        public IConfigList Configurations
        {
            get
            {
                return m_pConfigurations;
            }
        }

        public bool IsTemporary
        {
            get
            {
                return m_bIsTemporary;
            }
            set
            {
                m_bIsTemporary = value;
            }
        }

        /// <summary>
        /// Switching on always succeeds and re-runs PlausibilityCheck. Switching off is refused
        /// while any configuration whose model uses the CircBuff trace type still has at least one
        /// trace window. The getter then keeps returning true.
        /// </summary>
        public bool IsTrace2Ram
        {
            get => m_isTrace2Ram;
            set
            {
                if (m_isTrace2Ram != value)
                {
                    if (value)
                    {
                        m_isTrace2Ram = value;
                        PlausibilityCheck();
                    }
                    else
                    {
                        foreach (IConfiguration config in m_pConfigurations)
                        {
                            if (config.ModelData.VisualParameters.MemoryLayout.TraceWindows.TraceType == TraceType.CircBuff
                                && config.ConfigData.TraceWindows.Count > 0)
                            {
                                // Returns without changing the flag or running the check, so
                                // callers must read the property back to learn that the request
                                // was refused.
                                return;
                            }
                        }
                        m_isTrace2Ram = value;
                        PlausibilityCheck();
                    }
                }
            }
        }

        /// <summary>
        /// Replacing the object does not move the OnChangeProjectData subscription, which the
        /// constructor attached to the first project data object.
        /// </summary>
        public IProjectData ProjectData
        {
            get
            {
                return m_pProjectData;
            }
            set
            {
                m_pProjectData = value;
            }
        }

        public IModificationController ModificationController
        {
            get
            {
                return m_pModificationController;
            }
        }

        public ISelectionController SelectionController
        {
            get
            {
                return m_pSelectionController;
            }
        }

        public INotificationController NotificationController
        {
            get
            {
                return m_pNotificationController;
            }
        }

        /// <summary>
        /// Creates a new project with a configuration for the given model.
        /// </summary>
        /// <param name="pModel">The model that is taken to create the configuration.</param>
        /// <returns>The created configuration; null if none was created.</returns>
        public IConfiguration Create(IModel pModel, bool populate, bool overwriteProjectData)
        {
            // Replaces all configurations with a single one built from pModel. Exceptions are
            // logged and the method returns null, or returns the configuration if it was created
            // before the failure.
            IConfiguration pNewConfiguration = null;

            try
            {
                ModificationController.BeginModification();

                BeforeCreateProject();

                ServiceProxy.Logging.AddEntry($@"Begin to create the new project ""{Name}""", ASC.Logging.LoggingLevel.High);

                // Only the path field is reset and the FilePath setter is bypassed, so Name keeps
                // its value.
                m_strFilePath = "";

                if (Configurations.Count > 0)
                {
                    Configurations.Clear();
                }

                // Inside the suppressor scope no plausibility check runs on intermediate states;
                // the single check follows once the scope ends.
                using (var suppressor = new PlausibilityCheckSuppressor())
                {
                    // With populate true the new configuration also listens to its own AfterCreate
                    // event; see CreateNewConfiguration.
                    pNewConfiguration = Append(pModel, populate, overwriteProjectData);
                    // The default memory layout is loaded only when populating, and only into the
                    // first configuration.
                    if (Configurations.Count > 0 & populate)
                    {
                        Configurations[0].ConfigData.ConfigMemorySegments.LoadDefaultMemoryLayout();
                    }
                }

                PlausibilityCheck();

                OnCreateProject();

                ServiceProxy.Logging.AddResourceEntry("Text.Project.Created", ASC.Logging.LoggingLevel.Medium, Name);

                AfterCreateProject();

                ModificationController.EndModification();
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }

            return pNewConfiguration;
        }

        /// <summary>
        /// Replaces all configurations with one per model. A null collection leaves the project
        /// empty but still runs the whole create sequence, including its check and events.
        /// </summary>
        public void Create(ICollection<IModel> pModels, string defaultController = null)
        {
            try
            {
                ModificationController.BeginModification();

                BeforeCreateProject();

                ServiceProxy.Logging.AddEntry($@"Begin to create the new project ""{Name}""", ASC.Logging.LoggingLevel.High);

                m_strFilePath = "";

                if (Configurations.Count > 0)
                {
                    Configurations.Clear();
                }

                if (pModels != null)
                {
                    using (var suppressor = new PlausibilityCheckSuppressor())
                    {
                        // Passes true as overwriteProjectData. The collection Append adds each
                        // model with populate true and then makes device IDs unique.
                        Append(pModels, true, defaultController);
                        if (Configurations.Count > 0)
                        {
                            Configurations[0].ConfigData.ConfigMemorySegments.LoadDefaultMemoryLayout();
                        }

                        // Default rasters are created for every configuration, not only for the
                        // first.
                        foreach (IConfiguration pConfig in Configurations)
                        {
                            pConfig.ConfigData.ConfigRasters.CreateDefaultRasters();
                        }
                    }
                }

                PlausibilityCheck();

                OnCreateProject();

                ServiceProxy.Logging.AddResourceEntry("Text.Project.Created", ASC.Logging.LoggingLevel.Medium, Name);

                AfterCreateProject();

                ModificationController.EndModification();
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Sorts Device ids such that all device ids are unique.
        /// </summary>
        private void SortDeviceIds()
        {
            // The first configuration keeps its ID. Every later configuration whose ID was already
            // seen gets the next value above lastDevId that no configuration uses. Example: IDs 5,
            // 5, 6, 5 become 5, 7, 6, 8. The second 5 skips the taken 6 and takes 7, the 6 is
            // kept, and the last 5 moves on to 8.
            bool first = true;
            UInt64 lastDevId = 0;
            // takenIds starts with every original ID, so renumbering never lands on an ID that a
            // later configuration still owns.
            HashSet<UInt64> takenIds = new HashSet<UInt64>();
            HashSet<UInt64> seenIds = new HashSet<UInt64>();
            foreach (IConfiguration pConfig in Configurations)
            {
                takenIds.Add(pConfig.ConfigData.DeviceId);
            }
            foreach (IConfiguration pConfig in Configurations)
            {
                UInt64 devId = pConfig.ConfigData.DeviceId;
                if (first)
                {
                    lastDevId = devId;
                    first = false;
                    seenIds.Add(devId);
                    continue;
                } else
                {
                    if (seenIds.Contains(devId))
                    {
                        do
                        {
                            // lastDevId only grows from the first configuration's ID, so every
                            // renumbered ID is larger than that ID and larger than any ID assigned
                            // before it.
                            lastDevId++;
                        } while (takenIds.Contains(lastDevId));
                        devId = lastDevId;
                        pConfig.ConfigData.DeviceId = lastDevId;
                        takenIds.Add(lastDevId);
                    }
                    // The ID actually kept, original or new, is recorded, so later duplicates of
                    // it are renumbered as well.
                    seenIds.Add(devId);
                }
            }
        }

        /// <summary>
        /// Adds a configuration for the given model to the project.
        /// </summary>
        /// <param name="pModel">The model that is taken to create the configuration.</param>
        /// <returns>The created configuration; null if none was created.</returns>
        public IConfiguration Append(IModel pModel, bool populate, bool overwriteProjectData, string defaultController = null)
        {
            // Returns null and changes nothing when pModel is null. Exceptions are logged, and the
            // method returns whatever configuration was created before the failure.
            IConfiguration pConfiguration = null;

            try
            {
                if (pModel != null)
                {
                    // Without an explicit controller the new configuration inherits the first
                    // existing configuration's CurrentMicroController, so appended devices follow
                    // the first one.
                    if (defaultController == null && m_pConfigurations.Count > 0)
                    {
                        defaultController = m_pConfigurations[0].ConfigData.CurrentMicroController;
                    }

                    ModificationController.BeginModification();

                    // populate decides whether the configuration re-runs UpdateConfigurations
                    // after its own creation; its upload always triggers that method.
                    pConfiguration = CreateNewConfiguration(pModel.Name, populate, true);
                    pConfiguration.Create(pModel, populate, overwriteProjectData, defaultController);
                    // true lets SetupDependencies load default calibration handles when the
                    // project has none yet.
                    SetupDependencies(true);

                    // Listeners of the configuration list learn of the new configuration only
                    // after its dependencies are set up.
                    Configurations.NotificationController.Notify(pConfiguration, new ConfigNotifyEventArgs(ConfigNotification.AfterCreate));

                    ModificationController.EndModification();
                    ServiceProxy.Logging.AddResourceEntry("Text.Configuration.AddedToProject", ASC.Logging.LoggingLevel.Medium, pModel.Name, Name);
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }

            return pConfiguration;
        }

        private void SetupDependencies(bool loadDefaultCalibrationHandles)
        {
            // Does nothing without project data. Only the first configuration decides the active
            // MCU of the calibration handles. Conditional actions and project-configuration
            // dependencies are then rebuilt for the whole project.
            if (m_pProjectData == null)
            {
                return;
            }
            if (Configurations.Count > 0)
            {
                SetCalibrationHandlesMcu(Configurations[0], loadDefaultCalibrationHandles);
            }

            m_pProjectData.CalibrationHandles.CreateConditionalActions();
            var setter = new ProjectConfigurationDependencies(this);
            setter.SetupDependencies();
        }

        private void SetCalibrationHandlesMcu(IConfiguration configuration, bool loadDefault)
        {
            // set CalibrationHandles.ActiveMcu to configuration specific McU
            if (m_pProjectData.CalibrationHandles != null
                && configuration.MemoryLayoutCalculator != null
                && configuration.MemoryLayoutCalculator.ActiveMcu != null
                && m_pProjectData.CalibrationHandles.ActiveMcu != configuration.MemoryLayoutCalculator.ActiveMcu)
            {
                // Defaults load only when the MCU actually changes here, loadDefault is true and
                // no handles exist yet. Opening a file or appending to a project that already has
                // handles therefore never replaces them.
                m_pProjectData.CalibrationHandles.ActiveMcu = configuration.MemoryLayoutCalculator.ActiveMcu;
                if (loadDefault && m_pProjectData.CalibrationHandles.Count == 0)
                {
                    // Takes the MCU memory config's default calibration method; without a memory
                    // config, -1 cast to LertVersions is passed on unchanged.
                    var method = configuration.MemoryLayoutCalculator.ActiveMcu.McuMemoryConfig?.DefaultCalibrationMethod ?? (LertVersions)(-1);
                    m_pProjectData.CalibrationHandles.LoadDefaultHandles(method);
                    SetPsmForDefaultCalibrationMethod(configuration, method);
                }
            }
        }

        /// <summary>
        /// Picks the page switch method version in priority order: EcuSensPlus when that is the
        /// default calibration method, otherwise Psm2 if the model supports it, otherwise Psm1.
        /// With an empty supported list, or none of these matching, the version stays as it was.
        /// The EcuSensPlus case needs only a non-empty supported list, not one that contains it.
        /// </summary>
        private void SetPsmForDefaultCalibrationMethod(IConfiguration configuration, LertVersions defaultCalibrationmethod)
        {
            if (configuration.ModelData.VisualParameters.PageSwitchMethod.SupportedVersions == null || configuration.ModelData.VisualParameters.PageSwitchMethod.SupportedVersions.Length == 0)
            {
                return;
            }
            if (defaultCalibrationmethod == LertVersions.EcuSensPlus)
            {
                m_pProjectData.PageSwitchMethod.Version = PsmVersion.EcuSensPlus;
                return;
            }
            if (configuration.ModelData.VisualParameters.PageSwitchMethod.SupportedVersions.Contains((uint)PsmVersion.Psm2))
            {
                m_pProjectData.PageSwitchMethod.Version = PsmVersion.Psm2;
                return;
            }
            if (configuration.ModelData.VisualParameters.PageSwitchMethod.SupportedVersions.Contains((uint)PsmVersion.Psm1))
            {
                m_pProjectData.PageSwitchMethod.Version = PsmVersion.Psm1;
                return;
            }
        }

        /// <summary>
        /// Sets the active MCU directly, without the default-handle loading that
        /// SetCalibrationHandlesMcu performs.
        /// </summary>
        public void AfterMcuChanged(IMcu activeMcu)
        {
            m_pProjectData.CalibrationHandles.ActiveMcu = activeMcu;
        }



        /// <summary>
        /// Adds configurations, that are configured by the given models, to the configuration list. 
        /// </summary>
        /// <param name="pModels"></param>
        public void Append(ICollection<IModel> pModels, bool overwriteProjectData, string defaultController = null)
        {
            // A null collection is ignored. Each model is appended with populate true.
            // SortDeviceIds then renumbers duplicate device IDs across the whole project,
            // including configurations that existed before.
            try
            {
                if (pModels != null)
                {
                    ServiceProxy.Logging.AddEntry($@"Begin to add new configuration(s) to the project ""{Name}"".", ASC.Logging.LoggingLevel.High);

                    ModificationController.BeginModification();

                    foreach (IModel pModel in pModels)
                    {
                        Append(pModel, true, overwriteProjectData, defaultController);
                    }
                    SortDeviceIds();
                    ModificationController.EndModification();
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Moves the configurations of the given project into this project.
        /// </summary>
        public void Append(IProject pProject)
        {
            // Moves rather than copies. Each configuration is removed from pProject before it is
            // considered, so pProject ends empty, even of configurations dropped because this
            // project already holds one with the same ModelData.
            try
            {
                // update project rasters
                UpdateProjectRaster(pProject);

                bool configurationAdded = false;
                ModificationController.BeginModification();

                // The first element is taken afresh on every pass, so the source list is never
                // changed while an enumeration over it is running.
                while (pProject.Configurations.Count > 0)
                {
                    var enumerator = pProject.Configurations.GetEnumerator();
                    enumerator.MoveNext();
                    IConfiguration config = enumerator.Current;

                    pProject.Configurations.Remove(config);

                    // Configurations whose model is already present are not added; they are only
                    // logged.
                    if (ContainsDeviceType(config.ModelData) == false)
                    {
                        // adjust memory segment list
                        foreach (IConfigMemorySegment pConfigMemSeg in config.ConfigData.ConfigMemorySegments.MemorySegment)
                        {
                            // create common memory segment, because the new one has another model
                            MEMORY_SEGMENT commonSegment = new MEMORY_SEGMENT();
                            // Each config segment gets a new project memory segment in this
                            // project's data, built from a copy of its old project segment's
                            // common data, so it no longer refers to pProject's data.
                            OhiXctDataConverter.GetCommonMemorySegmentData(commonSegment, pConfigMemSeg.ProjectMemorySegment as ProjectMemorySegment);
                            IProjectMemorySegment pProjectMemorySegment = ProjectData.ProjectMemorySegments.CreateMemorySegment(commonSegment, true);
                            pConfigMemSeg.ProjectMemorySegment = pProjectMemorySegment;
                        }

                        // The back-reference is switched before Add, so the configuration already
                        // belongs to this project when the notification fires.
                        config.Project = this;
                        Configurations.Add(config);
                        configurationAdded = true;
                        Configurations.NotificationController.Notify(config, new ConfigNotifyEventArgs(ConfigNotification.AfterCreate));
                    }
                    else
                    {
                        ServiceProxy.Logging.AddResourceEntry("Text.Configuration.ModelTypeAlreadyExists", ASC.Logging.LoggingLevel.Low, config.Identifier);
                    }
                }

                // Once any configuration has arrived, specific memory segments and dummy rasters
                // are rebuilt for all configurations, old and new.
                if (configurationAdded)
                {
                    UpdateConfigurations(null, new EventArgs());
                }
                ModificationController.EndModification();
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Opens the project file, given by the given file path, and creates the configurations of the contained devices.
        /// </summary>
        /// <param name="strFilePath">A path that refers to the project file.</param>
        public void Open(string strFilePath, bool useHwFeatures, bool applyProjectConfigurationExtension, List<UInt64> etkXetkIdRefsToLoad)
        {
            // Replaces the project's content from a file. Any failure clears all configurations
            // and calls Purge, which removes the now empty project from its workspace. The error
            // is then rethrown as a DisplayableException that carries only the message.
            try
            {
                // A null or empty list loads every device; otherwise only devices whose DEVICE_ID
                // appears in the list are loaded.
                bool LoadOnlySelectedDevices = etkXetkIdRefsToLoad != null && etkXetkIdRefsToLoad.Count > 0;

                ModificationController.BeginModification();

                BeforeOpenProject();

                // Assigning FilePath also renames the project after the file.
                FilePath = strFilePath;
                 
                ServiceProxy.Logging.AddEntry($@"Begin to load the project from ""{m_strFilePath}""", ASC.Logging.LoggingLevel.High);

                // A missing or unreadable file yields null data, which is turned into an exception
                // with a localized message.
                OhiDataTransformer.LoadFromFile(m_strFilePath, out ETK_XETK_DATA pData, out XcpA2lExportData pExportData);
                if (pData == null)
                {
                    throw new System.ApplicationException(String.Format(ServiceProxy.ResourceService.LoadString("Text.Error.General.FileNotFoundOrInvalid"), m_strFilePath));
                }

                // Temporary configuration names are the file name plus a 1-based number within
                // each device type; for example file "demo" and the second XETK give "demo_2". The
                // model identifier replaces these names later in this method.
                string deviceString = Path.GetFileNameWithoutExtension(strFilePath);

                // Remove all.
                m_pConfigurations.Clear();

                using (var suppressor = new PlausibilityCheckSuppressor())
                {
             
                    // Both dictionaries use a global device key: devices are numbered type by type
                    // in the order ETK, XETK, FETK, XETKM, FETKM, METK. typeIndexMap turns that
                    // key back into the index within its type's array. Example: with 2 ETKs and 1
                    // XETK, the XETK has key 2 and type index 0.
                    Dictionary<int, IConfiguration> pConfigurations = new Dictionary<int, IConfiguration>();
                    Dictionary<int, int> typeIndexMap = new Dictionary<int, int>();

                    EtkCounts etkDeviceCounts = new EtkCounts();
                    // ETKS and XETKS are read without a null check and must be arrays; the other
                    // four device types count as zero when absent.
                    etkDeviceCounts.EtkCount = pData.ETK_XETK_DEVICES.ETKS.Length;
                    etkDeviceCounts.XetkCount = pData.ETK_XETK_DEVICES.XETKS.Length;
                    etkDeviceCounts.FetkCount = pData.ETK_XETK_DEVICES.FETKS != null ? pData.ETK_XETK_DEVICES.FETKS.Length : 0;
                    etkDeviceCounts.XetkmCount = pData.ETK_XETK_DEVICES.XETKMS != null ? pData.ETK_XETK_DEVICES.XETKMS.Length : 0;
                    etkDeviceCounts.FetkmCount = pData.ETK_XETK_DEVICES.FETKMS != null ? pData.ETK_XETK_DEVICES.FETKMS.Length : 0;
                    etkDeviceCounts.MetkCount = pData.ETK_XETK_DEVICES.METKS != null ? pData.ETK_XETK_DEVICES.METKS.Length : 0;


                    // read etk-modells
                    for (int i = 0; i < etkDeviceCounts.EtkCount; i++)
                    {
                        // Devices excluded by the selection list are skipped silently. Only
                        // devices that were not excluded but lack a model identifier are logged as
                        // unknown.
                        bool cmdLineIgnore = LoadOnlySelectedDevices && !etkXetkIdRefsToLoad.Contains(pData.ETK_XETK_DEVICES.ETKS[i].DEVICE_ID);

                        string str = deviceString + "_" + (i + 1).ToString();
                        // An empty model identifier means the device type is not recognised, and
                        // no configuration is created for that device.
                        string modelType = ConfigFeaturesInfoProvider.GetModelIdentifier(pData, EDeviceType.ETK, i);

                        if (!String.IsNullOrEmpty(modelType) && !cmdLineIgnore)
                        {
                            IConfiguration pConfiguration = CreateNewConfiguration(str, false, true);
                            pConfiguration.ModelIdentifier = modelType;
                            // Skipped devices leave gaps in the keys, which the later
                            // initialisation loop tolerates through ContainsKey.
                            pConfigurations.Add(i, pConfiguration);
                            typeIndexMap.Add(i, i);
                        }
                        else
                        {
                            if (!cmdLineIgnore)
                            {
                                ServiceProxy.Logging.AddResourceEntry("Text.DeviceTypes.UnknownIgnored", ASC.Logging.LoggingLevel.Low);
                            }
                        }
                    }

                    // read xetk-modells
                    for (int i = 0; i < etkDeviceCounts.XetkCount; i++)
                    {
                        bool cmdLineIgnore = LoadOnlySelectedDevices && !etkXetkIdRefsToLoad.Contains(pData.ETK_XETK_DEVICES.XETKS[i].DEVICE_ID);

                        string str = deviceString + "_" + (i + 1).ToString();
                        string modelType = ConfigFeaturesInfoProvider.GetModelIdentifier(pData, EDeviceType.XETK, i);

                        if (!String.IsNullOrEmpty(modelType) && !cmdLineIgnore)
                        {
                            IConfiguration pConfiguration = CreateNewConfiguration(str, false, true);
                            pConfiguration.ModelIdentifier = modelType;
                            // XETK keys start after all ETK slots, whether or not those ETKs were
                            // loaded, so keys do not shift when devices are filtered out.
                            pConfigurations.Add(etkDeviceCounts.EtkCount + i, pConfiguration);
                            typeIndexMap.Add(etkDeviceCounts.EtkCount + i, i);
                        }
                        else
                        {
                            if (!cmdLineIgnore)
                            {
                                ServiceProxy.Logging.AddResourceEntry("Text.DeviceTypes.UnknownIgnored", ASC.Logging.LoggingLevel.Low);
                            }
                        }
                    }

                    // read fetk-modells
                    for (int i = 0; i < etkDeviceCounts.FetkCount; i++)
                    {
                        bool cmdLineIgnore = LoadOnlySelectedDevices && !etkXetkIdRefsToLoad.Contains(pData.ETK_XETK_DEVICES.FETKS[i].DEVICE_ID);

                        string str = deviceString + "_" + (i + 1).ToString();
                        string modelType = ConfigFeaturesInfoProvider.GetModelIdentifier(pData, EDeviceType.FETK, i);

                        if (!String.IsNullOrEmpty(modelType) && !cmdLineIgnore)
                        {
                            IConfiguration pConfiguration = CreateNewConfiguration(str, false, true);
                            pConfiguration.ModelIdentifier = modelType;
                            pConfigurations.Add(etkDeviceCounts.EtkCount + etkDeviceCounts.XetkCount + i, pConfiguration);
                            typeIndexMap.Add(etkDeviceCounts.EtkCount + etkDeviceCounts.XetkCount + i, i);
                        }
                        else
                        {
                            if (!cmdLineIgnore)
                            {
                                ServiceProxy.Logging.AddResourceEntry("Text.DeviceTypes.UnknownIgnored", ASC.Logging.LoggingLevel.Low);
                            }
                        }

                    }

                    // read xetkm-modells
                    for (int i = 0; i < etkDeviceCounts.XetkmCount; i++)
                    {
                        bool cmdLineIgnore = LoadOnlySelectedDevices && !etkXetkIdRefsToLoad.Contains(pData.ETK_XETK_DEVICES.XETKMS[i].DEVICE_ID);

                        string str = deviceString + "_" + (i + 1).ToString();
                        string modelType = ConfigFeaturesInfoProvider.GetModelIdentifier(pData, EDeviceType.XETKM, i);

                        if (!String.IsNullOrEmpty(modelType) && !cmdLineIgnore)
                        {
                            IConfiguration pConfiguration = CreateNewConfiguration(str, false, true);
                            pConfiguration.ModelIdentifier = modelType;
                            pConfigurations.Add(etkDeviceCounts.EtkCount + etkDeviceCounts.XetkCount + etkDeviceCounts.FetkCount + i, pConfiguration);
                            typeIndexMap.Add(etkDeviceCounts.EtkCount + etkDeviceCounts.XetkCount + etkDeviceCounts.FetkCount + i, i);
                        }
                        else
                        {
                            if (!cmdLineIgnore)
                            {
                                ServiceProxy.Logging.AddResourceEntry("Text.DeviceTypes.UnknownIgnored", ASC.Logging.LoggingLevel.Low);
                            }
                        }
                    }

                    //read fetkm-modells
                    for (int i = 0; i < etkDeviceCounts.FetkmCount; i++)
                    {
                        bool cmdLineIgnore = LoadOnlySelectedDevices && !etkXetkIdRefsToLoad.Contains(pData.ETK_XETK_DEVICES.FETKMS[i].DEVICE_ID);

                        string str = deviceString + "_" + (i + 1).ToString();
                        string modelType = ConfigFeaturesInfoProvider.GetModelIdentifier(pData, EDeviceType.FETKM, i);

                        if (!String.IsNullOrEmpty(modelType) && !cmdLineIgnore)
                        {
                            IConfiguration pConfiguration = CreateNewConfiguration(str, false, true);
                            pConfiguration.ModelIdentifier = modelType;
                            pConfigurations.Add(etkDeviceCounts.EtkCount + etkDeviceCounts.XetkCount + etkDeviceCounts.FetkCount + etkDeviceCounts.XetkmCount + i, pConfiguration);
                            typeIndexMap.Add(etkDeviceCounts.EtkCount + etkDeviceCounts.XetkCount + etkDeviceCounts.FetkCount + etkDeviceCounts.XetkmCount + i, i);
                        }
                        else
                        {
                            if (!cmdLineIgnore)
                            {
                                ServiceProxy.Logging.AddResourceEntry("Text.DeviceTypes.UnknownIgnored", ASC.Logging.LoggingLevel.Low);
                            }
                        }

                    }

                    // read metk-modells
                    for (int i = 0; i < etkDeviceCounts.MetkCount; i++)
                    {
                        bool cmdLineIgnore = LoadOnlySelectedDevices && !etkXetkIdRefsToLoad.Contains(pData.ETK_XETK_DEVICES.METKS[i].DEVICE_ID);

                        string str = deviceString + "_" + (i + 1).ToString();
                        string modelType = ConfigFeaturesInfoProvider.GetModelIdentifier(pData, EDeviceType.METK, i);

                        if (!String.IsNullOrEmpty(modelType) && !cmdLineIgnore)
                        {
                            IConfiguration pConfiguration = CreateNewConfiguration(str, false, true);
                            pConfiguration.ModelIdentifier = modelType;
                            // METK keys come last, after the counts of all five preceding types.
                            pConfigurations.Add(etkDeviceCounts.EtkCount + etkDeviceCounts.XetkCount + etkDeviceCounts.FetkCount + etkDeviceCounts.XetkmCount + etkDeviceCounts.FetkmCount + i, pConfiguration);
                            typeIndexMap.Add(etkDeviceCounts.EtkCount + etkDeviceCounts.XetkCount + etkDeviceCounts.FetkCount + etkDeviceCounts.XetkmCount + etkDeviceCounts.FetkmCount + i, i);
                        }
                        else
                        {
                            if (!cmdLineIgnore)
                            {
                                ServiceProxy.Logging.AddResourceEntry("Text.DeviceTypes.UnknownIgnored", ASC.Logging.LoggingLevel.Low);
                            }
                        }

                    }

                    // Project data is populated before any configuration is initialised, the same
                    // order that Populate uses.
                    m_pProjectData.Populate(pData);
                    // Keys are walked in global order, so configurations are initialised in the
                    // order in which they were created.
                    for (int i = 0; i < etkDeviceCounts.TotalCount; i++)
                    {
                        if (pConfigurations.ContainsKey(i))
                        {
                            IConfiguration pConfiguration = pConfigurations[i];
                            // Each configuration reads its device from the shared data object at
                            // its index within its type.
                            pConfiguration.InitializeFromDataModel(pData, typeIndexMap[i], useHwFeatures);
                            // Name and Identifier both become the model identifier, replacing the
                            // file-based name.
                            pConfiguration.Name = pConfiguration.ModelIdentifier;
                            pConfiguration.Identifier = pConfiguration.ModelIdentifier;
                        }
                    }

                    // damit die initialzuweisung nicht als änderung gewertet wird
                    ModificationController.Modified = false;
                    foreach (IConfiguration pConfiguration in Configurations)
                    {
                        pConfiguration.ModificationController.Modified = false;
                    }

                    // false, because calibration handles come from the file and no default handles
                    // are loaded.
                    SetupDependencies(false);

                    // The XCP A2L export data read from the file is applied after dependencies are
                    // set up.
                    m_pProjectData.PopulateXcpA2lExportData(pExportData);

                    // The embedded project configuration extension is handled after all file data
                    // and dependencies are in place.
                    ApplyProjectConfigurationExtension(pData, applyProjectConfigurationExtension);

                    OnOpenProject();

                    ServiceProxy.Logging.AddResourceEntry("Text.Project.Loaded", ASC.Logging.LoggingLevel.Medium, Name, m_strFilePath);

                    AfterOpenProject();
                }

                // The only plausibility check of the open sequence runs here, once the suppressor
                // scope has ended.
                PlausibilityCheck();

                ModificationController.EndModification();
                // Modified is cleared again after EndModification, so the whole load leaves the
                // project marked as unmodified.
                ModificationController.Modified = false;
            }
            catch (Exception e)
            {
                // Clearing first leaves the project empty, so Purge closes it and removes it from
                // its workspace.
                Configurations.Clear();
                Purge();

                throw new DisplayableException(e.Message);
            }
        }

        private void ApplyProjectConfigurationExtension(ETK_XETK_DATA pOhi, bool applyProjectConfigurationExtension)
        {
            // A blank or missing extension does nothing. Otherwise the extension is cleaned out of
            // its A2L embedding into XML and applied, or only logged as ignored when the caller
            // turned application off.
            if (!String.IsNullOrWhiteSpace(pOhi.PROJECT_CONFIGURATION_EXTENSION))
            {
                if (applyProjectConfigurationExtension)
                {
                    string ProjectConfigurationExtensionXml = Converters.CleanupXmlStringFromA2LFile(pOhi.PROJECT_CONFIGURATION_EXTENSION);
                    var applicator = new ProjectConfigurationApplicator();
                    applicator.ApplyProjectConfiguration(this, ProjectConfigurationExtensionXml);
                }
                else
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.ProjectConfigurationExtension.EmbeddedIgonred", ASC.Logging.LoggingLevel.Low);
                }
            }
        }

        /// <summary>
        /// Populates project data and every configuration from ohiData.
        /// </summary>
        public void Populate(ETK_XETK_DATA ohiData, bool useHwFeatures)
        {
            Populate(ohiData, useHwFeatures, null);
        }

        public void Populate(ETK_XETK_DATA ohiData, bool useHwFeatures, IConfiguration initializedConfig)
        {
            using (var suppressor = new PlausibilityCheckSuppressor())
            {
                // project data and configuration data depend on each other, 
                // they have to be loaded separate
                m_pProjectData.Populate(ohiData);
                // With initializedConfig only that configuration is filled, always from device
                // index 0. Otherwise each configuration uses its list position as its index, so
                // the third configuration reads index 2.
                if (initializedConfig != null)
                {
                    initializedConfig.Populate(ohiData, 0, useHwFeatures, true);
                }
                else
                {
                    for (int i = 0; i < Configurations.Count; i++)
                    {
                        IConfiguration configuration = Configurations[i];
                        configuration.Populate(ohiData, i, useHwFeatures, true);
                    }
                }
            }
            // Dependency setup and the plausibility check run after the suppressor scope, without
            // loading default calibration handles.
            SetupDependencies(false);

            PlausibilityCheck();
        }
        /// <summary>
        /// Saves a project to a file with the current <see cref="FilePath" />.
        /// </summary>        
        public void Save()
        {
            // Reuses the path last given to Open or Save; Create resets this path to empty.
            Save(m_strFilePath);
        }

        /// <summary>
        /// Writes the project to strFilePath, which also becomes FilePath and renames the project.
        /// Failures are logged, the modification bracket is closed, and the error is rethrown as a
        /// DisplayableException.
        /// </summary>
        public void Save(string strFilePath)
        {
            try
            {
                ModificationController.BeginModification();

                BeforeSaveProject();

                FilePath = strFilePath;

                ServiceProxy.Logging.AddEntry($@"Begin to save the project ""{Name}"" to ""{m_strFilePath}""", ASC.Logging.LoggingLevel.High);

                string strPathRoot = null;
                // If GetDirectoryName throws on the path, the exception is swallowed and the root
                // of the path is tried instead.
                try
                {
                    strPathRoot = Path.GetDirectoryName(m_strFilePath);
                }
                catch (Exception)
                { }

                if (string.IsNullOrEmpty(strPathRoot))
                {
                    strPathRoot = Path.GetPathRoot(m_strFilePath);
                }
                // A missing target directory is created before writing.
                if (!Directory.Exists(strPathRoot))
                {
                    Directory.CreateDirectory(strPathRoot);
                }

                // false, so the saved data model omits hardware features, unlike the A2L export,
                // which passes true.
                ETK_XETK_DATA pData = CreateOHIDataModel(false);
                XcpA2lExportData pExportData = CreateXcpA2lExportData();
                OhiDataTransformer.SaveToFile(pData, pExportData, m_strFilePath);
                OnSaveProject();

                ServiceProxy.Logging.AddResourceEntry("Text.Project.Saved", ASC.Logging.LoggingLevel.Medium, Name, m_strFilePath);

                // The modified flags of the project, its project data and each configuration are
                // cleared only after the file was written.
                ModificationController.Modified = false;
                ProjectData.ModificationController.Modified = false;
                foreach (IConfiguration pConfiguration in Configurations)
                {
                    pConfiguration.ModificationController.Modified = false;
                }

                AfterSaveProject();

                ModificationController.EndModification();
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
                ModificationController.EndModification();
                throw new DisplayableException(e.Message);
            }
        }

        /// <summary>
        /// Builds a fresh data object from the configurations in two passes. The first pass counts
        /// configurations per device type so PrepareOhiDataModel can prepare the structure. The
        /// second lets each configuration write itself at its index within its type; for example
        /// configurations ETK, XETK, ETK get indices 0, 0 and 1.
        /// </summary>
        private ETK_XETK_DATA CreateOHIDataModel(bool useHardwareFeatures)
        {
            // initalize ohi
            ETK_XETK_DATA pData = OhiDataTransformer.GenerateValidDataObject();

            // create config for prepare
            EtkCounts counts = new EtkCounts();
            foreach (IConfiguration pConfiguration in m_pConfigurations)
            {
                if (pConfiguration.DeviceType == EDeviceType.ETK)
                {
                    counts.EtkCount++;
                }
                else
                if (pConfiguration.DeviceType == EDeviceType.XETK)
                {
                    counts.XetkCount++;
                }
                else
                if (pConfiguration.DeviceType == EDeviceType.FETK)
                {
                    counts.FetkCount++;
                }
                else
                if (pConfiguration.DeviceType == EDeviceType.XETKM)
                {
                    counts.XetkmCount++;
                }
                else
                if (pConfiguration.DeviceType == EDeviceType.FETKM)
                {
                    counts.FetkmCount++;
                }
                else
                if (pConfiguration.DeviceType == EDeviceType.METK)
                {
                    counts.MetkCount++;
                }
            }

            // prepare data object
            PrepareOhiDataModel(pData, counts, false);

            // indexes
            int etkIndex = 0;
            int xetkIndex = 0;
            int fetkIndex = 0;
            int xetkmIndex = 0;
            int fetkmIndex = 0;
            int metkIndex = 0;
            int index = 0;

            // device lists
            List<UInt64> etkDevList = new List<UInt64>();
            List<UInt64> xetkDevList = new List<UInt64>();
            List<UInt64> fetkDevList = new List<UInt64>();
            List<UInt64> xetkmDevList = new List<UInt64>();
            List<UInt64> fetkmDevList = new List<UInt64>();
            List<UInt64> metkDevList = new List<UInt64>();

            // fill data object
            foreach (IConfiguration pConfiguration in m_pConfigurations)
            {
                UInt64 deviceId = pConfiguration.ConfigData.DeviceId;

                // Configurations of any other device type get index -1 and are not written.
                switch (pConfiguration.DeviceType)
                {
                    case EDeviceType.ETK:
                        index = etkIndex;
                        etkIndex++;
                        etkDevList.Add(deviceId);
                        break;

                    case EDeviceType.XETK:
                        index = xetkIndex;
                        xetkIndex++;
                        xetkDevList.Add(deviceId);
                        break;

                    case EDeviceType.FETK:
                        index = fetkIndex;
                        fetkIndex++;
                        fetkDevList.Add(deviceId);
                        break;

                    case EDeviceType.XETKM:
                        index = xetkmIndex;
                        xetkmIndex++;
                        xetkmDevList.Add(deviceId);
                        break;

                    case EDeviceType.FETKM:
                        index = fetkmIndex;
                        fetkmIndex++;
                        fetkmDevList.Add(deviceId);
                        break;

                    case EDeviceType.METK:
                        index = metkIndex;
                        metkIndex++;
                        metkDevList.Add(deviceId);
                        break;

                    default:
                        index = -1;
                        break;
                }

                if (index != -1)
                {
                    // The device ID is passed on cast to int.
                    pConfiguration.ExtractData(pData, index, (int)deviceId, useHardwareFeatures);
                }
            }

            return pData;
        }

        /// <summary>
        /// Public form without hardware features, the same form that Save uses.
        /// </summary>
        public ETK_XETK_DATA CreateOHIDataModel()
        {
            return CreateOHIDataModel(false);
        }

        /// <summary>
        /// Delegates to project data with the per-type counts and the download flag.
        /// </summary>
        private void PrepareOhiDataModel(ETK_XETK_DATA ohiData, EtkCounts etkCounts, bool useForDownload)
        {
            m_pProjectData.PrepareOhiDataModel(ohiData, etkCounts, useForDownload);
        }

        /// <summary>
        /// Prepares a data object for exactly one configuration: its device type gets count 1 and
        /// every other type gets 0.
        /// </summary>
        public void PrepareOhiDataModel(ETK_XETK_DATA ohiData, IConfiguration config, bool usedForDownload)
        {
            EtkCounts counts = new EtkCounts();
            counts.EtkCount = config.DeviceType == EDeviceType.ETK ? 1 : 0;
            counts.XetkCount = config.DeviceType == EDeviceType.XETK ? 1 : 0;
            counts.FetkCount = config.DeviceType == EDeviceType.FETK ? 1 : 0;
            counts.XetkmCount = config.DeviceType == EDeviceType.XETKM ? 1 : 0;
            counts.FetkmCount = config.DeviceType == EDeviceType.FETKM ? 1 : 0;
            counts.MetkCount = config.DeviceType == EDeviceType.METK ? 1 : 0;
            PrepareOhiDataModel(ohiData, counts, usedForDownload);
        }

        /// <summary>
        /// Closes the current project.
        /// </summary>
        public void Close()
        {
            // Clears the configurations inside a suppressor, so their removal triggers no checks.
            // This method does not touch Name, FilePath or project data. Exceptions are logged and
            // swallowed.
            try
            {
                using (var suppressor = new PlausibilityCheckSuppressor())
                {
                    ModificationController.BeginModification();

                    BeforeCloseProject();

                    ServiceProxy.Logging.AddEntry($@"Begin to close the project ""{Name}""", ASC.Logging.LoggingLevel.High);

                    // clears the configuration list.
                    m_pConfigurations.Clear();

                    OnCloseProject();

                    ServiceProxy.Logging.AddResourceEntry("Text.Project.Closed", ASC.Logging.LoggingLevel.Medium, Name);

                    AfterCloseProject();

                    ModificationController.EndModification();
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        public void Purge()
        { 
            // An empty project is closed and removed from its workspace; a non-empty project is
            // only re-checked.
            if (IsEmpty())
            {
                // The workspace reference is taken before Close runs, so removal uses the
                // workspace the project belonged to on entry.
                var pWorkspace = m_pWorkspace;
                Close();
                if (pWorkspace != null && pWorkspace.Projects != null)
                {
                    pWorkspace.Projects.Remove(this);
                }
            }
            else
            {
                PlausibilityCheck();
            }
        }

        /// <summary>
        /// Returns whether the project is empty or not.
        /// </summary>
        public bool IsEmpty()
        {
            // A null configuration list also counts as empty.
            if (m_pConfigurations == null || m_pConfigurations.Count <= 0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Builds the A2L text, then adds at most one monitoring include. The first configuration
        /// whose model supports monitoring supplies the file name, while the include's content is
        /// generated from all configurations.
        /// </summary>
        public A2lExportResult GetA2lExport(IA2LExportSettings exportSettings)
        {
            A2LInfoGenerator pInfoGenerator;
            A2lExportResult pA2lExportResult = GetA2LExportInternal(exportSettings, null, out pInfoGenerator);

            ConfigList pConfigList = m_pConfigurations;

            //Get all monitoring variables from all configurations
            List<MonitoringVariableExportInfo> pMonitoringVariableExportInfos = new List<MonitoringVariableExportInfo>();
            List<string> pFileNamesList = new List<string>();
            foreach (IConfiguration config in pConfigList)
            {
                if (config.ModelData.XetkMonitoring.IsSupportedByDevice == true)
                {
                    string fileName = config.ModelData.XetkMonitoring.IncludeFileName();

                    MonitoringVariableExportInfo exportInfo = new MonitoringVariableExportInfo();
                    exportInfo.Name = fileName;
                    exportInfo.Content = pInfoGenerator.CreateMonitorVariableA2LData(pConfigList);

                    pMonitoringVariableExportInfos.Add(exportInfo);
                    pFileNamesList.Add(fileName);
                    // break limits the export to a single monitoring file even when several
                    // configurations support monitoring.
                    break;
                }
            }
            pA2lExportResult.MonitoringVariableExports = pMonitoringVariableExportInfos.ToArray();

            return pA2lExportResult;
        }

        /// <summary>
        /// Scans the source A2L file and sets XcpExport on the caller's settings object according
        /// to whether the XCPplus AML is used, then builds the merged export from that file.
        /// </summary>
        public A2lExportResult GetA2LMerge(IA2LExportSettings exportSettings, string sourceFilePath)
        {
            // If the A2L File contains the XCPplus AML we want to generate XCPplus specific stuff in the new A2L file
            A2LFileMerge.A2LContentAnalyser contentAnalyser = new A2LFileMerge.A2LContentAnalyser(sourceFilePath);
            contentAnalyser.Initialize();
            exportSettings.XcpExport = contentAnalyser.AmlUsed(A2LFileMerge.SupportedAMLs.XCPplus);

            A2LInfoGenerator generator;
            return GetA2LExportInternal(exportSettings, sourceFilePath, out generator);
        }

        /// <summary>
        /// Requires Workspace and its ActiveConfiguration to be set. The XCP event generation
        /// method, and the raster priorities when XcpExport is on, come from the active
        /// configuration only.
        /// </summary>
        private A2lExportResult GetA2LExportInternal(IA2LExportSettings exportSettings, string sourceFilePath, out A2LInfoGenerator generator)
        {
            // Load the project and calculate additional data fields
            var ohiData = CreateOHIDataModel(true);
            // Calculate DynTri_SoftCluster
            Dorsavel.ETKA2LHandler.DynamicTriggerHandler dynamicTriggerHandler = new Dorsavel.ETKA2LHandler.DynamicTriggerHandler(ohiData);
            // Dynamic trigger data is calculated on the data model before the generator receives
            // it.
            dynamicTriggerHandler.PrepareA2LExport();

            ConfigList pConfigList = m_pConfigurations;

            if (exportSettings.XcpExport)
            {
                Workspace.ActiveConfiguration.ConfigData.ExtractRasterPrioritiestoOHIData(ohiData);
            }


            XcpEventGeneration XCPEventGeneration = Workspace.ActiveConfiguration.ModelData.XcpEventGenerationMethod;


            //Get the necessary export data and construct the generator
            XcpA2lExportData exportData = CreateXcpA2lExportData();
            generator = new A2LInfoGenerator(ohiData, exportData, exportSettings, XCPEventGeneration);

            var text = generator.CreateA2LData(pConfigList, sourceFilePath);
            var result = new A2lExportResult();
            // The generated text is reformatted line by line before it is returned.
            result.A2LExport = OhiDataTransformer.FormatA2LTextLineBased(text);
            return result;
        }



        /// <summary>
        /// Starts from the export settings in project data. A configuration feature named
        /// XcpChecksumAlgorithm on the active configuration overrides the checksum algorithm when
        /// its value parses as an XcpChecksumAlgorithm name or number. Without an active
        /// configuration or a parseable value, the project data setting stays.
        /// </summary>
        private XcpA2lExportData CreateXcpA2lExportData()
        {
            XcpA2lExportData xcpA2LExportData = new XcpA2lExportData();
            m_pProjectData.ExtractXcpA2LExportData(xcpA2LExportData);

            IConfigFeature pConfigFeature = Workspace.ActiveConfiguration?.ConfigData.ConfigFeatures.GetConfigFeature("XcpChecksumAlgorithm");
            XcpChecksumAlgorithm nAlgorithm;
            if (pConfigFeature != null && Enum.TryParse(pConfigFeature.Value, out nAlgorithm))
            {
                xcpA2LExportData.ChecksumAlgorithm = nAlgorithm;
            }
            return xcpA2LExportData;
        }

        /// <summary>
        /// Maps each invalid feature to the configuration that reported it; Dictionary.Add throws
        /// if the same feature object is reported twice.
        /// </summary>
        public IDictionary<DORSAVEL.XCT.BLC.Model.IConfigFeature, IConfiguration> GetA2LInvalidConfigFeatures()
        {
            Dictionary<DORSAVEL.XCT.BLC.Model.IConfigFeature, IConfiguration> result = new Dictionary<DORSAVEL.XCT.BLC.Model.IConfigFeature, IConfiguration>();

            foreach (IConfiguration pConfiguration in Configurations)
            {
                // retrieve invalid features
                IList<DORSAVEL.XCT.BLC.Model.IConfigFeature> list = pConfiguration.GetA2LInvalidConfigFeatures();

                // add to result and the device type
                foreach (DORSAVEL.XCT.BLC.Model.IConfigFeature pFeature in list)
                {
                    result.Add(pFeature, pConfiguration);
                }
            }
            return result;
        }

        /// <summary>
        /// Validates the project and all its components.
        /// </summary>
        public void PlausibilityCheck()
        {
            // The checks run inside a CategoryManager for memory segments; project data is checked
            // before the data of each configuration.
            using (CategoryManager category = new CategoryManager(Categories.MemorySegment))
            {
                m_pProjectData.PlausibilityCheck();

                foreach (IConfiguration pConfiguration in m_pConfigurations)
                {
                    pConfiguration.ConfigData.PlausibilityCheck();
                }
            }
        }

        /// <summary>
        /// Creates the segment in project data only; no configuration gets a linked segment here,
        /// unlike in CompletelyLinkMemorySegment.
        /// </summary>
        public IProjectMemorySegment CreateMemorySegment(MEMORY_SEGMENT ohiSegment)
        {
            return m_pProjectData.ProjectMemorySegments.CreateMemorySegment(ohiSegment, true);
        }

        /// <summary>
        /// Adds the segment to project data only if it is absent, so repeated calls do not
        /// duplicate it. Every configuration is then asked to create its own segment for it.
        /// </summary>
        public void CompletelyLinkMemorySegment(IProjectMemorySegment segment)
        {
            // add it to the project memory segment
            if (!m_pProjectData.ProjectMemorySegments.MemorySegment.Contains(segment))
            {
                m_pProjectData.ProjectMemorySegments.Add(segment);
            }

            foreach (IConfiguration configuration in m_pConfigurations)
            {
                configuration.CreateSpecificMemorySegment(segment);
            }
        }

        public void CreateNewMemorySegment()
        {
            IProjectMemorySegment newMemorySegement = m_pProjectData.ProjectMemorySegments.CreateNewMemorySegment();
            CompletelyLinkMemorySegment(newMemorySegement);
            // Only the project's own flag is set, after the new segment has been linked into every
            // configuration.
            ModificationController.Modified = true;
        }

        public void RemoveMemorySegment(IProjectMemorySegment projectSegment)
        {
            // for good notification
            StringBuilder strbuilder = new StringBuilder();
            // Each configuration unlinks the segment before it leaves project data. The
            // configuration names are joined with ", " for the log entry, for example "A, B".
            for (int index = 0; index < m_pConfigurations.Count; index++)
            {
                if (index != 0)
                {
                    strbuilder.Append(", ");
                }

                IConfiguration configuration = m_pConfigurations[index];
                configuration.RemoveLinkedMemorySegment(projectSegment);
                strbuilder.Append(configuration.Name);
            }

            // remove it from project
            m_pProjectData.ProjectMemorySegments.RemoveMemorySegment(projectSegment);

            // Fires even with a single configuration, while the log entry below appears only with
            // more than one.
            AfterMemoryLayoutChangedEventHandler?.Invoke(this, new ModificationEventArgs(null));

            if (m_pConfigurations.Count > 1)
                ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment.MemorySegmentRemoved", ASC.Logging.LoggingLevel.Medium, projectSegment.Name, strbuilder.ToString());
        }

        /// <summary>
        /// Maps a property to its localized label for log messages; unlisted properties get the
        /// fixed text "Unhandled Property".
        /// </summary>
        private String MemoryPropertyToString(MemoryProperty property)
        {
            switch (property)
            {
                case MemoryProperty.Access:
                    return ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Access");
                case MemoryProperty.Description:
                    return ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Description");
                case MemoryProperty.End:
                    return ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.End");
                case MemoryProperty.Location:
                    return ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Location");
                case MemoryProperty.Name:
                    return ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Name");
                case MemoryProperty.Physical:
                    return ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Physical");
                case MemoryProperty.Size:
                    return ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Size");
                case MemoryProperty.Start:
                    return ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Start");
                case MemoryProperty.Type:
                    return ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Type");
                case MemoryProperty.SWRevisionProductionAddress:
                    return ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.SWRevision.Address");
                default:
                    return "Unhandled Property";
            }
        }

        /// <summary>
        /// Spreads a segment change made in one configuration to the others. Changes to type,
        /// start, end, size, physical or access re-check Distab locations in every configuration,
        /// the sender included. Changes to name, description or other properties skip that check.
        /// </summary>
        public void OnMemoryLayoutChanged(IConfiguration sender, IConfigMemorySegment segment, MemoryProperty property)
        {
            var modifiedList = new StringBuilder();
            var eventArgs = new EventArgs();
            bool shouldValidateMemSegRelevantData;

            switch (property)
            {
                case MemoryProperty.Type:
                case MemoryProperty.Start:
                case MemoryProperty.End:
                case MemoryProperty.Size:
                case MemoryProperty.Physical:
                case MemoryProperty.Access:
                    shouldValidateMemSegRelevantData = true;
                    break;
                default:
                    shouldValidateMemSegRelevantData = false;
                    break;
            }

            for (int index = 0; index < m_pConfigurations.Count; index++)
            {
                IConfiguration configuration = m_pConfigurations[index];

                if (index != 0)
                {
                    modifiedList.Append(", ");
                }
                modifiedList.Append(configuration.Name);

                if (shouldValidateMemSegRelevantData)
                    configuration.ConfigData.CheckDistabLocations();

                // The sender is not notified of its own change; every other configuration is.
                if (configuration != sender)
                    configuration.OnMemoryLayoutChanged();
            }

            if (this.AfterMemoryLayoutChangedEventHandler != null)
            {
                this.AfterMemoryLayoutChangedEventHandler(this, new ModificationEventArgs(null));
            }

            // Logged only with more than one configuration, since only then can the change affect
            // other configurations.
            if (m_pConfigurations.Count > 1)
            {
                ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment.PropertyChanged", ASC.Logging.LoggingLevel.Medium, MemoryPropertyToString(property), segment.ProjectMemorySegment.Name, modifiedList.ToString());
            }
        }

        /// <summary>
        /// Returns a string that represents the current project.
        /// </summary>
        public override string ToString()
        {
            // Produces for example "demo (projects/demo.xml)"; after Create the path is empty and
            // the text ends in "()".
            return $"{Name} ({FilePath})";
        }
        #endregion

        #region PROTECTED_METHODS_AND_OPERATORS

        /// <summary>
        /// Called before the current project is created. 
        /// </summary>
        protected virtual void BeforeCreateProject()
        {
            // Notification controller listeners hear of each lifecycle step before event
            // subscribers do. An exception from either is logged and does not stop the sequence.
            // This step runs before the old configurations are cleared.
            try
            {
                NotificationController.Notify(new ProjectNotifyEventArgs(ProjectNotification.BeforeCreate));

                if (this.BeforeCreateProjectEventHandler != null)
                {
                    this.BeforeCreateProjectEventHandler(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Called when the current project is created. 
        /// </summary>
        protected virtual void OnCreateProject()
        {
            // Runs after the create-time PlausibilityCheck, so handlers see checked
            // configurations.
            try
            {
                NotificationController.Notify(new ProjectNotifyEventArgs(ProjectNotification.OnCreate));

                if (this.OnCreateProjectEventHandler != null)
                {
                    this.OnCreateProjectEventHandler(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Called after the current project is created. 
        /// </summary>
        protected virtual void AfterCreateProject()
        {
            // Runs before EndModification closes the create bracket.
            try
            {
                NotificationController.Notify(new ProjectNotifyEventArgs(ProjectNotification.AfterCreate));

                if (this.AfterCreateProjectEventHandler != null)
                {
                    this.AfterCreateProjectEventHandler(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Called before the current project is loaded. 
        /// </summary>
        protected virtual void BeforeOpenProject()
        {
            // Runs before FilePath is assigned, so handlers still see the previous path and name.
            try
            {
                NotificationController.Notify(new ProjectNotifyEventArgs(ProjectNotification.BeforeOpen));

                if (this.BeforeOpenProjectEventHandler != null)
                {
                    this.BeforeOpenProjectEventHandler(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Called when the current project is loaded. 
        /// </summary>
        protected virtual void OnOpenProject()
        {
            // Runs inside Open's suppressor scope after the configuration extension was handled,
            // before the final check.
            try
            {
                NotificationController.Notify(new ProjectNotifyEventArgs(ProjectNotification.OnOpen));

                if (this.OnOpenProjectEventHandler != null)
                {
                    this.OnOpenProjectEventHandler(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Called after the current project is loaded. 
        /// </summary>
        protected virtual void AfterOpenProject()
        {
            // Also runs inside the suppressor scope; the plausibility check of the open sequence
            // follows it.
            try
            {
                NotificationController.Notify(new ProjectNotifyEventArgs(ProjectNotification.AfterOpen));

                if (this.AfterOpenProjectEventHandler != null)
                {
                    this.AfterOpenProjectEventHandler(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Called before the current project is saved.
        /// </summary>
        protected virtual void BeforeSaveProject()
        {
            // Runs before FilePath changes to the target path.
            try
            {
                NotificationController.Notify(new ProjectNotifyEventArgs(ProjectNotification.BeforeSave));

                if (this.BeforeSaveProjectEventHandler != null)
                {
                    this.BeforeSaveProjectEventHandler(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Called when the current project is saved.
        /// </summary>
        protected virtual void OnSaveProject()
        {
            // Runs after the file is written but before the modified flags are cleared.
            try
            {
                NotificationController.Notify(new ProjectNotifyEventArgs(ProjectNotification.OnSave));

                if (this.OnSaveProjectEventHandler != null)
                {
                    this.OnSaveProjectEventHandler(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Called after the current project is saved.
        /// </summary>
        protected virtual void AfterSaveProject()
        {
            // Runs after all modified flags were cleared.
            try
            {
                NotificationController.Notify(new ProjectNotifyEventArgs(ProjectNotification.AfterSave));

                if (this.AfterSaveProjectEventHandler != null)
                {
                    this.AfterSaveProjectEventHandler(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Called before the current project is closed.
        /// </summary>
        protected virtual void BeforeCloseProject()
        {
            // The configurations are still present when this runs.
            try
            {
                NotificationController.Notify(new ProjectNotifyEventArgs(ProjectNotification.BeforeClose));

                if (this.BeforeCloseProjectEventHandler != null)
                {
                    this.BeforeCloseProjectEventHandler(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Called when the current project is closed.
        /// </summary>
        protected virtual void OnCloseProject()
        {
            // Runs after the configuration list was cleared.
            try
            {
                NotificationController.Notify(new ProjectNotifyEventArgs(ProjectNotification.OnClose));

                if (this.OnCloseProjectEventHandler != null)
                {
                    this.OnCloseProjectEventHandler(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Called after the current project is closed.
        /// </summary>
        protected virtual void AfterCloseProject()
        {
            // Runs inside Close's suppressor scope, before EndModification.
            try
            {
                NotificationController.Notify(new ProjectNotifyEventArgs(ProjectNotification.AfterClose));

                if (this.AfterCloseProjectEventHandler != null)
                {
                    this.AfterCloseProjectEventHandler(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e);
            }
        }

        /// <summary>
        /// Called when project data has been changed.
        /// </summary>
        /// <param name="sender">The project, which caused the change.</param>
        /// <param name="e">A structure that contains basically information about modification event.</param>
        protected virtual void OnChangeProjectData(IModifiable sender, IModificationEventArgs e)
        {
            // The original sender is replaced by this project; the event arguments pass through
            // unchanged.
            try
            {
                if (OnChangeProjectDataEventHandler != null)
                {
                    this.OnChangeProjectDataEventHandler(this, e);
                }
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Called when project configuration has been changed.
        /// </summary>
        /// <param name="sender">The configuration, which caused the change.</param>
        /// <param name="e">A structure that contains basically information about modification event.</param>
        protected virtual void OnChangeConfig(IModifiable sender, IModificationEventArgs e)
        {
            // The configuration list's sender is replaced by this project; the event arguments
            // pass through unchanged.
            try
            {
                if (OnChangeConfigEventHandler != null)
                {
                    this.OnChangeConfigEventHandler(this, e);
                }
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Returns if this project contains the specified device type. 
        /// </summary>
        /// <param name="deviceModel">the model type to search for</param>
        /// <returns>true, if the project already has a configuration of the given model type, otherwise false. </returns>
        public bool ContainsDeviceType(IModelData deviceModel)
        {
            // Compares ModelData by reference, so two configurations built on the same model
            // object count as the same type; an empty project contains none.
            foreach (IConfiguration configuration in m_pConfigurations)
            {
                if (configuration.ModelData == deviceModel)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates the specific memory segments and the dummy rasters for all configurations.
        /// </summary>
        public void UpdateConfigurations(IConfiguration sender, EventArgs e)
        {
            // The signature matches the configuration event handlers. CreateNewConfiguration
            // subscribes this method, and Append(IProject) calls it with null. sender is not used,
            // so every configuration is rebuilt.
            foreach (IConfiguration pConfiguration in m_pConfigurations)
            {
                // create build imag memory segment for all
                pConfiguration.CreateSpecificMemorySegments(m_pProjectData.ProjectMemorySegments);

                // create config raster and dummy config raster
                pConfiguration.ConfigData.ConfigRasters.CreateDummyConfigRasters();
                pConfiguration.ConfigData.ConfigRasters.PlausibilityCheck();
            }
        }

        public void SetModified(bool modified)
        {
            m_pModificationController.Modified = false;
            m_pProjectData.ModificationController.Modified = false;
            foreach (IConfiguration config in m_pConfigurations)
            {
                // Each configuration takes the given flag and then raises its changed event
                // explicitly.
                config.ModificationController.Modified = modified;
                config.ModificationController.RaiseModifiedChangedEvent();
            }
        }

        public void RemoveNonConfigurableData(RemoveDataReason reason)
        {
            // Delegates to every configuration's data with the same reason.
            foreach (IConfiguration config in m_pConfigurations)
            {
                config.ConfigData.RemoveNonConfigurableData(reason);
            }
        }

        public bool CanAppendNewConfiguration()
        {
            // create a list of all models
            List<IModelData> modelsToConfigure = new List<IModelData>();
            // Requires a workspace. Returns true when at least one workspace model has no
            // configuration in this project; each configuration removes one matching entry.
            // Example: models A and B with a configuration of A leave B, so the result is true.
            modelsToConfigure.AddRange(m_pWorkspace.Models.Select(m => m.ModelData));

            // remove from that list all models with existing configurations
            foreach (IConfiguration configuration in m_pConfigurations)
            {
                if (modelsToConfigure.Contains(configuration.ModelData))
                {
                    modelsToConfigure.Remove(configuration.ModelData);
                }
            }

            // check if the list has entries
            return modelsToConfigure.Count > 0;
        }

        /// <summary>
        /// Removes the project memory segments and rasters that only the given configuration uses,
        /// then unlinks them from every configuration, the given one included. The configuration
        /// itself stays in the list.
        /// </summary>
        public void RemoveExclusivelyUsedData(IConfiguration configuration)
        {
            if (configuration == null || configuration.ConfigData == null)
                return;

            // collect project segments that can be removed, because they are used 
            // exclusively in this configuration
            List<IProjectMemorySegment> segmentsToRemove = new List<IProjectMemorySegment>();
            foreach (IConfigMemorySegment configSegment in configuration.ConfigData.ConfigMemorySegments.MemorySegment)
            {
                // A segment stays if any other configuration has a corresponding segment whose
                // access is not Ignore; a segment set to Ignore elsewhere does not keep it.
                bool removable = true;

                IProjectMemorySegment projectSegment = configSegment.ProjectMemorySegment;

                // only append if for all not assigned configurations the memory access is off
                foreach (IConfiguration config in m_pConfigurations)
                {
                    if (config != configuration && config.ConfigData != null)
                    {
                        IConfigMemorySegment pOther = config.ConfigData.ConfigMemorySegments.GetCorrespondingMemorySegment(projectSegment);
                        if (pOther != null && pOther.Access != MemorySegmentAccess.Ignore)
                        {
                            removable = false;
                            break;
                        }
                    }
                }
                if (removable)
                {
                    // Removal from project data happens inside this loop, while removal from the
                    // configurations waits for the next loop because the configuration list is
                    // being enumerated here.
                    m_pProjectData.ProjectMemorySegments.MemorySegment.Remove(projectSegment);
                    segmentsToRemove.Add(projectSegment);
                }
            }

            // remove the memory segments from the build image and data accesses
            foreach (var removableProjectSegment in segmentsToRemove)
            {
                foreach (IConfiguration config in m_pConfigurations)
                {
                    config.ConfigData.ConfigMemorySegments.RemoveCorrespondingMemorySegment(removableProjectSegment);
                }
            }

            // same for Rasters
            List<IProjectRaster> rasterToRemove = new List<IProjectRaster>();

            foreach (IConfigRaster configRaster in configuration.ConfigData.ConfigRasters.ConfigRaster)
            {
                // A raster stays if any other configuration has an enabled config raster for the
                // same project raster; disabled uses do not keep it.
                bool removable = true;

                IProjectRaster projectRaster = configRaster.ProjectRaster;

                foreach (IConfiguration config in m_pConfigurations)
                {
                    if (config != configuration)
                    {
                        foreach (IConfigRaster configRaster2 in config.ConfigData.ConfigRasters.ConfigRaster)
                        {
                            if (configRaster2.ProjectRaster == projectRaster && configRaster2.Enabled)
                            {
                                removable = false;
                                break;
                            }
                        }
                        if (!removable)
                        {
                            break;
                        }
                    }
                }

                if (removable)
                {
                    m_pProjectData.ProjectRasters.ProjectRaster.Remove(projectRaster);
                    rasterToRemove.Add(projectRaster);
                }
            }

            // remove the rasters from the configurations
            foreach (var remvableRaster in rasterToRemove)
            {
                foreach (IConfiguration config in m_pConfigurations)
                {
                    config.ConfigData.ConfigRasters.RemoveCorrespondingConfigRaster(remvableRaster);
                }
            }
        }

        /// <summary>
        /// Validates the project and all its components.
        /// </summary>
        public EInvalidtyType CheckProjectValidity(bool checkConfigurations, out string invalidConfigName)
        {
            // Returns the first problem found. invalidConfigName defaults to the first
            // configuration's name, also for project-level errors, and stays empty when there are
            // no configurations.
            invalidConfigName = "";
            if (m_pConfigurations.Count > 0)
            {
                invalidConfigName = m_pConfigurations[0].Name;
            }

            if (this.ProjectData != null)
            {
                // Project-level parts are checked in a fixed order and the first invalid one
                // decides the result; the last three parts are read without a null check.
                if (this.ProjectData.BypassMethods != null && !this.ProjectData.BypassMethods.Valid)
                {
                    return EInvalidtyType.IF_ASAP1B;
                }
                else
                if (this.ProjectData.ProjectIdentification != null && !this.ProjectData.ProjectIdentification.Valid)
                {
                    return EInvalidtyType.PROJECT_IDENT;
                }
                else
                if (this.ProjectData.DistabConfiguration != null && !this.ProjectData.DistabConfiguration.Valid)
                {
                    return EInvalidtyType.DISTAB_CONFIG;
                }
                else
                if (this.ProjectData.CalibrationHandles != null && !this.ProjectData.CalibrationHandles.Valid)
                {
                    return EInvalidtyType.CALIBRATION_HANDLE;
                }
                else
                if (this.ProjectData.PageSwitchMethod != null && !this.ProjectData.PageSwitchMethod.Valid)
                {
                    return EInvalidtyType.PSM_A2LEXP_INVALID;
                }
                else
                if (!this.ProjectData.CalibrationWakeup.Valid)
                {
                    return EInvalidtyType.CALIBRATION_WAKEUP_INVALID;
                }
                else
                if (!this.ProjectData.AdvancedCodeCheck.Valid)
                {
                    return EInvalidtyType.ADVANCED_CODE_CHECK_INVALID;
                }
                else
                if (!this.ProjectData.MlEcuData.Valid)
                {
                    return EInvalidtyType.ML_ECU_DATA_INVALID;
                }
            }

            // Configurations are checked in list order, and a device ID equal to an earlier
            // configuration's ID replaces that configuration's own result. Example: IDs 1, 2, 1 on
            // otherwise valid configurations return DEVICE_ID_XML_COLLIDING_DEVICEIDS with the
            // third configuration's name.
            if (checkConfigurations)
            {
                List<UInt64> deviceIds = new List<ulong>();
                foreach (IConfiguration config in m_pConfigurations)
                {
                    EInvalidtyType result = config.CheckConfigValidity(false);

                    // DEVICEID-XML
                    if(deviceIds.Contains(config.ConfigData.DeviceId))
                    {
                        
                        result = EInvalidtyType.DEVICE_ID_XML_COLLIDING_DEVICEIDS;
                    }
                    else
                    {
                        deviceIds.Add(config.ConfigData.DeviceId);
                    }

                    if (result != EInvalidtyType.NoError)
                    {
                        invalidConfigName = config.Name;
                        return result;
                    }
                }
            }

            return EInvalidtyType.NoError;
        }

        public void Clear()
        {
            // Empties project data and the data of each configuration, but the configurations
            // themselves stay in the list.
            m_pProjectData.Clear();

            // clear configurations
            foreach (IConfiguration pConfiguration in this.Configurations)
            {
                pConfiguration.ConfigData.Clear();
            }
        }

        /// <summary>
        /// Gets a new configuration from the list's New and can subscribe UpdateConfigurations to
        /// its create and upload events. Every caller here passes true for upload, and Open passes
        /// false for create.
        /// </summary>
        private IConfiguration CreateNewConfiguration(string identifier, bool listenToCreate, bool listenToUpload)
        {
            IConfiguration conf = this.Configurations.New(identifier);
            if (listenToCreate == true)
            {
                conf.AfterCreateConfigEventHandler += UpdateConfigurations;
            }
            if (listenToUpload == true)
            {
                conf.AfterUploadConfigEventHandler += UpdateConfigurations;
            }

            return conf;
        }
        /// <summary>
        /// Copies the other project's rasters into a separate list, then adds them to this project
        /// in one call. Nothing happens if either project lacks project data.
        /// </summary>
        private void UpdateProjectRaster(IProject pProject)
        {
            if (pProject != null
                && pProject.ProjectData != null
                && this.ProjectData != null)
            {

                IList<IProjectRaster> projectRasters = new List<IProjectRaster>();

                foreach (IProjectRaster projectRaster in pProject.ProjectData.ProjectRasters.ProjectRaster)
                {
                    projectRasters.Add(projectRaster);
                }

                this.ProjectData.ProjectRasters.AddProjectRaster(projectRasters);
            }
        }
        #endregion

        #region PRIVATE_METHODS_AND_OPERATORS

        #endregion
    }
}
