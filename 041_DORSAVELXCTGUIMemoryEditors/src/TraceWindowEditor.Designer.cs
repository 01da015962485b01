using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools;

namespace DORSAVEL.XCT.GUI.MemoryEditors
{
 using Project = DORSAVEL.XCT.BLC.Project;
 using Model = DORSAVEL.XCT.BLC.Model;

 /// <summary>
 /// Bedienelemente zur Anzeige und Verwaltung von Traceparametern.
 /// </summary>
 /// <include file='..\..\ExternalFiles.xml' path='Files/File[@name="TraceWindowEditor"]/Members/Member[@name="Constructor"]/*' />
 public partial class TraceWindowEditor {

  /// <summary>
  /// Index der Gridspalte "Status".
  /// </summary>
  private const int COL_STATUS = 1;

  /// <summary>
  /// Index der Gridspalte "Physical".
  /// </summary>
  private const int COL_PHYSICAL = 2;

  /// <summary>
  /// Index der Gridspalte "Start".
  /// </summary>
  private const int COL_START = 3;

  /// <summary>
  /// Index der Gridspalte "Ende".
  /// </summary>
  private const int COL_END = 4;

  /// <summary>
  /// Index der Gridspalte "Größe".
  /// </summary>
  private const int COL_SIZE = 5;

  /// <summary>
  /// Anzahl nicht-editierbarer Gridspalten.
  /// </summary>
  private const int FIXED_COL_COUNT = 5;

  /// <summary>
  /// Resourcenkey für die Text zum Status eines <see cref="Project.ITraceWindow"/>.
  /// </summary>
  private const string MEMORY_STATUS_TEXT = "Text.MemoryLayout.Status.{0}";

  /// <summary>
  /// Resourcen-Key für Kontextmenüeinträge
  /// </summary>
  private const string MENU_TEXT = "Text.TraceWindowEditor.Menu.{0}";

  private int col_memory_segment_ref;
  private Project.IConfiguration configuration;
  private Project.ITraceWindows _traceWindows;
  private Model.IModelData modelData;
  private bool nonFixedColumnsInitialized = false;
  private Model.ITraceWindows modelTraceWindows;
  private Project.ITraceWindowComparerProvider _traceWindowComparerProvider;
  private CommonFiles.GridSortingHandler _gridSortingHandler;
  private Project.ITraceWindow[] menuSelection = new Project.ITraceWindow[] { };
  private Dictionary<Model.ITraceConfigFeature, System.Collections.Specialized.StringCollection> gridValueCollections = new Dictionary<Model.ITraceConfigFeature, System.Collections.Specialized.StringCollection>();
  private Dictionary<string, string> key2Name = new Dictionary<string, string>();
  private Dictionary<string, string> name2Key = new Dictionary<string, string>();

  /// <summary>
  /// Konstruktor.
  /// </summary>
  /// <include file='..\..\ExternalFiles.xml' path='Files/File[@name="TraceWindowEditor"]/Members/Member[@name="Constructor"]/Docu/*' />
  public TraceWindowEditor() {
   InitializeComponent();
   InitializeCustom();
   InitializeContextMenu();
   InitializeGridControl();
   RefreshUi();
  }

  #region Custom methods

  private void InitializeCustom() {
   _traceWindowComparerProvider = FunctionLibrary.SAFWrapping.SAFWrapperProvider.New<Project.ITraceWindowComparerProvider>(
    "XCT.BLC.TraceWindowComparerProvider");
   _gridSortingHandler = new CommonFiles.GridSortingHandler(gridControl);
   _gridSortingHandler.GridSorting += OnGridSorting;
  }

  private bool OnGridSorting(int columnIndex, bool ascending) {
   IComparer<Project.ITraceWindow> comparer = _traceWindowComparerProvider.ProvideComparer(columnIndex, ascending);
   if (comparer != null) {
    _traceWindows.Sort(comparer);
    RefreshUi();
    gridControl.Invalidate();
   }
   return comparer != null;
  }

  private void InitializeContextMenu() {
   // Context menu
   _menuEdit.Text = GetResourceString(String.Format(MENU_TEXT, _menuEdit.Text));
   _menuAddTraceWindow.Text = GetResourceString(String.Format(MENU_TEXT, _menuAddTraceWindow.Text));
   _menuRemoveTraceWindow.Text = GetResourceString(String.Format(MENU_TEXT, _menuRemoveTraceWindow.Text));
  }

  private void InitializeGridControl() {
   gridControl[0, COL_STATUS].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Status");
   gridControl[0, COL_PHYSICAL].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Physical");
   gridControl[0, COL_START].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Start");
   gridControl[0, COL_END].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.End");
   gridControl[0, COL_SIZE].Text = ServiceProxy.ResourceService.LoadString("Text.MemoryLayoutEditor.Size");
  }

  /// <summary>
  /// Setter des Konfigurationsobjektes. Setzt den internen Zustand auf das neue Konfigurationsobjekt. Die alte
  /// Konfiguration (falls existent) wird vom internen Zustand gelöst.
  /// </summary>
  /// <value>Konfigurationsobjekt.</value>
  public Project.IConfiguration Configuration {
   set {
    // unhook event handler on old configs
    UnregisterEventHandlers();

    // ensure proper state for member variables
    this.ClearMembers();

    this.configuration = value;
    if (configuration != null) {
     this._traceWindows = configuration.ConfigData.TraceWindows;
    }
    else {
     this._traceWindows = null;
    }

    // hook event handler on new config
    RegisterEventHandlers();
   }
   get {
    return this.configuration;
   }
  }

  /// <summary>
  /// Modelldaten, auf die im aktuellen Fensterzustand referenziert wird.
  /// </summary>
  public Model.IModelData CurrentModelData {
   get {
    if (this.modelData != null) {
     return this.modelData;
    }
    this.modelData = this.configuration.ModelData;
    return modelData;
   }
  }

  /// <summary>
  /// TraceWindows-Objekt, dessen Inhalt zur Angabe der Spalten in der Tabelle zum
  /// Einsatz kommt.
  /// </summary>
  public Model.ITraceWindows CurrentModelTraceWindows {
   get {
    if (this.modelTraceWindows != null) {
     return modelTraceWindows;
    }
    Model.IModelData modelData = this.CurrentModelData;
    this.modelTraceWindows = modelData.VisualParameters.MemoryLayout.TraceWindows;
    return modelTraceWindows;
   }
  }

  public void ClearMembers() {
   this.configuration = null;
   this.modelData = null;
   this.nonFixedColumnsInitialized = false;
   this.modelTraceWindows = null;
  }

  public void RefreshUi() {
   this.gridControl.BeginUpdate();
   this.RefreshGrid();
   this.gridControl.EndUpdate();
  }

  public void RefreshGrid() {
   this.InitializeNonFixedColumns();

   this.gridControl.RowCount = 0;
   if (_traceWindows == null || _traceWindows.Count == 0) {
    return;
   }
   this.gridControl.RowCount = _traceWindows.Count;

   for (int i = 0; i < _traceWindows.Count; i++) {
    this.SetupCellStyles(i + 1);
    this.DisplayTraceWindow(i + 1, _traceWindows[i]);
   }

   this.UpdateStatusDisplay();
  }

  private void DisplayTraceWindow(int index, Project.ITraceWindow traceWindow) {
   gridControl[index, COL_STATUS].Text = this.GetMemoryStatusText(traceWindow.Status);
   gridControl[index, COL_PHYSICAL].Text = this.GetHexString(traceWindow.PhysicalAddress, 8);
   gridControl[index, COL_START].Text = this.GetHexString(traceWindow.StartAddress, 8);
   gridControl[index, COL_END].Text = this.GetHexString(traceWindow.EndAddress, 8);
   gridControl[index, COL_SIZE].Text = this.GetHexString(traceWindow.Size);
   gridControl[index, COL_STATUS].Tag = traceWindow;

   this.DisplayModelFeatureValues(index, traceWindow);
   this.DisplayMemorySegmentReference(index, traceWindow);
  }

  private void DisplayModelFeatureValues(int index, Project.ITraceWindow traceWindow) {
   if (this.CurrentModelTraceWindows != null && this.CurrentModelTraceWindows.ConfigFeatures != null) {
    int tempIndex = FIXED_COL_COUNT;
    foreach (var feature in this.CurrentModelTraceWindows.ConfigFeatures) {
     tempIndex += 1;

     // Displaying mandant & traceclasses in grid:
     // If feature is not set in traceWindow, then initialize with DV (NAP)
     string defaultKey = feature.DefaultValue;
     string configValue = traceWindow.GetTraceFeature(feature.Key, defaultKey);
     string displayString = null;
     if (feature.IsMultiple) {
      string[] configValueArray = configValue.Split(',');
      System.Text.StringBuilder displayStringBuilder = new System.Text.StringBuilder();
      for (int arrayIndex = 0; arrayIndex < configValueArray.Length; arrayIndex++) {
       string singleValue = configValueArray[arrayIndex].Trim();
       if (arrayIndex > 0) {
        displayStringBuilder.Append(", ");
       }
       displayStringBuilder.Append(key2Name[singleValue.ToLower()]);
      }
      displayString = displayStringBuilder.ToString();
     }
     else {
      displayString = key2Name[configValue.ToLower()];
     }
     gridControl[index, tempIndex].Text = displayString;
    }
   }
  }

  private void DisplayMemorySegmentReference(int index, Project.ITraceWindow traceWindow) {
   string memorySegmentName = "";
   if (traceWindow.ConfigMemorySegment != null) {
    memorySegmentName = traceWindow.ConfigMemorySegment.ProjectMemorySegment.Name;
   }
   this.gridControl[index, col_memory_segment_ref].Text = memorySegmentName;

   for (int i = 1; i <= FIXED_COL_COUNT; i++) {
    gridControl.ColWidths.ResizeToFit(GridRangeInfo.Col(i));
   }
  }

  /// <summary>
  /// Stellt den dargestellten Zellen die passenden Stilzuschneidungen bereit.
  /// </summary>
  /// <param name="row">Zu stylende Zeile, Offset 0</param>
  private void SetupCellStyles(int row) {
   this.gridControl[row, COL_PHYSICAL].HorizontalAlignment = GridHorizontalAlignment.Right;
   this.gridControl[row, COL_START].HorizontalAlignment = GridHorizontalAlignment.Right;
   this.gridControl[row, COL_END].HorizontalAlignment = GridHorizontalAlignment.Right;
   this.gridControl[row, COL_SIZE].HorizontalAlignment = GridHorizontalAlignment.Right;

   // Highlight Memory Segment Reference column
   this.gridControl[row, col_memory_segment_ref].BackColor = SystemColors.Control;
  }

  private void UpdateStatusDisplay() {
   for (int i = 0; i < _traceWindows.Count; i++) {
    Project.ITraceWindow tw = _traceWindows[i];
    this.gridControl[i + 1, COL_STATUS].Text = GetMemoryStatusText(tw.Status);
    this.gridControl[i + 1, COL_STATUS].BackColor = CommonFiles.GridFunctions.GetCellBackgroundColor(tw.Status);
   }
  }

  /// <summary>
  /// Initialisiert die Grid-Spalten, die die Model-basierten TraceWindow-Eigenschaften transportieren.
  /// </summary>
  private void InitializeNonFixedColumns() {
   if (this.configuration == null || nonFixedColumnsInitialized) {
    return;
   }
   Model.ITraceWindows modelWindows = this.CurrentModelTraceWindows;
   if (modelWindows == null || modelWindows.ConfigFeatures == null || modelWindows.ConfigFeatures.Length == 0) {
    return;
   }

   this.gridControl.ColCount = FIXED_COL_COUNT + this.CurrentModelTraceWindows.ConfigFeatures.Length + 1; // plus memory segment reference column

   int colIndex = FIXED_COL_COUNT; // Spaltenindex berücksichtigen: die CfgFeatures beginnen nach den ersten 5 auf Fensterebene verankerten Features.
   foreach (Model.ITraceConfigFeature feature in modelWindows.ConfigFeatures) {
    RegisterFeatureProperties(feature);

    colIndex += 1;
    string title = GetResourceString(feature.Name);
    if (title == null) {
     title = feature.Name;
    }
    // Column Header für das ConfigFeature
    gridControl[0, colIndex].Text = title;
   }

   // Column Header für die Speichersegment-Referenz
   this.col_memory_segment_ref = this.gridControl.ColCount;
   string memorySegmentTitle = GetResourceString("Text.TraceWindowEditor.MemorySegment");
   gridControl[0, col_memory_segment_ref].Text = memorySegmentTitle;
   using (Graphics graphics = this.CreateGraphics()) {
    float requiredWidth = graphics.MeasureString(memorySegmentTitle, gridControl.Font).Width + 10f;
    if (gridControl.Cols.Size[col_memory_segment_ref] < requiredWidth) {
     gridControl.Cols.Size[col_memory_segment_ref] = (int)requiredWidth;
    }
   }
   this.gridControl.Refresh();

   this.nonFixedColumnsInitialized = true;
  }

  private string GetMemoryStatusText(Project.MemorySegmentStatus status) {
   string key = String.Format(MEMORY_STATUS_TEXT, status.ToString());
   return GetResourceString(key);
  }

  private string GetHexString(ulong value) {
   return String.Format("0x{0}", value.ToString("X"));
  }

  private string GetHexString(ulong value, int minChars) {
   return String.Format("0x{0}", value.ToString("X").PadLeft(minChars, '0'));
  }

  private ulong GetUlong(string text) {
   if (String.IsNullOrEmpty(text)) {
    return 0;
   }
   if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) {
    text = text.Substring(2);
   }
   return ulong.Parse(text, System.Globalization.NumberStyles.HexNumber);
  }
  #endregion // Custom methods

  #region hooking event handler
  private void UnregisterEventHandlers() {
   if (configuration == null) {
    return;
   }
   configuration.OnUploadConfigEventHandler -= ConfigUploaded;
   configuration.AfterLoadConfigEventHandler -= ConfigLoaded;
   configuration.AfterMemoryLayoutRecalculatedEventHandler -= MemoryLayoutChanged;
   if (configuration != null && configuration.Project != null) {
    configuration.Project.AfterOpenProjectEventHandler -= AfterProjectOpened;
    configuration.Project.Configurations.AfterConfigurationRemoved -= AfterRemoveConfig;
    configuration.Project.ModificationController.OnModifiedEventHandler -= OnProjectModified;
   }
  }

  private void RegisterEventHandlers() {
   if (configuration == null) {
    return;
   }
   configuration.OnUploadConfigEventHandler += ConfigUploaded;
   configuration.AfterLoadConfigEventHandler += ConfigLoaded;
   configuration.AfterMemoryLayoutRecalculatedEventHandler += MemoryLayoutChanged;
   if (configuration.Project != null) {
    configuration.Project.AfterOpenProjectEventHandler += AfterProjectOpened;
    configuration.Project.Configurations.AfterConfigurationRemoved += AfterRemoveConfig;
    configuration.Project.ModificationController.OnModifiedEventHandler += OnProjectModified;
   }
  }

  private void OnProjectModified(Project.IModifiable sender, Project.IModificationEventArgs e) {
   RefreshUi();
  }

  private void ConfigUploaded(object sender, EventArgs eventargs) {
   // Perform code after upload
   this.RefreshUi();
   // Auto-size columns of TraceWindows only after upload or load config.
   CommonFiles.GridFunctions.AdaptWidthToContents(this.gridControl);
  }

  private void ConfigLoaded(object sender, EventArgs eventargs) {
   // Perform code after file is loaded
   this.RefreshUi();
   // Auto-size columns of TraceWindows only after upload or load config.
   CommonFiles.GridFunctions.AdaptWidthToContents(this.gridControl);
  }

  /// <summary>
  /// <para>Aktualisiert die TraceWindows nach einer Änderung des Speicherlayouts.</para>
  /// </summary>
  /// <param name="sender">Konfiguration.</param>
  /// <param name="e">Eventargumente.</param>
  private void MemoryLayoutChanged(Project.IConfiguration sender, EventArgs e) {
   if (configuration != null) {
    _traceWindows.UpdateMemorySegmentAssignments();
    _traceWindows.PlausibilityCheck();
   }
   this.RefreshUi();
  }

  private void AfterProjectOpened(Project.IProject sender, EventArgs e) {
   this.RefreshUi();
  }

  private void AfterRemoveConfig(Project.IConfiguration sender, EventArgs e) {
   try {
    this.RefreshUi();
   }
   catch (Exception) {
    //Nichts machen, wird auf der Oberfläche gerendert wenn die Komfiguration neu geladen wird
   }
  }
  #endregion // hooking event handler

  #region trace observation

  private System.Collections.Specialized.StringCollection GetValueCollection(Model.ITraceConfigFeature feature) {
   if (gridValueCollections.ContainsKey(feature)) {
    return gridValueCollections[feature];
   }
   System.Collections.Specialized.StringCollection collection = new System.Collections.Specialized.StringCollection();
   gridValueCollections.Add(feature, collection);
   return collection;
  }

  private void RegisterFeatureProperties(Model.ITraceConfigFeature feature) {
   RegisterKeyNamePair(feature.Key, feature.Name);
   Model.ITraceConfigValue[] values = feature.Values;
   if (values != null) {
    foreach (Model.ITraceConfigValue value in values) {
     RegisterKeyNamePair(value.Key, value.Name);
    }
    if (feature.IsOptional) {
     RegisterKeyNamePair("861a24f2-0ccd-49f4-ba3c-4fe3229badb8", "XETK.ConfigFeature.Value.Ignore");
    }
   }
  }

  private void RegisterKeyNamePair(string key, string name) {
   key = key.ToLower();
   string resName = GetResourceString(name);
   if (key2Name.ContainsKey(key) == false) {
    key2Name.Add(key, resName);
   }
   if (name2Key.ContainsKey(resName) == false) {
    name2Key.Add(resName, key);
   }
  }

  private string GetResourceString(string key) {
   string value = ServiceProxy.ResourceService.LoadString(key);
   if (value == null) {
    value = key;
   }
   return value;
  }
  #endregion // trace observation

  #region context menu
  private void OnAddTraceWindow(object sender, EventArgs e) {
   _traceWindows.CreateNewTraceWindow();
   configuration.Project.SetModified(true);
   this.RefreshGrid();
  }

  private void OnDeleteTraceWindow(object sender, EventArgs e) {
   this.RefreshUi();
   // this should not happen
   if (configuration == null) {
    return;
   }

   string section = ServiceProxy.ResourceService.LoadString("Text.TraceWindowEditor.Dialog.Confirmation.RemoveTraceWindows");
   string caption = ServiceProxy.ResourceService.LoadString("Text.TraceWindowEditor.Menu.RemoveTraceWindow");
   GUI.Project.IMessageFormExtended msgForm = FunctionLibrary.SAFWrapping.SAFWrapperProvider.New<GUI.Project.IMessageFormExtended>("XCT.GUI.MessageForm");
   if (this.menuSelection.Length > 0 &&
      msgForm.ShowDialog(caption, caption,
      section, ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning"), MessageBoxButtons.YesNo) == DialogResult.Yes) {

    _traceWindows.ModificationController.BeginModification();
    foreach (var item in this.menuSelection) {
     this._traceWindows.Remove(item);
    }
    _traceWindows.ModificationController.EndModification();
   }
   this.RefreshUi();
  }
  #endregion context menu

  #region grid event handler

  private void gridControl_MouseDown(object sender, MouseEventArgs e) {
   if (gridControl.HitTest(e.Location) == 0) {
    // stop editing if the user clicks within the grid.
    gridControl.EndEdit();
    // Ansonsten sind die Auswahlstile sombinierbar ("Gemischte Auswahl")
    gridControl.Selections.Clear();
   }

   // check for left mouse button used for feature selection
   if (e.Button == MouseButtons.Left) {
    const int firstConfigFeatureModelRowIndex = 6;    // Erste Zeile der ConfigFeature-Modelldaten Darstellung
    const int secondConfigFeatureModelRowIndex = 7;   // Zweite Zeile der ConfigFeature-Modelldaten Darstellung
    const int thirdConfigFeatureModelRowIndex = 8;    // Dritte Zeile, die für die Darstellung der letzten Options-Spalte notwendig ist

    // get hit location
    int row;
    int col;
    if (gridControl.PointToRowCol(e.Location, out row, out col)) {
     if (col == firstConfigFeatureModelRowIndex
      || col == secondConfigFeatureModelRowIndex
      || col == thirdConfigFeatureModelRowIndex) {
      // if so, compute the index of the config feature (ignore the fixed columns)
      int indexMappingCol = col - FIXED_COL_COUNT - 1;
      int indexMappingRow = row;

      if (indexMappingRow > 0 && indexMappingCol >= 0 && indexMappingCol < CurrentModelTraceWindows.ConfigFeatures.Length) {
       TraceObservationSelectionHandler(indexMappingRow, indexMappingCol);
      }
     }
    }
   }  // left button handling

   menuSelection = null;
   int r, c;
   if (gridControl.PointToRowCol(e.Location, out r, out c) && r > 0) {
    menuSelection = CommonFiles.GridFunctions.GetSelectedItems<Project.ITraceWindow>(this.gridControl, COL_STATUS, false);
    _menuRemoveTraceWindow.Enabled = (menuSelection.Length > 0);
   }
   else { // Click outside window elements invalidates selection
    _menuRemoveTraceWindow.Enabled = false;
   }
  }

  /// <summary>
  /// Handler für die Konfigurationsdialoge für ConfigFeature-Einträge
  /// </summary>
  /// <param name="indexMappingRow">Zeile des TraceWindows in der Grid-Tabelle</param>
  /// <param name="indexMappingCol">CfgFeature-Index(Zeile im Metamodell-basierten Bereich)</param>
  private void TraceObservationSelectionHandler(int indexMappingRow, int indexMappingCol) {
   Model.ITraceConfigFeature feature = CurrentModelTraceWindows.ConfigFeatures[indexMappingCol];
   if (feature.IsMultiple == true) {
    // user should see the same dialog wherever he clicks in the feature line
    MemoryEditors.Controls.MultipleSelectionDialog dlg = new MemoryEditors.Controls.MultipleSelectionDialog(feature);
    dlg.Left = Cursor.Position.X;
    dlg.Top = Cursor.Position.Y;
    dlg.EnsureScreenVisibility();

    if (indexMappingRow >= 0 && this._traceWindows.Count > 0) {
     Project.ITraceWindow window = gridControl[indexMappingRow, 1].Tag as Project.ITraceWindow;

     string oldConfigValue = "";
     if (window.TraceFeatures.TryGetValue(feature.Key, out oldConfigValue)) {
      dlg.ConfigureComponent(feature.Name, feature.Values, oldConfigValue);

      string newConfigValue = "";
      if (dlg.ShowDialog() == DialogResult.OK) {
       newConfigValue = dlg.SelectedConfiguration(this.name2Key);
       if (feature.IsOptional == false && newConfigValue.Length > 0 ||  // never allow the entry to be totally deleted
          feature.IsOptional == true) {
        window.SetTraceFeature(feature.Key, newConfigValue, doPlausiCheck: true);
       }
      }
      dlg.Dispose();

      RefreshUi();
     }
    }
   }
  }

  private void OnCurrentCellEditingComplete(object sender, EventArgs e) {
   if (this.gridControl.CurrentCell.ColIndex == COL_STATUS
    || this.gridControl.CurrentCell.ColIndex == this.col_memory_segment_ref) {
    return;
   }

   int row = this.gridControl.CurrentCell.RowIndex;
   if (row <= 0) {
    return;
   }

   string controlText = this.gridControl.CurrentCell.Renderer.ControlText;
   Project.ITraceWindow window = this.gridControl[row, COL_STATUS].Tag as Project.ITraceWindow;
   try {
   switch (this.gridControl.CurrentCell.ColIndex) {
    case COL_START:
     window.StartAddress = GetUlong(controlText);
     break;
    case COL_PHYSICAL:
     window.PhysicalAddress = GetUlong(controlText);
     break;
    case COL_END:
     window.EndAddress = GetUlong(controlText);
     break;
    case COL_SIZE:
     window.Size = GetUlong(controlText);
     break;
   }
   }
   catch (FormatException) {
    // ungültige Eingabe wird verworfen, der bisherige Wert wird wieder dargestellt
   }

   if (this.gridControl.CurrentCell.ColIndex > COL_SIZE) {
    string featureText = name2Key[gridControl[0, gridControl.CurrentCell.ColIndex].Text];
    string configText = name2Key[this.gridControl.CurrentCell.Renderer.ControlText];
    window.SetTraceFeature(featureText, configText, doPlausiCheck: true);
   }
   // das geänderte TraceWindow darstellen
   this.DisplayTraceWindow(row, window);
   this.UpdateStatusDisplay();
  }

  private void gridControl_CurrentCellCloseDropDown(object sender, Syncfusion.Windows.Forms.PopupClosedEventArgs e) {
   int row = this.gridControl.CurrentCell.RowIndex;
   row -= 1;
   if (row < 0) {
    return;
   }
   Project.ITraceWindow window = _traceWindows[row];

   if (this.gridControl.CurrentCell.ColIndex > COL_SIZE) {
    string featureText = name2Key[gridControl[0, gridControl.CurrentCell.ColIndex].Text];
    string configText = name2Key[this.gridControl.CurrentCell.Renderer.ControlText];
    window.SetTraceFeature(featureText, configText, doPlausiCheck: true);
   }
  }

  private void gridControl_CurrentCellChanged(object sender, EventArgs e) {
   if (this.gridControl.CurrentCell.ColIndex > COL_SIZE) {
    this.gridControl.EndEdit();
   }
  }

  private void GridKeyUp(object sender, KeyEventArgs e) {
   if (e.KeyCode == Keys.Return) {
    gridControl.EndEdit();
    return;
   }

   if (e.KeyCode == Keys.Delete) {
    // nur ohne Modifizierer
    if (e.Control != true && e.Alt != true) {
     if (gridControl.CurrentCell.ColIndex == 0 && gridControl.CurrentCell.RowIndex > 0
     && gridControl.Selections.Ranges.Count > 0) {
      this.menuSelection = CommonFiles.GridFunctions.GetSelectedItems<Project.ITraceWindow>(this.gridControl, COL_STATUS, true);
      if (this.menuSelection.Length > 0) {
       this.OnDeleteTraceWindow(sender, e);
      }
      return;
     }
     e.SuppressKeyPress = true;
    }
   }
  }
 
  private void OnQueryCellInfo(object sender, GridQueryCellInfoEventArgs e) {
   if (e.ColIndex <= FIXED_COL_COUNT || e.ColIndex == this.col_memory_segment_ref || e.RowIndex == 0) {
    return;
   }

   if (this.CurrentModelTraceWindows == null) {
    return;
   }

   int modelIndex = (e.ColIndex - FIXED_COL_COUNT - 1); // -1 für Spaltenindexkorrektur
   Model.ITraceConfigFeature feature = this.CurrentModelTraceWindows.ConfigFeatures[modelIndex];
   if (feature.IsMultiple == true) {
    e.Style.CellType = "Static";
    return;
   }

   System.Collections.Specialized.StringCollection config = GetValueCollection(feature);
   if (config.Count == 0) {
    foreach (Model.ITraceConfigValue value in feature.Values) {
     string resName = GetResourceString(value.Name);
     config.Add(resName);
    }

    if (feature.IsOptional) {
     config.Add(GetResourceString("XETK.ConfigFeature.Value.Ignore"));
    }
   }
   // ComboBox
   e.Style.CellType = GridCellTypeName.ComboBox;
   e.Style.ChoiceList = config;
  }

  private void OnCurrentCellActivating(object sender, GridCurrentCellActivatingEventArgs e) {
   if (e.RowIndex == 0) {
    e.Cancel = true;
   }
  }

  private void OnResizeColumns(object sender, GridResizingColumnsEventArgs e) {
   if (e.Reason == GridResizeCellsReason.DoubleClick) {
    int row, col;
    gridControl.PointToRowCol(e.Point, out row, out col);
    CommonFiles.GridFunctions.AdaptWidthToContents(this.gridControl, col);
    e.Cancel = true;
   }
  }

  private void OnCurrentCellKeyDown(object sender, KeyEventArgs e) {
   if (this.gridControl.CurrentCell.ColIndex == this.col_memory_segment_ref) {
    e.Handled = true;
   }
  }

  #endregion // grid event handler

  #region Component Designer generated code

  private System.ComponentModel.IContainer components = null;
  private GridControl gridControl;
  private MenuStrip menuStrip1;
  private ToolStripMenuItem _menuEdit;
  private ToolStripMenuItem _menuAddTraceWindow;
  private ToolStripMenuItem _menuRemoveTraceWindow;

  /// <summary>
  /// Verwendete Ressourcen bereinigen.
  /// </summary>
  /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen.</param>
  protected override void Dispose(bool disposing) {
   if (disposing && (components != null)) {
    components.Dispose();
   }
   base.Dispose(disposing);
  }

  private void InitializeComponent() {
   GridBaseStyle gridBaseStyle1 = new GridBaseStyle();
   GridBaseStyle gridBaseStyle2 = new GridBaseStyle();
   GridBaseStyle gridBaseStyle3 = new GridBaseStyle();
   GridBaseStyle gridBaseStyle4 = new GridBaseStyle();
   this.gridControl = new GridControl();
   this.menuStrip1 = new MenuStrip();
   this._menuEdit = new ToolStripMenuItem();
   this._menuAddTraceWindow = new ToolStripMenuItem();
   this._menuRemoveTraceWindow = new ToolStripMenuItem();
   ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
   this.menuStrip1.SuspendLayout();
   this.SuspendLayout();
   //
   // gridControl
   //
   this.gridControl.AllowSelection = GridSelectionFlags.Row | GridSelectionFlags.Cell | GridSelectionFlags.Multiple
    | GridSelectionFlags.Shift | GridSelectionFlags.Keyboard | GridSelectionFlags.AlphaBlend;
   gridBaseStyle1.Name = "Header";
   gridBaseStyle1.StyleInfo.Borders.Bottom = new GridBorder(GridBorderStyle.None);
   gridBaseStyle1.StyleInfo.Borders.Left = new GridBorder(GridBorderStyle.None);
   gridBaseStyle1.StyleInfo.Borders.Right = new GridBorder(GridBorderStyle.None);
   gridBaseStyle1.StyleInfo.Borders.Top = new GridBorder(GridBorderStyle.None);
   gridBaseStyle1.StyleInfo.CellType = "Header";
   gridBaseStyle1.StyleInfo.Font.Bold = false;
   gridBaseStyle1.StyleInfo.Interior = new BrushInfo(SystemColors.Control);
   gridBaseStyle1.StyleInfo.VerticalAlignment = GridVerticalAlignment.Middle;
   gridBaseStyle2.Name = "Standard";
   gridBaseStyle2.StyleInfo.Font.Facename = "Tahoma";
   gridBaseStyle2.StyleInfo.Interior = new BrushInfo(SystemColors.Window);
   gridBaseStyle2.StyleInfo.WrapText = false;
   gridBaseStyle3.Name = "Column Header";
   gridBaseStyle3.StyleInfo.BaseStyle = "Header";
   gridBaseStyle3.StyleInfo.Borders.Bottom = new GridBorder(GridBorderStyle.None);
   gridBaseStyle3.StyleInfo.Borders.Left = new GridBorder(GridBorderStyle.None);
   gridBaseStyle3.StyleInfo.Borders.Right = new GridBorder(GridBorderStyle.None);
   gridBaseStyle3.StyleInfo.Borders.Top = new GridBorder(GridBorderStyle.None);
   gridBaseStyle3.StyleInfo.Font.Bold = false;
   gridBaseStyle3.StyleInfo.HorizontalAlignment = GridHorizontalAlignment.Center;
   gridBaseStyle3.StyleInfo.Interior = new BrushInfo(SystemColors.Control);
   gridBaseStyle3.StyleInfo.WrapText = false;
   gridBaseStyle4.Name = "Row Header";
   gridBaseStyle4.StyleInfo.BaseStyle = "Header";
   gridBaseStyle4.StyleInfo.Borders.Bottom = new GridBorder(GridBorderStyle.None);
   gridBaseStyle4.StyleInfo.Borders.Left = new GridBorder(GridBorderStyle.None);
   gridBaseStyle4.StyleInfo.Borders.Right = new GridBorder(GridBorderStyle.None);
   gridBaseStyle4.StyleInfo.Borders.Top = new GridBorder(GridBorderStyle.None);
   gridBaseStyle4.StyleInfo.Font.Bold = false;
   gridBaseStyle4.StyleInfo.HorizontalAlignment = GridHorizontalAlignment.Left;
   gridBaseStyle4.StyleInfo.Interior = new BrushInfo(SystemColors.Control);
   gridBaseStyle4.StyleInfo.WrapText = false;
   this.gridControl.BaseStylesMap.AddRange(new GridBaseStyle[] {
    gridBaseStyle1,
    gridBaseStyle2,
    gridBaseStyle3,
    gridBaseStyle4});
   this.gridControl.ColCount = 5;
   this.gridControl.ColWidthEntries.AddRange(new GridColWidth[] {
    new GridColWidth(0, 35),
    new GridColWidth(1, 110),
    new GridColWidth(2, 75),
    new GridColWidth(3, 75),
    new GridColWidth(4, 75),
    new GridColWidth(5, 75)});
   this.gridControl.Dock = DockStyle.Fill;
   this.gridControl.ForeColor = SystemColors.ControlText;
   this.gridControl.Location = new System.Drawing.Point(0, 24);
   this.gridControl.Name = "gridControl";
   this.gridControl.NumberedColHeaders = false;
   this.gridControl.NumberedRowHeaders = false;
   this.gridControl.Properties.BackgroundColor = SystemColors.Window;
   this.gridControl.RowHeightEntries.AddRange(new GridRowHeight[] {
    new GridRowHeight(0, 21)});
   this.gridControl.SerializeCellsBehavior = GridSerializeCellsBehavior.SerializeAsRangeStylesIntoCode;
   this.gridControl.Size = new System.Drawing.Size(717, 357);
   this.gridControl.SmartSizeBox = false;
   this.gridControl.TabIndex = 1;
   this.gridControl.Text = "gridControl1";
   this.gridControl.ThemesEnabled = true;
   this.gridControl.QueryCellInfo += new GridQueryCellInfoEventHandler(this.OnQueryCellInfo);
   this.gridControl.ResizingColumns += new GridResizingColumnsEventHandler(this.OnResizeColumns);
   this.gridControl.CurrentCellActivating += new GridCurrentCellActivatingEventHandler(this.OnCurrentCellActivating);
   this.gridControl.CurrentCellChanged += new EventHandler(this.gridControl_CurrentCellChanged);
   this.gridControl.CurrentCellCloseDropDown += new Syncfusion.Windows.Forms.PopupClosedEventHandler(this.gridControl_CurrentCellCloseDropDown);
   this.gridControl.CurrentCellEditingComplete += new EventHandler(this.OnCurrentCellEditingComplete);
   this.gridControl.CurrentCellKeyDown += new KeyEventHandler(this.OnCurrentCellKeyDown);
   this.gridControl.KeyUp += new KeyEventHandler(this.GridKeyUp);
   this.gridControl.MouseDown += new MouseEventHandler(this.gridControl_MouseDown);
   //
   // menuStrip1
   //
   this.menuStrip1.Items.AddRange(new ToolStripItem[] {
    this._menuEdit});
   this.menuStrip1.Location = new System.Drawing.Point(0, 0);
   this.menuStrip1.Name = "menuStrip1";
   this.menuStrip1.Size = new System.Drawing.Size(717, 24);
   this.menuStrip1.TabIndex = 2;
   this.menuStrip1.Text = "menuStrip1";
   //
   // _menuEdit
   //
   this._menuEdit.DropDownItems.AddRange(new ToolStripItem[] {
    this._menuAddTraceWindow,
    this._menuRemoveTraceWindow});
   this._menuEdit.Name = "_menuEdit";
   this._menuEdit.Size = new System.Drawing.Size(39, 20);
   this._menuEdit.Text = "Edit";
   //
   // _menuAddTraceWindow
   //
   this._menuAddTraceWindow.Name = "_menuAddTraceWindow";
   this._menuAddTraceWindow.Size = new System.Drawing.Size(188, 22);
   this._menuAddTraceWindow.Text = "AddTraceWindow";
   this._menuAddTraceWindow.Click += new EventHandler(this.OnAddTraceWindow);
   //
   // _menuRemoveTraceWindow
   //
   this._menuRemoveTraceWindow.Enabled = false;
   this._menuRemoveTraceWindow.Name = "_menuRemoveTraceWindow";
   this._menuRemoveTraceWindow.Size = new System.Drawing.Size(188, 22);
   this._menuRemoveTraceWindow.Text = "RemoveTraceWindow";
   this._menuRemoveTraceWindow.Click += new EventHandler(this.OnDeleteTraceWindow);
   //
   // TraceWindowEditor
   //
   this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
   this.AutoScaleMode = AutoScaleMode.Font;
   this.Controls.Add(this.gridControl);
   this.Controls.Add(this.menuStrip1);
   this.Name = "TraceWindowEditor";
   this.Size = new System.Drawing.Size(717, 381);
   ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
   this.menuStrip1.ResumeLayout(false);
   this.menuStrip1.PerformLayout();
   this.ResumeLayout(false);
   this.PerformLayout();
  }

  #endregion
 }
}
