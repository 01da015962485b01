namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

    /// <summary>
    /// Class to provide the package for events.
    /// </summary>
    public class PackageEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the package.
        /// </summary>
        /// <value>
        /// The package.
        /// </value>
        public IInstallerPackage Package { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageEventArgs"/> class.
        /// </summary>
        /// <param name="package">The package.</param>
        public PackageEventArgs(IInstallerPackage package)
        {
            // The package may be null when a caller signals that no package is scheduled.
            Package = package;
        }
    }
}
