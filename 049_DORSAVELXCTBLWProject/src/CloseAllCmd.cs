using System;
using DORSAVEL.XCT.ASC.Logging;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    /// <summary>
    /// Command to close all open projects of the active workspace.
    /// </summary>
    public class CloseAllCmd : ICommand
    {
        /// <summary>
        /// Starts the process to close all open projects of the active workspace.
        /// </summary>
        public void Run()
        {
            // Errors are logged and swallowed, and a missing workspace or project list does
            // nothing.
            try
            {
                if (WorkspaceProxy.Workspace != null)
                {
                    if (WorkspaceProxy.Workspace.Projects != null)
                    {
                        ServiceProxy.Logging.AddEntry("Begin to close all projects of the workspace.", LoggingLevel.Debug);
                        // Every open project is closed and removed in one call.
                        WorkspaceProxy.Workspace.Projects.Clear(true);
                        ServiceProxy.Logging.AddResourceEntry("Text.Workspace.ClosedAllProjects", LoggingLevel.Info);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
    }
}
