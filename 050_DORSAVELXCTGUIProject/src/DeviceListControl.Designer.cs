using System.ComponentModel;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
    partial class DeviceListControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private ImageList m_pImageListButtonsSmall;
        private ListView m_pListView;
        private ImageList m_pImageListSymbolsLarge;
        private ImageList m_pImageListSymbolsSmall;
        private ColumnHeader m_pColumnHeaderType;
        private Label m_pLabelModels;
        private Panel panel1;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceListControl));
            this.m_pImageListButtonsSmall = new System.Windows.Forms.ImageList(this.components);
            this.m_pListView = new System.Windows.Forms.ListView();
            this.m_pColumnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.m_pImageListSymbolsLarge = new System.Windows.Forms.ImageList(this.components);
            this.m_pImageListSymbolsSmall = new System.Windows.Forms.ImageList(this.components);
            this.m_pLabelModels = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_pImageListButtonsSmall
            // 
            this.m_pImageListButtonsSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_pImageListButtonsSmall.ImageStream")));
            this.m_pImageListButtonsSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.m_pImageListButtonsSmall.Images.SetKeyName(0, "refresh.png");
            this.m_pImageListButtonsSmall.Images.SetKeyName(1, "view_symbols.png");
            this.m_pImageListButtonsSmall.Images.SetKeyName(2, "view_details.png");
            // 
            // m_pListView
            // 
            this.m_pListView.CheckBoxes = true;
            this.m_pListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_pColumnHeaderType});
            this.m_pListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pListView.FullRowSelect = true;
            this.m_pListView.LargeImageList = this.m_pImageListSymbolsLarge;
            this.m_pListView.Location = new System.Drawing.Point(0, 44);
            this.m_pListView.Name = "m_pListView";
            this.m_pListView.ShowGroups = false;
            this.m_pListView.Size = new System.Drawing.Size(400, 156);
            this.m_pListView.SmallImageList = this.m_pImageListSymbolsSmall;
            this.m_pListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_pListView.TabIndex = 2;
            this.m_pListView.UseCompatibleStateImageBehavior = false;
            this.m_pListView.View = System.Windows.Forms.View.List;
            this.m_pListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnItemCheck);
            this.m_pListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.OnItemChecked);
            this.m_pListView.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // m_pColumnHeaderType
            // 
            this.m_pColumnHeaderType.Width = 200;
            // 
            // m_pImageListSymbolsLarge
            // 
            this.m_pImageListSymbolsLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_pImageListSymbolsLarge.ImageStream")));
            this.m_pImageListSymbolsLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.m_pImageListSymbolsLarge.Images.SetKeyName(0, "form_blue.png");
            // 
            // m_pImageListSymbolsSmall
            // 
            this.m_pImageListSymbolsSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_pImageListSymbolsSmall.ImageStream")));
            this.m_pImageListSymbolsSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.m_pImageListSymbolsSmall.Images.SetKeyName(0, "form_blue.png");
            this.m_pImageListSymbolsSmall.Images.SetKeyName(1, "form_gray.png");
            // 
            // m_pLabelModels
            // 
            this.m_pLabelModels.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pLabelModels.Location = new System.Drawing.Point(0, 0);
            this.m_pLabelModels.Name = "m_pLabelModels";
            this.m_pLabelModels.Size = new System.Drawing.Size(400, 33);
            this.m_pLabelModels.TabIndex = 3;
            this.m_pLabelModels.Text = "Models:";
            this.m_pLabelModels.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 33);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(400, 11);
            this.panel1.TabIndex = 4;
            // 
            // DeviceListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_pListView);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_pLabelModels);
            this.Name = "DeviceListControl";
            this.Size = new System.Drawing.Size(400, 200);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
