/*
 * Imports an A2L file the user picks and opens the resulting project through configuration
 * selection. All of this runs inside FileImportExportFramework.Run, which supplies the busy form
 * and receives the title and error resource keys. The delegate shows the busy form only after a
 * file was chosen, runs the import command and hides the form. It then passes the command's
 * descriptors and project path to the selection command with the project-configuration extension
 * enabled, and stores the chosen A2L path in A2LSession. Two private helpers collect the distinct
 * models whose model data is used by a project's configurations.
 */
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.GUI.Project;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DORSAVEL.XCT.UIP.Project.Helpers;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// Provides methods to import an A2L file.
    /// </summary>
    public class ImportA2lFileCmd : IMenuCommand
    {
        #region ICommand Members
        #region Run
        /// <summary>
        /// Runs this instance.
        /// </summary>
        public void Run()
        {
            try
            {
                // Cancelling the file dialog returns from the delegate without touching the busy
                // form or A2LSession.
                FileImportExportFramework.Run(delegate (IBusyMessageForm msgForm)
                {
                    OpenFileDialog pForm = new OpenFileDialog();
                    pForm.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.A2L.ImportA2lFile.Title");
                    pForm.Filter = ServiceProxy.ResourceService.LoadString("Text.Dialog.A2L.ImportA2lFile.ExtensionFilter");
                    if (pForm.ShowDialog() == DialogResult.OK)
                    {
                        //Change busy form title
                        msgForm.Title = pForm.Title;
                        msgForm.Caption = ServiceProxy.ResourceService.LoadString("Text.A2LImport.Caption");
                        msgForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Import");
                        msgForm.Message = ServiceProxy.ResourceService.LoadString("Text.A2LImport.Message");
                        msgForm.ShowNonModal();



                        IImportA2LFileCmd pCommand = SAFWrapperProvider.New<IImportA2LFileCmd>("XCT.BLW.ImportA2lFileCmd");

                        if (pCommand is IFilePathAssignment)
                        {
                            // FilePath is set only when the command also implements
                            // IFilePathAssignment.
                            pCommand.FilePath = pForm.FileName;
                        }

                        pCommand.Run();

                        //Hide busy form
                        if (msgForm != null)
                        {
                            msgForm.HideWindow();
                        }

                        List<ConfigurationDescriptor> Descriptors = pCommand.Descriptors;

                        // Null descriptors skip configuration selection, but the file path below
                        // is still recorded.
                        if (Descriptors != null)
                        {
                            //Perform configuration selection
                            var pConfigCmd = SAFWrapperProvider.New<IConfigurationSelectionCmd>("XCT.UIP.ConfigurationSelectionCmd");
                            // The value true here differs from the combined A2L and project-config
                            // import, which passes false.
                            pConfigCmd.ApplyProjectConfigurationExtension(true);

                            pConfigCmd.Descriptors = Descriptors;
                            pConfigCmd.FilePath = pCommand.ProjectFilePath;
                            pConfigCmd.Run();
                        }

                        // Set only after import and selection, so an exception thrown by either
                        // leaves the previous session path in place.
                        A2LSession.FilePath = pForm.FileName;
                    }
                }, "Text.Dialog.OpenProject.Title", "Text.Dialog.OpenProject.Error");
            }
            catch (Exception ex)
            {
                // Only logs the exception.
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// Gets all models that are used in the given project.
        /// </summary>
        private IModel[] GetModels(IProject project)
        {
            // Models are matched per configuration and added once each, keeping the order of first
            // use. For example, three configurations on model data A, A and B give [model of A,
            // model of B].
            List<IModel> result = new List<IModel>();

            foreach (IConfiguration config in project.Configurations)
            {
                IModel model = GetModelForModelData(config.ModelData);

                // Configurations whose model data has no matching workspace model are skipped.
                if (model != null && !result.Contains(model))
                {
                    result.Add(model);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Returns the model corresponding to the given model data
        /// </summary>
        /// <param name="modelData">The model data</param>
        private static IModel GetModelForModelData(BLC.Model.IModelData modelData)
        {
            // The == operator on interface-typed values compares references, so only the same
            // model data instance matches. The first matching model is returned, or null if there
            // is none.
            foreach (IModel model in WorkspaceProxy.Workspace.Models)
            {
                if (model.ModelData == modelData)
                {
                    return model;
                }
            }

            return null;
        }
        #endregion

        #region OnUpdateUI

        /// <summary>
        /// Handles the OnUpdateUI event.
        /// </summary>
        /// <param name="context">The IMenuItemContext.</param>
        public void OnUpdateUI(IMenuItemContext context)
        {
        }
        #endregion

        #endregion
    }
}
