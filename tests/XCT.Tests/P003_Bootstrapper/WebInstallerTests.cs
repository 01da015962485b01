/*
 * Tests that a silent install succeeds when the packages exist only inside Setup.exe: the Packages
 * folder is deleted and both sample MSI files are appended to the executable as a resource table.
 * AppendResources writes the XML manifest and the table, and WriteEntry writes each entry's
 * header, checksum and data.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Dorsavel.Genesis.BootstrapperCreator;
using WebInstaller.Common;
using Xunit;

namespace XCT.Tests.P003_Bootstrapper
{
    /// <summary>A web installer: one Setup.exe that carries the packages in a resource table appended to it.</summary>
    [Collection("Setup")]
    public class WebInstallerTests
    {
        [Fact]
        public void SilentInstallExtractsThePackagesFromSetupExe()
        {
            using (var setup = new SetupRunner())
            {
                string packages = Path.Combine(setup.Folder, "Packages");
                string msi = Path.Combine(packages, "SamplePackage", "SamplePackage.msi");
                byte[] package = File.ReadAllBytes(msi);
                byte[] addOn = File.ReadAllBytes(Path.Combine(packages, "SampleAddOn", "SampleAddOn.msi"));
                Directory.Delete(packages, true);
                // The product package gets the id GENESISBootstrapperSetup but keeps the
                // SamplePackage folder, so its extracted file lands at the msi path read above.
                AppendResources(Path.Combine(setup.Folder, "Setup.exe"), ("GENESISBootstrapperSetup", "SamplePackage", package), ("SampleAddOn", "SampleAddOn", addOn));

                Assert.Equal(0, setup.Run("/silent /EULAAccepted /NoRestart /SkipOSCheck"));
                // Comparing with the bytes read before the folder was deleted shows that
                // extraction rebuilt the file unchanged.
                Assert.Equal(package, File.ReadAllBytes(msi));
                Assert.True(setup.IsInstalled(SetupRunner.ProductCode), setup.Output);
                Assert.True(setup.IsInstalled(SetupRunner.AddOnCode));
            }
        }

        /// <summary>
        /// Appends the table the setup's ResourceManagerReader reads: the entries ("RS" manifest, "RD" file,
        /// each header followed by its data), the map "RM", and the trailer (count, map offset, "BSRM").
        /// </summary>
        private static void AppendResources(string exe, params (string Id, string Folder, byte[] Data)[] packages)
        {
            var resources = new WebInstallerResources();
            foreach (var package in packages)
            {
                // This is the same relative path as the RD entry written below for this package,
                // so the manifest and the entry name one file.
                string file = "Packages/" + package.Folder + "/" + package.Folder + ".msi";
                var description = new PackageResourceDescription { Id = package.Id, PackageId = package.Id, File = file };
                description.Files.Add(new ResourceDescription { Id = package.Folder + ".msi", File = file });
                resources.Packages.Add(description);
            }

            byte[] manifest;
            using (var stream = new MemoryStream())
            {
                new XmlSerializer(typeof(WebInstallerResources)).Serialize(stream, resources);
                manifest = stream.ToArray();
            }

            using (var fs = new FileStream(exe, FileMode.Append, FileAccess.Write))
            {
                // The map offset stored in the trailer is the end of the original executable,
                // where "RM" is written ahead of the entries.
                long map = fs.Position;
                RwHelper.WriteString(fs, "RM", false);
                WriteEntry(fs, "RS", WebInstallerResources.WebInstallerResourceId, string.Empty, manifest);
                foreach (var package in packages)
                {
                    WriteEntry(fs, "RD", package.Folder + ".msi", "Packages/" + package.Folder + "/" + package.Folder + ".msi", package.Data);
                }

                // The count is one entry for the manifest plus one per package, so two packages
                // give 3.
                RwHelper.WriteUInt16(fs, (ushort)(packages.Length + 1));
                RwHelper.WriteUInt64(fs, (ulong)map);
                RwHelper.WriteString(fs, "BSRM", false);
            }
        }

        private static void WriteEntry(FileStream fs, string type, string id, string relativePath, byte[] data)
        {
            RwHelper.WriteString(fs, type, false);
            RwHelper.WriteString(fs, id);
            RwHelper.WriteString(fs, relativePath);
            RwHelper.WriteUInt32(fs, (uint)data.Length);
            using (var stream = new MemoryStream(data))
            {
                // The checksum is read from a separate stream over the data, so the position of fs
                // is unchanged before the offset below is computed.
                RwHelper.WriteString(fs, SHA512ChecksumHelper.Calculate_SHA512_Checksum(stream));
            }

            // The offset is written as a UInt64, which is 8 bytes, so position plus 8 points at
            // the first data byte written right after it.
            RwHelper.WriteUInt64(fs, (ulong)(fs.Position + 8));
            fs.Write(data, 0, data.Length);
        }
    }
}
