/*
 * Attaches a handler to the framework application's shutdown request event, and holds a routine
 * that walks all workspace projects before shutdown. For each project the routine asks whether to
 * save modified work, saves and closes through commands created by SAFWrapperProvider, or checks
 * configurations on unmodified ones. Errors are gathered in the shared ErrorMessaging service. The
 * routine clears it before each save or close step and reads CountErrors afterwards to decide
 * whether to reject the shutdown through the request context. Rejection stops the shutdown; a
 * Cancel choice or an invalid configuration the user will not accept also ends the walk through
 * the projects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.ErrorHandling;
using DORSAVEL.XCT.GUI.Project;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Services.ResourceService;
using IProjectMessageForm = DORSAVEL.XCT.GUI.Project.IProjectMessageForm;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// command that is responsible for monitoring the shut down request of the framework application
    /// </summary>
    public class ShutDownObserverCmd : ICommand
    {
        /// <summary>
        /// observer method for the shut down of the framework
        /// </summary>
        /// <param name="pContext">context that is transfered by the framework</param>
        private void OnApplicationShutdown(IFrameworkApplicationShutdownRequestContext pContext)
        {
        }

        /// <summary>
        /// closes all projects of the workspace and asks for saving modified projects before the shut down
        /// </summary>
        /// <param name="pContext">context that is transfered by the framework</param>
        private void OnApplicationShutdown_Obsolete(IFrameworkApplicationShutdownRequestContext pContext)
        {
            try
            {
                // Errors left over from earlier work are cleared so that the counts below only
                // reflect this shutdown.
                ServiceProxy.ErrorMessaging.ClearErrors();

                try
                {
                    if (WorkspaceProxy.Workspace != null && WorkspaceProxy.Workspace.Projects != null)
                    {
                        // The loop ends only when Count reaches zero or a break runs, so each pass
                        // must remove a project by closing it for the walk to move on.
                        while (WorkspaceProxy.Workspace.Projects.Count > 0)
                        {
                            // A new enumerator is taken on every pass and only its first element
                            // is used, so each pass handles whichever project is currently first
                            // in the collection.
                            IEnumerator<IProject> projectEnumerator = WorkspaceProxy.Workspace.Projects.GetEnumerator();
                            projectEnumerator.MoveNext();
                            IProject prj = projectEnumerator.Current;
                            if (prj != null)
                            {
                                bool saveProjectCheck = true;

                                if (prj.ModificationController.Modified)
                                {
                                    IProjectMessageForm prjMessageFrom;

                                    // Cannot decide if configuration was saved in new project
                                    if (prj.IsTemporary)
                                    {
                                        // A temporary project gets a form that also asks for a
                                        // project name and file path; the regular form is given
                                        // the project instead.
                                        prjMessageFrom = SAFWrapperProvider.New<IProjectMessageForm>("XCT.GUI.TempProjectMessageForm");
                                    }
                                    else
                                    {
                                        prjMessageFrom = SAFWrapperProvider.New<IProjectMessageForm>("XCT.GUI.ProjectMessageForm");
                                        prjMessageFrom.Project = prj;
                                    }

                                    // Title, caption, message and image all switch together on
                                    // this flag. With an invalid configuration, the caption is
                                    // formatted with the project name.
                                    var noInvalidConfigurations = !InvalidConfigurations.HasInvalidConfigurations(prj);
                                    prjMessageFrom.Title = noInvalidConfigurations ?
                                                                ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveBeforeClosing.Title") :
                                                                ServiceProxy.ResourceService.LoadString("Text.Dialog.InvalidConfigurationBeforeClosing.Title");
                                    prjMessageFrom.Caption = noInvalidConfigurations ?
                                                                ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveBeforeClosing.Caption") :
                                                                String.Format(ServiceProxy.ResourceService.LoadString("Text.Dialog.InvalidConfigurationBeforeClosing.Caption"), prj.Name);
                                    prjMessageFrom.Message = noInvalidConfigurations ?
                                                                ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveBeforeClosing.Message") :
                                                                ServiceProxy.ResourceService.LoadString("Text.Dialog.InvalidConfigurationBeforeShutdown.Message");
                                    prjMessageFrom.Image = noInvalidConfigurations
                                                                ? ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Unsaved")
                                                                : ServiceProxy.ResourceService.LoadBitmap("Image.Save.ConfigFeature.Error128x128");

                                    // Yes saves and then closes, No closes without saving, and
                                    // Cancel rejects the shutdown.
                                    prjMessageFrom.Buttons = MessageBoxButtons.YesNoCancel;

                                    DialogResult dlgResult = prjMessageFrom.ShowDialog();

                                    if (dlgResult == DialogResult.Yes)
                                    {
                                        ServiceProxy.ErrorMessaging.ClearErrors();

                                        // Save new project
                                        if (prj.IsTemporary)
                                        {
                                            // The cast works because a temporary project was shown
                                            // the TempProjectMessageForm above. The name typed by
                                            // the user also becomes the identifier, and the
                                            // project stops being temporary before it is saved.
                                            prj.Name = (prjMessageFrom as ITempProjectMessageForm).ProjectName;
                                            prj.Identifier = prj.Name;
                                            prj.FilePath = (prjMessageFrom as ITempProjectMessageForm).FilePath;
                                            prj.IsTemporary = false;
                                        }
                                        try
                                        {
                                            ICommand cmdSaveProject = SAFWrapperProvider.New<ICommand>("XCT.BLW.SaveProjectCmd");
                                            // The project is assigned only if the command supports
                                            // IProjectAssignment; otherwise Run is called without
                                            // one.
                                            if (cmdSaveProject is IProjectAssignment)
                                            {
                                                (cmdSaveProject as IProjectAssignment).Project = prj;
                                            }
                                            cmdSaveProject.Run();
                                        }
                                        catch (Exception ex)
                                        {
                                            ServiceProxy.Logging.AddEntry(ex);
                                            // The exception is not rethrown, so flow continues to
                                            // the error count check just below.
                                            ServiceProxy.ErrorBuffer.Add(String.Empty);
                                        }
                                        if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                                        {
                                            // Rejection after a failed save does not break, so the
                                            // loop goes on to the close step and the following
                                            // projects.
                                            pContext.Reject(new ApplicationShutdownRejection(
                                                                    "Shut down of the application has been canceled because of an error while saving a project!"));
                                            String strTitle = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProject.Title");
                                            String strErrorText = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProject.Error");
                                            ServiceProxy.ErrorMessaging.ShowErrors(strTitle, strErrorText);
                                            ServiceProxy.ErrorMessaging.ClearErrors();
                                        }
                                    }
                                    else if (dlgResult == DialogResult.No)
                                    {
                                        // Do not save anything
                                        saveProjectCheck = false;
                                    }
                                    else if (dlgResult == DialogResult.Cancel)
                                    {
                                        pContext.Reject(new ApplicationShutdownRejection("Shut down of the application has been canceled by user!"));
                                        break;
                                    }
                                    else
                                    {
                                        // Any other dialog result, for example the dialog closed
                                        // without a button, leaves the loop without rejecting the
                                        // shutdown.
                                        break;
                                    }
                                }
                                    // Check for any invalid configurations in that project. If we found one, prompt the user for closing it or not
                                else if (!InvalidConfigurations.CheckConfigurations(prj))
                                {
                                    pContext.Reject(new ApplicationShutdownRejection("Shut down of the application has been canceled by user!"));
                                    break;
                                }


                                // A project is closed if it is unmodified or the user chose No.
                                // After Yes it is closed only if saving cleared Modified;
                                // otherwise this pass closes nothing and the same project comes
                                // first again.
                                if (!prj.ModificationController.Modified || !saveProjectCheck)
                                {
                                    ServiceProxy.ErrorMessaging.ClearErrors();
                                    try
                                    {
                                        // The close command is created anew for each project, and
                                        // the project is assigned through IProjectAssignment in
                                        // the same way as for saving.
                                        ICommand cmdCloseProject = SAFWrapperProvider.New<ICommand>("XCT.BLW.CloseProjectCmd");
                                        if (cmdCloseProject is IProjectAssignment)
                                        {
                                            (cmdCloseProject as IProjectAssignment).Project = prj;
                                        }
                                        cmdCloseProject.Run();
                                    }
                                    catch (Exception ex)
                                    {
                                        ServiceProxy.Logging.AddEntry(ex);
                                        ServiceProxy.ErrorBuffer.Add(String.Empty);
                                    }
                                    if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                                    {
                                        pContext.Reject(new ApplicationShutdownRejection("Shut down of the application has been canceled because of an error while closing a project!"));
                                        String strTitle = ServiceProxy.ResourceService.LoadString("Text.Dialog.CloseProject.Title");
                                        String strErrorText = ServiceProxy.ResourceService.LoadString("Text.Dialog.CloseProject.Error");
                                        ServiceProxy.ErrorMessaging.ShowErrors(strTitle, strErrorText);
                                        ServiceProxy.ErrorMessaging.ClearErrors();
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ServiceProxy.Logging.AddEntry(ex);
                    ServiceProxy.ErrorBuffer.Add(String.Empty);
                }
                // This check catches errors recorded by an exception from the workspace walk
                // itself, caught just above. It rejects the shutdown with the close-project texts.
                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    pContext.Reject(new ApplicationShutdownRejection("Shut down of the application has been canceled because of an error while closing a project!"));
                    string strTitle = ServiceProxy.ResourceService.LoadString("Text.Dialog.CloseProject.Title");
                    string strErrorText = ServiceProxy.ResourceService.LoadString("Text.Dialog.CloseProject.Error");
                    ServiceProxy.ErrorMessaging.ShowErrors(strTitle, strErrorText);
                    ServiceProxy.ErrorMessaging.ClearErrors();
                }
            }
            catch (Exception ex)
            {
                // Failures outside the inner handling, such as in ErrorMessaging itself, are only
                // logged and do not reject the shutdown.
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        /// <summary>
        /// executes the command
        /// </summary>
        public void Run()
        {
            // Each call to Run adds one more subscription of OnApplicationShutdown to the shutdown
            // request event.
            FrameworkApplication.Instance.ApplicationShutdownRequestEvent += new ApplicationShutdownRequestEventHandler(OnApplicationShutdown);
        }


    }
}
