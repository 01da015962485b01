using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Dorsavel.Chap.CodingFramework.LogViewerCL;

namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    /// <summary>
    /// The highlight control. This control defines criteria and color
    /// to create a highlight that other components use as a template for
    /// highlighting logfile content display.
    /// </summary>
    public partial class HighlightControl : UserControl
    {
        /// <summary>
        /// A single label table is shared by every highlight control.
        /// </summary>
        private static readonly ILabelTable _labels = new CTableAttribute();

        private HighlightColor _highlight = new HighlightColor();

        /// <summary>
        /// Construct the highlight control
        /// </summary>
        public HighlightControl()
        {
            InitializeComponent();
            // Every item must be a LabelledValue, because the Attribute getter casts SelectedItem
            // to that type.
            cmbBoxCategory.Items.AddRange(new object[] { new LabelledValue(_labels, "cdata"),
                                                         new LabelledValue(_labels, "thd")
                                                       });
            // Starting with a selection keeps the Attribute getter from casting a null
            // SelectedItem. No outside handler can be attached yet, so this raises nothing outside
            // the control.
            cmbBoxCategory.SelectedIndex = 0;
        }

        /// <summary>
        /// The highlight is enabled when checked
        /// </summary>
        public bool Checked { get { return chkBoxEnable.Checked; } set { chkBoxEnable.Checked = value; } }

        /// <summary>
        /// The attribute on which to match the criteria
        /// and maintain the highlight properties
        /// </summary>
        public string Attribute
        {
            get { return ((LabelledValue)cmbBoxCategory.SelectedItem).Value; }
            set 
            {
                // An unknown value leaves the selection as it is. Matching uses string equality,
                // so a null value matches an item whose Value is null.
                int index = 0;
                foreach (var item in cmbBoxCategory.Items.Cast<LabelledValue>())
                {
                    if (item.Value == value)
                    {
                        cmbBoxCategory.SelectedIndex = index;
                        return;
                    }
                    ++index;
                }
            }
        }

        /// <summary>
        /// The value that the attribute is matched against
        /// </summary>
        public string Criteria { get { return txtBoxCriteria.Text; } set { txtBoxCriteria.Text = value; } }

        /// <summary>
        /// The highlight display properties
        /// </summary>
        public HighlightColor Highlight
        { 
            get { return _highlight; }
            set
            {
                _highlight = value;
                // A component set to Color.Empty keeps the text box's current color. Rebuilding
                // the color from R, G and B makes it opaque, because a TextBox rejects a
                // transparent back color.
                if (value.ForeColor != Color.Empty)
                    txtBoxCriteria.ForeColor= Color.FromArgb(value.ForeColor.R, value.ForeColor.G, value.ForeColor.B);

                if (value.BackColor != Color.Empty)
                    txtBoxCriteria.BackColor = Color.FromArgb(value.BackColor.R, value.BackColor.G, value.BackColor.B);

                // The change event fires on every assignment, even when both colors are Empty and
                // the preview is unchanged.
                OnHighlightPropertyChanged(new PropertyChangedEventArgs("Color"));
            }
        }

        /// <summary>
        /// Choose a new text/background color combination for matching log content
        /// </summary>
        private void btnColorSelect_Click(object sender, EventArgs e)
        {
            // The dialog opens on the current back color. The fore color is always reset to Empty
            // below.
            clrDialog.Color = Highlight.BackColor;
            if (clrDialog.ShowDialog() == DialogResult.OK)
            {
                // the preview control is using the back color to draw attention to criteria. The foreground
                // actually matches what users will see in the log display.
                Highlight = new HighlightColor {  ForeColor = Color.Empty, BackColor = clrDialog.Color } ;
            }
        }

        /// <summary>
        /// Remove the highlight by firing the remove event
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            OnRemoved(EventArgs.Empty);
        }

        /// <summary>
        /// Notify that a property has changed indicating the highlight needs redraw
        /// </summary>
        private void chkBoxEnable_CheckedChanged(object sender, EventArgs e)
        {
            OnHighlightPropertyChanged(new PropertyChangedEventArgs("Checked"));
        }

        /// <summary>
        /// Notify that a property has changed indicating the highlight needs redraw
        /// </summary>
        private void cmbBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnHighlightPropertyChanged(new PropertyChangedEventArgs("Category"));
        }

        /// <summary>
        /// Notify that a property has changed indicating the highlight needs redraw
        /// </summary>
        private void txtBoxCriteria_TextChanged(object sender, EventArgs e)
        {
            OnHighlightPropertyChanged(new PropertyChangedEventArgs("Criteria"));
        }

        /// <summary>
        /// Has any of the highlight properties changed?
        /// </summary>
        public event PropertyChangedEventHandler HighlightPropertyChanged;
        protected virtual void OnHighlightPropertyChanged(PropertyChangedEventArgs e) 
        {
            if (HighlightPropertyChanged != null)
                HighlightPropertyChanged(this, e);
        }

        /// <summary>
        /// The highlight needs removal
        /// </summary>
        public event EventHandler Removed;
        protected virtual void OnRemoved(EventArgs e) 
        {
            if (Removed != null)
                Removed(this, e);
        }

        /// <summary>
        /// Labelled values for the UI attribute choices
        /// </summary>
        public class LabelledValue
        {
            /// <summary>
            /// The table is required because Label reads through it on every call. The value may be
            /// null.
            /// </summary>
            public LabelledValue(ILabelTable table, string value = null)
            {
                if (table == null)
                    throw new ArgumentNullException("table");

                LabelTable = table;
                Value = value;
            }

            public string Value { get; set; }

            public string Label { get { return LabelTable.GetLabel(Value); } }

            public ILabelTable LabelTable { get; private set; }

            /// <summary>
            /// Display falls back from Label to Value, and then to an empty string when both are
            /// null.
            /// </summary>
            public override string ToString() { return Label ?? Value ?? String.Empty; }
        }
    }
}
