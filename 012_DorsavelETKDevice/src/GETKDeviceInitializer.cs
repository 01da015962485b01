/*
 * Configures a GETK device and links it to a GETK system initializer found by instance ID.
 * SetIniFileEntryDictionary stores the GETK_InstanceID entry, and later calls use it to look up
 * the system in GETKSystemCollection. After a successful project load, the device pushes its IP
 * address to that system. When INI entries are built, the device merges in the system's entries.
 * Lookups find nothing until the system initializer has registered itself, which it does while
 * building its own INI entries.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Dorsavel.ETKA2LHandler;
using Dorsavel.Base.Shared;
using Dorsavel.HWConfiguration.Framework;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Initializer for communication objects.
    /// </summary>
    [OHIMetaObjectId("{99c5ed28-a040-436a-b520-b4c3d2c3c9f2}")]
    public class GETKDeviceInitializer : GETKInitializerBase
    {
        /// <summary>
        /// Instance ID of the owning GETK system, taken from the GETK_InstanceID INI entry; it
        /// stays empty until SetIniFileEntryDictionary supplies one.
        /// </summary>
        private String _systemInstanceID = String.Empty;

        public GETKDeviceInitializer()
            : base(OhiDeviceType.eGeneralEtk)
        {
        }

        public override bool InitializeFromProject(string a2lFileName, string canBeIgnored)
        {
            var result = base.InitializeFromProject(a2lFileName, canBeIgnored);
            // The IP address is forwarded only after a successful base load, and only if a system
            // initializer is registered under the stored ID; otherwise the base result is returned
            // as is.
            if (result)
            {
                var systemInitializer = GETKSystemCollection.GetSystemInitializer(_systemInstanceID);
                if (systemInitializer == null)
                {
                    return result;
                }
                systemInitializer.SetIPAddress(dataModelHandler.IPAddress);
            }
            return result;
        }

        public override string GetECUInfo()
        {
            // Replaces additionalCalibrationMethods with a single AUTOSAR_SINGLE_POINTERED version
            // 1 entry on every call, so repeated calls do not add duplicates.
            XmlMediator.CalibrationMethod autosarSinglePointeredMethod = new XmlMediator.CalibrationMethodClass();
            autosarSinglePointeredMethod.name = "AUTOSAR_SINGLE_POINTERED";
            autosarSinglePointeredMethod.version = 1;
            additionalCalibrationMethods = new XmlMediator.CalibrationMethod[1];
            additionalCalibrationMethods[0] = autosarSinglePointeredMethod;
            Logger.LogInfo("The calibration method 'AUTOSAR_SINGLE_POINTERED' is supported.");
            return base.GetECUInfo();
        }


        protected override Dictionary<string, string> GetIniFileEntryDictionary()
        {
            // Uses defaults from the A1B_GETK section, overlays the system's GETK entries when a
            // system is registered, then adds the APP_ keys. Dictionary.Add throws if any APP_ key
            // already exists.
            var ini = this.PerformDefaultIniEntryCreation(@"Devices\GETK\a1b_GETK.ini", "A1B_GETK");

            GETKSystemCollection.GetSystemInitializer(_systemInstanceID)?.AddSystemIniFileEntries(ini);
            ini.Add("APP_InstanceID", this.InstanceId);
            ini.Add("APP_InstanceIndex", this.InstanceIndex.ToString());
            ini.Add("APP_Name", this.Name);
            return ini;
        }

        protected override bool IsValidDeviceType(ETK_XETK_DEVICES allDevices, ulong deviceRef)
        {
            return false;
        }

        protected override string HandleDeviceSelection(string dataModelXml)
        {
            return base.HandleDeviceSelection(dataModelXml, "GETK", null);
        }

        protected override void SetDeviceName(string xmlRootNode)
        {
            // Parses the A2L XML and requires both the MODULE Name and the MODULE LongIdentifier;
            // either one missing throws ApplicationException. Only the Name text becomes the
            // device name.
            var xDoc = new XmlDocument();
            xDoc.LoadXml(xmlRootNode);
            var name = xDoc.SelectSingleNode("A2L_DATA/PROJECT/MODULE/Name/SubElement");
            var description = xDoc.SelectSingleNode("A2L_DATA/PROJECT/MODULE/LongIdentifier/SubElement");
            if (name == null || description == null)
            {
                throw new ApplicationException(
                    "A2L project seems to be invalid, because MODULE identification could not be read!");
            }
            SetName(name.InnerText);
        }

        protected override Func<DummyGetkDeviceType, ulong> DeviceIdProvider => d => d.DEVICE_ID;

        public override void SetIniFileEntryDictionary(Dictionary<string, string> iniFileEntries)
        {
            // A missing GETK_InstanceID key leaves the system link empty; other entries in the
            // dictionary are ignored here.
            _systemInstanceID = iniFileEntries.ContainsKey ("GETK_InstanceID") ? iniFileEntries["GETK_InstanceID"] : String.Empty;
        }

    }
}
