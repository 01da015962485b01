using System;
using System.Collections.Generic;
using Interop.Asap1bAccess;
using System.Text;

namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// Process-wide holder of the driver access manager and every driver it has created.
    /// </summary>
    public class Asap1bAccessWrapper
    {
        private static Asap1bAccessWrapper s_pInstance = null;
        private bool m_bInitialized = false;

        private List<IDriverAccess> a1bDrivers;

        /// <summary>
        /// Lazily created on first access and not guarded against concurrent callers.
        /// </summary>
        public static Asap1bAccessWrapper Instance
        {
            get
            {
                if (s_pInstance == null)
                {
                    s_pInstance = new Asap1bAccessWrapper();
                    s_pInstance.Initialize();
                }
                return s_pInstance;
            }
        }

        private Asap1bAccessWrapper()
        {
            a1bDrivers = new List<IDriverAccess>();
        }
        ~Asap1bAccessWrapper()
        {
            Uninitialize();
        }

        private IDriverAccessManager driverAccessManager = null;

        public void Initialize()
        {
            if (m_bInitialized == true)
                return;

            try
            {
                // create instance of IDriverAccessManager
                driverAccessManager = new DriverAccessManagerClass();
                
                m_bInitialized = true;
            }
            catch (Exception e)
            {
                // Clears partial state before the exception reaches the caller; throw e resets the
                // stack trace.
                Uninitialize();
                // re-throw exception
                throw e;
            }
        }

        /// <summary>
        /// Releases all drivers but leaves them in the list.
        /// </summary>
        public void Uninitialize()
        {
            if (driverAccessManager != null)
            {
                foreach(IDriverAccess driver in a1bDrivers)
                {
                    driver.ReleaseDriver();
                }
                driverAccessManager = null;
                m_bInitialized = false;
            }
        }

        /// <summary>
        /// Creates and connects a new Asap1b driver
        /// </summary>
        /// <param name="driverName">The name of the driver to create</param>
        /// <param name="iniFileName">The ini file to use</param>
        /// <param name="blob">The transport blob to pass to the driver</param>
        /// <param name="online">determines whether the driver shall announce itself as online by sending a heartbeat</param>
        /// <returns>the driver access</returns>
        public IDriverAccess CreateNewA1bDriver(string driverName, string iniFileName, string blob, bool online)
        {
            // Returns null if the manager is not initialized; callers treat that as creation
            // failure.
            if (driverAccessManager == null)
                return null;

            IDriverAccess driverAccess = driverAccessManager.CreateDriverAccess(driverName, iniFileName);

            object data = Encoding.ASCII.GetBytes(blob);
            driverAccess.SetTPBlobBytes(data);

            // The transport blob must be set before connecting.
            driverAccess.ConnectToDriver(online);

            a1bDrivers.Add(driverAccess);

            return driverAccess;
        }

        /// <summary>
        /// Deletes the Asap1b driver
        /// </summary>
        public void DeleteA1bDriver(IDriverAccess a1bDriver)
        {
            // Removes from tracking before release so Uninitialize does not release it twice.
            if (a1bDriver != null)
            {
                a1bDrivers.Remove(a1bDriver);
                a1bDriver.ReleaseDriver();
            }
        }
    }
}
