/*
 * Lets the user tick configurations in a checked list, limited to those that share one controller
 * name. The first ticked item fixes activeController; UpdateItemVisibility then greys out and
 * unticks every item with another controller, and all items become selectable again only when none
 * remains ticked. blockEvents makes OnItemChecked ignore changes made while the list is filled and
 * while UpdateItemVisibility unticks items, so those changes do not re-enter the handler. OK is
 * enabled only while at least one item is ticked, and SelectedConfigurations returns the
 * descriptors of the ticked items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.Project
{
    /// <summary>
    /// Presents a list of configuration for the user to individually select one.
    /// </summary>
    public class ConfigurationSelectionForm : Form, IConfigurationSelectionForm
    {
        /// <summary>
        /// Controller name shared by the ticked items, or null when none is ticked. Items with a
        /// different name are greyed and cannot stay ticked.
        /// </summary>
        private String activeController;
        /// <summary>
        /// When true, OnItemChecked returns at once.
        /// </summary>
        private bool blockEvents;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView configList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.ImageList images;
        private System.Windows.Forms.ColumnHeader columnHeader2;

        public ConfigurationSelectionForm()
        {
            InitializeComponent();
            InitializeCustom();
        }

        public List<ConfigurationDescriptor> Descriptors
        {
            // Replaces all rows. Each row shows the model name and display name in its two columns
            // and keeps its descriptor in Tag for SelectedConfigurations and the controller check.
            set
            {
                // remove all items
                configList.Items.Clear();

                // refill
                if (value != null)
                {
                    // Any ItemChecked raised while rows are added is ignored.
                    blockEvents = true;
                    foreach (ConfigurationDescriptor desc in value)
                    {
                        ListViewItem item = new ListViewItem(new String[] { desc.ModelName, desc.DisplayName });
                        item.Tag = desc;
                        // Image 0 is the one SetItemState uses for active rows.
                        item.ImageIndex = 0;
                        configList.Items.Add(item);
                    }
                    blockEvents = false;
                }
            }
        }

        public List<ConfigurationDescriptor> SelectedConfigurations
        {
            get
            {
                List<ConfigurationDescriptor> result = new List<ConfigurationDescriptor>();
                foreach (ListViewItem item in configList.Items)
                {
                    if (item.Checked)
                    {
                        // Results follow the order of the rows in the list.
                        result.Add(item.Tag as ConfigurationDescriptor);
                    }
                }
                return result;
            }
        }

        private void InitializeCustom()
        {
            this.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.ConfigurationSelection.Caption");
            this.label1.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.ConfigurationSelection.Prompt");
            this.bOK.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.OK");
            this.bCancel.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.Cancel");

            // Stays disabled until OnItemChecked finds at least one ticked item.
            this.bOK.Enabled = false;
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void OnItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (this.blockEvents)
            {
                // this prevents prolonged execution during initialization
                return;
            }

            // Set before UpdateItemVisibility because SetItemState unticks items, which raises
            // ItemChecked again; the flag makes those nested calls return at once.
            this.blockEvents = true;

            if (e.Item.Checked)
            {
                // The ?? keeps the controller of the first ticked item. For example, with A
                // active, ticking an item of controller B leaves A in place, and
                // UpdateItemVisibility then unticks the B item.
                this.activeController = (this.activeController ?? (e.Item.Tag as ConfigurationDescriptor).ControllerName);
            }
            else
            {
                // ItemChecked is raised after the state change, so a count of zero means the last
                // ticked item was just cleared and every row becomes selectable again.
                if (this.activeController != null && configList.CheckedItems.Count == 0)
                {
                    this.activeController = null;
                }
            }

            this.UpdateItemVisibility();

            this.blockEvents = false;
            // Read after UpdateItemVisibility, so items it unticked are not counted.
            this.bOK.Enabled = configList.CheckedItems.Count > 0;
        }

        private void UpdateItemVisibility()
        {
            foreach (ListViewItem item in this.configList.Items)
            {
                if (item == null)
                {
                    continue;
                }

                string controllerName = (item.Tag as ConfigurationDescriptor).ControllerName;
                // An item is active when its controller matches, or when no controller is chosen;
                // String.Equals treats two nulls as equal.
                this.SetItemState(item, (String.Equals(controllerName, this.activeController) || (this.activeController == null)));
            }
        }

        private void SetItemState(ListViewItem item, bool active)
        {
            if (active)
            {
                item.ForeColor = System.Drawing.Color.Black;
                item.ImageIndex = 0;
            }
            else
            {
                // Unticking here is what stops an item of another controller from staying ticked.
                item.Checked = false;
                item.ImageIndex = 1;
                item.ForeColor = System.Drawing.Color.LightGray;
            }
        }
        #region IConfigurationSelectionForm Member

        DialogResult IConfigurationSelectionForm.ShowDialog()
        {
            return base.ShowDialog();
        }

        /// <summary>
        /// Shows the form modally with an owner; StartPosition CenterParent centres it over that
        /// owner.
        /// </summary>
        DialogResult IConfigurationSelectionForm.ShowDialog(IWin32Window parent)
        {
            return base.ShowDialog(parent);
        }

        #endregion

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The image list is filled from the form's resources; SetItemState uses index 0 for active
        /// rows and index 1 for greyed rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationSelectionForm));
            this.label1 = new System.Windows.Forms.Label();
            this.configList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.images = new System.Windows.Forms.ImageList(this.components);
            this.bCancel = new System.Windows.Forms.Button();
            this.bOK = new System.Windows.Forms.Button();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(407, 34);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // configList
            // 
            this.configList.CheckBoxes = true;
            this.configList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.configList.FullRowSelect = true;
            this.configList.Location = new System.Drawing.Point(15, 57);
            this.configList.MultiSelect = false;
            this.configList.Name = "configList";
            this.configList.Size = new System.Drawing.Size(404, 198);
            this.configList.SmallImageList = this.images;
            this.configList.TabIndex = 1;
            this.configList.UseCompatibleStateImageBehavior = false;
            this.configList.View = System.Windows.Forms.View.Details;
            this.configList.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.OnItemChecked);
            this.configList.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "";
            this.columnHeader1.Width = 150;
            // 
            // images
            // 
            this.images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("images.ImageStream")));
            this.images.TransparentColor = System.Drawing.Color.Transparent;
            this.images.Images.SetKeyName(0, "form_blue.png");
            this.images.Images.SetKeyName(1, "form_gray.png");
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(344, 261);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 2;
            this.bCancel.Text = "button1";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // bOK
            // 
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(263, 261);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 3;
            this.bOK.Text = "button1";
            this.bOK.UseVisualStyleBackColor = true;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "";
            this.columnHeader2.Width = 250;
            // 
            // ConfigurationSelectionForm
            // 
            this.AcceptButton = this.bOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(431, 296);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.configList);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationSelectionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ConfigurationSelectionForm";
            this.ResumeLayout(false);

        }
    }
}
