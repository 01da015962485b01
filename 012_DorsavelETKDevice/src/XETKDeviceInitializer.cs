/*
 * Configures a single XETK device from the XETK data model. DeviceSpecificChecks rejects a model
 * with no XETK entries, GetDisplayName reads only the first entry, and IsValidDeviceType accepts a
 * device reference only if some entry carries that DEVICE_ID. INI entries start from the XETK
 * template and then get DEVICE_TYPE set. Device selection goes through the two-argument overload
 * tagged "XETK".
 */
using Dorsavel.ETKA2LHandler;
using Dorsavel.HWConfiguration.Framework;
using System;
using System.Collections.Generic;

namespace Dorsavel.ETKDevice
{
    [OHIMetaObjectId("{D71DA9C2-3BB2-4a35-B22E-9B6FEF548CAF}")]
    public class XETKDeviceInitializer : ETKInitializerBase<ETK_XETK_DEVICESXETK>, IItemIdentifierSupport
    {
        public XETKDeviceInitializer() : base(OhiDeviceType.eDEV_XETK)
        {}

        /// <summary>
        /// Lets derived initializers reuse this behaviour under a different OhiDeviceType.
        /// </summary>
        protected XETKDeviceInitializer(OhiDeviceType deviceType) : base(deviceType) { }

        #region ETKInitializerBase
        public override string GetResourceRequest()
        {
            return ResourceRequestHandler.GetResourceRequestStaticEthernetBus();
        }

        /// <summary>
        /// Tells the generic base how to read the ID from an XETK entry.
        /// </summary>
        protected override Func<ETK_XETK_DEVICESXETK, ulong> DeviceIdProvider
        {
            get
            {
                return d => d.DEVICE_ID;
            }
        }

        protected override bool UpdateFromSearchResultDictionary(Dictionary<string, string> searchResultDict)
        {
            return SearchResultHandler.ExtractItemIdentifier(this, searchResultDict);
        }
        #endregion

        #region Template Methods

        protected override void DeviceSpecificChecks(ETK_XETK_DATA dataModel)
        {
            // An empty XETKS array fails here with ApplicationException, whereas the multilink
            // initializer throws ArgumentException for the same case.
            if (dataModel.ETK_XETK_DEVICES.XETKS.Length == 0)
            {
                throw new ApplicationException(XETKStringTable.NoXETKDefinitionFound);
            }
        }

        protected override string GetDisplayName()
        {
            var eTK_XETK_DATA = GetDataModelAccess();
            var applicationInformation = appInfo.Contents;
            // Only XETKS[0] is consulted. With DISPLAY_NAME "Front" and DeviceType "XETK" the
            // result is "Front"; with an empty DISPLAY_NAME it is null.
            if (applicationInformation != null && eTK_XETK_DATA.ETK_XETK_DEVICES.XETKS != null && eTK_XETK_DATA.ETK_XETK_DEVICES.XETKS.Length > 0)
            {
                // A name equal to the device type adds nothing, so null is returned and the
                // caller's default applies. As in the multilink variant, null appInfo.Contents
                // also yields null.
                if (!string.IsNullOrEmpty(eTK_XETK_DATA.ETK_XETK_DEVICES.XETKS[0].DISPLAY_NAME)
                    && !applicationInformation.DeviceType.Equals(eTK_XETK_DATA.ETK_XETK_DEVICES.XETKS[0].DISPLAY_NAME))
                {
                    return eTK_XETK_DATA.ETK_XETK_DEVICES.XETKS[0].DISPLAY_NAME;
                }
            }
            return null;
        }

        protected override bool NeedsResourceRequest()
        {
            return true;
        }

        protected override Dictionary<string, string> GetIniFileEntryDictionary()
        {
            var iniDictionary = PerformDefaultIniEntryCreation(@"Devices\XETK\a1b_XETK.ini", "A1B_XETK");
            // The last argument is false here, while the multilink initializer passes true for its
            // DEVICE_TYPE.
            DeviceIniFileHandler.SetIniValue(iniDictionary, "DEVICE_TYPE", "0x5000", false);
            return iniDictionary;
        }

        protected override bool IsValidDeviceType(ETK_XETK_DEVICES allDevices, ulong deviceRef)
        {
            if (allDevices.XETKS == null || allDevices.XETKS.Length == 0)
            {
                return false;
            }
            // Linear scan over the listed devices: with IDs 3 and 7, a deviceRef of 7 returns true
            // and 5 returns false.
            foreach (var device in allDevices.XETKS)
            {
                if (device.DEVICE_ID == deviceRef)
                {
                    return true;
                }
            }
            return false;
        }

        protected override string HandleDeviceSelection(string dataModelXml)
        {
            return HandleDeviceSelection(dataModelXml, "XETK");
        }

        #region Must be in sync in derived classes (copy from XETKDeviceInitializer_A2L)

        /// <summary>
        /// Empty override, so nothing is set from the root node for this device type.
        /// </summary>
        protected override void SetDeviceName(string xmlRootNode)
        {
        }

        #endregion
        #endregion
    }
}
