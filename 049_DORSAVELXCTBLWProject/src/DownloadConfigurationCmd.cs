using System;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    /// <summary>
    /// Command to download a Configuration to the device on which it is configured.
    /// </summary>
    public class DownloadConfigurationCmd : ICommand, IConfigAssignment
    {
        /// <summary>
        /// Stores the configuration that shall be downloaded.
        /// </summary>
        protected IConfiguration m_pConfiguration;

        /// <summary>
        /// Gets or sets the configuration that shall be downloaded.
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
        /// Start the download process.
        /// </summary>
        public void Run()
        {
            // Downloads to the device the configuration is set up for. A null configuration does
            // nothing, and errors are only logged.
            try
            {
                // Is there a configuration
                if (m_pConfiguration != null)
                {
                    // Download configuration
                    m_pConfiguration.Download(m_pConfiguration.Device, false);
                }
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
        }
    }
}
