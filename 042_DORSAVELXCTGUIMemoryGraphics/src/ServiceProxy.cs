using System;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Services.ResourceService;

namespace DORSAVEL.XCT.GUI.MemoryGraphics
{
	/// <summary>
	/// Lazily fetches the services this component uses. A failed lookup goes to the default
	/// application log and yields null; the next access tries again.
	/// </summary>
	internal class ServiceProxy : SAFWrapperProvider
	{
		private static IResourceService m_sResourceService;

		internal static IResourceService ResourceService
		{
			get
			{
				if (m_sResourceService == null)
				{
					try
					{
						m_sResourceService = New<IResourceService>("Framework.Services.ResourceService");
					}
					catch (Exception ex)
					{
						DefaultApplicationLog.AddEntry(ex.ToString(), MessageType.Error);
					}
				}

				return m_sResourceService;
			}
		}
	}
}
