/*
 * Builds and keeps current the rows that a property grid shows for one raster of a
 * RasterGridObject. Each row is a DynamicProperty or DynamicPropertyList added to the inherited
 * PropertyCollection. Fill builds the rows category by category: acquisition-control data,
 * trigger, bypass, config features and packed mode. Which rows appear depends on the acquisition
 * control, the distab configuration version, the kind of trigger and flags read from the model
 * data. Row references stay in fields so that OnPropertyValueChanged can be attached after
 * building and detached before the next build. Any change a subscribed row reports is passed on as
 * the parameterless ValueChanged event, and ToString gives a one-line summary of the raster's
 * trigger.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using DORSAVEL.XCT.BLC.Model;
using Solrolin.Framework.Core;
using DORSAVEL.XCT.BLC.Project;
using ITimerTrigger = DORSAVEL.XCT.BLC.Project.ITimerTrigger;
using ITraceTrigger = DORSAVEL.XCT.BLC.Project.ITraceTrigger;
using IStimEvent = DORSAVEL.XCT.BLC.Project.IStimEvent;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// Type descriptor whose row set is rebuilt from the raster's current state. It starts
    /// populated at construction, and Refresh rebuilds it after changes. PropertyCollection is not
    /// declared in this class; it comes from the base type.
    /// </summary>
    internal class ConfigurationRasterTypeDescriptor : CustomTypeDescriptor, IDisposable
    {
        /// <summary>
        /// Source of everything shown: AcquisitionControl, Enabled, ConfigRaster and Configuration.
        /// The negated Enabled flag is passed into most row constructors, so a disabled raster
        /// produces rows built with that flag set.
        /// </summary>
        private readonly RasterGridObject m_rasterGridObject;
        /// <summary>
        /// Each row field stays null until the matching Fill step builds the row. RegisterEvents,
        /// DeRegisterEvents and the add steps in FillTrigger all test these fields for null, so a
        /// null field means that row is absent.
        /// </summary>
        private DynamicProperty m_addressProperty;
        private DynamicProperty m_addressCountProperty;
        private DynamicProperty m_outputAddressProperty;
        private DynamicProperty m_outputSizeProperty;
        private DynamicProperty m_distab17AddressProperty;
        private DynamicProperty m_distab17AddressCountProperty;
        /// <summary>
        /// Set and added directly in CreateDistab17FixedConfigProperties without a wrapping
        /// accessor. Like the output address row, it is built with a fixed true flag rather than
        /// the negated Enabled flag.
        /// </summary>
        private DynamicProperty m_distab17RemainingAddressCountProperty;
        private DynamicProperty m_distab17RemainingOutputSizeProperty;
        private DynamicProperty m_distab17OutputAddressProperty;
        private DynamicProperty m_distab17OutputSizeProperty;
        /// <summary>
        /// Reached through the RasterPerformanceVariablesProperty and
        /// RasterPerformanceBytesProperty accessors, whose names differ from these fields.
        /// </summary>
        private DynamicProperty m_distab17PerformanceVariablesProperty;
        private DynamicProperty m_distab17PerformanceBytesProperty;
        private DynamicProperty m_triggerTimeProperty;
        private DynamicProperty _timerIdProperty;
        private DynamicProperty m_triggerTraceAddressProperty;
        private DynamicProperty m_triggerTraceValueProperty;
        private DynamicProperty m_triggerTraceEcuIdProperty;
        private DynamicProperty m_triggerFlagProperty;
        /// <summary>
        /// List-type row whose choices are the localized direct and indirect trigger-type strings
        /// collected in FillTrigger.
        /// </summary>
        private DynamicPropertyList m_triggerTypeProperty;
        private DynamicProperty m_bypassOutputAddressProperty;
        private DynamicProperty m_bypassOutputSizeProperty;
        private DynamicProperty m_triggerStimEventProperty;
        private DynamicProperty m_startMeasurementProperty;
        private DynamicProperty m_performanceCoreProperty;
        private DynamicProperty m_performanceVariablesProperty;
        private DynamicProperty m_performanceBytesProperty;
        /// <summary>
        /// Four choice rows, one per variable width, all sharing the same Yes/No value list built
        /// in CreateDistab17EcuPerformanceProperties.
        /// </summary>
        private DynamicPropertyList m_Bytes8VariablesProperty;
        private DynamicPropertyList m_Bytes16VariablesProperty;
        private DynamicPropertyList m_Bytes32VariablesProperty;
        private DynamicPropertyList m_Bytes64VariablesProperty;

        /// <summary>
        /// Recreated as a new list on every FillConfigFeatures call. It holds exactly the feature
        /// rows added to PropertyCollection in that pass, so RegisterEvents can reach them.
        /// </summary>
        private List<DynamicPropertyList> m_configFeatureProperties;
        private DynamicPropertyList m_DaqPackedModeEnabled;
        private DynamicProperty m_DaqPackedModeSampleCount;

        /// <summary>
        /// Raised with no arguments whenever any subscribed row reports a change. Listeners learn
        /// only that something changed and must read the raster again themselves.
        /// </summary>
        internal event ValueChangedDelegate ValueChanged;

        /// <summary>
        /// Builds the rows immediately. The grid object must be non-null, because Fill reads its
        /// AcquisitionControl, ConfigRaster and Configuration straight away.
        /// </summary>
        public ConfigurationRasterTypeDescriptor(RasterGridObject rastergridObject)
        {
            m_rasterGridObject = rastergridObject;

            Fill();
        }

        /// <summary>
        /// Rebuild entry point. CleanUp must run before Fill, because every Fill step appends to
        /// PropertyCollection and FillTrigger adds any trigger row whose field is still set.
        /// </summary>
        internal void Refresh()
        {
            CleanUp();
            Fill();
        }

        /// <summary>
        /// Clearing the fields is what keeps stale rows out. Suppose the trigger changes from timer
        /// to trace: without this, TriggerTimeProperty would still be non-null, and FillTrigger
        /// would add the old timer row next to the new trace rows.
        /// </summary>
        private void CleanUp()
        {
            // Empties the row list so the following Fill starts from nothing instead of adding
            // duplicates.
            PropertyCollection.Clear();

            AddressProperty = null;
            AddressCountProperty = null;
            OutputAddressProperty = null;
            OutputSizeProperty = null;

            Distab17AddressProperty = null;
            Distab17AddressCountProperty = null;
            Distab17OutputAddressProperty = null;
            Distab17OutputSizeProperty = null;

            BypassOutputAddressProperty = null;
            BypassOutputSizeProperty = null;

            TriggerFlagProperty = null;
            TriggerTimeProperty = null;
            TimerIdProperty = null;
            TriggerTraceAddressProperty = null;
            TriggerTraceValueProperty = null;
            TriggerTraceEcuIdProperty = null;
            TriggerTypeProperty = null;
            TriggerStimEventProperty = null;
            TriggerStartMeasurementProperty = null;

            // FillConfigFeatures creates a fresh list anyway. Nulling it here also makes
            // DeRegisterEvents skip the loop over the old feature rows.
            ConfigFeatureProperties = null;
            DaqPackedModeEnabled = null;
            DaqPackedModeSampleCount = null;
        }

        /// <summary>
        /// These private accessors only read and write their backing fields. All the logic that
        /// decides which rows exist lives in the Fill methods.
        /// </summary>
        private DynamicProperty AddressProperty
        {
            get { return m_addressProperty; }
            set { m_addressProperty = value; }
        }
        private DynamicProperty AddressCountProperty
        {
            get { return m_addressCountProperty; }
            set { m_addressCountProperty = value; }
        }
        private DynamicProperty OutputAddressProperty
        {
            get { return m_outputAddressProperty; }
            set { m_outputAddressProperty = value; }
        }
        private DynamicProperty OutputSizeProperty
        {
            get { return m_outputSizeProperty; }
            set { m_outputSizeProperty = value; }
        }
        private DynamicProperty Distab17AddressProperty
        {
            get { return m_distab17AddressProperty; }
            set { m_distab17AddressProperty = value; }
        }
        private DynamicProperty Distab17AddressCountProperty
        {
            get { return m_distab17AddressCountProperty; }
            set { m_distab17AddressCountProperty = value; }
        }
        private DynamicProperty Distab17OutputAddressProperty
        {
            get { return m_distab17OutputAddressProperty; }
            set { m_distab17OutputAddressProperty = value; }
        }
        private DynamicProperty Distab17OutputSizeProperty
        {
            get { return m_distab17OutputSizeProperty; }
            set { m_distab17OutputSizeProperty = value; }
        }
        /// <summary>
        /// Backed by m_distab17PerformanceBytesProperty, so the raster performance rows and the
        /// distab 17 performance fields are the same storage.
        /// </summary>
        private DynamicProperty RasterPerformanceBytesProperty
        {
            get { return m_distab17PerformanceBytesProperty; }
            set { m_distab17PerformanceBytesProperty = value; }
        }
        private DynamicProperty RasterPerformanceVariablesProperty
        {
            get { return m_distab17PerformanceVariablesProperty; }
            set { m_distab17PerformanceVariablesProperty = value; }
        }
        private DynamicProperty TriggerTimeProperty
        {
            get { return m_triggerTimeProperty; }
            set { m_triggerTimeProperty = value; }
        }
        private DynamicProperty TimerIdProperty
        {
            get { return _timerIdProperty; }
            set { _timerIdProperty = value; }
        }
        private DynamicProperty TriggerTraceAddressProperty
        {
            get { return m_triggerTraceAddressProperty; }
            set { m_triggerTraceAddressProperty = value; }
        }

        private DynamicProperty TriggerStimEventProperty
        {
            get { return m_triggerStimEventProperty; }
            set { m_triggerStimEventProperty = value; }
        }

        private DynamicProperty TriggerStartMeasurementProperty
        {
            get { return m_startMeasurementProperty; }
            set { m_startMeasurementProperty = value; }
        }

        private DynamicProperty TriggerTraceValueProperty
        {
            get { return m_triggerTraceValueProperty; }
            set { m_triggerTraceValueProperty = value; }
        }
        private DynamicProperty TriggerTraceEcuIdProperty
        {
            get { return m_triggerTraceEcuIdProperty; }
            set { m_triggerTraceEcuIdProperty = value; }
        }
        private DynamicPropertyList TriggerTypeProperty
        {
            get { return m_triggerTypeProperty; }
            set { m_triggerTypeProperty = value; }
        }
        private DynamicProperty TriggerFlagProperty
        {
            get { return m_triggerFlagProperty; }
            set { m_triggerFlagProperty = value; }
        }
        private DynamicProperty BypassOutputAddressProperty
        {
            get { return m_bypassOutputAddressProperty; }
            set { m_bypassOutputAddressProperty = value; }
        }
        private DynamicProperty BypassOutputSizeProperty
        {
            get { return m_bypassOutputSizeProperty; }
            set { m_bypassOutputSizeProperty = value; }
        }
        private DynamicProperty PerformanceCoreProperty
        {
            get { return m_performanceCoreProperty; }
            set { m_performanceCoreProperty = value; }
        }
        private DynamicProperty PerformanceVariablesProperty
        {
            get { return m_performanceVariablesProperty; }
            set { m_performanceVariablesProperty = value; }
        }
        private DynamicProperty PerformanceBytesProperty
        {
            get { return m_performanceBytesProperty; }
            set { m_performanceBytesProperty = value; }
        }
        /// <summary>
        /// Backed by m_Bytes8VariablesProperty. The 16, 32 and 64 accessors below follow the same
        /// pattern with their own fields.
        /// </summary>
        private DynamicPropertyList Byte8VariablesProperty
        {
            get { return m_Bytes8VariablesProperty; }
            set { m_Bytes8VariablesProperty = value; }
        }
        private DynamicPropertyList Byte16VariablesProperty
        {
            get { return m_Bytes16VariablesProperty; }
            set { m_Bytes16VariablesProperty = value; }
        }
        private DynamicPropertyList Byte32VariablesProperty
        {
            get { return m_Bytes32VariablesProperty; }
            set { m_Bytes32VariablesProperty = value; }
        }
        private DynamicPropertyList Byte64VariablesProperty
        {
            get { return m_Bytes64VariablesProperty; }
            set { m_Bytes64VariablesProperty = value; }
        }
        private List<DynamicPropertyList> ConfigFeatureProperties
        {
            get { return m_configFeatureProperties; }
            set { m_configFeatureProperties = value; }
        }
        private DynamicPropertyList DaqPackedModeEnabled
        {
            get { return m_DaqPackedModeEnabled; }
            set { m_DaqPackedModeEnabled = value; }
        }

        private DynamicProperty DaqPackedModeSampleCount
        {
            get { return m_DaqPackedModeSampleCount; }
            set { m_DaqPackedModeSampleCount = value; }
        }

        /// <summary>
        /// Builds the categories in a fixed order. The order in which rows land in
        /// PropertyCollection follows the order of these calls: acquisition data, trigger, bypass,
        /// config features, packed mode.
        /// </summary>
        private void Fill()
        {
            // Detaches this class's handler from any row still referenced by a field. The rebuild
            // below can then attach it again without that row carrying two subscriptions. On the
            // constructor path every field is still null, so nothing is detached.
            DeRegisterEvents();

            // FillDistab and FillTDM check their conditions independently. Both can set
            // AddressProperty, and FillTDM runs second.
            FillDistab();
            FillTDM();

            FillTrigger();

            FillBypass();

            FillConfigFeatures();

            FillDaqPackedMode();

            // Subscription happens after every row, including the packed-mode rows, is built.
            RegisterEvents();
        }

        /// <summary>
        /// Adds distab rows only for hardware acquisition control or when the raster feature
        /// use_supplementary_distab is "true". The version then picks the layout. For example,
        /// software acquisition with the feature set to "TRUE" and version 17 goes to FillDistab17.
        /// Version 14 adds no rows at all.
        /// </summary>
        private void FillDistab()
        {
            bool isHardwareAcquisition = m_rasterGridObject.AcquisitionControl == EAcquisitionControl.HardwareAcquisitionControl;
            // The static string.Equals accepts a null feature value and then returns false. The
            // comparison ignores case, so "True" and "TRUE" both enable the supplementary path.
            bool useSupplementaryDistab = string.Equals(m_rasterGridObject.ConfigRaster.GetRasterFeature("use_supplementary_distab"), "true", StringComparison.CurrentCultureIgnoreCase);
            if ((isHardwareAcquisition) || (useSupplementaryDistab))
            {
                // The version is read only after the acquisition check passes, so the project's
                // distab configuration is not touched for rasters that show no distab rows.
                var version = m_rasterGridObject.Configuration.Project.ProjectData.DistabConfiguration.Version;

                // Any version other than 13, 15, 16 or 17 falls out of the switch, and the raster
                // gets no distab category.
                switch (version)
                {
                    case 13:
                    case 15:
                    case 16:
                        {
                            FillDistab13_15_16();
                            return;
                        }
                    case 17:
                        {
                            FillDistab17();
                            return;
                        }
                }
            }
        }

        /// <summary>
        /// Four rows for the older distab layouts. All four are bound to the same IDISTAB instance
        /// and configuration, and all can be edited when the raster is enabled.
        /// </summary>
        private void FillDistab13_15_16()
        {
            string category = ServiceProxy.ResourceService.LoadString(Constants.s_textDISTAB);
            // Acquisition data of another type gives null. A null value adds no DISTAB rows.
            IDISTAB distab = m_rasterGridObject.ConfigRaster.AcquisitionControlData as IDISTAB;
            if (distab == null)
            {
                return;
            }
            // All four rows share one category string and the negated Enabled flag. They differ
            // only in row class and resource name.
            AddressProperty = new AddressProperty(
                ServiceProxy.ResourceService.LoadString(Constants.s_textAddress),
                string.Empty, category, typeof(string), !m_rasterGridObject.Enabled,
                distab, m_rasterGridObject.Configuration);
            AddressCountProperty = new AddressCountProperty(
                ServiceProxy.ResourceService.LoadString(Constants.s_textAddressCount),
                string.Empty, category, typeof(string), !m_rasterGridObject.Enabled,
                distab, m_rasterGridObject.Configuration);
            OutputAddressProperty = new OutputAddressProperty(
                ServiceProxy.ResourceService.LoadString(Constants.s_textOutputAddress),
                string.Empty, category, typeof(string), !m_rasterGridObject.Enabled,
                distab, m_rasterGridObject.Configuration);
            OutputSizeProperty = new OutputSizeProperty(
                ServiceProxy.ResourceService.LoadString(Constants.s_textOutputSize),
                string.Empty, category, typeof(string), !m_rasterGridObject.Enabled,
                distab, m_rasterGridObject.Configuration);
            // Add order fixes the display sequence within the category: address, address count,
            // output address, output size.
            PropertyCollection.Add(AddressProperty);
            PropertyCollection.Add(AddressCountProperty);
            PropertyCollection.Add(OutputAddressProperty);
            PropertyCollection.Add(OutputSizeProperty);
        }

        /// <summary>
        /// The two steps are independent. The ECU performance rows are still built when the fixed
        /// config step returns early because of a missing IDISTAB or device-distributed memory.
        /// </summary>
        private void FillDistab17()
        {
            CreateDistab17FixedConfigProperties();
            CreateDistab17EcuPerformanceProperties();
        }

        private void CreateDistab17FixedConfigProperties()
        {
            // This uses "as", so data of another type skips the category instead of throwing.
            var distab = m_rasterGridObject.ConfigRaster.AcquisitionControlData as IDISTAB;

            if (distab == null)
            {
                return;
            }

            //if the DISTAB17 memory is distributed in the device we omit this category entirely
            if(m_rasterGridObject.Configuration.IsDistab17MemoryDistributedInDevice)
            {
                return;
            }

            // The category is loaded only after both early exits, so a skipped category does no
            // resource lookups.
            string category = ServiceProxy.ResourceService.LoadString(Constants.s_textDISTAB17);
            // The two Remaining rows are built from the whole raster collection instead of from
            // this raster's IDISTAB.
            var configRasters = m_rasterGridObject.ConfigRaster.ConfigRasters;

            // The address row gets a fixed true flag rather than the negated Enabled flag. In this
            // category only the address count and output size rows follow the raster's Enabled
            // state.
            Distab17AddressProperty = new Distab17AddressProperty(ServiceProxy.ResourceService.LoadString(Constants.s_textAddress),
                                                     string.Empty, category, typeof(string), true,
                                                     distab, m_rasterGridObject.Configuration);

            Distab17AddressCountProperty = new Distab17AddressCountProperty(ServiceProxy.ResourceService.LoadString(Constants.s_textAddressCount),
                                                   string.Empty, category, typeof(string), !m_rasterGridObject.Enabled,
                                                   distab, m_rasterGridObject.Configuration);

            m_distab17RemainingAddressCountProperty = new Distab17RemainingAddressCountProperty(ServiceProxy.ResourceService.LoadString(Constants.s_textRemainingDistabAddressCount),
                                                   string.Empty, category, typeof(string), true,
                                                   configRasters, m_rasterGridObject.Configuration);

            Distab17OutputAddressProperty = new Distab17OutputAddressProperty(ServiceProxy.ResourceService.LoadString(Constants.s_textOutputAddress),
                                     string.Empty, category, typeof(string), true,
                                     distab, m_rasterGridObject.Configuration);

            Distab17OutputSizeProperty = new Distab17OutputSizeProperty(ServiceProxy.ResourceService.LoadString(Constants.s_textOutputSize),
                                     string.Empty, category, typeof(string), !m_rasterGridObject.Enabled,
                                     distab, m_rasterGridObject.Configuration);

            m_distab17RemainingOutputSizeProperty = new Distab17RemainingOutputSizeProperty(ServiceProxy.ResourceService.LoadString(Constants.s_textRemainingOutputSizeCount),
                                       string.Empty, category, typeof(string), true,
                                       configRasters, m_rasterGridObject.Configuration);

            // Uses literal resource keys, while the other rows in this category use Constants
            // fields.
            RasterPerformanceVariablesProperty = new RasterPerformanceVariablesProperty(ServiceProxy.ResourceService.LoadString("Text.RasterEditor.DISTAB.VarsPerSecond"),
                                                     string.Empty, category, typeof(string), true,
                                                     distab, m_rasterGridObject.Configuration);
            RasterPerformanceBytesProperty = new RasterPerformanceBytesProperty(ServiceProxy.ResourceService.LoadString("Text.RasterEditor.DISTAB.BytesPerSecond"),
                                                     string.Empty, category, typeof(string), true,
                                                     distab, m_rasterGridObject.Configuration);

            // Eight rows are added in a set order: address, count, remaining count, output
            // address, output size, remaining size, then the two performance rows.
            PropertyCollection.Add(this.Distab17AddressProperty);
            PropertyCollection.Add(Distab17AddressCountProperty);
            PropertyCollection.Add(m_distab17RemainingAddressCountProperty);
            PropertyCollection.Add(Distab17OutputAddressProperty);
            PropertyCollection.Add(Distab17OutputSizeProperty);
            PropertyCollection.Add(m_distab17RemainingOutputSizeProperty);
            PropertyCollection.Add(RasterPerformanceVariablesProperty);
            PropertyCollection.Add(RasterPerformanceBytesProperty);
        }

        /// <summary>
        /// Builds the ECU performance category for distab 17. It is skipped completely when the
        /// raster's EcuProperty is disabled. The core and both rate rows bind to EcuProperty, while
        /// the four bit-width rows bind to ConfigRaster.
        /// </summary>
        private void CreateDistab17EcuPerformanceProperties()
        {
            IRasterEcuProperty ecuProperty = m_rasterGridObject.ConfigRaster.EcuProperty;
            if (ecuProperty.Enabled == false)
            {
                return;
            }
            string category = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.EcuProperty");
            // "Dynamic" goes into the second constructor argument here, where the distab rows pass
            // an empty string.
            string dynamic = "Dynamic";

            PerformanceCoreProperty = new PerformanceCoreProperty(
                ServiceProxy.ResourceService.LoadString("Text.RasterEditor.EcuProperty.Core"),
                dynamic, category, typeof(string), !m_rasterGridObject.Enabled,
                ecuProperty, m_rasterGridObject.Configuration);

            PerformanceVariablesProperty = new PerformanceVariablesProperty(
                ServiceProxy.ResourceService.LoadString("Text.RasterEditor.EcuProperty.VarsPerSecond"),
                dynamic, category, typeof(string), !m_rasterGridObject.Enabled,
                ecuProperty, m_rasterGridObject.Configuration);

            PerformanceBytesProperty = new PerformanceBytesProperty(
                ServiceProxy.ResourceService.LoadString("Text.RasterEditor.EcuProperty.BytesPerSecond"),
                dynamic, category, typeof(string), !m_rasterGridObject.Enabled,
                ecuProperty, m_rasterGridObject.Configuration);

            PropertyCollection.Add(PerformanceCoreProperty);
            PropertyCollection.Add(PerformanceVariablesProperty);
            PropertyCollection.Add(PerformanceBytesProperty);

            // Index 0 holds the Yes text and index 1 the No text. The same ArrayList instance is
            // handed to all four bit-width rows below.
            ArrayList logicalValues = new ArrayList();
            logicalValues.Add(ServiceProxy.ResourceService.LoadString(Constants.s_textYes));
            logicalValues.Add(ServiceProxy.ResourceService.LoadString(Constants.s_textNo));

            // The width rows are list rows built from the raster and the shared Yes/No list, not
            // from a Type argument.
            Byte8VariablesProperty = new Byte8VariablesProperty(
                ServiceProxy.ResourceService.LoadString(Constants.s_text8BitsAllowed),
                dynamic, category, m_rasterGridObject.ConfigRaster,
                !m_rasterGridObject.Enabled, logicalValues);

            Byte16VariablesProperty = new Byte16VariablesProperty(
                ServiceProxy.ResourceService.LoadString(Constants.s_text16BitsAllowed),
                dynamic, category, m_rasterGridObject.ConfigRaster,
                !m_rasterGridObject.Enabled, logicalValues);

            Byte32VariablesProperty = new Byte32VariablesProperty(
                ServiceProxy.ResourceService.LoadString(Constants.s_text32BitsAllowed),
                dynamic, category, m_rasterGridObject.ConfigRaster,
                !m_rasterGridObject.Enabled, logicalValues);

            Byte64VariablesProperty = new Byte64VariablesProperty(
                ServiceProxy.ResourceService.LoadString(Constants.s_text64BitsAllowed),
                dynamic, category, m_rasterGridObject.ConfigRaster,
                !m_rasterGridObject.Enabled, logicalValues);

            // The width rows come after the core and rate rows and are added in ascending width:
            // 8, 16, 32, 64.
            PropertyCollection.Add(Byte8VariablesProperty);
            PropertyCollection.Add(Byte16VariablesProperty);
            PropertyCollection.Add(Byte32VariablesProperty);
            PropertyCollection.Add(Byte64VariablesProperty);
        }

        /// <summary>
        /// Adds a single address row for software acquisition control. Hardware-controlled rasters
        /// take the distab path instead.
        /// </summary>
        private void FillTDM()
        {
            if (m_rasterGridObject.AcquisitionControl != EAcquisitionControl.SoftwareAcquisitionControl)
            {
                return;
            }

            string category = ServiceProxy.ResourceService.LoadString(Constants.s_textTDM);
            // This is a direct cast. A null value adds no TDM row.
            ITDM tdm = (ITDM)m_rasterGridObject.ConfigRaster.AcquisitionControlData;
            if (tdm == null)
            {
                return;
            }

            // Uses the same AddressProperty field and row class as the distab path, bound here to
            // the ITDM instance.
            AddressProperty = new AddressProperty(
                ServiceProxy.ResourceService.LoadString(Constants.s_textAddress),
                string.Empty, category, typeof(string), !m_rasterGridObject.Enabled,
                tdm, m_rasterGridObject.Configuration);

            PropertyCollection.Add(AddressProperty);
        }

        /// <summary>
        /// Builds the trigger category. The trigger is type-tested in the order timer, trace, stim
        /// event, start measurement, and the first match wins. Any other non-null trigger takes the
        /// hardware fallback. Rows are collected in fields first and then added in one fixed
        /// sequence at the end.
        /// </summary>
        private void FillTrigger()
        {
            // A raster with no trigger object gets no trigger category and no trigger-type row.
            if (m_rasterGridObject.ConfigRaster.Trigger == null)
            {
                return;
            }

            // Stays true only for the timer, trace and hardware-without-active-trigger cases. It
            // decides whether a trigger-type choice row is built from the values list.
            bool editable = true;
            String category;
            ArrayList values = new ArrayList();
            var trigger = m_rasterGridObject.ConfigRaster.Trigger;

            // The as-casts give null for non-matching kinds, so the if chain below picks exactly
            // one branch.
            var timerTrigger = trigger as ITimerTrigger;
            var traceTrigger = trigger as ITraceTrigger;
            var stimEvent = trigger as IStimEvent;
            var startMeasurementEvent = trigger as IStartMeasurementEvent;

            if (timerTrigger != null)
            {
                // The category is two resource strings joined with no separator between them.
                category = ServiceProxy.ResourceService.LoadString(Constants.s_textTimer) +
                                   ServiceProxy.ResourceService.LoadString(Constants.s_textTrigger);

                // Built from the timer trigger alone, without the configuration that other rows
                // receive.
                TriggerTimeProperty = new TriggerTimeProperty(
                    ServiceProxy.ResourceService.LoadString(Constants.s_textTriggerTime),
                    "Dynamic", category, typeof(string), !m_rasterGridObject.Enabled,
                    timerTrigger);

                // CurrentModelData can return null, in which case no timer id row is added.
                if (CurrentModelData?.XETK.IsMlEcuDevice == true)
                {
                    TimerIdProperty = new TimerIdProperty(
                        ServiceProxy.ResourceService.LoadString(Constants.s_textTriggerTimerId),
                        "Dynamic", category, typeof(string), !m_rasterGridObject.Enabled,
                        timerTrigger);
                }

                // The direct choice is always added first, so it is index 0 in the type row
                // whenever a type row is built.
                values.Add(ServiceProxy.ResourceService.LoadString(
                    Constants.s_textTriggerTypePrefix + ETriggerType.TriggerTypeDirect));
                // When SAF.HasNode reports the timer DisallowIndirect node, only the direct choice
                // is offered and no flag row is built, even if the raster's TriggerType is
                // indirect.
                if (SAF.HasNode("XCT.BLC.TimerTrigger.DisallowIndirect") == false)
                {
                    values.Add(ServiceProxy.ResourceService.LoadString(
                        Constants.s_textTriggerTypePrefix + ETriggerType.TriggerTypeIndirect));

                    // The flag row exists only while the raster is already indirect. Switching the
                    // type changes which rows are needed, so the grid needs a rebuild through
                    // Refresh to show or hide it.
                    if (m_rasterGridObject.ConfigRaster.TriggerType == ETriggerType.TriggerTypeIndirect)
                    {
                        TriggerFlagProperty = new TriggerFlagProperty(
                            ServiceProxy.ResourceService.LoadString(Constants.s_textTriggerFlag),
                            "Dynamic", category, typeof(string), !m_rasterGridObject.Enabled,
                            m_rasterGridObject.ConfigRaster);
                    }
                }
            }
            else if (traceTrigger != null)
            {

                category = ServiceProxy.ResourceService.LoadString(Constants.s_textTrace) +
                                  ServiceProxy.ResourceService.LoadString(Constants.s_textTrigger);

                // The address row is built for every trace trigger, including the dynamic trace
                // trigger.
                TriggerTraceAddressProperty = new TriggerTraceAddressProperty(
                    ServiceProxy.ResourceService.LoadString(Constants.s_textTriggerTraceAddress),
                    "Dynamic", category, typeof(string), !m_rasterGridObject.Enabled,
                    traceTrigger, m_rasterGridObject.ConfigRaster);

                // This is a reference comparison, because == on interface types compares
                // references. For the dynamic trace trigger, the value, flag and ECU id rows and
                // the type choices are all skipped.
                if (trigger != m_rasterGridObject.ConfigRaster.Trigger.Triggers.GetDynamicTraceTrigger())
                {
                    // The by-value switch is read from the raster collection's ConfigData triggers
                    // and controls whether the value row exists.
                    if (m_rasterGridObject.ConfigRaster.ConfigRasters.ConfigData.Triggers.TraceTriggerByValue)
                    {
                        TriggerTraceValueProperty = new TriggerTraceValueProperty(
                            ServiceProxy.ResourceService.LoadString(Constants.s_textTriggerTraceValue),
                            "Dynamic", category, typeof(string), !m_rasterGridObject.Enabled,
                            traceTrigger, m_rasterGridObject.ConfigRaster);
                    }

                    // Builds the type choices the same way as the timer branch, but checks the
                    // trace-specific DisallowIndirect node.
                    values.Add(ServiceProxy.ResourceService.LoadString(
                        Constants.s_textTriggerTypePrefix + ETriggerType.TriggerTypeDirect));
                    if (SAF.HasNode("XCT.BLC.TraceTrigger.DisallowIndirect") == false)
                    {
                        values.Add(ServiceProxy.ResourceService.LoadString(
                            Constants.s_textTriggerTypePrefix + ETriggerType.TriggerTypeIndirect));

                        if (m_rasterGridObject.ConfigRaster.TriggerType == ETriggerType.TriggerTypeIndirect)
                        {
                            TriggerFlagProperty = new TriggerFlagProperty(
                                ServiceProxy.ResourceService.LoadString(Constants.s_textTriggerFlag),
                                "Dynamic", category, typeof(string), !m_rasterGridObject.Enabled,
                                m_rasterGridObject.ConfigRaster);
                        }
                    }

                    // Read once into a local so the null check and the later use see the same
                    // result. CurrentModelData walks the chain again on every read.
                    IModelData modelData = CurrentModelData;
                    if ((modelData != null) && (modelData.VisualParameters.TriggerLayout.TraceTrigger.ECUIdSupported == true))
                    {
                        // The ECU id row is offered only when tracing by address. Worked case:
                        // by-value off, ECUIdSupported true, indirect type, node absent. The rows
                        // added are then type, flag, trace address, ECU id, in that order.
                        if (!m_rasterGridObject.ConfigRaster.Trigger.Triggers.TraceTriggerByValue)
                        {
                            // This constructor takes no Type argument, unlike the other trace
                            // rows.
                            TriggerTraceEcuIdProperty = new TriggerTraceEcuIdProperty(
                                ServiceProxy.ResourceService.LoadString("Text.RasterEditor.EcuId"),
                                "Dynamic", category, !m_rasterGridObject.Enabled, traceTrigger, m_rasterGridObject.ConfigRaster);
                        }
                    }
                }
            }
            else if (stimEvent != null)
            {
                // Stim events get a single event-number row and no trigger-type choice.
                editable = false;

                category = ServiceProxy.ResourceService.LoadString(Constants.s_textStim);
                TriggerStimEventProperty = new TriggerStimEventProperty(
                    ServiceProxy.ResourceService.LoadString(Constants.s_textStimEventNumber),
                    "Dynamic", category, typeof(string), !m_rasterGridObject.Enabled,
                    stimEvent, m_rasterGridObject.ConfigRaster);
            }
            else if (startMeasurementEvent != null)
            {
                // Handled like stim events: one event-number row and no type row.
                editable = false;

                category = ServiceProxy.ResourceService.LoadString(Constants.s_textStartMeasurement);
                TriggerStartMeasurementProperty = new TriggerStartMeasurementProperty(
                    ServiceProxy.ResourceService.LoadString(Constants.s_textStartMeasurementEventNumber),
                    "Dynamic", category, typeof(string), !m_rasterGridObject.Enabled,
                    startMeasurementEvent, m_rasterGridObject.ConfigRaster);
            }
            else //fallback means no trigger assigned to raster, falling back to hardware
            {
                // The category is the hardware text joined to the trigger text.
                category = ServiceProxy.ResourceService.LoadString(Constants.s_textHW) +
                           ServiceProxy.ResourceService.LoadString(Constants.s_textTrigger);

                // With no active hardware trigger, both choices are offered. There is no
                // DisallowIndirect check on this path.
                if (m_rasterGridObject.ConfigRaster.ActiveHardwareTrigger == null)
                {
                    values.Add(ServiceProxy.ResourceService.LoadString(
                        Constants.s_textTriggerTypePrefix + ETriggerType.TriggerTypeDirect));
                    values.Add(ServiceProxy.ResourceService.LoadString(
                        Constants.s_textTriggerTypePrefix + ETriggerType.TriggerTypeIndirect));

                    if (m_rasterGridObject.ConfigRaster.TriggerType == ETriggerType.TriggerTypeIndirect)
                    {
                        TriggerFlagProperty = new TriggerFlagProperty(
                            ServiceProxy.ResourceService.LoadString(Constants.s_textTriggerFlag),
                            "Dynamic", category, typeof(string), !m_rasterGridObject.Enabled,
                            m_rasterGridObject.ConfigRaster);
                    }
                }
                else
                {
                    // An active hardware trigger leaves nothing to choose, so both the type row
                    // and the flag row are left out.
                    editable = false;
                    TriggerFlagProperty = null;
                }
            }

            if (editable)
            {
                // The type row binds to ConfigRaster, so choosing an entry acts on the raster's
                // TriggerType and not on the trigger object.
                TriggerTypeProperty =
                    new TriggerTypeProperty(ServiceProxy.ResourceService.LoadString(Constants.s_textTriggerType),
                        "Dynamic", category, m_rasterGridObject.ConfigRaster, !m_rasterGridObject.Enabled, values);
            }
            else
            {
                TriggerTypeProperty = null;
            }

            // The add order is fixed whatever branch ran: type, flag, time, timer id, trace
            // address, trace value, ECU id, stim event, start measurement. Only fields set in this
            // pass are non-null after CleanUp.
            if (TriggerTypeProperty != null)
            {
                PropertyCollection.Add(TriggerTypeProperty);
            }

            if (TriggerFlagProperty != null)
            {
                PropertyCollection.Add(TriggerFlagProperty);
            }

            if (TriggerTimeProperty != null)
            {
                PropertyCollection.Add(TriggerTimeProperty);
            }

            if (TimerIdProperty != null)
            {
                PropertyCollection.Add(TimerIdProperty);
            }

            if (TriggerTraceAddressProperty != null)
            {
                PropertyCollection.Add(TriggerTraceAddressProperty);
            }

            if (TriggerTraceValueProperty != null)
            {
                PropertyCollection.Add(TriggerTraceValueProperty);
            }

            if (TriggerTraceEcuIdProperty != null)
            {
                PropertyCollection.Add(TriggerTraceEcuIdProperty);
            }

            if (TriggerStimEventProperty != null)
            {
                PropertyCollection.Add(TriggerStimEventProperty);
            }

            if (TriggerStartMeasurementProperty != null)
            {
                PropertyCollection.Add(TriggerStartMeasurementProperty);
            }
        }

        /// <summary>
        /// Builds the one-line trigger text for ToString. Null, the dynamic hardware trigger and
        /// the dynamic trace trigger all give an empty string. The other kinds format localized
        /// templates with hex numbers.
        /// </summary>
        private string GetTriggerProperty()
        {
            ITrigger trigger = m_rasterGridObject.ConfigRaster.Trigger;

            // The dynamic triggers are compared by reference against the ConfigData trigger
            // collection.
            if ((trigger == null) ||
                (trigger == m_rasterGridObject.ConfigRaster.ConfigRasters.ConfigData.Triggers.GetDynamicHardwareTrigger()) ||
                (trigger == m_rasterGridObject.ConfigRaster.ConfigRasters.ConfigData.Triggers.GetDynamicTraceTrigger()))
            {
                return string.Empty;
            }
            var timerTrigger = trigger as ITimerTrigger;
            var traceTrigger = trigger as ITraceTrigger;
            var stimEvent = trigger as IStimEvent;
            var startMeasurementEvent = trigger as IStartMeasurementEvent;
            if (timerTrigger != null)
            {
                // When the device is an ML ECU device, the timer id text comes first. It is
                // formatted with trigger.ID before the time template is appended.
                var strTrigger = "";

                if (CurrentModelData?.XETK.IsMlEcuDevice == true)
                {
                    strTrigger += string.Format(ServiceProxy.ResourceService.LoadString(Constants.s_textTimerId),
                                    trigger.ID);
                }

                // With a direct type, or with indirect disallowed, only the time template is used,
                // even if TriggerType says indirect. The combined string is then formatted once
                // more with Time.
                if ((m_rasterGridObject.ConfigRaster.TriggerType == ETriggerType.TriggerTypeDirect) ||
                    (SAF.HasNode("XCT.BLC.TimerTrigger.DisallowIndirect")))
                {
                    strTrigger += ServiceProxy.ResourceService.LoadString(Constants.s_textTime);
                    return string.Format(strTrigger, ((ITimerTrigger)trigger).Time);
                }
                
                // The indirect template receives the time and the raster's TriggerFlag as hex, as
                // two format arguments.
                strTrigger += ServiceProxy.ResourceService.LoadString(Constants.s_textTimerIndirect);
                return string.Format(strTrigger, ((ITimerTrigger)trigger).Time,
                                    ServiceProxy.GetHexString(m_rasterGridObject.ConfigRaster.TriggerFlag));
            }
            if (traceTrigger != null)
            {
                // By-value tracing takes precedence: the text shows TriggerValue as hex, and
                // TriggerType is not consulted.
                if (m_rasterGridObject.ConfigRaster.ConfigRasters.ConfigData.Triggers.TraceTriggerByValue)
                {
                    return string.Format(ServiceProxy.ResourceService.LoadString(Constants.s_textTraceByValue),
                                    ServiceProxy.GetHexString(traceTrigger.TriggerValue));
                }
                // As in the timer case, a disallowed indirect mode forces the direct text showing
                // only the trace address.
                if ((m_rasterGridObject.ConfigRaster.TriggerType == ETriggerType.TriggerTypeDirect) ||
                    (SAF.HasNode("XCT.BLC.TraceTrigger.DisallowIndirect")))
                {
                    return string.Format(ServiceProxy.ResourceService.LoadString(Constants.s_textTraceDirect),
                                    ServiceProxy.GetHexString(traceTrigger.TriggerAddress));
                }
                return string.Format(ServiceProxy.ResourceService.LoadString(Constants.s_textTraceIndirect),
                                    ServiceProxy.GetHexString(traceTrigger.TriggerAddress),
                                    ServiceProxy.GetHexString(m_rasterGridObject.ConfigRaster.TriggerFlag));
            }
            // Stim and start-measurement events each show their EventNumber as hex in their own
            // template.
            if (stimEvent != null)
            {
                return string.Format(ServiceProxy.ResourceService.LoadString(Constants.s_textStimEventInfo),
                                ServiceProxy.GetHexString(stimEvent.EventNumber));
            }

            if (startMeasurementEvent != null)
            {
                return string.Format(ServiceProxy.ResourceService.LoadString(Constants.s_textStartMeasurementEventInfo),
                                ServiceProxy.GetHexString(startMeasurementEvent.EventNumber));
            }

            // Reached only for a non-null trigger of none of the four kinds, which is the hardware
            // fallback that FillTrigger also handles.
            if (m_rasterGridObject.ConfigRaster.TriggerType == ETriggerType.TriggerTypeDirect)
            {
                return ServiceProxy.ResourceService.LoadString(Constants.s_textDirectTriggered);
            }
            // With no active hardware trigger, the flag text and the hex TriggerFlag are joined
            // with one space. With an active one, the fixed indirect text is returned.
            if (m_rasterGridObject.ConfigRaster.ActiveHardwareTrigger == null)
            {
                return string.Format("{0} {1}", ServiceProxy.ResourceService.LoadString(Constants.s_textFlag),
                    ServiceProxy.GetHexString(m_rasterGridObject.ConfigRaster.TriggerFlag));
            }
            return ServiceProxy.ResourceService.LoadString(Constants.s_textIndirectTriggered);
        }

        /// <summary>
        /// Adds bypass rows only when both conditions hold: a device-adaptation raster and hardware
        /// acquisition control. If either one differs, nothing is added.
        /// </summary>
        private void FillBypass()
        {
            if ((m_rasterGridObject.ConfigRaster.RasterType != ERasterType.DeviceAdaptationRasterType) ||
                (m_rasterGridObject.AcquisitionControl != EAcquisitionControl.HardwareAcquisitionControl))
            {
                return;
            }
            // Adding an enum to a string appends the member name, so the resource key is the
            // prefix followed by DeviceAdaptationRasterType.
            string category = ServiceProxy.ResourceService.LoadString(Constants.s_textRasterTypePrefix +
                                                                      ERasterType.DeviceAdaptationRasterType);
            // A device-adaptation raster without a Bypass object gets no bypass category.
            IBypass bypass = m_rasterGridObject.ConfigRaster.Bypass;
            if (bypass == null)
            {
                return;
            }
            BypassOutputAddressProperty = new BypassOutputAddressProperty(ServiceProxy.ResourceService.LoadString(Constants.s_textBypassAddress),
                    "Dynamic", category, typeof(string), !m_rasterGridObject.Enabled,
                    bypass, m_rasterGridObject.Configuration);
            BypassOutputSizeProperty = new BypassOutputSizeProperty(ServiceProxy.ResourceService.LoadString(Constants.s_textBypassSize),
                    "Dynamic", category, typeof(string), !m_rasterGridObject.Enabled,
                    bypass, m_rasterGridObject.Configuration);
            PropertyCollection.Add(BypassOutputAddressProperty);
            PropertyCollection.Add(BypassOutputSizeProperty);
        }

        /// <summary>
        /// Gives null when any link in the chain throws, for example a missing configuration.
        /// Callers here check the result before use.
        /// </summary>
        private IModelData CurrentModelData
        {
            get
            {
                // Any exception along the chain, including a NullReferenceException from a null
                // link, turns into null.
                try
                {
                    return m_rasterGridObject.ConfigRaster.ConfigRasters.ConfigData.Configuration.ModelData;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The list is replaced before the model-data check. Without model data or features it
        /// stays empty but non-null, so RegisterEvents sees an empty loop.
        /// </summary>
        private void FillConfigFeatures()
        {
            m_configFeatureProperties = new List<DynamicPropertyList>();

            var modelData = CurrentModelData;
            if (modelData != null && modelData.VisualParameters.RasterLayout.ConfigFeatures != null)
            {
                String category = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.ConfigFeatures");
                foreach (var configFeature in modelData.VisualParameters.RasterLayout.ConfigFeatures)
                {
                    // Read on every pass. A null trigger fails the is-check, so the supplementary
                    // distab feature is also hidden when no trigger is set.
                    ITrigger trigger = m_rasterGridObject.ConfigRaster.Trigger;
                    if (configFeature.Key == "use_supplementary_distab" && !(trigger is ITraceTrigger))
                    {
                        //use_supplementary_distab is disabled in non-trace mode
                        continue;
                    }

                    // Each feature row goes into both PropertyCollection and the list. The list is
                    // the only way RegisterEvents and DeRegisterEvents can reach these rows.
                    var configFeatureProperty = CreateRasterConfigFeature(configFeature, category);
                    PropertyCollection.Add(configFeatureProperty);
                    m_configFeatureProperties.Add(configFeatureProperty);
                }
            }
        }

        private void FillDaqPackedMode()
        {
            // Without model data, packed mode is treated as unsupported.
            if (CurrentModelData?.A2LExport.DaqPackedModeSupported != true)
            {
                return;
            }

            // The enabled row and the category share one resource key, so the category title and
            // the row name show the same text.
            String enabledName = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.DaqPackedMode");
            String sampleCountName = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.DaqPackedMode.SampleCount");
            String category = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.DaqPackedMode");

            // Index 0 holds the disabled text and index 1 the enabled text. This is the reverse of
            // the Yes-first order used by the bit-width rows.
            ArrayList values = new ArrayList();
            values.Add(ServiceProxy.ResourceService.LoadString(Constants.s_textRasterDisabled));
            values.Add(ServiceProxy.ResourceService.LoadString(Constants.s_textRasterEnabled));
            DaqPackedModeEnabled = new DaqPackedModeEnabledProperty(
                enabledName, "Dynamic",
                category, m_rasterGridObject.ConfigRaster, !m_rasterGridObject.Enabled, values);

            // The sample count row is added in every case that passes the support check, whatever
            // the enabled row currently shows.
            DaqPackedModeSampleCount = new DaqPackedModeSampleCount(
                sampleCountName,
                "Dynamic", category, typeof(string), !m_rasterGridObject.Enabled,
                m_rasterGridObject.ConfigRaster);

            PropertyCollection.Add(DaqPackedModeEnabled);
            PropertyCollection.Add(DaqPackedModeSampleCount);
        }

        /// <summary>
        /// Converts an IRasterConfigFeature to a property that can be presented in a PropertyGrid.
        /// </summary>
        /// <param name="configFeature">ConfigFeature description</param>
        /// <param name="category">Category name</param>
        /// <returns>RasterConfigFeatureProperty which can be added to PropertyCollection</returns>
        private RasterConfigFeatureProperty CreateRasterConfigFeature(IRasterConfigFeature configFeature, String category)
        {
            // Parallel lists: entry i of keys is the raw value key, and entry i of values is its
            // localized name. Two feature values give keys [k0, k1] and names [name0, name1]. A
            // feature with no values gives two empty lists.
            List<String> keys = new List<string>();
            List<String> values = new List<string>();
            foreach (var configValue in configFeature.Values)
            {
                keys.Add(configValue.Key);
                values.Add(ServiceProxy.ResourceService.LoadString(configValue.Name));
            }
            // The display name is localized, while configFeature.Key is passed unchanged so the
            // row can address the raster's feature by its key.
            return new RasterConfigFeatureProperty(ServiceProxy.ResourceService.LoadString(configFeature.Name), configFeature.Key,
                "Dynamic", category,
                m_rasterGridObject.ConfigRaster, !m_rasterGridObject.Enabled, values, keys);
        }

        /// <summary>
        /// Attaches the forwarding handler to each row field that is set, and to every config
        /// feature row. Rows not listed here, such as the remaining-count, raster performance,
        /// bit-width and DaqPackedMode-free rows, are not connected to OnPropertyValueChanged.
        /// </summary>
        private void RegisterEvents()
        {
            if (AddressProperty != null)
            {
                AddressProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }
            if (AddressCountProperty != null)
            {
                AddressCountProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }
            if (OutputAddressProperty != null)
            {
                OutputAddressProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }
            if (OutputSizeProperty != null)
            {
                OutputSizeProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }

            if (Distab17AddressProperty != null)
            {
                Distab17AddressProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }
            if (Distab17AddressCountProperty != null)
            {
                Distab17AddressCountProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }
            if (Distab17OutputAddressProperty != null)
            {
                Distab17OutputAddressProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }
            if (Distab17OutputSizeProperty != null)
            {
                Distab17OutputSizeProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }

            if (TriggerTimeProperty != null)
            {
                TriggerTimeProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }

            if (TimerIdProperty != null)
            {
                TimerIdProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }

            if (TriggerTraceAddressProperty != null)
            {
                TriggerTraceAddressProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }
            if (TriggerTraceValueProperty != null)
            {
                TriggerTraceValueProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }
            if (TriggerTraceEcuIdProperty != null)
            {
                TriggerTraceEcuIdProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }

            if (TriggerFlagProperty != null)
            {
                TriggerFlagProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }
            if (TriggerTypeProperty != null)
            {
                TriggerTypeProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }

            if (TriggerStimEventProperty != null)
            {
                TriggerStimEventProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }

            if (TriggerStartMeasurementProperty != null)
            {
                TriggerStartMeasurementProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }

            if (BypassOutputAddressProperty != null)
            {
                BypassOutputAddressProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }
            if (BypassOutputSizeProperty != null)
            {
                BypassOutputSizeProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }

            if (PerformanceCoreProperty != null)
            {
                PerformanceCoreProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }
            if (PerformanceVariablesProperty != null)
            {
                PerformanceVariablesProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }
            if (PerformanceBytesProperty != null)
            {
                PerformanceBytesProperty.OnPropertyValueChanged += OnPropertyValueChanged;
            }

            // Iterates the list built in FillConfigFeatures, so only features added to
            // PropertyCollection in this pass are subscribed.
            if (m_configFeatureProperties != null)
            {
                foreach (var configFeature in m_configFeatureProperties)
                {
                    configFeature.OnPropertyValueChanged += OnPropertyValueChanged;
                }
            }

            if (DaqPackedModeEnabled != null)
            {
                DaqPackedModeEnabled.OnPropertyValueChanged += OnPropertyValueChanged;
            }

            if (DaqPackedModeSampleCount != null)
            {
                DaqPackedModeSampleCount.OnPropertyValueChanged += OnPropertyValueChanged;
            }
        }

        /// <summary>
        /// Detaches from the rows still held in the fields. On the Refresh path, CleanUp has
        /// already nulled most of them, so those checks find null.
        /// </summary>
        private void DeRegisterEvents()
        {
            if (AddressProperty != null)
            {
                AddressProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }
            if (AddressCountProperty != null)
            {
                AddressCountProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }
            if (OutputAddressProperty != null)
            {
                OutputAddressProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }
            if (OutputSizeProperty != null)
            {
                OutputSizeProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }

            if (Distab17AddressProperty != null)
            {
                Distab17AddressProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }
            if (Distab17AddressCountProperty != null)
            {
                Distab17AddressCountProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }
            if (Distab17OutputAddressProperty != null)
            {
                Distab17OutputAddressProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }
            if (Distab17OutputSizeProperty != null)
            {
                Distab17OutputSizeProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }

            if (TriggerTimeProperty != null)
            {
                TriggerTimeProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }

            if (TimerIdProperty != null)
            {
                TimerIdProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }

            if (TriggerTraceAddressProperty != null)
            {
                TriggerTraceAddressProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }
            if (TriggerTraceValueProperty != null)
            {
                TriggerTraceValueProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }
            if (TriggerTraceEcuIdProperty != null)
            {
                TriggerTraceEcuIdProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }

            if (TriggerFlagProperty != null)
            {
                TriggerFlagProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }
            if (TriggerTypeProperty != null)
            {
                TriggerTypeProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }

            if (BypassOutputAddressProperty != null)
            {
                BypassOutputAddressProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }
            if (BypassOutputSizeProperty != null)
            {
                BypassOutputSizeProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }

            if (PerformanceCoreProperty != null)
            {
                PerformanceCoreProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }
            if (PerformanceVariablesProperty != null)
            {
                PerformanceVariablesProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }
            if (PerformanceBytesProperty != null)
            {
                PerformanceBytesProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
            }

            if (m_configFeatureProperties != null)
            {
                foreach (var configFeature in m_configFeatureProperties)
                {
                    // The as-cast skips list entries of any other row type. For matching entries,
                    // both the value-changed and the refresh-request handlers are removed.
                    var configFeatureProperty = configFeature as RasterConfigFeatureProperty;
                    if (configFeatureProperty != null)
                    {
                        configFeatureProperty.OnPropertyValueChanged -= OnPropertyValueChanged;
                        configFeatureProperty.RefreshRequest -= OnRefreshRequest;
                    }
                }
            }

            if (DaqPackedModeEnabled != null)
            {
                DaqPackedModeEnabled.OnPropertyValueChanged -= OnPropertyValueChanged;
            }

            if (DaqPackedModeSampleCount != null)
            {
                DaqPackedModeSampleCount.OnPropertyValueChanged -= OnPropertyValueChanged;
            }
        }

        /// <summary>
        /// The changed row and its new value are ignored, and only the bare notification is passed
        /// on. The null check avoids invoking an event that has no subscribers.
        /// </summary>
        private void OnPropertyValueChanged(DynamicProperty property, object value)
        {
            if (ValueChanged != null)
            {
                ValueChanged.Invoke();
            }
        }

        /// <summary>
        /// Asks the owning grid object to rebuild its type descriptor, the path that can recreate
        /// this row set.
        /// </summary>
        private void OnRefreshRequest()
        {
            m_rasterGridObject.RefreshTypeDescriptor();
        }

        /// <summary>
        /// Returns the trigger summary from GetTriggerProperty. For a raster with no trigger or
        /// with a dynamic trigger, this is an empty string.
        /// </summary>
        public override string ToString()
        {
            return GetTriggerProperty();
        }

        void IDisposable.Dispose()
        {
        }

        /// <summary>
        /// Parameterless signature used by ValueChanged, so handlers get no detail about which row
        /// changed.
        /// </summary>
        internal delegate void ValueChangedDelegate();
    }
}
