/*
 * Menu command that is always enabled; when run, it creates the framework command registered as
 * XCT.BLW.InitTestCmd, runs it, and logs any exception instead of rethrowing it.
 */
using System;

using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.UIP.Project
{
    public class InitTestCmd : IMenuCommand
    {
        #region OnUpdateUI
        /// <summary>
        /// Handles the OnUpdateUI event.
        /// </summary>
        /// <param name="context">The IMenuItemContext.</param>
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            // Enabled unconditionally; no workspace or project state is checked.
            context.Enabled = true;
        }
        #endregion

        #region Run

        /// <summary>
        /// Runs the test initialization command.
        /// </summary>
        public void Run()
        {
            try
            {
                // The command is created and run in one expression; nothing is assigned to it
                // first.
                SAFWrapperProvider.New<ICommand>("XCT.BLW.InitTestCmd").Run();
            }
            catch (Exception exception)
            {
                // Failures are only logged; nothing is added to the error buffer.
                ServiceProxy.Logging.AddEntry(exception);
            }
        }
        #endregion
    }
}
