/*
 * Finds the network adapters whose address shares its first three dotted groups with the device's
 * IP address, and writes each adapter's settings to the log. A busy form is shown non-modally
 * while the adapter list is collected. ErrorDialogHandler wraps the collection and receives the
 * title and failure resource keys. The device comes from SetContext or the workspace's active
 * device.
 */
using System;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using System.Collections.Generic;
using System.Linq;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using System.Text.RegularExpressions;
using FunctionLibrary.NetAdapterSettings;
using System.Net;
using FunctionLibrary.SAFWrapping;

namespace DORSAVEL.XCT.UIP.HardwareList
{
	internal class DisplayNetworkAdapterSettingsCmd : IContextMenuCommand
	{
		public void OnUpdateUI(IMenuItemContext? context)
		{
			var device = _device;
			if (device == null)
			{
				device = WorkspaceProxy.Workspace.ActiveDevice;
			}

			context!.Enabled = device != null;
		}

		public void Run()
		{
			var device = _device;
			if (device == null)
			{
				device = WorkspaceProxy.Workspace.ActiveDevice;
			}

			if (device == null)
			{
				return;
			}

			var busyForm = SAFWrapperProvider.New<IBusyMessageForm>("XCT.GUI.BusyMessageForm");

			busyForm.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.NetworkSettings.Title");
			busyForm.Caption = busyForm.Title;
			busyForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Message");
			busyForm.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.NetworkSettings.Message");

			busyForm.ShowNonModal();

			ErrorDialogHandler.Execute(() =>
			{
				var adapterList = InformationCollector.CreateNetworkAdapterList();
				var matchingAdapters = FindMatchingAdapters(device, adapterList);
				// Hidden inside the action before logging; the second call after Execute also
				// hides it when the action fails before reaching this point.
				busyForm.HideWindow();

				LogNetworkAdapters(matchingAdapters);
			}, "Text.Dialog.NetworkSettings.Title", "Text.Dialog.NetworkSettings.CollectionFailed");

			busyForm.HideWindow();
		}

		private void LogNetworkAdapters(NetAdapter[] adapters)
		{
			foreach (NetAdapter adapter in adapters)
			{
				ServiceProxy.Logging.AddEntry(
					"Settings of network adapter " + adapter.IPAddress + " (" + adapter.Alias + ")", LoggingLevel.Information);

				foreach (KeyValuePair<string, string> kvp in adapter.Properties)
				{
					ServiceProxy.Logging.AddEntry(kvp.Key + ": " + kvp.Value, LoggingLevel.Information);
				}
			}
		}

		private NetAdapter[] FindMatchingAdapters(IDevice device,
			NetAdapterList adapterList)
		{
			// The numeric address is turned into dotted text so that it can be matched against the
			// adapters' address strings.
			string deviceIP = new IPAddress(device.IPSettings.Address).ToString();

			string deviceSubNet = GetSubNet(deviceIP);

			NetAdapterList matchingAdapters = new NetAdapterList();

			foreach (NetAdapter adapter in adapterList)
			{
				// Each adapter's address is reduced the same way, and only exact string equality
				// of the reduced forms counts as a match.
				string adapterSubNet = GetSubNet(adapter.IPAddress);

				if (deviceSubNet.Equals(adapterSubNet))
				{
					matchingAdapters.Add(adapter);
				}
			}

			return matchingAdapters.ToArray();
		}

		private string GetSubNet(string ipAddress)
		{
			var match = Regex.Match(ipAddress, @"[0-9]+\.[0-9]+\.[0-9]+");
			return match.Value;
		}

		public void SetContext(object context)
		{
			// Any non-device context sets this to null, so the workspace's active device is used.
			_device = context as IDevice;
		}

		private IDevice? _device;
	}
}
