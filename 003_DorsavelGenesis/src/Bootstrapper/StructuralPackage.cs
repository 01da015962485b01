namespace DORSAVEL.GENESIS.Bootstrapper
{
    // This class is a sub class of InstallerPackage to achieve common installation logics defined in InstallerPackage.
    internal class StructuralPackage : InstallerPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructuralPackage"/> class.
        /// </summary>
        internal StructuralPackage()
            : base()
        {
            // no extra instructions
        }
    }
}
