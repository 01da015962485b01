namespace DORSAVEL.StandardDialogs
{
#region Using Directives
    using System;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
#endregion

    /// <summary>
    /// This interface must be used to drive a the Support Dialog form an external application.
    /// The following code snippet shows an example how to use this class in C#:
    /// <para>
    /// <code>
    /// SupportDialog _supportDialog = new SupportDialog();
    /// _supportDialog.Language = ELanguageType.E_ENGLISH;
    /// _supportDialog.Show();
    /// </code>
    /// </para> 
    /// </summary>
    [ProgId("DORSAVEL.StandardDialogs.SupportDialog")]
    [Guid("204A2F2D-4781-4f89-8637-FF4523D37363")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed class SupportDialog : ISupportDialog, IDisposable
    {
        #region Declarations
        /// <summary>
        /// Created once in the constructor and used by every member; after Dispose it stays
        /// referenced but disposed.
        /// </summary>
        private readonly InternalSupportDialog m_InternalSupportDialog;
        /// <summary>
        /// Guards against disposing the internal dialog twice when Dispose is called repeatedly.
        /// </summary>
        private bool m_Disposed;
        #endregion

        #region Construction
        /// <summary>
        /// The constructor.
        /// </summary>
        public SupportDialog(EApplicationDialogType applicationDialog)
        {
            // The parameterless constructor chains here with INCA, which COM creation through the
            // ProgId always uses.
            m_InternalSupportDialog = new InternalSupportDialog(applicationDialog);
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        public SupportDialog()
            : this(EApplicationDialogType.INCA)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// This method shows the dialog in a non modal mode.
        /// remarks: this is not a known feature of the currently integrated hsp dialog, back in the times where the hsp dialog has been migrated from the VB library
        /// this method confirms to the old library.
        /// </summary>
        public void Show()
        {
            m_InternalSupportDialog.Show();
            // Brought to the front after Show so a non-modal dialog opened from a background
            // application is not left hidden behind other windows.
            m_InternalSupportDialog.BringToFront();
        }


        /// <summary>
        /// This method shows the dialog and coveres the specified field with the dialog.
        /// </summary>
        /// <param name="owner">A window handle of an existing application's form or dialog which can be used to overlay the dialog.</param>
        public void Show(IWin32Window owner)
        {
            // The owner keeps the dialog above that window; BringToFront then activates it in the
            // same way as the ownerless overload.
            m_InternalSupportDialog.Show(owner);
            m_InternalSupportDialog.BringToFront();
        }

        /// <summary>
        /// This method is used ti show the dialog in modal mode.
        /// The await / block execution until dialog comnpletion
        /// </summary>
        public void ShowDialog()
        {
            // Blocks the caller until the user closes the dialog, unlike Show, which returns at
            // once.
            m_InternalSupportDialog.ShowDialog();
        }

        /// <summary>
        /// This method shows the dialog and covers the specified field with the dialog.
        /// </summary>
        /// <param name="owner">A window handle of an existing application's form or dialog which can be used to overlay the dialog.</param>
        public void ShowDialog(IWin32Window owner)
        {
            m_InternalSupportDialog.ShowDialog(owner);
        }

        /// <summary>
        /// By using this property you can force this dialog to be top most.
        /// Please remember all applications which use this property will try to be top most.
        /// In many cases this behavior isn't wanted and isn't recommended too.
        /// </summary>
        public bool ForceBringToFront
        {
            get { return m_InternalSupportDialog.ForceBringToFront; }
            set { m_InternalSupportDialog.ForceBringToFront = value; }
        }

        /// <summary>
        /// The headline of the Support Screen.
        /// Because this value of the dialog is always overwritten it is useless to set it via this interface.
        /// The backward compatibility to the VB6 Help about library must be retained and therefore this method is still existing.
        /// </summary>
        public string Headline
        {
            // Always empty, because the dialog sets its own headline; the property is kept only
            // for older clients.
            get { return ""; }
            // The value is discarded; setting Headline has no effect on the dialog.
            set { _ = value; }
        }

        /// <summary>
        /// Gets or sets the language of the dialog.
        /// </summary>
        public ELanguageType Language
        {
            get { return m_InternalSupportDialog.Language; }
            set { m_InternalSupportDialog.Language = value; }
        }

        /// <summary>
        /// Gets or sets the application type of the dialog.
        /// </summary>
        public EApplicationDialogType DialogType
        {
            get { return m_InternalSupportDialog.DialogType; }
            set { m_InternalSupportDialog.DialogType = value; }
        }

        /// <summary>
        /// Gets or sets the support location "Europe".
        /// </summary>
        public Location LocationEurope
        {
            get { return m_InternalSupportDialog.LocationEurope; }
            set { m_InternalSupportDialog.LocationEurope = value; }
        }

        /// <summary>
        /// Gets or sets the support location "FrBeLux".
        /// </summary>
        public Location LocationFrBeLux
        {
            get { return m_InternalSupportDialog.LocationFrBeLux; }
            set { m_InternalSupportDialog.LocationFrBeLux = value; }
        }

        /// <summary>
        /// Gets or sets the support location "USA".
        /// </summary>
        public Location LocationUSA
        {
            get { return m_InternalSupportDialog.LocationUSA; }
            set { m_InternalSupportDialog.LocationUSA = value; }
        }

        /// <summary>
        /// Gets or sets the support location "Japan".
        /// </summary>
        public Location LocationJapan
        {
            get { return m_InternalSupportDialog.LocationJapan; }
            set { m_InternalSupportDialog.LocationJapan = value; }
        }

        /// <summary>
        /// Gets or sets the support location "Korea".
        /// </summary>
        public Location LocationKorea
        {
            get { return m_InternalSupportDialog.LocationKorea; }
            set { m_InternalSupportDialog.LocationKorea = value; }
        }


        /// <summary>
        /// Gets or sets the support location "China".
        /// </summary>
        public Location LocationChina
        {
            get { return m_InternalSupportDialog.LocationChina; }
            set { m_InternalSupportDialog.LocationChina = value; }
        }


        /// <summary>
        /// Gets or sets the support location "India".
        /// </summary>
        public Location LocationIndia
        {
            get { return m_InternalSupportDialog.LocationIndia; }
            set { m_InternalSupportDialog.LocationIndia = value; }
        }

        /// <summary>
        /// Gets or sets the support location "Brazil".
        /// </summary>
        public Location LocationBrazil
        {
            get { return m_InternalSupportDialog.LocationBrazil; }
            set { m_InternalSupportDialog.LocationBrazil = value; }
        }

        /// <summary>
        /// This member is for internal use only and for backward compatibility only.
        /// You can use this method to define the path to the customer support file.
        /// This file must be in a valid XML format and is equivalent to the default customer support file.
        /// </summary>
        public string CustomerSupportTextFilePath
        {
            // Forwarded unchanged; the format rules for the file are enforced by the internal
            // dialog, not by this wrapper.
            get { return m_InternalSupportDialog.CustomerSupportTextFilePath; }
            set { m_InternalSupportDialog.CustomerSupportTextFilePath = value; }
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
        /// Only reached from the public Dispose with disposing set to true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing)
                {
                    // Dispose internal objects
                    if (m_InternalSupportDialog != null)
                    {
                        // Unlike StartupScr, the dialog is disposed without an explicit Close
                        // first.
                        m_InternalSupportDialog.Dispose();
                    }
                }
            }

            // Set outside the guard, so it ends up true on every call.
            m_Disposed = true;
        }

        #endregion
    }

}
