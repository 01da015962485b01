/*
 * Configures an FETK device from the application's device list, and optionally lets dual-mode ETK
 * devices (those whose EtkId is 162 or 164) be chosen alongside FETKs. The dual-mode ETK list is
 * built lazily from appInfo and cached until ResetASAP2DataModel clears it. That list is fed,
 * together with the FETK DeviceList, into app data creation, device selection and the A2L
 * selection IDs. Validation accepts a model with no FETK entries only when dual mode is allowed
 * and ETK entries exist. Device-type checks fall back to the ETK rules in that case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorsavel.ETKA2LHandler;
using Dorsavel.HWConfiguration.Framework;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Initializer for communication objects.
    /// </summary>
    [OHIMetaObjectId("{a721a82a-fe00-41c9-81a5-48944220028c}")]
    public class FETKDeviceInitializer : ETKInitializerBase<ETK_XETK_DEVICESFETK>, IItemIdentifierSupport
    {
        private ETK_XETK_DEVICESETK[] _dualModeEtkList = null;
        /// <summary>
        /// EtkId values that mark an ETK as dual-mode; IsDmEtk compares them case-sensitively
        /// against the parameter value.
        /// </summary>
        private readonly List<string> _dmEtkIdentifiers;

        public FETKDeviceInitializer():base(OhiDeviceType.eFastEtk)
        {
            _dmEtkIdentifiers = new List<string>(new [] { "162", "164" });
        }

        /// <summary>
        /// Filters appInfo's ETK list down to dual-mode devices on first access and caches the
        /// array; later reads return the same array until ResetASAP2DataModel sets the cache back
        /// to null.
        /// </summary>
        private ETK_XETK_DEVICESETK[] DualModeDeviceList
        {
            get
            {
                if (_dualModeEtkList == null)
                {
                    var data = new List<ETK_XETK_DEVICESETK>(appInfo.GetDeviceList<ETK_XETK_DEVICESETK>());
                    data.RemoveAll(device => !IsDmEtk(device));
                    _dualModeEtkList = data.ToArray();
                }
                return _dualModeEtkList;
            }
        }

        /// <summary>
        /// Only the first config pair whose PARAMETER equals "EtkId" (ignoring case) decides; a
        /// device with no such pair is not dual-mode. For example, EtkId "164" gives true and "163"
        /// gives false.
        /// </summary>
        private bool IsDmEtk(ETK_XETK_DEVICESETK device)
        {
            foreach (var p in device.XETK_CONFIG_PAIRS)
            {
                if (p.PARAMETER.Equals("EtkId", StringComparison.CurrentCultureIgnoreCase))
                    return _dmEtkIdentifiers.Contains(p.VALUE);
            }
            return false;
        }

        protected override bool ResetASAP2DataModel()
        {
            bool result = base.ResetASAP2DataModel();
            // Dropping the cache after the base reset makes the next DualModeDeviceList read
            // rebuild from the reset application data.
            _dualModeEtkList = null;
            return result;
        }

        public override string GetResourceRequest()
        {
            return ResourceRequestHandler.GetResourceRequestEthernetBus();
        }

        protected override bool UpdateFromSearchResultDictionary(Dictionary<string, string> searchResultDict)
        {
            return SearchResultHandler.ExtractItemIdentifier(this, searchResultDict);
        }

        /// <summary>
        /// With no FETK entries, the model passes only if app contents exist, dual mode is allowed
        /// and at least one ETK entry is present; every other empty-FETK case throws
        /// NoFETKDefinitionFound.
        /// </summary>
        protected override void DeviceSpecificChecks(ETK_XETK_DATA dataModel)
        {
            if (dataModel.ETK_XETK_DEVICES.FETKS == null || dataModel.ETK_XETK_DEVICES.FETKS.Length == 0)
            {
                var appInfoContents = appInfo.Contents;
                if (appInfoContents != null && appInfoContents.FETKFunctionality.DataModelUtilization.ETKDualModeAllowed)
                {
                    if (dataModel.ETK_XETK_DEVICES.ETKS == null || dataModel.ETK_XETK_DEVICES.ETKS.Length == 0)
                    {
                        throw new ApplicationException(XETKStringTable.NoFETKDefinitionFound);
                    }
                }
                else
                {
                    throw new ApplicationException(XETKStringTable.NoFETKDefinitionFound);
                }
            }
        }

        /// <summary>
        /// Returns the first FETK's DISPLAY_NAME only when it is non-empty and differs from the
        /// application's DeviceType; otherwise null.
        /// </summary>
        protected override string GetDisplayName()
        {
            var dataModel = this.GetDataModelAccess();

            XETKApplicationInformation xetkAppInfoContents = appInfo.Contents;

            if (xetkAppInfoContents != null &&
                dataModel.ETK_XETK_DEVICES.FETKS != null &&
                dataModel.ETK_XETK_DEVICES.FETKS.Length > 0 &&
                !String.IsNullOrEmpty(dataModel.ETK_XETK_DEVICES.FETKS[0].DISPLAY_NAME) &&
                !xetkAppInfoContents.DeviceType.Equals(dataModel.ETK_XETK_DEVICES.FETKS[0].DISPLAY_NAME))
            {
                return dataModel.ETK_XETK_DEVICES.FETKS[0].DISPLAY_NAME;
            }
            return null;
        }

        protected override bool NeedsResourceRequest()
        {
            return true;
        }

        protected override Dictionary<string, string> GetIniFileEntryDictionary()
        {
            // Starts from the default entries of the A1B_XETK section, then sets DEVICE_TYPE to
            // 0x5100 for FETK.
            var returnDictionary = PerformDefaultIniEntryCreation(@"Devices\XETK\a1b_XETK.ini", "A1B_XETK");
            DeviceIniFileHandler.SetIniValue(returnDictionary, "DEVICE_TYPE", "0x5100", true);
            return returnDictionary;
        }

        /// <summary>
        /// Takes the text between the last '/' and the last ':'. For "a/SYS:1" startPos is 1 and
        /// endPos is 5, so Substring(2, 3) yields "SYS". A '/' at index 0, no ':' after the '/', or
        /// either character missing gives "". A null uriName throws NullReferenceException.
        /// </summary>
        public static string GetSystemName(string uriName)
        {
            var systemName = "";
            var startPos = uriName.LastIndexOf("/");
            var endPos = uriName.LastIndexOf(":");

            if (startPos > 0 && endPos > startPos)
            {
                systemName = uriName.Substring(startPos + 1, endPos - startPos - 1);
            }


            return systemName;
        }

        /// <summary>
        /// If any FETK entries exist, only FETK IDs count; otherwise the ID is checked against the
        /// ETK devices via ETKDeviceInitializer.
        /// </summary>
        protected override bool IsValidDeviceType(ETK_XETK_DEVICES allDevices, ulong deviceRef)
        {
           if (allDevices.FETKS != null && allDevices.FETKS.Length != 0)
               return IsValidForFetks(allDevices, deviceRef);

           return ETKDeviceInitializer.IsValidForEtks(allDevices, deviceRef);
        }

        /// <summary>
        /// Linear search of the FETK entries for a matching DEVICE_ID; a null or empty FETK array
        /// gives false.
        /// </summary>
        public static bool IsValidForFetks(ETK_XETK_DEVICES allDevices, ulong deviceRef)
        {
            if (allDevices.FETKS == null || allDevices.FETKS.Length == 0)
                return false;

            foreach (var fd in allDevices.FETKS)
                if (fd.DEVICE_ID == deviceRef)
                    return true;

            return false;
        }

        protected override string CreateAppDataModel()
        {
            // The INI keys are computed first so that CreateAppData receives the DEVICE_TYPE
            // override along with both device lists.
            var keys = this.GetIniFileEntryDictionary();
            return appInfo.CreateAppData<ETK_XETK_DEVICESFETK, ETK_XETK_DEVICESETK>(DeviceList,DualModeDeviceList, keys);
        }

        protected override void AddDeviceSelectionCapability(VisualizationMediator mediator, ParameterGroup parameterGroup)
        {
            this.AddDeviceSelectionCapability(DeviceList, DualModeDeviceList, mediator, parameterGroup);
        }

        protected override string HandleDeviceSelection(string dataModelXml)
        {
            return HandleDeviceSelection(dataModelXml, "FETK", "ETK");
        }

        protected override void SetDeviceName(string xmlRootNode)
        {
        }

        /// <summary>
        /// Builds a new array on each read, with FETK IDs first and dual-mode ETK IDs after them;
        /// duplicate IDs are kept.
        /// </summary>
        public override ulong[] A2LSelectionDeviceIDs
        {
            get {
                var deviceList = new List<ulong>();
                foreach (var device in DeviceList)
                {
                    deviceList.Add(device.DEVICE_ID);
                }
                foreach (var device in DualModeDeviceList)
                {
                    deviceList.Add(device.DEVICE_ID);
                }
                return deviceList.ToArray();
            }
        }

        protected override Func<ETK_XETK_DEVICESFETK, ulong> DeviceIdProvider => d => d.DEVICE_ID;

    }
}
