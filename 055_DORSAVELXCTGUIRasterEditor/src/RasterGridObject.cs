/*
 * Wraps one configuration raster and its project raster for display in a grid, turning text edits
 * of name, minimum time and priority into model values. The trigger-specific property set is a
 * ConfigurationRasterTypeDescriptor, created on the first read of CustomTypeDescriptor. A change
 * that alters which properties apply disposes it and raises CustomTypeDescriptorChanged:
 * acquisition control, raster type, enabled state, trigger source, or a change the descriptor
 * reports. The next read then builds a fresh descriptor, so subscribers that re-read it get one
 * that matches the new state.
 */
using System;
using System.ComponentModel;

using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// An object that represents one raster instance (the ConfigRaster) and one ProjectRaster.
    /// It also contains a custom type descriptor (see Trigger) to represent the property grid data
    /// depending on what type of trigger is chosen.
    /// </summary>
    internal sealed class RasterGridObject
    {
        internal delegate void CustomTypeDescriptorChangedDelegate(RasterGridObject rasterGridObject);

        internal event CustomTypeDescriptorChangedDelegate CustomTypeDescriptorChanged;

        public RasterGridObject(IConfigRaster configRaster, IConfiguration configuration)
        {
            m_configRaster = configRaster;
            m_configuration = configuration;
        }

        /// <summary>
        /// Passes the name straight to the raster's own validity check.
        /// </summary>
        internal bool GetConfigRasterValidity(string name)
        {
            return m_configRaster.GetValidity(name);
        }

        internal IConfigRaster ConfigRaster { get { return m_configRaster; } }

        internal IProjectRaster ProjectRaster { get { return m_configRaster.ProjectRaster; } }

        internal IConfiguration Configuration { get { return m_configuration; } }

        internal string Name
        {
            set
            {
                ProjectRaster.Name = value;
            }
            get
            {
                return ProjectRaster.Name;
            }
        }

        internal string RasterMinTime
        {
            set
            {
                // Non-numeric, negative or too-large text (for example "-5") leaves the stored
                // minimum time unchanged and reports no error.
                if (uint.TryParse(value, out uint temp))
                {
                    ProjectRaster.RasterMinTime = temp;
                }
            }
            get
            {
                return ProjectRaster.RasterMinTime.ToString();
            }
        }

        internal string Priority
        {
            set
            {
                // Same rule as RasterMinTime: only text that parses as uint is stored.
                if (uint.TryParse(value, out uint temp))
                {
                    ProjectRaster.Priority = temp;
                }
            }
            get
            {
                return ProjectRaster.Priority.ToString();
            }
        }

        internal EAcquisitionControl AcquisitionControl
        {
            set
            {
                ConfigRaster.AcquisitionControlType = value;
                // The change event fires here, before DistabMemId is reset below, so subscribers
                // run while the old memory ID is still set.
                TypeDescriptor_ValueChanged();
                // Default selection
                if (value != EAcquisitionControl.eNO_ACQUISITION_CONTROL)
                {
                    // Initialize ID to ID1
                    DistabMemId = EDistabMemId.ID1;
                }
            }
            get
            {
                return ConfigRaster.AcquisitionControlType;
            }
        }

        internal string TriggerSource
        {
            get
            {
                return GetTriggerSource();
            }
        }

        public EDistabMemId DistabMemId
        {
            get
            {
                return m_configRaster.DistabMemId;
            }
            set
            {
                m_configRaster.DistabMemId = value;
            }
        }

        internal void SetTriggerSource(ITrigger trigger)
        {
            // Sentinels are compared by reference. Choosing one asks the configuration to create a
            // new trigger of that kind for this raster instead of assigning the sentinel; a new
            // timer trigger takes the raster's minimum time.
            if (trigger == Constants.s_newTimerTrigger)
            {
                m_configuration.ConfigData.Triggers.CreateTimerTrigger(ConfigRaster, ConfigRaster.ProjectRaster.RasterMinTime);
            }
            else if (trigger == Constants.s_newTraceTrigger)
            {
                m_configuration.ConfigData.Triggers.CreateTraceTrigger(ConfigRaster, Constants.s_defaultTraceTriggerAddress, null, null);
            }
            else if (trigger == Constants.s_newStimEvent)
            {
                m_configuration.ConfigData.Triggers.CreateStimEvent(ConfigRaster);
            }
            else if (trigger == Constants.s_newStartMeasurementEvent)
            {
                m_configuration.ConfigData.Triggers.CreateStartMeasurementEvent(ConfigRaster);
            }
            else
            {
                // Any other trigger, including null, is assigned directly.
                ConfigRaster.Trigger = trigger;
            }
            // Runs in every branch, so the grid rebuilds even when the same trigger is chosen
            // again.
            TypeDescriptor_ValueChanged();
        }

        /// <summary>
        /// Reading this creates the descriptor if none exists yet.
        /// </summary>
        internal string TriggerProperty => CustomTypeDescriptor.ToString();

        /// <summary>
        /// Convenience methods that handles the data behind the config raster.
        /// </summary>
        internal ERasterType RasterType
        {
            set
            {
                ConfigRaster.RasterType = value;
                TypeDescriptor_ValueChanged();
            }
            get
            {
                return ConfigRaster.RasterType;
            }
        }

        internal bool Enabled
        {
            set
            {
                ConfigRaster.Enabled = value;
                TypeDescriptor_ValueChanged();
            }
            get
            {
                return ConfigRaster.Enabled;
            }
        }

        internal ICustomTypeDescriptor CustomTypeDescriptor
        {
            get
            {
                if (m_configurationRasterTypeDescriptor == null)
                {
                    m_configurationRasterTypeDescriptor = new ConfigurationRasterTypeDescriptor(this);
                    // The descriptor's own ValueChanged is routed to the same handler, so edits
                    // inside it also cause a rebuild.
                    m_configurationRasterTypeDescriptor.ValueChanged += this.TypeDescriptor_ValueChanged;
                }
                return m_configurationRasterTypeDescriptor;
            }
        }

        internal void RefreshTypeDescriptor()
        {
            // Does nothing until the descriptor has been created.
            m_configurationRasterTypeDescriptor?.Refresh();
        }

        private void TypeDescriptor_ValueChanged()
        {
            // Disposed before listeners run, so a listener reading CustomTypeDescriptor gets a new
            // instance.
            DisposeTypeDescriptor();
            CustomTypeDescriptorChanged?.Invoke(this);
        }

        /// <summary>
        /// Notifies listeners without discarding the current descriptor, unlike
        /// TypeDescriptor_ValueChanged.
        /// </summary>
        public void UpdateGrid()
        {
            // Update grid
            CustomTypeDescriptorChanged?.Invoke(this);
        }

        private void DisposeTypeDescriptor()
        {
            if (m_configurationRasterTypeDescriptor != null)
            {
                // Unsubscribed first so the discarded descriptor can no longer cause a rebuild.
                m_configurationRasterTypeDescriptor.ValueChanged -= this.TypeDescriptor_ValueChanged;
                ((IDisposable)m_configurationRasterTypeDescriptor).Dispose();
                m_configurationRasterTypeDescriptor = null;
            }
        }

        private string GetTriggerSource()
        {
            // Empty text when no trigger is set.
            return ConfigRaster.Trigger == null ? string.Empty : ConfigRaster.Trigger.Name;
        }

        public override bool Equals(object obj)
        {
            // Objects are equal when both wrap equal configuration and project rasters; obj must
            // be a RasterGridObject.
            return ConfigRaster.Equals(((RasterGridObject)obj).ConfigRaster) && ProjectRaster.Equals(((RasterGridObject)obj).ConfigRaster.ProjectRaster);
        }

        public override int GetHashCode()
        {
            // The hash comes from a Guid drawn for each instance at construction.
            return m_guid.GetHashCode();
        }

        private ConfigurationRasterTypeDescriptor m_configurationRasterTypeDescriptor;

        private readonly IConfigRaster m_configRaster;

        private readonly IConfiguration m_configuration;

        private readonly Guid m_guid = Guid.NewGuid();
    }
}
