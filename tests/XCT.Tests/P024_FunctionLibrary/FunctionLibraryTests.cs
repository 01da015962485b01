/*
 * Tests the function library: loading, saving, copying and comparing project configurations, and
 * parsing the A2L block structure. It also covers checks of addresses, aliases and segment names,
 * temp files, online help, network adapter lists, COM registration, alignment, hex conversion and
 * ETK/FETK conversion. Sample files are found beside this source file, and temp output gets unique
 * names in the system temp folder. Two tests put a folder at the front of PATH, so the commands
 * the library starts resolve to scripts there. PATH is restored in finally.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using FunctionLibrary;
using FunctionLibrary.A2LStructureHandling;
using FunctionLibrary.NetAdapterSettings;
using Xunit;

namespace XCT.Tests.P024_FunctionLibrary
{
    public class FunctionLibraryTests
    {
        /// <summary>
        /// The caller's source path comes in through CallerFilePath, so Samples is read from beside
        /// the source file rather than the output folder.
        /// </summary>
        static string Sample(string name, [CallerFilePath] string here = "")
        {
            return Path.Combine(Path.GetDirectoryName(here), "Samples", name);
        }

        static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "P024_" + Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// One .xct file gives both the OHI data and the XCP export data.
        /// </summary>
        static ETK_XETK_DATA LoadSample(out XcpA2lExportData xcp)
        {
            ETK_XETK_DATA ohi;
            OhiDataTransformer.LoadFromFile(Sample("Project.xct"), out ohi, out xcp);
            return ohi;
        }

        [Fact]
        public void ProjectFile_LoadSaveAndDeepCopy()
        {
            XcpA2lExportData xcp;
            ETK_XETK_DATA ohi = LoadSample(out xcp);
            Assert.Equal(4u, xcp.MaxDaqList);
            Assert.Equal("10ms", ohi.RASTERS[0].RASTER_NAME);

            string saved = TempFile(".xct");
            OhiDataTransformer.SaveToFile(ohi, xcp, saved);
            ETK_XETK_DATA reloaded;
            XcpA2lExportData reloadedXcp;
            OhiDataTransformer.LoadFromFile(saved, out reloaded, out reloadedXcp);
            // Comparing the OhiToString text checks that the save and reload round trip keeps
            // every serialized field.
            Assert.Equal(OhiDataTransformer.OhiToString(ohi), OhiDataTransformer.OhiToString(reloaded));
            Assert.Equal(4u, reloadedXcp.MaxDaqList);

            // A bare ETK_XETK_DATA ("OHI") file is read through the version update.
            string ohiFile = TempFile(".xml");
            // The two-argument overload writes only the OHI data; the one-argument LoadFromFile
            // reads it back.
            OhiDataTransformer.SaveToFile(ohi, ohiFile);
            Assert.Equal(2, OhiDataTransformer.LoadFromFile(ohiFile).MEMORY_SEGMENTS.Length);

            ETK_XETK_DATA copy = OhiDataTransformer.CreateDeepCopy(ohi);
            // Changing the copy must leave the original untouched, which shows the rasters are not
            // shared.
            copy.RASTERS[0].RASTER_NAME = "20ms";
            Assert.Equal("10ms", ohi.RASTERS[0].RASTER_NAME);
        }

        [Theory]
        [InlineData("segment address", "Wrong address!")]
        [InlineData("raster priority", "Raster priorities are different! (10ms)")]
        [InlineData("project id", "")]
        public void Compare_FindsTheDifferenceOfTwoConfigurations(string change, string message)
        {
            XcpA2lExportData xcp;
            ETK_XETK_DATA desired = LoadSample(out xcp);
            ETK_XETK_DATA current = OhiDataTransformer.CreateDeepCopy(desired);
            // The untouched copy compares equal without throwing, which sets the baseline before
            // the change.
            OhiDataTransformer.Compare(desired, current, false);

            switch (change)
            {
                case "segment address": current.MEMORY_SEGMENTS[1].ADDRESS += 0x100; break;
                case "raster priority": current.RASTERS[0].QP_BLOB.RASTER_PRIORITY = 2; break;
                default: current.PROJECT_ID = "P-2"; break;
            }
            // Compare reports the difference as a FunctionException. For the project id the
            // expected prefix is empty, so only the throw is checked.
            var e = Assert.Throws<FunctionException>(() => OhiDataTransformer.Compare(desired, current, false));
            Assert.StartsWith(message, e.Message);
        }

        [Fact]
        public void A2LStructureParser_BuildsTheBlockTree()
        {
            var scanner = new A2LStructureScanner();
            scanner.Initialize("/begin PROJECT p \"\" /* /begin HIDDEN /end HIDDEN */\n /begin MODULE m \"\"\n" +
                               "  /begin IF_DATA XCPplus 0x0103 /begin DAQ /end DAQ /end IF_DATA\n" +
                               "  /begin IF_DATA ETK_XETK /end IF_DATA\n /end MODULE\n/end PROJECT");
            var builder = new A2LStructureBuilder();
            new A2LStructureParser(scanner, builder).ParseDocument();

            Assert.Equal("PROJECT", builder.RootBlock.Name);
            // Path steps are separated by '/' and start below the root, and an IF_DATA step uses
            // its qualified name.
            A2LStructureBlock xcp = A2LStructureBlock.GetBlock(builder.RootBlock, "MODULE/IF_DATA:XCPplus");
            // The number after XCPplus forms no block, so DAQ is the only sub-block.
            Assert.Equal("DAQ", Assert.Single(xcp.SubBlocks).Name);
            Assert.Equal("MODULE", xcp.Parent.Name);
            Assert.Equal(new[] { "IF_DATA:XCPplus", "IF_DATA:ETK_XETK" }, xcp.Parent.SubBlocks.ConvertAll(b => b.Name));
            // The block inside the comment cannot be found.
            Assert.Null(A2LStructureBlock.GetBlock(builder.RootBlock, "MODULE/HIDDEN"));
        }

        [Theory]
        [InlineData("127.0.0.1", true)]
        [InlineData("255.255.255.0", true)]
        [InlineData("256.1.1.1", false)]
        [InlineData("1.2.3", false)]
        [InlineData("1.2.3.x", false)]
        [InlineData("1.2.3.", false)]
        public void IsValidIPAddress(string address, bool valid)
        {
            Assert.Equal(valid, DataValidation.IsValidIPAddress(address));
        }

        [Fact]
        public void DeviceAliasAndSegmentNames_AreValidated()
        {
            // Spaces are allowed; the call returns without throwing.
            DataValidation.ValidateDeviceAlias("XETK front");
            Assert.StartsWith("The device alias contains the character %",
                Assert.Throws<FunctionException>(() => DataValidation.ValidateDeviceAlias("50% load")).Message);
            // A 33-character alias is rejected.
            Assert.StartsWith("The device alias is too long",
                Assert.Throws<FunctionException>(() => DataValidation.ValidateDeviceAlias(new string('a', 33))).Message);

            var model = new ETK_XETK_DATA
            {
                MEMORY_SEGMENTS = new[]
                {
                    new MEMORY_SEGMENT { PRG_TYPE = prgType.CODE },
                    new MEMORY_SEGMENT { PRG_TYPE = prgType.DATA, NAME = "Cal" },
                    new MEMORY_SEGMENT { PRG_TYPE = prgType.CODE, NAME = " " },
                    new MEMORY_SEGMENT { PRG_TYPE = prgType.RAM_DATA },
                    new MEMORY_SEGMENT { PRG_TYPE = prgType.SERAM },
                }
            };
            // Unnamed or blank segments get the prefix for their type and a counter per type, and
            // named segments keep their names. Traced: CODE unnamed becomes Code_0, "Cal" stays,
            // the blank CODE becomes Code_1, RAM_DATA becomes Ram_0 and SERAM becomes Res_0.
            DataValidation.CreateValidMemorySegmentNames(model, "Code", "Data", "Ram", "Res");
            Assert.Equal(new[] { "Code_0", "Cal", "Code_1", "Ram_0", "Res_0" }, Array.ConvertAll(model.MEMORY_SEGMENTS, s => s.NAME));
        }

        // The temp folder of stubs/Native.Base lacks the trailing separator the callers append file names to.
        [Fact]
        public void TempFiles_LieInTheTempFolderAndAreRemoved()
        {
            string tempDir = DorsavelGeneralDll.getDorsavelTempFilePath();
            Assert.True(Directory.Exists(tempDir));
            string first = TempFiles.GetNewTempFilePath();
            string second = TempFiles.GetNewTempFilePath();
            // Two calls give different paths, each named XCTTempProject, then digits, then .xct.
            Assert.NotEqual(first, second);
            Assert.Equal(Path.GetFullPath(tempDir).TrimEnd(Path.DirectorySeparatorChar), Path.GetDirectoryName(first));
            Assert.Matches(@"XCTTempProject\d+\.xct$", first);

            File.WriteAllText(first, "<XCT/>");
            // Removing the temp files deletes a file written to a path handed out before.
            TempFiles.RemoveAllTempFiles();
            Assert.False(File.Exists(first));

            Assert.True(Path.IsPathRooted(DorsavelGeneralDll.getDorsavelLogFilePath()));
            // The expected default language is EnglishUS with the culture en-US.
            Assert.Equal("EnglishUS", DorsavelGeneralDll.GetApplicationLanguage());
            Assert.Equal("en-US", DorsavelGeneralDll.CurrentCultureInfo.Name);
        }

        [Fact]
        public void OnlineHelp_F1OpensTheTopicOfTheControl()
        {
            // A recording xdg-open first on PATH stands for the desktop.
            string dir = Directory.CreateDirectory(TempFile("")).FullName, path = Environment.GetEnvironmentVariable("PATH"), opened = Path.Combine(dir, "opened.txt");
            // The script appends its first argument to opened.txt, one line per launch.
            File.WriteAllText(Path.Combine(dir, "xdg-open"), "#!/bin/sh\necho \"$1\" >> \"" + opened + "\"\n");
            // The script must be executable before PATH lookup can run it.
            System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(dir, "xdg-open") + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", dir + Path.PathSeparator + path);
            try
            {
                using (var panel = new Panel())
                using (var child = new TextBox())
                {
                    panel.Controls.Add(child);
                    OnlineHelpLaunch.RegisterControl(panel, "RasterEditor");
                    // Calls the handler registered under the key RasterEditor, with the child
                    // control as sender and F1 as the key.
                    OnlineHelpLaunch.EventHandlers["RasterEditor"](child, new KeyEventArgs(Keys.F1));
                }
                Assert.True(OnlineHelpLaunch.EventHandled);
                OnlineHelpLaunch.OpenStartupPage();
                // The launches run as separate processes, so this waits up to 100 times 100 ms for
                // two lines.
                for (int i = 0; i < 100 && (!File.Exists(opened) || File.ReadAllLines(opened).Length < 2); i++)
                    System.Threading.Thread.Sleep(100);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }

            // Backslashes are turned into slashes so the path matches the file URL form.
            string helpDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help", "XCT_Help_EN").Replace("\\", "/");
            string[] pages = File.ReadAllLines(opened);
            Directory.Delete(dir, true);
            // The topic URL is the help folder, then Content/Topics/XETKRef, the registered key
            // and .htm.
            Assert.Contains("file:///" + helpDir + "/Content/Topics/XETKRefRasterEditor.htm", pages);
            Assert.Contains(TempFiles.OnlineHelpFilePath, pages);
            Assert.Equal(helpDir, new XCTOnlineHelpAppInfo().HelpDirPath.Replace("\\", "/"));
            // The file name is "XCT" plus the language name plus the given extension.
            Assert.Equal("XCTEnglishUS.chm", new XCTOnlineHelpManager().GetLocalizedDefaultFileName("chm"));
        }

        [Fact]
        public void NetworkAdapters_AreReadFromTheAdapterQueries()
        {
            // The powershell stand-in (stubs/Native.A2L) is copied beside the assemblies and found through PATH.
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + Path.PathSeparator + path);
            try
            {
                // The adapter list is built from the output of the powershell command found first
                // on PATH.
                NetAdapterList adapters = InformationCollector.CreateNetworkAdapterList();

                NetAdapter lo = adapters.FindAdapter("lo");
                Assert.Equal("127.0.0.1", lo.IPAddress);
                // The "Jumbo Packet" property of lo is expected to match the MTU that the system
                // reports for it.
                Assert.Equal(File.ReadAllText("/sys/class/net/lo/mtu").Trim(), lo.Properties["Jumbo Packet"]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void RegisterInprocServer_TellsAMissingFileFromALibraryWithoutRegistration()
        {
            // A file that does not exist is reported as FileNotFound.
            Assert.Equal(RegistrationResult.FileNotFound, COMSupport.RegisterInprocServer(TempFile(".dll")));
            // A loadable library that exports no DllRegisterServer: the kernel32 stand-in itself.
            string library = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libNativeA2LKernel32.so");
            Assert.Equal(RegistrationResult.FileNoCOMServer, COMSupport.RegisterInprocServer(library));
        }

        [Fact]
        public void AlignWith2powN_RoundsUpValuesAbove32Bits()
        {
            // 0x80000001 needs 33 bits, so it rounds up to 0x100000000. The test also expects 9 to
            // round up to 16.
            Assert.Equal(0x100000000UL, StaticAlgorithmHelper.AlignWith2powN(0x80000001UL));
            Assert.Equal(16UL, StaticAlgorithmHelper.AlignWith2powN(9));
        }

        [Fact]
        public void TransformToHex_KeepsChildElementsOfAnElement()
        {
            string file = TempFile(".xml");
            File.WriteAllText(file, "<A><B>12</B><C>34</C><D>4096</D></A>");
            // Rewrites the file in place. The test expects 12 and 34 to stay as written and 4096
            // to become 0x1000.
            Converters.TransformToHex(file);
            var doc = new System.Xml.XmlDocument();
            doc.Load(file);
            Assert.Equal("12", doc.SelectSingleNode("/A/B").InnerText);
            Assert.Equal("34", doc.SelectSingleNode("/A/C").InnerText);
            Assert.Equal("0x1000", doc.SelectSingleNode("/A/D").InnerText);
        }

        static ETK_XETK_DEVICESFETKCONFIG Pair(string parameter, string value)
        {
            return new ETK_XETK_DEVICESFETKCONFIG { PARAMETER = parameter, VALUE = value };
        }

        [Fact]
        public void FetkToEtkAndBack_WithoutBaseIdOrExtension()
        {
            ETK_XETK_DATA fetkModel = new ETK_XETK_DATA();
            fetkModel.ETK_XETK_DEVICES = new ETK_XETK_DEVICES();
            fetkModel.ETK_XETK_DEVICES.FETKS = new[] { new ETK_XETK_DEVICESFETK {
                DEVICE_ID = 1, DISPLAY_NAME = "FETK",
                XETK_CONFIG_PAIRS = new[] { Pair("Extension", "7"), Pair("A", "1"), Pair("B", "2") } } };

            // In the ETK pairs, HardwAdvId takes the first place where the FETK pair Extension
            // stood, and A and B keep their order. The way back restores Extension.
            ETK_XETK_DATA etkModel = OhiDataTransformer.TransformFetkToEtk(fetkModel);
            ETK_XETK_DEVICESETKCONFIG[] etkPairs = etkModel.ETK_XETK_DEVICES.ETKS[0].XETK_CONFIG_PAIRS;
            Assert.Equal(new[] { "HardwAdvId", "A", "B" }, Array.ConvertAll(etkPairs, c => c.PARAMETER));

            ETK_XETK_DATA back = OhiDataTransformer.TransformEtkToFetk(etkModel);
            ETK_XETK_DEVICESFETKCONFIG[] fetkPairs = back.ETK_XETK_DEVICES.FETKS[0].XETK_CONFIG_PAIRS;
            Assert.Equal(new[] { "Extension", "A", "B" }, Array.ConvertAll(fetkPairs, c => c.PARAMETER));
        }

        [Fact]
        public void CompareRasters_DesiredWithoutRastersPasses()
        {
            XcpA2lExportData xcp;
            ETK_XETK_DATA current = LoadSample(out xcp);
            ETK_XETK_DATA desired = OhiDataTransformer.CreateDeepCopy(current);
            // A desired model without rasters passes the raster comparison without throwing.
            desired.RASTERS = null;
            OhiDataTransformer.CompareRasters(desired, current, false);
        }
    }
}
