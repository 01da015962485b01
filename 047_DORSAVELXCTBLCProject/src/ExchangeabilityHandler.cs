using System;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Encapsulator for exchangeable device handling.
    /// </summary>
    public class ExchangeabilityHandler
    {
        private IDevice device;

        private HAC.Project.IHardwareDevice hwDevice; //< Hardware device the configuration of which was updated during adaptation, export and rescan

        /// <summary>
        /// Initializes a new instance of the ExchangeabilityHandler class.
        /// </summary>
        /// <param name="device">Device that should be handled.</param>
        public ExchangeabilityHandler(IDevice device)
        {
            this.device = device;
            // The hardware device is captured once here for CheckExchangeability.
            // SetUtilizedDeviceName reads device.HardwareDevice again on each call.
            this.hwDevice = device.HardwareDevice;
        }

        #region Adaptation services        
        /// <summary>
        /// Sets up the device data model to hold the actual exchangeability information.
        /// </summary>
        /// <param name="data">The extended ETK/XETK data model</param>
        public void AdaptDataModel(ETK_XETK_DATA data)
        {
            IModel model = WorkspaceProxy.Workspace.GetModel(device.ModelIdentifier);
            ulong extension = model.ModelData.XETK.ExtensionId;
            SetExtension(data, extension);
        }

        /// <summary>
        /// Set the given extension to the data structure.
        /// </summary>
        /// <param name="data">The extended ETK/XETK data model</param>
        /// <param name="extension">Extension number</param>
        void SetExtension(ETK_XETK_DATA data, ulong extension)
        {
            // Only a configuration with exactly one ETK or exactly one XETK is changed. The ETK
            // branch wins if both match; otherwise nothing is written.
            if (data.ETK_XETK_DEVICES.ETKS != null && data.ETK_XETK_DEVICES.ETKS.Length == 1)
            {
                SetEtkExtension(data, extension);
            }
            else if (data.ETK_XETK_DEVICES.XETKS != null && data.ETK_XETK_DEVICES.XETKS.Length == 1)
            {
                SetXetkExtension(data, extension);
            }
        }

        /// <summary>
        /// Set the given extension to the data structure of ETK-X device.
        /// </summary>
        /// <param name="data">The extended ETK/XETK data model</param>
        /// <param name="extension">Extension number</param>
        void SetEtkExtension(ETK_XETK_DATA data, ulong extension)
        {
            foreach (ETK_XETK_DEVICESETKCONFIG config in data.ETK_XETK_DEVICES.ETKS[0].XETK_CONFIG_PAIRS)
            {
                // ETK devices keep the extension under "HardwAdvId", the same key
                // GetUtilizationIdIndex reads back. Every matching pair is overwritten.
                if (config.PARAMETER.Equals("HardwAdvId"))
                {
                    config.VALUE = extension.ToString();
                }
            }
        }

        /// <summary>
        /// Set the given extension to the data structure of DORSAVEL Interface device.
        /// </summary>
        /// <param name="data">The extended ETK/XETK data model</param>
        /// <param name="extension">Extension number</param>
        void SetXetkExtension(ETK_XETK_DATA data, ulong extension)
        {
            foreach (ETK_XETK_DEVICESXETKCONFIG config in data.ETK_XETK_DEVICES.XETKS[0].XETK_CONFIG_PAIRS)
            {
                // XETK devices use the "Extension" key instead.
                if (config.PARAMETER.Equals("Extension"))
                {
                    config.VALUE = extension.ToString();
                }
            }
        }

        /// <summary>
        /// Sets the name of the utilized device to be displayed.
        /// </summary>
        public void SetUtilizedDeviceName()
        {
            string utilizedDeviceName = GetUtilizedDeviceName(device.HardwareDevice);
            // Type and Name are both set to the utilized name, so a later call with the same
            // result changes nothing.
            if (device.Name != utilizedDeviceName)
            {
                device.Type = utilizedDeviceName;
                device.Name = device.Type;
            }
        }

        /// <summary>
        /// Returns the utilized device name using the given hardware device.
        /// </summary>
        /// <param name="hwDevice">The hardware device the utilized device name should the returned for.</param>
        string GetUtilizedDeviceName(HAC.Project.IHardwareDevice hwDevice)
        {
            // A utilized name is only built when the configured id is below the hardware's own
            // extension. Equal ids show the plain hardware type.
            ulong utilizationID = GetUtilizationID(hwDevice);
            // mark only if exchangeability was applied
            if (utilizationID < hwDevice.ExtensionID)
            {
                HAC.Project.EDeviceType type = hwDevice.EtkDeviceType;
                // Device types not listed below look the model up under "Type".
                string deviceTypeName = "Type"; // assume to use the normal type
                if (type == HAC.Project.EDeviceType.eDORSAVEL_Interface || type == HAC.Project.EDeviceType.eETKX)
                {
                    deviceTypeName = "XETK";
                }
                else if (type == HAC.Project.EDeviceType.eExchangeableETK)
                {
                    deviceTypeName = "FETK";
                }
                else if (type == HAC.Project.EDeviceType.eExchangeableETK_M)
                {
                    deviceTypeName = "FETKM";
                }
                else if (type == HAC.Project.EDeviceType.eExchangeableXETK_M)
                {
                    deviceTypeName = "XETKM";
                }
                else if (type == HAC.Project.EDeviceType.eMicronectETK)
                {
                    deviceTypeName = "METK";
                }

                IModel model = WorkspaceProxy.Workspace.GetModel(deviceTypeName, hwDevice.BaseID, utilizationID);
                // If no matching model is found, the plain hardware type is returned.
                if (model != null)
                {
                    string utilizedName = ServiceProxy.ResourceService.LoadString("Text.Device.UtilizedName");
                    return string.Format(utilizedName, hwDevice.HardwareType, model.ModelData.XETK.Name);
                }
            }
            return hwDevice.HardwareType;
        }
        #endregion

        #region Export and rescan services
        /// <summary>
        /// Get the extension / utilization id.
        /// </summary>
        /// <param name="device">Hardware device of which the utilization id should be retrieved.</param>
        ulong GetUtilizationID(HAC.Project.IHardwareDevice device)
        {
            ulong utilizationID = device.ExtensionID;
            // Without a current configuration, or without an ETK entry carrying "HardwAdvId", the
            // hardware's own ExtensionID is used.
            if (device.CurrentConfiguration == null)
            {
                return utilizationID;
            }

            // ETK-X - devices
            if (device.CurrentConfiguration.ETK_XETK_DEVICES.ETKS != null && device.CurrentConfiguration.ETK_XETK_DEVICES.ETKS.Length > 0)
            {
                int foundIndex = GetUtilizationIdIndex(device.CurrentConfiguration.ETK_XETK_DEVICES.ETKS[0].XETK_CONFIG_PAIRS);
                if (foundIndex >= 0) // 'must not' be -1
                {
                    // ulong.Parse throws when the stored value is not a non-negative integer that
                    // fits into ulong.
                    utilizationID = ulong.Parse(device.CurrentConfiguration.ETK_XETK_DEVICES.ETKS[0].XETK_CONFIG_PAIRS[foundIndex].VALUE);
                }
            }

            // DORSAVEL - devices have no utilized device id

            return utilizationID;
        }

        int GetUtilizationIdIndex(ETK_XETK_DEVICESETKCONFIG[] etkDeviceConfigs)
        {
            // Returns the index of the first "HardwAdvId" pair, or -1 when there is none.
            for (int iter = 0; iter < etkDeviceConfigs.Length; ++iter)
            {
                ETK_XETK_DEVICESETKCONFIG valuePair = etkDeviceConfigs[iter];
                if (valuePair.PARAMETER.Equals("HardwAdvId"))
                {
                    return iter;
                }
            }
            return -1;
        }

        #endregion

        /// <summary>
        /// Get the exchangeability state of the extended model.
        /// </summary>
        /// <param name="configuration">Configuration to check</param>
        public ExchangeabilityState CheckExchangeability(IConfiguration configuration)
        {
            // Without a hardware device nothing can match.
            if (hwDevice == null)
            {
                return ExchangeabilityState.eIncompatible;
            }

            BLC.Model.IModelData modelData = configuration.ModelData;
            ulong xetkBaseId = modelData.XETK.BaseId;
            ulong xetkExtensionId = modelData.XETK.ExtensionId;
            ulong hardwBaseId = hwDevice.BaseID;
            ulong hardwExtensionId = hwDevice.ExtensionID;

            // The same base id is required. An equal extension is exact, a higher hardware
            // extension can stand in for the model, and a lower one cannot. Example: a model with
            // base 5 and extension 2 is exchangeable with hardware base 5 extension 3, and
            // incompatible with extension 1.
            if (hardwBaseId == xetkBaseId)
            {
                if (hardwExtensionId == xetkExtensionId)
                {
                    return ExchangeabilityState.eExact;
                }
                else if (hardwExtensionId > xetkExtensionId)
                {
                    return ExchangeabilityState.eExchangeable;
                }
                else
                {
                    return ExchangeabilityState.eIncompatible;
                }
            }

            return ExchangeabilityState.eIncompatible;
        }
    }
}
