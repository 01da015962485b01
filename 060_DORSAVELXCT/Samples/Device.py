# XCTConsole Device.py: works on the first device found: alias, network settings, ECU memory, hardware
# information and state, calibration wake-up, ECU reset and reboot.
from System import Array, Byte
device = XCT.SearchForHardware()[0]
device.SetAlias("bench-1")
print("alias '%s', address %s" % (device.Alias, device.IpAddress))
try:
    device.SetFixedNetworkSettings("127.0.0.9", "255.0.0.0")
except Exception as e:
    print(e)
print("firmware %s" % device.GetHardwareInfo(HWINFO.FirmwareVersion))
device.WriteRawBytesToECU(EcuMemoryPage.WorkingPage, 0x80000000, Array[Byte]([0x11, 0x22, 0x33, 0x44]))
print("ECU memory: " + " ".join("%02X" % b for b in device.ReadRawBytesFromECU(EcuMemoryPage.WorkingPage, 0x80000000, 4)))
print("calibration wake-up: %s" % device.StartCalibrationWakeup(0x80001000, 0xCAFE, 500))
device.StopCalibrationWakeup()
device.ControlEcuReset(True)
print("ECU reset state %d" % device.GetHardwareState(HWSTATE.EcuReset))
device.ControlEcuReset(False)
print("ECU reset state %d" % device.GetHardwareState(HWSTATE.EcuReset))
device.RebootDevice()
print("rebooted")
