using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Dorsavel.Base.UI.Framework.Help.HelpCore;
using Dorsavel.Base.UI.Framework.Help.HelpGrabber;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;
using GuiApp = XCT.Tests.P028_SyncFusionUI.GuiApp;

namespace XCT.Tests.P008_Help
{
    public class HelpInfo : IApplicationInfo, IHelpFileLocalizer
    {
        public string Dir;
        public string ApplicationName { get { return "TestApp"; } }
        public string HelpDirPath { get { return Dir; } }
        public string CurrentCulture { get { return "en-US"; } }
        public string GetLocalizedDefaultFileName(string extension) { return "TestApp_en." + extension; }
        public string GetLocalizedHelpFileName(string helpFile, string extension) { return helpFile + "_en." + extension; }
    }

    public class FixedMode : IModeReader
    {
        public static HelpModes Mode;
        public HelpModes HelpMode { get { return Mode; } }
    }

    /// <summary>An editor with a help grabber; F1 raises its help request.</summary>
    public class Editor : UserControl
    {
        public readonly TextBox Value = new TextBox { Name = "txtValue" };
        public readonly HelpGrabber Grabber;
        public Editor()
        {
            Name = "Editor";
            Controls.Add(Value);
            Grabber = new HelpGrabber { HelpNamespace = "TestNs", AssociatedControl = this };
        }
        public void PressF1() { OnHelpRequested(new HelpEventArgs(Point.Empty)); }
    }

    public class HelpTests
    {
        [Fact]
        public void F1_FindsTheTopicOfTheControlInTheMappingAndOpensTheHelpFile_ShowControlNamesIt()
        {
            GuiApp.InDomain(GetType(), nameof(F1), App.NewDir());
        }

        public static void F1(string dir)
        {
            // The mapping of the help namespace: the text box has its topic page in the HTML help
            // (an HTML topic is the page to open; Mono's Help opens no topic inside a CHM file).
            string topic = Path.Combine(dir, "Manual", "value.html");
            MappingDB map = new MappingDB();
            map.HelpFiles.AddHelpFilesRow("Manual", "html");
            map.Controls.AddControlsRow("Editor.txtValue[TestNs]", typeof(TextBox).FullName, "", "", topic, "Editor[TestNs]", "Manual", "TestNs");
            map.WriteXml(Path.Combine(dir, "TestNs_map.xml"));
            // Mono opens help files with the viewer MONO_HELP_VIEWER names.
            string viewer = Path.Combine(dir, "viewer.sh"), opened = Path.Combine(dir, "opened.txt");
            File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);

            HelpInfo info = new HelpInfo { Dir = dir };
            new FacadeEnvelope().SingletonInstance.Init(info, info);
            HelpGrabber.ModeReader = new FixedMode();
            using (Form form = new Form { Name = "MainForm" })
            {
                Editor editor = new Editor();
                form.Controls.Add(editor);
                form.Show();
                editor.ActiveControl = editor.Value;

                FixedMode.Mode = HelpModes.ShowHelp;
                editor.PressF1();
                // The viewer runs on its own; its line is whole once it ends with the line break.
                for (int i = 0; i < 600 && !(File.Exists(opened) && File.ReadAllText(opened).EndsWith("\n")); i++)
                    Thread.Sleep(50);
                Assert.Contains(topic, File.ReadAllText(opened));

                // Show control tells in a message box which control caught F1 and copies its name.
                FixedMode.Mode = HelpModes.ShowControl;
                bool shown = false;
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != form && f.Visible);
                    if (box == null)
                        return;
                    timer.Stop();
                    shown = true;
                    box.Close();
                };
                timer.Start();
                editor.PressF1();
                timer.Stop();
                Assert.Equal("Editor.txtValue[TestNs]", Clipboard.GetText());
                Assert.True(shown);
            }
        }
    }
}
