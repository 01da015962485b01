/*
 * Creates a new configuration in an assigned project for an assigned device and fills it by
 * uploading from that device. Run looks up the workspace model matching the device's model
 * identifier, appends a configuration for that model to the project, and uploads into it. An
 * unknown model only produces a warning. Nothing happens unless both the project and the device
 * are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    public class UploadAsNewConfigCmd : ICommand, DORSAVEL.XCT.BLC.Project.IDeviceAssignment, DORSAVEL.XCT.BLC.Project.IProjectAssignment
    {
        #region Members
        protected DORSAVEL.XCT.BLC.Project.IDevice m_pDevice;
        protected DORSAVEL.XCT.BLC.Project.IProject m_pProject;
        #endregion
        #region ICommand Member
        public void Run()
        {
            DORSAVEL.XCT.BLC.Project.IModel   pModel;            
            // Initialised to null so the catch can tell whether a configuration was already
            // appended.
            DORSAVEL.XCT.BLC.Project.IConfiguration pConfiguration=null;

            try
            {
                if (m_pProject != null && m_pDevice != null)
                {
                    pModel = WorkspaceProxy.Workspace.Models.Find(m_pDevice.ModelIdentifier);                
                    if (pModel != null)
                    {
                        // A null result from Append skips the upload without any log entry.
                        pConfiguration = m_pProject.Append(pModel, false, false);
                        if (pConfiguration != null)
                        {
                            pConfiguration.Upload(m_pDevice);
                        }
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
            catch (Exception pException)
            {
                // configuration is already appended, so we need to remove it
                if (pConfiguration != null)
                {
                    // A failure before Append leaves pConfiguration null, so nothing is removed
                    // and the exception is only logged, not rethrown.
                    m_pProject.Configurations.Remove(pConfiguration);
                }
                ServiceProxy.Logging.AddEntry(pException);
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
        #region IProjectAssignment Member
        public DORSAVEL.XCT.BLC.Project.IProject Project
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
        #endregion
    }
}
