# XCTConsole SearchHardware.py: searches the network (10 s at most) and lists the devices found.
devices = XCT.SearchForHardware()
print("%d device(s) found" % len(devices))
for device in devices:
    print("%s %s %s port %d alias '%s'" % (device.Name, device.SerialNumber, device.IpAddress, device.PortNumber, device.Alias))
