namespace DORSAVEL.XCT.GUI.OptionDialog
{
    partial class ApplicationStyleOptionPage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_pGroupBoxStyle = new System.Windows.Forms.GroupBox();
            this.m_pLabelStyleInfo = new System.Windows.Forms.Label();
            this.m_pLabelStyle = new System.Windows.Forms.Label();
            this.m_pComboBoxStyle = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_pGroupBoxStyle.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pGroupBoxStyle
            // 
            this.m_pGroupBoxStyle.Controls.Add(this.tableLayoutPanel1);
            this.m_pGroupBoxStyle.Controls.Add(this.m_pLabelStyleInfo);
            this.m_pGroupBoxStyle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pGroupBoxStyle.Location = new System.Drawing.Point(0, 0);
            this.m_pGroupBoxStyle.Name = "m_pGroupBoxStyle";
            this.m_pGroupBoxStyle.Size = new System.Drawing.Size(427, 384);
            this.m_pGroupBoxStyle.TabIndex = 0;
            this.m_pGroupBoxStyle.TabStop = false;
            this.m_pGroupBoxStyle.Text = "Application Style";
            // 
            // m_pLabelStyleInfo
            // 
            this.m_pLabelStyleInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pLabelStyleInfo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_pLabelStyleInfo.Location = new System.Drawing.Point(10, 69);
            this.m_pLabelStyleInfo.Margin = new System.Windows.Forms.Padding(10);
            this.m_pLabelStyleInfo.Name = "m_pLabelStyleInfo";
            this.m_pLabelStyleInfo.Size = new System.Drawing.Size(407, 302);
            this.m_pLabelStyleInfo.TabIndex = 4;
            // 
            // m_pLabelStyle
            // 
            this.m_pLabelStyle.AutoSize = true;
            this.m_pLabelStyle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pLabelStyle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_pLabelStyle.Location = new System.Drawing.Point(3, 3);
            this.m_pLabelStyle.Margin = new System.Windows.Forms.Padding(3);
            this.m_pLabelStyle.Name = "m_pLabelStyle";
            this.m_pLabelStyle.Size = new System.Drawing.Size(64, 22);
            this.m_pLabelStyle.TabIndex = 1;
            this.m_pLabelStyle.Text = "Visual Style:";
            this.m_pLabelStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_pComboBoxStyle
            // 
            this.m_pComboBoxStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pComboBoxStyle.FormattingEnabled = true;
            this.m_pComboBoxStyle.Location = new System.Drawing.Point(73, 3);
            this.m_pComboBoxStyle.Name = "m_pComboBoxStyle";
            this.m_pComboBoxStyle.Size = new System.Drawing.Size(229, 21);
            this.m_pComboBoxStyle.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.m_pLabelStyle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_pComboBoxStyle, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(5, 28);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(305, 28);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // ApplicationStyleOptionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_pGroupBoxStyle);
            this.Name = "ApplicationStyleOptionPage";
            this.Size = new System.Drawing.Size(427, 384);
            this.m_pGroupBoxStyle.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox m_pGroupBoxStyle;
        private System.Windows.Forms.Label m_pLabelStyle;
        private System.Windows.Forms.Label m_pLabelStyleInfo;
        private System.Windows.Forms.ComboBox m_pComboBoxStyle;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
