/*
 * Wraps a hardware device for automation scripts. It reports identity and network data, changes
 * the alias and fixed IP settings, drives ECU reset and calibration wakeup, reads hardware info
 * and state, and reads or writes raw ECU memory. Most operations forward to the wrapped device's
 * HardwareDevice, and failed checks raise XCTAutomationAPIException. Hardware info and state reads
 * refresh the device's tables first and then look values up by the numeric value of the HWINFO or
 * HWSTATE member. Raw memory access is limited to 1024 bytes per call.
 */
using DORSAVEL.XCT.HAC.Project;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using FunctionLibrary_Converters = global::FunctionLibrary.Converters;

namespace DORSAVEL.XCT.APIObjects
{
    public class APIDevice
    {
        /// <summary>
        /// The wrapped device; equality and the hash code come from it, and hardware access goes
        /// through its HardwareDevice.
        /// </summary>
        private readonly BLC.Project.IDevice _device;
        public BLC.Project.IDevice Device => _device;

        public APIDevice(BLC.Project.IDevice d)
        {
            _device = d;
        }

        public override int GetHashCode()
        {
            return _device.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Two wrappers count as equal when their hash codes match, which for two APIDevice
            // objects means the hash codes of the wrapped devices.
            return obj != null && GetHashCode() == obj.GetHashCode();
        }

        public string Alias { get => _device.Alias; }

        public string ModelIdentifier => _device.ModelIdentifier;

        public string Name => _device.Name;

        /// <summary>
        /// The Port Number for the calibration protocol
        /// </summary>
        public int PortNumber {
            get
            {
                // Port 1802 is used when FEtkPortID is zero or negative; otherwise ports count up
                // from 1802, so FEtkPortID 1 gives 1802 and 3 gives 1804.
                int port = 1802;
                if(_device.FEtkPortID > 0)
                {
                    port = 1802 + _device.FEtkPortID - 1;
                }
                return port;
            }
        }

        public string SerialNumber => _device.SerialNumber;

        public string IpAddress
        {
            get
            {
                // The framework IPAddress constructor turns the stored number into dotted text,
                // taking the value in network byte order as it lies in memory.
                IPAddress ipAddress = new IPAddress(_device.IPSettings.Address);
                return ipAddress.ToString();
            }
        }

        #region Enums

        /// <summary>
        /// Passed to the hardware layer by numeric value through a cast in the raw read and write
        /// methods; the value 4 is not used.
        /// </summary>
        public enum EcuMemoryPage
        {
            ReferencePage = 0,
            WorkingPage = 1,
            RamPage = 2,
            Code = 3,
            EcuAbsolute = 5,
        }

        /// <summary>
        /// Begin and End are bounds, not readable items: GetHardwareInfo accepts only 1 to 8 and
        /// expects the device's table to hold exactly End - 1 = 8 entries keyed by these values.
        /// </summary>
        public enum HWINFO
        {
            Begin = 0,
            HardwareRevision = 1,
            DefaultIpAddress = 2,
            DefaultSubnetMask = 3,
            FirmwareVersion = 4,
            EpldVersion = 5,
            HdcVersion = 6,
            ManufactoringId = 7,
            EcuResetBehavior = 8,
            End = 9
        }

        /// <summary>
        /// GetHardwareState rejects Begin, End and Reserved, and expects the device's state table
        /// to hold End - 1 = 10 entries keyed by these values.
        /// </summary>
        public enum HWSTATE
        {
            Begin = 0,
            EcuPage = 1,
            PageInitialization = 2,
            Ignition = 3,
            StandbyPower = 4,
            PowerFail = 5,
            EcuReset = 6,
            Reserved = 7,
            EcuHandshake = 8,
            TraceInterface = 9,
            SerialInterface = 10,
            End = 11
        }
        #endregion Enums

        public void ControlEcuReset(bool reset)
        {
            // true maps to EcuResetMode.Reset and false to Release_from_Reset; a false return from
            // the device becomes an exception.
            if (!_device.WriteECUReset(reset ? EcuResetMode.Reset : EcuResetMode.Release_from_Reset))
            {
                throw new XCTAutomationAPIException(string.Format("WriteEcuReset( {0} ) failed", reset));
            }
        }

        public void SetAlias(string alias)
        {
            // Only null is rejected; an empty string is passed on as the new alias.
            if (alias == null)
            {
                throw new XCTAutomationAPIException("The new alias must be a valid string");
            }

            // The alias is set on both the project device and its hardware device before
            // WriteAlias pushes it to the hardware.
            _device.Alias = alias;
            _device.HardwareDevice.Alias = alias;
            _device.HardwareDevice.WriteAlias();
        }

        public void SetFixedNetworkSettings(string ipAddress, string subNetMask = null)
        {
            EDeviceType edType = _device.HardwareDevice.EtkDeviceType;
            // Only ESCMicro devices accept fixed network settings; any other type throws before
            // the address is parsed.
            if(edType != EDeviceType.ESCMicro)
            {
                throw new XCTAutomationAPIException("Devices of type '" + edType.ToString() + "' are not supported!");
            }

            uint ipNumber = 0;
            uint subnetMaskNumber = 0;

            try
            {
                ipNumber = BitConverter.ToUInt32(System.Net.IPAddress.Parse(ipAddress).GetAddressBytes(), 0);
            }
            catch
            {
                throw new XCTAutomationAPIException("Invalid IP address specified: " + ipAddress);
            }

            if(subNetMask != null)
            {
                try
                {
                    subnetMaskNumber = BitConverter.ToUInt32(System.Net.IPAddress.Parse(subNetMask).GetAddressBytes(), 0);
                }
                catch
                {
                    throw new XCTAutomationAPIException("Invalid sub net mask specified: " + subNetMask);
                }
            }
            else
            {
                // subNetMask (argument from script) not set - get the device's current subnet mask
                _device.ReadIPSettings();
                // With no mask given, the device's current mask is read and kept, and it is turned
                // into text only for the log message.
                subnetMaskNumber = _device.IPSettings.SubnetMask;
                subNetMask = new IPAddress(subnetMaskNumber).ToString();
            }

            // The new values go into the hardware device's settings object, marked fixed, and
            // WriteIPSettings on the project device stores them; the default mask above came from
            // the project device's settings.
            IIPSettings currentIpSettings = _device.HardwareDevice.IPSettings;
            currentIpSettings.Address = ipNumber;
            currentIpSettings.SubnetMask = subnetMaskNumber;
            currentIpSettings.Fixed = true;
            _device.WriteIPSettings();

            ConsoleLogging.WriteLine("Configured device '" + _device.Name + "' successfully for network settings '" + ipAddress + "' and '" + subNetMask + "'.", ConsoleLoggingType.Info);
        }

        /// <summary>
        /// Starts the special calibration wakeup.
        /// Such that when the ECU is reset, it does not start its application, but rather waits for the pattern defined below
        /// </summary>
        /// <param name="patternAddress">This ECU's memory address where the pattern should be written to, i.e. where the ECU should check for it</param>
        /// <param name="pattern">The ECU checks whether it reads this pattern from the address provided above</param>
        /// <param name="ecuTimeout">The timeout (in ms) that the ECU waits for a valid start pattern before quitting DAP and proceed to the ECU</param>
        /// <returns>True if successful, false otherwise</returns>
        public bool StartCalibrationWakeup(uint patternAddress, uint pattern, uint ecuTimeout)
        {
            // EtkUsb devices are refused; otherwise the hardware's success flag is returned
            // unchanged.
            EDeviceType edType = _device.HardwareDevice.EtkDeviceType;
            if (edType == EDeviceType.EtkUsb)
            {
                throw new XCTAutomationAPIException("Devices of type '" + edType.ToString() + "' are not supported!");
            }

            return _device.HardwareDevice.CalibrationWakeup(true, patternAddress, pattern, ecuTimeout);
        }

        /// <summary>
        /// Stops the special calibration wakeup.
        /// </summary>
        public void StopCalibrationWakeup()
        {
            EDeviceType edType = _device.HardwareDevice.EtkDeviceType;
            if (edType == EDeviceType.EtkUsb)
            {
                throw new XCTAutomationAPIException("Devices of type '" + edType.ToString() + "' are not supported!");
            }

            // false stops the wakeup, passed with zero address, pattern and timeout; the returned
            // flag is ignored.
            _device.HardwareDevice.CalibrationWakeup(false, 0, 0, 0);
        }

        public void RebootDevice()
        {
            _device.RebootDevice();
        }

        public string GetHardwareInfo(HWINFO hwInfoType)
        {
            IDictionary<int, string> infoList;
            int hwListIndex;
            string hwInfoValue;
            int hwInfoInt;
            uint hwInfoUInt;
            long hwInfoLongInt;
            byte[] hwInfoBytes;
            StringBuilder hwInfoStringBuilder;
            string info;

            // A failed refresh throws; on success the refreshed HardwareInfos table is read.
            if (_device.HardwareDevice.UpdateHardwareInfos())
            {
                infoList = _device.HardwareDevice.HardwareInfos;
                if(infoList == null || infoList.Count == 0)
                {
                    throw new XCTAutomationAPIException("Device hardware info object not initialized - no hardware info available!");
                }
                
                if(hwInfoType <= HWINFO.Begin || hwInfoType >= HWINFO.End)
                {
                    throw new XCTAutomationAPIException("Device hardware info type is out of bounds of state list - selected hardware info not available!");
                }

                // The table size must equal End - 1, the number of real HWINFO items, before any
                // lookup is attempted.
                if(Convert.ToInt32(infoList.Count) != (Convert.ToInt32( HWINFO.End) - 1))
                {
                    throw new XCTAutomationAPIException("Device hardware info container and types are inconsistent - selected hardware info not available!");
                }

                // The enum's numeric value is the dictionary key, so FirmwareVersion looks up key
                // 4.
                hwListIndex = Convert.ToInt32(hwInfoType);
                hwInfoValue = null;

                if (infoList.TryGetValue(hwListIndex, out hwInfoValue))
                {
                    // Any exception from the conversions below, for example a parse failure, is
                    // replaced by a conversion-failed exception.
                    try
                    {
                        switch (hwInfoType)
                        {
                            case HWINFO.HardwareRevision:
                                // On DM ETK devices the first two characters are swapped: removing
                                // the first and inserting it at index 1 turns "AB12" into "BA12".
                                // A value shorter than two characters throws and is reported as a
                                // conversion failure.
                                if (_device.HardwareDevice.IsDmEtk)
                                {
                                    string firstCharacter = hwInfoValue.Substring(0, 1);
                                    hwInfoValue = hwInfoValue.Remove(0, 1);
                                    hwInfoValue = hwInfoValue.Insert(1, firstCharacter);
                                }
                                break;

                            case HWINFO.FirmwareVersion:
                            case HWINFO.EpldVersion:
                            case HWINFO.HdcVersion:
                                // Parsing as Int32 first lets -1 mark an undefined version, which
                                // is returned as stored. Any other value must also parse as UInt32
                                // before formatting, so other negative numbers fail.
                                hwInfoInt = Int32.Parse(hwInfoValue);
                                if (hwInfoInt != -1)
                                {
                                    hwInfoUInt = UInt32.Parse(hwInfoValue);
                                    hwInfoValue = FunctionLibrary_Converters.GetVersionString(hwInfoUInt);
                                }
                                else
                                {
                                    // undefined version encountered, shall returned unconverted from map
                                }
                                break;

                            case HWINFO.DefaultIpAddress:
                            case HWINFO.DefaultSubnetMask:
                                // The stored decimal value is split into bytes in host order, and
                                // the low four are written highest first: on a little-endian
                                // machine 3232235521 (0xC0A80001) gives bytes 01 00 A8 C0 and the
                                // text 192.168.0.1.
                                hwInfoLongInt = Int64.Parse(hwInfoValue);
                                hwInfoBytes = BitConverter.GetBytes(hwInfoLongInt);
                                hwInfoStringBuilder = new StringBuilder();

                                if (hwInfoBytes.Length >= 4)
                                {
                                    hwInfoStringBuilder.Append(hwInfoBytes[3].ToString());
                                    hwInfoStringBuilder.Append(".");
                                    hwInfoStringBuilder.Append(hwInfoBytes[2].ToString());
                                    hwInfoStringBuilder.Append(".");
                                    hwInfoStringBuilder.Append(hwInfoBytes[1].ToString());
                                    hwInfoStringBuilder.Append(".");
                                    hwInfoStringBuilder.Append(hwInfoBytes[0].ToString());
                                    hwInfoValue = hwInfoStringBuilder.ToString();
                                }
                                else
                                {
                                    // invalid ip address, shall returned unconverted from map
                                }
                                break;
                        }

                        // Items not handled above, such as ManufactoringId and EcuResetBehavior,
                        // are returned exactly as stored.
                        info = hwInfoValue;
                    }
                    catch (Exception)
                    {
                        throw new XCTAutomationAPIException("Device hardware info conversion failed - no hardware info available!");
                    }
                }
                else
                {
                    throw new XCTAutomationAPIException("Device hardware info not found - no hardware info available!");
                }
            }
            else
            {
                throw new XCTAutomationAPIException("Device hardware info update failed - no hardware info available!");
            }

            return info;
        }

        public int GetHardwareState(HWSTATE hwStateType)
        {
            IDictionary<int, string> states;
            string hwStateValue;
            int state;

            // Follows the same steps as GetHardwareInfo: refresh, check bounds and table size,
            // look up by the enum's numeric value, then parse the stored text as an int.
            if (_device.HardwareDevice.UpdateHardwareState())
            {
                states = _device.HardwareDevice.HardwareStatus;
                if (states == null || states.Count == 0)
                {
                    throw new XCTAutomationAPIException("Device hardware state object not initialized - no hardware state available!");
                }
                
                // Reserved (7) lies inside the bounds but is still rejected.
                if ((hwStateType <= HWSTATE.Begin || hwStateType >= HWSTATE.End) || 
                     hwStateType == HWSTATE.Reserved )
                {
                    throw new XCTAutomationAPIException("Device hardware state type is out of bounds of state list - selected hardware state not available!");
                }

                if(Convert.ToInt32(states.Count) != (Convert.ToInt32( HWSTATE.End) - 1))
                {
                    throw new XCTAutomationAPIException("Device hardware state container and types are inconsistent - selected hardware state not available!");
                }

                if (states.TryGetValue(Convert.ToInt32(hwStateType), out hwStateValue))
                {
                    try
                    {
                        state = int.Parse(hwStateValue);
                    }
                    catch (Exception)
                    {
                        throw new XCTAutomationAPIException("Device hardware state conversion failed - no hardware state available!");
                    }
                }
                else
                {
                    throw new XCTAutomationAPIException("Device hardware state not found - no hardware state available!");
                }
            }
            else
            {
                throw new XCTAutomationAPIException("Device hardware state update failed - no hardware state available!");
            }

            return state;
        }

        public byte[] ReadRawBytesFromECU(EcuMemoryPage page, ulong address, ulong size)
        {
            // Valid sizes are 1 to 1024 bytes per call, so larger blocks need several calls with
            // advancing addresses.
            if (size == 0)
            {
                throw new XCTAutomationAPIException("A size of 0 has been passed! No data will be read.");
            }
            else if (size > 1024)
            {
                throw new XCTAutomationAPIException("Too many bytes requested! 1024 bytes is the maximum.");
            }

            try
            {
                // Any exception from the hardware read is replaced by one naming the size and the
                // start address in hex; the original exception is not kept.
                return _device.HardwareDevice.GetRawBytes((HAC.Project.EMemoryPage)page, address, size, 0xFF);
            }
            catch (Exception)
            {
                throw new XCTAutomationAPIException(string.Format("Failed to read {0} byte(s) from address 0x{1} (see XCTConsole.log for further information)!", size, address.ToString("X")));
            }
        }

        public void WriteRawBytesToECU(EcuMemoryPage page, ulong address, byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                throw new XCTAutomationAPIException("No data passed! No data will be written.");
            }
            else if (data.Length > 1024)
            {
                throw new XCTAutomationAPIException("Too many bytes requested! 1024 bytes is the maximum.");
            }

            // Bytes are written one at a time to consecutive addresses, so 3 bytes at 0x1000 go to
            // 0x1000, 0x1001 and 0x1002. A failure stops the loop and leaves the earlier bytes
            // written, and the message reports the full length and the start address.
            ulong currentAddress = address;
            foreach (byte oneByte in data)
            {
                if (!_device.HardwareDevice.SetRawByte((HAC.Project.EMemoryPage)page, currentAddress++, oneByte, 0xFF))
                {
                    throw new XCTAutomationAPIException(string.Format("Failed to write {0} byte(s) to address 0x{1} (see XCTConsole.log for further information)!", data.Length, address.ToString("X")));
                }
            }
        }
    }
}
