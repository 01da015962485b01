using System;
using System.Collections.Generic;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    /// <summary>
    /// Command to add new models to a project.
    /// </summary>
    public class AddNewConfigurationCmd : ICommand, IProjectAssignment, IModelListAssignment
    {
        /// <summary>
        /// The project the configuration should be assigned to.
        /// </summary>
        protected IProject m_pProject;
        /// <summary>
        /// The array containing the models to be assigned to the configuration.
        /// </summary>
        protected ICollection<IModel> m_pModels;

        /// <summary>
        /// Gets or sets the project the configuration should be assigned to.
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
        /// Gets or sets the array containing the models to be assigned to the configuration.
        /// </summary>
        public ICollection<IModel> Models
        {
            get
            { 
                return m_pModels; 
            }
            set 
            { 
                m_pModels = value;
            }
        }

        /// <summary>
        /// Starts the appending of new models to the active project.
        /// </summary>
        public void Run()
        {
            // A null model collection or a null project is skipped without any message.
            try
            {       
                if (m_pModels != null && m_pProject      != null)
                {
                    // Errors are logged and swallowed, so the caller cannot tell whether the
                    // append succeeded.
                    m_pProject.Append(m_pModels, false, null);
                }
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
    }
}
