using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Optional page contains optional package list in select package screen
    /// </summary>
    public abstract class OptionalPage : InternalBasePage
    {
        /// <summary>
        /// The installer package and optional feature this page entry stands for; either stays null
        /// until a caller assigns it.
        /// </summary>
        public IInstallerPackage Package { get; set; }
        public IPackageFeature Feature { get; set; }
    }
}
