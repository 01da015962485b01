// Stand-in for WiX DTF Microsoft.Deployment.WindowsInstaller.ProductInstallation, InstallState and UserContexts.
namespace Microsoft.Deployment.WindowsInstaller
{
    using System;
    using System.Collections.Generic;

    [Flags]
    public enum UserContexts
    {
        None = 0,
        UserManaged = 1,
        UserUnmanaged = 2,
        Machine = 4,
        All = 7
    }

    public enum InstallState
    {
        Unknown = -1,
        Absent = 2,
        Local = 3
    }

    public class ProductInstallation
    {
        public ProductInstallation(string productCode) : this(productCode, null, UserContexts.Machine)
        {
        }

        public ProductInstallation(string productCode, string userSid, UserContexts context)
        {
            ProductCode = productCode;
        }

        public string ProductCode { get; }
    }
}
