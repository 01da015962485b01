/*
 * Imports an A2L file, then applies a separately chosen project configuration file to the project
 * that the import opens. Run asks for the two files in order, and cancelling either dialog ends
 * the run without importing anything. The A2L import command runs behind a non-modal busy form.
 * Its configuration descriptors then go to a configuration selection command created with the
 * project-configuration extension turned off, and that command's opened project receives the XML
 * text of the second file. Errors are logged, collected and shown together at the end, and the
 * busy form is hidden on every path that showed it.
 */
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.GUI.Project;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DORSAVEL.XCT.UIP.Project
{
    public class ImportA2lAndProjectConfigFileCmd : IMenuCommand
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
                OpenFileDialog pA2LFileDialog;
                OpenFileDialog pXMLFileDialog;
                string sCaption;

                ServiceProxy.ErrorMessaging.ClearErrors();
                
                // Declared outside the try so that both catch blocks can hide the busy form if the
                // failure happens after it was created.
                IBusyMessageForm pMsgForm = null;
                try
                {
                    // Show OpenFD for A2L file.
                    pA2LFileDialog = new OpenFileDialog();
                    pA2LFileDialog.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.A2L.ImportA2lFile.Title");
                    pA2LFileDialog.Filter = ServiceProxy.ResourceService.LoadString("Text.Dialog.A2L.ImportA2lFile.ExtensionFilter");

                    // The second file dialog only appears after an A2L file was chosen.
                    if (pA2LFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        //Show open file dialog
                        pXMLFileDialog = new OpenFileDialog();
                        pXMLFileDialog.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.A2L.ImportProjectConfigFile.Title");
                        pXMLFileDialog.Filter = ServiceProxy.ResourceService.LoadString("Text.Dialog.A2L.ImportProjectConfigFile.ExtensionFilter");

                        //If a project config file is selected import both files
                        if (pXMLFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            pMsgForm = SAFWrapperProvider.New<IBusyMessageForm>("XCT.GUI.BusyMessageForm");

                            //Show busy form
                            pMsgForm.Title = pA2LFileDialog.Title;
                            pMsgForm.Caption = ServiceProxy.ResourceService.LoadString("Text.A2LImport.Caption");
                            pMsgForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Import");
                            pMsgForm.Message = ServiceProxy.ResourceService.LoadString("Text.A2LImport.Message");
                            pMsgForm.ShowNonModal();

                            //Create the command to import the A2L file
                            IImportA2LFileCmd pImportCommand = SAFWrapperProvider.New<IImportA2LFileCmd>("XCT.BLW.ImportA2lFileCmd");

                            // FilePath is declared on IImportA2LFileCmd, but it is set only when
                            // the object also implements IFilePathAssignment; otherwise the import
                            // runs without a path.
                            if (pImportCommand is IFilePathAssignment)
                            {
                                pImportCommand.FilePath = pA2LFileDialog.FileName;
                            }

                            //Run open the A2L file
                            pImportCommand.Run();

                            //Hide busy form
                            if (pMsgForm != null)
                            {
                                // The busy form is hidden right after the import, before
                                // configuration selection runs.
                                pMsgForm.HideWindow();
                            }

                            List<ConfigurationDescriptor> Descriptors = pImportCommand.Descriptors;

                            IConfigurationSelectionCmd pSelectConfigCmd = SAFWrapperProvider.New<IConfigurationSelectionCmd>("XCT.UIP.ConfigurationSelectionCmd");
                            // The value false differs from the plain A2L import, which passes
                            // true; here the configuration comes from the second file, which is
                            // applied below.
                            pSelectConfigCmd.ApplyProjectConfigurationExtension(false);
                            // With null descriptors, the selection command is created but never
                            // run.
                            if (Descriptors != null)
                            {
                                pSelectConfigCmd.Descriptors = Descriptors;
                                pSelectConfigCmd.FilePath = pImportCommand.ProjectFilePath;
                                pSelectConfigCmd.Run();
                            }

                            // The XML is applied only when a project was opened and the chosen
                            // file still exists; otherwise the A2L import stands alone and no
                            // error is recorded.
                            if (pSelectConfigCmd.OpenedProject != null && File.Exists(pXMLFileDialog.FileName))
                            {
                                // Import project configuration
                                string xml = File.ReadAllText(pXMLFileDialog.FileName);
                                IProjectConfigurationApplicator applicator = SAFWrapperProvider.New<IProjectConfigurationApplicator>("XCT.BLC.ProjectConfigurationApplicator");
                                applicator.ApplyProjectConfiguration(pSelectConfigCmd.OpenedProject, xml);
                            }
                        }
                    }
                }
                catch (ApplicationException exception)
                {
                    // An ApplicationException's message is put into the error buffer. This catch
                    // must come before the general one, because C# requires the more specific type
                    // to be caught first.
                    ServiceProxy.Logging.AddEntry(exception);
                    ServiceProxy.ErrorBuffer.Add(exception.Message);

                    //Hide busy form
                    if (pMsgForm != null)
                    {
                        pMsgForm.HideWindow();
                    }
                }
                catch (Exception exception)
                {
                    ServiceProxy.Logging.AddEntry(exception);
                    // Other exceptions add an empty entry rather than the exception's message.
                    ServiceProxy.ErrorBuffer.Add("");

                    //Hide busy form
                    if (pMsgForm != null)
                    {
                        pMsgForm.HideWindow();
                    }                
                }

                //Show all errors if they occurred
                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    // The error dialog reuses the open-project title and error texts.
                    sCaption = ServiceProxy.ResourceService.LoadString("Text.Dialog.OpenProject.Title");
                    string sMessage = ServiceProxy.ResourceService.LoadString("Text.Dialog.OpenProject.Error");

                    ServiceProxy.ErrorMessaging.ShowErrors(sCaption, sMessage);
                    ServiceProxy.ErrorMessaging.ClearErrors();
                }
            }
            catch (Exception ex)
            {
                // The outer catch only logs; it covers failures while counting, showing or
                // clearing errors.
                ServiceProxy.Logging.AddEntry(ex);
            }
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
