/*
 * Creates a new project for an assigned device, saves it to an assigned file and uploads the
 * device's data into the configuration it creates. Run resolves the workspace model from the
 * device's model identifier and creates a temporary project named by ProjectName. It builds a
 * configuration with plausibility checks suppressed, then saves to FilePath, uploads, clears the
 * modified flags, logs, purges and finally runs the plausibility check. Unlike the other commands
 * here, a failure undoes the partial work and is rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrolin.Framework.Core.Commands;
using System.IO;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.BLW.Project
{
    public class UploadAsNewProjectCmd : ICommand, DORSAVEL.XCT.BLC.Project.IFilePathAssignment, DORSAVEL.XCT.BLC.Project.IProjectNameAssignment, DORSAVEL.XCT.BLC.Project.IDeviceAssignment
    {
        #region Members
        protected string m_strProjectName;
        protected string m_strFilePath;
        protected DORSAVEL.XCT.BLC.Project.IDevice m_pDevice;
        #endregion
        #region ICommand Member
        public void Run()
        {
            DORSAVEL.XCT.BLC.Project.IModel   pModel;
            DORSAVEL.XCT.BLC.Project.IConfiguration pConfiguration=null;
            DORSAVEL.XCT.BLC.Project.IProject pProject=null;

            try
            {
                // A device and a non-empty file path are both required; otherwise Run does
                // nothing.
                if (m_pDevice != null && string.IsNullOrEmpty(m_strFilePath) == false)
                {
                    pModel = WorkspaceProxy.Workspace.Models.Find(m_pDevice.ModelIdentifier);                
                    if (pModel != null)
                    {
                        ServiceProxy.Logging.AddEntry(string.Format("Begin to upload data from hardware device \"{0}\" as new project \"{1}\" located at \"{2}\".", 
                            m_pDevice.Name,
                            (string.IsNullOrEmpty(ProjectName) ? "..." : ProjectName),
                            m_strFilePath), ASC.Logging.LoggingLevel.Activities);
                        

                        pProject = WorkspaceProxy.Workspace.Projects.New(ProjectName);
                        pProject.IsTemporary = true;

                        // Checks are suppressed only for the duration of Create. The suppressor is
                        // disposed at the end of the using block even if Create throws.
                        using(new PlausibilityCheckSuppressor())
                        {
                            pConfiguration = pProject.Create(pModel, false, false);
                        }

                        if (pConfiguration != null)
                        {
                            // The project takes the device's model identifier and is saved before
                            // the upload, so the file exists before any device data arrives.
                            pProject.ModelIdentifier = m_pDevice.ModelIdentifier;
                            pProject.Save(this.FilePath);
                            pConfiguration.Upload(m_pDevice);                            
                            // Cleared after the upload so that the uploaded data does not count as
                            // unsaved changes.
                            pProject.ModificationController.Modified = false;

                            // we need to set all configurations to unmodified to avoid save of configurations before device was uploaded
                            foreach (IConfiguration config in pProject.Configurations)
                            {
                                config.ModificationController.Modified = false;
                            }
                        }

                        // Logged even when Create returned no configuration, in which case nothing
                        // was saved or uploaded.
                        ServiceProxy.Logging.AddResourceEntry
                        (
                            "Text.Device.DataUploaded",
                            ASC.Logging.LoggingLevel.Information,
                            m_pDevice.Name,
                            pProject.Name,
                            pProject.FilePath
                        );
                        pProject.Purge();
                        // Runs outside the suppressor's scope, on the finished project.
                        pProject.PlausibilityCheck();                       
                    }
                    else
                    {
                        ServiceProxy.Logging.AddResourceEntry
                        (
                            "Text.Configuration.ModelNotSupported", 
                            ASC.Logging.LoggingLevel.Warning,
                            m_pDevice.ModelIdentifier, 
                            m_pDevice.Name
                        );
                    }
                }
            }
            catch (Exception)
            {
                // project is already created as new, so we need to remove it
                if (pProject != null)
                {
                    // The rollback takes the configuration out of the project first and then the
                    // project out of the workspace. A failure before the project existed only
                    // rethrows.
                    if (pConfiguration != null)
                    {
                        pProject.Configurations.Remove(pConfiguration);
                    }
                    WorkspaceProxy.Workspace.Projects.Remove(pProject);
                }
                // Rethrown without logging, so the caller has to report it.
                throw;
            }
        }
        #endregion
        #region IFilePathAssignment Member
        public string FilePath
        {
            get
            {
                return m_strFilePath;
            }
            set
            {
                m_strFilePath = value;
            }
        }
        #endregion
        #region IProjectNameAssignment Member
        public string ProjectName
        {
            get
            {
                // Uses the same fallback as NewProjectCmd: the file name without its extension,
                // for example C:\Work\Rig.prj gives Rig, or an empty string when neither is set.
                if(string.IsNullOrEmpty(m_strProjectName))
                {
                    if(string.IsNullOrEmpty(m_strFilePath))
                    {
                        return "";
                    }
                    return Path.GetFileNameWithoutExtension(m_strFilePath);
                }
                return m_strProjectName;
            }
            set
            {
                m_strProjectName = value;
            }
        }
        #endregion
        #region IDeviceAssignment Member
        public DORSAVEL.XCT.BLC.Project.IDevice Device
        {
            get
            {
                return m_pDevice;
            }
            set
            {
                m_pDevice = value;
            }
        }
        #endregion

    }
}
