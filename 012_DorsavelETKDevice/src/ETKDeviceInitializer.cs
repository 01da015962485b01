using Dorsavel.ETKA2LHandler;
using Dorsavel.HWConfiguration.Framework;
using System;
using System.Collections.Generic;
using System.Xml.XPath;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// class ETKDeviceInitializer for etk factory driver
    /// </summary>
    [OHIMetaObjectId("{DAAB21AD-E124-413d-8FC3-064FCCEB4AB0}")]
    public class ETKDeviceInitializer : ETKInitializerBase<ETK_XETK_DEVICESETK>
    {
        /// <summary>
        /// Creates ETKDeviceInitializer.
        /// </summary>
        public ETKDeviceInitializer()
            : base(OhiDeviceType.ETK)
        {
        }

        /// <summary>
        /// Device specific checks for ETK Device Initializer.
        /// </summary>
        /// <param name="dataModel">Current data model.</param>
        protected override void DeviceSpecificChecks(ETK_XETK_DATA dataModel)
        {
            // At least one device definition is required; an empty list stops initialisation with
            // an exception, while a null list fails earlier when its Length is read.
            if (dataModel.ETK_XETK_DEVICES.ETKS.Length == 0)
            {
                throw new ApplicationException(XETKStringTable.NoETKDefinitionFound);
            }
        }

        /// <summary>
        /// Determines whether [needs resource request].
        /// </summary>
        /// <returns>Does this ETK needs resource access.</returns>
        protected override bool NeedsResourceRequest()
        {
            // This device type never takes part in resource access negotiation.
            return false;
        }

        /// <summary>Gets dictionary of key-value pairs used in ini file.</summary>
        /// <returns>
        /// <see cref="Dictionary{TKey, TValue}"/> of ini file entries.
        /// </returns>
        protected override Dictionary<string, string> GetIniFileEntryDictionary()
        {
            // The A2L entries are collected first, so the defaults below are added on top of them.
            Dictionary<string, string> iniFileContent = GetIniFileEntriesFromA2L();

            // When the device ini file cannot supply its section, these built-in defaults are used
            // instead.
            if (!DeviceIniFileHandler.SetIniFileContent(iniFileContent, "Devices\\ETKC\\etkc_1b.ini", "ETKC_1B"))
            {
                // Dictionary.Add throws on a duplicate key, so if the A2L entries already contain
                // any of these names this block fails instead of overwriting them.
                iniFileContent.Add("LPT", "1");
                iniFileContent.Add("ETK", "A");
                iniFileContent.Add("FLASH_TIMEOUT", "120");
                iniFileContent.Add("SET_SH7055MCM_PROG_TIMEOUT", "25");
                iniFileContent.Add("SET_USER_MODE", "0x434C4943");
                iniFileContent.Add("IRQ", "7");
                iniFileContent.Add("DAMC4 Compatible", "Yes");
                iniFileContent.Add("Raster limit", "enabled");
            }
            return iniFileContent;
        }

        /// <summary>
        /// Gets the resource request.
        /// </summary>
        /// <returns>
        /// Resource request.
        /// </returns>
        public override string GetResourceRequest()
        {
            return ResourceRequestHandler.GetResourceRequestStaticEtkBus();
        }

        /// <summary>
        /// Gets the name of the display.
        /// </summary>
        /// <returns>Display name.</returns>
        protected override string GetDisplayName()
        {
            // A device name is shown only when the first definition has a non-empty display name
            // that differs from the device type. Otherwise null is returned.
            ETK_XETK_DATA dataModel = GetDataModelAccess();
            XETKApplicationInformation applicationInformation = appInfo.Contents;
            if (applicationInformation != null && dataModel.ETK_XETK_DEVICES.ETKS != null && dataModel.ETK_XETK_DEVICES.ETKS.Length > 0 && !String.IsNullOrEmpty(dataModel.ETK_XETK_DEVICES.ETKS[0].DISPLAY_NAME)
                && !applicationInformation.DeviceType.Equals(dataModel.ETK_XETK_DEVICES.ETKS[0].DISPLAY_NAME))
            {
                return dataModel.ETK_XETK_DEVICES.ETKS[0].DISPLAY_NAME;
            }
            return null;
        }

        /// <summary>
        /// Checks if DeviceType is valid.
        /// </summary>
        /// <param name="allDevices">Data model.</param>
        /// <param name="deviceRef">Device type.</param>
        /// <returns>Is valid.</returns>
        protected override bool IsValidDeviceType(ETK_XETK_DEVICES allDevices, ulong deviceRef)
        {
            return IsValidForEtks(allDevices, deviceRef);
        }

        /// <summary>
        /// Determines whether DeviceRef is valid?.
        /// </summary>
        /// <param name="allDevices">The model of the devices which will be used.</param>
        /// <param name="deviceRef">Value to be checked.</param>
        /// <returns>
        /// True, if value was found.
        /// </returns>
        public static bool IsValidForEtks(ETK_XETK_DEVICES allDevices, ulong deviceRef)
        {
            // A null or empty device list never validates any id.
            if (allDevices.ETKS == null || allDevices.ETKS.Length == 0)
            {
                return false;
            }
            foreach (ETK_XETK_DEVICESETK newEtk in allDevices.ETKS)
            {
                // The match is exact on DEVICE_ID, and the first matching entry is enough.
                if (newEtk.DEVICE_ID == deviceRef)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates the application data model.
        /// </summary>
        ///<returns>XML version of the application data model</returns>
        protected override string CreateAppDataModel()
        {
            // The application data is created with no device entries, so only the ini settings go
            // into it.
            ETK_XETK_DEVICESETK[] values = new ETK_XETK_DEVICESETK[0];
            Dictionary<string, string> iniFileContent = GetIniFileEntryDictionary();
            string appData = appInfo.CreateAppData(values, iniFileContent);
            return appData;
        }

        /// <summary>
        /// Updates the application data model specific.
        /// </summary>
        /// <param name="hwcParameters">The hwc parameters.</param>
        /// <returns>
        /// Updated dataModelXml.
        /// </returns>
        protected override string UpdateAppDataModelSpecific(string hwcParameters)
        {
            return hwcParameters;
        }

        /// <summary>
        /// Adds the device selection capability.
        /// </summary>
        /// <param name="mediator">The visualization mediator, the ECU XML.</param>
        /// <param name="parameterGroup">The ECU XPath and oldValue.</param>
        protected override void AddDeviceSelectionCapability(VisualizationMediator mediator, ParameterGroup parameterGroup)
        {
        }

        /// <summary>
        /// Handles the device selection. Check data model is valid.
        /// </summary>
        /// <param name="dataModelXml">The data model XML.</param>
        /// <returns>
        /// A usable data model.
        /// </returns>
        protected override string HandleDeviceSelection(string dataModelXml)
        {
            return dataModelXml;
        }

        /// <summary>
        /// Gets the A2L selection device IDs.
        /// </summary>
        /// <value>
        /// The A2L selection device IDs.
        /// </value>
        public override ulong[] A2LSelectionDeviceIDs
        {
            // An empty array is returned, so no device ids are offered for A2L selection.
            get { return new ulong[] { }; }
        }

        /// <summary>Gets the device identifier provider function for etk.</summary>
        /// <value>The device identifier provider function.</value>
        protected override Func<ETK_XETK_DEVICESETK, ulong> DeviceIdProvider
        {
            get
            {
                return d => d.DEVICE_ID;
            }
        }
    }
}
