/*
 * Reads a project extension XML file and applies its calibration handle and fixed DISTAB 17 raster
 * settings to the assigned project. Run loads the document inside a plausibility check suppressor
 * scope. It hands the CalibrationHandles element to LoadCalibrationhandels and the Rasters element
 * under FixedDistab17 to LoadRasters. LoadRasters picks one DeviceConfiguration per project
 * configuration through GetBestmatchingDeviceConfiguration. The element names match those
 * GenerateProjectConfigFileCmd writes, so a file exported there can be read back here. Once the
 * scope ends, one full PlausibilityCheck runs over the project.
 */
using System;
using System.Xml;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    /// <summary>
    /// Command to import the project configuration from a project configuration
    /// XML file.
    /// </summary>
    public class ApplyProjectConfigFileCmd : IApplyProjectConfigFileCmd
    {
        private string _projectConfigFilePath;
        private IProject _project;

        /// <summary>
        /// Gets or sets the project.
        /// </summary>
        public IProject Project
        {
            get { return _project; }
            set { _project = value; }
        }


        /// <summary>
        /// Gets or sets the path of the XML configuration file.
        /// </summary>
        public string ProjectConfigFilePath
        {
            get { return _projectConfigFilePath; }
            set { _projectConfigFilePath = value; }
        }

        /// <summary>
        /// Imports the project configuration from the XML file.
        /// </summary>
        public void Run()
        {
            // Any exception from loading, parsing or applying is rethrown to the caller, and
            // nothing here undoes changes already made before the failure.
            try
            {
                // Check the input parameters
                if (_project != null)
                {
                    // A null project or an empty path makes Run return without touching the
                    // project.
                    if (!string.IsNullOrEmpty(_projectConfigFilePath))
                    {
                        // The using block ends the suppressor scope on every way out, including
                        // the early return below and any exception.
                        using (new FunctionLibrary.PlausibilityCheckSuppressor())
                        {
                            // Load XML configuration file
                            XmlDocument doc = new XmlDocument();
                            // Load throws for a missing file or malformed XML, and that exception
                            // reaches the catch below.
                            doc.Load(_projectConfigFilePath);

                            // Handle A2L based project configuration
                            XmlNode rootNode = doc.SelectSingleNode("FixedA2LProjectExtension");
                            // Without the expected root element the file is ignored, and this
                            // return also skips the final PlausibilityCheck call.
                            if (rootNode == null)
                            {
                                return;
                            }

                            // Calibration handels
                            XmlNode calibrationhandels = rootNode.SelectSingleNode("CalibrationHandles");
                            // If CalibrationHandles is absent, the project's handles and LERT
                            // versions stay untouched. The exporter leaves this element out in
                            // manual mode when the project has no handles.
                            if (calibrationhandels != null)
                            {
                                LoadCalibrationhandels(calibrationhandels);
                            }

                            // DISTAB FIXED MODE
                            XmlNode fixedDistab17 = rootNode.SelectSingleNode("FixedDistab17");
                            if (fixedDistab17 != null)
                            {
                                // DISTAB 17 Fixed usage in prject workspace must be enabled
                                if (_project.ProjectData.DistabConfiguration.Version == 17)
                                {
                                    // Fixed usage is switched on only when the project already
                                    // uses DISTAB version 17. For any other version the
                                    // FixedDistab17 element is ignored entirely.
                                    _project.ProjectData.DistabConfiguration.FixedUsage = true;
                                    LoadRasters(fixedDistab17.SelectSingleNode("Rasters"));
                                }
                            }
                        }

                        //do full plausi run if we neglected some plausi errors
                        _project.PlausibilityCheck();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        /// <summary>
        /// The mode is chosen by whether AutomaticConfiguration is present. If it is present with
        /// false, nothing more is done and any CalibrationHandle entries are not read. The handle
        /// list is read only when that element is absent.
        /// </summary>
        private void LoadCalibrationhandels(XmlNode calibrationhandels)
        {
            ICalibrationHandles calHandles = _project.ProjectData.CalibrationHandles;

            // workaround: force converting LERT v3 ranges to "size only" address ranges 
            if (calHandles.ActiveLertVersions.Contains(DORSAVEL.XCT.BLC.Model.LertVersions.Version_3_xx))
            {
                // This runs before version 4 is activated below, so ranges kept for an active
                // version 3 are converted first.
                calHandles.ConvertLertV3EmuRangesToFixedSize();
            }

            // The A2L project location must use that LERT version that knows "size only" address ranges 
            calHandles.ActivateLertVersion(DORSAVEL.XCT.BLC.Model.LertVersions.Version_4_xx);
            
            XmlNode automatic = calibrationhandels.SelectSingleNode("AutomaticConfiguration");
            if (automatic != null)
            {
                // XmlConvert.ToBoolean accepts true, false, 1 and 0. Any other text throws a
                // FormatException, which Run rethrows.
                if (XmlConvert.ToBoolean(automatic.InnerText))
                {
                    // Check whether na memory region for calib handles exists
                    if (!calHandles.ProjectData.ProjectMemorySegments.HasTypedMemorySegment(MemorySegmentType.MemorySegmentTypeCalibrationHandle))
                    {
                        // When no calibration handle memory segment exists, no handles are
                        // auto-assigned. A warning is logged, and Run still goes on to the DISTAB
                        // part.
                        ServiceProxy.Logging.AddResourceEntry("Text.CalibrationHandleEditor.NoDataRegion", LoggingLevel.Warning);
                        return;
                    }

                    calHandles.AutoAssignHandles(true);
                }
            }
            else
            {
                // These are reused across iterations, but each TryGet call must assign its out
                // value, so nothing carries over from the previous handle.
                ulong originalAddress = 0;
                ulong emulationAddress = 0;
                uint size = 0;

                XmlNodeList nodeList = calibrationhandels.SelectNodes("CalibrationHandle");
                foreach (XmlNode node in nodeList)
                {
                    Converters.TryGetULongValue(node.SelectSingleNode("OriginalAddress")?.InnerText, out originalAddress);
                    Converters.TryGetULongValue(node.SelectSingleNode("EmulationAddress")?.InnerText, out emulationAddress);
                    Converters.TryGetUIntValue(node.SelectSingleNode("Size")?.InnerText, out size);

                    // Handles are matched by original address: an existing handle is updated in
                    // place, otherwise a new one is created. Example: two entries both with
                    // OriginalAddress 4096 update the same handle, and the second entry's
                    // emulation address and size win.
                    ICalibrationHandle calibrationHandle = calHandles.GetCalibrationHandle(originalAddress);
                    if (calibrationHandle == null)
                    {
                        calibrationHandle = calHandles.CreateNewCalibrationHandle();
                        calibrationHandle.OriginalAddress = originalAddress;
                    }

                    calibrationHandle.EmulatedAddress = emulationAddress;
                    calibrationHandle.Size = size;
                    calibrationHandle.Usage = CalibrationHandleUsage.CalibrationHandleUsageActive;
                }
            }
        }
        
        /// <summary>
        /// As with handles, the presence of AutomaticConfiguration decides the mode. True creates
        /// the automatic raster setup in each configuration, and false does nothing. Raster entries
        /// are read only when the element is absent.
        /// </summary>
        private void LoadRasters(XmlNode rasters)
        {
            IConfigList configurations = _project.Configurations;
            XmlNode automatic = rasters.SelectSingleNode("AutomaticConfiguration");
            XmlNodeList rasterNodeList = rasters.SelectNodes("Raster");

            if (automatic != null)
            {
                if (XmlConvert.ToBoolean(automatic.InnerText))
                {
                    // Set DISTAB settings to automatic values
                    foreach (IConfiguration config in configurations)
                    {
                        config.ConfigData.ConfigRasters.CreateAutomaticFixedDistabRasterConfiguration();
                    }
                }
            }
            else if (rasterNodeList != null)
            {
                IProjectRasters projectRasters = _project.ProjectData.ProjectRasters;

                foreach (XmlNode rasterNode in rasterNodeList)
                {
                    // Raster names not found among the project rasters are skipped.
                    string rasterName = rasterNode.SelectSingleNode("Name").InnerText;
                    IProjectRaster projectRaster = projectRasters.GetProjectRaster(rasterName);

                    if (projectRaster != null)
                    {
                        XmlNodeList deviceConfigurationNodeList = rasterNode.SelectNodes("DeviceConfiguration");
                        foreach (IConfiguration config in configurations)
                        {
                            // Every configuration searches the same DeviceConfiguration list by
                            // its own device id. Configurations with neither an exact match nor a
                            // -1 default are left unchanged.
                            ulong configDeviceId = config.ConfigData.DeviceId;

                            XmlNode deviceConfigurationNode = GetBestmatchingDeviceConfiguration(deviceConfigurationNodeList, configDeviceId);
                            if (deviceConfigurationNode != null)
                            {
                                uint numberOfVariables = 0;
                                uint outputTableSize = 0;
                                // NumberOfVariables becomes the DISTAB Length and OutputTableSize
                                // becomes its OutputLength. Both are applied to every config
                                // raster of this configuration that is bound to the named project
                                // raster.
                                Converters.TryGetUIntValue(deviceConfigurationNode.SelectSingleNode("NumberOfVariables")?.InnerText, out numberOfVariables);
                                Converters.TryGetUIntValue(deviceConfigurationNode.SelectSingleNode("OutputTableSize")?.InnerText, out outputTableSize);

                                // Set device settings for the raster.
                                foreach (IConfigRaster configRaster in config.ConfigData.ConfigRasters.ConfigRaster)
                                {
                                    if (configRaster.ProjectRaster == projectRaster)
                                    {
                                        IDISTAB distab = configRaster.AcquisitionControlData as IDISTAB;
                                        distab.Length = numberOfVariables;
                                        distab.OutputLength = outputTableSize;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first entry whose DeviceReference equals the device id, else the last entry
        /// with -1, else null. Other negative references are ignored. Example: references -1, 3, 5
        /// with device id 5 return the 5 entry, and with device id 7 they return the -1 entry.
        /// </summary>
        private XmlNode GetBestmatchingDeviceConfiguration(XmlNodeList deviceConfigurations, ulong deviceRef)
        {
            XmlNode defaultNode = null;
            foreach (XmlNode deviceConfigurationNode in deviceConfigurations)
            {
                // DeviceReference must be present and a valid 32-bit integer, or
                // XmlConvert.ToInt32 throws. It is compared with the device id as a long.
                int refNumber = XmlConvert.ToInt32(deviceConfigurationNode.SelectSingleNode("DeviceReference").InnerText);

                if (refNumber < 0)
                {
                    // Default device reference
                    if (refNumber == -1)
                    {
                        defaultNode = deviceConfigurationNode;
                    }
                }
                else if (refNumber == (long)deviceRef)
                {
                    return deviceConfigurationNode;
                }
            }

            return defaultNode;
        }
    }
}
