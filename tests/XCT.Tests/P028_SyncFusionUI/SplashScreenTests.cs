/*
 * Checks the progress splash screen of the SyncFusion UI. Each test body runs as a static method
 * that the test names to GuiApp.InDomain, as the log pad test does. The splash type's private
 * statics, the form, its thread and its shown signal, are read through reflection while the
 * application runs. The test then checks that closing disposes the form, ends the thread and
 * clears the static form field. CloseAtOnce shows and closes a splash twenty times in a row so
 * that closing can happen before or after its thread has shown the form.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.GAL.SyncFusionUI;
using Syncfusion.Windows.Forms.Tools;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P028_SyncFusionUI
{
    [Collection("FrameworkApplication")]
    public class SplashScreenTests
    {
        [Fact]
        public void ProgressSplashScreen_ShowsStartupProgressAndCloses()
        {
            GuiApp.InDomain(GetType(), nameof(Splash), App.NewDir());
        }

        /// <summary>
        /// The splash type is looked up by name in the assembly of its form.
        /// </summary>
        private static readonly Type ProgressSplashScreenType = typeof(SfProgressSplashScreenForm).Assembly.GetType("Solrolin.Framework.Core.GAL.SyncFusionUI.SfProgressSplashScreen");

        /// <summary>
        /// Reads a field by name whether it is static or instance and private or not; target is
        /// null for statics.
        /// </summary>
        private static object Field(Type type, object target, string name)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).GetValue(target);
        }

        public static void Splash(string dir)
        {
            string syncFusionUI = Path.Combine(GuiApp.BinDir, "SyncFusionUI.dll");
            // The splash type is registered as the application's SplashScreen extension, loaded
            // from the SyncFusionUI DLL given as a resource.
            string main = GuiApp.Services + "<Resources><Resource location=\"" + syncFusionUI + "\"/></Resources>"
                + App.Extension("Application", "<Reflect extension=\"SplashScreen\" type=\"" + ProgressSplashScreenType.FullName + "\" assembly=\"" + syncFusionUI + "\"/>");
            Form shown = null;
            Thread thread = null;
            // The action's results are kept in these locals and asserted after Run has ended; -1
            // stays only if the action never ran.
            int progress = -1;
            App.Run(main, a =>
            {
                // OnStartup: the splash thread shows the form; the start-up states set its progress.
                Form form = (Form)Field(ProgressSplashScreenType, null, "s_splashScreen");
                thread = (Thread)Field(ProgressSplashScreenType, null, "s_thread");
                // The splash thread signals when it has shown the form.
                ((WaitHandle)Field(ProgressSplashScreenType, null, "s_shown")).WaitOne(TimeSpan.FromMinutes(1));
                shown = form.Visible ? form : null;
                // The progress bar is read while the application is still starting, before the
                // splash is closed.
                progress = ((ProgressBarAdv)Field(typeof(SfProgressSplashScreenForm), form, "m_barSplashProgress")).Value;
            }, dir);

            Assert.NotNull(shown);
            Assert.Equal(50, progress);
            // After Run, the form is disposed, its thread has ended and the static form field is
            // null.
            Assert.True(shown.IsDisposed);
            // The splash thread has ended when the splash is closed: nothing of it runs on.
            Assert.False(thread.IsAlive);
            Assert.Null(Field(ProgressSplashScreenType, null, "s_splashScreen"));
        }

        [Fact]
        public void ProgressSplashScreen_ClosedRightAfterShowingClosesAndEndsItsThread()
        {
            GuiApp.InDomain(GetType(), nameof(CloseAtOnce), App.NewDir());
        }

        public static void CloseAtOnce(string dir)
        {
            // No splash is registered in this configuration; each splash is created directly in
            // the loop below.
            string main = GuiApp.Services + "<Resources><Resource location=\"" + Path.Combine(GuiApp.BinDir, "SyncFusionUI.dll") + "\"/></Resources>";
            App.Run(main, a =>
            {
                // Closed before or after its thread has shown the form, as a fast start-up or a busy machine has it.
                for (int i = 0; i < 20; i++)
                {
                    // Close follows Show with no wait, so the form must be disposed and the thread
                    // ended by the time CloseWindow returns.
                    ISplashScreen splash = (ISplashScreen)Activator.CreateInstance(ProgressSplashScreenType);
                    splash.ShowWindow();
                    Form form = (Form)Field(ProgressSplashScreenType, null, "s_splashScreen");
                    Thread thread = (Thread)Field(ProgressSplashScreenType, null, "s_thread");
                    splash.CloseWindow();
                    Assert.True(form.IsDisposed);
                    Assert.False(thread.IsAlive);
                }
            }, dir);
        }
    }
}
