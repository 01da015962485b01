using System;
using System.Collections.Generic;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.HAC.Project;
using FunctionLibrary;


namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Configuration is an instance of a model.
    /// </summary>
    /// <remarks>
    /// Concept of preventing from raising OnModifyEvents is realized by count.
    /// Methods: BeginUpdate(), isUpdating() and EndUpdate() are used to
    /// increment or decrement it. If the number is not bigger than 0, the event
    /// is raised.
    /// </remarks>
    public class Configuration
        : IConfiguration
    {
        #region attributes

        /// <summary>
        /// Identifier of configuration
        /// </summary>
        protected string m_strIdentifier;

        /// <summary>
        /// Name of configuration
        /// </summary>
        protected string m_strName;

        /// <summary>
        /// Index of configuration
        /// </summary>
        protected int m_iIndex;

        /// <summary>
        /// Available state of the configuration
        /// </summary>
        protected bool m_bAvailable;

        /// <summary>
        /// internal storage of feature values
        /// </summary>
        protected IConfigData m_pConfigData;

        /// <summary>
        /// Parent project
        /// </summary>
        protected IProject m_pProject;

        /// <summary>
        /// Identifier of model
        /// </summary>
        protected string m_strModelIdentifier;

        /// <summary>
        /// Type of associated device
        /// </summary>
        protected EDeviceType m_deviceType;

        /// <summary>
        /// Device assoicated to this configuration
        /// </summary>
        protected IDevice m_pDevice;

        /// <summary>
        /// modification controller
        /// </summary>
        protected IModificationController m_pModificationController;

        /// <summary>
        /// selection controller
        /// </summary>
        protected ISelectionController m_pSelectionController;

        /// <summary>
        /// notification controller
        /// </summary>
        protected INotificationController m_pNotificationController;

        /// <summary>
        /// Count of update
        /// </summary>
        protected int m_iUpdating;

        /// <summary>
        /// Count of indexing
        /// </summary>
        protected static int m_iIndexing;

        /// <summary>
        /// Flag, if configuration is in initializing mode - means to recognize loaded config or project files
        /// </summary>
        protected bool isInitializing;

        protected IMemoryLayoutCalculator m_calculator;

        /// <summary>
        /// The model corresponding to the ModelIdentifier.
        /// <para>It is only needed as performance improvement</para>
        /// </summary>
        protected IModelData m_modelData;

        /// <summary>
        /// CPU-type of the microcontroller used as default
        /// </summary>
        private string _defaultController;
        #endregion
        #region events

        public event ConfigEventHandler BeforeCreateConfigEventHandler;
        public event ConfigEventHandler OnCreateConfigEventHandler;
        public event ConfigEventHandler AfterCreateConfigEventHandler;

        public event ConfigEventHandler BeforeLoadConfigEventHandler;
        public event ConfigEventHandler OnLoadConfigEventHandler;
        public event ConfigEventHandler AfterLoadConfigEventHandler;

        public event ConfigEventHandler BeforeSaveConfigEventHandler;
        public event ConfigEventHandler OnSaveConfigEventHandler;
        public event ConfigEventHandler AfterSaveConfigEventHandler;

        public event ConfigEventHandler BeforeUploadConfigEventHandler;
        public event ConfigEventHandler OnUploadConfigEventHandler;
        public event ConfigEventHandler AfterUploadConfigEventHandler;

        public event ConfigEventHandler BeforeDownloadConfigEventHandler;
        public event ConfigEventHandler OnDownloadConfigEventHandler;
        public event ConfigEventHandler AfterDownloadConfigEventHandler;

        public event ConfigEventHandler OnDisposeConfigEventHandler;

        public event ConfigEventHandler OnChangeConfigEventHandler;

        public event ConfigEventHandler OnActivatedEventHandler;

        public event ConfigEventHandler AfterMemoryLayoutRecalculatedEventHandler;

        public event ConfigEventHandler AfterModelIdentifierChanged;

        public event ConfigEventHandler OnDeviceReferenceModified;

        #endregion

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="project">parent project</param>
        public Configuration(IProject project)
        {
            try
            {
                ServiceProxy.Logging.AddEntry("Begin to initialize a new instance of a configuration.", LoggingLevel.Physics);

                // define initial values for attributes and properties
                m_pProject = project;
                m_iUpdating = 0;
                m_iIndex = 0;
                m_strIdentifier = "";
                m_strName = "";
                m_pConfigData = new ConfigData(this);
                m_pConfigData.ModificationController.Parent = this;
                m_strModelIdentifier = "";
                m_deviceType = EDeviceType.NOT_INITIALIZED;
                m_pDevice = null;
                m_bAvailable = false;

                // create internal objects
                m_pModificationController = new ModificationController();
                m_pModificationController.Owner = this;
                m_pModificationController.OnModifiedEventHandler += new ModificationEventHandler(OnChangeConfig);
                m_pSelectionController = new SelectionController();
                m_pSelectionController.Owner = this;
                m_pNotificationController = new NotificationController();
                m_pNotificationController.Owner = this;

                ServiceProxy.Logging.AddEntry("Initialized a new instance of a configuration.", LoggingLevel.Physics);
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        #endregion
        #region IIdentifiable members
        /// <summary>
        /// identifier of configuration
        /// </summary>
        /// <value></value>
        public string Identifier
        {
            get
            {
                // if the identifier does not exist create one
                if (string.IsNullOrEmpty(m_strIdentifier))
                {
                    // Identifier and name fall back to each other, so reading either one can fix
                    // the other's stored value. Only this getter marks the configuration as
                    // modified when it invents a value.
                    if (string.IsNullOrEmpty(m_strName))
                    {
                        m_strIdentifier = "XETK";
                    }
                    else
                    {
                        m_strIdentifier = m_strName;
                    }
                    ModificationController.Modified = true;
                }

                // add a index if the identifier is not digit
                if (char.IsDigit(m_strIdentifier, 0))
                {
                    return m_strIdentifier;
                }
                else if (Index > 0)
                {
                    return string.Format("{0}: {1}", Index, m_strIdentifier);
                }
                else
                {
                    return m_strIdentifier;
                }
            }
            set
            {
                if (string.Compare(m_strIdentifier, value) != 0)
                {
                    m_strIdentifier = value;
                }
            }
        }
        /// <summary>
        /// name of configuration
        /// </summary>
        /// <value></value>
        public string Name
        {
            get
            {
                // if the name does not exist create one
                if (string.IsNullOrEmpty(m_strName))
                {
                    if (string.IsNullOrEmpty(m_strIdentifier))
                    {
                        m_strName = "XETK";
                    }
                    else
                    {
                        m_strName = m_strIdentifier;
                    }
                }

                // maybe add a index if the name is not digit
                if (char.IsDigit(m_strName, 0))
                {
                    return m_strName;
                }
                else if ( Index > 0 )
                {
                    return string.Format("{0}: {1}", Index, m_strName);
                }
                else
                {
                    return m_strName;
                }
            }
            set
            {
                if (string.Compare(m_strName, value) != 0)
                {
                    m_strName = value;
                }
            }
        }
        /// <summary>
        /// index of configuration
        /// </summary>
        /// <value></value>
        public int Index
        {
            get
            {
                // if the index does not exist create one
                if (m_iIndex <= 0 && m_iIndexing <= 0 )
                {
                    m_iIndexing++;
                    try
                    {
                        if (WorkspaceProxy.Workspace != null)
                        {
                            bool bExist;
                            int iIndex = 1;
                            // search for a index until the combination of name and index does not exist
                            while (true)
                            {
                                bExist = false;
                                foreach (IProject pProject in WorkspaceProxy.Workspace.Projects)
                                {
                                    foreach (IConfiguration pConfig in pProject.Configurations)
                                    {
                                        if (pConfig != this && iIndex == pConfig.Index)
                                        {
                                            bExist = true;
                                            break;
                                        }
                                    }
                                    if (bExist)
                                    {
                                        break;
                                    }
                                }
                                if (!bExist)
                                {
                                    m_iIndex = iIndex;
                                    break;
                                }
                                iIndex++;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        ServiceProxy.Logging.AddEntry(ex);
                    }
                    // Runs after the catch, so the counter is restored even when the search
                    // throws.
                    m_iIndexing--;
                }
                // Stays 0 when no workspace exists; the next read then tries again.
                return m_iIndex;
            }
            set
            {
                m_iIndex = value;
            }
        }
        /// <summary>
        /// available state of the configuration
        /// </summary>
        /// <value></value>
        public bool Available
        {
            get
            {
                return m_bAvailable;
            }
        }
        #endregion
        #region IConfiguration members
        /// <summary>
        /// internal storage of feature values
        /// </summary>
        /// <value></value>
        public IConfigData ConfigData
        {
            get
            {
                return this.m_pConfigData;
            }
        }
        /// <summary>
        /// project assosiated with the configuration
        /// </summary>
        /// <value></value>
        public IProject Project
        {
            get
            {
                return m_pProject;
            }
            set
            {
                if (m_pProject != value)
                {
                    m_pProject = value;

                    if (m_pProject != null)
                    {
                        m_pConfigData.ProjectData = m_pProject.ProjectData;
                    }
                    else
                    {
                        m_pConfigData.ProjectData = null;
                    }
                    m_pModificationController.Modified = true;
                }
            }
        }
        /// <summary>
        /// model identifier of configuration
        /// </summary>
        /// <value></value>
        public string ModelIdentifier
        {
            get
            {
                return m_strModelIdentifier;
            }
            set
            {
                // The first block fires AfterModelIdentifierChanged only when the value really
                // changes.
                if (string.Compare(m_strModelIdentifier, value) != 0)
                {
                    m_strModelIdentifier = value;

                    // ModelData is read here through the cached m_modelData. That cache is not
                    // cleared when the identifier changes, so a model resolved earlier stays in
                    // use unless ModelData is set directly.
                    m_pConfigData.ModelData = this.ModelData;
                    UpdateDeviceType();
                    m_pModificationController.Modified = true;

                    if ( AfterModelIdentifierChanged != null )
                    {
                        AfterModelIdentifierChanged(this, new EventArgs());
                    }
                }
                // Every non-null assignment also raises AfterModelIdentifierChanged, even when the
                // value is unchanged. A real change therefore raises the event twice.
                if (value != null) //Prevent NET-4391
                    if (( AfterModelIdentifierChanged != null ))
                    {
                      AfterModelIdentifierChanged(this, new EventArgs());
                    }
            }
        }

        private void UpdateDeviceType()
        {
            // The type is reset first, so a missing model or XETK section leaves it
            // NOT_INITIALIZED rather than keeping the previous type.
            m_deviceType = EDeviceType.NOT_INITIALIZED;
            if (string.IsNullOrEmpty(m_strModelIdentifier) || ModelData == null || ModelData.XETK == null)
            {
                return;                
            }
            // The type name must match an enum member name exactly (XETK, XETKM, FETKM, METK by their
            // own names); any other non-empty name maps to Unknown.
            string name = ModelData.XETK.DeviceTypeName;

            if (name == EDeviceType.ETK.ToString())
            {
                m_deviceType = EDeviceType.ETK;
            }
            else if (name == EDeviceType.FETK.ToString())
            {
                m_deviceType = EDeviceType.FETK;
            }
            else if (name == EDeviceType.CCP.ToString())
            {
                m_deviceType = EDeviceType.CCP;
            }
            else if (name == EDeviceType.OCEAN.ToString())
            {
                m_deviceType = EDeviceType.OCEAN;
            }
            else if(name == EDeviceType.CCPplus.ToString())
            {
                m_deviceType = EDeviceType.CCPplus;
            }
            else if (!Enum.TryParse(name, out m_deviceType))
            {
               m_deviceType = EDeviceType.Unknown;
            }
        }

        /// <summary>
        /// device type of configuration
        /// </summary>
        /// <value></value>
        public EDeviceType DeviceType
        {
            get
            {
                return m_deviceType;
            }
        }
        /// <summary>
        /// device assoicated to this configuration
        /// </summary>
        /// <value></value>
        public IDevice Device
        {
            get
            {
                return m_pDevice;
            }
            set
            {
                // Only one device at a time refers to this configuration. The handler on the old
                // device is removed first, so that device's later reassignment no longer clears
                // this reference.
                if (m_pDevice != value )
                {
                    if (m_pDevice != null)
                    {
                        m_pDevice.OnAssociatedConfigurationSet -= this.OnAssociatedConfigurationSet;
                    }
                    m_pDevice = value;
                    if (m_pDevice != null)
                    {
                        // The association is set before subscribing. Any
                        // OnAssociatedConfigurationSet raised by this assignment therefore does
                        // not reach this configuration's own handler.
                        m_pDevice.AssociatedConfiguration = this;
                        m_pDevice.OnAssociatedConfigurationSet += this.OnAssociatedConfigurationSet;
                    }
                    if (OnDeviceReferenceModified != null)
                    {
                        OnDeviceReferenceModified(this, new EventArgs());
                    }                    
                }
            }
        }

        /// <summary>
        /// Raised by the device when it is given another configuration. Dropping the reference here
        /// keeps the two sides consistent: a device is linked to at most one configuration.
        /// </summary>
        private void OnAssociatedConfigurationSet( IConfiguration sender, EventArgs e )
        {
            if (sender != this)
            {
                m_pDevice.OnAssociatedConfigurationSet -= this.OnAssociatedConfigurationSet;
                m_pDevice = null;

                if (OnDeviceReferenceModified != null)
                {
                    OnDeviceReferenceModified(this, new EventArgs());
                }
            }
        }


        /// <summary>
        /// model assosiated with the configuration
        /// </summary>
        /// <value></value>
        public IModelData ModelData
        {
            get
            {
                // A null result is cached in m_modelData, and a lookup runs on every read until a
                // model is found. A found model is kept even if ModelIdentifier changes later.
                if (m_modelData == null)
                {
                    IModelData currentModelData = null;
                    try
                    {
                        // This early return leaves m_modelData null, so the lookup runs again
                        // after an identifier is assigned.
                        if (string.IsNullOrEmpty(this.ModelIdentifier))
                        {
                            return null;
                        }

                        if (WorkspaceProxy.Workspace != null && WorkspaceProxy.Workspace.Models != null)
                        {
                            IModel pModel = WorkspaceProxy.Workspace.Models.Find(this.ModelIdentifier);
                            if (pModel == null)
                            {
                                ServiceProxy.Logging.AddResourceEntry("Text.Configuration.ModelNotFound", LoggingLevel.Default, new object[] { this.ModelIdentifier, this.Identifier });
                            }
                            else
                            {
                                currentModelData = pModel.ModelData;
                                if (currentModelData == null)
                                {
                                    ServiceProxy.Logging.AddResourceEntry("Text.Configuration.ModelContainsNoModelData", LoggingLevel.Default, new object[] { this.ModelIdentifier, this.Identifier });
                                }
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        ServiceProxy.Logging.AddEntry(ex);
                    }
                    m_modelData = currentModelData;
                }

                return m_modelData;
            }
            set
            {
                m_modelData = value;
            }
        }

        /// <summary>
        /// Returns the memory calculation
        /// </summary>
        public IMemoryLayoutCalculator MemoryLayoutCalculator
        {
            get { return m_calculator; }
        }

        /// <summary>
        /// IsDistab17MemoryDistributedInDevice
        /// </summary>
        public bool IsDistab17MemoryDistributedInDevice
        {
          get
          {
            // A project that forces fixed DISTAB usage overrides whatever the model supports.
            if (m_pProject != null && m_pProject.ProjectData.DistabConfiguration != null)
              if (m_pProject.ProjectData.DistabConfiguration.ForceFixedUsage == true)
                return false;
            // This reads the m_modelData field directly rather than the ModelData property. It
            // returns false until ModelData has been resolved at least once.
            return (m_modelData != null && m_modelData.VisualParameters.Distab.Distab17Support && m_modelData.VisualParameters.Distab.DISTAB17 != null && m_modelData.VisualParameters.Distab.DISTAB17.MemoryDistributionInDevice);
          }
        }

        /// <summary>
        /// gets a specific feature based on it's feature key
        /// </summary>
        /// <param name="strKey">feature key</param>
        /// <returns>feature class instance or null</returns>
        private IConfigFeature GetFeature(string strKey)
        {
            IConfigFeature feature = null;
            if (m_pConfigData != null && m_pConfigData.ConfigFeatures != null)
            {
                feature = m_pConfigData.ConfigFeatures.GetConfigFeature(strKey);
            }
            return feature;
        }

        /// <summary>
        /// checks the value of a config feature, if it's a hexstring. Throws an exception if check fails.
        /// </summary>
        private static void CheckNumericValue(DORSAVEL.XCT.BLC.Model.IConfigFeature modelFeature, ref string value)
        {
            // Features without numeric info are not checked and are passed through unchanged.
            if (modelFeature == null || modelFeature.NumericInfo ==null)
            {
                return;
            }

            //First, check if the value is a number at all.
            long numberValue;
            // Parsing happens before the hex rewrite, so the bounds below are checked against the
            // parsed number and not the reformatted text.
            if(!Converters.TryGetValue(value, out numberValue))
            {
                string msg = ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.InvalidNumericValue");
                throw new ArgumentException(msg);
            }
            //If it's Hex, we want a 0x... representation.
            if (modelFeature.NumericInfo.IsHexFormat)
            {
                // The caller's string is replaced, so a hex feature is stored in its 0x form.
                // Because this happens before the bounds checks, an out-of-range value still
                // throws and nothing is stored.
                value = Converters.ValueToHexString(value);
            }

            //Then make sure that the value of the number is in the defined bounds.
            if (numberValue < modelFeature.NumericInfo.MinValue)
            {
                string msg1 = string.Format(ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.LessThanMinValue"), modelFeature.NumericInfo.MinValue);
                throw new ArgumentException(msg1);
            }
            if (numberValue > modelFeature.NumericInfo.MaxValue)
            {
                string msg2 = string.Format(ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.GreaterThanMaxValue"), modelFeature.NumericInfo.MaxValue);
                throw new ArgumentException(msg2);
            }
        }

        /// <summary>
        /// sets the value of a config feature
        /// </summary>
        /// <param name="strFeatureKey">key of the feature</param>
        /// <param name="strValue">value of the feature</param>
        /// <returns>true if the value could be set to the feature otherwise false</returns>
        public bool SetFeatureValue(string strFeatureKey, string strValue)
        {
            // This requires a resolved model; a null ModelData throws here. The numeric check may
            // throw ArgumentException before any value is changed.
            IModelData modelData = this.ModelData;

            // Check whether the new value can be accepted
            DORSAVEL.XCT.BLC.Model.IConfigFeature modelFeature = modelData.ConfigFeatureHandling.GetConfigFeature(strFeatureKey);

            CheckNumericValue(modelFeature, ref strValue);

            // The old value is read after normalisation, so entering "10" for a hex feature
            // already stored as its 0x form is still compared against the normalised text.
            string strOldValue = this.GetFeatureValue(strFeatureKey);
            bool bChanged = false;

            // Check if change was successful
            IConfigFeature feature = this.GetFeature(strFeatureKey);
            if (feature != null)
            {
                // set feature to new value
                feature.Value = strValue;
                // The project is flagged and triggers are notified only for a real change; writing
                // the same value again has no side effects.
                if (strValue != strOldValue)
                {
                    // setting modified-flag is needed to notify the TreeView to update it's data
                    m_pProject.SetModified(true);

                    // update triggers
                    ConfigData.Triggers.NotifyTriggersUpdated();

                    bChanged = true;
                }
            }

            return bChanged;
        }

        /// <summary>
        /// checks the validity of the feature with passed key
        /// </summary>
        /// <param name="strKey">feature key</param>
        /// <returns>true if the feature can be used, otherwise false</returns>
        public bool IsValid(string strKey)
        {
            bool bValid = false;
            IConfigFeature feature = this.GetFeature(strKey);
            if (feature != null)
            {
                bValid = (feature.Valid);
            }
            return bValid;
        }
        public IList<DORSAVEL.XCT.BLC.Model.IConfigFeature> GetA2LInvalidConfigFeatures()
        {
            List<DORSAVEL.XCT.BLC.Model.IConfigFeature> invalidConfigFeatures = new List<DORSAVEL.XCT.BLC.Model.IConfigFeature>();
            // Hidden features and keys unknown to the model are skipped. The result holds model
            // features, not project features.
            foreach (IConfigFeature configFeature in this.m_pConfigData.ConfigFeatures.ConfigFeature)
            {
                DORSAVEL.XCT.BLC.Model.IConfigFeature modelFeature = this.ModelData.ConfigFeatureHandling.GetConfigFeature(configFeature.Key);
                if (modelFeature != null && !modelFeature.IsHidden && !modelFeature.IsValidA2LState(configFeature.Value))
                {
                    invalidConfigFeatures.Add(modelFeature);
                }
            }
            return invalidConfigFeatures;
        }


        /// <summary>
        /// get the value of the feature with passed key
        /// </summary>
        /// <param name="strKey">feature key</param>
        /// <returns>value of the feature</returns>
        public string GetFeatureValue(string strKey)
        {
            string strValue = "";
            IConfigFeature feature = this.GetFeature(strKey);
            if (feature != null)
            {
                strValue = feature.Value;
            }
            return strValue;
        }

        /// <summary>
        /// gets the display value of a config feature.
        /// </summary>
        /// <param name="strFeatureKey">key of the feature</param>
        /// <returns>display value of the passed feature</returns>
        public string GetFeatureDisplayValue(string strFeatureKey)
        {
            string strDisplayValue = "";
            string strValue = this.GetFeatureValue(strFeatureKey);
            IModelData modelData = this.ModelData;
            // An empty stored value, or no model, gives an empty display string.
            if (strValue != "" && modelData != null)
            {
                DORSAVEL.XCT.BLC.Model.IConfigFeature modelFeature = modelData.ConfigFeatureHandling.GetConfigFeature(strFeatureKey);
                if (modelFeature != null)
                {
                    strDisplayValue = modelFeature.GetDisplayValue(strValue);
                }
            }
            return strDisplayValue;
        }

        /// <summary>
        /// Gets the feature default value
        /// </summary>
        public string GetFeatureDefaultValue(string strFeatureKey)
        {
            // Without a resolvable MCU every key yields an empty default, including keys that do
            // not depend on the MCU.
            IMcu mcu = this.GetDefaultMcu();
            if (mcu == null)
            {
                return String.Empty;
            }

            IModelData modelData = this.ModelData;

            string defValue = String.Empty;

            //hard wired feature values have to be set with regard to the model version / hardware type / following hard wired features
            //so far, there's no such feature available in the model description
            switch (strFeatureKey)
            {
                // These keys are derived from the model's XETK data instead of the MCU defaults.
                // This needs modelData and its XETK section to be non-null.
                case "CpuType":
                    {
                        // A controller chosen at Create or Populate wins over the type of the MCU
                        // that was picked.
                        if (String.IsNullOrEmpty(_defaultController))
                        {
                            defValue = mcu.Type.Name;
                        }
                        else
                        {
                            defValue = _defaultController;
                        }
                    }
                    break;
                case "BaseId":
                    {
                        defValue = modelData.XETK.BaseId.ToString();
                    }
                    break;
                case "Extension":
                    {
                        defValue = modelData.XETK.ExtensionId.ToString();
                    }
                    break;
                // Splits the decimal BaseId into all digits but the last, and the last digit. For
                // example, BaseId 1234 gives EtkId "123" and EtkSubId "4". A single-digit BaseId 7
                // gives EtkId "" and EtkSubId "7".
                case "EtkId":
                    {
                        string baseId = modelData.XETK.BaseId.ToString();
                        defValue = baseId.Substring(0, baseId.Length - 1);
                    }
                    break;
                case "EtkSubId":
                    {
                        string baseId = modelData.XETK.BaseId.ToString();
                        defValue = baseId.Substring(baseId.Length - 1, 1);
                    }
                    break;
                case "HardwAdvId":
                    {
                        defValue = modelData.XETK.ExtensionId.ToString();
                    }
                    break;
                default:
                    {
                        // Falls back to the MCU default for the current device type; a null result
                        // is returned as an empty string.
                        if (!String.IsNullOrEmpty(mcu.DefaultConfigFeature(strFeatureKey, m_deviceType.ToString())))
                        {
                            defValue = mcu.DefaultConfigFeature(strFeatureKey, m_deviceType.ToString());
                        }
                    }
                    break;
            }

            return defValue;
        }

        private IMcu GetDefaultMcu()
        {
            IModelData modelData = this.ModelData;

            if (modelData == null || modelData.MemoryHandling == null || modelData.MemoryHandling.Mcus == null)
            {
                return null;
            }

            IMcu mcu = null;
            // With a single MCU the preferred controller is ignored. With several MCUs, a
            // controller that matches none of them falls back to the first one.
            if (modelData.MemoryHandling.Mcus.Length == 1)
            {
                mcu = modelData.MemoryHandling.Mcus[0];
            }
            else
            {
                foreach (IMcu item in modelData.MemoryHandling.Mcus)
                {
                    if (item.Type.Name == _defaultController)
                    {
                        mcu = item;
                        break;
                    }
                }
                // An empty Mcus array would throw at this index.
                if (mcu == null)
                {
                    //return first Mcu if CPU type is not specified
                    mcu = modelData.MemoryHandling.Mcus[0];
                }
            }

            //if cpu type not available in model package currently uses the first Mcu
            return mcu;
        }

        /// <summary>
        /// set all config features to their default values
        /// </summary>
        public void SetFeaturesToDefault()
        {

            IModelData modelData = this.ModelData;

            if (modelData == null)
                return;

            if (ConfigData == null || ConfigData.ConfigFeatures == null)
                return;


            IMcu mcu = this.GetDefaultMcu();
            if (mcu == null)
            {
                return;
            } 

            IConfigFeatures features = this.ConfigData.ConfigFeatures;
            // Only features known to both the model and the configuration are reset. Every reset
            // feature is also marked valid, whether or not its value changes.
            foreach (DORSAVEL.XCT.BLC.Model.IConfigFeature modelFeature in modelData.ConfigFeatureHandling.ConfigFeatures)
            {
                IConfigFeature feature = features.GetConfigFeature(modelFeature.Key);
                if (feature != null)
                {
                    feature.Valid = true;
                    feature.ValidValue = string.Empty;

                    string defValue = this.GetFeatureDefaultValue(modelFeature.Key);
                    if (feature.Value != defValue)
                    {
                        feature.Value = defValue;

                        // Make sure that the project gets saved
                        this.m_pModificationController.Modified = true;
                    }
                }
            }
        }
        /// <summary>
        /// checks whether the config features are valid or not
        /// </summary>
        /// <value></value>
        public bool FeaturesValid
        {
            get
            {
                bool featuresValid = false;
                if (m_pConfigData != null && m_pConfigData.ConfigFeatures != null)
                {
                    featuresValid = m_pConfigData.ConfigFeatures.Valid;
                }
                return featuresValid;
            }
        }

        public void CreateMemorySegment()
        {
            m_pProject.CreateNewMemorySegment();
        }

        public void RemoveMemorySegment(DORSAVEL.XCT.BLC.Project.IConfigMemorySegment configSegment)
        {
            // The segment is removed from the project, so every configuration linked to that
            // project segment is affected.
            m_pProject.RemoveMemorySegment(configSegment.ProjectMemorySegment);
            m_pModificationController.Modified = true;

            this.m_pProject.OnMemoryLayoutChanged(this, configSegment, MemoryProperty.Modification);
        }

        public void RemoveMemorySegments(IConfigMemorySegment[] configSegments)
        {
            // Plausibility checks are held back while the segments are removed one by one. They
            // then run once for every configuration of the project, and the list-modified event is
            // raised once at the end.
            using (new PlausibilityCheckSuppressor())
            {
                ModificationController.BeginModification();
                foreach (IConfigMemorySegment segment in configSegments)
                {
                    RemoveMemorySegment(segment);
                }
                ModificationController.EndModification();
            }

            foreach (IConfiguration config in m_pProject.Configurations)
            {
                config.ConfigData.ConfigMemorySegments.PlausibilityCheck();
            }
            m_pProject.ProjectData.ProjectMemorySegments.RaiseMemorySegmentListModifiedEvent();
        }

        /// <summary>
        /// modification controller
        /// </summary>
        /// <value></value>
        public IModificationController ModificationController
        {
            get
            {
                return m_pModificationController;
            }
        }
        /// <summary>
        /// selection controller
        /// </summary>
        /// <value></value>
        public ISelectionController SelectionController
        {
            get
            {
                return m_pSelectionController;
            }
        }
        /// <summary>
        /// notification controller
        /// </summary>
        /// <value></value>
        public INotificationController NotificationController
        {
            get
            {
                return m_pNotificationController;
            }
        }
        #endregion
        #region public methods: object overloads
        /// <summary>
        /// convert into a readable string representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.Name;
        }
        #endregion
        #region public methods: create, populate, extract, activate

        /// <summary>
        /// Create a configuration based a model.
        /// </summary>
        /// <param name="pModel"></param>
        /// <param name="populate"></param>
        /// <param name="overwriteProjectData"></param>
        /// <param name="defaultController">CPU-type of microcontroller</param>
        public void Create(IModel pModel, bool populate, bool overwriteProjectData, string defaultController = null)
        {
            try
            {
                if (pModel != null)
                {
                    // The whole creation is framed in one modification bracket. If an exception is
                    // caught below, EndModification is not called and the bracket stays open.
                    this.ModificationController.BeginModification();

                    // e.g. notify any dependents about begin of work
                    this.BeforeCreateConfig();

                    ServiceProxy.Logging.AddEntry(string.Format("Begin to create a new configuration of \"{0}\"", string.IsNullOrEmpty(pModel.Name) ? "..." : pModel.Name), LoggingLevel.Physics);

                    // set values from model to config
                    this.ModelIdentifier = pModel.Identifier;
                    if (m_pConfigData != null && m_pConfigData.ConfigFeatures != null)
                    {
                        m_pConfigData.ConfigFeatures.ModelData = pModel.ModelData;
                    }

                    // A caller-supplied controller name is translated to the model's data value
                    // for the MCU feature. A null controller stays null, so GetDefaultMcu uses its
                    // fallback.
                    if (defaultController != null)
                        defaultController = pModel.ModelData.ConfigFeatureHandling.GetMcuFeature().GetDataValue(defaultController);
                    _defaultController = defaultController;

                    ServiceProxy.Logging.AddResourceEntry("Text.Configuration.CreatedNew", LoggingLevel.Message, new object[] { (string.IsNullOrEmpty(pModel.Name) ? "..." : pModel.Name) });

                    if (populate)
                    {
                        // overwrite the project settings only when necessary
                        if (overwriteProjectData)
                        {
                            m_pProject.ProjectData.PageSwitchMethod.SetDefaultValues(pModel.ModelData.VisualParameters.PageSwitchMethod);
                        }

                        if (m_pConfigData != null)
                        {
                            m_pConfigData.DisplayName = pModel.Name;
                            // The features must exist before they can be defaulted, and the
                            // defaults must be set before triggers are populated from the model.
                            m_pConfigData.ConfigFeatures.CreateModelConfigFeatures();
                            SetFeaturesToDefault();
                            m_pConfigData.Triggers.Populate(pModel.ModelData);
                        }

                        // The calculator is built after the features are defaulted, so it sees the
                        // final values. After that, AfterLoadConfig and the user-mode check run as
                        // for a configuration loaded from data.
                        InitializeOverlayRegionCalculationMethod();
                        AfterLoadConfig();
                        UpdateWorkspaceUserMode();
                    }

                    // update state and inform dependents
                    m_bAvailable = true;
                    this.ModificationController.Modified = true;
                    this.OnCreateConfig();

                    // e.g. notify any dependents about end of work
                    this.AfterCreateConfig();

                    this.ModificationController.EndModification();
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// Notifies that the configuration was activated.
        /// </summary>
        public void Activate()
        {
            if (OnActivatedEventHandler != null)
            {
                OnActivatedEventHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Extracts the data tz the OHI data model
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <param name="deviceId"></param>
        /// <param name="useHardwareFeatures"></param>
        public void ExtractData(ETK_XETK_DATA data, int index, int deviceId, bool useHardwareFeatures)
        {
            m_pConfigData.ExtractData(data, this.m_deviceType, index, deviceId, useHardwareFeatures);
        }

        /// <summary>
        /// Populates the OHI data in the configuration
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <param name="useHardwareFeatures"></param>
        public void Populate(ETK_XETK_DATA data, int index, bool useHardwareFeatures, bool overwriteProjectData)
        {
            // reset model identifier. It will be filled on Populate
            m_strModelIdentifier = "";
            // DeviceType is read here before the new identifier takes effect, so the provider
            // receives the type of the previous model, or NOT_INITIALIZED for a new configuration.
            this.ModelIdentifier = ConfigFeaturesInfoProvider.GetModelIdentifier(data, this.DeviceType, index);

            // Data that names no known model leaves the configuration unpopulated, and no
            // post-processing runs.
            if (string.IsNullOrEmpty(ModelIdentifier))
            {
                return;
            }
            
            IModelData modelData = this.ModelData;
            if (m_pConfigData.ConfigFeatures != null)
            {
                m_pConfigData.ConfigFeatures.ModelData = modelData;
            }

            var controllerName = ConfigFeaturesInfoProvider.GetControllerName(data, this.DeviceType, index);

            //Check if the controller name is part of the model. If so, set it as an additional criterion for selecting the residing memory segment.
            var mcuModel = ModelData.ConfigFeatureHandling.GetMcuFeature().GetState(controllerName);
            // A controller unknown to the model clears the preference, so the MCU fallback
            // applies.
            _defaultController = mcuModel?.Value;

            m_pConfigData.Populate(data, this.DeviceType, index, useHardwareFeatures, overwriteProjectData);

            PostProcessDataLoading();
        }

        private void PostProcessDataLoading()
        {
            AfterLoadConfig();

            InitializeOverlayRegionCalculationMethod();

            UpdateWorkspaceUserMode();

            // perform a plausibility check so that the device image and the
            // occupation score are right even if there are now memory segments stored
            // that are invalid
            m_pConfigData.ConfigMemorySegments.PlausibilityCheck();
        }

        public void ApplyXcpA2lData(IProjectData projectData, ETK_XETK_DATA data)
        {
            m_pConfigData.ApplyXcpA2lData(projectData, data);
            PostProcessDataLoading();
        }

        private void UpdateWorkspaceUserMode()
        {
            // Nothing changes once the workspace is already in extended mode, and nothing changes
            // while devices are being updated.
            if (WorkspaceProxy.Workspace.Mode == UserMode.Extended || WorkspaceProxy.Workspace.IsUpdatingDevices)
            {
                return;
            }

            IModelData modelData = this.ModelData;
            IMcu mcu = this.GetDefaultMcu();

            if (modelData != null && mcu != null)
            {
                foreach (DORSAVEL.XCT.BLC.Model.IConfigFeature modelFeature in modelData.ConfigFeatureHandling.ConfigFeatures)
                {
                    if (modelFeature.IsExtended && !modelFeature.IsHidden)
                    {
                        DORSAVEL.XCT.BLC.Project.IConfigFeature projectFeature = this.m_pConfigData.ConfigFeatures.GetConfigFeature(modelFeature.Key);

                        if (projectFeature != null)
                        {
                            string defValue = mcu.DefaultConfigFeature(modelFeature.Key, this.m_deviceType.ToString());
                            if (!string.IsNullOrEmpty(defValue))
                            {
                                // The first visible extended feature that differs from its
                                // non-empty MCU default switches the whole workspace to extended
                                // mode and stops the scan.
                                if (projectFeature.Value != defValue)
                                {
                                    WorkspaceProxy.Workspace.Mode = UserMode.Extended;
                                    ServiceProxy.Logging.AddResourceEntry("Text.Configuration.ExtendedUsed", LoggingLevel.Messages, new object[] { this.Name, ServiceProxy.ResourceService.LoadString(modelFeature.Name) });
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
        #region public methods: upload, download

        /// <summary>
        /// Uploads the configuration from the physically connected device.
        /// </summary>
        /// <param name="pDevice"></param>
        public void Upload(IDevice pDevice)
        {
            try
            {
                // isInitializing keeps OnChangeConfig from removing non-configurable project data
                // during the upload. It is reset in finally even when the upload throws.
                this.isInitializing = true;
                this.ModificationController.BeginModification();

                // e.g. notify any dependents about begin of work
                this.BeforeUploadConfig();

                // Assigning the device first makes m_pDevice valid for the log line. A null device
                // throws there.
                this.Device = pDevice;

                ServiceProxy.Logging.AddEntry(string.Format("Begin to read configuration from \"{0}\"", this.m_pDevice.Identifier), LoggingLevel.Physics);

                using(new UploadUseCase())
                {
                    // delegate the rest to the device handling part
                    IHardwareAccess hardwareAccess = this.Project.Workspace.HardwareAccess;
                    hardwareAccess.Upload(this, pDevice);

                    // The device's hardware configuration is a detached copy taken right after
                    // reading. Flash data is then copied onto that copy, not onto this
                    // configuration.
                    pDevice.HardwareConfiguration = GetDeepCopy();

                    if (this.ConfigData != null && this.ConfigData.FlashConfiguration != null)
                    {
                        this.ConfigData.FlashConfiguration.CopyToHardwareConfiguration(pDevice.HardwareConfiguration);
                    }
                }

                // update state and inform dependents
                m_bAvailable = true;
                ModificationController.Modified = true;
                this.OnUploadConfig();
                ServiceProxy.Logging.AddResourceEntry("Text.Configuration.Loaded", LoggingLevel.Message, new object[] { this.Identifier, this.m_pDevice.Identifier });

                // e.g. notify any dependents about end of work
                this.AfterUploadConfig();

                // EndModification is skipped when an exception is rethrown, leaving the
                // modification bracket open.
                this.ModificationController.EndModification();
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                this.isInitializing = false; 
            }
        }

        /// <summary>
        /// Downloads the configuration to a hardware device.
        /// </summary>
        /// <param name="pDevice"></param>
        public void Download(IDevice pDevice, bool downloadPhysicalConfiguration)
        {
            try
            {
                using (new DownloadUseCase())
                {
                    this.ModificationController.BeginModification();

                    // e.g. notify any dependents about begin of work
                    this.BeforeDownloadConfig();

                    ServiceProxy.Logging.AddEntry(string.Format("Begin to write the configuration \"{0}\" to \"{1}\"", this.Identifier, pDevice.Identifier), LoggingLevel.Physics);

                    HardwareService hardwareService = HardwareService.Instance;
                    // On failure the device is not assigned, no completion events fire, and the
                    // modification bracket stays open. The error is reported through the error
                    // buffer instead of being thrown.
                    if (hardwareService.Download(this, pDevice, downloadPhysicalConfiguration))
                    {
                        ServiceProxy.Logging.AddResourceEntry("Text.Hardware.DownloadSucceeded", LoggingLevel.Message, new object[] { this.Name, pDevice.Name, pDevice.SerialNumber });
                        // Assigning the device before the flash copy is required, because the copy
                        // reads this.Device.HardwareConfiguration.
                        this.Device = pDevice;

                        // e.g. notify any dependents about end of work
                        this.OnDownloadConfig();

                        this.AfterDownloadConfig();

                        this.ModificationController.EndModification();

                        // Copy XCT-HAC FW module specific data over to BLC
                        if (this.ConfigData != null && this.ConfigData.FlashConfiguration != null)
                        {
                            this.ConfigData.FlashConfiguration.CopyToHardwareConfiguration(this.Device.HardwareConfiguration);
                        }
                    }
                    else
                    {
                        string str = string.Format(ServiceProxy.ResourceService.LoadString("Text.Hardware.DownloadFailed"), this.Name, pDevice.Name, pDevice.SerialNumber);
                        ServiceProxy.ErrorBuffer.Add(str, ErrorLevel.Recoverable);
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        #endregion

        #region create XCT Info data

        public void CreateXctInfoOnlineData(ETK_XETK_DATA ohiData, IDevice device,
                                                   bool downloadPhysicalConfiguration)
        {
            var hardwareService = HardwareService.Instance;
            hardwareService.CreateXctInfoOnlineData(ohiData, IsDistab17MemoryDistributedInDevice, device,
                                                    downloadPhysicalConfiguration);
        }

        public void CreateXcpDeviceConfiguration(string outpath)
        {
            try
            {
                ServiceProxy.Logging.AddEntry(string.Format("Begin to create the XCP device configuration to \"{0}\"", outpath), LoggingLevel.Physics);
                HardwareService hardwareService = HardwareService.Instance;
                if (hardwareService.CreateXcpDeviceConfiguration(this, ModelData, outpath))
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.Hardware.XcpDeviceConfigExportSucceeded", LoggingLevel.Message, new object[] { this.Name, outpath });
                    
                }
                else
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.Hardware.XcpDeviceConfigExportFailed", LoggingLevel.Default, new object[] { this.Name, outpath });

                    // A failed export is both logged and thrown, so callers have to handle the
                    // exception.
                    throw new ApplicationException(ServiceProxy.ResourceService.LoadString("Text.Hardware.XcpDeviceConfigExportInvalid"));
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        #endregion

        #region public method: dispose

        /// <summary>
        /// Disposes the content of the configuration.
        /// </summary>
        public void Dispose()
        {
            try
            {
                ServiceProxy.Logging.AddEntry(string.Format("Disposing the configuration \"{0}\"", this.Identifier), LoggingLevel.Physics);
                this.OnDisposeConfig();
                m_bAvailable = false;
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        #endregion

        #region public method: update

        /// <summary>
        /// first call of an update sequence, total update sequence must be framed
        /// with BeginUpdate()/EndUpdate()
        /// </summary>
        public void BeginUpdate()
        {
            this.ModificationController.BeginModification();
            this.SelectionController.BeginSelection();
            m_iUpdating++;
        }
        /// <summary>
        /// last call of an update sequence
        /// </summary>
        public void EndUpdate()
        {
            // This undoes BeginUpdate in reverse order. Calls must be paired, because the counter
            // is not protected against going below zero.
            m_iUpdating--;
            this.SelectionController.EndSelection();
            this.ModificationController.EndModification();
        }
        /// <summary>
        /// checks whether an update sequence is running
        /// </summary>
        /// <returns>returns true if an update sequence is running otherwise false</returns>
        public bool IsUpdating()
        {
            return m_iUpdating > 0;
        }
        #endregion

        #region handle events

        /// <summary>
        /// method to be called before creating a new configuration
        /// </summary>
        protected virtual void BeforeCreateConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.BeforeCreateConfig));
                if (BeforeCreateConfigEventHandler != null)
                {
                    BeforeCreateConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called while creating a new configuration
        /// </summary>
        protected virtual void OnCreateConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.OnCreateConfig));
                if (OnCreateConfigEventHandler != null)
                {
                    OnCreateConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called after creating a new configuration
        /// </summary>
        protected virtual void AfterCreateConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.AfterCreateConfig));
                if (AfterCreateConfigEventHandler != null)
                {
                    AfterCreateConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called before loading configuration settings
        /// </summary>
        protected virtual void BeforeLoadConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.BeforeLoadConfig));
                if (BeforeLoadConfigEventHandler != null)
                {
                    BeforeLoadConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called while loading configuration settings
        /// </summary>
        protected virtual void OnLoadConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.OnLoadConfig));
                if (OnLoadConfigEventHandler != null)
                {
                    OnLoadConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called after loading configuration settings
        /// </summary>
        protected virtual void AfterLoadConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.AfterLoadConfig));
                if (AfterLoadConfigEventHandler != null)
                {
                    AfterLoadConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called before saving the configuration to file
        /// </summary>
        protected virtual void BeforeSaveConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.BeforeSaveConfig));
                if (BeforeSaveConfigEventHandler != null)
                {
                    BeforeSaveConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called while saving the configuration to file
        /// </summary>
        protected virtual void OnSaveConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.OnSaveConfig));
                if (OnSaveConfigEventHandler != null)
                {
                    OnSaveConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called after saving the configuration to file
        /// </summary>
        protected virtual void AfterSaveConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.AfterSaveConfig));
                if (AfterSaveConfigEventHandler != null)
                {
                    AfterSaveConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called before writing configuration data to device
        /// </summary>
        protected virtual void BeforeDownloadConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.BeforeDownloadConfig));
                if (BeforeDownloadConfigEventHandler != null)
                {
                    BeforeDownloadConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called while writing configuration data to device
        /// </summary>
        protected virtual void OnDownloadConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.OnDownloadConfig));
                if (OnDownloadConfigEventHandler != null)
                {
                    OnDownloadConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called after writing configuration data to device
        /// </summary>
        protected virtual void AfterDownloadConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.AfterDownloadConfig));
                if (AfterDownloadConfigEventHandler != null)
                {
                    AfterDownloadConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called before reading configuration data from device
        /// </summary>
        protected virtual void BeforeUploadConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.BeforeUploadConfig));
                if (BeforeUploadConfigEventHandler != null)
                {
                    BeforeUploadConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called while reading configuration data from device
        /// </summary>
        protected virtual void OnUploadConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.OnUploadConfig));
                if (OnUploadConfigEventHandler != null)
                {
                    OnUploadConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called after reading configuration data from device
        /// </summary>
        protected virtual void AfterUploadConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.AfterUploadConfig));
                if (AfterUploadConfigEventHandler != null)
                {
                    AfterUploadConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called while disposing the configuration
        /// </summary>
        protected virtual void OnDisposeConfig()
        {
            try
            {
                this.NotificationController.Notify(new ConfigNotifyEventArgs(ConfigNotification.OnDisposeConfig));
                if (OnDisposeConfigEventHandler != null)
                {
                    OnDisposeConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// method to be called while while any modification
        /// </summary>
        protected virtual void OnChangeConfig(IModifiable sender, IModificationEventArgs e)
        {
            // Project data that the configuration cannot hold is removed on every modification,
            // except while loading or uploading and while trigger assignment or download is
            // active. Listeners are notified in all cases.
            if (!this.isInitializing && m_pProject != null)
            {
                if (CheckUseCasesForRemovingNonConfigurableData())
                {
                    this.m_pProject.RemoveNonConfigurableData(RemoveDataReason.ConfigurationModified);
                }
            }

            try
            {
                if (OnChangeConfigEventHandler != null)
                {
                    OnChangeConfigEventHandler(this, new EventArgs());
                }
            }
            catch (System.Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Checks whether any of the restrictive use cases are active
        /// </summary>
        /// <returns></returns>
        private bool CheckUseCasesForRemovingNonConfigurableData()
        {
            // check, if any of the restrictive use cases is active
            return !AssignTriggersUseCase.Active && !DownloadUseCase.Active;
        }

        #endregion
        #region public methods

        #region private methods

        /// <summary>
        /// Initializes the config with data from an ETK_XETK_DATA object that was loaded from a file.
        /// </summary>
        /// <param name="pOhi">the data object that was loaded from a file</param>
        /// <param name="index">index of the device within the list</param>
        /// <param name="useHwFeatures">whether the hardware features are used</param>
        public void InitializeFromDataModel(ETK_XETK_DATA pOhi, int index, bool useHwFeatures)
        {
            // If Populate throws, isInitializing stays true and the modification bracket stays
            // open, because there is no finally block.
            this.isInitializing = true;
            this.ModificationController.BeginModification();

            // notify subscribers about begin of work
            this.BeforeLoadConfig();

            ServiceProxy.Logging.AddEntry(string.Format("Begin to read the configuration from \"{0}\"", this.m_pProject.FilePath), LoggingLevel.Physics);

            // Passing true lets the loaded data overwrite the project settings.
            this.Populate(pOhi, index, useHwFeatures, true);
            ConfigFeaturesInfoProvider cfp = new ConfigFeaturesInfoProvider(m_pConfigData.ConfigFeatures);
            // update state and inform dependents
            m_bAvailable = true;
            this.ModificationController.Modified = true;
            this.OnLoadConfig();
            ServiceProxy.Logging.AddResourceEntry("Text.Configuration.Loaded", LoggingLevel.Message, new object[] { this.Identifier, this.m_pProject.FilePath });

            // notify subscribers about end of work
            this.AfterLoadConfig();

            this.ModificationController.EndModification();

            this.isInitializing = false;
        }

        /// <summary>
        /// Gets a deep copy of this configuration.
        /// Note that the configuration itself is inactive and can't be thrown to the parent hierarchy.
        /// </summary>
        /// <returns>a deep copy of this configuration</returns>
        public IConfiguration GetDeepCopy()
        {
            // The copy lives in its own temporary project, so changes to it do not reach the
            // workspace or this project.
            Project tempProject = new Project();
            Configuration newConfig = new Configuration(tempProject);
            newConfig.Identifier = this.Identifier;
            newConfig.ModelIdentifier = this.ModelIdentifier;
            newConfig.Name = this.Name;

            // The copy is added to its project before populating, so Project.Populate can find it.
            newConfig.Project.Configurations.Add(newConfig);

            //Fill Ohi data generated from this config
            ETK_XETK_DATA ohiDataCurrent = OhiDataTransformer.GenerateValidDataObject();
            m_pProject.PrepareOhiDataModel(ohiDataCurrent, this, false);
            this.ExtractData(ohiDataCurrent, 0, 1, false);

            // The extracted device is renumbered to 1, so the temporary project's Populate matches
            // it to the only configuration. The order checked is XETK, then ETK, then FETK.
            if (ohiDataCurrent.ETK_XETK_DEVICES.XETKS.Length != 0)
            {
                ohiDataCurrent.ETK_XETK_DEVICES.XETKS[0].DEVICE_ID = 1;
            }
            else if (ohiDataCurrent.ETK_XETK_DEVICES.ETKS.Length != 0)
            {
                ohiDataCurrent.ETK_XETK_DEVICES.ETKS[0].DEVICE_ID = 1;
            }
            else if (ohiDataCurrent.ETK_XETK_DEVICES.FETKS.Length != 0)
            {
                ohiDataCurrent.ETK_XETK_DEVICES.FETKS[0].DEVICE_ID = 1;
            }
            //Add config-data to the newly created config
            newConfig.Project.Populate(ohiDataCurrent, false);

            return newConfig;
        }

        /// <summary>
        /// Create download data
        /// </summary>
        /// <param name="device">device</param>
        public ETK_XETK_DATA CreateDownloadData(IHardwareDevice device)
        {
            ETK_XETK_DATA data = OhiDataTransformer.GenerateValidDataObject();
            m_pProject.PrepareOhiDataModel(data, this, true);
            data = ConfigData.CreateDownloadData(data, device);

            // Project.RemoveNonConfigurableData() is not called at this point,
            // so clean up manually for now.
            // All downloadable mappings must be within one of the configured segments.
            CleanUpAddressMappings(data);

            return data;
        }

        /// <summary>
        /// Creates a new <see cref="IConfigMemorySegment"/>.
        /// </summary>
        public IConfigMemorySegment CreateSpecificMemorySegment(IProjectMemorySegment projectSegment)
        {
            IConfigMemorySegment segment = this.ConfigData.ConfigMemorySegments.CreateSpecificMemorySegment(projectSegment, ModelData);

            RaiseMemoryLayoutChangedEvent();

            return segment;
        }

        public void CreateSpecificMemorySegments(IProjectMemorySegments projectSegments)
        {
            IModelData modelData = ModelData;
            // Plausibility is checked, and the event raised, once after all segments are created
            // rather than per segment.
            foreach (IProjectMemorySegment projectSegment in projectSegments.MemorySegment)
            {
                this.ConfigData.ConfigMemorySegments.CreateSpecificMemorySegment(projectSegment, modelData);
            }

            ConfigData.ConfigMemorySegments.PlausibilityCheck();

            RaiseMemoryLayoutChangedEvent();
        }

        public void RemoveLinkedMemorySegment(IProjectMemorySegment projectSegment)
        {
            this.ConfigData.ConfigMemorySegments.RemoveLinkedMemorySegment (projectSegment);
        }

        /// <summary>
        /// Initializes the overlay calculation method.
        /// </summary>
        private void InitializeOverlayRegionCalculationMethod()
        {
            IModelData modelData = this.ModelData;

            if (modelData == null)
            {
                return;
            }

            // A new calculator is created on each call. The handler stays subscribed on any
            // earlier calculator, and this method returns early without a model, leaving the
            // previous calculator in place.
            m_calculator = new SerialMc(m_pConfigData, modelData);
            m_calculator.AfterMemoryLayoutRecalculationEventHandler +=
                new MemoryLayoutCalculatorEventHandler(OnMemoryLayoutChanged);

            m_pConfigData.ConfigMemorySegments.MemoryLayoutCalculator = m_calculator;

            m_pConfigData.ConfigRasters.RegisterForMcuChanges(m_calculator);
        }

        private void OnMemoryLayoutChanged(IMemoryLayoutCalculator calculator)
        {
            // A null calculator skips the plausibility check but still raises the event.
            if (calculator != null)
            {
                ConfigData.ConfigMemorySegments.PlausibilityCheck();
            }
            OnMemoryLayoutChanged();
        }

        public void OnMemoryLayoutChanged()
        {
            RaiseMemoryLayoutChangedEvent();
        }

        private void RaiseMemoryLayoutChangedEvent()
        {
            if (AfterMemoryLayoutRecalculatedEventHandler != null)
            {
                AfterMemoryLayoutRecalculatedEventHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Determines whether address validation of trigger signals is possible for the device.
        /// </summary>
        /// <returns><b>true</b> when address validation for trigger signals is possible,
        /// <b>false</b> otherwise.</returns>
        public bool IsTriggerAddressValidationEnabled()
        {
            IModelData modelData = ModelData;

            // Validation needs a trigger layout with a base address. Beyond that, any current
            // feature state that disallows it turns validation off.
            if (!modelData.VisualParameters.TriggerLayout.IsAvailable)
            {
                return false;
            }
            if (!modelData.VisualParameters.TriggerLayout.BaseAddress.IsAvailable)
            {
                return false;
            }

            IConfigFeatures configFeatures = m_pConfigData.ConfigFeatures;
            foreach (IConfigFeature feature in configFeatures.ConfigFeature)
            {
                DORSAVEL.XCT.BLC.Model.IConfigFeature modelFeature = modelData.ConfigFeatureHandling.GetConfigFeature(feature.Key);
                if (modelFeature != null)
                {
                    DORSAVEL.XCT.BLC.Model.IState modelState = modelFeature.GetState(feature.Value);
                    if (modelState != null)
                    {
                        if (!modelState.TriggerAddressValidation)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        public void CheckCalibrationHandles(ICalibrationHandles handles)
        {
            IMcu activeMcu = null;
            // Without a calculator or an active MCU, the handles are left unchanged.
            if (m_calculator != null)
            {
                activeMcu = m_calculator.ActiveMcu;
                if (activeMcu == null)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            if (activeMcu.McuMemoryConfig.OverlaySegments == null || activeMcu.McuMemoryConfig.OverlaySegments.Length == 0)
            {
                // No need to do anything when there are no overlay segments.
                return;
            }

            // Model overlay segments are added only in legacy mode and only when the MCU lacks the
            // newer calibration handling.
            if (handles.IsLertVersionActive(LertVersions.Legacy) && !activeMcu.SupportsNewCalibrationHandling())
            {
                // Add the new ECU memory layout if the device does not support feature lists yet.
                IFixedOverlaySegment[] fixedSegments = activeMcu.McuMemoryConfig.OverlaySegments;
                handles.FillUpWithModelData(fixedSegments);
            }
        }

        /// <summary>
        /// Creates an <see cref="ETK_XETK_DATA"/> object,
        /// which represents the current state of the workspace.
        /// </summary>
        /// <returns>An <see cref="ETK_XETK_DATA"/> instance containing the
        ///          current XCP configuration.</returns>
        public ETK_XETK_DATA CreateOHIDataModel()
        {
            ETK_XETK_DATA ohiData = OhiDataTransformer.GenerateValidDataObject();
            Project.PrepareOhiDataModel(ohiData, this, false);
            ExtractData(ohiData,
                        0,
                        1,
                        false);
            // Falls back to the first ETK. If there are neither XETKs nor ETKs, this throws.
            if ((ohiData.ETK_XETK_DEVICES.XETKS != null) && (ohiData.ETK_XETK_DEVICES.XETKS.Length != 0))
            {
                ohiData.ETK_XETK_DEVICES.XETKS[0].DEVICE_ID = 1;
            }
            else
            {
                ohiData.ETK_XETK_DEVICES.ETKS[0].DEVICE_ID = 1;
            }
            return ohiData;
        }

        /// <summary>
        /// Creates an <see cref="ETK_XETK_DATA"/> object containing the same
        /// data as <see cref="CreateOHIDataModel()"/>
        /// except for the ECU name.  If the source ECU does not have the same Extension ID
        /// A2L conversion will be disabled on the destination.  Nothing is done when the Extension
        /// IDs are the same.
        ///
        /// <para>This function checks if the ECU's are compatible.
        /// If they are not, <b>null</b> will be returned.</para>
        /// </summary>
        ///
        /// <param name="destinationModel">
        /// Model that was loaded in the target XETK-COP.
        /// </param>
        ///
        /// <returns>A modified <see cref="ETK_XETK_DATA"/> instance with the target ECU's Extension ID.</returns>
        public ETK_XETK_DATA CreateCompatibleOHIDataModel(
            IModelData destinationModel)
        {
            // Return null if the ECU's are not compatible
            if (destinationModel.XETK.BaseId != this.ModelData.XETK.BaseId)
            {
                return null;
            }

            ETK_XETK_DATA ohiData = this.CreateOHIDataModel();

            ConfigFeaturesInfoProvider.ChangeExtensionId(
                ohiData, this.ModelData, destinationModel);

            return ohiData;
        }

        /// <summary>
        /// Determines whether context exchangeability is possible between this configuration and the provided one.
        /// </summary>
        /// <param name="configuration">the configuration to compare to</param>
        /// <returns>none, partial or full exchangeabilty</returns>
        public ExchangeabilityState CheckExchangeability(IConfiguration configuration)
        {
            if (string.IsNullOrEmpty(this.ModelIdentifier) ||
                string.IsNullOrEmpty(configuration.ModelIdentifier))
            {
                return ExchangeabilityState.None;
            }

            IModelData thisModelData = this.ModelData;
            IModelData otherModelData = configuration.ModelData;

            if (thisModelData == null || otherModelData == null)
            {
                return ExchangeabilityState.None;
            }

            // The same BaseId and ExtensionId give full exchangeability, and the same BaseId alone
            // gives partial.
            if (thisModelData.XETK.BaseId == otherModelData.XETK.BaseId)
            {
                if (thisModelData.XETK.ExtensionId == otherModelData.XETK.ExtensionId)
                {
                    return ExchangeabilityState.Full;
                }
                else
                {
                    return ExchangeabilityState.Partial;
                }
            }
            else
            {
                return ExchangeabilityState.None;
            }
        }

        /// <summary>
        /// Replaces the address mappings of all memory segments that are contained in a configured segment by <code>null</code>.
        /// This should be the same as project.RemoveNonConfigurableData(),
        /// but that uses the project's address mapping, whereas this step needs the configuration's address mapping.
        /// </summary>
        /// <param name="ohiData">OHI data to examine.</param>
        public void CleanUpAddressMappings(ETK_XETK_DATA ohiData)
        {
            foreach (MEMORY_SEGMENT memorySegment in ohiData.MEMORY_SEGMENTS)
            {
                if (memorySegment.IF_DATA_ETK_XETK != null && memorySegment.IF_DATA_ETK_XETK.ADDRESS_MAPPING != null &&
                    memorySegment.IF_DATA_ETK_XETK.ADDRESS_MAPPING.Length != 0)
                {
                    DORSAVEL.XCT.BLC.Project.IConfigMemorySegment segment =
                        m_pConfigData.ConfigMemorySegments.FindContainingSegment(
                            memorySegment.ADDRESS, memorySegment.SIZE);
                    // Mappings are dropped only for segments that lie inside a configured segment.
                    // All other mappings are kept.
                    if (segment != null)
                    {
                        memorySegment.IF_DATA_ETK_XETK.ADDRESS_MAPPING = null;
                    }
                }
            }
        }

        #endregion
        #region public static method

        /// <summary>
        ///     Checks validity of the configuration data.
        /// </summary>
        /// <param name="checkProject">whether to check the validity of the project settings or not</param>
        /// <returns>an error code</returns>
        public EInvalidtyType CheckConfigValidity(bool checkProject)
        {
            // Project errors take precedence over configuration errors. After that, the first
            // failing part decides the result.
            if (checkProject)
            {
                string strInvalidReason;
                EInvalidtyType project = m_pProject.CheckProjectValidity(false, out strInvalidReason);
                if (project != EInvalidtyType.Valid)
                {
                    return project;
                }
            }

            if (this.ConfigData == null)
            {
                return EInvalidtyType.Valid;
            }

            if (this.ConfigData.ConfigFeatures != null && !this.ConfigData.ConfigFeatures.Valid)
            {
                return EInvalidtyType.Features;
            }

            if (this.ConfigData.ConfigMemorySegments != null && !this.ConfigData.ConfigMemorySegments.Valid)
            {
                return EInvalidtyType.Segments;
            }

            if (this.ConfigData.TraceWindows != null && !this.ConfigData.TraceWindows.Valid)
            {
                return EInvalidtyType.Windows;
            }

            if (this.ConfigData.ConfigRasters != null && !this.ConfigData.ConfigRasters.Valid)
            {
                return EInvalidtyType.Rasters;
            }

            if (this.ConfigData.FlashConfiguration != null && !this.ConfigData.FlashConfiguration.Valid)
            {
                return EInvalidtyType.Flash;
            }

            if (this.ConfigData.Triggers != null && !this.ConfigData.Triggers.Valid)
            {
                // Invalid triggers are reported with the same code as invalid rasters.
                return EInvalidtyType.Rasters;
            }

            return EInvalidtyType.Valid;
        }

        public string CheckConfigDownloadValidity(IDevice device, bool checkProject)
        {
            // Returns the first problem message, or null when the download is allowed.
            string res = this.ConfigData.ConfigRasters.CheckConfigDownloadValidity;
            if (!string.IsNullOrEmpty(res))
            {
                return res;
            }

            res = this.ConfigData.ProjectData.CalibrationHandles.CheckConfigDownloadValidity();
            if (!string.IsNullOrEmpty(res))
            {
                return res;
            }

            // Check for mismatch between project's and device's ECU Index
            // Mismatch is only a problem when Measurement Lists are used
            if (Project.ProjectData.MlEcuData.Defined)
            {
                long? projectEcuIndex = Project.ProjectData.MlEcuData.EcuIndex;
                long deviceEcuIndex = device.HardwareDevice.EcuIndex;
                // A null project index never equals the device index, so a defined ML ECU entry
                // without an index always reports a mismatch.
                if (projectEcuIndex != deviceEcuIndex)
                {
                    res = ServiceProxy.ResourceService.LoadString("Text.Download.EcuIndexMismatch");
                    return string.Format(res, Project.ProjectData.MlEcuData.EcuIndex, device.HardwareDevice.EcuIndex);
                }
            }
            return null;
        }

        #endregion
        #endregion
    }
}
