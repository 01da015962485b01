/*
 * Configures FETK-M devices, each bound to one fixed ML ECU index. The shared base takes that
 * index in its constructor, and eight sealed-in variants pass 1 through 8, each with its own
 * meta-object ID. The index is used twice: validation requires the data model's TP_BLOB
 * ML_ECU_DATA.INDEX to equal it, and the INI entries publish it as ML_ECU_ID next to DEVICE_TYPE
 * 0x5400. Device-type checks and device selection consider only FETKM entries.
 */
using System;
using System.Collections.Generic;
using Dorsavel.ETKA2LHandler;
using Dorsavel.HWConfiguration.Framework;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Initializer for communication objects.
    /// </summary>
    public class FETKMDeviceInitializerBase : ETKInitializerBase<ETK_XETK_DEVICESFETKM>, IItemIdentifierSupport
    {
        /// <summary>
        /// The ML ECU index this initializer accepts, fixed per subclass and never changed after
        /// construction.
        /// </summary>
        private readonly int _requiredMlEcuId;

        protected FETKMDeviceInitializerBase(int requiredMlEcuId)
            : base(OhiDeviceType.eFastEtkM)
        {
            _requiredMlEcuId = requiredMlEcuId;
        }

        public override string GetResourceRequest()
        {
            return ResourceRequestHandler.GetResourceRequestEthernetBus();
        }

        protected override bool UpdateFromSearchResultDictionary(Dictionary<string, string> searchResultDict)
        {
            return SearchResultHandler.ExtractItemIdentifier(this, searchResultDict);
        }

        protected override void DeviceSpecificChecks(ETK_XETK_DATA dataModel)
        {
            // Checks run in order: FETKM entries exist, ML ECU data exists, and then its index
            // matches. Each failure throws ArgumentException with its own message. For example,
            // FETKMDeviceInitializer3 given INDEX 2 reports WrongMlEcuIdDefined formatted with 2
            // and 3.
            if (dataModel.ETK_XETK_DEVICES.FETKMS.Length == 0)
                throw new ArgumentException(XETKStringTable.NoFETKMDefinitionFound);

            if (dataModel.TP_BLOB == null || dataModel.TP_BLOB.ML_ECU_DATA == null)
                throw new ArgumentException(XETKStringTable.MlEcuIdMustBeDefined);

            if (dataModel.TP_BLOB.ML_ECU_DATA.INDEX != _requiredMlEcuId)
                throw new ArgumentException(string.Format(XETKStringTable.WrongMlEcuIdDefined,
                                                           dataModel.TP_BLOB.ML_ECU_DATA.INDEX, _requiredMlEcuId));
        }

        /// <summary>
        /// Returns the first FETKM's DISPLAY_NAME only when it is non-empty and differs from the
        /// application's DeviceType; otherwise null.
        /// </summary>
        protected override string GetDisplayName()
        {
            var dataModel = this.GetDataModelAccess();

            XETKApplicationInformation xetkAppInfoContents = appInfo.Contents;

            if (xetkAppInfoContents != null &&
                dataModel.ETK_XETK_DEVICES.FETKMS != null &&
                dataModel.ETK_XETK_DEVICES.FETKMS.Length > 0 &&
                !String.IsNullOrEmpty(dataModel.ETK_XETK_DEVICES.FETKMS[0].DISPLAY_NAME) &&
                !xetkAppInfoContents.DeviceType.Equals(dataModel.ETK_XETK_DEVICES.FETKMS[0].DISPLAY_NAME))
            {
                return dataModel.ETK_XETK_DEVICES.FETKMS[0].DISPLAY_NAME;
            }
            return null;
        }

        protected override bool NeedsResourceRequest()
        {
            return true;
        }

        protected override Dictionary<string, string> GetIniFileEntryDictionary()
        {
            // Uses the standard XETK INI file; the overload below lets derived classes supply a
            // different relative path.
            return GetIniFileEntryDictionary(@"Devices\XETK\a1b_XETK.ini");
        }

        /// <summary>
        /// Fills the A1B_XETK section defaults from relativePath, then sets DEVICE_TYPE 0x5400 and
        /// ML_ECU_ID to this initializer's index, for example "4" for FETKMDeviceInitializer4.
        /// </summary>
        protected Dictionary<string, string> GetIniFileEntryDictionary(string relativePath)
        {
            var returnDictionary = PerformDefaultIniEntryCreation(relativePath, "A1B_XETK");
            DeviceIniFileHandler.SetIniValue(returnDictionary, "DEVICE_TYPE", "0x5400", true);
            DeviceIniFileHandler.SetIniValue(returnDictionary, "ML_ECU_ID", _requiredMlEcuId.ToString(),
                                         true);
            return returnDictionary;
        }

        /// <summary>
        /// Linear search of the FETKM entries only; a null or empty array gives false.
        /// </summary>
        protected override bool IsValidDeviceType(ETK_XETK_DEVICES allDevices, ulong deviceRef)
        {
            if (allDevices.FETKMS == null || allDevices.FETKMS.Length == 0)
                return false;

            foreach (var fd in allDevices.FETKMS)
                if (fd.DEVICE_ID == deviceRef)
                    return true;

            return false;
        }

        protected override string HandleDeviceSelection(string dataModelXml)
        {
            // Passes null as the second device kind, since this initializer offers no secondary
            // device list.
            return HandleDeviceSelection(dataModelXml, "FETKM", null);
        }

        protected override void SetDeviceName(string xmlRootNode)
        {
        }

        protected override Func<ETK_XETK_DEVICESFETKM, ulong> DeviceIdProvider => d => d.DEVICE_ID;
    }

    /// <summary>
    /// Binds ML ECU index 1; variants 2 through 8 below differ only in their index and meta-object
    /// ID.
    /// </summary>
    [OHIMetaObjectId("{96633962-fe03-0195-b856-320c0f4a4307}")]
    public class FETKMDeviceInitializer1 : FETKMDeviceInitializerBase
    {
        private const int MlEcuIndex = 1;

        public FETKMDeviceInitializer1()
            : base(MlEcuIndex)
        {
        }
    }

    [OHIMetaObjectId("{ed0d5001-fe03-02f8-8ac0-2c18500b6e9b}")]
    public class FETKMDeviceInitializer2 : FETKMDeviceInitializerBase
    {
        private const int MlEcuIndex = 2;

        public FETKMDeviceInitializer2()
            : base(MlEcuIndex)
        {
        }
    }

    [OHIMetaObjectId("{8E7E392F-FE03-03E8-BED7-68EFE75AB641}")]
    public class FETKMDeviceInitializer3 : FETKMDeviceInitializerBase
    {
        private const int MlEcuIndex = 3;

        public FETKMDeviceInitializer3()
            : base(MlEcuIndex)
        {
        }
    }

    [OHIMetaObjectId("{305162B0-FE03-046C-B8D9-39C2FDA11B28}")]
    public class FETKMDeviceInitializer4 : FETKMDeviceInitializerBase
    {
        private const int MlEcuIndex = 4;

        public FETKMDeviceInitializer4()
            : base(MlEcuIndex)
        {
        }
    }

    [OHIMetaObjectId("{0C42F58C-FE03-056D-8F80-BE37315F7881}")]
    public class FETKMDeviceInitializer5 : FETKMDeviceInitializerBase
    {
        private const int MlEcuIndex = 5;

        public FETKMDeviceInitializer5()
            : base(MlEcuIndex)
        {
        }
    }

    [OHIMetaObjectId("{6866E5BF-FE03-06EA-A268-192D34755706}")]
    public class FETKMDeviceInitializer6 : FETKMDeviceInitializerBase
    {
        private const int MlEcuIndex = 6;

        public FETKMDeviceInitializer6()
            : base(MlEcuIndex)
        {
        }
    }

    [OHIMetaObjectId("{9275F12C-FE03-072F-A1E4-9C3CB64C0359}")]
    public class FETKMDeviceInitializer7 : FETKMDeviceInitializerBase
    {
        private const int MlEcuIndex = 7;

        public FETKMDeviceInitializer7()
            : base(MlEcuIndex)
        {
        }
    }

    [OHIMetaObjectId("{9FCA15A2-FE03-0855-BD1A-8CAC0BD18E53}")]
    public class FETKMDeviceInitializer8 : FETKMDeviceInitializerBase
    {
        private const int MlEcuIndex = 8;

        public FETKMDeviceInitializer8()
            : base(MlEcuIndex)
        {
        }
    }
}
