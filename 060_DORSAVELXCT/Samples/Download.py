# XCTConsole Download.py <project.xct>: downloads the first configuration of the project to the first device
# found and compares the device's configuration with it.
import sys
configuration = XCT.LoadProject(sys.argv[1]).Configurations[0]
device = XCT.SearchForHardware()[0]
XCT.DownloadToDevice(configuration, device)
print("device matches configuration: %s" % XCT.CompareConfigurations(configuration, device))
