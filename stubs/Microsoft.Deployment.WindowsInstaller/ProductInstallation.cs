// Stand-in for WiX DTF Microsoft.Deployment.WindowsInstaller.ProductInstallation, InstallState and UserContexts.
// The installed products are the records the msi stand-in (stubs/Native.Setup, MsiInstallProduct) writes: one file
// "<ProductCode>.product" of key=value lines in the product database folder (MSI_STANDIN_DB, else ~/.mono/msi).
namespace Microsoft.Deployment.WindowsInstaller
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    [Flags]
    public enum UserContexts
    {
        None = 0,
        UserManaged = 1,
        UserUnmanaged = 2,
        Machine = 4,
        All = 7
    }

    /// <summary>
    /// This stub's enum has only Unknown, Absent and Local, with the Windows Installer values -1, 2
    /// and 3. The DTF enum also has states such as Advertised and Source, which this stub can never
    /// report.
    /// </summary>
    public enum InstallState
    {
        Unknown = -1,
        Absent = 2,
        Local = 3
    }

    public class ProductInstallation
    {
        private readonly Dictionary<string, string> record;

        public ProductInstallation(string productCode) : this(productCode, null, UserContexts.Machine)
        {
        }

        /// <summary>
        /// userSid and context are ignored here, unlike DTF, which uses them to choose the
        /// installation. The product is found only through its record file.
        /// </summary>
        public ProductInstallation(string productCode, string userSid, UserContexts context)
        {
            ProductCode = productCode;
            record = Read(RecordFile(productCode));
        }

        private ProductInstallation(string productCode, Dictionary<string, string> record)
        {
            ProductCode = productCode;
            this.record = record;
        }

        public static string DatabaseFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("MSI_STANDIN_DB");
                return string.IsNullOrEmpty(folder)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mono", "msi")
                    : folder;
            }
        }

        public string ProductCode { get; }

        public bool IsInstalled => record != null;

        public Version ProductVersion => record != null && record.TryGetValue("ProductVersion", out var v) && Version.TryParse(v, out var version) ? version : null;

        public string ProductName => record != null && record.TryGetValue("ProductName", out var name) ? name : null;

        /// <summary>
        /// userSid and context are ignored in this stub, unlike DTF. Each recorded product is
        /// returned when its code matches productCode, or all of them when productCode is null,
        /// whatever the context.
        /// </summary>
        public static IEnumerable<ProductInstallation> GetProducts(string productCode, string userSid, UserContexts context)
        {
            return AllProducts().Where(p => productCode == null || string.Equals(p.ProductCode, productCode, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public static IEnumerable<ProductInstallation> GetRelatedProducts(string upgradeCode)
        {
            return AllProducts().Where(p => p.record.TryGetValue("UpgradeCode", out var code) && string.Equals(code, upgradeCode, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public InstallState GetFeatureState(string feature)
        {
            if (record == null)
            {
                return InstallState.Unknown;
            }

            return record.TryGetValue("Features", out var features) && features.Split(',').Any(f => string.Equals(f.Trim(), feature, StringComparison.OrdinalIgnoreCase))
                ? InstallState.Local
                : InstallState.Absent;
        }

        private static IEnumerable<ProductInstallation> AllProducts()
        {
            if (!Directory.Exists(DatabaseFolder))
            {
                return Enumerable.Empty<ProductInstallation>();
            }

            return Directory.GetFiles(DatabaseFolder, "*.product")
                .Select(file => new ProductInstallation(Path.GetFileNameWithoutExtension(file), Read(file)))
                .Where(p => p.record != null);
        }

        private static string RecordFile(string productCode)
        {
            return Path.Combine(DatabaseFolder, (productCode ?? string.Empty).ToUpperInvariant() + ".product");
        }

        private static Dictionary<string, string> Read(string file)
        {
            if (!File.Exists(file))
            {
                return null;
            }

            return File.ReadAllLines(file)
                .Select(line => line.Split(new[] { '=' }, 2))
                .Where(parts => parts.Length == 2)
                .GroupBy(parts => parts[0].Trim())
                .ToDictionary(g => g.Key, g => g.Last()[1].Trim());
        }
    }
}
