/*
 * Imports an A2L file into a newly created project. Run passes a lambda, plus resource keys for
 * the title and error text, to FileImportExportFramework.Run, which supplies the busy message form
 * the lambda fills in. The lambda lets the user pick the file, creates a project through
 * NewProjectCmd, runs the business-layer import on the now active project while the busy form is
 * hosted, and stores the file path in the A2L session. ExportA2LBase later offers that stored path
 * as the default export target.
 */
using FunctionLibrary.SAFWrapping;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.GUI.Project;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.UIP.Project
{
    //######################################################################################################
    /// <summary>
    /// PSL-handler for importing an A2L file into a new project
    /// </summary>
    //------------------------------------------------------------------------------------------------------
    public class ImportXcpA2lFileCmd : IMenuCommand
    {
        #region IMenuCommand members

        //------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Run the PSL-handler
        /// </summary>
        //------------------------------------------------------------------------------------------------------
        public void Run()
        {
            Helpers.FileImportExportFramework.Run(
                (IBusyMessageForm msgForm) =>
                {
                    OpenFileDialog openFileDlg = new OpenFileDialog();
                    openFileDlg.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.A2L.ImportA2lFile.Title");
                    openFileDlg.Filter = ServiceProxy.ResourceService.LoadString("Text.Dialog.A2L.ImportA2lFile.ExtensionFilter");

                    if (openFileDlg.ShowDialog() != DialogResult.OK)
                    {
                        // cancel aborts without error message
                        return;
                    }
                    
                    // Import starts only after a file is chosen, so cancelling the dialog never
                    // creates an empty project.
                    NewProjectCmd cmd = new NewProjectCmd();
                    cmd.Run();

                    // A failed project creation ends the import without an error message here.
                    if (!cmd.Success)
                    {
                        return;
                    }

                    // The busy form's texts are set before it is hosted, so they are in place when
                    // it appears.
                    try
                    { 
                        // update form footer message
                        msgForm.Title = openFileDlg.Title;
                        msgForm.Caption = ServiceProxy.ResourceService.LoadString("Text.A2LImport.Caption");
                        msgForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Import");
                        msgForm.Message = ServiceProxy.ResourceService.LoadString("Text.A2LImport.Message");

                        // import file
                        using (new Helpers.BusyMessageFormHost(msgForm))
                        {
                            // The import targets the workspace's active project, which is the
                            // project just created.
                            RunBLWCommand(WorkspaceProxy.Workspace.ActiveProject, openFileDlg.FileName);
                        }

                        // store path of last opened A2L file in current XCP session
                        Helpers.A2LSession.FilePath = openFileDlg.FileName;
                    }
                    catch
                    {
                        // On any failure the just-created active project is closed, so no
                        // half-imported project stays open; the exception is then rethrown for the
                        // framework to report under the given error key.
                        if (WorkspaceProxy.Workspace.ActiveProject != null)
                        {
                            WorkspaceProxy.Workspace.ActiveProject.Close();
                        }
                        throw;
                    }
                },
                "Text.Dialog.OpenProject.Title",
                "Text.Dialog.OpenProject.Error");
        }

        private static void RunBLWCommand(IProject project, string a2lFilePath)
        {
            // SetContext supplies the project and the file path before Run.
            IImportXcpA2lFileCmd cmd = SAFWrapperProvider.New<IImportXcpA2lFileCmd>("XCT.BLW.ImportXcpA2lFileCmd");
            cmd.SetContext(project, a2lFilePath);
            cmd.Run();
        }

        //------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Enable/disable MenuItems and Actions
        /// </summary>
        /// <param name="context">
        /// Context of the PSL-handler
        /// </param>
        //------------------------------------------------------------------------------------------------------
        public void OnUpdateUI(IMenuItemContext context)
        {
            // A workspace is all that is required; no active project is needed, because Run
            // creates one.
            context.Enabled = WorkspaceProxy.Workspace != null;
        }
        #endregion
    }
    //######################################################################################################
}
