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

			// The shell opens the folder path in a file browser window, because
			// Process.Start(string) goes through the shell on .NET Framework.
			Process.Start(sLogFilePath);

        }


    }
}
