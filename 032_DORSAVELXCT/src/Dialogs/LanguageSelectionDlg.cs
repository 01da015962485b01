/*
 * Modal dialog for picking the application language from an icon combo box. After the designer
 * layout is built, InitializeCustom loads the captions from resources. It then adds one entry per
 * culture mapping entry that has both a text and a flag bitmap, and preselects the current
 * application language. After the dialog closes with OK, callers read the choice through
 * SelectedLanguage.
 */
using DORSAVEL.XCT.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace DORSAVEL.XCT.Dialogs
{
	public class LanguageSelectionDlg : Form
	{
		#region Constants

		private const string TextPrefix = "Text.Languages.";
		private const string IconPrefix = "Bitmap.Flag.";

		#endregion

		#region Fields

		private Label _lPrompt;
		private Label _lHint;
		private Button _bOK;
		private Button _bCancel;
		private IconComboBox _items;
		private System.ComponentModel.IContainer components = null;

		#endregion

		public LanguageSelectionDlg()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because it sets text on and fills controls that
			// method creates.
			InitializeCustom();
		}


		private void InitializeCustom()
		{
			// — Texte aus .resources holen —
			this.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.DORSAVELLanguage.Title");
			_lPrompt .Text  = ServiceProxy.ResourceService.LoadString("Text.Dialog.DORSAVELLanguage.Prompt");
			_lHint   .Text  = ServiceProxy.ResourceService.LoadString("Text.Dialog.DORSAVELLanguage.Hint");
			_bOK     .Text  = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.OK");
			_bCancel .Text  = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.Cancel");

			var map = FunctionLibrary.DorsavelGeneralDll.CultureMapping;

			foreach (var k in map)
			{
				// Example: a mapping value de-DE yields the keys Text.Languages.de-DE and
				// Bitmap.Flag.de-DE, and de-DE becomes the item's ID.
				string textId  = TextPrefix + k.Value;
				string iconId  = IconPrefix + k.Value;
				string cultureName = k.Value;

				AddIconItem(textId, iconId, cultureName);
			}

			// — Sprache als ausgewählten Eintrag merken —
			string currentLanguage = FunctionLibrary.DorsavelGeneralDll.GetApplicationLanguage();
			// The current language is compared with the item IDs, which are the mapping values
			// added in the loop above.
			int selIndex = _items.FindIndex(currentLanguage);
			_items.SelectedIndex = selIndex;
		}


		private void AddIconItem(string textID, string iconID, string languageId)
		{
			string text = ServiceProxy.ResourceService.LoadString(textID);
			Bitmap  bmp  = ServiceProxy.ResourceService.LoadBitmap(iconID);

			// Entries whose caption or flag bitmap loads as null are left out of the list.
			if (text != null && bmp != null)
			{
				// The flag bitmap is converted to an icon handle, because the combo box draws
				// items with DrawIcon.
				var icon = Icon.FromHandle(bmp.GetHicon());
				_items.AddIconItem(text, icon, languageId);
			}
		}

		// So können Sie im Aufrufer die gewählte Sprach‑ID abfragen
		public string SelectedLanguage
		{
			// Gives the ID of the chosen item, or an empty string when nothing is selected.
			get
			{
				var selected = _items.SelectedItem as IconComboBoxItem;
				return selected != null 
					? selected.ID
					: string.Empty;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._lPrompt = new System.Windows.Forms.Label();
			this._lHint = new System.Windows.Forms.Label();
			this._bOK = new System.Windows.Forms.Button();
			this._bCancel = new System.Windows.Forms.Button();
			this._items = new DORSAVEL.XCT.Controls.IconComboBox();
			this.SuspendLayout();
			// 
			// _lPrompt
			// 
			this._lPrompt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this._lPrompt.Location = new System.Drawing.Point(11, 7);
			this._lPrompt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this._lPrompt.Name = "_lPrompt";
			this._lPrompt.Size = new System.Drawing.Size(293, 14);
			this._lPrompt.TabIndex = 0;
			this._lPrompt.Text = "label1";
			// 
			// _lHint
			// 
			this._lHint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)
			| System.Windows.Forms.AnchorStyles.Bottom)));
			this._lHint.BackColor = System.Drawing.SystemColors.Control;
			this._lHint.Location = new System.Drawing.Point(11, 48);
			this._lHint.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this._lHint.Name = "_lHint";
			this._lHint.Size = new System.Drawing.Size(293, 99);
			this._lHint.TabIndex = 1;
			this._lHint.Text = "label2";
			// 
			// _bOK
			// 
			this._bOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._bOK.Location = new System.Drawing.Point(148, 150);
			this._bOK.Name = "_bOK";
			this._bOK.Size = new System.Drawing.Size(75, 25);
			this._bOK.TabIndex = 3;
			this._bOK.Text = "button1";
			this._bOK.UseVisualStyleBackColor = true;
			// 
			// _bCancel
			// 
			this._bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._bCancel.Location = new System.Drawing.Point(229, 150);
			this._bCancel.Name = "_bCancel";
			this._bCancel.Size = new System.Drawing.Size(75, 25);
			this._bCancel.TabIndex = 4;
			this._bCancel.Text = "button2";
			this._bCancel.UseVisualStyleBackColor = true;
			// 
			// _items
			// 
			this._items.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._items.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._items.FormattingEnabled = true;
			this._items.Location = new System.Drawing.Point(12, 24);
			this._items.Name = "_items";
			this._items.Size = new System.Drawing.Size(291, 21);
			this._items.TabIndex = 5;
			// 
			// LanguageSelectionDlg
			// 
			this.AcceptButton = this._bOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._bCancel;
			this.ClientSize = new System.Drawing.Size(315, 187);
			this.Controls.Add(this._items);
			this.Controls.Add(this._bCancel);
			this.Controls.Add(this._bOK);
			this.Controls.Add(this._lHint);
			this.Controls.Add(this._lPrompt);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LanguageSelectionDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "LanguageSelectionDlg";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
