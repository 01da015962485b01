/*
 * Plain configuration record for a custom wizard page. It holds an ordering id, the setup page it
 * relates to, the source feature, a DLL name, a fully qualified class type name and an execution
 * mode, each settable only inside the assembly.
 */
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// CLASS for custom wizard page configuration
    /// </summary>
    public class PackageCustomWizardPageConfiguration : IPackageCustomWizardPage
    {
        public string OrderId { get; internal set; }
        public EWizardPageGENESISPage GenesisPage { get; internal set; }
        public string FromFeature { get; internal set; }
        public string DllName { get; internal set; }
        public string FullyQualifiedClassType { get; internal set; }
        public ExecutionMode pageExecutionContext { get; internal set; }
    }
}
