namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;

    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

    /// <summary>
    /// Describes a wizard page together with the package and feature it belongs to.
    /// </summary>
    internal class PageObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageObject" /> class without an index.
        /// </summary>
        /// <param name="type">The wizard page type.</param>
        /// <param name="assemblyName">The assembly name.</param>
        /// <param name="package">The package.</param>
        /// <param name="feature">The feature.</param>
        internal PageObject(Type type, string assemblyName, IInstallerPackage package, IPackageFeature feature)
            : this(type, assemblyName, package, feature, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageObject" /> class.
        /// </summary>
        /// <param name="type">The wizard page type.</param>
        /// <param name="assemblyName">The assembly name.</param>
        /// <param name="package">The package.</param>
        /// <param name="feature">The feature.</param>
        /// <param name="index">The index.</param>
        internal PageObject(Type type, string assemblyName, IInstallerPackage package, IPackageFeature feature, int index)
        {
            // Index is -1 when the shorter constructor is used, so -1 means no index was given;
            // any code that reads Index must treat negative values as unset rather than as a
            // position.
            this.WizardPageType = type;
            this.AssemblyName = assemblyName;
            this.Package = package;
            this.Feature = feature;
            // All five values are stored exactly as passed, without null checks, so package and
            // feature may be null here and callers must allow for that.
            this.Index = index;
        }

        /// <summary>
        /// Gets or sets the wizard page type.
        /// </summary>
        internal Type WizardPageType { get; set; }

        /// <summary>
        /// Gets or sets the assembly name.
        /// </summary>
        internal string AssemblyName { get; set; }

        /// <summary>
        /// Gets or sets the package.
        /// </summary>
        internal IInstallerPackage Package { get; set; }

        /// <summary>
        /// Gets or sets the feature.
        /// </summary>
        internal IPackageFeature Feature { get; set; }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        internal int Index { get; set; }
    }
}
