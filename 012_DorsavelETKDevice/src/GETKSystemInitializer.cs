/*
 * Holds the global GETK configuration, whose only shown content is an IP address stored in the
 * configuration data model. The initializer builds a visualization with one required IPv4 input
 * bound to the same configuration path it reads. HasValidDataModel follows the result of
 * installing that visualization. Building the INI entries registers the initializer in
 * GETKSystemCollection, which lets GETK device initializers later find it, add its GETK entries to
 * their own, and call SetIPAddress. A stored IP address overrides the default in the
 * GETK_IP_ADDRESS INI entry.
 */
using System;
using System.Collections.Generic;
using Dorsavel.ETKA2LHandler;
using Dorsavel.Base.Shared;
using Dorsavel.HWConfiguration.Framework;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Initializer for global XETK configuration/information.
    /// </summary>
    [OHIMetaObjectId("{d14f6faf-a020-4fec-95ce-9ad1511eacc9}")]
    public class GETKSystemInitializer : GETKInitializerBase
    {
        /// <summary>
        /// Key of the HWC display parameter, also formatted into the configuration XPath that holds
        /// the IP address.
        /// </summary>
        private const string IpAddress = "IP_ADDRESS";

        /// <summary>
        /// Registry key under which this system is stored in GETKSystemCollection; by default the
        /// instance ID.
        /// </summary>
        public virtual string InitializerId => this.InstanceId;

        public GETKSystemInitializer()
            : base(OhiDeviceType.eGlobalEtkInfo)
        {
            base.HasValidDataModel = true;
        }

        ~GETKSystemInitializer()
        {
            base.HasValidDataModel = false;
        }

        public override string GetSignalGroupInfo()
        {
            return "";
        }

        /// <summary>
        /// Reads the stored address, falling back to the default constant when none exists, and
        /// calls SetIPAddress. It reports HasValidDataModel, which CreateVisualization updates.
        /// </summary>
        protected override bool CheckLoadedModel()
        {
            String ipAddress;
            if (ConfigManager.GetValue(string.Format(AppInfoItem.XPathAppDataFeatureValue, IpAddress),
                                                    out ipAddress) == false)
            {
                ipAddress = Constants.DEFAULT_IP_ADDRESS;
            }
            SetIPAddress(ipAddress);
            return HasValidDataModel;
        }

        public override string GetTPBlob()
        {
            return "<ETKTPBlob></ETKTPBlob>";
        }

        public bool SetIPAddress(string ipAddress)
        {
            String storedIpAddress;
            // When a non-default address is already stored, the existing app data model is written
            // back with its schema and dependency controller, the visualization is rebuilt, and
            // false is returned. Otherwise a fresh HWC data model is installed and the
            // visualization result is returned.
            if (!ConfigManager.GetValue(string.Format(AppInfoItem.XPathAppDataFeatureValue, IpAddress), out storedIpAddress))
            {
                storedIpAddress = Constants.DEFAULT_IP_ADDRESS;
            }

            if (storedIpAddress != Constants.DEFAULT_IP_ADDRESS)
            {
                ConfigManager.SetDataModel(ConfigManager.GetDataModel(AppInfoItem.DataModelRootName),
                                           _etkSchemaDict[AppInfoItem.DataModelRootName],
                                           _dependencyControllerDict[AppInfoItem.DataModelRootName]);
                CreateVisualization();
                return false;
            }
            Logger.LogInfo("The assigned A2L project contains the IP address '" + ipAddress + ".");
            var xml = CreateHwcDataModel(Constants.DEFAULT_IP_ADDRESS);
            ConfigManager.SetDataModel(xml,
                                       _etkSchemaDict[AppInfoItem.DataModelRootName],
                                       _dependencyControllerDict[AppInfoItem.DataModelRootName]);
            return CreateVisualization();
        }

        /// <summary>
        /// Builds one display parameter with key IP_ADDRESS, the given value and an empty suggested
        /// change, and serializes it through DataModelHandler.
        /// </summary>
        private static string CreateHwcDataModel(string ipAddress)
        {
            var parameterList = new ETK_XETK_HWC()
                {
                    DISPLAY_PARAMETERS = new ETK_XETK_HWCPARAMETER[1]
                };

            parameterList.DISPLAY_PARAMETERS[0] = new ETK_XETK_HWCPARAMETER();
            parameterList.DISPLAY_PARAMETERS[0].KEY = IpAddress;
            parameterList.DISPLAY_PARAMETERS[0].VALUE = ipAddress;
            parameterList.DISPLAY_PARAMETERS[0].SUGGESTED_CHANGE = string.Empty;

            return DataModelHandler.ToString(parameterList);
        }

        /// <summary>
        /// Creates one display group and one visible parameter group holding a single required,
        /// editable IPv4 input. Its DataModelRef uses the same XPath that SetIPAddress and
        /// CheckLoadedModel read. The return value is also stored in HasValidDataModel.
        /// </summary>
        private bool CreateVisualization()
        {
            var visMediator = new VisualizationMediator();
            var displayGroup = new DisplayGroup();
            visMediator.AddDisplayGroupToVisualization(displayGroup);
            var parameterGroup = new ParameterGroup {Visible = true, Name = XETKStringTable.Parameters};
            visMediator.AddParameterGroupToVisualization(displayGroup, parameterGroup);
            var ipAddress = new Input();
            ipAddress.Label = XETKStringTable.IPAddress;
            ipAddress.Required = true;
            ipAddress.ReadOnly = false;
            ipAddress.Visible = true;
            ipAddress.DataModelRef = string.Format(AppInfoItem.XPathAppDataFeatureValue, IpAddress);
            ipAddress.DataType = InputDataType.IPV4Address;
            visMediator.AddElementToParameterGroup(ipAddress, parameterGroup);
            HasValidDataModel = ConfigManager.SetVisualization(visMediator.WriteToString());

            return HasValidDataModel;
        }

        protected override Dictionary<string, string> GetIniFileEntryDictionary()
        {
            // Registration happens here, so GETK devices can look this system up only after its
            // INI entries have been requested; a second system with the same ID is not registered.
            GETKSystemCollection.RegisterSystemInitializer(this, InitializerId);

            var ini = GetIniFileEntriesFromA2L();

            // Add throws if the A2L entries already contain these keys; GETK_IP_ADDRESS goes
            // through SetDictionaryValue and starts at the default address.
            ini.Add("GETK_InstanceID", InitializerId);
            ini.Add("GETK_InstanceIndex", InstanceIndex.ToString());
            SetDictionaryValue(ini, "GETK_IP_ADDRESS", Constants.DEFAULT_IP_ADDRESS);

            // Any error while reading the stored address is swallowed, which leaves
            // GETK_IP_ADDRESS at the default.
            Try(() =>
                    {
                        String ipAddress;
                        if (ConfigManager.GetValue(string.Format(AppInfoItem.XPathAppDataFeatureValue, IpAddress), out ipAddress))
                        {
                            SetDictionaryValue(ini, "GETK_IP_ADDRESS", ipAddress);
                        }
                    }
                );

            return ini;
        }

        /// <summary>
        /// Writes this system's identity entries and DEVICE_TYPE 0x5200 into a device's INI
        /// dictionary through SetDictionaryValue; GETKDeviceInitializer calls it before adding its
        /// APP_ entries.
        /// </summary>
        public void AddSystemIniFileEntries(Dictionary<string, string> ini)
        {
            SetDictionaryValue(ini, "GETK_InstanceID", InitializerId);
            SetDictionaryValue(ini, "GETK_InstanceIndex", InstanceIndex.ToString());
            SetDictionaryValue(ini, "GETK_Name", this.Name);
            SetDictionaryValue(ini, "DEVICE_TYPE", "0x5200");
        }

        /// <summary>
        /// Runs the action and discards any exception it throws.
        /// </summary>
        private static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception)
            {
            }
        }


        protected override bool IsValidDeviceType(ETK_XETK_DEVICES allDevices, ulong deviceRef)
        {
            return false;
        }

        protected override string HandleDeviceSelection(string dataModelXml)
        {
            return HandleDeviceSelection(dataModelXml, "GETK", null);
        }

        protected override Func<DummyGetkDeviceType, ulong> DeviceIdProvider => d => d.DEVICE_ID;
    }
}
