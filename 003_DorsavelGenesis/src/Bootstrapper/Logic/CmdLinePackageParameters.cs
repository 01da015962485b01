/*
 * Parses one package's parameter string from the command line into the public properties. The
 * string is split on semicolons, and a "name=..." segment must set ID first, because every later
 * step depends on it passing. An optional action segment is read next, and "skip" ends parsing
 * there. Feature lists, MSI segments and the remaining Name=Value segments are then collected. The
 * collection properties stay null until a segment fills them, and a repeated call on the same
 * instance adds to what is already there.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using DORSAVEL.GENESIS.Logger;
using Dorsavel.Genesis.BootstrapperDefaultSettings;
#endregion

namespace DORSAVEL.GENESIS.Bootstrapper.Logic
{
    /// <summary>
    /// This contains the features to process the command line arguments.
    /// </summary>
    public class CmdLinePackageParameters
    {
        #region Private Members
        /// <summary>
        /// Sentinel feature name. When it appears in a feature list, the list collapses to just
        /// this entry. List.Contains compares strings ordinally, so "all" in lowercase does not
        /// trigger it.
        /// </summary>
        private const string All = "All";
        /// <summary>
        /// Splits the package string on literal semicolons; IgnoreCase has no effect on this
        /// pattern. Empty segments are kept, so "name=A;;x=1" gives "name=A", "" and "x=1".
        /// </summary>
        private static Regex colonSpliter = new Regex(";", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// Splits a feature list on literal commas, keeping empty entries, which the feature
        /// methods remove after trimming.
        /// </summary>
        private static Regex commaSpliter = new Regex(",", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        #endregion

        #region Properties
        /// <summary>
        /// Gets package id.
        /// </summary>
        public string ID { get; private set; }

        /// <summary>
        /// Gets variables.
        /// </summary>
        public Dictionary<string, string> Variables { get; private set; }

        /// <summary>
        /// Gets msi parameter for developer.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = " assembly that raises this warning is not meant to be a reusable library")]
        public List<string> MsiDeveloperParameter { get; private set; }

        /// <summary>
        /// Gets optional features to set.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = " assembly that raises this warning is not meant to be a reusable library")]
        public List<string> InstallOptionalFeatures { get; private set; }

        /// <summary>
        /// Gets package install flag.
        /// </summary>
        public BoolType Action { get; private set; }

        /// <summary>
        /// Gets a value indicating whether action is specified in the commandline args.
        /// </summary>
        public bool IsActionSpecified { get; private set; }

        /// <summary>
        /// Gets optional features to skip.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = " assembly that raises this warning is not meant to be a reusable library")]
        public List<string> SkipOptionalFeatures { get; private set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// This will process the individual parameters for a package in command line and sets the corresponding members. 
        /// </summary>
        /// <param name="arguments">Parameter String.</param>
        public void ProcessPackageArguments(string arguments)
        {
            // Segments are not trimmed here; every consumer trims before its prefix check.
            // Regex.Split throws ArgumentNullException on null input.
            var args = new List<string>(colonSpliter.Split(arguments));

            // Without a usable name, nothing else is parsed and every other property keeps its
            // earlier value.
            if (ProcessPackageId(args))
            {
                // This is false only for action=skip, so a skipped package gets no features, MSI
                // values or variables.
                if (ProcessAction(args))
                {
                    // Each feature method uses only the first segment with its prefix, because
                    // List.Find returns the first match.
                    ProcessInstallOptionalFeatures(args);
                    ProcessSkipOptionalFeatures(args);
                    foreach (var arg in args)
                    {
                        // This is a prefix test, so a segment like "MSIFoo=1" is handled as MSI
                        // and never becomes a variable.
                        if (arg.Trim().StartsWith("MSI", StringComparison.OrdinalIgnoreCase))
                        {
                            ProcessMsi(arg);
                        }
                        else if (IsVariable(arg))
                        {
                            // Any segment without a reserved prefix is taken as a variable,
                            // including the empty segments left by doubled semicolons.
                            // ProcessVariables then logs those as skipped because they have no
                            // "=".
                            ProcessVariables(arg);
                        }
                    }

                    // Null here means no MSI segment produced a value, so nothing is logged.
                    if (MsiDeveloperParameter != null)
                    {
                        LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "MSI specified for package \"{0}\" : \"{1}\"", ID, string.Join(",", MsiDeveloperParameter)));
                    }

                    if (Variables != null)
                    {
                        LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "Variables specified for package \"{0}\" are as follows:", ID));
                        foreach (var kv in Variables)
                        {
                            LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "{0} = {1}", kv.Key, kv.Value));
                        }
                    }
                }
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Parses the variables and adds to the collection. 
        /// </summary>
        /// <param name="arg">Variables value in Name = Value format.</param>
        private void ProcessVariables(string arg)
        {
            // Splits at the first "=", so "Path=a=b" yields key "Path" and value "a=b".
            var eqIndex = arg.IndexOf("=", StringComparison.OrdinalIgnoreCase);

            if (eqIndex == -1)
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "Variable: {0} for package id {1} is not properly defined in Command line args and hence skipped", arg, ID));
                return;
            }

            // The test runs on the untrimmed value. "Key=" is dropped silently, but "Key= " passes
            // and stores an empty string after trimming.
            if (string.IsNullOrEmpty(arg.Substring(eqIndex + 1)))
            {
                return;
            }

            // Created lazily so that null still means no variables were given.
            if (Variables == null)
            {
                Variables = new Dictionary<string, string>();
            }

            // Keys are compared case-sensitively. Dictionary.Add throws ArgumentException if the
            // same trimmed key appears twice in one string or across repeated calls.
            Variables.Add(arg.Substring(0, eqIndex).Trim(), arg.Substring(eqIndex + 1).Trim());
        }

        /// <summary>
        /// This will parse the msi parameters passed for a command line argument.
        /// </summary>
        /// <param name="arg">msi:Help=true.</param>
        private void ProcessMsi(string arg)
        {
            // Splits at the first colon, so "MSI:Help=true" yields "Help=true". That text is
            // stored whole and not split into name and value.
            var eqIndex = arg.IndexOf(":", StringComparison.OrdinalIgnoreCase);

            // Not properly defined
            if (eqIndex == -1)
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "MSI specified for package \"{0}\" in Command line args is incorrect. Use the format MSI:Name=Value.", ID));
                return;
            }

            // Empty msi property
            var value = arg.Substring(eqIndex + 1);
            // Like the variable check, this tests the untrimmed value, so "MSI: " stores an empty
            // string.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            if (MsiDeveloperParameter == null)
            {
                MsiDeveloperParameter = new List<string>();
            }

            MsiDeveloperParameter.Add(value.Trim());
        }

        /// <summary>
        /// Gets a value indicating whether the command line argument is a variable or not.
        /// </summary>
        /// <param name="argument">Command Line Variable Argument.</param>
        /// <returns>true if variable. otherwise false.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "There is no good reason to use static")]
        private bool IsVariable(string argument)
        {
            // These are the reserved variables
            return !(argument.Trim().StartsWith("name", StringComparison.OrdinalIgnoreCase) ||
                     argument.Trim().StartsWith("InstallOptionalFeatures", StringComparison.OrdinalIgnoreCase) ||
                     argument.Trim().StartsWith("SkipOptionalFeatures", StringComparison.OrdinalIgnoreCase) ||
                     argument.Trim().StartsWith("MSI", StringComparison.OrdinalIgnoreCase) ||
                     argument.Trim().StartsWith("action", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Parses the package Id of the command line argument.
        /// </summary>
        /// <param name="cmdLineArgs">All the command line arguments of package.</param>
        /// <returns>True if properly processed.</returns>
        private bool ProcessPackageId(List<string> cmdLineArgs)
        {
            // First find the name parameter
            string name = cmdLineArgs.Find(item => item.Trim().StartsWith("name", StringComparison.OrdinalIgnoreCase));
            // Find returns null when no segment matches. Because this is a prefix test, any
            // segment beginning with "name", such as "names=x", can be taken as the package name.
            if (string.IsNullOrEmpty(name))
            {
                LogWriter.WriteLogDebug("Package name is not specified in Command line args and corresponding values are skipped");
                return false;
            }

            // Then parse the name
            var eqIndex = name.IndexOf("=", StringComparison.OrdinalIgnoreCase);

            // A "name" segment with no "=" is treated the same as a missing name.
            if (eqIndex == -1)
            {
                LogWriter.WriteLogDebug("Package name is not specified in Command line args and corresponding values are skipped");
                return false;
            }

            // The text after the first "=", trimmed, so "name = Foo " gives "Foo". ID is assigned
            // before the emptiness check and keeps "" when that check fails.
            ID = name.Substring(eqIndex + 1).Trim();

            if (string.IsNullOrEmpty(ID))
            {
                LogWriter.WriteLogDebug("Package name is not specified in Command line args and corresponding values are skipped");
                return false;
            }

            LogWriter.WriteLogDebug(string.Format("Package name specified in Command line arguments is {0}", ID));
            return true;
        }

        /// <summary>
        /// Parses the action of the command line argument.
        /// </summary>
        /// <param name="cmdLineArgs">All the command line arguments of package.</param>
        /// <returns>True if processed properly.</returns>
        private bool ProcessAction(List<string> cmdLineArgs)
        {
            // Parses the install flag. If not installed, skip the rest.
            string temp = cmdLineArgs.Find(item => item.Trim().StartsWith("action", StringComparison.OrdinalIgnoreCase));

            // A missing action segment lets parsing continue and leaves Action and
            // IsActionSpecified at their current values.
            if (string.IsNullOrEmpty(temp))
            {
                return true;
            }

            var eqIndex = temp.IndexOf("=", StringComparison.OrdinalIgnoreCase);

            // An "action" segment with no "=" only logs a message and still returns true.
            if (eqIndex == -1)
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "Action for package \"{0}\"  is not specified in Command line arguments. Using default values.", ID));
            }
            else
            {
                temp = temp.Substring(eqIndex + 1).Trim();
                // The value is trimmed and compared case-insensitively, so "action= Skip "
                // matches.
                if (temp.Equals("skip", StringComparison.OrdinalIgnoreCase))
                {
                    LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "Action for package \"{0}\" is set to Skip in Command line arguments.", ID));
                    Action = BoolType.@false;
                    IsActionSpecified = true;
                    // Returning false stops ProcessPackageArguments before it reads features, MSI
                    // values and variables.
                    return false;
                }
                else if (temp.Equals("install", StringComparison.OrdinalIgnoreCase))
                {
                    LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "Action for package \"{0}\" is set to Install in Command line arguments.", ID));
                    Action = BoolType.@true;
                    IsActionSpecified = true;
                }
                else
                {
                    // Unrecognised values such as "action=uninstall" keep the current Action,
                    // leave IsActionSpecified unchanged and still allow parsing to continue.
                    LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "Action for package \"{0}\"  is specified incorrectly in Command line arguments. Using default values.", ID));
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the optional feature to install of the command line argument.
        /// </summary>
        /// <param name="cmdLineArgs">All the command line arguments of package.</param>
        private void ProcessInstallOptionalFeatures(List<string> cmdLineArgs)
        {
            // Only the first segment with this prefix is read. Any later one is ignored here and
            // is also kept out of Variables by IsVariable.
            string temp = cmdLineArgs.Find(item => item.Trim().StartsWith("InstallOptionalFeatures", StringComparison.OrdinalIgnoreCase));

            if (string.IsNullOrEmpty(temp))
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "InstallOptionalFeatures is not specified in Command line args for Package \"{0}\". Using default values.", ID));
                return;
            }

            var eqIndex = temp.IndexOf("=", StringComparison.OrdinalIgnoreCase);
            // "InstallOptionalFeatures" with no "=" is logged as empty and leaves the list
            // unchanged.
            if (eqIndex == -1)
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "InstallOptionalFeatures is empty in Command line args for Package \"{0}\". Using default values.", ID));
                return;
            }

            string features = temp.Substring(eqIndex + 1);
            // "InstallOptionalFeatures=" reaches here with nothing after the sign. A value of only
            // spaces passes this check and is reduced to nothing further down.
            if (string.IsNullOrEmpty(features))
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "InstallOptionalFeatures is empty in Command line args for Package \"{0}\". Using default values.", ID));
                return;
            }

            // An existing list from an earlier call is appended to, not replaced.
            if (InstallOptionalFeatures == null)
            {
                InstallOptionalFeatures = new List<string>();
            }

            // Example: " A, ,B " is trimmed to "A, ,B" and split into "A", " " and "B", which are
            // added trimmed as "A", "" and "B".
            var arr = commaSpliter.Split(features.Trim());
            foreach (var str in arr)
            {
                InstallOptionalFeatures.Add(str.Trim());
            }

            // Continuing the example, the empty entry is removed, leaving "A" and "B". Input such
            // as "," leaves the list non-null but empty.
            InstallOptionalFeatures.RemoveAll(item => item.Length == 0);

            // Example: "A,All" becomes just "All", so any listed names are discarded in favour of
            // the sentinel.
            if (InstallOptionalFeatures.Contains(All))
            {
                InstallOptionalFeatures.Clear();
                InstallOptionalFeatures.Add(All);
            }

            LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "InstallOptionalFeatures mentioned in Command line args for Package \"{0}\" are {1}", ID, string.Join(",", InstallOptionalFeatures)));
        }

        /// <summary>
        /// Parses the optional feature to skip of the command line argument.
        /// </summary>
        /// <param name="cmdLineArgs">All the command line arguments of package.</param>
        private void ProcessSkipOptionalFeatures(List<string> cmdLineArgs)
        {
            // Mirrors ProcessInstallOptionalFeatures for the skip list. It runs after the install
            // list is built, and the two lists are not compared with each other.
            string temp = cmdLineArgs.Find(item => item.Trim().StartsWith("SkipOptionalFeatures", StringComparison.OrdinalIgnoreCase));

            if (string.IsNullOrEmpty(temp))
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "SkipOptionalFeatures is not specified in Command line args for Package \"{0}\". Using default values.", ID));
                return;
            }

            var eqIndex = temp.IndexOf("=", StringComparison.OrdinalIgnoreCase);
            // "SkipOptionalFeatures" with no "=" is logged as empty and leaves the list unchanged.
            if (eqIndex == -1)
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "SkipOptionalFeatures is empty in Command line args for Package \"{0}\". Using default values.", ID));
                return;
            }

            string features = temp.Substring(eqIndex + 1);
            // "SkipOptionalFeatures=" has nothing after the sign and is logged as empty.
            if (string.IsNullOrEmpty(features))
            {
                LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "SkipOptionalFeatures is empty in Command line args for Package \"{0}\". Using default values.", ID));
                return;
            }

            // An existing list from an earlier call is appended to, not replaced.
            if (SkipOptionalFeatures == null)
            {
                SkipOptionalFeatures = new List<string>();
            }

            // Splits on commas and trims each entry, so "X, Y" gives "X" and "Y".
            var arr = commaSpliter.Split(features.Trim());
            foreach (var str in arr)
            {
                SkipOptionalFeatures.Add(str.Trim());
            }

            // Removes the empty entries left by leading, trailing or doubled commas.
            SkipOptionalFeatures.RemoveAll(item => item.Length == 0);

            // The same ordinal, case-sensitive "All" collapse as for the install list.
            if (SkipOptionalFeatures.Contains(All))
            {
                SkipOptionalFeatures.Clear();
                SkipOptionalFeatures.Add(All);
            }

            LogWriter.WriteLogDebug(string.Format(CultureInfo.CurrentCulture, "SkipOptionalFeatures mentioned in Command line args for Package \"{0}\" are {1}", ID, string.Join(",", SkipOptionalFeatures)));
        }
        #endregion
    }
}
