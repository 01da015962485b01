/*
 * Creates a new project from the models and controller chosen in a dialog by handing them to a
 * separately created command, and records in Success whether that command returned without
 * throwing. The new project gets a temporary file path and a name taken from that path's file
 * name. Errors raised inside are logged and, if any were collected, shown once. The outer catch
 * only logs, which covers failures of the error display itself.
 */
using System;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Commands;

using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.GUI.Project;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// This action creates a new project in the current workspace.
    /// </summary>
    public class NewProjectCmd :
        IMenuCommand
    {
        #region Fields (1) 

        /// <summary>
        /// Set only after createProject.Run returns; stays false on cancel or exception and is
        /// never reset, so a reused instance keeps reporting an earlier success.
        /// </summary>
        private bool _success;

        #endregion Fields 

        #region Properties (1) 

        /// <summary>
        /// Returns true, if the creation of a new project was successful.
        /// </summary>
        public bool Success
        {
            get { return _success; }
        }

        #endregion Properties 

        #region ICommand Members

        /// <summary>
        /// This methode creates a new project as a command.
        /// </summary>
        public void Run()            
        {
            try
            {
                ServiceProxy.ErrorMessaging.ClearErrors();

                try
                {
                    INewProjectForm dialog = SAFWrapperProvider.New<INewProjectForm>("XCT.GUI.NewProjectForm");
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Each value is passed only when the command implements the matching
                        // assignment interface; a missing interface is skipped without error.
                        ICommand createProject = SAFWrapperProvider.New<ICommand>("XCT.BLW.NewProjectCmd");
                        string temp = TempFiles.GetNewTempFilePath();
                        if (createProject is IFilePathAssignment)
                            (createProject as IFilePathAssignment).FilePath = temp;
                        if (createProject is IProjectNameAssignment)
                            (createProject as IProjectNameAssignment).ProjectName = System.IO.Path.GetFileNameWithoutExtension(temp);
                        if (createProject is IModelListAssignment)
                            (createProject as IModelListAssignment).Models = dialog.Models;
                        if (createProject is IControllerAssignment)
                            (createProject as IControllerAssignment).ControllerName = dialog.SelectedController;

                        createProject.Run();
                        _success = true;
                    }
                }
                catch (Exception exc)
                {
                    // The full exception goes to the log; the buffer entry itself carries no text.
                    ServiceProxy.Logging.AddEntry(exc);
                    ServiceProxy.ErrorBuffer.Add("");
                }

                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    string title = ServiceProxy.ResourceService.LoadString("Text.Dialog.NewProject.Title");
                    string description = ServiceProxy.ResourceService.LoadString("Text.Dialog.NewProject.Error");

                    ServiceProxy.ErrorMessaging.ShowErrors(title, description);
                    ServiceProxy.ErrorMessaging.ClearErrors();
                }
            }
            catch (Exception exc)
            {
                // Reached only if the error display itself throws; nothing is shown then.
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
            // Always enabled, since creating a project needs no workspace state.
            context.Enabled = true;
        }

        #endregion
    }
}
