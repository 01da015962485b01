using System;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using Solrolin.Framework.Core.Commands;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLW.Project
{
    /// <summary>
    /// Command which adds an existing project file to an active project.
    /// </summary>
    public class AddExistingProjectCmd : ICommand, IFilePathAssignment, IProjectAssignment
    {
        protected string m_strFilePath;
        protected IProject m_pProject;
        
        /// <summary>
        /// Gets or sets the file path to the existing project file.
        /// </summary>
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

        /// <summary>
        /// Gets or sets the active project.
        /// </summary>
        public IProject Project
        {
            get 
            { 
                return m_pProject; 
            }
            set 
            { 
                m_pProject = value; 
            }
        }

        /// <summary>
        /// Starts the appending of an existing project file to an active project.
        /// </summary>
        public void Run()
        {
            // Does nothing when the project is null or the path is empty or null. Every exception
            // is passed on to the caller unchanged, including the incompatibility message.
            try
            {
                // Check the input parameters
                if (m_pProject != null)
                {
                    // The merge is allowed only when both projects have at least one configuration
                    // and their first configurations share a model GroupId. An empty project on
                    // either side is rejected with the incompatibility message.
                    if (!string.IsNullOrEmpty(m_strFilePath))
                    {
                        ServiceProxy.Logging.AddEntry(string.Format("Begin to add the configurations of the project saved at \"{0}\" to the active project \"{1}\".", m_strFilePath, m_pProject.Name), LoggingLevel.Debug);
                        // Create new project
                       IProject pMergeProject       = WorkspaceProxy.Workspace.Projects.Create(System.IO.Path.GetFileNameWithoutExtension(m_strFilePath));
                        // The file is loaded into a temporary project created in the workspace, so
                        // its configurations can be checked before any of them touch the active
                        // project.
                        pMergeProject.Open(m_strFilePath, false, false, null);
                        // Check contents                        
                        if ((pMergeProject.Configurations.Count > 0)
                         && (m_pProject.Configurations.Count > 0)
                         && (m_pProject.Configurations[0].ModelData.GroupId == pMergeProject.Configurations[0].ModelData.GroupId))
                        {
                            // Append configurations to main project
                            m_pProject.Append(pMergeProject);
                            // Log append of configrationlist to project
                            ServiceProxy.Logging.AddResourceEntry("Text.Project.AppendedConfigurationsFromProject",
                                                                    LoggingLevel.Info,
                                                                    m_strFilePath,
                                                                    m_pProject.Name);
                        }
                        // Merge project contains configurations does not match don't add contents to project
                        else
                        {
                            // Close opened project
                            pMergeProject.Close();
                            // Log append error
                            throw new DisplayableException(ServiceProxy.ResourceService.LoadString("Text.AppendProject.IncompatibleConfigurations"));
                        }  
                        // Close opened project
                        pMergeProject.Close();
                    }
                }
            }
            // ErrorHandling
            catch (Exception) 
            {
                // An incompatible file closes the temporary project before it throws; a file that
                // fails to open is closed by Open itself.
                throw;
            }
        }
    }
}
