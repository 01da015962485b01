/*
 * Shows a non-modal form whose message control displays the caller's message, followed by an
 * elapsed-seconds line that a one-second timer rewrites on each tick. The Message setter keeps the
 * caller's text in originMessage, so each tick rebuilds the display from that text plus the
 * counter instead of appending to the previous display. The timer starts in the constructor, so
 * ticks are counted from construction and not only from ShowNonModal. HideWindow stops the timer
 * and hides the form, and ShowNonModal starts it again and shows the form. The counter is never
 * reset, so a form that is reused after hiding continues from its last value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DORSAVEL.XCT.GUI.Project;

namespace DORSAVEL.XCT.GUI.Project
{
    /// <summary>
    /// Specialized form for non-modal, busy information display.
    /// </summary>
    public class BusyMessageForm : Form, IBusyMessageForm
    {
        #region Data members

        /// <summary>
        /// Seconds counted by the timer. It is incremented on every tick, even when no message
        /// control exists, and is never reset, so it keeps counting across hide and show cycles.
        /// </summary>
        private uint tickCount;
        private Timer clock;
        private System.ComponentModel.IContainer components;
        private MessageControl m_pMessageControl;
        /// <summary>
        /// The caller's message without the elapsed-time line. TimerTick rebuilds the display from
        /// it, so the counter line is replaced on each tick rather than stacked.
        /// </summary>
        private String originMessage = "";

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of this message box.
        /// </summary>
        public BusyMessageForm()
        {
            // InitializeComponent must run first because InitializeCustom creates the timer inside
            // the components container that InitializeComponent allocates.
            InitializeComponent();
            InitializeCustom();
        } 

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Initializes this form after InitializeComponent has been invoked.
        /// </summary>
        private void InitializeCustom()
        {
            // Because the timer is owned by components, Dispose releases it together with the
            // form's other components.
            clock = new Timer(components);
            clock.Interval = 1000;
            clock.Start();
            // This is a Windows Forms timer, whose ticks arrive through the UI message loop, so
            // attaching the handler right after Start still catches the first tick one second
            // later.
            clock.Tick += new EventHandler(TimerTick);
        }

        /// <summary>
        /// Handles the clock tick.
        /// </summary>
        public void TimerTick(Object sender, EventArgs args)
        {
            // The tick is counted before the null check, so the elapsed time stays correct even
            // while no message control is present.
            tickCount++;

            if (m_pMessageControl == null)
            {
                return;
            }

            // The loaded resource string is used as a format pattern, with the tick count passed
            // as argument {0}.
            String text = String.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.Message.ElapsedTime"), tickCount);
            // For example, originMessage "Saving" after 3 ticks gives "Saving", a CR-LF line
            // break, then the formatted elapsed line for 3.
            m_pMessageControl.Message = String.Format("{0}\r\n{1}", originMessage, text);
            // Refresh repaints at once, so the new text appears without waiting for a later paint
            // message.
            m_pMessageControl.Refresh();
        }
        #endregion // Methods

        #region Interface IBusyMessageForm

        /// <summary>
        /// Hides the progress window if currently visible. You can still
        /// use it after hiding.
        /// </summary>
        public void HideWindow()
        {
            // The clock is stopped first so no further tick updates the message after the form
            // is hidden.
            clock.Stop();
            this.Hide();
        }

        /// <summary>
        /// Displays the progress window as non modal window. This method is asynchron and returns immediate.
        /// </summary>
        public void ShowNonModal()
        {
            // Restarting the timer resumes counting after HideWindow. Because tickCount keeps its
            // value, the display continues from the previous count.
            clock.Start();
            this.Show();
            // Painting right after Show makes the contents visible even if the caller then keeps
            // the UI thread busy.
            Refresh();
        }
        
        #endregion // IBusyMessageForm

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

        DialogResult IMessageForm.ShowDialog()
        {
            return this.ShowDialog();
        }

        /// <summary>
        /// The value is ignored because this form holds only a message control and no buttons
        /// control.
        /// </summary>
        public MessageBoxButtons Buttons
        {
            set
            {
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
            // Returns the displayed text. After any tick this includes the elapsed-time line, so
            // it can differ from the value last set.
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
                // Stored before the null check so TimerTick can rebuild from it. The text written
                // here lasts only until the next tick adds the elapsed line.
                originMessage = value;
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

        #region Standard Overrides

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes the timer created in InitializeCustom, which
            // stops further ticks.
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
            this.components = new System.ComponentModel.Container();
            this.m_pMessageControl = new MessageControl();
            this.SuspendLayout();
            // 
            // m_pMessageControl
            // 
            this.m_pMessageControl.BackColor = System.Drawing.SystemColors.Window;
            this.m_pMessageControl.Caption = "";
            this.m_pMessageControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pMessageControl.Image = null;
            this.m_pMessageControl.Location = new System.Drawing.Point(0, 0);
            this.m_pMessageControl.Message = "";
            this.m_pMessageControl.Name = "m_pMessageControl";
            this.m_pMessageControl.Size = new System.Drawing.Size(606, 193);
            this.m_pMessageControl.TabIndex = 0;
            // 
            // BusyMessageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(606, 193);
            this.Controls.Add(this.m_pMessageControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BusyMessageForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BusyMessageForm";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
