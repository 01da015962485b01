/*
 * Configures one multilink XETK slave device whose data model must carry a specific ML_ECU index.
 * The base class receives that index once through its constructor. Eight thin subclasses, each
 * registered under its own meta-object ID, fix the index to a value from 1 to 8.
 * DeviceSpecificChecks enforces the index, and GetIniFileEntryDictionary copies the model's index
 * into ML_ECU_ID. The other members mirror the single-XETK initializer but read the XETKMS list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Dorsavel.ETKA2LHandler;
using Dorsavel.HWConfiguration.Framework;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Base class for device initializers of XETKm types always uses the given ml ecu id
    /// </summary>
    public class XETKMDeviceInitializerBase : ETKInitializerBase<ETK_XETK_DEVICESXETKM>, IItemIdentifierSupport
    {
        /// <summary>
        /// The value that ML_ECU_DATA.INDEX in the data model must equal. It is fixed at
        /// construction and never changed.
        /// </summary>
        private readonly int _requiredMlEcuId;

        /// <summary>
        /// Every subclass ends up with eDEV_XETK_SLAVE; only the required index differs.
        /// </summary>
        public XETKMDeviceInitializerBase(int requiredMlEcuId) : base(OhiDeviceType.eDEV_XETK_SLAVE)
        {
            _requiredMlEcuId = requiredMlEcuId;
        }

        #region ETKInitializerBase
        public override string GetResourceRequest()
        {
            return ResourceRequestHandler.GetResourceRequestStaticEthernetBus();
        }

        protected override Func<ETK_XETK_DEVICESXETKM, ulong> DeviceIdProvider { get { return d => d.DEVICE_ID; } }

        protected override bool UpdateFromSearchResultDictionary(Dictionary<string, string> searchResultDict)
        {
            return SearchResultHandler.ExtractItemIdentifier(this, searchResultDict);
        }
        #endregion

        #region Template Methods
        protected override void DeviceSpecificChecks(ETK_XETK_DATA dataModel)
        {
            // The checks run in this order so that TP_BLOB and ML_ECU_DATA are known to be
            // non-null before INDEX is read.
            if (dataModel.ETK_XETK_DEVICES.XETKMS.Length == 0)
            {
                throw new ArgumentException(XETKStringTable.NoXETKMDefinitionFound);
            }
            if (dataModel.TP_BLOB == null || dataModel.TP_BLOB.ML_ECU_DATA == null)
            {
                throw new ArgumentException(XETKStringTable.MlEcuIdMustBeDefined);
            }

            // Example: a model with INDEX 2, loaded by XETKMDeviceInitializer3, fails with the
            // message formatted from 2 and 3.
            if (dataModel.TP_BLOB.ML_ECU_DATA.INDEX != _requiredMlEcuId)
            {
                throw new ArgumentException(string.Format(XETKStringTable.WrongMlEcuIdDefined, dataModel.TP_BLOB.ML_ECU_DATA.INDEX, _requiredMlEcuId));
            }
        }

        protected override string GetDisplayName()
        {
            var eTK_XETK_DATA = GetDataModelAccess();
            var applicationInformation = appInfo.Contents;

            // Only the first entry, XETKMS[0], supplies the name. The null test on
            // applicationInformation comes before Equals, so Equals is never called on a null
            // reference.
            if (eTK_XETK_DATA.ETK_XETK_DEVICES.XETKMS != null && eTK_XETK_DATA.ETK_XETK_DEVICES.XETKMS.Length > 0)
            {
                // Same rule as the single-device initializer: a null appInfo.Contents yields null.
                if (!string.IsNullOrEmpty(eTK_XETK_DATA.ETK_XETK_DEVICES.XETKMS[0].DISPLAY_NAME)
                    && applicationInformation != null
                    && !applicationInformation.DeviceType.Equals(eTK_XETK_DATA.ETK_XETK_DEVICES.XETKMS[0].DISPLAY_NAME))
                {
                    return eTK_XETK_DATA.ETK_XETK_DEVICES.XETKMS[0].DISPLAY_NAME;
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
            // Unlike the single-device initializer, the last argument here is true.
            DeviceIniFileHandler.SetIniValue(iniDictionary, "DEVICE_TYPE", "0x5300", true);

            var eTK_XETK_DATA = GetDataModelAccess();
            // ML_ECU_ID is written only for a positive index. With no TP_BLOB, no ML_ECU_DATA or
            // INDEX 0, the dictionary keeps whatever the default creation produced. The value
            // comes from the data model, not from _requiredMlEcuId; for INDEX 4 the entry is "4".
            if (eTK_XETK_DATA.TP_BLOB != null && eTK_XETK_DATA.TP_BLOB.ML_ECU_DATA != null && eTK_XETK_DATA.TP_BLOB.ML_ECU_DATA.INDEX > 0)
            {
                var index = eTK_XETK_DATA.TP_BLOB.ML_ECU_DATA.INDEX;
                DeviceIniFileHandler.SetIniValue(iniDictionary, "ML_ECU_ID", index.ToString(), true);
            }

            return iniDictionary;
        }

        protected override bool IsValidDeviceType(ETK_XETK_DEVICES allDevices, ulong deviceRef)
        {
            if (allDevices.XETKMS == null || allDevices.XETKMS.Length == 0)
            {
                return false;
            }
            // Linear scan: the first XETKM whose DEVICE_ID equals deviceRef gives true. No match,
            // a null list or an empty list gives false.
            foreach (var device in allDevices.XETKMS)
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
            // Same selection path as the single-device initializer, but tagged "XETKM".
            return HandleDeviceSelection(dataModelXml, "XETKM");
        }

        #region Must be in sync in derived classes (copy from XETKMDeviceInitializer_A2L)

        protected override void SetDeviceName(string xmlRootNode) { }
        #endregion
        #endregion
    }

    /// <summary>
    /// Device initializer for the multilink device type XETKm_M1 (ML_ECU index 1).
    /// </summary>
    [OHIMetaObjectId("{D61DD034-E5F0-4A9A-9DC2-FCDEDFCE168B}")]
    public class XETKMDeviceInitializer1 : XETKMDeviceInitializerBase
    {
        /// <summary>
        /// Handed to the base constructor, so DeviceSpecificChecks then demands ML_ECU_DATA.INDEX
        /// 1.
        /// </summary>
        private const int MlEcuIndex = 1;

        public XETKMDeviceInitializer1()
            : base(MlEcuIndex)
        { }
    }

    /// <summary>
    /// Device initializer for the multilink device type XETKm_M2 (ML_ECU index 2).
    /// </summary>
    [OHIMetaObjectId("{CA9E9B82-A747-49CA-9530-C036E3951B94}")]
    public class XETKMDeviceInitializer2 : XETKMDeviceInitializerBase
    {
        private const int MlEcuIndex = 2;

        public XETKMDeviceInitializer2()
            : base(MlEcuIndex)
        { }
    }

    /// <summary>
    /// Device initializer for the multilink device type XETKm_M3 (ML_ECU index 3).
    /// </summary>
    [OHIMetaObjectId("{76E10031-EA0B-4174-AC9D-4637B266C577}")]
    public class XETKMDeviceInitializer3 : XETKMDeviceInitializerBase
    {
        private const int MlEcuIndex = 3;

        public XETKMDeviceInitializer3()
            : base(MlEcuIndex)
        { }
    }

    /// <summary>
    /// Device initializer for the multilink device type XETKm_M4 (ML_ECU index 4).
    /// </summary>
    [OHIMetaObjectId("{E5274DD3-0A2F-40F6-9E5B-E8EA7E682F4B}")]
    public class XETKMDeviceInitializer4 : XETKMDeviceInitializerBase
    {
        private const int MlEcuIndex = 4;

        public XETKMDeviceInitializer4()
            : base(MlEcuIndex)
        { }
    }

    /// <summary>
    /// Device initializer for the multilink device type XETKm_M5 (ML_ECU index 5).
    /// </summary>
    [OHIMetaObjectId("{6AE47F6B-7C07-456C-BC9C-8E1EC8A3A33A}")]
    public class XETKMDeviceInitializer5 : XETKMDeviceInitializerBase
    {
        private const int MlEcuIndex = 5;

        public XETKMDeviceInitializer5()
            : base(MlEcuIndex)
        { }
    }

    /// <summary>
    /// Device initializer for the multilink device type XETKm_M6 (ML_ECU index 6).
    /// </summary>
    [OHIMetaObjectId("{EF765769-6968-4826-BE52-57F57B4F640B}")]
    public class XETKMDeviceInitializer6 : XETKMDeviceInitializerBase
    {
        private const int MlEcuIndex = 6;

        public XETKMDeviceInitializer6()
            : base(MlEcuIndex)
        { }
    }

    /// <summary>
    /// Device initializer for the multilink device type XETKm_M7 (ML_ECU index 7).
    /// </summary>
    [OHIMetaObjectId("{6AACCD7E-FFE7-43E0-9D8F-0DFE20DB9BCA}")]
    public class XETKMDeviceInitializer7 : XETKMDeviceInitializerBase
    {
        private const int MlEcuIndex = 7;

        public XETKMDeviceInitializer7()
            : base(MlEcuIndex)
        { }
    }

    /// <summary>
    /// Device initializer for the multilink device type XETKm_M8 (ML_ECU index 8).
    /// </summary>
    [OHIMetaObjectId("{8460FEAC-9C81-4059-B9C8-3C3B84B24267}")]
    public class XETKMDeviceInitializer8 : XETKMDeviceInitializerBase
    {
        /// <summary>
        /// The last of the eight variants. Each variant differs from the others only in this
        /// constant and its meta-object ID.
        /// </summary>
        private const int MlEcuIndex = 8;

        public XETKMDeviceInitializer8()
            : base(MlEcuIndex)
        { }
    }
}
