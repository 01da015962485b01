namespace DORSAVEL.XCT.GUI.OptionDialog
{
    partial class AdditionalNwAdapterOptionPage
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
            this.m_pAddNwAdapter = new System.Windows.Forms.GroupBox();
            this.m_pNwAdapterListView = new System.Windows.Forms.ListView();
            this.m_pHdrActiveNwAdapter = new System.Windows.Forms.ColumnHeader();
            this.m_pHdrNwAdapterName = new System.Windows.Forms.ColumnHeader();
            this.m_pHdrIPaddress = new System.Windows.Forms.ColumnHeader();
            this.m_pHdrSubnetMask = new System.Windows.Forms.ColumnHeader();
            this.m_pHdrDHCPEnable = new System.Windows.Forms.ColumnHeader();
            this.m_pHdrAlternativeIPConfig = new System.Windows.Forms.ColumnHeader();
            this.m_pAddNwAdapter.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pAddNwAdapter
            // 
            this.m_pAddNwAdapter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pAddNwAdapter.Controls.Add(this.m_pNwAdapterListView);
            this.m_pAddNwAdapter.Location = new System.Drawing.Point(15, 19);
            this.m_pAddNwAdapter.Name = "m_pAddNwAdapter";
            this.m_pAddNwAdapter.Size = new System.Drawing.Size(396, 348);
            this.m_pAddNwAdapter.TabIndex = 1;
            this.m_pAddNwAdapter.TabStop = false;
            this.m_pAddNwAdapter.Text = "Available Network Adapter";
            // 
            // m_pNwAdapterListView
            // 
            this.m_pNwAdapterListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pNwAdapterListView.CheckBoxes = true;
            this.m_pNwAdapterListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_pHdrActiveNwAdapter,
            this.m_pHdrNwAdapterName,
            this.m_pHdrIPaddress,
            this.m_pHdrSubnetMask,
            this.m_pHdrDHCPEnable,
            this.m_pHdrAlternativeIPConfig});
            this.m_pNwAdapterListView.FullRowSelect = true;
            this.m_pNwAdapterListView.Location = new System.Drawing.Point(6, 43);
            this.m_pNwAdapterListView.Name = "m_pNwAdapterListView";
            this.m_pNwAdapterListView.Size = new System.Drawing.Size(384, 253);
            this.m_pNwAdapterListView.TabIndex = 0;
            this.m_pNwAdapterListView.UseCompatibleStateImageBehavior = false;
            this.m_pNwAdapterListView.View = System.Windows.Forms.View.Details;
            this.m_pNwAdapterListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.m_pNwAdapterListView_ItemCheck);
            // 
            // m_pHdrActiveNwAdapter
            // 
            this.m_pHdrActiveNwAdapter.Text = "Active Network Adapter";
            this.m_pHdrActiveNwAdapter.Width = 42;
            // 
            // m_pHdrNwAdapterName
            // 
            this.m_pHdrNwAdapterName.Text = "Name";
            this.m_pHdrNwAdapterName.Width = 97;
            // 
            // m_pHdrIPaddress
            // 
            this.m_pHdrIPaddress.Text = "IP-Address";
            this.m_pHdrIPaddress.Width = 85;
            // 
            // m_pHdrSubnetMask
            // 
            this.m_pHdrSubnetMask.Text = "Subnet Mask";
            this.m_pHdrSubnetMask.Width = 87;
            // 
            // m_pHdrDHCPEnable
            // 
            this.m_pHdrDHCPEnable.Text = "DHCP";
            // 
            // m_pHdrAlternativeIPConfig
            // 
            this.m_pHdrAlternativeIPConfig.Text = "Alternative IP-Configuration";
            // 
            // AdditionalNwAdapterOptionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_pAddNwAdapter);
            this.Name = "AdditionalNwAdapterOptionPage";
            this.Size = new System.Drawing.Size(427, 384);
            this.m_pAddNwAdapter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox m_pAddNwAdapter;
        private System.Windows.Forms.ListView m_pNwAdapterListView;
        private System.Windows.Forms.ColumnHeader m_pHdrActiveNwAdapter;
        private System.Windows.Forms.ColumnHeader m_pHdrNwAdapterName;
        private System.Windows.Forms.ColumnHeader m_pHdrIPaddress;
        private System.Windows.Forms.ColumnHeader m_pHdrSubnetMask;
        private System.Windows.Forms.ColumnHeader m_pHdrDHCPEnable;
        private System.Windows.Forms.ColumnHeader m_pHdrAlternativeIPConfig;
    }
}
