/*
 * Menu command that opens the online help file with xdg-open on first use, and afterwards tries to
 * bring that help process's window to the front. The started process is kept in a static field, so
 * all instances of the command share it. If that process can no longer be found, the help is
 * started again.
 */
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Commands;
using System.Diagnostics;
using System;
using System.Runtime.InteropServices;
using Dorsavel.Base.UI.Framework.Help;
using FunctionLibrary;

namespace DORSAVEL.XCT
{
  
  public class ShowOnlineHelpCmd : IMenuCommand
  {
    public void OnUpdateUI(IMenuItemContext context)
    {
      context.Enabled = true;
    }
    [DllImport("User32.dll")]
    static extern bool SetForegroundWindow(IntPtr hWnd);
    [DllImport("User32.dll")]
    extern static bool IsIconic(IntPtr handle);
    [DllImport("User32.dll")]
    static extern bool ShowWindow(IntPtr handle, int nCmdShow);
    static Process proces;
    IntPtr handle;
    public void Run()
    {
      string startOnlineHelpPath = TempFiles.OnlineHelpFilePath;

      if (proces == null)
      {
        proces = Process.Start(new ProcessStartInfo("xdg-open", "\"" + startOnlineHelpPath + "\"") { UseShellExecute = false });
      }
      else
      {
        int id = proces.Id;

        try
        {
          // GetProcessById throws ArgumentException when no process with this id is running, which
          // sends control to the restart below.
          Process onlineHelp = Process.GetProcessById(id);
          handle = onlineHelp.MainWindowHandle;
          if (IsIconic(handle))
            ShowWindow(handle, 1);
          SetForegroundWindow(handle);
        }
        catch (ArgumentException)
        {

          proces = Process.Start(new ProcessStartInfo("xdg-open", "\"" + startOnlineHelpPath + "\"") { UseShellExecute = false });
        
        }
      }
    }
  }
}
