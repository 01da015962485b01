using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace XCT.Tests.P032_XCT
{
    /// <summary>XCT.exe started as the README starts it (bin/ at the root), in a home of its own, driven through X (xdotool).</summary>
    [Collection("FrameworkApplication")]
    public class XctStartTests
    {
        static readonly string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "bin"));

        static Process Start(string home)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "XCT.exe") + "\"") { UseShellExecute = false, WorkingDirectory = Bin };
            info.EnvironmentVariables["HOME"] = home;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            // The single-instance lock file lies in the temp folder; one of the home's own keeps other XCTs on this machine out.
            info.EnvironmentVariables["TMPDIR"] = Directory.CreateDirectory(Path.Combine(home, "tmp")).FullName;
            return Process.Start(info);
        }

        static string Xdotool(string args)
        {
            var p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output.Trim();
        }

        /// <summary>The id of the first shown window whose title matches (not a hidden one another test left), waiting up to a minute.</summary>
        static string Window(string title)
        {
            for (int i = 0; i < 120; i++, Thread.Sleep(500))
            {
                string[] ids = Xdotool("search --onlyvisible --name \"" + title + "\"").Split('\n');
                if (ids[0].Length > 0)
                    return ids[0];
            }
            throw new TimeoutException(title);
        }

        [StructLayout(LayoutKind.Sequential, Size = 192)]
        struct XClientMessageEvent { public int type; public IntPtr serial; public int send_event; public IntPtr display; public IntPtr window; public IntPtr message_type; public int format; public IntPtr l0, l1; }
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XClientMessageEvent e);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);

        /// <summary>What the close button of the window's frame does (Xvfb has no window manager): WM_DELETE_WINDOW.</summary>
        static void Close(string window)
        {
            IntPtr d = XOpenDisplay(IntPtr.Zero);
            var e = new XClientMessageEvent { type = 33, window = (IntPtr)long.Parse(window), message_type = XInternAtom(d, "WM_PROTOCOLS", false), format = 32, l0 = XInternAtom(d, "WM_DELETE_WINDOW", false) };
            XSendEvent(d, e.window, false, IntPtr.Zero, ref e);
            XCloseDisplay(d);
        }

        /// <summary>Repeats the action until done answers true (each answer waits a little), up to about a minute; a busy machine may miss one.</summary>
        static bool Until(Func<bool> done, Action action)
        {
            for (int i = 0; i < 20; i++)
            {
                action();
                if (done())
                    return true;
            }
            return false;
        }

        static string NewHome() { return Path.Combine(Path.GetTempPath(), "xcthome_" + Guid.NewGuid().ToString("N")); }

        [Fact]
        public void Disclaimer_DeclinedByClosingIt_EndsTheProgram()
        {
            string home = NewHome();
            Process xct = Start(home);
            try
            {
                string disclaimer = Window("Safety Advice");
                Assert.True(Until(() => xct.WaitForExit(3000), () => Close(disclaimer)));
                Assert.False(File.Exists(Path.Combine(home, ".config", "DORSAVEL", "XCT", "NWAdapterSettings.xml")));
            }
            finally
            {
                if (!xct.HasExited) xct.Kill();
                if (Directory.Exists(home)) Directory.Delete(home, true);
            }
        }

        [Fact]
        public void DisclaimerAccepted_ReachesTheMainWindow_ASecondStartEnds_ClosingSavesTheSettingsAndRemovesTempFiles()
        {
            string home = NewHome();
            string temp = Path.Combine(home, ".cache", "DORSAVEL", "Temp");
            Directory.CreateDirectory(temp);
            File.WriteAllText(Path.Combine(temp, "XCTTempProject7.xct"), "");
            string user = Path.Combine(home, ".config", "DORSAVEL", "XCT");
            string log = Path.Combine(home, ".local", "share", "DORSAVEL", "Log", "XCT.log");

            Process first = Start(home);
            try
            {
                string disclaimer = Window("Safety Advice");
                Assert.True(Until(() => { Thread.Sleep(3000); return Xdotool("search --onlyvisible --name \"^XCT$\"").Length > 0; }, () => Xdotool("key --window " + disclaimer + " Return")));
                string main = Window("^XCT$");
                string text = "";
                for (int i = 0; i < 60 && !text.Contains("Application state 'Run'"); i++, Thread.Sleep(500))
                    text = File.ReadAllText(log);
                Assert.Contains("Application state 'Run'", text);
                Assert.DoesNotContain("Error:", text);
                // The device models were read at the start (autostart), and the hardware search finds the file it needs beside XCT.exe.
                Assert.Contains("Searched for supported device models", text);
                Assert.True(File.Exists(Path.Combine(Bin, "XCT.bin")));
                // The templates were copied to the user's folder.
                Assert.True(File.Exists(Path.Combine(user, "ApplicationSettings.xml")));

                Process second = Start(home);
                Assert.True(second.WaitForExit(20000));
                Assert.False(first.HasExited);

                Assert.True(Until(() => first.WaitForExit(3000), () => Close(main)));
                Assert.True(File.Exists(Path.Combine(user, "NWAdapterSettings.xml")));
                Assert.Contains("Appearance.MainWindow.Current.Size.X", File.ReadAllText(Path.Combine(user, "WindowManager.properties.xml")));
                Assert.Empty(Directory.GetFiles(temp));
            }
            finally
            {
                if (!first.HasExited) first.Kill();
                if (Directory.Exists(home)) Directory.Delete(home, true);
            }
        }
    }
}
