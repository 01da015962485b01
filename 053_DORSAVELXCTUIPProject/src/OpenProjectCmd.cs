/*
 * Asks for a project file with a standard open dialog and passes the chosen path to a separately
 * created open command. Errors from the dialog or the open command are logged, buffered with their
 * message and shown once under the open-project title. An outer catch only logs, covering failures
 * of the error display.
 */
using System;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Commands;

using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.BLC.Project;

using System.Windows.Forms;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// This action opens an existing project.
    /// </summary>
    public class OpenProjectCmd :
        IMenuCommand
    {
        #region ICommand Members

        /// <summary>
        /// This methode opens an existing project as a command.
        /// </summary>
        public void Run()            
        {
            try
            {
                ServiceProxy.ErrorMessaging.ClearErrors();

                try
                {
                    OpenFileDialog dialog = new OpenFileDialog();
                    dialog.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.OpenProject.Title");
                    // The filter comes from the same resource string that SaveProjectAsCmd uses
                    // for its save dialog.
                    dialog.Filter = ServiceProxy.ResourceService.LoadString("Text.Dialog.Project.ExtensionFilter1");

                    // Cancelling skips the open command; no error is added.
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        ICommand openProject = SAFWrapperProvider.New<ICommand>("XCT.BLW.OpenProjectCmd");
                        // The file path reaches the command only if it implements
                        // IFilePathAssignment.
                        if (openProject is IFilePathAssignment)
                            (openProject as IFilePathAssignment).FilePath = dialog.FileName;

                        openProject.Run();
                    }
                }
                catch (Exception exc)
                {
                    ServiceProxy.Logging.AddEntry(exc);
                    ServiceProxy.ErrorBuffer.Add(exc.Message);
                }

                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    string title = ServiceProxy.ResourceService.LoadString("Text.Dialog.OpenProject.Title");
                    string description = ServiceProxy.ResourceService.LoadString("Text.Dialog.OpenProject.Error");

                    ServiceProxy.ErrorMessaging.ShowErrors(title, description);
                    ServiceProxy.ErrorMessaging.ClearErrors();
                }
            }
            catch (Exception exc)
            {
                ServiceProxy.Logging.AddEntry(exc);
            }
        }

        #endregion 

        #region ICommandUI Members

        /// <summary>
        /// Updates the user interface.
        /// </summary>
        /// <param name="context">Current context.</param>
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            // Always enabled, since opening needs no active project.
            context.Enabled = true;
        }

        #endregion
    }
}
