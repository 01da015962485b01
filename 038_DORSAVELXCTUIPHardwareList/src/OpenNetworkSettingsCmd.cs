/*
 * Menu command that is always enabled and starts IPMServer\NetworkManager.exe, located under the
 * shared files folder returned by the function library, through Process.Start.
 */
using System.Diagnostics;
using System.IO;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.UIP.HardwareList
{

    public class OpenNetworkSettingsCmd : IMenuCommand
	{
		const string RelativeNetworkSettingsPath = @"IPMServer\NetworkManager.exe";

		public void OnUpdateUI(IMenuItemContext context)
		{
			context.Enabled = true;
		}

		public void Run()
		{
			var path = Path.Combine(FunctionLibrary.DorsavelGeneralDll.getDorsavelSharedFilePath(), RelativeNetworkSettingsPath);
			Process.Start(path);
		}
	}
} 
