namespace DORSAVEL.GENESIS.Bootstrapper
{
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

    /// <summary>
    /// The reduced package object to contain basic information regarding the uninstall package information.
    /// </summary>
    internal class UninstallationNeededPackage : BasePackage
    {
        /// <summary>
        /// Gets or sets the bootstrapper path.
        /// </summary>
        /// <value>The bootstrapper path.</value>
        internal string BootstrapperPath { get; set; }

        /// <summary>
        /// Gets or sets the name of the product.
        /// </summary>
        /// <value>The name of the product.</value>
        internal string ProductName { get; set; }

        /// <summary>
        /// Gets the name of the product with version label.
        /// </summary>
        /// <value>The name of the product with version label.</value>
        internal string ProductNameWithVersionLabel => ProductName + this.VersionLabelExtension;

        /// <summary>
        /// Gets or sets a value indicating whether [show in components list].
        /// </summary>
        /// <value><c>true</c> if [show in components list]; otherwise, <c>false</c>.</value>
        internal bool ShowInComponentsList { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [uninstall finished].
        /// </summary>
        /// <value><c>true</c> if [uninstall finished]; otherwise, <c>false</c>.</value>
        internal bool UninstallFinished { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [uninstall successful].
        /// </summary>
        /// <value><c>true</c> if [uninstall successful]; otherwise, <c>false</c>.</value>
        internal bool UninstallSuccessful { get; set; }

        /// <summary>
        /// Gets or sets the uninstallation exit code.
        /// </summary>
        /// <value>The uninstallation exit code.</value>
        internal int UninstallationExitCode { get; set; }
    }
}
