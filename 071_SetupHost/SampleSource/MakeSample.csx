// Writes the encrypted files of the sample input with the setup's own code (run from the repo root after a build:
// csharp 071_SetupHost/SampleSource/MakeSample.csx):
//  - Sample/config/InstallationConfiguration from SampleSource/InstallationConfiguration.xml (InstallationConfigurationHandler.Save)
//  - Sample/config/Checksum: the SHA-512 of the sample's data files, in the setup's checksum format (WebInstallerResources)
LoadAssembly("bin/WebInstaller.Common.dll");
LoadAssembly("bin/DORSAVEL.GENESIS.Bootstrapper.dll");
using System.IO;
using System.Xml.Serialization;
using WebInstaller.Common;
using Dorsavel.Genesis.BootstrapperCreator;
using DORSAVEL.Genesis.BootstrapperXml;
var sample = "071_SetupHost/Sample";
Dorsavel.Genesis.BootstrapperConfiguration.Configuration cfg;
using (var source = File.OpenRead("071_SetupHost/SampleSource/InstallationConfiguration.xml"))
{
    cfg = (Dorsavel.Genesis.BootstrapperConfiguration.Configuration)new XmlSerializer(typeof(Dorsavel.Genesis.BootstrapperConfiguration.Configuration)).Deserialize(source);
}
InstallationConfigurationHandler.Save(cfg, Path.Combine(sample, "config", "InstallationConfiguration"));
var resources = new WebInstallerResources();
resources.InstallerConfiguration = new ResourceDescription { Id = "InstallerConfiguration", File = "config/InstallationConfiguration", Checksum = SHA512ChecksumHelper.CalculateSHA512(Path.Combine(sample, "config/InstallationConfiguration")) };
resources.Eula.Add(new LocalizedResourceDescription { Id = "Eula.en", File = "EULA/EULA.txt", Language = ELanguageId.en, Checksum = SHA512ChecksumHelper.CalculateSHA512(Path.Combine(sample, "EULA/EULA.txt")) });
foreach (var pair in new[] { new[] { "GENESISBootstrapperSetup", "SamplePackage" }, new[] { "SampleAddOn", "SampleAddOn" } })
{
    var package = new PackageResourceDescription { Id = pair[0], PackageId = pair[0], File = "Packages/" + pair[1] + "/" + pair[1] + ".msi" };
    package.Checksum = SHA512ChecksumHelper.CalculateSHA512(Path.Combine(sample, package.File));
    resources.Packages.Add(package);
}
using (var plain = new MemoryStream())
{
    new XmlSerializer(typeof(WebInstallerResources)).Serialize(plain, resources);
    plain.Position = 0;
    var key = (string)typeof(InstallationConfigurationHandler).GetField("edkey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
    InstallationConfigurationHandler.Encrypt(plain, Path.Combine(sample, "config", "Checksum"), key);
}
Console.WriteLine("sample written");
