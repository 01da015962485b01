using Dorsavel.Base.Shared;
using OHIDescriptionMediator;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using XmlMediator;

namespace Dorsavel.HWConfiguration.Framework
{
    public class InternalBugTagging_XMLSnippetsHierarchyXML : Attribute
    {
    };

    public class InternalBugTagging_FlawedDataModelValidationStateMachine : Attribute
    {
    };

    public class InternalBugTagging_DuplicateDorsavelGeneralAccess : Attribute
    {
    };

    public abstract class HWItemBase : IHWItem, IHWConfigCommon, IProtocolOfConfigurationSupport, ISearchForHWSupport
    {
        /// <summary>
        /// Both model versions keep the same number of history slots.
        /// </summary>
        public const int NumFormerItemIdentifers_1_0 = 10;
        public const int NumFormerItemIdentifers_1_1 = 10;
        public const string BaseDataModelNamespace = "Dorsavel.HWConfiguration.Framework.BaseDataModel";

        #region Constructor ----------------------------------------------------------------------

        protected HWItemBase()
        {
            _configManager = new ConfigManager();
            // Handlers run in the order they were subscribed, so the base data model is checked
            // and converted before the derived CheckLoadedModel runs.
            ConfigManager.CheckLoadedModel += ConfigManager_CheckLoadedBaseDataModel;
            ConfigManager.CheckLoadedModel += ConfigManager_CheckLoadedModelPrivate;
            // The base model schema is registered under the root element name "BaseDataModel".
            _schemaDict.Add(_baseDataModelRootName, BaseDataModelSchema);
        }

        #endregion -------------------------------------------------------------------------------

        #region Public IHWItem API implementation ------------------------------------------------

        /// <summary>
        /// Creates an empty dataset and loads the BDM schema.
        /// </summary>
        /// <returns>none</returns>
        public virtual bool InitializeNewHWItem()
        {
            // Uses the virtual empty model and schema, so derived device types start from their
            // own embedded resources.
            ConfigManager.SetDataModel(EmptyBaseDataModel, BaseDataModelSchema);
            return true;
        }

        /// <summary>
        /// Get or set the MetaObjectAPI to deal with stored/referenced meta object classes.
        /// </summary>
        /// <see cref="OHIDescriptionMediator.metaObjectAPI"/>
        public metaObjectAPI MetaObjectAPI
        {
            get { return _metaObjectAPI; }
            set { _metaObjectAPI = value; }
        }

        /// <summary>
        /// Get or set the UseCase, the has to refer to while generating OHI readable xml data
        /// </summary>
        /// <see cref="XmlMediator.UseCase"/>
        public UseCase CurrentUseCase
        {
            get;
            set;
        }

        /// <summary>
        /// Reset the current UseCase by setting it to null.
        /// This makes the GetProtocolOfConfiguration and the GetIniFileEntries
        /// to ignore the Visualization/IniFileEntriesMediator
        /// </summary>
        /// <see cref="XmlMediator.UseCase"/>
        public void ResetCurrentUseCase()
        {
            CurrentUseCase = null;
        }

        /// <summary>
        /// Creates a sub hardware item for any HW item object which needs this support.
        /// </summary>
        /// <param name="metaObjectId">Meta object class guid of the item to create.</param>
        /// <returns>Does not return, creation is not supported by this base implementation.</returns>
        /// <exception cref="System.Exception">Always thrown.</exception>
        public static IHWItem CreateHWItem(Guid metaObjectId)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion -------------------------------------------------------------------------------

        #region Public properties and methods ----------------------------------------------------

        [InternalBugTagging_FlawedDataModelValidationStateMachine]
        public bool HasValidDataModel
        {
            get { return _hasValidDataModel; }
            protected set { _hasValidDataModel = value; }
        }

        public bool DataModelConverted
        {
            get { return _dataModelConverted; }
            protected set { _dataModelConverted = value; }
        }

        /// <summary>
        /// The common API of IHWConfig that can be shared between this and other instances 
        /// that need access to the same underlying configuration data 
        /// For example for drivers running within AutoBox and needing to access the configuration 
        /// data of the AutoBox adapter.
        /// </summary>
        public IConsistentConfig ConfigManager
        {
            get { return _configManager; }
            protected set { _configManager = value; }
        }

        public IEditConfig EditConfig
        {
            // The cast assumes the config manager also implements IEditConfig. If a subclass
            // assigns an IConsistentConfig without it, this throws InvalidCastException.
            get { return (IEditConfig)_configManager; }
        }

        public string LastErrorMessage
        {
            get { return _lastErrorMessage; }
            protected set { _lastErrorMessage = value; }
        }

        /// <summary>
        /// Set all modified flags that are in this and in all inheriting classes to
        /// true or false.
        /// This favour can be used by OhiDataExchange implementation to indicate
        /// that the existing tool generated data wasn't overwritten and the
        /// unmodified of any subitem work.
        /// </summary>
        /// <param name="modified">True means that all modified flags will be set to true.
        /// False means that all modified flags will be set to false.</param>
        public virtual void SetAllModifiedFlags(bool modified)
        {
            // Derived classes override this and call the base to reset their own flags as well.
            _iniFileEntriesModified = modified;
            _itemIdentifierModified = modified;
            _nameModified = modified;
            _instanceIdModified = modified;
        }

        public string InstanceId
        {
            get
            {
                string instanceId;
                // The GetValue result is ignored; on failure the getter returns whatever the out
                // parameter holds.
                EditConfig.GetValue(XPathHwItemBase_1_1.InstanceId, out instanceId);
                return instanceId;
            }
            set
            {
                // Setting the value marks the instance id as modified even when the value is
                // unchanged.
                EditConfig.SetValue(XPathHwItemBase_1_1.InstanceId, value);
                _instanceIdModified = true;
            }
        }

        public bool InstanceIdModified
        {
            get { return _instanceIdModified; }
            set { _instanceIdModified = value; }
        }

        public string Name
        {
            get
            {
                string name;
                EditConfig.GetValue(XPathHwItemBase_1_1.Name, out name);
                return name;
            }
            set { SetName(value); }
        }

        /// <summary>
        /// Virtual so that derived items can react to renames. Overrides should call the base so
        /// the flag is still set.
        /// </summary>
        protected virtual void SetName(string newName)
        {
            EditConfig.SetValue(XPathHwItemBase_1_1.Name, newName);
            _nameModified = true;
        }

        public bool NameModified
        {
            get { return _nameModified; }
            set { _nameModified = value; }
        }

        /// <summary>
        /// Gets the list of ini file entries that represents the current configuration.
        /// </summary>
        /// <returns>A string with one entry element (key and value) per ini file entry.
        /// Null if there is no ini file entry dictionary.</returns>
        public string GetIniFileEntries()
        {
            // The dictionary comes from the derived class; null means no entries, which is
            // different from an empty string.
            Dictionary<string, string> iniFileEntryDict = GetIniFileEntryDictionary();

            if (iniFileEntryDict == null)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            // Keys and values are concatenated without XML escaping, so characters such as '<' or
            // '&' produce malformed markup. The entries also have no surrounding root element.
            foreach (KeyValuePair<string, string> entry in iniFileEntryDict)
            {
                sb.Append("<entry>");
                sb.Append("  <key>" + entry.Key + "</key>");
                sb.Append("  <value>" + entry.Value + "</value>");
                sb.Append("</entry>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Default implementation to ensure that a legacy OhiBaseInterfaceAccessor will not be able to return a useful string for IniFileEntries
        /// </summary>
        /// <param name="iniFileEntries"></param>
        public virtual void SetIniFileEntryDictionary(Dictionary<string, string> iniFileEntries)
        {
            // Does nothing by default. Derived classes that need to receive ini entries must
            // override it.
            return;
        }

        public bool IniFileEntriesModified
        {
            get { return _iniFileEntriesModified; }
            set { _iniFileEntriesModified = value; }
        }

        /// <summary>
        /// Implementation to be invoked by the consuming tool when writing ini file entries and visualization.
        /// For some HW device pure declarative implementation using XML Snippets is no enough and additional 
        /// pair of Direction(out) dataModelRefs are required (e.g. for ECU base datamodel of ENT + ECU). 
        /// This additional entries must be populated/normalized only when preparing output.
        /// </summary>
        public virtual void PrepareOutput()
        {
            // Base does not reuire anything for output
        }


        /// <summary>
        /// May be used by a consuming OHI if it needs to distinguish between multiple instances of the same type.
        /// This value can be set. If set it indicates the indention for a IndentationServiceMediator.
        /// Be carefull when using this property as it depends on the stuff realized by this implementation.
        /// </summary>
        public uint InstanceIndex
        {
            get { return _instanceIndex; }
            set { _instanceIndex = value; }
        }

        /// <summary>
        /// Gets the stuff that is shown in ProtocolOfConfiguration.
        /// This method uses the Visualization, the ifDataModel (BDM) and the visualization mediator output class.
        /// Due to the preview button you need to call the mediator(Visualization/Output/Mediator) first
        /// when calling this method if you want to creat this text by yourself!</summary>
        /// <returns>A formatted string with the key value pairs that were configured.
        /// You can dust Environment.Newline in this string.
        /// If string is null no Mediator has executed (or worst: no Mediator does exist)</returns>
        /// <exception cref="ErrorResultException">Invalid xml data in VisualizationMediator or missing xml data.</exception>
        public string GetProtocolOfConfiguration()
        {
            // Load Visualization to get the fieldnames for the IfDataModel(String)
            VisualizationMediator visualizationMediator = new VisualizationMediator();
            // A visualization that fails to load is reported as DataCorrupt and not returned as
            // null.
            if (visualizationMediator.LoadFromString(_configManager.GetVisualization()) == false)
            {
                string errText = NlsSupporter.FormatString(OHIConfigFramework.ErrorInVisualizationMediator,
                    new object[] { visualizationMediator.LastErrorMessage });
                throw new ErrorResultException(ErrorResult.DataCorrupt, errText);
            }
            Visualization visualization = visualizationMediator.Visualization;

            //
            // Create the Mediator to apply the configuration selected by the user.
            //
            ProtocolConfigXmlMediator protocolConfigXmlMediator =
                new ProtocolConfigXmlMediatorClass();
            hwItemClass hwItem = new hwItemClass();
            protocolConfigXmlMediator.MediatedObject.hwItem = hwItem;
            hwItemConfigurationClass hwItemConfiguration = new hwItemConfigurationClass();
            protocolConfigXmlMediator.MediatedObject.hwItem.hwItemConfiguration = hwItemConfiguration;

            // Extract all the name value pairs for the output
            List<attributeClass> coupledNameValues = new List<attributeClass>();
            foreach (DisplayGroup displayGroup in visualization.DisplayGroup)
            {
                foreach (ParameterGroup parameterGroup in displayGroup.ParameterGroup)
                {
                    // Hidden groups, hidden controls and controls whose data model reference
                    // cannot be read are left out of the protocol.
                    if (parameterGroup.Visible && parameterGroup.Items != null)
                    {
                        foreach (ControlElement item in parameterGroup.Items)
                        {
                            string dataModelRef;
                            if (item.Visible && _configManager.GetValue(item.DataModelRef, out dataModelRef))
                            {
                                string attributevalue = dataModelRef;
                                // For select controls the stored value is replaced by the matching
                                // item's label. If no item matches, the raw value stays.
                                if (item is Select)
                                {
                                    foreach (Item controlItem in (item as Select).Item)
                                    {
                                        if (controlItem.Value.CompareTo(dataModelRef) == 0)
                                        {
                                            attributevalue = controlItem.Label;
                                            break;
                                        }
                                    }
                                }

                                attributeClass attribute = new attributeClass();
                                attribute.name = item.Label;
                                attribute.Value = attributevalue;
                                coupledNameValues.Add(attribute);
                            }
                        }
                    }
                }
            }

            // Convert the list to an array and assign it
            protocolConfigXmlMediator.MediatedObject.hwItem.hwItemConfiguration.
                attribute = coupledNameValues.ToArray();
            return protocolConfigXmlMediator.WriteToString();
        }

        /// <summary>
        /// Search for the current hardware and if successfull this OHI is enriched with data to represent this hw
        /// </summary>
        /// <param name="searchResult">Serialized list of <see cref="Dorsavel.HWConfiguration.Framework.SearchResult"/></param>
        /// <returns>True when succesful, false if not.
        ///          When the Value of the visible node in the serialized proposal is empty or null 
        ///          the QuickStartup procedure has to abort</returns>
        public bool UpdateFromSearchResult(string searchResult)
        {
            // Get all input data for processing from serialized xml string
            Dictionary<string, string> searchResultDict = new Dictionary<string, string>();
            // The search result is parsed as a fragment under a synthetic root, so input with
            // several top-level entry elements still parses.
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement element = xmlDocument.CreateElement("searchResult");
            xmlDocument.AppendChild(element);
            XmlDocumentFragment documentFragment = xmlDocument.CreateDocumentFragment();
            documentFragment.InnerXml = searchResult;
            element.AppendChild(documentFragment);

            XmlNodeList entryList = xmlDocument.GetElementsByTagName("entry");
            foreach (XmlElement entryElement in entryList)
            {
                XmlNodeList keyNodeList = entryElement.GetElementsByTagName("key");
                XmlNodeList valueNodeList = entryElement.GetElementsByTagName("value");

                // Each entry must contain at least one key and one value element, and only the
                // first of each is used. A repeated key keeps the last value.
                searchResultDict[((XmlElement)keyNodeList[0]).InnerText] = ((XmlElement)valueNodeList[0]).InnerText;
            }

            return UpdateFromSearchResultDictionary(searchResultDict);
        }

        /// <summary>
        /// Sets a new current item identifier. This method does not create a new OhiConfig.
        /// </summary>
        /// <param name="itemIdentifier"></param>
        /// <returns>true if successful</returns>
        public virtual bool SetCurrentItemIdentifier(string itemIdentifier)
        {
            // Setting the identifier that is already current is a no-op and does not mark it
            // modified. A null argument throws here.
            if (itemIdentifier.CompareTo(GetCurrentItemIdentifier()) == 0)
            {
                return true;
            }
            // The old identifier is pushed into the history first. Then the new one is removed
            // from the history so it is not listed as both current and former.
            AddToItemIdentifierHistory(GetCurrentItemIdentifier());
            RemoveItemIdentifierFromHistory(itemIdentifier);
            EditConfig.SetValue(XPathHwItemBase_1_1.ItemIdentifier, itemIdentifier);
            _itemIdentifierModified = true;

            return true;
        }

        /// <summary>
        /// Checks the FormerItemIdentifiers and removes the given item identifier.
        /// The HwItemBase takes care, that this identifier is the current one. So we have to remove this one.
        /// </summary>
        /// <param name="itemIdentifier"></param>
        private void RemoveItemIdentifierFromHistory(string itemIdentifier)
        {
            // Return with null if someone tries to set current ItemIdentifier = null!
            if (string.IsNullOrEmpty(itemIdentifier))
            {
                return;
            }

            ArrayList items = new ArrayList();
            // Reads every readable slot in order. Slots cleared earlier hold empty strings and are
            // still collected.
            for (int i = 0; i < NumFormerItemIdentifiers; i++)
            {
                string itemIdValue;
                if (EditConfig.GetValue(XPathHwItemBase_1_1.FormerItemIdentifier + i.ToString(), out itemIdValue))
                    items.Add(itemIdValue);
            }
            // ArrayList.Remove drops only the first match, so a duplicate later in the history
            // stays.
            items.Remove(itemIdentifier);
            for (int i = 0; i < NumFormerItemIdentifiers; i++)
            {
                if (i < items.Count)
                {
                    EditConfig.SetValue(XPathHwItemBase_1_1.FormerItemIdentifier + i.ToString(), (string)items[i]);
                }
                else
                {
                    // Slots past the end of the list are blanked so that shifted entries do not
                    // leave stale copies behind.
                    EditConfig.SetValue(XPathHwItemBase_1_1.FormerItemIdentifier + i.ToString(), "");
                }
            }
        }

        /// <summary>
        /// Adds given item identifier to history.
        /// </summary>
        /// <param name="itemIdentifier"></param>
        private void AddToItemIdentifierHistory(string itemIdentifier)
        {
            // Return with null if someone tries to set current ItemIdentifier = null!
            if (string.IsNullOrEmpty(itemIdentifier))
            {
                return;
            }

            ArrayList items = new ArrayList();
            for (int i = 0; i < NumFormerItemIdentifiers; i++)
            {
                string itemIdValue;
                if (EditConfig.GetValue(XPathHwItemBase_1_1.FormerItemIdentifier + i.ToString(), out itemIdValue))
                    items.Add(itemIdValue);
            }
            // The new entry goes to slot 0. Anything pushed beyond the last slot is dropped; with
            // 10 slots, the oldest of 11 entries is lost.
            items.Insert(0, itemIdentifier);
            for (int i = 0; i < NumFormerItemIdentifiers; i++)
            {
                if (i < items.Count)
                {
                    EditConfig.SetValue(XPathHwItemBase_1_1.FormerItemIdentifier + i.ToString(), (string)items[i]);
                }
                else
                {
                    EditConfig.SetValue(XPathHwItemBase_1_1.FormerItemIdentifier + i.ToString(), "");
                }
            }
        }

        /// <summary>
        /// Gets the current hardware identifier
        /// </summary>
        /// <returns>string</returns>
        public string GetCurrentItemIdentifier()
        {
            string currentItemIdentifier;
            EditConfig.GetValue(XPathHwItemBase_1_1.ItemIdentifier, out currentItemIdentifier);
            return currentItemIdentifier;
        }

        /// <summary>
        /// Gets the history of identifiers of this hardware in it's chronological order.
        /// </summary>
        /// <returns>The frist entry is the current Identifier, followed by the ones that were messured later.</returns>
        public System.Collections.ObjectModel.ReadOnlyCollection<string> GetItemIdentifierHistory()
        {
            List<string> itemHistoryList = new List<string>();
            // Empty slots are included, so the list can end in empty strings.
            for (int i = 0; i < NumFormerItemIdentifiers; i++)
            {
                string itemIdValue;
                if (EditConfig.GetValue(XPathHwItemBase_1_1.FormerItemIdentifier + i.ToString(), out itemIdValue))
                    itemHistoryList.Add(itemIdValue);
            }
            return itemHistoryList.AsReadOnly();
        }

        public bool ItemIdentifierModified
        {
            get { return _itemIdentifierModified; }
            set { _itemIdentifierModified = value; }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<IHWItem> SubItems
        {
            get { return _subItems.AsReadOnly(); }
        }

        public IHWItem ParentItem
        {
            get { return _parentItem; }
            set { _parentItem = value; }
        }

        /// <summary>
        /// Adds a sub HW item
        /// </summary>
        /// <param name="metaObjectId"></param>
        /// <returns></returns>
        public IHWItem AddSubItem(Guid metaObjectId)
        {
            // This returns null when the item itself implements ISubItemSupport. Otherwise
            // CreateHWItem runs, and in this class it always throws.
            if (this is ISubItemSupport)
            {
                // No sub HW items support at all, or not allowed for this case.
                return null;
            }

            IHWItem HWItem = CreateHWItem(metaObjectId);
            if (HWItem == null)
            {
                return null;
            }

            // Set new sub HW item's _parentItem to this.
            ISubItemSupport subItemSupport = HWItem as ISubItemSupport;
            if (subItemSupport == null)
            {
                return null;
            }
            // The parent link is set before the item is added to the list, so an item that cannot
            // take a parent is never added.
            subItemSupport.ParentItem = this;

            _subItems.Add(HWItem);
            return HWItem;
        }

        /// <summary>
        /// Removes a sub HW item
        /// </summary>
        /// <param name="childHWItem"></param>
        /// <returns></returns>
        public bool RemoveSubItem(IHWItem childHWItem)
        {
            if (this is ISubItemSupport)
            {
                // No sub HW items support at all, or not allowed for this case.
                return false;
            }

            ISubItemSupport subItemSupport = childHWItem as ISubItemSupport;
            if (subItemSupport == null)
            {
                return false;
            }

            if (!_subItems.Contains(childHWItem))
            {
                return false;
            }

            // Set parentItem of child item to null
            subItemSupport.ParentItem = null;

            // Remove Child item from internal list.
            return _subItems.Remove(childHWItem);
        }

        #endregion -------------------------------------------------------------------------------

        #region Public Methods -------------------------------------------------------------------

        public void SetTestDataSourceDirectory(string path)
        {
            _testDataProvider.SetSourceDirectory(path);
        }

        #endregion -------------------------------------------------------------------------------

        #region Protected Methods ----------------------------------------------------------------------

        /// <summary>
        /// Gets or sets the full path of the temporary directory.
        /// <para>If there are some files to write to the file system,
        /// they get the name of the ItemIdentifier of the current item
        /// and the chosen path is appended.</para>
        /// </summary>
        /// <value>The absolute filepath to the temporary directory.
        /// <para>A final backslash will be deleted. If the directory
        /// does not exist, it will be created.</para></value>
        /// <exception cref="ArgumentNullException">If value is null</exception>
        /// <exception cref="ArgumentException">If value is an empty string</exception>
        /// <exception cref="ErrorResultException">If path is invalid.</exception>
        public string TemporaryFilePath
        {
            get { return _tempFilePath; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                if (value.Length == 0)
                {
                    throw new ArgumentException(OHIConfigFramework.ErrorParameterEmptyString, "value");
                }

                string path = value;
                // Only one trailing backslash is stripped. "C:\\tmp\\\\" keeps one.
                if (path.EndsWith("\\"))
                {
                    // Strip final backslash
                    path = path.Remove(path.Length - 1, 1);
                }
                if (!Directory.Exists(path))
                {
                    try
                    {
                        // Creation failures are rethrown as FileReadError, with the original
                        // message appended.
                        Directory.CreateDirectory(path);
                    }
                    catch (Exception ex)
                    {
                        string errorText = NlsSupporter.FormatString(OHIConfigFramework.CouldNotCreateDirectory, new object[] { path });
                        throw new ErrorResultException(ErrorResult.FileReadError, errorText + "\n" + ex.Message, ex);
                    }
                }
                _tempFilePath = path;
            }
        }

        /// <summary>
        /// Gets or sets the full path of the log file directory.
        /// <para>If there are some files to write to the file system,
        /// they get the name of the ItemIdentifier of the current item
        /// and the chosen path is appended.</para>
        /// </summary>
        /// <value>The absolute filepath to the log file directory.
        /// <para>A final backslash will be deleted. If the directory
        /// does not exist, it will be created.</para></value>
        /// <exception cref="ArgumentNullException">If value is null</exception>
        /// <exception cref="ArgumentException">If value is an empty string</exception>
        /// <exception cref="ErrorResultException">If path is invalid.</exception>
        public string LogFilePath
        {
            get { return _logFilePath; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                if (value.Length == 0)
                {
                    throw new ArgumentException(OHIConfigFramework.ErrorParameterEmptyString, "value");
                }

                string path = value;
                // Same normalization and creation rules as TemporaryFilePath.
                if (path.EndsWith("\\"))
                {
                    // Strip final backslash
                    path = path.Remove(path.Length - 1, 1);
                }
                if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                    }
                    catch (Exception ex)
                    {
                        string errorText = NlsSupporter.FormatString(OHIConfigFramework.CouldNotCreateDirectory, new object[] { path });
                        throw new ErrorResultException(ErrorResult.FileReadError, errorText + "\n" + ex.Message, ex);
                    }
                }
                _logFilePath = path;
            }
        }

        /// <summary>
        /// Get Version for BaseDataModel.
        /// </summary>
        protected string BaseDataModelVersion { get { return "1.1"; } }

        /// <summary>
        /// An XML string that contains an empty Base Data Model for this hardware item.
        /// This string is used/set when the Configure action is called without any
        /// existing data model.
        /// </summary>
        protected virtual string EmptyBaseDataModel
        {
            // Returns null and logs an error if the resource name does not exist in this assembly.
            get { return GeneralSupport.GetEmbeddedResourceXML("Dorsavel.HWConfiguration.Framework.BaseDataModel.HWItemDBDM_1_1.xml", Assembly.GetExecutingAssembly()); }
        }

        /// <summary>
        /// An XML string that contains the schema to validate the Base Data Model for this hardware item.
        /// </summary>
        protected virtual string BaseDataModelSchema
        {
            get { return GeneralSupport.GetEmbeddedResourceXML("Dorsavel.HWConfiguration.Framework.BaseDataModel.HWItemBDM_1_1.xsd", Assembly.GetExecutingAssembly()); }
        }

        /// <summary>
        /// BaseDataModel converter implementation to be used by a OHI. This is a default implementation that does not know anything
        /// about OHI device specific data model. For this it is better to derive a new data model converter from this and overwritten
        /// the virtual methods that are not usefull for this OHI.
        /// </summary>
        protected virtual HwItemBdmConverter BdmConverter
        {
            // A new converter is created on each access. Derived device types override this to
            // convert their own models.
            get { return new HwItemBdmConverter(); }
        }

        /// <summary>
        /// Get the number of FormerItemIdentifiers.
        /// </summary>
        private int NumFormerItemIdentifiers
        {
            get { return NumFormerItemIdentifers_1_1; }
        }

        /// <summary>
        /// Normally stored in Typdruckplatte.dat or a2l file.
        /// Must be overwritten by deriving classes.
        /// </summary>
        protected abstract Dictionary<string, string> GetIniFileEntryDictionary();

        /// <summary>
        /// Must be overwritten by deriving classes.
        /// </summary>
        /// <param name="searchResultDict">Search result dictionary generated from search result XML</param>
        /// <returns></returns>
        protected abstract bool UpdateFromSearchResultDictionary(Dictionary<string, string> searchResultDict);

        protected string BaseDataModelRootName
        {
            get { return _baseDataModelRootName; }
        }

        // These attributes are for test purposes only and indicate where the ConfigureManager and the HwItem internally handle OHI properties in a weird way. These are locations where
        // the validation of the data model is implemented in the Hw item instead of the client with the result that validation failures may occur later in the client dependent on 
        // the order of data model setup - in other words the client has no way to evaluate what the state of the data model is before calling initialize new HW item.
        /// <summary>
        /// Must be overwritten by deriving classes.
        /// Called after ConfigManager has set the loaded dataModel.
        /// The implementation should check whether the loaded ifDataModel is valid.
        /// If not it should throw an ErrorResultException using the "InvalidInput" error code.
        /// If the ifDataModel is valid but a subset of the ifDataModel we want to have should be replaced
        /// then the ConfigManager.SetDataModelFragment method should be used.
        /// </summary>
        [InternalBugTagging_FlawedDataModelValidationStateMachine]
        protected abstract bool CheckLoadedModel();

        /// <summary>
        /// Checks if the loaded data model version fits for the implemented OHI.
        /// </summary>
        /// <param name="expectedVersion">Version number that is expected. DataModel versions have to be of form a.b</param>
        /// <param name="xPathRealVersion">Loaded data model</param>
        protected bool DataModelVersionFits(string expectedVersion, string xPathRealVersion)
        {
            // Check of loaded data model version
            bool result = false;
            string valueStr;
            if (EditConfig.GetValue(xPathRealVersion, out valueStr))
            {
                // A version is accepted only on an exact string match. "1.10" does not match
                // "1.1". If the value cannot be read, the result is also false.
                if (string.IsNullOrEmpty(valueStr) || valueStr != expectedVersion)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }

        #endregion -------------------------------------------------------------------------------

        #region Private classes and members ------------------------------------------------------

        protected TestDataProvider _testDataProvider = new TestDataProvider();
        protected Dictionary<string, string> _schemaDict = new Dictionary<string, string>();
        private string _baseDataModelRootName = "BaseDataModel";
        /// <summary>
        /// If TEMP is unset this is null; the log path would then become just "\\OHI".
        /// </summary>
        private string _tempFilePath = Environment.GetEnvironmentVariable("TEMP");
        private string _logFilePath = Environment.GetEnvironmentVariable("TEMP") + "\\OHI";
        protected string _lastErrorMessage = "";     // describes what went wrong in the last function call

        [InternalBugTagging_FlawedDataModelValidationStateMachine]
        protected bool _hasValidDataModel;
        protected bool _dataModelConverted;        
        private metaObjectAPI _metaObjectAPI;     // object type to deal with meta object classes.

        private IConsistentConfig _configManager;

        // Indicates if instance id has changed.
        private bool _instanceIdModified;

        // Indicates if name has changed.
        private bool _nameModified;

        // Indicates if ini file entries have changed.
        private bool _iniFileEntriesModified;

        // Indicates if item identifier has changed.
        protected bool _itemIdentifierModified;

        // May be used if more than one instance of this type is used.
        private uint _instanceIndex = 1;

        // May contain sub/child items
        protected List<IHWItem> _subItems = new List<IHWItem>();

        // Referes to the parent item which may contain this one as a sub item.
        // If this is null it is not a sub item.
        private IHWItem _parentItem = null;

        /// <summary>
        /// Checks the version of the loaded base data model, converts an old one and sets it again.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfigManager_CheckLoadedBaseDataModel(object sender, InfoEventArgs e)
        {
            bool check = true;
            String ifDataModelVersion;
            // The version path is the same in 1.0 and 1.1, so the 1.0 path can read either
            // version.
            EditConfig.GetValue(XPathHwItemBase_1_0.BaseDataModelVersion, out ifDataModelVersion);
            String baseDataModel = EditConfig.GetDataModel(this._baseDataModelRootName);
            String usedBaseDataModel = "";
            if (ifDataModelVersion == "1.1") // correct version
            {
                usedBaseDataModel = baseDataModel;
            }
            // Old data model found, convert from version 1.0 to 1.1
            else if (ifDataModelVersion == "1.0")
            {
                // Converts a 1.0 model to 1.1 before it is set again below.
                usedBaseDataModel = BdmConverter.Get_1_1_From_1_0(baseDataModel);
                if (ifDataModelVersion == null)
                {
                    throw new ErrorResultException(ErrorResult.OtherError, OHIConfigFramework.CouldNotConvertDataModel);
                }
                // Nothing written during this converting routine but instanceId may be generated!
                _instanceIdModified = true;
                // Mark wrong data model version as modified to get a new OHI config written!
                _dataModelConverted = true;
            }
            else
            {
                // Any version other than 1.0 or 1.1, including a missing one, aborts loading with
                // DataVersionMismatch.
                throw new ErrorResultException(ErrorResult.DataVersionMismatch,
                    NlsSupporter.FormatString(OHIConfigFramework.BaseDataModelVersionMismatch,
                    new object[] { BaseDataModelVersion, ifDataModelVersion }));
            }
            // The used model is always set again with the current schema, even when it was already
            // version 1.1.
            ConfigManager.SetDataModel(usedBaseDataModel, BaseDataModelSchema);
            e.ChangesAccepted = check;
        }


        /// <summary>
        /// Checks the newly loaded data model only.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfigManager_CheckLoadedModelPrivate(object sender, InfoEventArgs e)
        {
            // The derived check decides whether the loaded model is accepted.
            bool check = CheckLoadedModel();
            e.ChangesAccepted = check;
        }

        #endregion -------------------------------------------------------------------------------
    }
}
