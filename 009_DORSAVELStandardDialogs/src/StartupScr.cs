namespace DORSAVEL.StandardDialogs
{
    #region
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Resources;
    #endregion

    /// <summary>
    /// This interface must be used to drive the startup screen from an external application.
    /// The following code snippet shows an example how to use this class in C#:
    /// <para>
    /// <code>
    /// private StartupScr _startupScreen = new StartupScr(EApplicationDialogType.INCA);
    /// _startupScreen.DialogType = EApplicationDialogType.RDE;
    /// _startupScreen.SubHeadline = "This is a dynamic text in the header of the Startup Screen.";
    /// _startupScreen.ShowWhatsNew = true;
    /// _startupScreen.WhatsNewText = "This dynamic text is the first link text.";
    /// _startupScreen.Show();
    /// </code>
    /// </para> 
    /// </summary>
    [ProgId("DORSAVEL.StandardDialogs.StartupScr")]
    [Guid("585016E9-1F82-4fb1-99BC-5F4292C85058")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed class StartupScr : IStartupScr, IDisposable
    {
        #region Declarations
        /// <summary>
        /// Every public member of this class forwards to this instance, so it is created once in
        /// the constructor and never replaced; after Dispose the wrapper keeps the reference, and
        /// further calls reach a disposed form.
        /// </summary>
        private readonly InternalStartupScr m_InternalStartupScreen;
        /// <summary>
        /// Set after the first Dispose call so repeated calls from managed or COM clients close and
        /// dispose the internal screen only once.
        /// </summary>
        private bool m_Disposed;
        #endregion

        #region Construction
        /// <summary>
        /// The constructor.
        /// </summary>
        public StartupScr()
            : this(EApplicationDialogType.INCA)
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        public StartupScr(EApplicationDialogType applicationType)
        {
            // The parameterless constructor chains here with INCA, so a COM client that creates
            // the object by ProgId always starts with that dialog type until DialogType is set.
            m_InternalStartupScreen = new InternalStartupScr(applicationType);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Shows the startup screen for the specified application.
        /// </summary>
        public EApplicationDialogType DialogType
        {
            get { return m_InternalStartupScreen.DialogType; }
            set { m_InternalStartupScreen.DialogType = value; }
        }

        /// <summary>
        /// By using this property you can force this dialog to be top most.
        /// Please remember all applications which use this property will try to be top most.
        /// In many cases this behavior isn't wanted and isn't recommended too.
        /// </summary>
        public bool ForceBringToFront
        {
            get { return m_InternalStartupScreen.ForceBringToFront; }
            set { m_InternalStartupScreen.ForceBringToFront = value; }
        }

        /// <summary>
        /// This text is shown below the logo in the short header on the left side of the dialog.
        /// *Hint* Don't rely on a specific font, the font may change in different languages.
        /// </summary>
        public string SubHeadline
        {
            get { return m_InternalStartupScreen.SubHeadline; }
            set { m_InternalStartupScreen.SubHeadline = value; }
        }
        #endregion

        #region IStartupScreen Methods
        /// <summary>
        /// Shows the Startup screen.
        /// </summary>
        public void Show()
        {
            m_InternalStartupScreen.ShowStartupDialog();
            // A null information text is replaced by an empty string after the dialog is shown, so
            // later reads by COM clients return an empty string rather than null.
            if (string.IsNullOrEmpty(InformationText))
            {
                InformationText = string.Empty;
            }

            // Each Show starts the progress bar at zero, even when a value was set before showing;
            // progress must be set after Show to be visible.
            ProgressBarValue = 0;
        }

        /// <summary>
        /// This method shows the dialog and covers the specified field with the dialog.
        /// </summary>
        /// <param name="owner">A window handle of an existing application's form or dialog which can be used to overlay the dialog.</param>
        public void Show(IWin32Window owner)
        {
            // Same sequence as the ownerless Show; the owner only decides which window the dialog
            // is placed over.
            m_InternalStartupScreen.ShowStartupDialog(owner);
            if (string.IsNullOrEmpty(InformationText))
            {
                InformationText = string.Empty;
            }

            ProgressBarValue = 0;
        }

        /// <summary>
        /// The headline of the Startup Screen.
        /// Because this value of the dialog is always overwritten it is useless to set it via this interface.
        /// The backward compatibility to the VB6 StartupScreenLibrary must be retained and therefore this method is still existing.
        /// </summary>
        public string Headline
        {
            // Always returns an empty string, because the dialog overwrites its headline and the
            // getter reflects no stored value.
            get { return ""; }
            // The assigned value is discarded on purpose; the setter exists only so older clients
            // that set Headline keep working.
            set { _ = value; }
        }

        /// <summary>
        /// Closes the StartupScreen.
        /// </summary>
        public void Close()
        {
            // Closing does not dispose the internal screen; only Dispose releases it.
            m_InternalStartupScreen.CloseStartupDialog();
        }

        /// <summary>
        /// Shows/hides the information text.
        /// </summary>
        public bool ShowInformationText
        {
            get { return m_InternalStartupScreen.ShowText; }
            set { m_InternalStartupScreen.ShowText = value; }
        }

        /// <summary>
        /// Information text shown on the right side under the logo.
        /// </summary>
        public string InformationText
        {
            get { return m_InternalStartupScreen.InformationText; }
            set { m_InternalStartupScreen.InformationText = value; }
        }

        /// <summary>
        /// Defines visibility of the what's new link.
        /// </summary>
        public bool ShowWhatsNew
        {
            get { return m_InternalStartupScreen.ShowWhatsNew; }
            set { m_InternalStartupScreen.ShowWhatsNew = value; }
        }

        /// <summary>
        /// Defines text for what's new link.
        /// </summary>
        public string WhatsNewText
        {
            get { return m_InternalStartupScreen.WhatsNewText; }
            set { m_InternalStartupScreen.WhatsNewText = value; }
        }

        /// <summary>
        /// Defines the hyper link for the WhatsNew-Text.
        /// </summary>
        public string WhatsNewHyperlink
        {
            get { return m_InternalStartupScreen.WhatsNewHyperlink; }
            set { m_InternalStartupScreen.WhatsNewHyperlink = value; }
        }

        /// <summary>
        /// The browser path.
        /// </summary>
        public string WhatsNewBrowser
        {
            get { return m_InternalStartupScreen.WhatsNewBrowser; }
            set { m_InternalStartupScreen.WhatsNewBrowser = value; }
        }

        /// <summary>
        /// Sets the current position of the ProgressBar.
        /// </summary>
        public int ProgressBarValue
        {
            get { return m_InternalStartupScreen.ProgressBarValue; }
            set { m_InternalStartupScreen.ProgressBarValue = value; }
        }

        /// <summary>
        /// Shows/hides the progress bar.
        /// </summary>
        public bool ShowProgressBar
        {
            get { return m_InternalStartupScreen.ShowProgressBar; }
            set { m_InternalStartupScreen.ShowProgressBar = value; }
        }

        /// <summary>
        /// Overwrites the mouse pointer behavior for a running event.
        /// When this is true, the pointer is shown as a sand clock, otherwise it is a
        /// standard pointer.
        /// </summary>
        public bool SandClockMousePointer
        {
            get { return m_InternalStartupScreen.SandClockPointer; }
            set { m_InternalStartupScreen.SandClockPointer = value; }
        }

        /// <summary>
        /// set the new application icon.
        /// </summary>
        public System.Drawing.Icon SetStartupScreenIcon
        {
            get { return m_InternalStartupScreen.StartupScreenIcon; }
            set { m_InternalStartupScreen.StartupScreenIcon = value; }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Closes internal control and unitializes memory.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Without a finalizer this is only reached with disposing set to true from the public
        /// Dispose.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing)
                {
                    // Dispose internal objects
                    if (m_InternalStartupScreen != null)
                    {
                        // The screen is closed before it is disposed so that a visible dialog is
                        // taken down first.
                        m_InternalStartupScreen.Close();
                        m_InternalStartupScreen.Dispose();
                    }
                }
            }

            // Set outside the guard, which leaves it true whichever branch ran.
            m_Disposed = true;
        }

        #endregion
    }
}
