/*
 * Runs a device initializer from the console and prints what it returns. Main reads up to three
 * arguments, CreateItem finds the initializer class by its meta-object id, and Main then calls the
 * item in a fixed order: new item, project check and load, the text getters, the signal-info file,
 * optional value changes and finally a stored base data model. SetAndApply, AppDataValue and Value
 * wrap the item's EditConfig, which is addressed by XPath. FormerIdentifiers builds the empty
 * elements that data model lists. A usage error ends with exit code 2, any exception with 1 and a
 * full run with 0.
 */
using System;
using System.IO;
using System.Reflection;
using Dorsavel.HWConfiguration.Framework;

namespace Dorsavel.OHIHostExample
{
    /// <summary>
    /// The outside OHI host's part: creates a device initializer by its meta-object id, hands it a project A2L, asks
    /// for what a host asks for and sets and applies a value through the configuration manager.
    /// Usage: OHIHostExample &lt;project.a2l&gt; [meta-object id] [new period of timer 1]
    /// </summary>
    public static class Program
    {
        /// <summary>Meta-object id of the XETK device initializer.</summary>
        private const string XetkMetaObjectId = "{D71DA9C2-3BB2-4a35-B22E-9B6FEF548CAF}";

        public static int Main(string[] args)
        {
            // Without an A2L path nothing can run, so exit code 2 keeps usage errors apart from
            // failures, which return 1.
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: OHIHostExample <project.a2l> [meta-object id] [new period of timer 1]");
                return 2;
            }
            // The path is made absolute against the current directory before it reaches the item.
            string a2lFile = Path.GetFullPath(args[0]);
            // The arguments are positional: "OHIHostExample p.a2l" uses the XETK id and changes
            // nothing, while a timer period as third argument needs an id as second.
            string metaObjectId = args.Length > 1 ? args[1] : XetkMetaObjectId;
            // A null period skips all value changes below.
            string timerPeriod = args.Length > 2 ? args[2] : null;

            try
            {
                ECUDeviceBase item = CreateItem(metaObjectId);
                Console.WriteLine("Created {0} for {1}", item.GetType().Name, metaObjectId);
                // A console host: messages go to the log, no message boxes.
                item.ConfigManager.SilentMode = true;
                item.TemporaryFilePath = Path.Combine(Path.GetTempPath(), "OHIHostExample");
                // With these settings the log folder is <temp>\OHIHostExample\Log.
                item.LogFilePath = Path.Combine(item.TemporaryFilePath, "Log");

                // The item is first initialized as new, then the A2L is checked and loaded. The
                // result of InitializeFromProject is only printed, so the getters below run even
                // when it is false.
                item.InitializeNewHWItem();
                Section("Resource request (CheckProjectUsability)", item.CheckProjectUsability(a2lFile));
                Console.WriteLine("InitializeFromProject: {0}", item.InitializeFromProject(a2lFile, null));

                Section("TP blob", item.GetTPBlob());
                Section("ECU info", item.GetECUInfo());
                Section("Signal groups", item.GetSignalGroupInfo());
                // GetQPBlob and GetAddressMappings are not called through ECUDeviceBase, so they
                // are bound at run time. An initializer without them throws a
                // RuntimeBinderException, which ends the run with exit code 1.
                dynamic etkItem = item;
                Section("QP blob of raster 1", (string)etkItem.GetQPBlob(1u));
                Section("Address mappings", (string)etkItem.GetAddressMappings());
                Section("INI entries", item.GetIniFileEntries());

                string signalInfoFile = Path.Combine(Path.GetTempPath(), "OHIHostExample.siginfo");
                // The file size is printed when the file exists; otherwise the item's last error
                // message is printed.
                Console.WriteLine("WriteSignalInfoFile: {0} ({1})", item.WriteSignalInfoFile(signalInfoFile),
                    File.Exists(signalInfoFile) ? new FileInfo(signalInfoFile).Length + " bytes" : item.LastErrorMessage);

                if (timerPeriod != null)
                {
                    // Timer 1's period is applied first, and the raster minimal time is read back
                    // afterwards so the output shows the value after the change.
                    SetAndApply(item.EditConfig, "//ETK_XETK_DATA/TP_BLOB/TIMER_CFG/TIMER[TIMER_ID='1']/TIMER_PERIOD", timerPeriod);
                    string value;
                    item.EditConfig.GetValue("//ETK_XETK_DATA/RASTERS/RASTER/QP_BLOB/RASTER_MIN_TIME", out value);
                    Console.WriteLine("Raster minimal time after the timer change: {0}", value);

                    SetAndApply(item.EditConfig, AppDataValue("AUTOSTART_BEHAVIOUR"), "ALWAYS_WP");
                    // The suggested change is read by replacing the path's final /VALUE, giving
                    // "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='DaqOverloadPolicy']/SUGGESTED_CHANGE".
                    item.EditConfig.GetValue(AppDataValue("DaqOverloadPolicy").Replace("/VALUE", "/SUGGESTED_CHANGE"), out value);
                    Console.WriteLine("Suggested DaqOverloadPolicy: {0}", value);
                }

                // A configuration stored with a version 1.0 base data model is handed back to the item.
                item.ConfigManager.SetInitialDataModel("<Model><BaseDataModel><OhiDataModelVersion>1.0</OhiDataModelVersion>" +
                    "<Name>XETK 1</Name><ItemIdentifier>XETK:1</ItemIdentifier>" + FormerIdentifiers() + "</BaseDataModel></Model>");
                // The version is read through the item's EditConfig after SetInitialDataModel,
                // next to the DataModelConverted flag and the instance id.
                Console.WriteLine("Base data model converted: {0}, version {1}, instance id {2}", item.DataModelConverted,
                    Value(item, XPathHwItemBase_1_1.BaseDataModelVersion), item.InstanceId);
                return 0;
            }
            catch (Exception e)
            {
                // Only the exception's type name and message are printed, not the stack trace.
                Console.Error.WriteLine("{0}: {1}", e.GetType().Name, e.Message);
                return 1;
            }
        }

        /// <summary>
        /// Creates the initializer whose class carries the given meta-object id.
        /// </summary>
        private static ECUDeviceBase CreateItem(string metaObjectId)
        {
            // A malformed id throws a FormatException here, which Main reports. Comparing Guid
            // values rather than strings ignores letter case and braces, so "4a35" in the constant
            // matches "4A35" in an attribute.
            Guid wanted = new Guid(metaObjectId);
            // Loading by name finds the assembly the way the runtime probes for it; if it is
            // absent, a FileNotFoundException reaches Main.
            Assembly plugIn = Assembly.Load("Dorsavel.ETKDevice");
            foreach (Type type in plugIn.GetExportedTypes())
            {
                // With inherit false, only an attribute declared on the type itself counts; a
                // class that gets it from a base class is not found.
                OHIMetaObjectIdAttribute id = (OHIMetaObjectIdAttribute)Attribute.GetCustomAttribute(type, typeof(OHIMetaObjectIdAttribute), false);
                if (id != null && new Guid(id.Id) == wanted)
                {
                    // The first exported type with the id wins. It needs a public parameterless
                    // constructor, and the cast throws when the type does not derive from
                    // ECUDeviceBase.
                    return (ECUDeviceBase)Activator.CreateInstance(type);
                }
            }
            throw new ArgumentException("No initializer with the meta-object id " + metaObjectId);
        }

        private static void SetAndApply(IEditConfig config, string xPath, string value)
        {
            // ApplyConfiguration runs even when SetValue fails, so the output shows both results.
            bool set = config.SetValue(xPath, value);
            Console.WriteLine("SetValue {0} = {1}: {2} {3}", xPath, value, set, set ? "" : config.LastErrorMessage);
            Console.WriteLine("ApplyConfiguration: {0}", config.ApplyConfiguration());
        }

        private static string AppDataValue(string key)
        {
            // For example, "AUTOSTART_BEHAVIOUR" gives
            // "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='AUTOSTART_BEHAVIOUR']/VALUE".
            return "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='" + key + "']/VALUE";
        }

        private static string FormerIdentifiers()
        {
            string former = "";
            // One empty element is added per former identifier, numbered from 0; a count of 2
            // gives "<FormerItemIdentifier0 /><FormerItemIdentifier1 />".
            for (int i = 0; i < HWItemBase.NumFormerItemIdentifers_1_0; i++)
            {
                former += "<FormerItemIdentifier" + i + " />";
            }
            return former;
        }

        private static string Value(ECUDeviceBase item, string xPath)
        {
            string value;
            // GetValue's success flag is ignored, so the result is whatever the out parameter
            // holds.
            item.EditConfig.GetValue(xPath, out value);
            return value;
        }

        private static void Section(string title, string text)
        {
            Console.WriteLine("--- {0}", title);
            Console.WriteLine(text);
        }
    }
}
