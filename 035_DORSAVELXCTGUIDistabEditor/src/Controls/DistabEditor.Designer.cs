namespace DORSAVEL.XCT.GUI.DistabEditor.Controls
{
    partial class DistabEditor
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblDistabVersion = new System.Windows.Forms.Label();
            this.cbDistabVersion = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.grpDetails = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblDistabVersion, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbDistabVersion, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(737, 28);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblDistabVersion
            // 
            this.lblDistabVersion.AutoSize = true;
            this.lblDistabVersion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDistabVersion.Location = new System.Drawing.Point(3, 0);
            this.lblDistabVersion.Name = "lblDistabVersion";
            this.lblDistabVersion.Size = new System.Drawing.Size(35, 28);
            this.lblDistabVersion.TabIndex = 0;
            this.lblDistabVersion.Text = "label1";
            this.lblDistabVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbDistabVersion
            // 
            this.cbDistabVersion.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbDistabVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDistabVersion.FormattingEnabled = true;
            this.cbDistabVersion.Location = new System.Drawing.Point(44, 3);
            this.cbDistabVersion.Name = "cbDistabVersion";
            this.cbDistabVersion.Size = new System.Drawing.Size(94, 21);
            this.cbDistabVersion.TabIndex = 1;
            this.cbDistabVersion.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(737, 53);
            this.panel1.TabIndex = 1;
            // 
            // grpDetails
            // 
            this.grpDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpDetails.Location = new System.Drawing.Point(0, 53);
            this.grpDetails.Name = "grpDetails";
            this.grpDetails.Size = new System.Drawing.Size(737, 497);
            this.grpDetails.TabIndex = 2;
            this.grpDetails.TabStop = false;
            this.grpDetails.Text = "groupBox1";
            // 
            // DistabEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpDetails);
            this.Controls.Add(this.panel1);
            this.Name = "DistabEditor";
            this.Size = new System.Drawing.Size(737, 550);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblDistabVersion;
        private System.Windows.Forms.ComboBox cbDistabVersion;
        private System.Windows.Forms.GroupBox grpDetails;
        private System.Windows.Forms.Panel panel1;
    }
}
