namespace DORSAVEL.GENESIS.Bootstrapper.WizardPages
{
    partial class RequiredDiskSpace
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listDiskSpace = new System.Windows.Forms.ListView();
            this.columnHeaderDrive = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderFreeSpace = new System.Windows.Forms.ColumnHeader();
            this.lblRequiredSpace = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listDiskSpace
            // 
            this.listDiskSpace.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderDrive,
            this.columnHeaderFreeSpace});
            this.listDiskSpace.ShowItemToolTips = true;
            this.listDiskSpace.FullRowSelect = true;
            this.listDiskSpace.GridLines = true;
            this.listDiskSpace.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listDiskSpace.Location = new System.Drawing.Point(3, 34);
            this.listDiskSpace.MultiSelect = false;
            this.listDiskSpace.Name = "listDiskSpace";
            this.listDiskSpace.Size = new System.Drawing.Size(413, 84);
            this.listDiskSpace.TabIndex = 21;
            this.listDiskSpace.UseCompatibleStateImageBehavior = false;
            this.listDiskSpace.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderDrive
            // 
            this.columnHeaderDrive.Text = "Drive";
            // 
            // columnHeaderFreeSpace
            // 
            this.columnHeaderFreeSpace.Text = "Free space";
            this.columnHeaderFreeSpace.Width = 325;
            // 
            // lblRequiredSpace
            // 
            this.lblRequiredSpace.AutoSize = true;
            this.lblRequiredSpace.Location = new System.Drawing.Point(3, 0);
            this.lblRequiredSpace.MaximumSize = new System.Drawing.Size(416, 35);
            this.lblRequiredSpace.Name = "lblRequiredSpace";
            this.lblRequiredSpace.Size = new System.Drawing.Size(175, 13);
            this.lblRequiredSpace.TabIndex = 22;
            this.lblRequiredSpace.Text = "The required disk space for the installation is XX MB. Installation might fail du" +
    "e to insufficient disk space.";
            // 
            // RequiredDiskSpace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.listDiskSpace);
            this.Controls.Add(this.lblRequiredSpace);
            this.Name = "RequiredDiskSpace";
            this.Size = new System.Drawing.Size(416, 120);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ColumnHeader columnHeaderDrive;
        private System.Windows.Forms.ColumnHeader columnHeaderFreeSpace;
        private System.Windows.Forms.Label lblRequiredSpace;

        protected System.Windows.Forms.ListView listDiskSpace { get; set; }
    }
}
