using System;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    /// <summary>
    /// Command to remove a Configuration from a project.
    /// </summary>
    public class DeleteConfigurationCmd : ICommand, IConfigAssignment
    {
        /// <summary>
        /// The Configuration to be deleted.
        /// </summary>
        protected IConfiguration m_pConfiguration;

        /// <summary>
        /// Gets or sets the Configuration to be deleted.
        /// </summary>
        public IConfiguration Configuration
        {
            get 
            { 
                return m_pConfiguration; 
            }
            set 
            { 
                m_pConfiguration = value; 
            }
        }

        /// <summary>
        /// Starts the deletion process.
        /// </summary>
        public void Run()
        {
            // Order matters here: the configuration is removed from the list, then disposed, then
            // logged, then the project is purged. The name is still read after Dispose for the log
            // entry.
            try
            {
                // Check Configuration and active project
                if(   m_pConfiguration                      != null
                   && m_pConfiguration.Project              != null
                   && m_pConfiguration.Project.Configurations != null)
                {
                    // Get the project
                    IProject pProject                       = m_pConfiguration.Project;
                    // Log out to start remove
                    ServiceProxy.Logging.AddEntry(string.Format("Begin to delete the configuration \"{0}\" from project \"{1}\"", m_pConfiguration.Name, pProject.Name), LoggingLevel.Debug);
                    // Remove it from list
                    pProject.Configurations.Remove(m_pConfiguration);
                    // Destroy it
                    if (m_pConfiguration != null)
                    {
                        // Already known to be non-null from the guard above.
                        m_pConfiguration.Dispose();
                    }
                    // Log out removed
                    ServiceProxy.Logging.AddResourceEntry("Text.Project.DeletedConfiguration",
                                                            LoggingLevel.Info,
                                                            m_pConfiguration.Name,
                                                            pProject.Name);
                    // Purge the project
                    pProject.Purge();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failure partway through can leave the
                // configuration removed but not purged.
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
    }
}
