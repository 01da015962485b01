/*
 * Saves one project: the one set through InternalProject, or else the workspace's active project.
 * A temporary project is forwarded to SaveProjectAsCmd so the user picks a name and path first.
 * Any other project is saved by a separately created save command, but only if its configurations
 * pass CheckConfigurations. Exceptions are logged and buffered, and collected errors are shown
 * once under the save-project title. An outer catch only logs.
 */
using System;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Commands;

using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// This action saves a project into a file.
    /// </summary>
    public class SaveProjectCmd :
        IMenuCommand
    {
        #region Fields (1) 

        /// <summary>
        /// SaveAllCmd sets this for each project; when it is null, Run uses the active project.
        /// </summary>
        private IProject m_pProject;

        #endregion Fields 

        #region Properties (1) 

        /// <summary>
        /// Sets the internal project instance to save.
        /// </summary>
        public IProject InternalProject
        {
            set
            {
                m_pProject = value;
            }
        }

        #endregion Properties 

        #region ICommand Members

        /// <summary>
        /// This methode saves a project as a command.
        /// </summary>
        public void Run()            
        {
            try
            {
                IProject project = null;
                ServiceProxy.ErrorMessaging.ClearErrors();

                try
                {
                    // get project
                    if (m_pProject != null)
                    {
                        project = m_pProject;
                    }
                    else
                    {
                        if (WorkspaceProxy.Workspace != null)
                            project = WorkspaceProxy.Workspace.ActiveProject;
                    }

                    if (project == null)
                    {
                        // A missing project is logged as fatal, with an empty text added to the
                        // error buffer.
                        ServiceProxy.Logging.AddEntry("Error while saving a project! The active project is not defined!", LoggingLevel.Fatal);
                        ServiceProxy.ErrorBuffer.Add("");
                    }
                    else if (project.IsTemporary)
                    {
                        // The nested command clears, collects and shows its own errors, so
                        // problems in the save-as path are shown inside that call.
                        SaveProjectAsCmd saveAs = new SaveProjectAsCmd();

                        saveAs.InternalProject = project;

                        saveAs.Run();
                    }
                    else if (InvalidConfigurations.CheckConfigurations(project))
                    {
                        ICommand save = SAFWrapperProvider.New<ICommand>("XCT.BLW.SaveProjectCmd");

                        // The project is passed only if the save command implements
                        // IProjectAssignment.
                        if (save is IProjectAssignment)
                            (save as IProjectAssignment).Project = project;

                        save.Run();
                    }
                }
                catch (Exception exc)
                {
                    ServiceProxy.Logging.AddEntry(exc);
                    ServiceProxy.ErrorBuffer.Add("");
                }

                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    string title = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProject.Title");
                    string description = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProject.Error");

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
            if (WorkspaceProxy.Workspace != null)
            {
                // Enabled only with an active project; a missing workspace disables it as well.
                context.Enabled = (WorkspaceProxy.Workspace.ActiveProject != null);
            }
            else
            {
                context.Enabled = false;
            }
        }

        #endregion
    }
}
