using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.HardwareList;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using XCT.Tests.P049_BLW;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P037_HardwareList
{
    [Collection("FrameworkApplication")]
    public class HardwareListTests
    {
        /// <summary>
        /// The pad lists the devices the hardware search found and the workspace knows (the stand-in XETK-S30.1,
        /// which holds a configuration; the unconfigured XETK-S21.0 is an unknown device) with type, serial number
        /// and address; selecting one makes it the active device and shows its hardware information.
        /// </summary>
        [Fact]
        public void HardwareList_ShowsTheFoundDevices_AndTheStatusOfTheSelectedOne()
        {
            string dir = App.NewDir();
            string settings = Path.Combine(dir, "Asap1bAccess.StandIn.xml");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Asap1bAccess.StandIn.xml"), settings);
            string shipped = Environment.GetEnvironmentVariable("ASAP1B_STANDIN_SETTINGS");
            Environment.SetEnvironmentVariable("ASAP1B_STANDIN_SETTINGS", settings);
            try
            {
                BlwApp.Run(ws =>
                {
                    string file = Path.Combine(dir, "Device.xct");
                    BlwApp.NewProject(ws, file);
                    string state = Directory.CreateDirectory(Path.Combine(dir, "Asap1bAccess.StandIn.state", "XETK-S30.1-A-0001001")).FullName;
                    var doc = new System.Xml.XmlDocument();
                    doc.Load(file);
                    File.WriteAllText(Path.Combine(state, "configuration.xml"), doc.SelectSingleNode("XCT/ETK_XETK_DATA").OuterXml);

                    BlwApp.SearchStandIns();
                    for (int i = 0; i < 50 && ws.Devices.Count == 0; i++)
                    {
                        ws.Update();
                        System.Threading.Thread.Sleep(100);
                    }

                    ws.ActiveDeviceSupport = true; // as the shown main window sets it
                    using (Form host = new Form())
                    {
                        HardwareListControl pad = new HardwareListControl { Dock = DockStyle.Fill };
                        host.Controls.Add(pad);
                        host.Show();
                        ListView devices = P053_UIPProject.Xct.All(pad).OfType<ListView>().First(l => l.Columns.Count == 5);
                        ListViewItem row = Assert.Single(devices.Items.Cast<ListViewItem>());
                        Assert.Equal(new[] { "XETK-S30.1", "", "0001001", "127.0.0.2:1802" }, row.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(4).Select(s => s.Text));

                        row.Selected = true;
                        Assert.Same(row.Tag, ws.ActiveDevice);
                        // the rows the device model names, with the values the device reports (converted as the model says)
                        var rows = P053_UIPProject.Xct.All(pad).OfType<ListView>().Where(l => l != devices)
                            .SelectMany(l => l.Items.Cast<ListViewItem>()).ToDictionary(i => i.Text, i => i.SubItems[1].Text);
                        Assert.Equal("127.0.0.2", rows["Default IP address"]);
                        Assert.Equal("255.0.0.0", rows["Default subnet"]);
                    }
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("ASAP1B_STANDIN_SETTINGS", shipped);
            }
        }
    }
}
