#region Using

using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Solrolin.Framework.Core.GAL;

#endregion

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    /// <summary>
    /// Shows a plain splash form on its own UI thread so the main thread can keep loading. State is
    /// static, so all instances share one splash window.
    /// </summary>
    public class SfProgressSplashScreen : ISplashScreen
    {
        private static Thread s_thread;
        private static Form s_splashScreen;
        private static readonly ManualResetEvent s_shown = new ManualResetEvent(false);

        public SfProgressSplashScreen()
        {
        }

        /// <summary>
        /// Application.Run with the form shown just before keeps a message loop alive on this thread
        /// so the form stays responsive; the loop ends when the form is disposed.
        /// </summary>
        private static void ThreadProc()
        {
            s_splashScreen.Show();
            s_shown.Set();
            Application.Run(s_splashScreen);
        }

        public void ShowWindow()
        {
            // A second ShowWindow while a splash is up does nothing.
            if (s_splashScreen == null)
            {
                s_splashScreen = new SfProgressSplashScreenForm();
                s_thread = new Thread(new ThreadStart(ThreadProc));
                // Windows Forms requires a single-threaded apartment on the thread that owns the
                // form.
                s_thread.SetApartmentState(ApartmentState.STA);
                // Background thread, so a splash still running never keeps the process alive at
                // exit.
                s_thread.IsBackground = true;
                s_thread.Start();
            }
        }

        /// <summary>
        /// Compiled in only for DEBUG builds, where a topmost splash would cover the debugger.
        /// </summary>
        [Conditional("DEBUG")]
        private static void DisableTopMost()
        {
            s_splashScreen.TopMost = false;
        }

        public void CloseWindow()
        {
            if (s_splashScreen != null)
            {
                Form splashScreen = s_splashScreen;
                // Once the splash thread has shown the form (its window belongs to that thread), the
                // form is hidden and disposed there, which ends the thread's message loop; the thread
                // is waited for, so nothing of the splash runs on. Both statics are cleared so
                // ShowWindow can start a new splash.
                s_shown.WaitOne();
                splashScreen.Invoke((MethodInvoker)delegate { splashScreen.Hide(); splashScreen.Dispose(); });
                s_thread.Join();
                s_shown.Reset();
                s_splashScreen = null;
                s_thread = null;
            }
        }
    }
}
