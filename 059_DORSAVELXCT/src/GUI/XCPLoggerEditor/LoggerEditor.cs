/*
 * Shows the XCP logger settings of the assigned configuration as a key/value grid on a tab, lets
 * the user edit them, and can list how each setting differs from another configuration or from the
 * hardware configuration. Setting Configuration wires the configuration's create, load, download
 * and upload events and the logger's modification event to UpdateGrid, then fills the comparison
 * combo box and the grid. UpdateGrid writes one row per property in a fixed order and inserts a
 * red read-only row below any property that differs from the compared logger. Each value cell's
 * Tag holds an Action<string> from _dataModificationActions, and the grid's edit callbacks go
 * through ApplyValue, which runs that action with the edited text. _displayFeatureMap turns
 * localized choice texts back into boolean strings or enum member names before they are parsed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Tabbing;
using FunctionLibrary;
using DORSAVEL.XCT.CommonFiles;

using QuaneRix.FeatureToggle;

namespace DORSAVEL.XCT.GUI.XCPLoggerEditor
{
    public partial class LoggerEditor : UserControl, ITabPage, IConfigAssignment
    {
        #region Constants
        /// <summary>
        /// ID under which the constructor registers this control for online help.
        /// </summary>
        const string ONLINE_HELP_ID = "XcpLogger";

        /// <summary>
        /// Template handed to the StringResourceHandler that loads the localized texts for property
        /// names, enum member names and the two boolean strings.
        /// </summary>
        const string RESOURCE_ID_TEMPLATE = "Text.LoggerEditor.{0}";
        /// <summary>
        /// Names of the two Enabled choices; their localized texts go into _displayFeatureMap so a
        /// picked text can be turned back into a string Boolean.Parse accepts.
        /// </summary>
        const string TRUE_STRING = "True";
        const string FALSE_STRING = "False";

        /// <summary>
        /// Keys are written to column 2 and values to column 3; column 1 is never written by this
        /// class.
        /// </summary>
        const int COLUMN_COUNT = 3;
        const int KEY_COL_INDEX = 2;
        const int VALUE_COL_INDEX = 3;

        /// <summary>
        /// Property positions, used as keys of _propertyIndexMap and _dataModificationActions. They
        /// equal grid rows only when no difference rows sit above them, so UpdateGrid counts rows
        /// separately.
        /// </summary>
        const int POSITION_ENABLED = 1;
        const int POSITION_PROTOCOL = 2;
        const int POSITION_TRANSPORT_LAYER = 3;
        const int POSITION_MULTICAST_ADDRESS = 4;
        const int POSITION_MULTICAST_PORT = 5;
        const int POSITION_START_CONDITION = 6;
        const int POSITION_DEBUG_LOG_LEVEL = 7;
        const int POSITION_CONFIG_MODE = 8;

        /// <summary>
        /// Each name is both the resource name of the row label and the key looked up in the
        /// dictionary returned by InstanceComparer.GetDifferences.
        /// </summary>
        const string EnabledPropertyName = "Enabled";
        const string ProtocolPropertyName = "Protocol";
        const string TransportLayerPropertyName = "TransportLayer";
        const string MulticastAddressPropertyName = "MulticastAddress";
        const string MulticastPortPropertyName = "MulticastPort";
        const string StartConditionPropertyName = "StartCondition";
        const string DebugLogPropertyName = "DebugLog";
        const string ConfigModePropertyName = "ConfigMode";
        #endregion // Constants

        #region Attributes
        /// <summary>
        /// _comparedConfiguration is the configuration picked in the combo box, the hardware
        /// configuration, or null when no comparison is selected.
        /// </summary>
        IConfiguration _configuration;
        IConfiguration _comparedConfiguration;

        /// <summary>
        /// Taken from _configuration.ConfigData in the Configuration setter; every row reads from
        /// it and every edit action writes to it.
        /// </summary>
        IXcpLogger _xcpLogger;
        IWorkspace _workspace;

        StringResourceHandler _resourceHandler;

        /// <summary>
        /// Holds the logger's Enabled value while the logger is hidden; null means nothing is
        /// saved. See UpdateVisibility.
        /// </summary>
        bool? _enabledState = null;
        /// <summary>
        /// Set by the first load event and never reset, so only that first load refreshes through
        /// the load handler.
        /// </summary>
        bool _afterConfigLoaded = false;

        /// <summary>
        /// Property name to position; its Count is the number of grid rows before difference rows
        /// are added.
        /// </summary>
        Dictionary<string, int> _propertyIndexMap;
        /// <summary>
        /// Localized display text to the internal name (a boolean string or an enum member name) it
        /// was loaded from.
        /// </summary>
        Map<string, string> _displayFeatureMap = new Map<string, string>();
        /// <summary>
        /// Position to the action that writes an edited text into the logger; UpdateGrid stores
        /// these actions in the value cells' Tags.
        /// </summary>
        Map<int, Action<string>> _dataModificationActions = new Map<int, Action<string>>();
        #endregion // Attributes

        #region Constructors
        public LoggerEditor()
        {
            // Controls must exist before InitializeCustom sets the label text and configures the
            // grid.
            InitializeComponent();

            InitializeCustom();

            OnlineHelpLaunch.RegisterControl(this, ONLINE_HELP_ID);

            // Detaching on dispose keeps the workspace from calling back into a disposed control
            // through its event handlers.
            Disposed += delegate
            {
                CleanUpContent();
            };
        }
        #endregion // Constructors

        #region Additional Properties
        /// <summary>
        /// Null when no configuration or no device is assigned; UpdateComboBox offers the hardware
        /// comparison only when it is not null.
        /// </summary>
        IConfiguration HardwareConfiguration
        {
            get
            {
                IConfiguration hardwareConfig = null;
                if (_configuration != null && _configuration.Device != null)
                {
                    hardwareConfig = _configuration.Device.HardwareConfiguration;
                }
                return hardwareConfig;
            }
        }
        #endregion // Additional Properties

        void CleanUpContent()
        {
            // Reads the workspace again from the proxy and removes the two handlers that
            // InitializeCustom added.
            _workspace = WorkspaceProxy.Workspace;
            if (_workspace != null)
            {
                _workspace.UserModeChanged -= OnUserModeChanged;
                _workspace.OnChangeConfigListEventHandler -= OnChangeConfigList;
            }
        }

        #region Callbacks
        void OnUserModeChanged(object sender, EventArgs arg)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// The list of configurations changed, so the grid is redrawn.
        /// </summary>
        void OnChangeConfigList(object sender, EventArgs args)
        {
            UpdateGrid();
        }
        #endregion // Callbacks

        #region Own Functions
        void InitializeCustom()
        {
            // The grid and the edit actions are set up here before the workspace handlers are
            // attached, since those handlers call UpdateGrid, which reads _propertyIndexMap and
            // the actions.
            lblShowDifferences.Text = ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.ShowDifferences");
            _resourceHandler = new StringResourceHandler(RESOURCE_ID_TEMPLATE, ServiceProxy.ResourceService);
            InitializeGrid();
            InitializeDataModificationActions();

            _workspace = WorkspaceProxy.Workspace;
            if (_workspace != null)
            {
                _workspace.UserModeChanged += OnUserModeChanged;
                _workspace.OnChangeConfigListEventHandler += OnChangeConfigList;
            }

            // Keys by the localized text, so an edit that returns, say, the localized text of
            // "True" maps back to "True" for Boolean.Parse.
            Action<string> addNameToList = delegate(string name) { _displayFeatureMap[_resourceHandler.LoadString(name), false] = name; };
            Action<string[]> addNamesToList = delegate(string[] names)
                {
                    foreach (string name in names)
                    {
                        addNameToList(name);
                    }
                };

            addNameToList(TRUE_STRING);
            addNameToList(FALSE_STRING);
            addNamesToList(Enum.GetNames(typeof(XcpLoggerProtocol)));
            addNamesToList(Enum.GetNames(typeof(XcpLoggerTransportLayer)));
            addNamesToList(Enum.GetNames(typeof(XcpLoggerStartCondition)));
            // ConfigMode names are added only with the feature toggle on, matching the ConfigMode
            // row added in InitializeGrid and UpdateGrid.
            if (new FeatureToggle("ETKSW_7182_PersistentLoggerCfg").Value)
            {
                addNamesToList(Enum.GetNames(typeof(XCPLoggerConfigMode)));
            }
        }
        #endregion // Own Functions

        #region ITabPage Implementation
        public object Interior { get { return this; } }
        public object TabIcon { get { return null; } }
        public string TabText { get { return ServiceProxy.ResourceService.LoadString("Text.LoggerEditor.TabText"); } }
        /// <summary>
        /// Fixed tab order position.
        /// </summary>
        public int TabPosition { get { return 4; } }
        public string Tooltip { get { return null; } }

        /// <summary>
        /// Raised by UpdateVisibility with true only when the model supports the logger and the
        /// workspace is in test mode.
        /// </summary>
        public event TabPageVisibilityHandler VisibilityChanged;
        #endregion

        #region IConfigAssignment Implementation
        public IConfiguration Configuration
        {
            get { return _configuration; }
            // Handlers are attached to each configuration assigned here; a null value only clears
            // _configuration and leaves _xcpLogger and the grid as they were.
            set
            {
                _configuration = value;

                if (_configuration != null)
                {
                    // A newly created configuration needs both a redraw and a visibility check;
                    // download, upload and logger modifications only redraw.
                    _configuration.AfterCreateConfigEventHandler += delegate(IConfiguration sender, EventArgs e)
                    {
                        UpdateGrid();
                        UpdateVisibility();
                    };
                    _configuration.AfterLoadConfigEventHandler += delegate(IConfiguration sender, EventArgs e)
                    {
                        if (!_afterConfigLoaded)
                        {
                            UpdateGrid();
                            UpdateVisibility();
                            _afterConfigLoaded = true;
                        }
                    };
                    _configuration.AfterDownloadConfigEventHandler += delegate(IConfiguration sender, EventArgs e)
                    {
                        UpdateGrid();
                    };
                    _configuration.AfterUploadConfigEventHandler += delegate(IConfiguration sender, EventArgs e)
                    {
                        UpdateGrid();
                    };

                    // The logger of a non-null configuration is dereferenced at once, so
                    // ConfigData and XcpLogger must be set when Configuration is assigned.
                    _xcpLogger = _configuration.ConfigData.XcpLogger;
                    _xcpLogger.ModificationController.OnModifiedEventHandler += delegate(IModifiable sender, IModificationEventArgs e)
                    {
                        UpdateGrid();
                    };

                    // Fills the combo box before the grid, since the combo box rebuild may redraw
                    // the grid itself.
                    UpdateUI();
                }
            }
        }

        /// <summary>
        /// Hides the logger unless the model supports it and the workspace is in test mode, forcing
        /// Enabled to false while hidden and restoring it later. Example: Enabled is true and the
        /// mode changes, so _enabledState becomes true and Enabled false; a second hidden call
        /// keeps the saved true instead of saving false; back in test mode Enabled is set to true,
        /// the saved value cleared and the grid redrawn. Nothing happens, and no event is raised,
        /// while ModelData is null.
        /// </summary>
        void UpdateVisibility()
        {
            if (_configuration.ModelData != null)
            {
                bool loggerSupported = _configuration.ModelData.VisualParameters.LoggerSupported
                    && _workspace.Mode == UserMode.TestMode;
                if (loggerSupported)
                {
                    if (_enabledState != null)
                    {
                        _xcpLogger.Enabled = (bool)_enabledState;
                        _enabledState = null;
                        UpdateGrid();
                    }
                }
                else
                {
                    if (_enabledState == null)
                    {
                        _enabledState = _xcpLogger.Enabled;
                    }
                    _xcpLogger.Enabled = false;
                }

                if (VisibilityChanged != null)
                    VisibilityChanged(this, loggerSupported);
            }
        }

        void UpdateUI()
        {
            UpdateComboBox();
            UpdateGrid();
        }
        #endregion // IConfigAssignment Implementation

        #region ConfigFeatureEditor adaptions

        /// <summary>
        /// Rebuilds the comparison list as: no comparison, the hardware configuration if present,
        /// then the identifier of every other compatible configuration of every workspace project,
        /// and reselects the earlier choice when it is still listed.
        /// </summary>
        void UpdateComboBox()
        {
            _cbDifferences.BeginUpdate();

            try
            {
                // Saved before Clear so the selection can be restored after the rebuild.
                string previousSelection = _cbDifferences.Text;
                _cbDifferences.Items.Clear();

                _cbDifferences.Items.Add(ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.NoComparison"));
                if (HardwareConfiguration != null)
                {
                    _cbDifferences.Items.Add(ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.CompareToHardware"));
                }

                if (_configuration != null && _configuration.Available && _configuration.ModelData != null)
                {
                    foreach (IProject project in WorkspaceProxy.Workspace.Projects)
                    {
                        foreach (IConfiguration compareConfig in project.Configurations)
                        {
                            // The configuration itself and those checked as Incompatible are left
                            // out; every other exchangeability state is listed.
                            if (compareConfig != _configuration &&
                                _configuration.CheckExchangeability(compareConfig) != ExchangeabilityState.Incompatible)
                            {
                                _cbDifferences.Items.Add(compareConfig.Identifier);
                            }
                        }
                    }
                }
                
                //restore selection
                bool found = false;
                string noComparisonString = ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.NoComparison");
                // Defaults to no comparison, then switches back to the earlier text if one of the
                // new items matches it.
                _cbDifferences.Text = noComparisonString;
                foreach (object item in _cbDifferences.Items)
                {
                    if ((string)item == previousSelection)
                    {
                        _cbDifferences.Text = previousSelection;
                        found = true;
                        break;
                    }
                }
                // The earlier choice is gone, so the grid is redrawn.
                if (!found)//if the selected configuration no longer exists
                {
                    UpdateGrid();
                }
            }
            catch (Exception exception)
            {
                ServiceProxy.Logging.AddEntry(exception);
            }

            // Reached after both success and a caught exception, since the catch takes every
            // Exception, so updating is always resumed.
            _cbDifferences.EndUpdate();
        }
        #endregion

        #region Logger specific adaptions
        void InitializeGrid()
        {
            // Holds seven entries, or eight with the feature toggle on; this count is the base row
            // count of the grid.
            _propertyIndexMap = new Dictionary<string, int>();
            _propertyIndexMap.Add(EnabledPropertyName, POSITION_ENABLED);
            _propertyIndexMap.Add(ProtocolPropertyName, POSITION_PROTOCOL);
            _propertyIndexMap.Add(TransportLayerPropertyName, POSITION_TRANSPORT_LAYER);
            _propertyIndexMap.Add(MulticastAddressPropertyName, POSITION_MULTICAST_ADDRESS);
            _propertyIndexMap.Add(MulticastPortPropertyName, POSITION_MULTICAST_PORT);
            _propertyIndexMap.Add(StartConditionPropertyName, POSITION_START_CONDITION);
            _propertyIndexMap.Add(DebugLogPropertyName, POSITION_DEBUG_LOG_LEVEL);

            if (new FeatureToggle("ETKSW_7182_PersistentLoggerCfg").Value)
            {
                _propertyIndexMap.Add(ConfigModePropertyName, POSITION_CONFIG_MODE);
            }
            
            // The column count is set before the shared grid setup runs.
            _gridControl.ColCount = COLUMN_COUNT;
            GridFunctions.SetupGrid(_gridControl);
        }

        /// <summary>
        /// Redraws every row from _xcpLogger. Example with seven properties and an enabled logger
        /// whose differences are Protocol and MulticastPort: RowCount is 7 + 2 = 9, rows run
        /// Enabled 1, Protocol 2, its difference 3, TransportLayer 4, MulticastAddress 5,
        /// MulticastPort 6, its difference 7, StartCondition 8, DebugLog 9. If this logger is
        /// disabled and the compared one enabled, RowCount is 8 and only the Enabled difference is
        /// shown.
        /// </summary>
        void UpdateGrid()
        {
            _gridControl.BeginUpdate();
            
            _gridControl.RowCount = _propertyIndexMap.Count;
            // Stays empty without a comparison, so every ContainsKey check below is false.
            Dictionary<string, string> differences = new Dictionary<string, string>();

            if (_comparedConfiguration != null)
            {
                differences = InstanceComparer.GetDifferences(_xcpLogger, _comparedConfiguration.ConfigData.XcpLogger, true);
                // When only the compared logger is enabled, only the Enabled difference row is
                // added, because the other rows are blanked while this logger is disabled. When
                // both are disabled, no difference row is added.
                if (!_xcpLogger.Enabled && _xcpLogger.Enabled != _comparedConfiguration.ConfigData.XcpLogger.Enabled)
                {
                    _gridControl.RowCount = _propertyIndexMap.Count + 1;
                }
                else if (_xcpLogger.Enabled)
                {
                    _gridControl.RowCount = _propertyIndexMap.Count + differences.Count;
                }
            }

            // Incremented before each property row and inside DisplayDifference, so each
            // difference row moves the later rows down by one.
            int rowIndex = 0;

            GridFunctions.PrepareGridLine(_gridControl, ++rowIndex, _resourceHandler.LoadString(EnabledPropertyName),
                _resourceHandler.LoadStringList(new string[] { TRUE_STRING, FALSE_STRING }));
            // Enabled.ToString gives "True" or "False", the same names loaded into
            // _displayFeatureMap.
            _gridControl[rowIndex, VALUE_COL_INDEX].Text = _resourceHandler.LoadString(_xcpLogger.Enabled.ToString());
            _gridControl[rowIndex, VALUE_COL_INDEX].Tag = _dataModificationActions[POSITION_ENABLED];
            // Reset to black because a row that showed a red difference in an earlier redraw may
            // hold a property now.
            _gridControl[rowIndex, VALUE_COL_INDEX].TextColor = System.Drawing.Color.Black;

            #region PROTOCOL AND DEPENDENT STUFF
            // Shown whatever this logger's Enabled state is, unlike the differences below, which
            // appear only while it is enabled.
            if (differences.ContainsKey(EnabledPropertyName))
            {
                DisplayDifference(ref rowIndex, _resourceHandler.LoadString(differences[EnabledPropertyName]));
            }

            GridFunctions.PrepareGridLine(_gridControl, ++rowIndex, _resourceHandler.LoadString(ProtocolPropertyName),
                _resourceHandler.LoadStringList(typeof(XcpLoggerProtocol)));
            // A disabled logger shows empty, disabled value cells, so its remaining settings
            // cannot be edited.
            _gridControl[rowIndex, VALUE_COL_INDEX].Text = _xcpLogger.Enabled ?
                _resourceHandler.LoadString(_xcpLogger.Protocol.ToString()) : "";
            _gridControl[rowIndex, VALUE_COL_INDEX].Enabled = _xcpLogger.Enabled;
            _gridControl[rowIndex, VALUE_COL_INDEX].Tag = _dataModificationActions[POSITION_PROTOCOL];
            _gridControl[rowIndex, VALUE_COL_INDEX].TextColor = System.Drawing.Color.Black;

            if (_xcpLogger.Enabled && differences.ContainsKey(ProtocolPropertyName))
            {
                DisplayDifference(ref rowIndex, _resourceHandler.LoadString(differences[ProtocolPropertyName]));
            }

            GridFunctions.PrepareGridLine(_gridControl, ++rowIndex, _resourceHandler.LoadString(TransportLayerPropertyName),
                _resourceHandler.LoadStringList(typeof(XcpLoggerTransportLayer)));
            _gridControl[rowIndex, VALUE_COL_INDEX].Text = _xcpLogger.Enabled ?
                _resourceHandler.LoadString(_xcpLogger.TransportLayer.ToString()) : "";
            _gridControl[rowIndex, VALUE_COL_INDEX].Enabled = _xcpLogger.Enabled;
            _gridControl[rowIndex, VALUE_COL_INDEX].Tag = _dataModificationActions[POSITION_TRANSPORT_LAYER];
            _gridControl[rowIndex, VALUE_COL_INDEX].TextColor = System.Drawing.Color.Black;

            if (_xcpLogger.Enabled && differences.ContainsKey(TransportLayerPropertyName))
            {
                DisplayDifference(ref rowIndex, _resourceHandler.LoadString(differences[TransportLayerPropertyName]));
            }

            GridFunctions.PrepareGridLine(_gridControl, ++rowIndex, _resourceHandler.LoadString(MulticastAddressPropertyName));
            // Address and port are shown as stored, and their differences as returned, without
            // localization.
            _gridControl[rowIndex, VALUE_COL_INDEX].Text = _xcpLogger.Enabled ? _xcpLogger.MulticastAddress : "";
            _gridControl[rowIndex, VALUE_COL_INDEX].Enabled = _xcpLogger.Enabled;
            _gridControl[rowIndex, VALUE_COL_INDEX].Tag = _dataModificationActions[POSITION_MULTICAST_ADDRESS];
            _gridControl[rowIndex, VALUE_COL_INDEX].TextColor = System.Drawing.Color.Black;

            if (_xcpLogger.Enabled && differences.ContainsKey(MulticastAddressPropertyName))
            {
                DisplayDifference(ref rowIndex, differences[MulticastAddressPropertyName]);
            }

            GridFunctions.PrepareGridLine(_gridControl, ++rowIndex, _resourceHandler.LoadString(MulticastPortPropertyName));
            _gridControl[rowIndex, VALUE_COL_INDEX].Text = _xcpLogger.Enabled ? _xcpLogger.MulticastPort.ToString() : "";
            _gridControl[rowIndex, VALUE_COL_INDEX].Enabled = _xcpLogger.Enabled;
            _gridControl[rowIndex, VALUE_COL_INDEX].Tag = _dataModificationActions[POSITION_MULTICAST_PORT];
            _gridControl[rowIndex, VALUE_COL_INDEX].TextColor = System.Drawing.Color.Black;

            if (_xcpLogger.Enabled && differences.ContainsKey(MulticastPortPropertyName))
            {
                DisplayDifference(ref rowIndex, differences[MulticastPortPropertyName]);
            }
            #endregion

            GridFunctions.PrepareGridLine(_gridControl, ++rowIndex, _resourceHandler.LoadString(StartConditionPropertyName),
                _resourceHandler.LoadStringList(typeof(XcpLoggerStartCondition)));
            _gridControl[rowIndex, VALUE_COL_INDEX].Text = _xcpLogger.Enabled ?
                _resourceHandler.LoadString(_xcpLogger.StartCondition.ToString()) : "";
            _gridControl[rowIndex, VALUE_COL_INDEX].Enabled = _xcpLogger.Enabled;
            _gridControl[rowIndex, VALUE_COL_INDEX].Tag = _dataModificationActions[POSITION_START_CONDITION];
            _gridControl[rowIndex, VALUE_COL_INDEX].TextColor = System.Drawing.Color.Black;

            if (_xcpLogger.Enabled && differences.ContainsKey(StartConditionPropertyName))
            {
                DisplayDifference(ref rowIndex, _resourceHandler.LoadString(differences[StartConditionPropertyName]));
            }

            GridFunctions.PrepareGridLine(_gridControl, ++rowIndex, _resourceHandler.LoadString(DebugLogPropertyName));
            // Shown as hex; the DebugLog edit action parses the typed text back with
            // Converters.TryGetULongValue.
            _gridControl[rowIndex, VALUE_COL_INDEX].Text = _xcpLogger.Enabled ? Converters.ValueToHexString(_xcpLogger.DebugLog) : "";
            _gridControl[rowIndex, VALUE_COL_INDEX].Enabled = _xcpLogger.Enabled;
            _gridControl[rowIndex, VALUE_COL_INDEX].Tag = _dataModificationActions[POSITION_DEBUG_LOG_LEVEL];
            _gridControl[rowIndex, VALUE_COL_INDEX].TextColor = System.Drawing.Color.Black;

            if (_xcpLogger.Enabled && differences.ContainsKey(DebugLogPropertyName))
            {
                // ulong.Parse reads the difference text as a decimal number and throws when it is
                // not one, after which it is shown in hex like the value cell.
                DisplayDifference(ref rowIndex, Converters.ValueToHexString(ulong.Parse(differences[DebugLogPropertyName])));
            }

            // Added only with the feature toggle on, matching the entry count of
            // _propertyIndexMap.
            if (new FeatureToggle("ETKSW_7182_PersistentLoggerCfg").Value)
            {
                GridFunctions.PrepareGridLine(_gridControl, ++rowIndex, _resourceHandler.LoadString(ConfigModePropertyName),
                _resourceHandler.LoadStringList(typeof(XCPLoggerConfigMode)));
                _gridControl[rowIndex, VALUE_COL_INDEX].Text = _xcpLogger.Enabled ?
                    _resourceHandler.LoadString(_xcpLogger.ConfigMode.ToString()) : "";
                _gridControl[rowIndex, VALUE_COL_INDEX].Enabled = _xcpLogger.Enabled;
                _gridControl[rowIndex, VALUE_COL_INDEX].Tag = _dataModificationActions[POSITION_CONFIG_MODE];
                _gridControl[rowIndex, VALUE_COL_INDEX].TextColor = System.Drawing.Color.Black;

                if (_xcpLogger.Enabled && differences.ContainsKey(ConfigModePropertyName))
                {
                    DisplayDifference(ref rowIndex, _resourceHandler.LoadString(differences[ConfigModePropertyName]));
                }
            }

            // Applied after all rows, so the inserted difference rows get alternating colors as
            // well.
            GridFunctions.SetAlternatingRowColors(_gridControl);
            _gridControl.EndUpdate();
            _gridControl.Invalidate();
        }

        /// <summary>
        /// Moves rowIndex to the next row through ref, so the caller continues below it, and fills
        /// that row as a disabled red value with an empty disabled key.
        /// </summary>
        void DisplayDifference(ref int rowIndex, string text)
        {
            _gridControl[++rowIndex, VALUE_COL_INDEX].Enabled = false;
            _gridControl[rowIndex, VALUE_COL_INDEX].Text = text;
            _gridControl[rowIndex, VALUE_COL_INDEX].TextColor = System.Drawing.Color.Red;
            _gridControl[rowIndex, KEY_COL_INDEX].Enabled = false;
            _gridControl[rowIndex, KEY_COL_INDEX].Text = "";
        }

        /// <summary>
        /// Each action gets the text of the edited cell. Choice rows map the localized text through
        /// _displayFeatureMap before parsing; a parse that throws reaches the catch in ApplyValue,
        /// which logs it and redraws the grid. Only the Enabled action redraws by itself, since the
        /// content and enabled state of every other row depend on it.
        /// </summary>
        void InitializeDataModificationActions()
        {
            _dataModificationActions[POSITION_ENABLED, false] = delegate(string newDisplayValue)
            {
                _xcpLogger.Enabled = Boolean.Parse(_displayFeatureMap[newDisplayValue]);
                UpdateGrid();
            };
            _dataModificationActions[POSITION_PROTOCOL, false] = delegate(string newDisplayValue)
            {
                _xcpLogger.Protocol = (XcpLoggerProtocol)Enum.Parse(typeof(XcpLoggerProtocol), _displayFeatureMap[newDisplayValue]);
            };
            _dataModificationActions[POSITION_TRANSPORT_LAYER, false] = delegate(string newDisplayValue)
            {
                _xcpLogger.TransportLayer = (XcpLoggerTransportLayer)Enum.Parse(typeof(XcpLoggerTransportLayer),
                    _displayFeatureMap[newDisplayValue]);
            };
            // An ArgumentException from the setter is logged and the grid redrawn, so the cell
            // shows the logger's current address again.
            _dataModificationActions[POSITION_MULTICAST_ADDRESS, false] = delegate(string newDisplayValue)
            {
                try
                {
                    _xcpLogger.MulticastAddress = newDisplayValue;
                }
                catch (ArgumentException e)
                {
                    ServiceProxy.Logging.AddEntry(e);
                    UpdateGrid();
                }
            };
            _dataModificationActions[POSITION_MULTICAST_PORT, false] = delegate(string newDisplayValue)
            {
                _xcpLogger.MulticastPort = newDisplayValue;
            };
            _dataModificationActions[POSITION_START_CONDITION, false] = delegate(string newDisplayValue)
            {
                _xcpLogger.StartCondition = (XcpLoggerStartCondition)Enum.Parse(typeof(XcpLoggerStartCondition), _displayFeatureMap[newDisplayValue]);
            };
            // Text that TryGetULongValue rejects is ignored and the stored value is kept.
            _dataModificationActions[POSITION_DEBUG_LOG_LEVEL, false] = delegate(string newDisplayValue)
            {
                ulong debugLog;
                if (Converters.TryGetULongValue(newDisplayValue, out debugLog))
                {
                    _xcpLogger.DebugLog = debugLog;
                }
            };
            // Registered even with the feature toggle off; then no row stores it in a Tag.
            _dataModificationActions[POSITION_CONFIG_MODE, false] = delegate(string newDisplayValue)
            {
                _xcpLogger.ConfigMode = (XCPLoggerConfigMode)Enum.Parse(typeof(XCPLoggerConfigMode), _displayFeatureMap[newDisplayValue]);
            };
        }
        #endregion // Logger specific adaptions

        #region Control Callbacks
        void OnResize(object sender, EventArgs e)
        {
            // Fits the grid to the new size, then widens the key column to its contents.
            GridFunctions.ResizeKeyValueGrid(_gridControl);
            GridFunctions.AdaptWidthToContents(_gridControl, KEY_COL_INDEX);
        }

        void OnKeyUp(object sender, KeyEventArgs e)
        {
            int colIndex = _gridControl.CurrentCell.ColIndex;
            int rowIndex = _gridControl.CurrentCell.RowIndex;

            // Enter applies text box cells; drop-down cells are applied when their list closes.
            if (e.KeyCode == Keys.Return && _gridControl[rowIndex, colIndex].CellType == "TextBox")
            {
                ApplyValue();
            }
        }

        void OnCurrentCellEditingComplete(object sender, EventArgs e)
        {
            int colIndex = _gridControl.CurrentCell.ColIndex;
            int rowIndex = _gridControl.CurrentCell.RowIndex;
            if (_gridControl[rowIndex, colIndex].CellType == "TextBox")
            {
                ApplyValue();
            }
        }

        void OnCurrentCellCloseDropDown(object sender, Syncfusion.Windows.Forms.PopupClosedEventArgs e)
        {
            // Applies the chosen item whatever the cell type.
            ApplyValue();
        }

        /// <summary>
        /// Runs the action stored in the Tag of the current row's value cell with the control value
        /// of the current cell. A difference row has no action, and an action that throws or a
        /// value that is not a string ends in the catch, which logs the exception and redraws the
        /// grid so it shows the logger's values again.
        /// </summary>
        void ApplyValue()
        {
            try
            {
                int rowIndex = _gridControl.CurrentCell.RowIndex;

                Action<string> action = _gridControl[rowIndex, VALUE_COL_INDEX].Tag as Action<string>;
                string text = (string)_gridControl.CurrentCell.Renderer.ControlValue;
                action(text);
            }
            catch (Exception exception)
            {
                ServiceProxy.Logging.AddEntry(exception);
                UpdateGrid();
            }
        }

        void OnSelectedValueChanged(object sender, EventArgs e)
        {
            if (_comparedConfiguration != null)
            {
                // The previous compared logger is detached first, so changes of only the current
                // one redraw the grid.
                _comparedConfiguration.ConfigData.XcpLogger.ModificationController.OnModifiedEventHandler -=
                    OnComparedConfigurationModified;
            }

            // The choice is told apart by its text: the no comparison text gives null, the
            // hardware text gives HardwareConfiguration, and anything else is looked up as a
            // configuration identifier.
            if (_cbDifferences.Text == ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.NoComparison"))
            {
                _comparedConfiguration = null;
            }
            else if (_cbDifferences.Text == ServiceProxy.ResourceService.LoadString("Text.ConfigFeatureEditor.CompareToHardware"))
            {
                _comparedConfiguration = HardwareConfiguration;
            }
            else
            {
                _comparedConfiguration = WorkspaceProxy.Workspace.GetConfiguration(_cbDifferences.Text);
            }

            if (_comparedConfiguration != null)
            {
                _comparedConfiguration.ConfigData.XcpLogger.ModificationController.OnModifiedEventHandler += OnComparedConfigurationModified;
            }

            UpdateGrid();
        }

        /// <summary>
        /// A change in the compared logger changes the difference rows, so the grid is redrawn.
        /// </summary>
        void OnComparedConfigurationModified(IModifiable sender, IModificationEventArgs e)
        {
            UpdateGrid();
        }

        void OnDropDown(object sender, EventArgs e)
        {
            // The list is rebuilt on each opening, so it reflects configurations added or removed
            // since the last rebuild.
            UpdateComboBox();
        }
        #endregion // Control Callbacks
    }
}
