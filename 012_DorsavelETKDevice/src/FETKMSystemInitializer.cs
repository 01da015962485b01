/*
 * Represents an FETK-M system as a whole rather than a single device. It reports no display name,
 * no resource request, no valid device types and no A2L selection IDs. Its app data model and
 * device selection output are empty strings, and hardware configuration parameters pass through
 * unchanged. Its INI entries come from the A2L file plus DEVICE_TYPE 0x5400. The finalizer marks
 * the data model invalid.
 */
using System;
using System.Collections.Generic;
using Dorsavel.ETKA2LHandler;
using Dorsavel.HWConfiguration.Framework;


namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Initializer for a FETK_M system.
    /// </summary>
    [OHIMetaObjectId("{239efd70-fe01-4412-9302-20f2e2d71d31}")]
    public class FETKMSystemInitializer : ETKInitializerBase<ETK_XETK_DEVICESFETKM>
    {
        public FETKMSystemInitializer()
            : base(OhiDeviceType.eFastEtkMSystem)
        {

        }

        /// <summary>
        /// Clears the base's valid-data-model flag when the object is finalized.
        /// </summary>
        ~FETKMSystemInitializer()
        {
            base.HasValidDataModel = false;
        }

        public override string GetResourceRequest()
        {
            return ResourceRequestHandler.GetResourceRequestEthernetBus();
        }

        protected override string GetDisplayName()
        {
            return null;
        }

        /// <summary>
        /// Unlike the FETK and FETK-M device initializers, the system initializer asks for no
        /// resource.
        /// </summary>
        protected override bool NeedsResourceRequest()
        {
            return false;
        }

        protected override Dictionary<string, string> GetIniFileEntryDictionary()
        {
            var ini = this.GetIniFileEntriesFromA2L();
            // Dictionary.Add throws ArgumentException if the A2L-derived entries already contain
            // DEVICE_TYPE.
            ini.Add("DEVICE_TYPE", "0x5400");
            return ini;
        }


        protected override bool IsValidDeviceType(ETK_XETK_DEVICES allDevices, ulong deviceRef)
        {
            return false;
        }

        protected override string CreateAppDataModel()
        {
            return "";
        }

        /// <summary>
        /// Returns the hardware configuration parameters unchanged.
        /// </summary>
        protected override string UpdateAppDataModelSpecific(string hwcParameters)
        {
            return hwcParameters;
        }

        protected override void AddDeviceSelectionCapability(VisualizationMediator mediator,
                                                             ParameterGroup parameterGroup)
        {

        }

        protected override string HandleDeviceSelection(string dataModelXml)
        {
            return "";
        }

        public override ulong[] A2LSelectionDeviceIDs { get { return new ulong[0]; } }

        protected override Func<ETK_XETK_DEVICESFETKM, ulong> DeviceIdProvider => d => d.DEVICE_ID;

    }
}
