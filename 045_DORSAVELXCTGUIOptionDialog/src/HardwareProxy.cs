using System;
using DORSAVEL.XCT.HAC.Project;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.GUI.OptionDialog
{
    /// <summary>
    /// The proxy class to the SAF service which willz provides the HW object.
    /// </summary>
    class HardwareProxy
    {
        private static IHardware m_sHardware = null;

        internal static IHardware Hardware
        {
            get
            {
                // Do not instantiate the service at the application startup. 
                // Because the service may not be ready at that time.
                // Call the service by lazy loading
                if (m_sHardware == null)
                {
                    try
                    {
                        // If creation fails, the field stays null. Callers then get null, and the
                        // next access tries again.
                        m_sHardware = SAFWrapperProvider.New<IHardware>("XCT.HAC.Hardware");
                    }
                    catch (Exception ex)
                    {
                        ServiceProxy.Logging.AddEntry(ex);
                    }
                }
                return m_sHardware;
            }
        }
    }
}
