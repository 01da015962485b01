/*
 * Holds the build type, package variables and component type that installer packages share, and
 * the fixed names of the variables for patch, service pack, version and version label.
 * VersionLabelExtension turns the version label variable into a suffix, or an empty string where
 * none applies.
 */
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using System.Collections.Specialized;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    internal class BasePackage
    {
        internal static string PatchNumberVariableName { get { return "PatchNumber"; } }
        internal static string ServicePackNumberVariableName { get { return "ServicePackNumber"; } }
        internal static string XYZVersionVariableName { get { return "XYZVersion"; } }
        internal static string VersionLabelVariableName { get { return "VersionLabel"; } }

        public EBuildType PackageBuildType { get; internal set; }
        public StringDictionary PackageVariables { get; internal set; }
        public EComponentType ComponentType { get; internal set; }

        protected string VersionLabelExtension
        {
            get
            {
                var result = string.Empty;
                // Exe components and packages without variables get no suffix. Otherwise a label
                // "Beta" gives " Beta", with a leading space, and a missing or empty label gives
                // an empty string.
                if (PackageVariables == null || this.ComponentType == EComponentType.Exe)
                {
                    return result;
                }

                // StringDictionary ignores key case, so a key stored as "versionlabel" also
                // matches.
                if (PackageVariables.ContainsKey(VersionLabelVariableName) && !string.IsNullOrEmpty(PackageVariables[VersionLabelVariableName]))
                {
                    result = " " + PackageVariables[VersionLabelVariableName];
                }

                return result;
            }
        }
    }
}
