/*
 * Lazily creates the hardware service on first access and caches it in a static field. A failed
 * creation is logged and returns null, and the next access tries again.
 */
using System;

using DORSAVEL.XCT.HAC.Project;
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.UIP.HardwareList
{
	/// <summary>
	/// This is the proxy class for the hardware service.
	/// </summary>
    internal class HardwareProxy
	{
		private static IHardware m_sHardware;

        internal static IHardware Hardware
		{
			get
			{
				if (m_sHardware == null)
				{
					try
					{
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
