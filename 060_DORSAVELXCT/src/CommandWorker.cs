/*
 * Implements the automation interface that scripts call: each operation checks its arguments, then
 * creates framework commands by extension name through SAF.New, fills in the configuration, device
 * or file path, and runs them. Relative file paths are resolved against the script's directory
 * through the runtime script environment passed to the constructor. Downloading and hardware
 * search run on a background thread via LongRunningAction, so progress dots are printed while they
 * wait. After a download, the device is checked by comparing the configuration with the data
 * uploaded from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.HAC.Project;
using FunctionLibrary;
using DORSAVEL.XCT.APIObjects;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT
{
	/// <summary>
	/// Worker component that encapsulates all functionality.
	/// </summary>
	public class CommandWorker : XCTAutomationAPI
	{
		/// <summary>
		/// Resolves script-relative paths in LoadProject and LoadA2LFileAndProjectConfigFile, and
		/// is handed on to each APIProject created here.
		/// </summary>
		private IRuntimeScriptEnvironment _runtimeScriptEnvironment;

		public CommandWorker(IRuntimeScriptEnvironment runtimeScriptEnvironment)
		{
			_runtimeScriptEnvironment = runtimeScriptEnvironment;
		}


		bool XCTAutomationAPI.CompareConfigurations(APIConfiguration configuration, APIDevice device)
		{
			if (configuration == null)
			{
				throw new XCTAutomationAPIException("Invalid configuration object");
			}

			if (device == null)
			{
				throw new XCTAutomationAPIException("Invalid device object");
			}

			return CompareConfigurationWithDevice(configuration.Configuration, device.Device);
		}

		void XCTAutomationAPI.ControlEcuReset(APIDevice device, Boolean reset)
		{
			if (device == null)
			{
				throw new XCTAutomationAPIException("Invalid device object");
			}
			device.ControlEcuReset(reset);
		}
		void XCTAutomationAPI.DownloadToDevice(APIConfiguration configuration, APIDevice device)
		{
			if (configuration == null)
			{
				throw new XCTAutomationAPIException("Invalid configuration object");
			}

			if (device == null)
			{
				throw new XCTAutomationAPIException("Invalid device object");
			}

			var xDevice = device.Device;
			var xConfiguration = configuration.Configuration;

			// Throw an error when the configuration describes a different device type
			var exchangeabilityCheck = xDevice.CheckExchangeability(xConfiguration);
			// Only eIncompatible stops here; every other exchangeability state lets the download
			// proceed.
			if (exchangeabilityCheck == ExchangeabilityState.eIncompatible)
			{
				throw new XCTAutomationAPIException(string.Format("The configuration describes a different device type ({0})!", xConfiguration.ModelData.XETK.Name));
			}

			// No timeout is passed, so this waits for as long as the command runs, printing a dot
			// every 500 ms.
			LongRunningAction.Run(() =>
			{
				var cmd = SAF.New<ICommand>("XCT.BLW.DownloadConfigurationToCmd");

				ConsoleLogging.Write("Downloading configuration {0} to {1} ", ConsoleLoggingType.Info, configuration.Name, device.Name);

				// The assignment interfaces are optional on the created command; a property it
				// does not expose is simply not set.
				if (cmd is IConfigAssignment)
				{
					(cmd as IConfigAssignment).Configuration = xConfiguration;
				}

				if (cmd is IDeviceAssignment)
				{
					(cmd as IDeviceAssignment).Device = xDevice;
				}

				cmd.Run();
			});

			// Verification uploads the device content again. Its outcome is only reported on the
			// console, and the method returns normally either way.
			var result = CompareConfigurationWithDevice(xConfiguration, xDevice);

			if (result)
			{
				ConsoleLogging.WriteLine("Downloading the configuration to the device succeeded", ConsoleLoggingType.Info);
			}
			else
			{
				ConsoleLogging.WriteLine("Downloading the configuration to the device failed! Please use the XCT to retrieve further information", ConsoleLoggingType.Error);
			}
		}

		void XCTAutomationAPI.SetAlias(APIDevice device, string alias)
		{
			if (device == null)
			{
				throw new XCTAutomationAPIException("Invalid device object");
			}
			device.SetAlias(alias);
		}

		APIProject XCTAutomationAPI.LoadProject(String filepath)
		{
			if (String.IsNullOrWhiteSpace(filepath))
			{
				throw new XCTAutomationAPIException("Invalid filepath");
			}

			// A relative path is taken relative to the script's directory, not the current working
			// directory; a rooted path passes through unchanged.
			filepath = _runtimeScriptEnvironment.GetAbsoluteFilePath(filepath);

			if (!File.Exists(filepath))
			{
				throw new XCTAutomationAPIException(String.Format("No such accessible file {0}", filepath));
			}

			var cmd = SAF.New<ICommand>("XCT.BLW.OpenProjectCmd");

			// Both interfaces are needed, one to pass the path in and one to read the opened
			// project back; otherwise InvalidCastException is thrown.
			if (cmd is IFilePathAssignment && cmd is IOpenProjectCmd)
			{
				(cmd as IFilePathAssignment).FilePath = filepath;
				cmd.Run();

				return new APIProject((cmd as IOpenProjectCmd).Project, _runtimeScriptEnvironment);
			}
			else
			{
				throw new InvalidCastException();
			}
		}

		APIProject XCTAutomationAPI.LoadA2LFileAndProjectConfigFile(String a2lFilePath, String projectConfigFilePath, IList<Int32> deviceIds)
		{

			if (String.IsNullOrWhiteSpace(a2lFilePath))
			{
				throw new XCTAutomationAPIException("Invalid A2L filepath");
			}
			if (String.IsNullOrWhiteSpace(projectConfigFilePath))
			{
				throw new XCTAutomationAPIException("Invalid Project Configuration filepath");
			}

			a2lFilePath = _runtimeScriptEnvironment.GetAbsoluteFilePath(a2lFilePath);

			if (!File.Exists(a2lFilePath))
			{
				throw new XCTAutomationAPIException(String.Format("No such accessible file {0}", a2lFilePath));
			}

			projectConfigFilePath = _runtimeScriptEnvironment.GetAbsoluteFilePath(projectConfigFilePath);

			if (!File.Exists(projectConfigFilePath))
			{
				throw new XCTAutomationAPIException(String.Format("No such accessible file {0}", projectConfigFilePath));
			}

			// Device IDs to select when the project is opened, cast to ulong after the sign check.
			var deviceTreeNodeI035 = new List<ulong>();


			// A null or empty deviceIds leaves the list empty. Duplicates are dropped while
			// first-seen order is kept, so [3, 1, 3] becomes [3, 1]. Any negative ID rejects the
			// whole call before a command runs.
			if (deviceIds != null && deviceIds.Any())
			{
				foreach (var deviceId in deviceIds)
				{
					if (deviceId < 0)
					{
						throw new XCTAutomationAPIException("Invalid negative device ID");
					}
					if (!deviceTreeNodeI035.Contains((ulong)deviceId))
					{
						deviceTreeNodeI035.Add((ulong)deviceId);
					}
				}

			}

			var cmdImportA2l = SAF.New<IImportA2LFileCmd>("XCT.BLW.ImportA2lFileCmd");

			if (cmdImportA2l is IFilePathAssignment)
			{
				cmdImportA2l.FilePath = a2lFilePath;
			}

			// The import produces a project file; its path, read from ProjectFilePath, is what the
			// open command loads next.
			cmdImportA2l.Run();


			var cmdOpenProject = SAF.New<IOpenProjectCmd>("XCT.BLW.OpenProjectCmd");

			if (cmdOpenProject is IFilePathAssignment)
			{
				cmdOpenProject.FilePath = cmdImportA2l.ProjectFilePath;
			}

			cmdOpenProject.SelectedRefIds = deviceTreeNodeI035;

			cmdOpenProject.Run();


			// The project configuration file is applied to the project the open command produced.
			// The returned APIProject wraps the project held by this command after it ran.
			var cmdApplyProjectConfigFile = SAF.New<IApplyProjectConfigFileCmd>("XCT.BLW.ApplyProjectConfigFileCmd");
			if (cmdApplyProjectConfigFile != null)
			{
				cmdApplyProjectConfigFile.ProjectConfigFilePath = projectConfigFilePath;
				cmdApplyProjectConfigFile.Project = cmdOpenProject.Project;
			}
			cmdApplyProjectConfigFile.Run();

			return new APIProject(cmdApplyProjectConfigFile.Project, _runtimeScriptEnvironment);
		}


		List<APIDevice> XCTAutomationAPI.SearchForHardware()
		{
			var hardwareFoundDevices = new List<APIDevice>();
			ConsoleLogging.Write("Searching for Hardware ", ConsoleLoggingType.Info);
			// The search polls the workspace every 500 ms until at least one device appears; with
			// 10000 ms that allows about 20 polls before LongRunningAction aborts the thread.
			int timeoutMilliSeconds = 10000;
			LongRunningActionResult result = LongRunningAction.Run(() =>
			{
				var cmd = SAF.New<ICommand>("XCT.BLW.RefreshHardwareCmd");
				cmd.Run();
				while (WorkspaceProxy.Workspace.Devices.Count == 0)
				{
					WorkspaceProxy.Workspace.Update();
					Thread.Sleep(500);
				}
			}, timeoutMilliSeconds);

			// Terminated means the action ended by itself because devices were found; on timeout
			// an empty list is returned.
			if (result == LongRunningActionResult.Terminated)
			{
				foreach (var hardwareDevice in WorkspaceProxy.Workspace.Devices)
				{
					hardwareFoundDevices.Add(new APIDevice(hardwareDevice));
				}
			}
			return hardwareFoundDevices;
		}


		/// <summary>
		/// Builds the download image the configuration would produce for the device's hardware,
		/// uploads the image currently on the hardware, and compares the two. Any exception from
		/// these steps is treated as a mismatch, so a communication failure and differing content
		/// both yield false.
		/// </summary>
		private bool CompareConfigurationWithDevice(IConfiguration configuration, IDevice device)
		{
			try
			{
				var fileA = configuration.CreateDownloadData(device.HardwareDevice);
				var fileB =device.HardwareDevice.Upload();
				OhiDataTransformer.Compare(fileA, fileB, false);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}


		string XCTAutomationAPI.Version
		{
			get
			{
				return DorsavelGeneralDll.GetDriversAndToolsVersion();
			}
		}
	}
}
