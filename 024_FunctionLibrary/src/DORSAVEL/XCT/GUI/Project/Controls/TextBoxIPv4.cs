using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project.Controls
{
    /// <summary>
    /// Defines a text box to enter and show an IPv4 (255.255.255.255).
    /// </summary>
    public partial class TextBoxIPv4 : UserControl
    {
        #region Public Events

        /// <summary>Defines an Event to inform the user that a value has changed.</summary>
        public new event EventHandler TextChanged;

        /// <summary>Defines an Event to inform the user that a key has been pressed.</summary>
        public event KeyEventHandler EnterPressed;

        /// <summary>Defines an Event to inform the user that the TextBoxIPv4 control lost the focus.</summary>
        public new event EventHandler Leave;

        /// <summary>Defines an Event to inform the user that the TextBoxIPv4 control validates its data.</summary>
        public new event CancelEventHandler Validating;

        /// <summary>Defines an Event to inform the user that the TextBoxIPv4 control has validated its data.</summary>
        public new event EventHandler Validated;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxIPv4"/> class.
        /// </summary>
        public TextBoxIPv4()
        {
            InitializeComponent();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Returns a multi part string. The parts will be delimited with a dot (.).
        /// </summary>
        public override string Text
        {
            get
            {
                //The result content is not validated.
                string result = "";

                if (ValidateIPAddressPart(m_pTextBoxAddress1.Text) == false)
                {
                    result += "0";
                }
                else
                {
                    result += m_pTextBoxAddress1.Text;
                }

                result += ".";

                if (ValidateIPAddressPart(m_pTextBoxAddress2.Text) == false)
                {
                    result += "0";
                }
                else
                {
                    result += m_pTextBoxAddress2.Text;
                }

                result += ".";

                if (ValidateIPAddressPart(m_pTextBoxAddress3.Text) == false)
                {
                    result += "0";
                }
                else
                {
                    result += m_pTextBoxAddress3.Text;
                }

                result += ".";

                if (ValidateIPAddressPart(m_pTextBoxAddress4.Text) == false)
                {
                    result += "0";
                }
                else
                {
                    result += m_pTextBoxAddress4.Text;
                }

                return result;
            }

            set
            {
                //Is set by the GUI.
                char[] delimiterChars = { '.' };
                string[] splittedAddress;
                bool isError = true;

                //Value string check.
                string address = value;

                // Spaces are stripped first, and empty parts are dropped, so "1..2.3.4" sets
                // 1.2.3.4. Parts beyond four are ignored. Fewer than four throws
                // IndexOutOfRangeException, which is caught and clears the boxes.
                try
                {
                    if (string.IsNullOrEmpty(address) == false)
                    {
                        //Only we have to validate the parameter.
                        address = address.Replace(" ", "");

                        if (string.IsNullOrEmpty(address) == false)
                        {
                            //We have to validate the parameter.
                            splittedAddress = address.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

                            if ((ValidateIPAddressPart(splittedAddress[0]) == true) &&
                                    (ValidateIPAddressPart(splittedAddress[1]) == true) &&
                                    (ValidateIPAddressPart(splittedAddress[2]) == true) &&
                                    (ValidateIPAddressPart(splittedAddress[3]) == true))
                            {
                                m_pTextBoxAddress1.Text = splittedAddress[0];
                                m_pTextBoxAddress2.Text = splittedAddress[1];
                                m_pTextBoxAddress3.Text = splittedAddress[2];
                                m_pTextBoxAddress4.Text = splittedAddress[3];

                                //Everything is perfect.
                                isError = false;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    //Do nothing.
                }

                //If there are some issues, clear the fields in this control.
                if (isError == true)
                {
                    // Null, empty or invalid input clears all four boxes instead of keeping the
                    // previous address.
                    m_pTextBoxAddress1.Text = "";
                    m_pTextBoxAddress2.Text = "";
                    m_pTextBoxAddress3.Text = "";
                    m_pTextBoxAddress4.Text = "";
                }
            }
        }

        /// <summary>
        /// True only when every box holds a number from 0 to 255. An empty box counts as invalid.
        /// </summary>
        public bool Valid
        {
            get
            {
                if ((ValidateIPAddressPart(m_pTextBoxAddress1.Text) == true) &&
                    (ValidateIPAddressPart(m_pTextBoxAddress2.Text) == true) &&
                    (ValidateIPAddressPart(m_pTextBoxAddress3.Text) == true) &&
                    (ValidateIPAddressPart(m_pTextBoxAddress4.Text) == true))
                {
                    return true;
                }

                return false;
            }
        }
        #endregion
        #region Private Events
        private void OnValidating(object sender, CancelEventArgs e)
        {
            // All four part boxes are wired to this handler in the designer.
            if (sender is TextBox)
            {
                TextBox textBoxSender = sender as TextBox;

                if (string.IsNullOrEmpty(textBoxSender.Text))
                {
                    //Handle empty textbox - just add '0'.
                    textBoxSender.Text = "0";
                }
                else if (ValidateIPAddressPart(textBoxSender.Text) == false)
                {
                    // Cancel keeps focus in the bad box. Selecting its text lets the next
                    // keystroke replace it.
                    e.Cancel = true;
                    textBoxSender.Select(0, textBoxSender.Text.Length);

                    string errorString = FunctionLibrary.ResourceInfoProvider.LoadString("Text.Error.IPSettings.Invalid");

                    if (string.IsNullOrEmpty(errorString))
                    {
                        errorString = "The IP settings are not valid!";
                    }

                    // The error is shown on the whole control, not on the part box. OnValidated
                    // clears it.
                    m_pErrorProvider.SetError(this, errorString);
                }
            }

            // Forwards the same args with this control as sender, so subscribers can change
            // Cancel.
            if (Validating != null)
            {
                Validating(this, e);
            }
        }

        /// <summary>
        /// The text editing events were finished successfully.
        /// </summary>
        /// <param name="sender">Provides a reference to the object that raised the event.</param>
        /// <param name="e">Specifies event data.</param>
        private void OnValidated(object sender, EventArgs e)
        {
            // Any part passing validation clears the error shown for the whole control.
            m_pErrorProvider.SetError(this, "");

            Validated?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Convert.ToInt32 accepts a sign and surrounding whitespace, so "+12" and "-0" pass.
        /// Format and overflow errors land in the catch. MaxLength 3 limits typing but not values
        /// set through Text.
        /// </summary>
        protected bool ValidateIPAddressPart(string strValue)
        {
            try
            {
                //Validate inputs.
                if (string.IsNullOrEmpty(strValue))
                {
                    return false;
                }

                int number = Convert.ToInt32(strValue);

                if ((number < 0) || (number > 255))
                {
                    //Not within range.
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The text of one of the address parts has changed. The complete control will fire the event.
        /// </summary>
        /// <param name="sender">Provides a reference to the object that raised the event.</param>
        /// <param name="e">Specifies event data.</param>
        private void OnTextChanged(object sender, EventArgs e)
        {
            // Raised for every part box, so setting Text can fire it up to four times.
            TextChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// OnLeave is called if one of the address parts has lost the focus.
        /// The complete control will fire the event.
        /// </summary>
        /// <param name="sender">Provides a reference to the object that raised the event.</param>
        /// <param name="e">Specifies event data.</param>
        private void OnLeave(object sender, EventArgs e)
        {
            Leave?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// A key has been pressed. In case it was the 'Enter' Key we emit an event to report that
        /// the users wants to display the new values.
        /// </summary>
        /// <param name="sender">Provides a reference to the object that raised the event.</param>
        /// <param name="e">Specifies KeyEvent data.</param>
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Only Return is forwarded, with the original key args.
            if (e.KeyCode == Keys.Return)
            {
                EnterPressed?.Invoke(this, e);
            }
        }

        #endregion
    }
}
