using System;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    /// <summary>
    /// Command to close an project.
    /// </summary>
    public class CloseProjectCmd : ICommand, IProjectAssignment
    {
        protected IProject m_pProject;

        /// <summary>
        /// Gets or sets the project to be closed.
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
        /// Starts the close process.
        /// </summary>
        public void Run()
        {
            // Close runs before removal, so the workspace never holds a project that is partly
            // closed. Errors are logged and swallowed.
            try
            {
                // Is there a project?
                if (m_pProject != null)
                {
                    // Close project
                    m_pProject.Close();
                    // Remove from manager
                    if (m_pProject.Workspace != null)
                    {
                        if (m_pProject.Workspace.Projects != null)
                        {
                            m_pProject.Workspace.Projects.Remove(m_pProject);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
    }
}
