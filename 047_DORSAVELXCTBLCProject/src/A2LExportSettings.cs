/*
 * Collects A2L export settings for a list of configurations. Options set by the user are kept in
 * plain properties. AdaptModelBasedRestrictions folds each configuration's model data into
 * read-only limits and support flags. Support flags and optional commands only ever turn on, the
 * XCP maximum only falls, and the ETK/XETK minimum only rises through its setter, so the result
 * does not depend on the order of the configurations. Features read from the first configuration's
 * project can then raise the minimum further, and because no field is reset, calling the method
 * again merges into the earlier results.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace DORSAVEL.XCT.BLC.Project
{
    public class A2LExportSettings : IA2LExportSettings
    {
        /// <summary>
        /// Starting floor for the ETK/XETK AML minimum; it can only be raised, through the
        /// MinimumEtkXetkAmlVersion setter.
        /// </summary>
        uint _minimumEtkXetkAmlVersion = 0x10000;
        uint _minimumXcpVersion = 0x100;
        uint _selectedXcpAmlVersion;
        /// <summary>
        /// Starting ceiling, which AdaptModelBasedRestrictions lowers to the smallest
        /// MaximumSupportedXcpVersion found among the configurations.
        /// </summary>
        uint _maximumXcpAmlVersion = 0x105;
        string _ipAddress;
        bool _syncDmaSupported;
        bool _xcpExportSuported;
        bool _daqPackedModeSupported;
        A2LExportOptionalXcpCommands _optionalCommands = new A2LExportOptionalXcpCommands();

        #region Properties

        #region General

        public bool EtkXetkExport { get; set; }
        public bool IncludeTdmRastersForXcp { get; set; }

        #endregion

        #region Network Settings

        public string IpAddress
        {
            get { return _ipAddress; }
            set
            {
                Match match = Regex.Match(value, @"([0-9]+\.){3}[0-9]+");
                if (!match.Success || match.Value != value)
                {
                    string messageFormat = ServiceProxy.ResourceService.LoadString("Text.NetworkSettings.InvalidAddress");
                    throw new ArgumentException(string.Format(messageFormat, value));
                }
                _ipAddress = value;
            }
        }

        public UInt32 Port { get; set; }

        public bool Tcp { get; set; }

        public string TransportLayerIntanceTcp { get; set; }

        public bool Udp { get; set; }

        public string TransportLayerIntanceUdp { get; set; }

        #endregion

        #region Version Selection

        // XCP - Synchronized DMA Stimulation
        public bool SyncDmaStimExport { get; set; }

        // XCP - Support
        public bool XcpExport { get; set; }

        // ETK/XETK - AML Version
        public uint SelectedEtkXetkAmlVersion { get; set; }

        // Selected XCP version.
        public uint SelectedXcpVersion
        {
            get { return _selectedXcpAmlVersion; }
            // A selection of zero also switches XCP export off through the IA2LExportSettings
            // interface.
            set
            {
                _selectedXcpAmlVersion = value;

                if (_selectedXcpAmlVersion == 0)
                {
                    ((IA2LExportSettings)this).XcpExport = false;
                }
            }
        }

        // Read only, indicates if any of the configurations supports xcp export
        public bool XcpExportSupported
        {
            get { return _xcpExportSuported; }
        }

        // Read only, indicates if any of the configurations supports synchronized dma stim
        public bool SyncDmaStimSupported
        {
            get { return _syncDmaSupported; }
        }

        // The minimum required ETK/XETK version based on the given settings and configurations.
        public uint MinimumEtkXetkAmlVersion
        {
            get { return _minimumEtkXetkAmlVersion; }
            set
            {
                // Lower or equal values are ignored, so a series of assignments keeps the largest:
                // 0x20A00 followed by 0x20900 leaves 0x20A00.
                if (value > _minimumEtkXetkAmlVersion)
                {
                    _minimumEtkXetkAmlVersion = value;
                }
            }
        }

        // The minimum required XCP version based on the given settings and configurations.
        public uint MinimumXcpAmlVersion
        {
            get { return _minimumXcpVersion; }
        }

        // The maximum possible XCP version based on the given configurations.
        public uint MaximumXcpAmlVersion
        {
            get { return _maximumXcpAmlVersion; }
        }

        // At least one of the given configurations supports DAQ Packed Mode
        public bool DaqPackedModeSupported
        {
            get { return _daqPackedModeSupported; }
        }

        // Subsection of A2L Export for optional XCP commands
        public IA2LExportOptionalXcpCommands OptionalCommands
        {
            get { return _optionalCommands; }
        }
        #endregion

        #endregion

        #region Public methods

        // Filter the configurations one at a time, and calculate the settings based on the input array
        // Sets the read only properties
        public void AdaptModelBasedRestrictions(IConfigList configurations)
        {
            // With no configurations, every limit and flag keeps its current value.
            if (configurations.Count == 0)
            {
                return;
            }

            foreach (IConfiguration configuration in configurations)
            {
                DORSAVEL.XCT.BLC.Model.IModelData modelData = configuration.ModelData;
                DORSAVEL.XCT.BLC.Model.IA2LExport modelCommands = modelData.A2LExport;
                if (modelData.VisualParameters.BypassMethods.SynchronizedDmaStim.IsAvailable)
                {
                    _syncDmaSupported = true;
                }
                if (modelCommands.XcpExportSupported)
                {
                    _xcpExportSuported = true;
                }
                // Keeps the smallest supported maximum: configurations reporting 0x104 and 0x103
                // leave 0x103.
                if (modelCommands.MaximumSupportedXcpVersion < _maximumXcpAmlVersion)
                {
                    _maximumXcpAmlVersion = modelCommands.MaximumSupportedXcpVersion;
                }
                // Goes through the setter that only rises, so this keeps the largest requirement
                // over all configurations.
                MinimumEtkXetkAmlVersion = modelCommands.MinimumRequiredAMLVersion;
                if (modelCommands.DaqPackedModeSupported)
                {
                    _daqPackedModeSupported = true;
                }
                // A configuration can only switch optional commands on, never off.
                _optionalCommands.ApplyValues(modelCommands.SupportedOptionalXcpCommands);
            }

            // Project-level checks read only the first configuration's project.
            IProjectMemorySegments projectSegments = configurations[0].Project.ProjectData.ProjectMemorySegments;
            if (IsSoftwareRevisionUsed(projectSegments))
            {
                MinimumEtkXetkAmlVersion = 0x20600;
            }

            IProjectData projectData = configurations[0].Project.ProjectData;
            if (IsMlEcuDataUsed(projectData))
            {
                MinimumEtkXetkAmlVersion = 0x20800;

                // Because this check is nested, the performance limit raises the minimum only when
                // ML ECU data is defined.
                if (IsMlEcuPerformanceLimitUsed(projectData))
                {
                    MinimumEtkXetkAmlVersion = 0x20A00;
                }
            }

            // Since the setter only rises, the order of these checks does not matter: if the ML
            // ECU performance limit already set 0x20A00, the 0x20900 here has no effect.
            if (IsMultipleDistabUsed(projectData))
            {
                MinimumEtkXetkAmlVersion = 0x20900;
            }

            if (IsEcuBufferedCalibrationUsed(projectData))
            {
                MinimumEtkXetkAmlVersion = 0x20B00;
            }

            // The XCP minimum is raised only when some configuration supports packed mode and some
            // project raster also enables it.
            if (_daqPackedModeSupported)
            {
                IProjectRasters projectRasters = configurations[0].Project.ProjectData.ProjectRasters;
                if (IsDaqPackedModeUsed(projectRasters))
                {
                    _minimumXcpVersion = 0x104;
                }
            }
        }

        private bool IsSoftwareRevisionUsed(IProjectMemorySegments projectSegments)
        {
            foreach (IProjectMemorySegment segment in projectSegments.MemorySegment)
            {
                // Any segment with a SoftwareRevision is enough, and an empty segment list gives
                // false.
                if (segment.SoftwareRevision != null)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsMlEcuDataUsed(IProjectData projectData)
        {
            if (projectData.MlEcuData.Defined)
            {
                return true;
            }
            return false;
        }

        private static bool IsMultipleDistabUsed(IProjectData projectData)
        {
            return projectData.DistabConfiguration.MultipleDistabMode;
        }

        private static bool IsEcuBufferedCalibrationUsed(IProjectData projectdata)
        {
            // Either the page switch method version or an active LERT version being
            // BufferedEcuEdition is enough to count.
            if (projectdata.PageSwitchMethod.Version == PsmVersion.BufferedEcuEdition ||
                projectdata.CalibrationHandles.ActiveLertVersions.Contains(DORSAVEL.XCT.BLC.Model.LertVersions.BufferedEcuEdition))
            {
                return true;
            }
            return false;
        }

        private static bool IsMlEcuPerformanceLimitUsed(IProjectData projectData)
        {
            if (projectData.MlEcuData.PerformanceLimit != null)
            {
                return true;
            }
            return false;
        }

        private bool IsDaqPackedModeUsed(IProjectRasters projectRasters)
        {
            // The first raster with packed mode enabled decides the result, and no rasters means
            // false.
            foreach (IProjectRaster raster in projectRasters.ProjectRaster)
            {
                if (raster.DaqPackedModeEnabled)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
