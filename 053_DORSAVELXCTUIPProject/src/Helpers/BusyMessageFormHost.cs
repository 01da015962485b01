using DORSAVEL.XCT.GUI.Project;
using System;

namespace DORSAVEL.XCT.UIP.Project.Helpers
{
    /// <summary>
    /// Provides a handle for a busy message form.
    /// The busy form is hidden, if the host is disposed.
    /// </summary>
    internal class BusyMessageFormHost : IDisposable
    {
        /// <summary>
        /// The host does not own the form's lifetime; disposing only hides it, so the same form can
        /// be shown again.
        /// </summary>
        private readonly IBusyMessageForm _dlg;

        /// <summary>
        /// Instantiates the instance of the busy message form wrapper with an busy message form as a 
        /// parameter.
        /// </summary>
        internal BusyMessageFormHost(IBusyMessageForm dlg)
        {
            _dlg = dlg;
            // The form is shown as soon as the host exists, so a using block covers exactly the
            // busy period.
            _dlg.ShowNonModal();
        }

        /// <summary>
        /// Disposes the busy message form host and hides the busy message form.
        /// </summary>
        public void Dispose()
        {
            _dlg.HideWindow();
        }
    }
}
