/*
 * System-level initializer for XETK slaves that selects no device. It accepts no device reference
 * and offers no device IDs or selection capability. It builds an empty application data model and
 * passes HWC parameters through unchanged. Its INI entries come from the A2L data plus a
 * DEVICE_TYPE entry.
 */
using Dorsavel.ETKA2LHandler;
using Dorsavel.HWConfiguration.Framework;
using System;
using System.Collections.Generic;

namespace Dorsavel.ETKDevice
{
    [OHIMetaObjectId("{1F3AED1A-74A8-4C00-B36E-DD1FE7B8412E}")]
    public class XETKMSystemInitializer : ETKInitializerBase<ETK_XETK_DEVICESXETKM>
    {
        public XETKMSystemInitializer() : base(OhiDeviceType.eSYS_XETK_SLAVE)
        {
        }

        /// <summary>
        /// The finalizer clears HasValidDataModel when the object is collected.
        /// </summary>
        ~XETKMSystemInitializer()
        {
            HasValidDataModel = false;
        }

        #region ETKInitializerBase
        public override string GetResourceRequest()
        {
            // Uses the general Ethernet bus request rather than the static one that the device
            // initializers use.
            return ResourceRequestHandler.GetResourceRequestEthernetBus();
        }

        protected override Func<ETK_XETK_DEVICESXETKM, ulong> DeviceIdProvider { get { return d => d.DEVICE_ID; } }
#endregion

        #region Template Methods

        protected override string GetDisplayName()
        {
            return null;
        }

        protected override bool NeedsResourceRequest()
        {
            return false;
        }

        protected override Dictionary<string, string> GetIniFileEntryDictionary()
        {
            var iniDictionary = GetIniFileEntriesFromA2L();
            // Dictionary.Add throws ArgumentException if the A2L entries already contain
            // DEVICE_TYPE, unlike the SetIniValue calls in the device initializers.
            iniDictionary.Add("DEVICE_TYPE", "0x5300");
            return iniDictionary;
        }

        protected override bool IsValidDeviceType(ETK_XETK_DEVICES allDevices, ulong deviceRef)
        {
            // No device reference is ever accepted.
            return false;
        }

        protected override string CreateAppDataModel()
        {
            return "";
        }

        protected override string UpdateAppDataModelSpecific(string hwcParameters)
        {
            return hwcParameters;
        }

        protected override void AddDeviceSelectionCapability(VisualizationMediator mediator, ParameterGroup parameterGroup) { }

        protected override string HandleDeviceSelection(string dataModelXml)
        {
            // should not happen, because no ETK behind
            return "";
        }

        /// <summary>
        /// Each read returns a new empty array.
        /// </summary>
        public override ulong[] A2LSelectionDeviceIDs { get { return new ulong[] {}; } }
        #endregion
    }
}
