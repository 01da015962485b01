# XCTConsole A2LExportSettings.py: the A2L export settings: ETK/XETK AML version, XCP address and transport.
import clr
clr.AddReference("Solrolin.Framework.Core")
clr.AddReference("DORSAVEL.XCT.BLC.Project.Interfaces")
from Solrolin.Framework.Core import SAF
from DORSAVEL.XCT.BLC.Project import IA2LExportSettings
from DORSAVEL.XCT.APIObjects import APIA2LExportSettings
settings = APIA2LExportSettings(SAF.New[IA2LExportSettings].Overloads[str]("XCT.BLC.A2LExportSettings"), None, None)
settings.SelectedEtkXetkAmlVersion = settings.MaximumEtkXetkAmlVersion
print("ETK/XETK export %s, AML %s" % (settings.EtkXetkExport, settings.SelectedEtkXetkAmlVersion))
settings.IpAddress = "127.0.0.1"
settings.Port = 5555
settings.Udp = True
print("XCP %s:%d tcp %s udp %s" % (settings.IpAddress, settings.Port, settings.Tcp, settings.Udp))
try:
    settings.IpAddress = "localhost"
except Exception as e:
    print(e)
