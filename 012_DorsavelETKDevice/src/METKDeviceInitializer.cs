/*
 * Supplies device initialization for the device type held in the data model's METKS array by
 * filling in the ETKInitializerBase template. The base type decides when these overrides run. They
 * supply a static Ethernet bus resource request, take the item identifier from a search result and
 * require at least one METKS entry. They also match device references against each entry's
 * DEVICE_ID.
 */
using System;
using System.Collections.Generic;
using Dorsavel.ETKA2LHandler;
using Dorsavel.QuaneRix;
using Dorsavel.HWConfiguration.Framework;

namespace Dorsavel.ETKDevice
{
    [OHIMetaObjectId("{D435E110-C187-4E53-9BD0-ACE33F96BDCF}")]
    public class METKDeviceInitializer : ETKInitializerBase<ETK_XETK_DEVICESMETK>, IItemIdentifierSupport
    {
        #region construction / destruction

        public METKDeviceInitializer()
            : base(OhiDeviceType.Metk)
        {
        }

        #endregion

        #region IDeviceInitializableHW
        
        public override String GetResourceRequest()
        {
            return ResourceRequestHandler.GetResourceRequestStaticEthernetBus();
        }
        #endregion

        /// <summary>
        /// Returns false when the search result has no SYSTEM_ADDRESS entry; the identifier is then
        /// not set.
        /// </summary>
        protected override bool UpdateFromSearchResultDictionary(Dictionary<string, string> searchResultDict)
        {
            return SearchResultHandler.ExtractItemIdentifier(this, searchResultDict);
        }

        protected override void DeviceSpecificChecks(ETK_XETK_DATA dataModel)
        {
            if (dataModel.ETK_XETK_DEVICES.METKS.Length == 0)
                throw new ApplicationException(XETKStringTable.NoMETKDefinitionFound);   
        }

        /// <summary>
        /// Only the first METKS entry is consulted. Its DISPLAY_NAME is returned only when it is
        /// non-empty and differs from the application information's DeviceType; otherwise the
        /// result is null, including when the application information has no contents.
        /// </summary>
        protected override string GetDisplayName()
        {
            ETK_XETK_DATA dataModel = GetDataModelAccess();
            XETKApplicationInformation appInfoContents = appInfo.Contents;
            if (appInfoContents != null && dataModel.ETK_XETK_DEVICES.METKS != null && dataModel.ETK_XETK_DEVICES.METKS.Length > 0)
            {
                if (!String.IsNullOrEmpty(dataModel.ETK_XETK_DEVICES.METKS[0].DISPLAY_NAME))
                {
                    if (!appInfoContents.DeviceType.Equals(dataModel.ETK_XETK_DEVICES.METKS[0].DISPLAY_NAME))
                    {
                        return dataModel.ETK_XETK_DEVICES.METKS[0].DISPLAY_NAME;
                    }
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
            const string RELATIVE_INI_FILE_PATH = @"Devices\XETK\a1b_XETK.ini";
            const string SECTION_NAME = "A1B_XETK";
            var iniFileEntryDictionary = PerformDefaultIniEntryCreation(RELATIVE_INI_FILE_PATH, SECTION_NAME);
            // Runs after the default entry creation so that DEVICE_TYPE is set in the dictionary
            // that step returned.
            DeviceIniFileHandler.SetIniValue(iniFileEntryDictionary, "DEVICE_TYPE", "0x5301FF00", true);
            return iniFileEntryDictionary;
        }

        /// <summary>
        /// A null or empty METKS array rejects every reference; otherwise the first entry whose
        /// DEVICE_ID equals deviceRef accepts it.
        /// </summary>
        protected override bool IsValidDeviceType(ETK_XETK_DEVICES allDevices, ulong deviceRef)
        {
            if (allDevices.METKS == null || allDevices.METKS.Length == 0)
                return false;
            foreach (ETK_XETK_DEVICESMETK device in allDevices.METKS)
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
            return HandleDeviceSelection(dataModelXml, "METK", null);
        }

        protected override Func<ETK_XETK_DEVICESMETK, ulong> DeviceIdProvider => d => d.DEVICE_ID;
    }
}
