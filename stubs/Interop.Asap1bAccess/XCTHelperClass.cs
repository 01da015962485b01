// Stand-in for the XCT helper COM class of Interop.Asap1bAccess (XCTHelperClass / XCTHelperClassClass):
// answers with the local folders of the stand-in and writes device aliases to the stand-in devices.
using System;
using System.IO;
using System.Linq;

namespace Interop.Asap1bAccess
{
    public class XCTHelperClassClass : IXCTHelperClass
    {
        private string _macAddress;
        private string _systemSerialNumber;
        private int _fetkPortId;

        /// <summary>
        /// The folder the driver files are installed in: the folder of this assembly, with a closing separator.
        /// </summary>
        public string Get_FolderPath(string fileName)
        {
            return Path.GetDirectoryName(typeof(XCTHelperClassClass).Assembly.Location) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// The absolute path of a file; a path marked as Dorsavel shared is taken relative to the shared folder
        /// (the folder of this assembly).
        /// </summary>
        public string Get_FilePath(string dorsavelShared, string path, string fileName, string extension)
        {
            string folder = path ?? "";
            bool shared = dorsavelShared == "1" || string.Equals(dorsavelShared, "true", StringComparison.OrdinalIgnoreCase);
            if (shared)
            {
                folder = Path.Combine(Get_FolderPath(fileName), folder.TrimStart('\\', '/'));
            }
            string name = fileName;
            if (!string.IsNullOrEmpty(extension))
            {
                name += extension.StartsWith(".") ? extension : "." + extension;
            }
            return Path.Combine(folder, name);
        }

        public void UpdateAliasNameInfo(uint ipAddress, uint subnetMask, string macAddress, string systemSerialNumber, uint systemType, bool ipmMode, int fetkPortId)
        {
            _macAddress = macAddress;
            _systemSerialNumber = systemSerialNumber;
            _fetkPortId = fetkPortId;
        }

        /// <summary>
        /// Writes the alias to the device UpdateAliasNameInfo named (by MAC address, else by system serial and
        /// device ID); false when no such device answers.
        /// </summary>
        public bool UpdateAliasName(string alias)
        {
            StandInDevice device = StandInDevice.LoadAll().FirstOrDefault(d =>
                (!string.IsNullOrEmpty(_macAddress) && d.MacAddress == _macAddress)
                || (string.IsNullOrEmpty(_macAddress) && d.SystemSerialNumber == _systemSerialNumber && d.FEtkPortID == _fetkPortId));
            if (device == null)
            {
                return false;
            }
            device.Set("alias", alias ?? "");
            device.LogEvent(DriverAccess.EventAlias, "Alias set to '" + alias + "'");
            return true;
        }
    }

    public class XCTHelperClass : XCTHelperClassClass
    {
    }
}
