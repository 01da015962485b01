using System;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    /// <summary>
    /// Command to trigger the download of an assigned Configuration to a specified device.
    /// </summary>
    public class DownloadConfigurationToCmd : IDownloadConfigurationCmd
    {
        /// <summary>
        /// Defines the device the Configuration should be downloaded to.
        /// </summary>
        protected IDevice m_pDevice;
        /// <summary>
        /// Defines the Configuration being downloaded to the assigned device.
        /// </summary>
        protected IConfiguration m_pConfiguration;

        /// <summary>
        /// Gets or sets the device the Configuration should be downloaded to.
        /// </summary>
        public IDevice Device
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

        /// <summary>
        /// Gets or sets the Configuration being downloaded to the assigned device.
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
        /// Whether the physical configuration is downloaded too.
        /// </summary>
        public bool DownloadPhysicalConfiguration { get; set; }

        /// <summary>
        /// Starts the download process.
        /// </summary>
        public void Run()
        {
            // Does nothing unless both the configuration and the device are set. Errors are not
            // logged here; they reach the caller.
            try
            {
                if (m_pConfiguration != null
                 && m_pDevice        != null)
                {
                    m_pConfiguration.Download(m_pDevice, DownloadPhysicalConfiguration);
                }
            }
            catch(Exception)
            {
                throw;
            }
        }
    }
}
