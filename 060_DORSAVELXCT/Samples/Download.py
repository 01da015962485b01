# XCTConsole Download.py <project.xct>: compares the first configuration of the project with the first device
# found, downloads it to the device and compares again.
import sys
configuration = XCT.LoadProject(sys.argv[1]).Configurations[0]
device = XCT.SearchForHardware()[0]
print("device matches configuration before the download: %s" % XCT.CompareConfigurations(configuration, device))
XCT.DownloadToDevice(configuration, device)
print("device matches configuration: %s" % XCT.CompareConfigurations(configuration, device))
