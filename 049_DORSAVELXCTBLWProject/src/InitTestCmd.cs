using System;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    /// <summary>
    /// Command to initialize the test mode.
    /// </summary>
    public class InitTestCmd : ICommand
    {
        /// <summary>
        /// Starts the initialization process.
        /// </summary>
        public void Run()
        {
            // Order matters: the workspace is cleared first, the models are refreshed next, and
            // the test runs last, so it starts from a fresh model state. Errors are logged and
            // swallowed.
            try
            {
                // Clear workspace
                WorkspaceProxy.Workspace.Clear();

                // Refresh models
                ICommand cmd = Solrolin.Framework.Core.SAF.New<ICommand>("XCT.BLW.RefreshModelsCmd");
                cmd.Run();

                // Initialize test
                WorkspaceProxy.Workspace.Test();
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
    }
}
