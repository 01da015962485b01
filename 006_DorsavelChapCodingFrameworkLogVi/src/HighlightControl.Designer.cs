namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    partial class HighlightControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HighlightControl));
            this.chkBoxEnable = new System.Windows.Forms.CheckBox();
            this.cmbBoxCategory = new System.Windows.Forms.ComboBox();
            this.txtBoxCriteria = new System.Windows.Forms.TextBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnColorSelect = new System.Windows.Forms.Button();
            this.clrDialog = new System.Windows.Forms.ColorDialog();
            this.SuspendLayout();
            // 
            // chkBoxEnable
            // 
            this.chkBoxEnable.AutoSize = true;
            this.chkBoxEnable.Checked = true;
            this.chkBoxEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBoxEnable.Location = new System.Drawing.Point(5, 8);
            this.chkBoxEnable.Name = "chkBoxEnable";
            this.chkBoxEnable.Size = new System.Drawing.Size(15, 14);
            this.chkBoxEnable.TabIndex = 0;
            this.chkBoxEnable.UseVisualStyleBackColor = true;
            this.chkBoxEnable.CheckedChanged += new System.EventHandler(this.chkBoxEnable_CheckedChanged);
            // 
            // cmbBoxCategory
            // 
            this.cmbBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxCategory.FormattingEnabled = true;
            this.cmbBoxCategory.Location = new System.Drawing.Point(26, 4);
            this.cmbBoxCategory.Name = "cmbBoxCategory";
            this.cmbBoxCategory.Size = new System.Drawing.Size(121, 21);
            this.cmbBoxCategory.TabIndex = 1;
            this.cmbBoxCategory.SelectedIndexChanged += new System.EventHandler(this.cmbBoxCategory_SelectedIndexChanged);
            // 
            // txtBoxCriteria
            // 
            this.txtBoxCriteria.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBoxCriteria.Location = new System.Drawing.Point(153, 4);
            this.txtBoxCriteria.Name = "txtBoxCriteria";
            this.txtBoxCriteria.Size = new System.Drawing.Size(351, 20);
            this.txtBoxCriteria.TabIndex = 2;
            this.txtBoxCriteria.TextChanged += new System.EventHandler(this.txtBoxCriteria_TextChanged);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemove.Location = new System.Drawing.Point(557, 3);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 4;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnColorSelect
            // 
            this.btnColorSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnColorSelect.Image = ((System.Drawing.Image)(resources.GetObject("btnColorSelect.Image")));
            this.btnColorSelect.Location = new System.Drawing.Point(510, 3);
            this.btnColorSelect.Name = "btnColorSelect";
            this.btnColorSelect.Size = new System.Drawing.Size(41, 23);
            this.btnColorSelect.TabIndex = 3;
            this.btnColorSelect.UseVisualStyleBackColor = true;
            this.btnColorSelect.Click += new System.EventHandler(this.btnColorSelect_Click);
            // 
            // HighlightControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnColorSelect);
            this.Controls.Add(this.txtBoxCriteria);
            this.Controls.Add(this.cmbBoxCategory);
            this.Controls.Add(this.chkBoxEnable);
            this.Name = "HighlightControl";
            this.Size = new System.Drawing.Size(635, 29);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkBoxEnable;
        private System.Windows.Forms.ComboBox cmbBoxCategory;
        private System.Windows.Forms.TextBox txtBoxCriteria;
        private System.Windows.Forms.Button btnColorSelect;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.ColorDialog clrDialog;
    }
}
