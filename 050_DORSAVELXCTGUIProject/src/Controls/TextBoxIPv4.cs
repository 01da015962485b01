/*
 * Edits an IPv4 address as a Windows Forms control made of four small text boxes separated by bold
 * dot labels. The Text property joins the four boxes into dotted form and splits a dotted string
 * back into them. Each box's TextChanged, Validating and Validated events go through shared
 * handlers that raise this control's own events, with the control as sender. ValidateIPAddressPart
 * is the one 0–255 rule used by Text, Valid and validation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project.Controls
{
    public class TextBoxIPv4 : UserControl
    {
        #region events

        /// <summary>
        /// Raised for an edit in any of the four boxes, with this control as sender rather than the
        /// inner box.
        /// </summary>
        public event EventHandler TextChanged;
        public event System.ComponentModel.CancelEventHandler Validating;
        public event EventHandler Validated;

        #endregion

        #region constructors & destructor

        public TextBoxIPv4()
        {
            InitializeComponent();
        }

        #endregion

        #region public properties

        public override string Text
        {
            get
            {
                string strValue = "";

                if (!ValidateIPAddressPart(m_pTextBoxAddress1.Text))
                {
                    strValue += "0";
                }
                else 
                {
                    strValue += m_pTextBoxAddress1.Text;
                }
                strValue += ".";

                if (!ValidateIPAddressPart(m_pTextBoxAddress2.Text))
                {
                    strValue += "0";
                }
                else
                {
                    strValue += m_pTextBoxAddress2.Text;
                }
                strValue += ".";

                if (!ValidateIPAddressPart(m_pTextBoxAddress3.Text))
                {
                    strValue += "0";
                }
                else
                {
                    strValue += m_pTextBoxAddress3.Text;
                }
                strValue += ".";

                if (!ValidateIPAddressPart(m_pTextBoxAddress4.Text))
                {
                    strValue += "0";
                }
                else
                {
                    strValue += m_pTextBoxAddress4.Text;
                }

                return strValue;
            }
            set 
            {
                bool bInvalid = true;
                string strValue = value;

                try
                {
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        // Spaces are stripped first, so " 10 . 0 .0.1" is accepted.
                        strValue = strValue.Replace(" ", "");
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            char[] strSeparators = { '.' };
                            // RemoveEmptyEntries drops empty parts, so "10..0.0.1" still gives
                            // four values. With fewer than four parts, pValues[3] throws and the
                            // catch treats the input as invalid. Parts beyond the fourth are
                            // ignored, so "1.2.3.4.5" fills the boxes with 1, 2, 3 and 4.
                            string[] pValues = strValue.Split(strSeparators, StringSplitOptions.RemoveEmptyEntries);

                            // All four parts are checked before any box is written, so a bad part
                            // never leaves the boxes half updated.
                            if (ValidateIPAddressPart(pValues[0]) && ValidateIPAddressPart(pValues[1])
                                && ValidateIPAddressPart(pValues[2]) && ValidateIPAddressPart(pValues[3]))
                            {
                                m_pTextBoxAddress1.Text = pValues[0];
                                m_pTextBoxAddress2.Text = pValues[1];
                                m_pTextBoxAddress3.Text = pValues[2];
                                m_pTextBoxAddress4.Text = pValues[3];
                                bInvalid = false;
                            }
                        }
                    }
                }
                catch (Exception) { }

                // Null, empty, short or out-of-range input clears all four boxes.
                if (bInvalid)
                {
                    m_pTextBoxAddress1.Text = "";
                    m_pTextBoxAddress2.Text = "";
                    m_pTextBoxAddress3.Text = "";
                    m_pTextBoxAddress4.Text = "";
                }
            }
        }

        public bool Valid
        {
            // Unlike Text, this does not substitute "0": one empty or out-of-range box makes the
            // address not valid.
            get 
            { 
                if(ValidateIPAddressPart(m_pTextBoxAddress1.Text) && ValidateIPAddressPart(m_pTextBoxAddress2.Text) 
                    && ValidateIPAddressPart(m_pTextBoxAddress3.Text) && ValidateIPAddressPart(m_pTextBoxAddress4.Text) ) 
                {
                    return true;
                }
                return false;
            }
        }

        #endregion

        #region event handling

        /// <summary>
        /// All four boxes share this handler. An empty box is filled with "0". An out-of-range box
        /// cancels validation, which keeps focus in that box, selects its text and shows the
        /// localized message, or the English fallback, on the whole control. The outer Validating
        /// event then fires with the same arguments, so subscribers see or change Cancel.
        /// </summary>
        private void OnValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox pTextBox = sender as TextBox;
                if (string.IsNullOrEmpty(pTextBox.Text))
                {
                    pTextBox.Text = "0";
                }
                else if(!ValidateIPAddressPart(pTextBox.Text))
                {
                    e.Cancel = true;
                    pTextBox.Select(0, pTextBox.Text.Length);
                    string strError = ServiceProxy.ResourceService.LoadString("Text.Error.IPSettings.Invalid");
                    if (string.IsNullOrEmpty(strError))
                    {
                        strError = "The IP settings are not valid!";
                    }
                    m_pErrorProvider.SetError(this, strError);
                }
            }
            if (Validating != null)
            {
                Validating(this, e);
            }
        }

        /// <summary>
        /// Runs once a box passes validation and clears the error mark set in OnValidating.
        /// </summary>
        private void OnValidated(object sender, System.EventArgs e)
        {
            m_pErrorProvider.SetError(this, "");
            if (Validated != null)
            {
                Validated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Convert.ToInt32 throws on text that is not numeric or that overflows, and the catch
        /// turns that into false. For example, "255" passes, while "256" and "ab" fail.
        /// </summary>
        protected bool ValidateIPAddressPart(string strValue)
        {
            try
            {
                // check for empty value
                if (string.IsNullOrEmpty(strValue))
                {
                    return false;
                }

                // check for valid range
                Int32 nValue = Convert.ToInt32(strValue);
                if (nValue < 0 || nValue > 255)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        private void OnTextChanged(object sender, EventArgs e) 
        {
            if (TextChanged != null)
            {
                TextChanged(this, new EventArgs());
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The components container owns the error provider, so disposing it releases that as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each box holds at most three characters. Tab order runs from box 1 to box 4, left to
        /// right. The control's minimum and maximum sizes are both fixed at 164x26.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_pTextBoxAddress4 = new System.Windows.Forms.TextBox();
            this.m_pTextBoxAddress3 = new System.Windows.Forms.TextBox();
            this.m_pTextBoxAddress2 = new System.Windows.Forms.TextBox();
            this.m_pTextBoxAddress1 = new System.Windows.Forms.TextBox();
            this.m_pLabelDot3 = new System.Windows.Forms.Label();
            this.m_pLabelDot2 = new System.Windows.Forms.Label();
            this.m_pLabelDot1 = new System.Windows.Forms.Label();
            this.m_pErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_pErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pTextBoxAddress4
            // 
            this.m_pTextBoxAddress4.Location = new System.Drawing.Point(126, 3);
            this.m_pTextBoxAddress4.MaxLength = 3;
            this.m_pTextBoxAddress4.Name = "m_pTextBoxAddress4";
            this.m_pTextBoxAddress4.Size = new System.Drawing.Size(35, 20);
            this.m_pTextBoxAddress4.TabIndex = 11;
            this.m_pTextBoxAddress4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_pTextBoxAddress4.WordWrap = false;
            this.m_pTextBoxAddress4.Validated += new System.EventHandler(this.OnValidated);
            this.m_pTextBoxAddress4.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidating);
            this.m_pTextBoxAddress4.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // m_pTextBoxAddress3
            // 
            this.m_pTextBoxAddress3.Location = new System.Drawing.Point(85, 3);
            this.m_pTextBoxAddress3.MaxLength = 3;
            this.m_pTextBoxAddress3.Name = "m_pTextBoxAddress3";
            this.m_pTextBoxAddress3.Size = new System.Drawing.Size(35, 20);
            this.m_pTextBoxAddress3.TabIndex = 10;
            this.m_pTextBoxAddress3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_pTextBoxAddress3.WordWrap = false;
            this.m_pTextBoxAddress3.Validated += new System.EventHandler(this.OnValidated);
            this.m_pTextBoxAddress3.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidating);
            this.m_pTextBoxAddress3.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // m_pTextBoxAddress2
            // 
            this.m_pTextBoxAddress2.Location = new System.Drawing.Point(44, 3);
            this.m_pTextBoxAddress2.MaxLength = 3;
            this.m_pTextBoxAddress2.Name = "m_pTextBoxAddress2";
            this.m_pTextBoxAddress2.Size = new System.Drawing.Size(35, 20);
            this.m_pTextBoxAddress2.TabIndex = 9;
            this.m_pTextBoxAddress2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_pTextBoxAddress2.WordWrap = false;
            this.m_pTextBoxAddress2.Validated += new System.EventHandler(this.OnValidated);
            this.m_pTextBoxAddress2.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidating);
            this.m_pTextBoxAddress2.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // m_pTextBoxAddress1
            // 
            this.m_pTextBoxAddress1.Location = new System.Drawing.Point(3, 3);
            this.m_pTextBoxAddress1.MaxLength = 3;
            this.m_pTextBoxAddress1.Name = "m_pTextBoxAddress1";
            this.m_pTextBoxAddress1.Size = new System.Drawing.Size(35, 20);
            this.m_pTextBoxAddress1.TabIndex = 7;
            this.m_pTextBoxAddress1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_pTextBoxAddress1.WordWrap = false;
            this.m_pTextBoxAddress1.Validated += new System.EventHandler(this.OnValidated);
            this.m_pTextBoxAddress1.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidating);
            this.m_pTextBoxAddress1.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // m_pLabelDot3
            // 
            this.m_pLabelDot3.AutoSize = true;
            this.m_pLabelDot3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pLabelDot3.Location = new System.Drawing.Point(118, 6);
            this.m_pLabelDot3.Name = "m_pLabelDot3";
            this.m_pLabelDot3.Size = new System.Drawing.Size(11, 13);
            this.m_pLabelDot3.TabIndex = 10;
            this.m_pLabelDot3.Text = ".";
            // 
            // m_pLabelDot2
            // 
            this.m_pLabelDot2.AutoSize = true;
            this.m_pLabelDot2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pLabelDot2.Location = new System.Drawing.Point(77, 6);
            this.m_pLabelDot2.Name = "m_pLabelDot2";
            this.m_pLabelDot2.Size = new System.Drawing.Size(11, 13);
            this.m_pLabelDot2.TabIndex = 9;
            this.m_pLabelDot2.Text = ".";
            // 
            // m_pLabelDot1
            // 
            this.m_pLabelDot1.AutoSize = true;
            this.m_pLabelDot1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pLabelDot1.Location = new System.Drawing.Point(36, 6);
            this.m_pLabelDot1.Name = "m_pLabelDot1";
            this.m_pLabelDot1.Size = new System.Drawing.Size(11, 13);
            this.m_pLabelDot1.TabIndex = 8;
            this.m_pLabelDot1.Text = ".";
            // 
            // m_pErrorProvider
            // 
            this.m_pErrorProvider.ContainerControl = this;
            // 
            // TextBoxIPv4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_pTextBoxAddress4);
            this.Controls.Add(this.m_pTextBoxAddress3);
            this.Controls.Add(this.m_pTextBoxAddress2);
            this.Controls.Add(this.m_pTextBoxAddress1);
            this.Controls.Add(this.m_pLabelDot1);
            this.Controls.Add(this.m_pLabelDot2);
            this.Controls.Add(this.m_pLabelDot3);
            this.MaximumSize = new System.Drawing.Size(164, 26);
            this.MinimumSize = new System.Drawing.Size(164, 26);
            this.Name = "TextBoxIPv4";
            this.Size = new System.Drawing.Size(164, 26);
            ((System.ComponentModel.ISupportInitialize)(this.m_pErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region private attributes

        /// <summary>
        /// Boxes 1 to 4 hold the address parts from left to right.
        /// </summary>
        private TextBox m_pTextBoxAddress4;
        private TextBox m_pTextBoxAddress3;
        private TextBox m_pTextBoxAddress2;
        private TextBox m_pTextBoxAddress1;
        private Label m_pLabelDot3;
        private Label m_pLabelDot2;
        private Label m_pLabelDot1;

        private System.ComponentModel.IContainer components;
        private ErrorProvider m_pErrorProvider;

        #endregion
    }
}
