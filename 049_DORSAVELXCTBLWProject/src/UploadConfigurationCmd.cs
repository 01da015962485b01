/*
 * Uploads data from an assigned device into an assigned existing configuration. Both must be set
 * through Device and Configuration before Run, otherwise nothing happens. An upload failure is
 * logged and swallowed, so the caller is not told of it.
 */
using System;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    public class UploadConfigurationCmd : ICommand, DORSAVEL.XCT.BLC.Project.IDeviceAssignment, DORSAVEL.XCT.BLC.Project.IConfigAssignment
    {
        #region Members
        protected DORSAVEL.XCT.BLC.Project.IDevice m_pDevice;
        protected DORSAVEL.XCT.BLC.Project.IConfiguration m_pConfiguration;
        #endregion
        #region ICommand Member
        public void Run()
        {
            try
            {
                if(m_pConfiguration != null &&
                    m_pDevice != null)
                {
                    // Unlike UploadAsNewConfigCmd, no model lookup or rollback is done here; the
                    // configuration is used as given.
                    m_pConfiguration.Upload(m_pDevice);
                }
            }
            catch (Exception pException)
            {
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
        #region IConfigAssignment Member
        public DORSAVEL.XCT.BLC.Project.IConfiguration Configuration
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
        #endregion
    }
}
