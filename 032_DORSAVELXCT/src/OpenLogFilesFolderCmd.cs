using System.Diagnostics;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT
{
    /// <summary>
    /// Cmd for opening the folder containing the log files.
    /// </summary>
    public class OpenLogFilesFolderCmd : IMenuCommand
    {
		/// <summary>
		/// The command is always enabled, whatever the context.
		/// </summary>
		public void OnUpdateUI(IMenuItemContext context)
		{
			context.Enabled = true;
		}


		// called when menu item is clicked
		public void Run()
        {
            // Get log file path
            string sLogFilePath = FunctionLibrary.DorsavelGeneralDll.getDorsavelLogFilePath();

			// The desktop (xdg-open) opens the folder path in a file browser window; Mono's shell start
			// does not reach it.
			Process.Start(new ProcessStartInfo("xdg-open", "\"" + sLogFilePath + "\"") { UseShellExecute = false });

        }


    }
}
