namespace DORSAVEL.GENESIS.Bootstrapper
{
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

    /// <summary>
    /// Independent checks should always be executed.
    /// </summary>
    public abstract class PackageIndependentCheck : Check
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageIndependentCheck"/> class.
        /// </summary>
        protected PackageIndependentCheck()
        {
            // A locale manager and the configuration are taken once from the global
            // BootstrapperLogic instance, which must exist before any subclass is constructed.
            this.LocaleManager = BootstrapperLogic.Instance.CreateLocaleManager(null);

            this.BootstrapperConfiguration = (BootstrapperConfiguration)BootstrapperLogic.Instance.BootstrapperConfiguration;
        }

        /// <summary>
        /// Gets or sets the locale manager form parent bootstrapper logic.
        /// </summary>
        protected ILocaleManager LocaleManager { get; set; }

        /// <summary>
        /// Gets or sets the BootstrapperConfiguration.
        /// </summary>
        protected BootstrapperConfiguration BootstrapperConfiguration { get; set; }

        #endregion
    }
}
