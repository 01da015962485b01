/*
 * Keeps a hardware configuration as two XML documents under a Configuration root: a working
 * document that edits go into, and a consistent document that receives a parsed copy of it after
 * accepted loads and applies. Model subtrees are keyed by element name to a schema and an optional
 * dependency controller, and the Visualization element passes through VisualizationMediator.
 * IConsistentConfig loads replace or merge content, IEditConfig.SetValue changes one node and
 * rolls it back unless schema and controller agree, and ApplyConfiguration or CancelConfiguration
 * then commits or discards the pending edits. Subscribers veto loads and suggested changes by
 * clearing ChangesAccepted on their InfoEventArgs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using Dorsavel.Base.Shared;

namespace Dorsavel.HWConfiguration.Framework
{


    /// <summary>
    /// COM exposed implementation of the IEditConfig, IConfig and IConsistentConfig interfaces.
    /// </summary>
    /// <docgen category="Interfaces" order="1" />
    /// <interface_ref>IEditConfig</interface_ref>
    /// <interface_ex_ref>IConfig</interface_ex_ref>
    /// <interface_ex_ref>IConsistentConfig</interface_ex_ref>
    [Guid("43262C9C-4F39-4011-B547-27AF2ACDBFC0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IConsistentConfig))]
    [ComVisible(true)]
    public sealed class ConfigManager : IEditConfig, IConfig, IConsistentConfig
    {
        #region InternalMembers

        /// <summary>
        /// Static, so it reports the one flag shared by every ConfigManager in the process; the
        /// IConfig.SilentMode setter on any instance changes it for all of them.
        /// </summary>
        internal static bool SilentMode
        {
            get
            {
                return _silentMode;
            }
        }

        #endregion

        #region Private members
        /// <summary>
        /// Static backing field for both SilentMode accessors; starts false and is only written by
        /// the IConfig.SilentMode setter.
        /// </summary>
        private static bool _silentMode = false;

        /// <summary>
        /// Resource name handed to XmlSupport.IsXmlStringValid by CheckConfiguration to validate
        /// the whole Configuration document, as opposed to the per-model schemas held in
        /// _schemaDict.
        /// </summary>
        private string _configurationSchemaResourceName = "Dorsavel.HWConfiguration.Framework.ConfigManager.Configuration.xsd";

        /// <summary>
        /// Per-instance text of the last failure; most public calls reset it on entry and set it
        /// before returning false or throwing ConfigException, so it must be read right after the
        /// failing call.
        /// </summary>
        private string _lastErrorMessage = string.Empty;

        /// <summary>
        /// Last accepted configuration. Only ever replaced by fresh LoadXml copies of the working
        /// document, so later edits of the working document never reach it; null until a load,
        /// SetDataModel, SetVisualization or ApplyConfiguration succeeds.
        /// </summary>
        private XmlDocument _consistentConfiguration;

        /// <summary>
        /// Document that GetValue, SetValue and the dependency checks operate on. Created lazily
        /// with Configuration, Model and Visualization elements by
        /// EnsureWorkingConfigurationCreated, or with only the elements they need by SetDataModel
        /// and SetVisualization when either is the first call.
        /// </summary>
        private XmlDocument _workingConfiguration;

        /// <summary>
        /// Maps a Model child element name to its schema text; filled by SetSchema from
        /// SetDataModel and read by SetValue and CheckDataModel, which both throw ConfigException
        /// when a name has no entry.
        /// </summary>
        private Dictionary<string, string> _schemaDict;

        /// <summary>
        /// Maps a Model child element name to the controller that checks that subtree; a missing
        /// entry means no dependency check, and registering a null controller removes the entry.
        /// </summary>
        private Dictionary<string, IDependencyController> _dependencyControllerDict;

        /// <summary>
        /// Set by SetDataModel, RemoveDataModel and successful value changes; cleared by
        /// SetConfiguration, and by SetInitialDataModel when the loaded text contains the resulting
        /// model markup.
        /// </summary>
        private bool _hwItemConfigurationModified = false;

        /// <summary>
        /// True between a successful SetValue and the next ApplyConfiguration or
        /// CancelConfiguration; EnsureWorkingConfigurationCreated also clears it whenever it has to
        /// create the document.
        /// </summary>
        private bool _hasUnappliedChanges = false;

        /// <summary>
        /// Created in the constructor with a reference to this manager and kept for the manager's
        /// lifetime.
        /// </summary>
        private ValueChangeAutoAccepter _valueChangeAutoAccepter;
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ConfigManager object.
        /// </summary>
        public ConfigManager()
        {
            // Both dictionaries exist from construction on, although SetSchema and
            // SetDependencyController still recreate them if they are ever null.
            _schemaDict = new Dictionary<string, string>();
            _dependencyControllerDict = new Dictionary<string, IDependencyController>();
            _valueChangeAutoAccepter = new ValueChangeAutoAccepter(this);
        }
        #endregion
        #region events
        /// <summary>
        /// Private backing delegates for the explicitly implemented interface events below; every
        /// raise site checks for null first because a field-like event is null while nobody is
        /// subscribed.
        /// </summary>
        private event System.EventHandler _configurationChangedCompletely;
        /// <summary>
        /// Raised by HandleChanges with the text from ISuggestChanges.GetSuggestedChanges; every
        /// subscriber is called, and any one that clears ChangesAccepted makes HandleChanges return
        /// false.
        /// </summary>
        private event InfoEventHandler _valueChangeSuggested;
        /// <summary>
        /// Raised by HandleChanges after a controller modified the visualization and the working
        /// document already holds the new one; a veto only affects HandleChanges' return value.
        /// </summary>
        private event InfoEventHandler _visualizationChanged;
        /// <summary>
        /// Raised by SetValue with the schema error and by the string overload of CheckDependencies
        /// with the controller's error text.
        /// </summary>
        private event InfoEventHandler _validationFailed;
        private event EventHandler _configurationApplied;
        private event EventHandler _configurationCancelled;
        /// <summary>
        /// Raised by SetConfiguration and SetInitialDataModel once the new content is in the
        /// working document; each handler gets its own InfoEventArgs and the first one to clear
        /// ChangesAccepted vetoes the load.
        /// </summary>
        private event InfoEventHandler _checkLoadedModel;
        /// <summary>
        /// Raised with null event args after a successful SetValue, a cancel that discarded pending
        /// changes, an accepted SetConfiguration or SetInitialDataModel, and a successful
        /// SetDataModel.
        /// </summary>
        private event EventHandler _valueChanged;

        #region IEditConfig

        /// <summary>
        /// Event handler adapter for the ValueChangesSuggested event of the IEditConfig interface.
        /// </summary>
        /// <docgen category="Events" order="4" />
        /// <event_ref>IConfig.ValueChangesSuggested</event_ref>
        event InfoEventHandler IEditConfig.ValueChangesSuggested
        {
            // The interface name ValueChangesSuggested differs from the backing field name; both
            // refer to the delegate that HandleChanges invokes.
            add { _valueChangeSuggested += value; }
            remove { _valueChangeSuggested -= value; }
        }

        /// <summary>
        /// Event handler adapter for the ValidationFailed event of the IEditConfig interface.
        /// </summary>
        /// <docgen category="Events" order="4" />
        /// <event_ref>IConfig.ValidationFailed</event_ref>
        event InfoEventHandler IEditConfig.ValidationFailed
        {
            add { _validationFailed += value; }
            remove { _validationFailed -= value; }
        }

        /// <summary>
        /// Event handler adapter for the VisualizationChanged event of the IEditConfig interface.
        /// </summary>
        /// <docgen category="Events" order="4" />
        /// <event_ref>IConfig.VisualizationChanged</event_ref>
        event InfoEventHandler IEditConfig.VisualizationChanged
        {
            add { _visualizationChanged += value; }
            remove { _visualizationChanged -= value; }
        }

        /// <summary>
        /// Event handler adapter for the ValueChanged event of the IEditConfig interface.
        /// </summary>
        /// <docgen category="Events" order="4" />
        /// <event_ref>IEditConfig.ValueChanged</event_ref>
        event EventHandler IEditConfig.ValueChanged
        {
            add { _valueChanged += value; }
            remove { _valueChanged -= value; }
        }

        #endregion IEditConfig

        #region IConfig

        /// <summary>
        /// Event handler adapter for the ConfigurationChangedCompletely event of the IConfig interface.
        /// </summary>
        /// <docgen category="Events" order="4" />
        /// <event_ref>IConfig.ConfigurationChangedCompletely</event_ref>
        event EventHandler IConfig.ConfigurationChangedCompletely
        {
            // Raised after whole documents or whole model subtrees change: SetConfiguration,
            // SetInitialDataModel, SetDataModel, RemoveDataModel and SetVisualization.
            add { _configurationChangedCompletely += value; }
            remove { _configurationChangedCompletely -= value; }
        }

        /// <summary>
        /// Event handler adapter for the ConfigurationApplied event of the IConfig interface.
        /// </summary>
        /// <docgen category="Events" order="4" />
        /// <event_ref>IConfig.ConfigurationApplied</event_ref>
        event EventHandler IConfig.ConfigurationApplied
        {
            // Raised only by ApplyConfiguration, after the working document passed
            // CheckTotalConfiguration and was copied into the consistent one.
            add { _configurationApplied += value; }
            remove { _configurationApplied -= value; }
        }

        /// <summary>
        /// Event handler adapter for the ConfigurationCancelled event of the IConfig interface.
        /// </summary>
        /// <docgen category="Events" order="4" />
        /// <event_ref>IConfig.ConfigurationCancelled</event_ref>
        event EventHandler IConfig.ConfigurationCancelled
        {
            // Raised only by CancelConfiguration, and only when there were unapplied changes to
            // discard.
            add { _configurationCancelled += value; }
            remove { _configurationCancelled -= value; }
        }



        #endregion IConfig

        #region IConsistentConfig

        /// <summary>
        /// Event handler adapter for the CheckLoadedModel event of the IConsistentConfig interface.
        /// </summary>
        /// <docgen category="Events" order="4" />
        /// <event_ref>IConsistentConfig.CheckLoadedModel</event_ref>
        event InfoEventHandler IConsistentConfig.CheckLoadedModel
        {
            add
            {
                _checkLoadedModel += value;
            }
            remove
            {
                _checkLoadedModel -= value;
            }
        }



        #endregion IConsistentConfig

        #endregion events
        #region properties
        #region IEditConfig

        /// <summary>
        /// ApplyConfiguration and CancelConfiguration leave this flag alone; only loads, removals
        /// and value changes move it.
        /// </summary>
        bool IEditConfig.HwItemConfigurationModified
        {
            get
            {
                return _hwItemConfigurationModified;
            }
        }

        /// <summary>
        /// Loads through the IConsistentConfig methods neither set nor clear this flag, apart from
        /// EnsureWorkingConfigurationCreated clearing it when it creates a fresh document.
        /// </summary>
        bool IEditConfig.HasUnappliedChanges
        {
            get
            {
                return _hasUnappliedChanges;
            }
        }

        #endregion IEditConfig

        #region IConfig

        /// <summary>
        /// Gets the last error message for the calling thread. Could be used to determine why an operation failed.
        /// </summary>
        /// <docgen category="Properties" order="1" />
        /// <property_ref>IConfig.LastErrorMessage</property_ref>
        string IConfig.LastErrorMessage
        {
            get
            {
                // A plain instance field, so all threads calling this instance read and overwrite
                // the same message.
                return _lastErrorMessage;
            }
        }

        /// <summary>
        /// Gets or sets the silent mode.
        /// </summary>
        /// <docgen category="Properties" order="2" />
        /// <property_ref>IConfig.SilentMode</property_ref>
        bool IConfig.SilentMode
        {
            get
            {
                return _silentMode;
            }
            set
            {
                // Writes the static field, so the change is seen through every instance and
                // through the internal static SilentMode property.
                _silentMode = value;
            }
        }

        #endregion IConfig

        #endregion properties
        #region methods

        #region IEditConfig

        bool IEditConfig.GetValue(string xPath, out string value)
        {
            bool retVal = false;
            // Reset first so a successful call leaves no stale message from an earlier failure.
            _lastErrorMessage = string.Empty;
            value = null;

            if (string.IsNullOrEmpty(xPath))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "xPath"));
            }

            if (this.EnsureWorkingConfigurationCreated())
            {
                // The first match wins when the XPath selects several nodes; InnerXml gives
                // content markup, so a node written as <Speed>5</Speed> yields "5", and an element
                // with children yields their markup.
                var node = _workingConfiguration.SelectSingleNode(xPath);

                if (node != null)
                {
                    value = node.InnerXml;
                    retVal = true;
                }
                else
                {
                    // A missing node does not throw: the method returns false with value null and
                    // the message recorded.
                    _lastErrorMessage = NlsSupporter.FormatString(OHIConfigFramework.XPathNoMatchingNode, xPath);
                    Logger.LogWarning("Could not get value from working configuration; {0}", _lastErrorMessage);
                }
            }
            return retVal;
        }

        /// <summary>
        /// For example, with Speed under /Configuration/Model/Pump holding 5 and Pump as the root
        /// name derived from the path, setting 7 writes 7, serializes the Pump subtree, validates
        /// it against the Pump schema and calls the Pump controller's CheckValue with old value 5;
        /// a failure at either step writes 5 back.
        /// </summary>
        bool IEditConfig.SetValue(string xPath, string newValue)
        {
            _lastErrorMessage = string.Empty;
            bool retVal = false;
            string rootName;
            string schema;
            string oldValue;

            if (string.IsNullOrEmpty(xPath))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "xPath"));
            }

            // null is rejected, but an empty string is accepted and clears the node's content.
            if (newValue == null)
            {
                throw new ArgumentNullException(NlsSupporter.FormatString(OHIConfigFramework.NullReferenceException, "newValue"));
            }

            if (this.EnsureWorkingConfigurationCreated())
            {
                // GetValue serves as the existence check and captures oldValue for both the no-op
                // test and the rollback; when it fails, retVal stays false and _lastErrorMessage
                // already holds the no-match message.
                if ((this as IEditConfig).GetValue(xPath, out oldValue))
                {
                    // A raw string comparison: identical text succeeds without validation, events
                    // or flag changes, while text that differs only in formatting takes the full
                    // path.
                    if (newValue == oldValue)
                    {
                        retVal = true;
                    }
                    else
                    {
                        // The root name keys both the schema lookup and GetDataModel, which
                        // selects MODEL_XPATH + "/" + rootName, so it has to name a direct child
                        // of the Model element.
                        if (!XmlSupport.GetRootName(xPath, out rootName))
                        {
                            _lastErrorMessage = NlsSupporter.FormatString(OHIConfigFramework.UnableToDetermineRootName, xPath);
                            throw new ConfigException(_lastErrorMessage);
                        }

                        // A model never registered through SetDataModel has no schema, and editing
                        // it throws instead of returning false.
                        if (!_schemaDict.TryGetValue(rootName, out schema))
                        {
                            _lastErrorMessage = NlsSupporter.FormatString(OHIConfigFramework.SchemaNotSpecified, rootName);
                            throw new ConfigException(_lastErrorMessage);
                        }

                        // Selected again because GetValue returned only text; this node reference
                        // is what the rollback writes into.
                        System.Xml.XmlNode selectedNode = _workingConfiguration.SelectSingleNode(xPath);

                        if (selectedNode == null)
                        {
                            _lastErrorMessage = NlsSupporter.FormatString(OHIConfigFramework.XPathNoMatchingNode, xPath);
                            throw new ConfigException(_lastErrorMessage);
                        }

                        // Assigning InnerXml parses newValue as markup, so text such as "a<b"
                        // throws XmlException out of SetValue, and characters like & have to
                        // arrive escaped.
                        selectedNode.InnerXml = newValue;
                        // Serializes the whole owning subtree after the change, so validation and
                        // the controller see the edited model rather than the applied one.
                        string dataModel = (this as IEditConfig).GetDataModel(rootName);

                        if (XmlSupport.IsXmlValid(dataModel, schema))
                        {
                            // With no controller registered for rootName, CheckDependencies
                            // returns true and schema validity alone decides.
                            retVal = this.CheckDependencies(rootName, dataModel, xPath, oldValue);
                        }
                        else
                        {
                            // The schema error becomes this manager's last error and goes to
                            // ValidationFailed subscribers; retVal stays false so the rollback
                            // below runs.
                            _lastErrorMessage = XmlSupport.LastErrorMessage;

                            if (this._validationFailed != null)
                            {
                                this._validationFailed(this, new InfoEventArgs(this._lastErrorMessage));
                            }
                        }

                        // Runs after both schema and dependency failures, writing back the text
                        // captured by GetValue so the node holds what it held before the call.
                        if (!retVal)
                        {
                            selectedNode.InnerXml = oldValue;
                        }
                        else
                        {
                            // CheckDependencies also sets both flags when a controller approves;
                            // setting them here covers subtrees that have no controller.
                            _hwItemConfigurationModified = true;
                            _hasUnappliedChanges = true;

                            if (_valueChanged != null)
                            {
                                _valueChanged(this, null);
                            }
                        }
                    }
                }
            }
            else
            {
                _lastErrorMessage = OHIConfigFramework.NoWorkingConfigurationToSetValue;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the whole Model element with every registered subtree, read from the working
        /// document; null only if the Model element is absent.
        /// </summary>
        string IEditConfig.GetDataModel()
        {
            _lastErrorMessage = string.Empty;
            string retVal = null;

            if (this.EnsureWorkingConfigurationCreated())
            {
                var node = _workingConfiguration.SelectSingleNode("/Configuration/Model");

                if (node != null)
                {
                    retVal = node.OuterXml;
                }
            }

            return retVal;
        }

        #endregion

        #region IConsistentConfig

        /// <summary>
        /// Merges the element children of the parsed input into the working Model element by name,
        /// runs each merged subtree's controller, then lets CheckLoadedModel subscribers accept or
        /// veto. If the parsed root is a Model element holding Pump and Valve, an existing Pump
        /// subtree is replaced and a missing Valve is appended. On acceptance the working document
        /// is copied into the consistent one; on veto the working document is set back to the copy
        /// taken before the merge.
        /// </summary>
        bool IConsistentConfig.SetInitialDataModel(string dataModelXml)
        {
            _lastErrorMessage = string.Empty;
            bool retVal = false;

            if (string.IsNullOrEmpty(dataModelXml))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "dataModelXml"));
            }

            // A copy is kept so a vetoed load can restore the previous working document.
            XmlDocument oldWorkingConfiguration = _workingConfiguration == null ? null : (XmlDocument)_workingConfiguration.Clone();
            if (this.EnsureWorkingConfigurationCreated())
            {
                // ROOT_XPATH selects the Configuration element; the relative "Model" lookup below
                // then finds its direct Model child.
                XmlElement configurationNode = _workingConfiguration.SelectSingleNode(ROOT_XPATH) as XmlElement;

                XmlElement modelNode = configurationNode.SelectSingleNode("Model") as XmlElement;

                // Built in the working document so its children can be attached without
                // ImportNode; only its children are merged, the root element itself is discarded.
                var root = CreateElementSubTree(_workingConfiguration, dataModelXml);

                foreach (XmlNode inNode in root.ChildNodes)
                {
                    XmlElement inElement = inNode as XmlElement;

                    if (inElement != null)
                    {
                        XmlElement oldNode = modelNode.SelectSingleNode(inElement.Name) as XmlElement;

                        if (oldNode != null)
                        {
                            // A fresh copy built from OuterXml is inserted instead of inElement,
                            // because moving inElement would remove it from root.ChildNodes while
                            // the foreach enumerates that collection.
                            modelNode.ReplaceChild(this.CreateElementSubTree(_workingConfiguration, inElement.OuterXml), oldNode);
                        }
                        else
                        {
                            modelNode.AppendChild(this.CreateElementSubTree(_workingConfiguration, inElement.OuterXml));
                        }

                        // Called with the incoming element, so its Name selects the controller and
                        // its text is what CheckDataModel receives; this overload throws
                        // ErrorResultException if the current visualization cannot be loaded.
                        this.CheckDependencies(inElement, inElement.OuterXml);
                    }
                }
            }

            bool changesAccepted = true;
            // Handlers run after the merge, so anything they read from the working document shows
            // the merged models; each gets a fresh InfoEventArgs and the loop stops at the first
            // rejection, so later handlers are not called.
            if (this._checkLoadedModel != null)
            {
                foreach (InfoEventHandler key in this._checkLoadedModel.GetInvocationList())
                {
                    InfoEventArgs e = new InfoEventArgs(null);
                    key(this, e);
                    if (!e.ChangesAccepted)
                    {
                        changesAccepted = false;
                        break;
                    }
                }
            }

            if (changesAccepted)
            {
                _consistentConfiguration = new XmlDocument();
                // LoadXml of the serialized text gives the consistent document its own node tree,
                // so later edits of the working document do not leak into it.
                _consistentConfiguration.LoadXml(_workingConfiguration.OuterXml);

                XmlElement firstModelNode = _workingConfiguration.SelectSingleNode(MODEL_XPATH) as XmlElement;

                // A substring test on serialized text rather than a node comparison: the flag is
                // cleared only when the input string contains the Model element's inner markup
                // character for character, so subtrees that were present before the call but
                // absent from the input set it.
                if (firstModelNode != null && dataModelXml.Contains(firstModelNode.InnerXml))
                {
                    _hwItemConfigurationModified = false;
                }
                else
                {
                    _hwItemConfigurationModified = true;
                }

                if (_configurationChangedCompletely != null)
                {
                    _configurationChangedCompletely(this, new EventArgs());
                }

                if (_valueChanged != null)
                {
                    _valueChanged(this, null);
                }

                retVal = true;
            }
            else
            {
                // Puts back the copy taken before the call, discarding the models merged above.
                _workingConfiguration = oldWorkingConfiguration;
            }

            return retVal;
        }

        /// <summary>
        /// Helper function that checks whether there are any dependency controllers for the tree corresponding to dataModelRoot which need to be consulted and if so, makes the necessary changes. 
        /// </summary>
        private void CheckDependencies(XmlElement dataModelRoot, string dataModelXml)
        {
            // Runs CheckDataModel on a whole subtree rather than CheckValue on one node, and
            // passes whatever the controller suggested straight to HandleChanges without reporting
            // a result to the caller.
            IDependencyController oDependencyController;

            // Some subtrees may not have an assigned dependency controller
            if (_dependencyControllerDict.TryGetValue(dataModelRoot.Name, out oDependencyController))
            {
                // Fresh suggestion and visualization objects for each check; both go by ref, so
                // the controller may replace them and HandleChanges receives whatever it left
                // there.
                ISuggestChanges oSuggestChanges = new SuggestChanges();

                IVisualizationMediator oVisualizationMediator = new VisualizationMediator();

                // The mediator starts from the working document's current visualization, so any
                // change the controller makes is relative to what is stored now.
                if (oVisualizationMediator.LoadFromString((this as IEditConfig).GetVisualization()) == false)
                {
                    string errMsg = NlsSupporter.FormatString(OHIConfigFramework.ErrorInVisualizationMediator, oVisualizationMediator.LastErrorMessage);
                    throw new ErrorResultException(ErrorResult.DataCorrupt, errMsg);
                }

                // Call the dependency controller for the spesified root of the data model tree for dependency check.
                oDependencyController.CheckDataModel(dataModelXml, ref oSuggestChanges, ref oVisualizationMediator);

                // Make the changes suggested by the dependency controller.
                HandleChanges(oSuggestChanges, oVisualizationMediator);
            }
        }

        /// <summary>
        /// Helper function that creates a new element tree given a string containing xml as input.
        /// </summary>
        private XmlElement CreateElementSubTree(XmlDocument document, string xmlFragment)
        {
            // Creating the fragment from the target document means the returned element already
            // belongs to that document and can go straight into AppendChild or ReplaceChild;
            // malformed xmlFragment throws XmlException.
            XmlDocumentFragment fragment = document.CreateDocumentFragment();
            fragment.InnerXml = xmlFragment;
            return XmlSupport.GetRootElement(fragment);
        }

        /// <summary>
        /// Reads the working document's Visualization element, including changes made by
        /// controllers that have not been applied; null when the element is missing.
        /// </summary>
        string IEditConfig.GetVisualization()
        {
            Logger.Write(LogCategory.ConfigFrame, "IEditConfig.GetVisualization() called");
            _lastErrorMessage = string.Empty;
            string retVal = null;

            if (this.EnsureWorkingConfigurationCreated())
            {
                var node = _workingConfiguration.SelectSingleNode("/Configuration/Visualization");

                if (node != null)
                {
                    retVal = node.OuterXml;
                }
                else
                {
                    Logger.Write(LogCategory.ConfigFrame, "Error in GetVisualization(): No Visualization node available");
                }
            }
            else
            {
                Logger.Write(LogCategory.ConfigFrame, "Error in GetVisualization(): No working configurattion set");
            }
            return retVal;
        }

        /// <summary>
        /// Commits pending SetValue edits by checking the whole working document and copying it
        /// into the consistent one. With nothing pending it reports success without checking
        /// anything or raising ConfigurationApplied.
        /// </summary>
        bool IEditConfig.ApplyConfiguration()
        {
            _lastErrorMessage = string.Empty;
            bool retVal = false;

            if (_hasUnappliedChanges)
            {
                Logger.Write(LogCategory.ConfigFrame, "Applying unapplied changes");

                // Make sure that configuration is consistent before making the working configuration
                // the consistent configuration
                if (this.CheckTotalConfiguration(_workingConfiguration))
                {
                    // CheckTotalConfiguration may have run controllers and HandleChanges, which
                    // can replace the working visualization, so this copy includes those updates;
                    // if the check fails, the edits stay pending and the method returns false.
                    XmlDocument oNewConsistentConfiguration = new XmlDocument();
                    oNewConsistentConfiguration.LoadXml(_workingConfiguration.OuterXml);
                    _consistentConfiguration = oNewConsistentConfiguration;
                    _hasUnappliedChanges = false;

                    if (_configurationApplied != null)
                    {
                        _configurationApplied(this, new EventArgs());
                    }
                    retVal = true;
                }
            }
            else
            {
                Logger.Write(LogCategory.ConfigFrame, "Applying configuration; no unapplied changes");
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Discards pending SetValue edits by replacing the working document with a parsed copy of
        /// the consistent one. If no consistent document exists yet, the working document is kept
        /// as it is, but the flag is still cleared and both events still fire.
        /// </summary>
        bool IEditConfig.CancelConfiguration()
        {
            bool retVal = false;
            _lastErrorMessage = string.Empty;

            if (_hasUnappliedChanges)
            {
                Logger.Write(LogCategory.ConfigFrame, "Canceling unapplied changes");

                // Restore state by copying _consistentConfiguration into _workingConfiguration without
                // having to worry about whether _workingConfiguration might be invalid
                if (_consistentConfiguration != null)
                {
                    XmlDocument _oNewWorkingConfiguration = new XmlDocument();
                    _oNewWorkingConfiguration.LoadXml(_consistentConfiguration.OuterXml);
                    _workingConfiguration = _oNewWorkingConfiguration;
                }

                _hasUnappliedChanges = false;

                // ValueChanged is raised before ConfigurationCancelled; both see the restored
                // working document.
                if (_valueChanged != null)
                {
                    _valueChanged(this, null);
                }

                if (_configurationCancelled != null)
                {
                    _configurationCancelled(this, new EventArgs());
                }
                retVal = true;
            }
            else
            {
                Logger.Write(LogCategory.ConfigFrame, "Cancelling configuration; no unapplied changes");
                retVal = true;
            }

            return retVal;
        }


        /// <summary>
        /// Unlike IConsistentConfig.GetConfiguration, this creates the empty Configuration skeleton
        /// on first use instead of returning null.
        /// </summary>
        string IEditConfig.GetConfiguration()
        {
            _lastErrorMessage = string.Empty;

            if (this.EnsureWorkingConfigurationCreated())
            {
                return _workingConfiguration.OuterXml;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the OuterXml of /Configuration/Model/&lt;rootName&gt; from the working document,
        /// e.g. rootName Pump selects /Configuration/Model/Pump; null when no such child exists.
        /// rootName is concatenated into the XPath as is, so it is evaluated as part of the
        /// expression.
        /// </summary>
        string IEditConfig.GetDataModel(string rootName)
        {
            string retVal = null;
            _lastErrorMessage = string.Empty;

            if (string.IsNullOrEmpty(rootName))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "rootName"));
            }

            if (this.EnsureWorkingConfigurationCreated())
            {
                System.Xml.XmlNode selectedNode = _workingConfiguration.SelectSingleNode(MODEL_XPATH + "/" + rootName);

                if (selectedNode != null)
                {
                    retVal = selectedNode.OuterXml;
                }
            }

            return retVal;
        }

        #endregion

        #region IConsistentConfig

        /// <summary>
        /// Returns the current configuration. May be modified, and may include unapplied changes.
        /// </summary>
        /// <docgen category="Methods" order="4" />
        /// <method_ref>IConsistentConfig.GetConfiguration</method_ref>
        string IConsistentConfig.GetConfiguration()
        {
            // Does not create the working document, so it returns null before any load.
            _lastErrorMessage = string.Empty;

            if (_workingConfiguration != null)
            {
                return this._workingConfiguration.OuterXml;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Set and apply the passed configuration as the current working configuration.
        /// </summary>
        /// <docgen category="Methods" order="5" />
        /// <method_ref>IConsistentConfig.SetConfiguration</method_ref>
        bool IConsistentConfig.SetConfiguration(string xmlConfiguration)
        {
            bool retVal = false;
            _lastErrorMessage = string.Empty;

            if (string.IsNullOrEmpty(xmlConfiguration))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "xmlConfiguration"));
            }

            // LoadXml throws XmlException for malformed text before any state of this manager
            // changes.
            XmlDocument oWorkingConfiguration = new XmlDocument();
            oWorkingConfiguration.LoadXml(xmlConfiguration);

            // Need to validate the configuration by itself. This will not validate the data model since no schemas are
            // in the schema dictionary yet.. the schemas are set at the IConsistentConfig.SetDataModel() call.
            // Note: This IS checking that the Visualization validates.
            if (this.CheckConfiguration(oWorkingConfiguration) && this.CheckVisualization(oWorkingConfiguration))
            {
                // The previous document is kept by reference so a veto can put it back; the new
                // one is installed before the handlers run, so getters called from a handler see
                // the new content.
                XmlDocument oOldWorkingConfiguration = _workingConfiguration;
                _workingConfiguration = oWorkingConfiguration;

                bool changesAccepted = true;
                if (this._checkLoadedModel != null)
                {
                    // Same veto rule as SetInitialDataModel: the loop stops at the first handler
                    // that clears ChangesAccepted.
                    foreach (InfoEventHandler key in this._checkLoadedModel.GetInvocationList())
                    {
                        InfoEventArgs e = new InfoEventArgs(null);
                        key(this, e);
                        if (!e.ChangesAccepted)
                        {
                            changesAccepted = false;
                            break;
                        }
                    }
                }

                if (changesAccepted)
                {
                    XmlDocument oNewConsistentConfiguration = new XmlDocument();
                    oNewConsistentConfiguration.LoadXml(_workingConfiguration.OuterXml);
                    // An independent parsed copy, as elsewhere; _hasUnappliedChanges is left as it
                    // was, while the hardware item flag is cleared because the whole configuration
                    // was replaced.
                    _consistentConfiguration = oNewConsistentConfiguration;

                    _hwItemConfigurationModified = false;

                    if (_configurationChangedCompletely != null)
                    {
                        this._configurationChangedCompletely(this, new EventArgs());
                    }

                    if (_valueChanged != null)
                    {
                        _valueChanged(this, null);
                    }

                    retVal = true;
                }
                else
                {
                    // On veto neither the consistent document nor the flags change, and the method
                    // returns false with _lastErrorMessage empty.
                    _workingConfiguration = oOldWorkingConfiguration;
                }
            }


            return retVal;
        }

        /// <summary>
        /// Gets a part of the working configuration representing a HWItem.
        /// </summary>
        /// <docgen category="Methods" order="6" />
        /// <method_ref>IConsistentConfig.GetDataModel</method_ref>
        string IConsistentConfig.GetDataModel(string rootName)
        {
            // Same lookup as the IEditConfig overload, and likewise on the working document rather
            // than the consistent one.
            string retVal = null;
            _lastErrorMessage = string.Empty;

            if (string.IsNullOrEmpty(rootName))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "rootName"));
            }

            this.EnsureWorkingConfigurationCreated();

            XmlNode oDataModel = _workingConfiguration.SelectSingleNode(MODEL_XPATH + "/" + rootName);

            if (oDataModel != null)
            {
                retVal = oDataModel.OuterXml;
            }

            return retVal;
        }

        /// <summary>
        /// Store a data model and a schema for that model in the working configuration
        /// </summary>
        /// <docgen category="Methods" order="7" />
        /// <method_ref>IConsistentConfig.SetDataModel</method_ref>
        bool IConsistentConfig.SetDataModel(string dataModelXml, string schemaXml)
        {
            // Delegates with a null controller, which also removes any controller registered
            // earlier under the same root name.
            return (this as IConsistentConfig).SetDataModel(dataModelXml, schemaXml, null);
        }

        /// <summary>
        /// Store a data model, a schema for that model in the working configuration, and a dependency controller which will be run on each change in the data model.
        /// </summary>
        /// <docgen category="Methods" order="7" />
        /// <method_ref>IConsistentConfig.SetDataModel</method_ref>
        bool IConsistentConfig.SetDataModel(string dataModelXml, string schemaXml, IDependencyController dependencyController)
        {
            // Registers a schema and controller under the root element name of the model,
            // validates the model, places it under /Configuration/Model replacing any same-named
            // subtree, and copies the working document into the consistent one. For dataModelXml
            // <Pump>...</Pump> the key is Pump, and later SetValue calls on paths under that model
            // use this schema.
            bool retVal = false;
            _lastErrorMessage = string.Empty;

            if (string.IsNullOrEmpty(dataModelXml))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "dataModelXml"));
            }

            if (string.IsNullOrEmpty(schemaXml))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "schemaXml"));
            }

            // Create an appropriate configuration document if this is the first call
            if (_workingConfiguration == null)
            {
                _workingConfiguration = new XmlDocument();
                XmlElement oConfiguration = _workingConfiguration.CreateElement("Configuration");
                _workingConfiguration.AppendChild(oConfiguration);
            }

            // Create a model element if this is the first call
            XmlNode oDataModel = _workingConfiguration.SelectSingleNode(MODEL_XPATH);
            if (oDataModel == null)
            {
                oDataModel = _workingConfiguration.CreateElement("Model");
                _workingConfiguration.DocumentElement.AppendChild(oDataModel);
            }

            // Parsed into a fragment of the working document so the root element can be attached
            // without importing; malformed text throws XmlException here.
            XmlDocumentFragment oDataModelFragment = _workingConfiguration.CreateDocumentFragment();
            oDataModelFragment.InnerXml = dataModelXml;
            XmlElement oDataModelRoot = XmlSupport.GetRootElement(oDataModelFragment);

            // Need to update schema before call to XMLSupport.IsXmlValid
            if (this.SetSchema(oDataModelRoot.Name, schemaXml) == true)
            {
                // Registered before validation, so the schema and controller stay registered even
                // when the model is rejected and ConfigException is thrown below.
                this.SetDependencyController(oDataModelRoot.Name, dependencyController);
            }
            else
            {
                _lastErrorMessage = NlsSupporter.FormatString(OHIConfigFramework.CouldNotSetSchema, oDataModelFragment.Name);
                throw new ConfigException(_lastErrorMessage);
            }

            // Validate the data model. Note that no dependency check occures 
            if (XmlSupport.IsXmlValid(dataModelXml, schemaXml) == true)
            {
                // Only a direct Model child with the same name is found, because the relative
                // XPath is evaluated from the Model element.
                XmlNode oCurrentDataModel = oDataModel.SelectSingleNode(oDataModelRoot.Name);

                if (oCurrentDataModel != null)
                {
                    // Replace old model
                    oDataModel.ReplaceChild(oDataModelRoot, oCurrentDataModel);
                    retVal = true;
                }
                else
                {
                    // Tag the new model to the end of the configuration
                    oDataModel.AppendChild(oDataModelRoot);
                    retVal = true;
                }

                // Set even when the model text is unchanged; the consistent copy below also
                // carries any pending SetValue edits from the working document with it.
                _hwItemConfigurationModified = true;

                XmlDocument oNewConsistentConfiguration = new XmlDocument();
                oNewConsistentConfiguration.LoadXml(_workingConfiguration.OuterXml);
                _consistentConfiguration = oNewConsistentConfiguration;

                if (_configurationChangedCompletely != null)
                {
                    this._configurationChangedCompletely(this, new EventArgs());
                }

                if (_valueChanged != null)
                {
                    _valueChanged(this, null);
                }
            }
            else
            {
                // An invalid model throws with the validator's message, so this method returns
                // true or throws.
                _lastErrorMessage = XmlSupport.LastErrorMessage;
                throw new ConfigException(_lastErrorMessage);
            }

            return retVal;
        }

        /// <summary>
        /// Remove the subtree corresponding to the HWitem
        /// </summary>
        /// <docgen category="Methods" order="8" />
        /// <method_ref>IConsistentConfig.RemoveDataModel</method_ref>
        bool IConsistentConfig.RemoveDataModel(string rootName)
        {
            // Deletes /Configuration/Model/<rootName> from the working document only; the schema
            // and controller entries for that name stay registered, the consistent document keeps
            // the subtree until a later copy, and ValueChanged is not raised.
            bool retVal = false;
            _lastErrorMessage = string.Empty;

            if (string.IsNullOrEmpty(rootName))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "rootName"));
            }

            XmlNode oDataModel = _workingConfiguration.SelectSingleNode(MODEL_XPATH + "/" + rootName);

            if (oDataModel != null)
            {
                oDataModel.ParentNode.RemoveChild(oDataModel);
                retVal = true;

                _hwItemConfigurationModified = true;

                if (_configurationChangedCompletely != null)
                {
                    this._configurationChangedCompletely(this, new EventArgs());
                }
            }
            else
            {
                _lastErrorMessage = NlsSupporter.FormatString(OHIConfigFramework.XPathNoMatchingNode, MODEL_XPATH + "/" + rootName);
            }


            return retVal;
        }

        /// <summary>
        /// Stores a visualazation in the working configuration
        /// </summary>
        /// <docgen category="Methods" order="9" />
        /// <method_ref>IConsistentConfig.SetVisualization</method_ref>
        bool IConsistentConfig.SetVisualization(string visualizationXml)
        {
            // Stores a visualization after passing it through VisualizationMediator, so the stored
            // XML is the mediator's own serialization, then copies the result into the consistent
            // document. A null or empty argument stores the output of a freshly created mediator
            // instead.
            bool retVal = false;
            _lastErrorMessage = string.Empty;

            string visualizationToUse = visualizationXml;

            if (string.IsNullOrEmpty(visualizationXml))
            {
                visualizationToUse = (new VisualizationMediator()).WriteToString();
            }


            // Create an appropriate configuration document if this is the first call
            if (_workingConfiguration == null)
            {
                _workingConfiguration = new XmlDocument();
                System.Xml.XmlElement oConfiguration = _workingConfiguration.CreateElement("Configuration");
                _workingConfiguration.AppendChild(oConfiguration);
            }

            // Create a visualization element if this is the first call
            XmlNode oVisualization = _workingConfiguration.SelectSingleNode(VISUALIZATION_XPATH);
            if (oVisualization == null)
            {
                // Created empty so the ReplaceChild below always has a node to replace.
                oVisualization = _workingConfiguration.CreateElement("Visualization");
                _workingConfiguration.DocumentElement.AppendChild(oVisualization);
            }

            IVisualizationMediator oMediator = new VisualizationMediator();

            if (oMediator.LoadFromString(visualizationToUse) == true)
            {
                XmlDocumentFragment oFragment = _workingConfiguration.CreateDocumentFragment();
                oFragment.InnerXml = oMediator.WriteToString();
                XmlElement oNewVisualizationRoot = XmlSupport.GetRootElement(oFragment);

                // Replaces the element in place under the Configuration root, keeping its position
                // among the siblings.
                _workingConfiguration.DocumentElement.ReplaceChild(oNewVisualizationRoot, oVisualization);

                retVal = true;

                // As in SetDataModel, this copy also carries any pending SetValue edits into the
                // consistent document.
                XmlDocument oNewConsistentConfiguration = new XmlDocument();
                oNewConsistentConfiguration.LoadXml(_workingConfiguration.OuterXml);
                _consistentConfiguration = oNewConsistentConfiguration;

                if (_configurationChangedCompletely != null)
                {
                    this._configurationChangedCompletely(this, new EventArgs());
                }

            }
            else
            {
                // Text the mediator cannot load throws ErrorResultException with DataCorrupt; by
                // then an empty Visualization element may already have been added to the working
                // document above.
                _lastErrorMessage = oMediator.LastErrorMessage;
                throw new ErrorResultException(ErrorResult.DataCorrupt, NlsSupporter.FormatString(OHIConfigFramework.ErrorInVisualizationMediator, oMediator.LastErrorMessage));
            }

            return retVal;
        }

        /// <summary>
        /// Gets the current visualization describing how hardware configuration items are to be 
        /// visualized.
        /// </summary>
        /// <docgen category="Methods" order="10" />
        /// <method_ref>IConsistentConfig.GetVisualization</method_ref>
        string IConsistentConfig.GetVisualization()
        {
            // Reads the consistent document, so visualization changes made while editing show up
            // here only after an apply or a load copies them over.
            Logger.Write(LogCategory.ConfigFrame, "IConsistentConfig.GetVisualization() called");
            _lastErrorMessage = string.Empty;
            string retVal = null;

            var node = _consistentConfiguration.SelectSingleNode("/Configuration/Visualization");

            if (node != null)
            {
                retVal = node.OuterXml;
            }
            else
            {
                Logger.Write(LogCategory.ConfigFrame, "Error in GetVisualization(): No Visualization node available");
            }


            return retVal;
        }

        /// <summary>
        /// Returns only the model part of the configuration.
        /// </summary>
        /// <docgen category="Methods" order="11" />
        /// <method_ref>IConsistentConfig.GetDataModel</method_ref>
        string IConsistentConfig.GetDataModel()
        {
            // Requires a consistent document to exist, throwing ConfigException otherwise, and
            // then returns the Model element of the working document.
            string retVal = null;
            _lastErrorMessage = string.Empty;

            this.EnsureConsistentConfigurationCreated();

            System.Xml.XmlNode selectedNode = _workingConfiguration.SelectSingleNode(MODEL_XPATH);

            if (selectedNode != null)
            {
                retVal = selectedNode.OuterXml;
            }

            return retVal;
        }

        /// <summary>
        /// Get a value from the consistent configuration
        /// </summary>
        /// <docgen category="Methods" order="12" />
        /// <method_ref>IConsistentConfig.GetValue</method_ref>
        bool IConsistentConfig.GetValue(string xPath, out string value)
        {
            // Reads the consistent document, so it returns the applied value even while an edit of
            // the same node is pending; the value follows the same InnerXml rule as the
            // IEditConfig overload.
            bool retVal = false;
            _lastErrorMessage = string.Empty;
            value = null;

            if (string.IsNullOrEmpty(xPath))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "xPath"));
            }

            var node = _consistentConfiguration.SelectSingleNode(xPath);

            if (node != null)
            {
                value = node.InnerXml;
                retVal = true;
            }
            else
            {
                _lastErrorMessage = NlsSupporter.FormatString(OHIConfigFramework.XPathNoMatchingNode, xPath);
            }

            return retVal;
        }

        #endregion

        #region Private methods



        #region consistency checks

        /// <summary>
        /// Throws instead of creating: the consistent document is only produced by an accepted
        /// load, SetDataModel, SetVisualization or ApplyConfiguration.
        /// </summary>
        private void EnsureConsistentConfigurationCreated()
        {
            if (_consistentConfiguration == null)
            {
                throw new ConfigException(OHIConfigFramework.CreateConsistentConfigurationFirst);
            }
        }

        /// <summary>
        /// Ensures that _workingConfiguration exists. If it does not, it is created and
        /// the unapplied changes flag is reset.
        /// </summary>
        /// <returns>true if the _workingConfiguration exists, false otherwise</returns>
        private bool EnsureWorkingConfigurationCreated()
        {
            // retVal is never changed, so callers always receive true and the document exists
            // afterwards.
            var retVal = true;

            if (_workingConfiguration == null)
            {
                // Builds the Configuration root with empty Model and Visualization children, the
                // layout that MODEL_XPATH, VISUALIZATION_XPATH and the getters expect.
                _workingConfiguration = new XmlDocument();
                XmlElement oConfiguration = _workingConfiguration.CreateElement("Configuration");
                _workingConfiguration.AppendChild(oConfiguration);

                XmlNode oDataModel = _workingConfiguration.SelectSingleNode(MODEL_XPATH);
                if (oDataModel == null)
                {
                    oDataModel = _workingConfiguration.CreateElement("Model");
                    _workingConfiguration.DocumentElement.AppendChild(oDataModel);
                }

                XmlNode oVisualization = _workingConfiguration.SelectSingleNode(VISUALIZATION_XPATH);
                if (oVisualization == null)
                {
                    oVisualization = _workingConfiguration.CreateElement("Visualization");
                    _workingConfiguration.DocumentElement.AppendChild(oVisualization);
                }

                // A brand-new document cannot carry pending edits, so the flag is cleared along
                // with it.
                _hasUnappliedChanges = false;
            }

            return retVal;
        }

        private bool CheckTotalConfiguration(XmlDocument configuration)
        {
            // Checks the Configuration schema first and, only if it passes, the visualization and
            // the data models. Both of those run even when the visualization check fails, so a
            // message set by the data model check replaces the visualization message.
            bool retVal = false;
            bool modelsChecked = false;

            if (configuration == null)
            {
                throw new ArgumentNullException(NlsSupporter.FormatString(OHIConfigFramework.NullReferenceException, "configuration"));
            }

            retVal = this.CheckConfiguration(configuration);

            if (retVal)
            {
                bool visualizationChecked = this.CheckVisualization(configuration);
                modelsChecked = this.CheckDataModel(configuration);
                retVal = visualizationChecked && modelsChecked;
            }

            return retVal;
        }

        /// <summary>
        /// Validates the full serialized document against the schema named by
        /// _configurationSchemaResourceName; on failure the message is copied from XmlSupport.
        /// </summary>
        public bool CheckConfiguration(XmlDocument configuration)
        {
            bool retVal = false;

            if (configuration == null)
            {
                throw new ArgumentNullException(NlsSupporter.FormatString(OHIConfigFramework.NullReferenceException, "configuration"));
            }

            if (XmlSupport.IsXmlStringValid(configuration.OuterXml, this._configurationSchemaResourceName) == true)
            {
                retVal = true;
            }
            else
            {
                _lastErrorMessage = XmlSupport.LastErrorMessage;
            }

            return retVal;
        }

        private bool CheckVisualization(XmlDocument configuration)
        {
            // Returns true when there is no Visualization element. Otherwise the element has to
            // load into a VisualizationMediator and pass its schema check; a load failure returns
            // false without setting _lastErrorMessage.
            bool retVal = false;

            if (configuration == null)
            {
                throw new ArgumentNullException(NlsSupporter.FormatString(OHIConfigFramework.NullReferenceException, "configuration"));
            }

            XmlNode visualizationNode = configuration.SelectSingleNode(VISUALIZATION_XPATH);

            if (visualizationNode != null)
            {
                IVisualizationMediator oMediator = new VisualizationMediator();

                if (oMediator.LoadFromString(visualizationNode.OuterXml) == true)
                {
                    if (oMediator.CheckAgainstSchema() == true)
                    {
                        retVal = true;
                    }
                    else
                    {
                        this._lastErrorMessage = oMediator.LastErrorMessage;
                    }
                }
            }
            else
            {
                retVal = true;
            }

            return retVal;
        }

        private bool CheckDataModel(XmlDocument configuration)
        {
            // Checks each Model child in document order: it needs a registered schema, must
            // validate against it and, with a controller registered, must pass CheckDataModel and
            // have its suggestions accepted by HandleChanges. The loop stops at the first failing
            // child. A missing Model element counts as valid, but a Model element with no children
            // leaves retVal false.
            bool retVal = false;

            if (configuration == null)
            {
                throw new ArgumentNullException(NlsSupporter.FormatString(OHIConfigFramework.NullReferenceException, "configuration"));
            }

            XmlNode model = configuration.SelectSingleNode(MODEL_XPATH);

            if (model != null)
            {
                foreach (XmlNode modelNode in model.ChildNodes)
                {
                    string schema = null;

                    // Every child node, including comment or whitespace nodes, is looked up by its
                    // Name, and one without a schema throws ConfigException instead of returning
                    // false.
                    if (_schemaDict.TryGetValue(modelNode.Name, out schema) == true)
                    {
                        if (XmlSupport.IsXmlValid(modelNode.OuterXml, schema) == true)
                        {
                            IDependencyController oDependencyController;

                            if (_dependencyControllerDict.TryGetValue(modelNode.Name, out oDependencyController) == true)
                            {
                                // Dependency check model

                                ISuggestChanges oSuggestedChanges = new SuggestChanges();
                                IVisualizationMediator oVisMediator = new VisualizationMediator();

                                // The visualization is loaded only when the working document has
                                // one; otherwise the controller receives a newly created mediator
                                // with nothing loaded.
                                if (string.IsNullOrEmpty((this as IEditConfig).GetVisualization()) == false)
                                {
                                    oVisMediator.LoadFromString((this as IEditConfig).GetVisualization());
                                }

                                // Here the controller's verdict counts, and its error text is
                                // copied when it rejects the model.
                                if (oDependencyController.CheckDataModel(modelNode.OuterXml, ref oSuggestedChanges, ref oVisMediator) == true)
                                {
                                    // HandleChanges may already have replaced the working
                                    // Visualization element even when it returns false.
                                    if (this.HandleChanges(oSuggestedChanges, oVisMediator) == true)
                                    {
                                        retVal = true;
                                    }
                                    else
                                    {
                                        retVal = false;
                                    }
                                }
                                else
                                {
                                    retVal = false;
                                    _lastErrorMessage = oDependencyController.LastErrorMessage;
                                }
                            }
                            else
                            {
                                retVal = true;
                            }
                        }
                        else
                        {
                            retVal = false;
                            _lastErrorMessage = XmlSupport.LastErrorMessage;
                        }
                    }
                    else
                    {
                        retVal = false;
                        _lastErrorMessage = NlsSupporter.FormatString(OHIConfigFramework.NoSchemaSet, modelNode.Name);
                        throw new ConfigException(_lastErrorMessage);
                    }

                    if (retVal == false)
                    {
                        break;
                    }
                }
            }
            else
            {
                retVal = true;
            }

            return retVal;
        }

        #endregion

        #region private helpers

        /// <summary>
        /// Sets the schema for the passed root name. It is recommended to always set the root to a
        /// HWItem, but this is not checked in any way.
        /// </summary>
        /// <param name="rootName">Root name to set the schema for. HWItem recommended.</param>
        /// <param name="schemaXml">String containing the schema.</param>
        /// <returns>true iff successful, false otherwise.</returns>
        private bool SetSchema(string rootName, string schemaXml)
        {
            // Replaces any schema already stored under rootName; the method always returns true
            // once the arguments pass.
            if (string.IsNullOrEmpty(rootName))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "rootName"));
            }

            if (string.IsNullOrEmpty(schemaXml))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "schemaXml"));
            }


            if (_schemaDict == null)
            {
                _schemaDict = new Dictionary<string, string>();
            }

            // Removing then adding gives the same result as assigning through the indexer.
            if (this._schemaDict.ContainsKey(rootName) == true)
            {
                _schemaDict.Remove(rootName);
            }

            _schemaDict.Add(rootName, schemaXml);

            return true;
        }

        private bool SetDependencyController(string rootName, IDependencyController dependencyController)
        {
            if (string.IsNullOrEmpty(rootName))
            {
                throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "rootName"));
            }

            if (_dependencyControllerDict == null)
            {
                _dependencyControllerDict = new Dictionary<string, IDependencyController>();
            }

            if (this._dependencyControllerDict.ContainsKey(rootName) == true)
            {
                _dependencyControllerDict.Remove(rootName);
            }

            // A null controller leaves the name without an entry, so later checks for that subtree
            // are skipped.
            if (dependencyController != null)
            {
                _dependencyControllerDict.Add(rootName, dependencyController);
            }

            return true;
        }

        private bool CheckDependencies(string dataModelRoot, string dataModelXml, string xPath, string currentValue)
        {
            // Asks the controller registered for dataModelRoot whether the edit at xPath is
            // acceptable, giving it the serialized subtree after the edit and the value before it;
            // with no controller the edit is accepted.
            bool retVal = false;
            IDependencyController oDependencyController;

            // Some subtrees may not have an assigned dependency controller
            if (_dependencyControllerDict.TryGetValue(dataModelRoot, out oDependencyController) == true)
            {
                ISuggestChanges oSuggestChanges = new SuggestChanges();

                IVisualizationMediator oVisualizationMediator = new VisualizationMediator();

                // Throws ErrorResultException with DataCorrupt when the working visualization
                // cannot be loaded into the mediator, and that exception leaves SetValue too.
                if (oVisualizationMediator.LoadFromString((this as IEditConfig).GetVisualization()) == false)
                {
                    string errMsg = NlsSupporter.FormatString(OHIConfigFramework.ErrorInVisualizationMediator, oVisualizationMediator.LastErrorMessage);
                    throw new ErrorResultException(ErrorResult.DataCorrupt, errMsg);
                }

                if (oDependencyController.CheckValue(dataModelXml, xPath, currentValue, ref oSuggestChanges, ref oVisualizationMediator) == true)
                {
                    // The edit stands whatever HandleChanges returns; its verdict only decides the
                    // outcome inside CheckDataModel.
                    this.HandleChanges(oSuggestChanges, oVisualizationMediator);
                    _hwItemConfigurationModified = true;
                    _hasUnappliedChanges = true;
                    retVal = true;
                }
                else
                {
                    _lastErrorMessage = oDependencyController.LastErrorMessage;

                    if (this._validationFailed != null)
                    {
                        this._validationFailed(this, new InfoEventArgs(this._lastErrorMessage));
                    }
                }
            }
            else
            {
                retVal = true;
            }

            return retVal;
        }



        private bool HandleChanges(ISuggestChanges suggestedChanges, IVisualizationMediator visMediator)
        {
            // Applies a controller's visualization change to the working document, then offers it
            // and any suggested value changes to their subscribers, calling every subscriber even
            // after a rejection. When there are suggested changes, the result reflects only the
            // value-change subscribers and replaces the visualization verdict, e.g. a rejected
            // visualization followed by accepted suggestions returns true.
            bool retVal = true;

            if (suggestedChanges == null)
            {
                throw new ArgumentNullException(NlsSupporter.FormatString(OHIConfigFramework.NullReferenceException, "suggestedChanges"));
            }

            if (visMediator == null)
            {
                throw new ArgumentNullException(NlsSupporter.FormatString(OHIConfigFramework.NullReferenceException, "visMediator"));
            }

            if (visMediator.IsVisualizationModified)
            {
                // The new visualization is written into the working document before subscribers
                // are asked, and a rejection does not put the old one back.
                string oNewVisualization = visMediator.WriteToString();

                XmlNode oOldVisualization = _workingConfiguration.SelectSingleNode(VISUALIZATION_XPATH);

                XmlDocumentFragment oFragment = _workingConfiguration.CreateDocumentFragment();
                oFragment.InnerXml = oNewVisualization;

                // Replace old visualization with changed visualization
                _workingConfiguration.DocumentElement.ReplaceChild(XmlSupport.GetRootElement(oFragment), oOldVisualization);

                bool changesAccepted = true;
                if (this._visualizationChanged != null)
                {
                    foreach (InfoEventHandler key in this._visualizationChanged.GetInvocationList())
                    {
                        // Each subscriber gets its own args carrying the new visualization XML, so
                        // one handler's ChangesAccepted does not leak into the next.
                        InfoEventArgs e = new InfoEventArgs(oNewVisualization);
                        key(this, e);

                        if (e.ChangesAccepted == false)
                        {
                            changesAccepted = false;
                        }
                    }
                }
                retVal = changesAccepted;
            }


            if (suggestedChanges.HasChanges)
            {
                bool changesAccepted = true;
                if (this._valueChangeSuggested != null)
                {
                    // The suggestion text is fetched once and shared by all subscribers; with no
                    // subscribers the changes count as accepted.
                    string changes = suggestedChanges.GetSuggestedChanges();

                    foreach (InfoEventHandler key in this._valueChangeSuggested.GetInvocationList())
                    {
                        InfoEventArgs e = new InfoEventArgs(changes);
                        key(this, e);

                        if (e.ChangesAccepted == false)
                        {
                            changesAccepted = false;
                        }
                    }
                }

                retVal = changesAccepted;
            }

            return retVal;
        }

        #endregion




        #endregion

        #endregion methods
        #region additional constants
        /// <summary>
        /// Absolute paths into either document; the model path is combined with a root name, as in
        /// MODEL_XPATH + "/" + rootName.
        /// </summary>
        private const string ROOT_XPATH = "/Configuration";
        private const string MODEL_XPATH = "/Configuration/Model";
        private const string VISUALIZATION_XPATH = "/Configuration/Visualization";


        #endregion additional constants
    }
}
