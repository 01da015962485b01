namespace DORSAVEL.XCT.GUI.Project
{
    partial class TempProjectMessageForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel m_pPanelTop;
        private System.Windows.Forms.Panel m_pPanelBottom;
        private System.Windows.Forms.Label m_pDivider1;
        private System.Windows.Forms.Label m_pDivider2;
        private System.Windows.Forms.TextBox m_pTextBoxLocation;
        private System.Windows.Forms.TextBox m_pTextBoxName;
        private System.Windows.Forms.Panel m_pPanelButtons;
        private System.Windows.Forms.Label m_pLabelLocation;
        private System.Windows.Forms.Label m_pLabelName;
        private MessageControl m_pMessageControl;
        private ButtonsControl m_pButtonsControl;
        private Syncfusion.Windows.Forms.ButtonAdv m_pButtonBrowse;
        private System.Windows.Forms.SaveFileDialog m_pSaveFileDialog;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_pPanelTop = new System.Windows.Forms.Panel();
            this.m_pPanelBottom = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_pTextBoxLocation = new System.Windows.Forms.TextBox();
            this.m_pButtonBrowse = new Syncfusion.Windows.Forms.ButtonAdv();
            this.m_pLabelLocation = new System.Windows.Forms.Label();
            this.m_pLabelName = new System.Windows.Forms.Label();
            this.m_pTextBoxName = new System.Windows.Forms.TextBox();
            this.m_pDivider2 = new System.Windows.Forms.Label();
            this.m_pDivider1 = new System.Windows.Forms.Label();
            this.m_pPanelButtons = new System.Windows.Forms.Panel();
            this.m_pSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.m_pButtonsControl = new ButtonsControl();
            this.m_pMessageControl = new MessageControl();
            this.m_pPanelTop.SuspendLayout();
            this.m_pPanelBottom.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_pPanelButtons.SuspendLayout();
            this.SuspendLayout();
            
            // <control> Panel: m_pPanelTop
            this.m_pPanelTop.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelTop.Controls.Add(this.m_pMessageControl);
            
            this.m_pPanelTop.Location = new System.Drawing.Point(0, 0);
            this.m_pPanelTop.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.m_pPanelTop.Name = "m_pPanelTop";
            this.m_pPanelTop.Size = new System.Drawing.Size(494, 150);
            this.m_pPanelTop.TabIndex = 2;
            
            // <control> Panel: m_pPanelBottom
            this.m_pPanelBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelBottom.Controls.Add(this.tableLayoutPanel1);
            this.m_pPanelBottom.Controls.Add(this.m_pLabelLocation);
            this.m_pPanelBottom.Controls.Add(this.m_pLabelName);
            this.m_pPanelBottom.Controls.Add(this.m_pTextBoxName);
            this.m_pPanelBottom.Controls.Add(this.m_pDivider2);
            this.m_pPanelBottom.Controls.Add(this.m_pDivider1);
            this.m_pPanelBottom.Location = new System.Drawing.Point(0, 150);
            this.m_pPanelBottom.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.m_pPanelBottom.Name = "m_pPanelBottom";
            this.m_pPanelBottom.Size = new System.Drawing.Size(494, 75);
            this.m_pPanelBottom.TabIndex = 0;
            
            // <control> TableLayoutPanel: tableLayoutPanel1
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.m_pTextBoxLocation, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_pButtonBrowse, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(98, 39);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(384, 29);
            this.tableLayoutPanel1.TabIndex = 7;
            this.tableLayoutPanel1.TabStop = true;

            // <control> TextBox: m_pTextBoxLocation 
            this.m_pTextBoxLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxLocation.Location = new System.Drawing.Point(3, 3);
            this.m_pTextBoxLocation.Name = "m_pTextBoxLocation";
            this.m_pTextBoxLocation.Size = new System.Drawing.Size(297, 20);
            this.m_pTextBoxLocation.TabIndex = 3;
            this.m_pTextBoxLocation.Enabled = false;

            // <control> Button: m_pButtonBrowse
            this.m_pButtonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonBrowse.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
            this.m_pButtonBrowse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_pButtonBrowse.Location = new System.Drawing.Point(306, 3);
            this.m_pButtonBrowse.Name = "m_pButtonBrowse";
            this.m_pButtonBrowse.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonBrowse.TabIndex = 4;
            this.m_pButtonBrowse.Text = "Browse ...";
            this.m_pButtonBrowse.UseVisualStyle = false;
            this.m_pButtonBrowse.Click += new System.EventHandler(this.m_pButtonBrowse_Click);

            // <control> Label: m_pLabelLocation
            this.m_pLabelLocation.AutoSize = true;
            this.m_pLabelLocation.Location = new System.Drawing.Point(12, 43);
            this.m_pLabelLocation.Name = "m_pLabelLocation";
            this.m_pLabelLocation.Size = new System.Drawing.Size(51, 13);
            this.m_pLabelLocation.TabIndex = 2;
            this.m_pLabelLocation.Text = "Location:";

            // <control> Label: m_pLabelName
            this.m_pLabelName.AutoSize = true;
            this.m_pLabelName.Location = new System.Drawing.Point(12, 17);
            this.m_pLabelName.Name = "m_pLabelName";
            this.m_pLabelName.Size = new System.Drawing.Size(43, 13);
            this.m_pLabelName.TabIndex = 0;
            this.m_pLabelName.Text = "Project:";

            // <control> TextBox: m_pTextBoxName
            this.m_pTextBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxName.Location = new System.Drawing.Point(100, 14);
            this.m_pTextBoxName.Name = "m_pTextBoxName";
            this.m_pTextBoxName.Size = new System.Drawing.Size(380, 20);
            this.m_pTextBoxName.TabIndex = 1;
            this.m_pTextBoxName.Enabled = false; 
            
            // <control> Divider: m_pDivider2
            this.m_pDivider2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pDivider2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pDivider2.Location = new System.Drawing.Point(0, 73);
            this.m_pDivider2.Name = "m_pDivider2";
            this.m_pDivider2.Size = new System.Drawing.Size(494, 2);
            this.m_pDivider2.TabIndex = 5;
            
            // <control> Divider: m_pDivider1
            this.m_pDivider1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pDivider1.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pDivider1.Location = new System.Drawing.Point(0, 0);
            this.m_pDivider1.Name = "m_pDivider1";
            this.m_pDivider1.Size = new System.Drawing.Size(494, 2);
            this.m_pDivider1.TabIndex = 0;

            // <control> Panel: m_pPanelButtons
            this.m_pPanelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelButtons.Controls.Add(this.m_pButtonsControl);
            this.m_pPanelButtons.Location = new System.Drawing.Point(9, 225);
            this.m_pPanelButtons.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.m_pPanelButtons.Name = "m_pPanelButtons";
            this.m_pPanelButtons.Size = new System.Drawing.Size(476, 43);
            this.m_pPanelButtons.TabIndex = 1;
            
            // <control> <blc> UserControl: m_pButtonsControl
            this.m_pButtonsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pButtonsControl.Location = new System.Drawing.Point(0, 0);
            this.m_pButtonsControl.Name = "m_pButtonsControl";
            this.m_pButtonsControl.Size = new System.Drawing.Size(476, 43);
            this.m_pButtonsControl.TabIndex = 5;

            // <control> <blc> UserControl: m_pMessageControl
            this.m_pMessageControl.BackColor = System.Drawing.SystemColors.Window;
            this.m_pMessageControl.Caption = "";
            this.m_pMessageControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pMessageControl.Image = null;
            this.m_pMessageControl.Location = new System.Drawing.Point(0, 0);
            this.m_pMessageControl.Message = "";
            this.m_pMessageControl.Name = "m_pMessageControl";
            this.m_pMessageControl.Size = new System.Drawing.Size(494, 150);
            this.m_pMessageControl.TabIndex = 0;
            this.m_pMessageControl.TabStop = false;

            // <control> Form
            this.ClientSize = new System.Drawing.Size(494, 277);
            this.Controls.Add(this.m_pPanelButtons);
            this.Controls.Add(this.m_pPanelBottom);
            this.Controls.Add(this.m_pPanelTop);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TempProjectMessageForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.m_pPanelTop.ResumeLayout(false);
            this.m_pPanelBottom.ResumeLayout(false);
            this.m_pPanelBottom.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.m_pPanelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region IMessageForm Members

        System.Drawing.Icon IMessageForm.Icon
        {
            get
            {
                return this.Icon;
            }
            set
            {
                this.Icon = value;
            }
        }

        bool IMessageForm.ShowIcon
        {
            get
            {
                return this.ShowIcon;
            }
            set
            {
                this.ShowIcon = value;
            }
        }

        System.Windows.Forms.DialogResult IMessageForm.ShowDialog()
        {
            return this.ShowDialog();
        }
        #endregion
    }
}
