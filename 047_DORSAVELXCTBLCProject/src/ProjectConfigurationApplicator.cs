using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
	/// <summary>
	/// Applys project configurations to a project/
	/// </summary>
	public class ProjectConfigurationApplicator : IProjectConfigurationApplicator
	{
		private const string FORCE_FIXED_DISTAB_NODE_NAME = "ForceFixedDistab";

		#region Members
		private IProject _project;
		#endregion

		#region IProjectConfigurationApplicator implementation
		/// <summary>
		/// Applies the specified project configuration to a project.
		/// </summary>
		/// <param name="projectConfigurationXml">The configuration as xml.</param>
		/// <param name="project">The project.</param>
		public void ApplyProjectConfiguration(IProject project, string projectConfigurationXml)
		{
			// On any failure the half-configured project is closed and removed from its workspace
			// before the exception is rethrown, so no partially applied project stays open.
			try
			{
				_project = project;
				ApplyProjectConfigurationInternal(projectConfigurationXml);
			}
			catch (Exception)
			{
				if (_project != null)
				{
					_project.Close();
					if (_project.Workspace != null && (_project.Workspace.Projects != null))
						_project.Workspace.Projects.Remove(_project);
				}
				throw;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Applys project configurations to a project
		/// </summary>
		/// <param name="projectConfigurationXml">The project configuration XML.</param>
		private void ApplyProjectConfigurationInternal(string projectConfigurationXml)
		{
			// A null project or an empty XML string makes this a no-op, and no plausibility check
			// runs either.
			if (_project != null && !string.IsNullOrEmpty(projectConfigurationXml))
			{
				// Plausibility checks stay suppressed while handles and tables are set, so
				// intermediate states are not reported; one full check follows after the block.
				using (new PlausibilityCheckSuppressor())
				{
					var configuration = new XmlDocument();
					configuration.LoadXml(projectConfigurationXml);
					XmlNode rootNode = configuration.SelectSingleNode("FixedA2LProjectExtension");
					// Without a FixedA2LProjectExtension root the configuration is ignored and the
					// project is left untouched.
					if (rootNode == null)
						return;
					XmlNode calibrationhandele = rootNode.SelectSingleNode("CalibrationHandles");

					if (calibrationhandele != null)
					{
						LoadCalibrationhandels(calibrationhandele);
					}

					XmlNode distabConfiguration17 = rootNode.SelectSingleNode("FixedDistab17");
					if (distabConfiguration17 != null)
					{
						// We support only applying the fixed distab config for distab 17
						if (_project.ProjectData.DistabConfiguration.Version != 17)
							return;

						_project.ProjectData.DistabConfiguration.FixedUsage = true;
						XmlNode forceFixedDistabNode = distabConfiguration17.SelectSingleNode(FORCE_FIXED_DISTAB_NODE_NAME);
						// ForceFixedUsage is true only when the node exists and parses as "True"
						// or "False" (case-insensitive); any other text throws FormatException and
						// triggers the cleanup in the caller.
						_project.ProjectData.DistabConfiguration.ForceFixedUsage = forceFixedDistabNode != null && bool.Parse(forceFixedDistabNode.InnerText);

						LoadRasters(distabConfiguration17.SelectSingleNode("Rasters"));
					}
				}

				// Do plausibility check
				_project.PlausibilityCheck();
			}
		}

		/// <summary>
		/// Loads the configuration from the given xml definition.
		/// </summary>
		private void LoadCalibrationhandels(XmlNode calibrationhandels)
		{
			var projectHandles = _project.ProjectData.CalibrationHandles;

			// If the project is not yet an extended project, convert the existing configuration
			bool isExtendedProject =
				new[] { LertVersions.NotSupported, LertVersions.LertFixedSize, LertVersions.LertEmulationIr }.Any(
					v => projectHandles.ActiveLertVersions.Contains(v));

			bool wasConvertedToFixedCalibration = false;
			if (!isExtendedProject)
			{
				ConvertToFixedCalibrationConfiguration(projectHandles);
				wasConvertedToFixedCalibration = true;
			}

			// If AutomaticConfiguration is set assign automatically and return
			var automaticNode = calibrationhandels.SelectSingleNode("AutomaticConfiguration");
			if (automaticNode != null)
			{
				// AutomaticConfiguration takes precedence: if present, any CalibrationHandle
				// entries in the same section are ignored.
				CreateAutomaticCalibrationConfiguration(projectHandles, XmlConvert.ToBoolean(automaticNode.InnerText));
				return;
			}

			// Otherwise follow manual configuration
			CreateDefinedCalibrationConfiguration(projectHandles, calibrationhandels, wasConvertedToFixedCalibration);
		}

		public void ConvertToFixedCalibrationConfiguration(ICalibrationHandles projectHandles)
		{
			// LertV3 is checked before LertV4, so a project with both active is converted only
			// from its V3 emulation ranges.
			if (projectHandles.ActiveLertVersions.Contains(LertVersions.LertV3))
				projectHandles.ConvertLertV3EmuRangesToFixedSize();
			else if (projectHandles.ActiveLertVersions.Contains(LertVersions.LertV4))
				projectHandles.ConvertFlashRangeSpecificToFixedSize();
		}

		public void CreateAutomaticCalibrationConfiguration(ICalibrationHandles projectHandles, bool automaticConfiguration)
		{
			if (!automaticConfiguration)
				return;// no automatic configuration requested

			// 1) no datasegment -> cannot do auto configuration
			if (!projectHandles.ProjectData.ProjectMemorySegments.HasTypedMemorySegment(MemorySegmentType.DataSegment))
			{
				ServiceProxy.Logging.AddResourceEntry("Text.CalibrationHandleEditor.NoDataRegion", LoggingLevel.Warning);
				return;
			}

			projectHandles.AutoAssignHandles(true);
		}

		private static void CreateDefinedCalibrationConfiguration(ICalibrationHandles projectHandles, XmlNode calibrationhandels, bool wasConvertedToFixedCalibration)
		{
			foreach (XmlNode node in calibrationhandels.SelectNodes("CalibrationHandle"))
			{

				ulong origAdr;
				// The parse result is ignored, so a missing or unparsable value leaves 0, which
				// then becomes the lookup address, emulated address or size.
				Converters.TryGetULongValue(node.SelectSingleNode("OriginalAddress")?.InnerText, out origAdr);

				ulong emuAdr;
				Converters.TryGetULongValue(node.SelectSingleNode("EmulationAddress")?.InnerText, out emuAdr);

				uint size;
				Converters.TryGetUIntValue(node.SelectSingleNode("Size")?.InnerText, out size);

				// There may be adresses not known in the current according to 
				// device configuration but that should be no problem as well. 
				var varHandle = projectHandles.GetCalibrationHandle(origAdr);

				// Unknown addresses are only acceptable right after conversion to fixed
				// calibration; in an already extended project they abort the whole apply.
				if (varHandle == null)
				{
					if (wasConvertedToFixedCalibration)
					{
						varHandle = projectHandles.CreateNewCalibrationHandle();
						varHandle.OriginalAddress = origAdr;
					}
					else
					{
						// The address is shown in hex in the message, e.g. 4096 appears as "1000".
						string errorMsg = string.Format(ServiceProxy.ResourceService.LoadString("Text.ProjectConfigApplicator.HandleNotFound"), origAdr.ToString("X"));
						ServiceProxy.Logging.AddEntry(errorMsg, LoggingLevel.Error);
						throw new ApplicationException(errorMsg);
					}
				}

				varHandle.EmulatedAddress = emuAdr;
				varHandle.Size = size;
				varHandle.Usage = CalibrationHandleUsage.Manual;
			}
		}

		/// <summary>
		/// Loads fixed ECU Transport related properties to configurations based upon xml definition.
		/// </summary>
		/// <param name="rasters"></param>
		private void LoadRasters(XmlNode rasters)
		{
			if (rasters == null)
				return;
			// Get required project elements
			var configurations = _project.Configurations;

			// If calibration handle configuration mode is explicit, then do not auto configure
			XmlNode rasterConfigNode = rasters.SelectSingleNode("AutomaticConfiguration");
			var rasternodes = rasters.SelectNodes("Raster");
			// AutomaticConfiguration wins over explicit Raster entries, the same rule as for
			// calibration handles.
			if (rasterConfigNode != null)
			{
				CreateAutomaticDistabConfiguration(configurations, XmlConvert.ToBoolean(rasterConfigNode.InnerText));
			}
			else if(rasternodes != null)
			{
				// Get required project elements
				var projectRasters = _project.ProjectData.ProjectRasters;

				foreach (XmlNode rasterNode in rasternodes)
				{
					// If there is no raster with the given name then continue
					string rasterName = rasterNode.SelectSingleNode("Name").InnerText;
					var projectRaster = projectRasters.GetProjectRaster(rasterName);
					if (projectRaster == null)
						continue;
					
					var devConfignodes = rasterNode.SelectNodes("DeviceConfiguration");
					foreach (IConfiguration configuration in configurations)
					{
						// If is dsitab17Project, distab resides in on-chip flashblank and no need to set calibration handle configuration
						if (configuration.IsDistab17MemoryDistributedInDevice) 
							continue;
						ulong deviceID = configuration.ConfigData.DeviceId;
						XmlNode deviceConfigToUse = GetBestmatchingDeviceConfiguration(devConfignodes, deviceID);
						if (deviceConfigToUse == null)
							continue;

						// Parse relevant elements
						uint adrCount = 0, outTableSize = 0;
						// Missing or unparsable counts leave 0, so the distab length is set to 0
						// rather than kept.
						Converters.TryGetUIntValue(deviceConfigToUse.SelectSingleNode("NumberOfVariables")?.InnerText, out adrCount);
						Converters.TryGetUIntValue(deviceConfigToUse.SelectSingleNode("OutputTableSize")?.InnerText, out outTableSize);

						// Set calibration handle configuration
						foreach (IConfigRaster configRaster in configuration.ConfigData.ConfigRasters.ConfigRaster)
						{
							if (configRaster.ProjectRaster != projectRaster)
								continue;

							var distab = configRaster.AcquisitionControlData as IDISTAB;
							distab.Length = adrCount;
							distab.OutputLength = outTableSize;
						}
					}
				}

				// Adapt the distab locations to device
				foreach (IConfiguration configuration in configurations)
				{
					// Runs for every configuration after all sizes are set, so distab locations
					// are fitted to the new lengths in one pass.
					configuration.ConfigData.CheckDistabLocations();
				}
			}
		}

		public void CreateAutomaticDistabConfiguration(IConfigList configurations, bool automaticConfiguration)
		{
			if (!automaticConfiguration)
				return;// no automatic configuration requested
			foreach (IConfiguration configuration in configurations)
			{
				// If is dsitab17Project, distab resides in on-chip flashblank and no need to set calibration handle configuration
				if (configuration.IsDistab17MemoryDistributedInDevice)
					continue;
				configuration.ConfigData.ConfigRasters.CreateAutomaticFixedDistabRasterConfiguration();
			}
		}

		/// <summary>
		/// Gets the best matching device configuration.
		/// </summary>
		/// <param name="deviceConfigurations">All raster definitions for the given device</param>
		/// <param name="deviceRef">The device ID to find a matching configuration for</param>
		/// <returns></returns>
		/// <remarks>The result may be 'null', if there is no matching configuration for the given device</remarks>
		private XmlNode GetBestmatchingDeviceConfiguration(XmlNodeList deviceConfigurations, ulong deviceRef)
		{
			XmlNode bestMatch = null;
			foreach (XmlNode deviceConfiguration in deviceConfigurations)
			{
				// A missing DeviceReference or one that does not parse as an Int32 throws.
				int configDeviceRef = XmlConvert.ToInt32(deviceConfiguration.SelectSingleNode("DeviceReference").InnerText);
				if (configDeviceRef < 0)
				{
					if (configDeviceRef == -1) //external device configuration
						bestMatch = deviceConfiguration;
				}
				else if (configDeviceRef == (long)deviceRef) 
				{
					return deviceConfiguration;
				}
			}
			return bestMatch;
		}

		#endregion

	}
}
