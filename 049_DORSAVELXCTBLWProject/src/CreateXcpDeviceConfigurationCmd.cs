using System;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    /// <summary>
    /// Command to export the device configuration raster settings as XCP configuration data in accordance with the ASAM XML-based standard.
    /// </summary>
    public class CreateXcpDeviceConfigurationCmd : ICommand, IConfigAssignment, IFilePathAssignment
    {
        /// <summary>
        /// The Configuration the device configurations should be exported from.
        /// </summary>
        protected IConfiguration m_pConfiguration;
        /// <summary>
        /// The folder path pointing to the storage location of the XCP configuration data.
        /// </summary>
        protected string m_strFolderPath;

        /// <summary>
        /// Gets or sets the Configuration the device configurations should be exported from.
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
        /// Gets or sets the folder path pointing to the storage location of the XCP configuration data.
        /// </summary>
        public string FilePath
        {
            get 
            { 
                return m_strFolderPath; 
            }
            set 
            { 
                m_strFolderPath = value; 
            }
        }

        /// <summary>
        /// Stars the export process.
        /// </summary>
        public void Run()
        {
            // A null configuration is reported as an error to the caller rather than ignored. The
            // folder path is passed on as it is, even when empty.
            try
            {
                // Check the Configuration
                if (m_pConfiguration != null)
                {
                    // Start export
                    m_pConfiguration.CreateXcpDeviceConfiguration(m_strFolderPath);
                }
                else
                {
                    // Thrown inside the try block but rethrown unchanged, so the caller receives
                    // this message.
                    throw new ApplicationException(ServiceProxy.ResourceService.LoadString("Text.Hardware.XcpDeviceConfigExportInvalid"));
                }
            }
            // ErrorHandling
            catch (Exception)
            {
                // Export failures reach the caller unchanged.
                throw;
            }
        }
    }
}
