/*
 * A user control that shows a grid of hardware settings built by a fixed list of handler objects,
 * with text boxes above it for a configuration's device ID and display name. Setting Configuration
 * or ComparedConfiguration passes the value to every handler, subscribes to that project's
 * modification event and rebuilds the grid; each later project modification rebuilds it again.
 * UpdateGrid stacks each handler's rows between separation rows and records which handler owns
 * each row, so that a finished edit in the value column can be sent back to that handler. Handlers
 * raise RefreshTriggered to have their error row marked or cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using Syncfusion.Windows.Forms.Grid;
using DORSAVEL.XCT.GUI;
using DORSAVEL.XCT.CommonFiles;


namespace DORSAVEL.XCT.GUI.TimerTrigger.Controls
{
	public class HwSettingsGrid : UserControl
	{
		private IConfiguration configuration;
		private IConfiguration comparedConfiguration;
		List<IHwSettingsHandler> settingsHandlers;
		private SettingsHandlerMap settingsHandlersMap;
		/// <summary>
		/// Last row at which each handler reported an error. Every entry starts at 1, the leading
		/// separation row, so clearing a handler that never had an error touches row 1.
		/// </summary>
		private Dictionary<IHwSettingsHandler, int> errorHandlerIndexMap;
		/// <summary>
		/// A null value means valid; see Valid.
		/// </summary>
		private string errorMessage;
		private System.ComponentModel.IContainer components;

		#region windows controls

		private Syncfusion.Windows.Forms.Grid.GridControl hwSettings;
		private Panel panel1;
		private TableLayoutPanel tableLayoutPanel1;
		private Label _labelDeviceId;
		private TextBox _textBoxDeviceId;
		private Label _labelDisplayName;
		private TextBox _textBoxDisplayName;
		#endregion


		public HwSettingsGrid()
		{
			InitializeComponent();

			_labelDeviceId.Text = ServiceProxy.ResourceService.LoadString("Text.TriggerEditor.DeviceID");
			_labelDisplayName.Text = ServiceProxy.ResourceService.LoadString("Text.TriggerEditor.DisplayName");

			DORSAVEL.XCT.CommonFiles.GridFunctions.ResourceService = ServiceProxy.ResourceService;

			settingsHandlersMap = new SettingsHandlerMap();

			settingsHandlers = new List<IHwSettingsHandler>();

			// If a handler constructor throws, the exception is discarded and the handlers after
			// it are not added.
			try
			{
				settingsHandlers.Add(new MlEcuDataHandler(hwSettings));
        settingsHandlers.Add(new TriggerSegmentHandler(hwSettings));
				settingsHandlers.Add(new PageSwitchMailboxHandler(hwSettings));
				settingsHandlers.Add(new ColdstartHandshakeHandler(hwSettings));
				settingsHandlers.Add(new CalWakeUpHandler(hwSettings));
				settingsHandlers.Add(new AdvancedCodeCheckHandler(hwSettings));
				settingsHandlers.Add(new DataFreezeHandler(hwSettings));
				errorHandlerIndexMap = new Dictionary<IHwSettingsHandler, int>();

				foreach (IHwSettingsHandler handler in settingsHandlers)
				{
					handler.RefreshTriggered += new HwSettingsHandlerEventHandler(OnRefreshTriggered);
					errorHandlerIndexMap.Add(handler, 1);
				}
			}
			catch (Exception)
			{
			}
		}

		public IConfiguration Configuration
		{
			get
			{
				return configuration;
			}
			set
			{
				// Reference comparison, so assigning the same configuration again does nothing.
				// The old configuration is unsubscribed before the new one is subscribed, so this
				// control holds one subscription for this property.
				if (configuration != value)
				{
					UnregisterConfiguration(configuration);
					configuration = value;
					RegisterConfiguration(configuration);
					foreach (IHwSettingsHandler handler in settingsHandlers)
					{
						handler.Configuration = value;
					}

					UpdateGrid();
					// Only the main configuration fills the device ID and display name boxes; the
					// compared one does not.
					UpdateProjectSettings();
				}
			}
		}

		public IConfiguration ComparedConfiguration
		{
			get
			{
				return comparedConfiguration;
			}
			set
			{
				if (comparedConfiguration != value)
				{
					UnregisterConfiguration(comparedConfiguration);
					comparedConfiguration = value;
					RegisterConfiguration(comparedConfiguration);

					foreach (IHwSettingsHandler handler in settingsHandlers)
					{
						handler.ComparedConfiguration = value;
					}

					UpdateGrid();
				}
			}
		}

		private void UnregisterConfiguration(IConfiguration config)
		{
			if (config != null)
			{
				// Removing a newly created delegate works because delegates are equal when their
				// target and method match.
				config.Project.ModificationController.OnModifiedEventHandler -= new ModificationEventHandler(OnProjectModified);
			}
		}

		private void RegisterConfiguration(IConfiguration config)
		{
			if (config != null)
			{
				config.Project.ModificationController.OnModifiedEventHandler += new ModificationEventHandler(OnProjectModified);
			}
		}

		private void OnProjectModified(IModifiable sender, IModificationEventArgs e)
		{
			UpdateGrid();
			UpdateProjectSettings();
		}

		private void OnResize(object sender, EventArgs e)
		{
			GridFunctions.ResizeKeyValueGrid(hwSettings);
		}

		private void UpdateRowColors()
		{
			// Resetting the alternating colors would also repaint error rows, so each handler's
			// error state is applied again afterwards.
			GridFunctions.SetAlternatingRowColors(hwSettings);

			foreach (IHwSettingsHandler handler in settingsHandlers)
			{
				OnRefreshTriggered(handler);
			}
		}

		private void OnRefreshTriggered(IHwSettingsHandler handler)
		{
			int errorIndex;
			string message;
			// With no current error, the row recorded from this handler's last error is reset.
			// That row stays recorded, so a later clear resets the same row again.
			if (handler.GetErrorItem(out errorIndex, out message))
			{
				GridFunctions.SetErrorValue(hwSettings, errorIndex, message, ServiceProxy.ResourceService);
				GridFunctions.SetInvalidRow(hwSettings, errorIndex);

				errorHandlerIndexMap[handler] = errorIndex;
			}
			else
			{
				GridFunctions.ResetErrorValue(hwSettings, errorHandlerIndexMap[handler]);
				GridFunctions.SetRowColor(hwSettings, errorHandlerIndexMap[handler]);
			}
		}

		public void UpdateGrid()
		{
			try
			{
				settingsHandlersMap.Clear();
				hwSettings.BeginUpdate();

				// One row for each line a handler needs, plus one separation row per shown
				// handler. Handlers that need 0 lines are skipped entirely. Example: handlers
				// needing 3, 0 and 2 lines give rows = 4 + 3 = 7.
				int rows = 0;
				// separation lines are added for submaps
				// they are the more complicated way of indexing rows
				ICollection<IHwSettingsHandler> handlers = new List<IHwSettingsHandler>();

				foreach (IHwSettingsHandler handler in settingsHandlers)
				{
					int lineCount = handler.RequiredLineCount;
					if (lineCount > 0)
					{
						handlers.Add(handler);
						rows += lineCount;
						++rows; // separation line before each submap
					}
				}

				hwSettings.RowCount = rows;

				if (rows > 0)
				{

					// Row 1 is always a separation row, so handler rows start at row 2.
					GridFunctions.SetupGrid(hwSettings);
					GridFunctions.SetSeparationRow(hwSettings, 1);

					int r = 2;
					foreach(IHwSettingsHandler handler in handlers)
					{
						int rStart = r;
						// DisplayData writes the handler's rows starting at r and moves r past
						// them.
						handler.DisplayData(ref r);
						GridFunctions.SetSeparationRow(hwSettings, r);
						++r; // separation row added
						//Register all the handlers
						for (int index = rStart; index < r; ++index) {
							settingsHandlersMap.Add(index, handler);
						}
					}
				}
			}
			finally
			{
				
				
				// Runs even if a handler throws, so every BeginUpdate is matched by an EndUpdate
				// and the error rows are painted again.
				UpdateRowColors();
				hwSettings.EndUpdate();
				hwSettings.Invalidate();
			}
		}

		private void UpdateProjectSettings()
		{
			if (this.configuration != null)
			{
				_textBoxDisplayName.Text = configuration.ConfigData.DisplayName;
				_textBoxDeviceId.Text = Convert.ToString(configuration.ConfigData.DeviceId);
			}
		}

		private void ApplyValue()
		{
			int c = hwSettings.CurrentCell.ColIndex;
			// Only the value column (index 3) is editable through handlers.
			if (c != XCTGridConstants.VALUE_COL_INDEX)
				return;
			string val = (string)hwSettings.CurrentCell.Renderer.ControlValue;
			int r = hwSettings.CurrentCell.RowIndex;

			if (settingsHandlersMap.ContainsKey(r)) {
				string res = settingsHandlersMap[r].SetFeatureValue(r, val);
				// A non-empty result from the handler replaces the cell text. A null or empty
				// result leaves the text as it was typed.
				if (!String.IsNullOrEmpty(res))
					hwSettings[r, c].Text = res;
			}
		}

		private void OnCurrentCellEditingComplete(object sender, EventArgs e)
		{
			ApplyValue();
		}

		/// <summary>
		/// Drop-down cells commit their value when the list closes, not only when editing
		/// completes.
		/// </summary>
		void OnCurrentCellCloseDropDown(object sender, Syncfusion.Windows.Forms.PopupClosedEventArgs e)
		{
			ApplyValue();
		}

		public bool Valid
		{
			get
			{
				return errorMessage == null;
			}
		}

		public string ErrorMessage
		{
			get
			{
				return errorMessage;
			}
			set
			{
				errorMessage = value;
			}
		}

		/// <summary>
		/// Counts the configurations in the project that use deviceId. This configuration is one of
		/// them, so a count above 1 means a duplicate. Example: IDs 5, 5, 7 with deviceId 5 give
		/// idCount 2, and the box turns red. The configuration field must not be null.
		/// </summary>
		public void CheckPlausibility(ulong deviceId, bool setErrorMessage)
		{
			int idCount = 0;
			if (this.configuration.Project != null)
			{
				foreach (IConfiguration config in this.configuration.Project.Configurations)
				{
					if (config.ConfigData.DeviceId == deviceId)
					{
						idCount++;
					}
				}
				if (idCount > 1)
				{
					if (setErrorMessage)
					{
						String tempErrorMessage = String.Format(ServiceProxy.ResourceService.LoadString("Text.HwSettingsGrid.SameDeviceId"), deviceId.ToString());
						// The entry is logged only when the message changes, so repeated checks on
						// each key release do not log again.
						if (tempErrorMessage != ErrorMessage)
						{
							ErrorMessage = tempErrorMessage;
							ServiceProxy.Logging.AddResourceEntry("Text.HwSettingsGrid.SameDeviceId", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Error, deviceId.ToString());
						}
					}
					// When setErrorMessage is false, the box still turns red but the message is
					// left unchanged.
					_textBoxDeviceId.BackColor = Color.Red;
				}
				else
				{
					// Clears any earlier message, even one that was set for a different ID.
					ErrorMessage = null;
					_textBoxDeviceId.BackColor = Color.White;
				}
			}
		}

		private void SetDeviceId()
		{
			try
			{
				// Parsing fails on empty text or on values above UInt32.MaxValue. In either case
				// the ID becomes 0 and the box shows "0", so clearing the box with backspace
				// immediately writes 0.
				configuration.ConfigData.DeviceId = Convert.ToUInt32(_textBoxDeviceId.Text);
			}
			catch
			{
				configuration.ConfigData.DeviceId = 0;
				_textBoxDeviceId.Text = "0";
			}
			CheckPlausibility(configuration.ConfigData.DeviceId, true);
		}

		private void SetDisplayName()
		{
			configuration.ConfigData.DisplayName = this._textBoxDisplayName.Text;
		}

		private void OnLeave(object sender, EventArgs e)
		{
			// OnLeave and OnKeyUp both write the text boxes to the configuration, so changes are
			// stored on each key release as well as when focus leaves.
			if (sender == this._textBoxDeviceId)
			{
				SetDeviceId();
			}
			else if (sender == this._textBoxDisplayName)
			{
				SetDisplayName();
			}
		}

		private void textBoxDeviceId_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Rejects every character except digits and control keys such as backspace.
			if (!Char.IsControl(e.KeyChar)
				&& !Char.IsDigit(e.KeyChar))
			{
				e.Handled = true;
			}
			if (Char.IsDigit(e.KeyChar))
			{
				// Assumes the digit goes at the end of the current text. Example: with
				// "429496729", the key '6' gives 4294967296, which is above 4294967295 and is
				// rejected, while '5' is accepted.
				if (Convert.ToUInt64(this._textBoxDeviceId.Text + e.KeyChar.ToString()) > UInt32.MaxValue)
				{
					e.Handled = true;
				}
			}

		}

		private void OnEcuIndexKeyPress(object sender, KeyPressEventArgs e)
		{
			// Accepts only digits and control characters.
			if (!Char.IsControl(e.KeyChar)
				&& !Char.IsDigit(e.KeyChar)
				&& !Char.IsControl(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		private void OnKeyUp(object sender, KeyEventArgs e)
		{
			if (sender == this._textBoxDeviceId)
			{
				SetDeviceId();
			}
			else if (sender == this._textBoxDisplayName)
			{
				SetDisplayName();
			}
			else
			{
				// Only the grid reaches this branch, because both text boxes are handled above.
				int c = hwSettings.CurrentCell.ColIndex;
				int r = hwSettings.CurrentCell.RowIndex;
				// editable cells realize the received events using the rebound from grid
				// also the cells in read-only mode, but the event is not needed here
				if (e.KeyCode == Keys.Return && hwSettings[r, c].CellType == "TextBox")
					ApplyValue();
			}
		}

		#region windows generated code

		private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
		{
			// This local method is needed because
			// we don’t want to set the error message
			// if this method is called by the constructor.
			if (this.configuration != null)
			{
				// Runs on every repaint, so the red background follows changes to other
				// configurations' IDs.
				CheckPlausibility(this.configuration.ConfigData.DeviceId, false);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code generated by the Windows Form Designer

		/// <summary> 
		/// Required method for Designer support - Do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle1 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle2 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle3 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
			Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle4 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();

			this.hwSettings = new Syncfusion.Windows.Forms.Grid.GridControl();
			this.panel1 = new Panel();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this._labelDeviceId = new Label();
			this._labelDisplayName = new Label();
			this._textBoxDisplayName = new TextBox();
			this._textBoxDeviceId = new TextBox();
			
			((System.ComponentModel.ISupportInitialize)(this.hwSettings)).BeginInit();
			this.panel1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			
			// 
			// gridBaseStyle1
			// 
			gridBaseStyle1.Name = "Standard";
			gridBaseStyle1.StyleInfo.Font.Facename = "Tahoma";
			gridBaseStyle1.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
			gridBaseStyle1.StyleInfo.WrapText = false;
			// 
			// gridBaseStyle2
			// 
			gridBaseStyle2.Name = "Header";
			gridBaseStyle2.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
			gridBaseStyle2.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
			gridBaseStyle2.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
			gridBaseStyle2.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.None);
			gridBaseStyle2.StyleInfo.CellType = "Header";
			gridBaseStyle2.StyleInfo.Font.Bold = true;
			gridBaseStyle2.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			gridBaseStyle2.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
			// 
			// gridBaseStyle3
			// 
			gridBaseStyle3.Name = "Row Header";
			gridBaseStyle3.StyleInfo.BaseStyle = "Header";
			gridBaseStyle3.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
			gridBaseStyle3.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
			// 
			// gridBaseStyle4
			// 
			gridBaseStyle4.Name = "Column Header";
			gridBaseStyle4.StyleInfo.BaseStyle = "Header";
			gridBaseStyle4.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
			//
			// this.hwSettings
			//
			this.hwSettings.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle1,
            gridBaseStyle2,
            gridBaseStyle3,
            gridBaseStyle4});
			this.hwSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.hwSettings.ColCount = 3;
			this.hwSettings.DefaultRowHeight = 18;
			this.hwSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.hwSettings.Location = new System.Drawing.Point(0, 25);
			this.hwSettings.Name = "hwSettings";
			this.hwSettings.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
			this.hwSettings.Properties.ColHeaders = false;
			this.hwSettings.Properties.RowHeaders = false;
			this.hwSettings.RowHeightEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridRowHeight[] {
            new Syncfusion.Windows.Forms.Grid.GridRowHeight(0, 21)});
			this.hwSettings.ShowColumnHeaders = false;
			this.hwSettings.ShowRowHeaders = false;
			this.hwSettings.Size = new System.Drawing.Size(533, 392);
			this.hwSettings.SmartSizeBox = false;
			this.hwSettings.TabIndex = 2;
			this.hwSettings.Text = "gridControl1";
			this.hwSettings.ThemesEnabled = true;
			this.hwSettings.CurrentCellCloseDropDown += new Syncfusion.Windows.Forms.PopupClosedEventHandler(OnCurrentCellCloseDropDown);
			this.hwSettings.CurrentCellEditingComplete += new EventHandler(OnCurrentCellEditingComplete);
			this.hwSettings.KeyUp += new KeyEventHandler(this.OnKeyUp);
			this.hwSettings.Resize += new EventHandler(this.OnResize);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.tableLayoutPanel1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(533, 25);
			this.panel1.TabIndex = 3;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 8;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 11f));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 11f));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this._labelDeviceId, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this._labelDisplayName, 6, 0);
			this.tableLayoutPanel1.Controls.Add(this._textBoxDisplayName, 7, 0);
			this.tableLayoutPanel1.Controls.Add(this._textBoxDeviceId, 1, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.tableLayoutPanel1.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(533, 20);
			this.tableLayoutPanel1.TabIndex = 0;
			this.tableLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel1_Paint);
			// 
			// _labelDeviceId
			// 
			this._labelDeviceId.AutoSize = true;
			this._labelDeviceId.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelDeviceId.Location = new System.Drawing.Point(3, 3);
			this._labelDeviceId.Margin = new System.Windows.Forms.Padding(3);
			this._labelDeviceId.Name = "_labelDeviceId";
			this._labelDeviceId.Size = new System.Drawing.Size(55, 14);
			this._labelDeviceId.TabIndex = 0;
			this._labelDeviceId.Text = "Device ID";
			this._labelDeviceId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _labelDisplayName
			// 
			this._labelDisplayName.AutoSize = true;
			this._labelDisplayName.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelDisplayName.Location = new System.Drawing.Point(124, 3);
			this._labelDisplayName.Margin = new System.Windows.Forms.Padding(3);
			this._labelDisplayName.Name = "_labelDisplayName";
			this._labelDisplayName.Size = new System.Drawing.Size(72, 14);
			this._labelDisplayName.TabIndex = 4;
			this._labelDisplayName.Text = "Display Name";
			this._labelDisplayName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _textBoxDisplayName
			// 
			this._textBoxDisplayName.Dock = System.Windows.Forms.DockStyle.Fill;
			this._textBoxDisplayName.Location = new System.Drawing.Point(202, 0);
			this._textBoxDisplayName.Margin = new System.Windows.Forms.Padding(3, 0, 4, 3);
			this._textBoxDisplayName.MaxLength = 256;
			this._textBoxDisplayName.Name = "_textBoxDisplayName";
			this._textBoxDisplayName.Size = new System.Drawing.Size(327, 20);
			this._textBoxDisplayName.TabIndex = 5;
			this._textBoxDisplayName.KeyUp += new KeyEventHandler(OnKeyUp);
			this._textBoxDisplayName.Leave += new System.EventHandler(OnLeave);
			// 
			// _textBoxDeviceId
			// 
			this._textBoxDeviceId.Location = new System.Drawing.Point(64, 0);
			this._textBoxDeviceId.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this._textBoxDeviceId.MaxLength = 10;
			this._textBoxDeviceId.Name = "_textBoxDeviceId";
			this._textBoxDeviceId.Size = new System.Drawing.Size(32, 20);
			this._textBoxDeviceId.TabIndex = 1;
			this._textBoxDeviceId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDeviceId_KeyPress);
			this._textBoxDeviceId.Leave += new EventHandler(OnLeave);
			this._textBoxDeviceId.KeyUp += new KeyEventHandler(this.OnKeyUp);
			// 
			// HwSettingsGrid
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.hwSettings);
			this.Controls.Add(this.panel1);
			this.Name = "HwSettingsGrid";
			this.Size = new System.Drawing.Size(533, 417);
			((System.ComponentModel.ISupportInitialize)(this.hwSettings)).EndInit();
			this.panel1.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
		#endregion
	}
}
