/*
 * Shows a message, a button strip and a tree of check boxes that callers describe before the form
 * is shown. AddCheckBoxItem appends top-level items and AddSubCheckBoxItem nests items under a
 * parent. No check box controls exist until the Shown event; then CreateCheckBoxes walks the tree
 * depth first, placing one box per row below the message area and indenting each level. Each box
 * keeps its item in Tag, and OnChecked copies the box state back into that item, so callers read
 * the user's choices from the items after the dialog closes. The form grows taller when the rows
 * and the buttons need more room.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
    /// <summary>
    /// Extends the message box to display additional check boxes.
    /// </summary>
    public class CheckBoxForm : Form, ICheckBoxForm
    {
        #region Data members

        private System.ComponentModel.IContainer components;
        private MessageControl m_pMessageControl;
        private ButtonsControl m_pButtonsControl;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of this message box.
        /// </summary>
        public CheckBoxForm()
        {
            // InitializeComponent creates m_pButtonsControl, which InitializeCustom then uses, so
            // this order is required.
            InitializeComponent();
            InitializeCustom();
        } 
        #endregion

        #region Methods

        /// <summary>
        /// Initializes this form after InitializeComponent has been invoked.
        /// </summary>
        private void InitializeCustom()
        {
            try
            {
                // Gives the buttons control this form. A failure is logged rather than rethrown,
                // so construction still completes.
                m_pButtonsControl.WinForm = this;
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
        /// <summary>
        /// Holds only top-level items; nested items live in each item's SubItems list.
        /// </summary>
        private List<ICheckBoxItem> checkBoxItems = new List<ICheckBoxItem>();

        public ICheckBoxItem AddCheckBoxItem(String Text, Boolean Checked)
        {
            // Top-level items added through this overload are enabled.
            return AddCheckBoxItem(Text, Checked, true);
        }

        public ICheckBoxItem AddCheckBoxItem(String Text, Boolean Checked, Boolean Enabled)
        {
            // Only records the item; its check box is created later, in the Shown handler, so
            // items must be added before the form is shown.
            ICheckBoxItem item = new CheckBoxItem();
            item.Text = Text;
            item.Checked = Checked;
            item.Enabled = Enabled;
            checkBoxItems.Add(item);
            return item;
        }

        /// <summary>
        /// parent must not be null, because its SubItems list is used. The sub-item copies the
        /// parent's Enabled value at the time of the call, so later changes to the parent do not
        /// reach it.
        /// </summary>
        public ICheckBoxItem AddSubCheckBoxItem(ICheckBoxItem parent, String Text, Boolean Checked)
        {
            ICheckBoxItem subItem = new CheckBoxItem();
            subItem.Parent = parent;
            parent.SubItems.Add(subItem);
            subItem.Text = Text;
            subItem.Checked = Checked;
            subItem.Enabled = parent.Enabled;
            return subItem;
        }

        /// <summary>
        /// Gets the a list to add the structures checkbox items.
        /// </summary>
        public IList<ICheckBoxItem> CheckBoxItems
        {
            get
            {
                // Returns the live list, so items added to it directly are shown just like those
                // added through AddCheckBoxItem.
                return this.checkBoxItems;
            }

        }

        /// <summary>
        /// Gets the Y-Coordinate to place the check box.
        /// </summary>
        private int GetYCoordinate(int index)
        {
            // Rows begin below the 154-pixel message control docked at the top and step 20 pixels;
            // for example, index 3 gives 160 + 20 * 3 = 220.
            int top = 160;    // taken from the other form elements
            int height = 20;
            return top + height * index;
        }

        /// <summary>
        /// Gets the X-Coordinate to place the check box.
        /// </summary>
        private int GetXCoordinate(int indent)
        {
            // Each nesting level shifts 12 pixels right of a 12-pixel margin; for example, indent
            // 2 gives 12 + 2 * 12 = 36.
            int x = 12;
            int intend = 12;
            return x + indent * intend;
        }

        private void OnChecked(object sender, EventArgs e)
        {
            CheckBox ckbox = sender as CheckBox;
            if (ckbox == null)
            {
                return;
            }

            // Only CheckBoxItem instances are updated, so other ICheckBoxItem implementations
            // placed in CheckBoxItems keep their original Checked value.
            CheckBoxItem item = ckbox.Tag as CheckBoxItem;
            if (item == null)
            {
                return;
            }

            // Writing the state back here is what lets callers read the user's choice from the
            // items after the dialog closes.
            item.Checked = ckbox.Checked;
        }

        #endregion

        #region Interface IMessageForm
        public MessageBoxButtons Buttons
        {
            set
            {
                if (m_pButtonsControl != null)
                {
                    m_pButtonsControl.Buttons = value;
                }
            }
        }

        public String Caption
        {
            get
            {
                if (m_pMessageControl != null)
                {
                    return m_pMessageControl.Caption;
                }
                return "";
            }
            set
            {
                if (m_pMessageControl != null)
                {
                    m_pMessageControl.Caption = value;
                }
            }
        }

        public System.Drawing.Image Image
        {
            get
            {
                if (m_pMessageControl != null)
                {
                    return m_pMessageControl.Image;
                }
                return null;
            }
            set
            {
                if (m_pMessageControl != null)
                {
                    m_pMessageControl.Image = value;
                }
            }
        }

        public String Message
        {
            get
            {
                if (m_pMessageControl != null)
                {
                    return m_pMessageControl.Message;
                }
                return "";
            }
            set
            {
                if (m_pMessageControl != null)
                {
                    m_pMessageControl.Message = value;
                }
            }
        }

        public String Title
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        #endregion

        #region Event Handlings

        private void CheckBoxForm_Shown(object sender, EventArgs e)
        {
            // The row counter runs across all levels, so after CreateCheckBoxes it equals the
            // total number of check boxes created.
            int index = 0;
            this.CreateCheckBoxes(this.checkBoxItems, ref index, 0);
            // With 4 rows the form needs 160 + 20 * 4 + 49 = 289, which fits in the default 338,
            // so nothing changes. With 9 rows it needs 340 + 49 = 389, so the form grows. It never
            // shrinks.
            int neededHeight = this.GetYCoordinate(index) + m_pButtonsControl.Height;
            if (this.ClientSize.Height < neededHeight)
            {
                this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, neededHeight);
            }
        }

        /// <summary>
        /// Works depth first, so each item's sub-items take the rows directly beneath it, one
        /// indent level deeper. startIndex is passed by ref so row numbering continues across
        /// recursion levels.
        /// </summary>
        private void CreateCheckBoxes(IList<ICheckBoxItem> items, ref int startIndex, int indent)
        {
            foreach (ICheckBoxItem item in items)
            {
                CheckBox chBox = new CheckBox();
                chBox.AutoSize = true;
                chBox.Tag = item;
                chBox.Text = item.Text;
                chBox.Checked = item.Checked;
                chBox.Enabled = item.Enabled;

                chBox.Left = this.GetXCoordinate(indent);
                // The post-increment gives this box the current row and leaves the next row for
                // the following box or sub-item.
                chBox.Top = this.GetYCoordinate(startIndex++);

                // The handler is attached after Checked is set, so the initial value does not
                // trigger OnChecked.
                chBox.CheckedChanged += this.OnChecked;
                this.Controls.Add(chBox);
                this.CreateCheckBoxes(item.SubItems, ref startIndex, indent + 1);
            }
        }
        #endregion

        #region Standard Overrides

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

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_pButtonsControl = new ButtonsControl();
            this.m_pMessageControl = new MessageControl();
            this.SuspendLayout();
            // 
            // m_pButtonsControl
            // 
            this.m_pButtonsControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pButtonsControl.Location = new System.Drawing.Point(0, 289);
            this.m_pButtonsControl.Name = "m_pButtonsControl";
            this.m_pButtonsControl.Size = new System.Drawing.Size(527, 49);
            this.m_pButtonsControl.TabIndex = 2;
            // 
            // m_pMessageControl
            // 
            this.m_pMessageControl.BackColor = System.Drawing.SystemColors.Window;
            this.m_pMessageControl.Caption = "";
            this.m_pMessageControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pMessageControl.Image = null;
            this.m_pMessageControl.Location = new System.Drawing.Point(0, 0);
            this.m_pMessageControl.Message = "";
            this.m_pMessageControl.Name = "m_pMessageControl";
            this.m_pMessageControl.Size = new System.Drawing.Size(527, 154);
            this.m_pMessageControl.TabIndex = 1;
            // 
            // CheckBoxForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(527, 338);
            this.Controls.Add(this.m_pButtonsControl);
            this.Controls.Add(this.m_pMessageControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckBoxForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CheckBoxForm";
            this.Shown += new System.EventHandler(this.CheckBoxForm_Shown);
            this.ResumeLayout(false);

        }
        #endregion

        #region Interface IMessageForm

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

        /// <summary>
        /// Shows the form modally. The Shown event this raises is when the check boxes are built.
        /// </summary>
        DialogResult IMessageForm.ShowDialog()
        {
            return this.ShowDialog();
        } 

        #endregion
    }
}
