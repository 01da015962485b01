#region Usings
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using static DORSAVEL.GENESIS.Logger.LogWriter;
#endregion

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// AssemblyLoader class handles the loading of custom assemblies.
    /// </summary>
    public static class AssemblyLoader
    {
        /// <summary>
        /// LoadAssembly loads assembly from a specific path, without any references check.
        /// </summary>
        /// <param name="asmPath">assembly path</param>
        /// <returns>loaded assembly</returns>
        public static Assembly LoadAssembly(string asmPath)
        {
            // Neither the version nor the references are checked.
            return LoadAssembly(asmPath, null, 0, null);
        }

        /// <summary>
        /// LoadAssembly load assembly from a specific path, and check the version against requiredVersion.
        /// </summary>
        /// <param name="asmPath">assembly path</param>
        /// <param name="asmVersion">required version for assembly</param>
        /// <param name="relevantDigits">number of characters that are relevant for the comparison.</param>
        /// <returns>loaded assembly</returns>
        public static Assembly LoadAssembly(string asmPath, Version asmVersion, int relevantDigits)
        {
            return LoadAssembly(asmPath, asmVersion, relevantDigits, null);
        }

        /// <summary>
        /// LoadAssembly load assembly from a specific path, and check the referenced assemblies
        /// </summary>
        /// <param name="asmPath">assembly path</param>
        /// <param name="asmName">reference assembly name, that must be referenced in the loaded assembly</param>
        /// <returns>loaded assembly</returns>
        public static Assembly LoadAssembly(string asmPath, AssemblyName asmName)
        {
            return LoadAssembly(asmPath, null, 0, asmName);
        }

        /// <summary>
        /// LoadAssembly assembly from a specific path and check against required version
        /// and a given referenced assembly.
        /// </summary>
        /// 
        /// <param name="asmPath">path of the assembly</param>
        /// <param name="asmVersion">required version for assembly</param>
        /// <param name="relevantDigits">number of characters that are relevant for the comparison</param>
        /// <param name="reference">reference assembly, that must be referenced in the loaded assembly</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public static Assembly LoadAssembly(string asmPath, Version asmVersion, int relevantDigits, AssemblyName reference)
        {
            // load the assembly here
            Assembly retVal = null;
            // Returns null when the file is not a readable assembly, the version differs or the
            // reference is missing. Exceptions from Assembly.Load are not caught.
            AssemblyName asmInfo;
            try
            {
                asmInfo = AssemblyName.GetAssemblyName(asmPath);
            }
            catch (Exception ex)
            {
                WriteLogError(ex.Message);
                return null;
            }

            if (asmVersion != null)
            {
                if (!(asmVersion.ToString(relevantDigits).Equals(asmInfo.Version.ToString(relevantDigits))))
                {
                    return null;
                }
            }

            Assembly loadedAssembly = Assembly.Load(asmInfo);

            if (reference != null)
            {
                AssemblyName referencedAssemblyName = null;
                // FullName comparison means name, version, culture and public key token must all
                // match.
                foreach (AssemblyName referencedAssembly in loadedAssembly.GetReferencedAssemblies())
                {
                    if (referencedAssembly.FullName.Equals(reference.FullName, StringComparison.OrdinalIgnoreCase))
                    {
                        referencedAssemblyName = referencedAssembly;
                        break;
                    }
                }

                if (referencedAssemblyName != null)
                {
                    retVal = loadedAssembly;
                }
                else
                {
                    // The assembly remains loaded in the domain even though null is returned.
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = (int)ReturnCodes
                        .CanNotLoadAssembly;
                    WriteLogError(string.Format(CultureInfo.CurrentCulture, "Can't load assembly '{0}'. Check referenced assemblies!", asmPath));
                }
            }
            else
            {
                retVal = loadedAssembly;
            }

            return retVal;
        }

        private static AssemblyName bootstrapperInterfaces;
        /// <summary>
        /// Found lazily among this assembly's references. If none is found it stays null and the
        /// search runs again on every get.
        /// </summary>
        public static AssemblyName BootstrapperInterfaces
        {
            get
            {
                if (bootstrapperInterfaces == null)
                {
                    foreach (var referencedAssemblyName in Assembly.GetExecutingAssembly().GetReferencedAssemblies())
                    {
                        if (referencedAssemblyName.Name.Equals("Bootstrapper.Interfaces", StringComparison.OrdinalIgnoreCase))
                        {
                            bootstrapperInterfaces = referencedAssemblyName;
                            break;
                        }
                    }
                }

                return bootstrapperInterfaces;
            }
        }
    }
}
