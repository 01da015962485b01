/*
 * Keeps the logger configuration in memory and mirrors it to the 64-bit Windows registry under
 * Software\DORSAVEL\Logger\default\Configuration. The constructor fills a tRegData value from
 * HKCU, falling back to the defaults below, and reads the file location from HKLM. Every public
 * setter, including the flag setters of the nested CDestination and CFilter objects, stores the
 * change and then rewrites all values to HKCU through WriteRegSettings. That write does nothing
 * unless the read found HKCU writable. The nested classes find their owning handler through a
 * static field set by their public constructors, so string conversions attach new objects to the
 * most recently constructed handler.
 */
using System;
using System.Security;
using Microsoft.Win32;

namespace Dorsavel.Chap.CodingFramework.LogViewerCL
{
    /// <summary>
    /// Class for handling the Windows Registry
    /// </summary>
    public class CLogRegistryHandler
    {
        #region registry strings

        /// <summary>
        /// Value names inside the Configuration key; reading and writing use the same names, so
        /// renaming one leaves the stored value behind.
        /// </summary>
        private const string cnstDestination    = "Destinations";
        private const string cnstFlushLevel     = "Flush level";
        private const string cnstMaxFileSize    = "Max file size";
        private const string cnstBufferSize     = "Buffer size";
        /// <summary>
        /// Read from HKLM by readFileLocation but written to HKCU by WriteSettings; HKCU receives
        /// the in-memory value, which the next read ignores because it only consults HKLM.
        /// </summary>
        private const string cnstFileLocation   = "File location V2";
        private const string cnstFilterType     = "Filter type";
        private const string cnstCategoryMask   = "Category mask";
        private const string cnstModuleList     = "Module list";

        #endregion

        #region registry default values

        /// <summary>
        /// Fallbacks passed to RegistryKey.GetValue when a value is missing, and assigned wholesale
        /// by SetRegSettingsToDefaults when HKCU cannot be used; CategoryMask 15 sets the low four
        /// bits.
        /// </summary>
        private static class DefaultValues
        {
            public const string Destination  = CDestination.cnstFile;
            public const int    FlushLevel   = 1;
            public const int    MaxFileSize  = 100000000;
            public const int    BufferSize   = 2000;
            public const CFilter.TFilter FilterType = CFilter.TFilter.Category;
            public const int    CategoryMask = 15;
            public const string ModuleList   = "";
        }

        #endregion

        // Variables
        private bool m_regHKCUWriteAccess;
        /// <summary>
        /// Whole configuration as one struct; property setters change one field in place and then
        /// persist every field together.
        /// </summary>
        private tRegData m_regData;

        #region public nested classes CDestination, CFilter

        /// <summary>
        /// Set of three independent output flags, stored as a semicolon-separated list such as
        /// "File;Memory"; changing a flag through its property writes the handler's settings at
        /// once.
        /// </summary>
        public class CDestination
        {
            public const string cnstFile = "File";
            public const string cnstDebugOutput = "DebugOutput";
            public const string cnstMemory = "Memory";
            private bool m_File;
            private bool m_DebugOutput;
            private bool m_Memory;
            private CLogRegistryHandler m_caller;
            /// <summary>
            /// Shared by all instances: set by the public constructor and copied by the string
            /// constructor, since an implicit conversion has no other way to reach a handler; a
            /// string must therefore be converted only after a handler exists, or m_caller is null
            /// when a flag setter runs.
            /// </summary>
            private static CLogRegistryHandler m_statCaller;

            public bool File
            {
                get { return m_File; }
                set { m_File = value; m_caller.WriteRegSettings(); }
            }
            public bool DebugOutput
            {
                get { return m_DebugOutput; }
                set { m_DebugOutput = value; m_caller.WriteRegSettings(); }
            }
            public bool Memory
            {
                get { return m_Memory; }
                set { m_Memory = value; m_caller.WriteRegSettings(); }
            }

            public CDestination(CLogRegistryHandler aLogRegistryHandler)
            {
                m_statCaller = m_caller = aLogRegistryHandler;
            }
            /// <summary>
            /// Reached only through the implicit conversion from string; PutConfigString sets the
            /// fields directly, so building from a string does not write the registry.
            /// </summary>
            private CDestination(string aConfig)
            {
                m_caller = m_statCaller;
                PutConfigString(aConfig);
            }
            public static implicit operator CDestination(string aConfig)
            {
                return new CDestination(aConfig);
            }
            public static implicit operator string(CDestination aDestination)
            {
                return aDestination.GetConfigString();
            }
            public override string ToString()
            {
                return GetConfigString();
            }

            /// <summary>
            /// Substring tests, case-sensitive and independent of order or separator: "Memory;File"
            /// and "FileMemory" both set File and Memory, and an empty string clears all three.
            /// </summary>
            protected void PutConfigString(string aConfig)
            {
                m_File = m_DebugOutput = m_Memory = false;
                if (aConfig.Contains(cnstFile))
                    m_File = true;
                if (aConfig.Contains(cnstDebugOutput))
                    m_DebugOutput = true;
                if (aConfig.Contains(cnstMemory))
                    m_Memory = true;
            }

            /// <summary>
            /// Emits the set flags in the fixed order File, DebugOutput, Memory, each followed by
            /// ";", then trims the trailing separator: File and Memory set gives "File;Memory",
            /// none set gives an empty string, which PutConfigString reads back as all false.
            /// </summary>
            protected string GetConfigString()
            {
                string cfg = "";

                if (m_File == true)
                {
                    cfg += cnstFile;
                    cfg += ";";
                }

                if (m_DebugOutput == true)
                {
                    cfg += cnstDebugOutput;
                    cfg += ";";
                }

                if (m_Memory == true)
                {
                    cfg += cnstMemory;
                    cfg += ";";
                }

                cfg = cfg.TrimEnd(new char[] { ';' });

                return cfg;
            }
        }

        /// <summary>
        /// Holds exactly one of three filter modes, stored in the registry as the enum name; the
        /// three bool properties act like radio buttons, where setting one to true selects that
        /// mode and writes the settings and setting false is ignored.
        /// </summary>
        public class CFilter
        {
            public enum TFilter { None, Category, Module };
            TFilter m_filter;
            CLogRegistryHandler m_caller;
            /// <summary>
            /// Same handoff as in CDestination: the last handler passed to the public constructor
            /// becomes the owner of filters built from strings.
            /// </summary>
            static CLogRegistryHandler m_statCaller;

            /// <summary>
            /// m_filter keeps its default None here until a setter or a registry read replaces this
            /// object.
            /// </summary>
            public CFilter(CLogRegistryHandler aCaller)
            {
                m_statCaller = m_caller = aCaller;
            }
            public bool TypeNone
            {
                get { return (m_filter == TFilter.None); }
                set { if (value) { m_filter = TFilter.None; m_caller.WriteRegSettings(); } }
            }
            public bool TypeCategory
            {
                get { return (m_filter == TFilter.Category); }
                set { if (value) { m_filter = TFilter.Category; m_caller.WriteRegSettings(); } }
            }
            public bool TypeModule
            {
                get { return (m_filter == TFilter.Module); }
                set { if (value) { m_filter = TFilter.Module; m_caller.WriteRegSettings(); } }
            }
            public TFilter Filter { get { return m_filter; } }

            /// <summary>
            /// Enum.Parse is case-sensitive here: an unknown name such as "category" throws
            /// ArgumentException and falls back to None, as does a null string, whose
            /// ArgumentNullException derives from ArgumentException; a numeric string such as "2"
            /// parses to Module. The finally block attaches the owner on every path.
            /// </summary>
            public CFilter(string aConfig)
            {
                try
                {
                    m_filter = (TFilter)Enum.Parse(typeof(TFilter), aConfig);
                }
                catch (ArgumentException)
                {
                    m_filter = TFilter.None;
                }
                finally
                {
                    m_caller = m_statCaller;
                }
            }

            /// <summary>
            /// Produces the enum name, e.g. "Category", which the string constructor parses back to
            /// the same value.
            /// </summary>
            public static implicit operator string (CFilter aFilter)
            {
                return aFilter.Filter.ToString();
            }
            public static implicit operator CFilter(string aConfig)
            {
                return new CFilter(aConfig);
            }
        }

        #endregion public nested classes CDestination, CFilter

        #region nested types tRegData

        /// <summary>
        /// registry data structure
        /// </summary>
        protected struct tRegData : IEquatable<tRegData>
        {
            #region data members
            public CDestination Destination;
            public int FlushLevel;
            public int MaxFileSize;
            public int BufferSize;
            public string FileLocation;
            public CFilter FilterType;
            public int CategoryMask;
            public string ModuleList;
            #endregion

            /// <summary>
            /// Binds fresh CDestination and CFilter objects to the handler, which also makes it the
            /// static owner for later string conversions; the zero and empty values are
            /// placeholders that the registry read overwrites.
            /// </summary>
            public tRegData(CLogRegistryHandler aLogRegistryHandler)
            {
                Destination = new CDestination(aLogRegistryHandler);
                FlushLevel = 0;
                MaxFileSize = 0;
                BufferSize = 0;
                FileLocation = "";
                FilterType = new CFilter(aLogRegistryHandler);
                CategoryMask = 0;
                ModuleList = "";
            }

            #region Implementation of IEquatable<tRegData>

            public override bool Equals(object obj)
            {
                //Check for null and compare run-time types.
                if (obj == null || !(obj is tRegData)) return false;
                return Equals((tRegData)obj);
            }
            /// <summary>
            /// Destination and FilterType are compared with the reference equality of their
            /// classes, since neither overloads ==, so two objects holding the same flags count as
            /// different; the other fields compare by value.
            /// </summary>
            public bool Equals(tRegData other)
            {
                if (this.Destination != other.Destination) return false;
                if (this.FlushLevel != other.FlushLevel) return false;
                if (this.MaxFileSize != other.MaxFileSize) return false;
                if (this.BufferSize != other.BufferSize) return false;
                if (this.FileLocation != other.FileLocation) return false;
                if (this.FilterType != other.FilterType) return false;
                if (this.CategoryMask != other.CategoryMask) return false;
                if (this.ModuleList != other.ModuleList) return false;
                return true;
            }

            public static bool operator ==(tRegData regData1, tRegData regData2)
            {
                return regData1.Equals(regData2);
            }
            public static bool operator !=(tRegData regData1, tRegData regData2)
            {
                return !regData1.Equals(regData2);
            }
            public override int GetHashCode()
            {
                // Combines only four of the eight fields, which keeps equal values hashing
                // equally; Destination and FilterType contribute their reference-based object
                // hashes.
                return Destination.GetHashCode() ^ FlushLevel ^ FilterType.GetHashCode() ^ CategoryMask;
            }

            #endregion
        }
        #endregion

        #region getter / setter
        public bool RegistryHKCUWriteAccess { get { return m_regHKCUWriteAccess; } private set { m_regHKCUWriteAccess = value; } }
        /// <summary>
        /// Also accepts a string through CDestination's implicit conversion, e.g. Destinations =
        /// "File;DebugOutput". Each setter here writes all eight values back, not just the changed
        /// one, and only if HKCU was found writable.
        /// </summary>
        public CDestination Destinations { get { return m_regData.Destination; } set { m_regData.Destination = value; WriteRegSettings(); } }
        public int FlushLevel { get { return m_regData.FlushLevel; } set { m_regData.FlushLevel = value; WriteRegSettings(); } }
        public int MaxFileSize { get { return m_regData.MaxFileSize; } set { m_regData.MaxFileSize = value; WriteRegSettings(); } }
        public int BufferSize { get { return m_regData.BufferSize; } set { m_regData.BufferSize = value; WriteRegSettings(); } }
        public string FileLocation { get { return m_regData.FileLocation; } set { m_regData.FileLocation = value; WriteRegSettings(); } }
        public CFilter FilterType { get { return m_regData.FilterType; } set { m_regData.FilterType = value; WriteRegSettings(); } }
        public int CategoryMask { get { return m_regData.CategoryMask; } set { m_regData.CategoryMask = value; WriteRegSettings(); } }
        public string ModuleList { get { return m_regData.ModuleList; } set { m_regData.ModuleList = value; WriteRegSettings(); } }
        #endregion

        #region constructors
        /// <summary>
        /// registry reader and writer
        /// </summary>
        public CLogRegistryHandler()
        {
            // Order matters: building tRegData first registers this handler as the static owner,
            // so the string conversions done while reading attach the new CDestination and CFilter
            // objects to this instance rather than to an earlier handler or to null.
            m_regData = new CLogRegistryHandler.tRegData(this);
            ReadRegSettingsInternal(ref m_regData, ref m_regHKCUWriteAccess);
        }
        #endregion

        #region public methods
        /// <summary>
        /// Reads the Registry only
        /// </summary>
        protected internal bool ReadRegSettings()
        {
            // Rereads everything into the existing struct; Destination and FilterType are replaced
            // by new objects, so references taken earlier from the properties no longer reflect or
            // change the current settings.
            return ReadRegSettingsInternal(ref m_regData, ref m_regHKCUWriteAccess);
        }
        protected internal bool WriteRegSettings()
        {
            // Short-circuits: without HKCU write access it returns false without touching the
            // registry.
            return (RegistryHKCUWriteAccess && WriteRegSettingsInternal(m_regData));
        }
        #endregion

        #region protected methods

        /// <summary>
        /// reads registry settings from Windows Registry and store them in settings class
        /// </summary>
        protected static bool ReadRegSettingsInternal(ref tRegData aSetting, ref bool regHKCUWriteAccess)
        {
            RegistryHive rh = RegistryHive.CurrentUser;

            try
            {
                RegistryKey rk = RegistryKey.OpenBaseKey(rh, RegistryView.Registry64);
                // CreateSubKey opens the key writable and creates it if missing, so success here
                // is what grants write access; TestKey turns a null result into an
                // AccessViolationException.
                rk = TestKey(rk.CreateSubKey(@"Software\DORSAVEL\Logger\default\Configuration"));

                // Set before the values are read, so it stays true even if a later cast fails.
                regHKCUWriteAccess = true;

                aSetting.Destination = (string)rk.GetValue(cnstDestination, DefaultValues.Destination);
                // The int casts require DWORD values and the string casts string values; a value
                // stored as another kind throws InvalidCastException, which resets every setting
                // to its default below.
                aSetting.FlushLevel = (int)rk.GetValue(cnstFlushLevel, DefaultValues.FlushLevel);
                aSetting.MaxFileSize = (int)rk.GetValue(cnstMaxFileSize, DefaultValues.MaxFileSize);
                aSetting.BufferSize = (int)rk.GetValue(cnstBufferSize, DefaultValues.BufferSize);
                aSetting.FilterType = (string)rk.GetValue(cnstFilterType, DefaultValues.FilterType.ToString());
                aSetting.CategoryMask = (int)rk.GetValue(cnstCategoryMask, DefaultValues.CategoryMask);
                aSetting.ModuleList = (string)rk.GetValue(cnstModuleList, DefaultValues.ModuleList);
            }
            catch (Exception e)
            {
                // Each of these four exceptions resets all settings except FileLocation to
                // defaults and returns true at once, skipping the HKLM read, so FileLocation keeps
                // its previous content (empty right after construction); other exceptions
                // propagate.
                if (e is AccessViolationException || e is SecurityException || e is InvalidCastException || e is UnauthorizedAccessException) // Catch error when local user have no HKCU registry e.g. happens in Windows Sandbox
                {
                    Console.WriteLine(e.ToString());
                    SetRegSettingsToDefaults(ref aSetting);  // Set the registry values same as default
                    return true;                             // Skip the remaining code because it's running on sandbox
                }
                else
                    throw;
            }

            try
            {
                // A missing HKLM key surfaces as AccessViolationException from TestKey; the
                // fallback "." matches readFileLocation's default for a missing value.
                aSetting.FileLocation = readFileLocation();
            }
            catch (Exception e)
            {
                if (e is AccessViolationException || e is SecurityException || e is InvalidCastException) // Catch error when local user have no HKCU registry e.g. happens in Windows Sandbox
                {
                    Console.WriteLine(e.ToString());
                    aSetting.FileLocation = ".";        // Set the registry File Location to default
                    return true;                        // Skip the remaining code because it's running on sandbox
                }
                else
                    throw;
            }

            // Every return path yields true, so callers learn of a failure only through a
            // propagated exception.
            return true;
        }

        /// <summary>
        /// Sets the settings to their default values
        /// </summary>
        protected static void SetRegSettingsToDefaults(ref tRegData aSetting)
        {
            // Destination and FilterType are assigned through the string conversions, giving new
            // objects owned by the most recently constructed handler.
            aSetting.Destination = CDestination.cnstFile;
            aSetting.FlushLevel = DefaultValues.FlushLevel;
            aSetting.MaxFileSize = DefaultValues.MaxFileSize;
            aSetting.BufferSize = DefaultValues.BufferSize;
            aSetting.FilterType = CFilter.TFilter.Category.ToString();
            aSetting.CategoryMask = DefaultValues.CategoryMask;
            aSetting.ModuleList = DefaultValues.ModuleList;
        }

        /// <summary>
        /// Read the file location of the log via HKLM registry
        /// </summary>
        protected static string readFileLocation()
        {
            RegistryHive rh = RegistryHive.LocalMachine;
            string defaultFileLocation = ".";
            // OpenSubKey opens the key read-only and returns null when it does not exist; TestKey
            // then throws AccessViolationException, which the caller maps to ".".
            RegistryKey rk = RegistryKey.OpenBaseKey(rh, RegistryView.Registry64).OpenSubKey(@"Software\DORSAVEL\Logger\default\Configuration");
            return (string)TestKey(rk).GetValue(cnstFileLocation, defaultFileLocation);
        }

        #endregion

        #region protected static methods

        /// <summary>
        /// Returns false only for exceptions that escape WriteToHKCURegistry. That method already
        /// catches AccessViolationException and UnauthorizedAccessException itself, so a missing
        /// key or a denied write still yields true here, and false comes from a SecurityException.
        /// </summary>
        protected static bool WriteRegSettingsInternal(tRegData aSetting)
        {
            bool ret = true;

            try
            {
                WriteToHKCURegistry(aSetting);
            }
            catch (AccessViolationException e)
            {
                Console.WriteLine(e.ToString());
                ret = false;
            }
            catch (SecurityException e)
            {
                Console.WriteLine(e.ToString());
                ret = false;
            }

            return (ret);
        }

        protected static void WriteToHKCURegistry(tRegData aSetting)
        {
            RegistryHive rh = RegistryHive.CurrentUser;

            try
            {
                RegistryKey rk = RegistryKey.OpenBaseKey(rh, RegistryView.Registry64);
                // Opens Software writable; WriteSettings then creates or opens each level below
                // it.
                rk = TestKey(rk.CreateSubKey(@"Software", true));
                WriteSettings(aSetting, rk);
            }
            catch (AccessViolationException e)
            {
                Console.WriteLine(e.ToString());
            }
            catch (UnauthorizedAccessException e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Writes every data from settings class in Windows Registry
        /// </summary>
        protected static void WriteSettings(tRegData aSetting, RegistryKey rk)
        {
            // Creates the path one level at a time with ReadWriteSubTree so each returned key can
            // be written; TestKey turns any null result into an AccessViolationException.
            rk = TestKey(rk.CreateSubKey(@"DORSAVEL", RegistryKeyPermissionCheck.ReadWriteSubTree));
            rk = TestKey(rk.CreateSubKey(@"Logger", RegistryKeyPermissionCheck.ReadWriteSubTree));
            rk = TestKey(rk.CreateSubKey(@"default", RegistryKeyPermissionCheck.ReadWriteSubTree));
            rk = TestKey(rk.CreateSubKey(@"Configuration", RegistryKeyPermissionCheck.ReadWriteSubTree));

            // Ints are stored as DWORD and strings as REG_SZ, matching the (int) and (string)
            // casts in ReadRegSettingsInternal; Destination and FilterType go through their string
            // conversions.
            rk.SetValue(cnstDestination, (string)aSetting.Destination);
            rk.SetValue(cnstFlushLevel, aSetting.FlushLevel);
            rk.SetValue(cnstMaxFileSize, aSetting.MaxFileSize);
            rk.SetValue(cnstBufferSize, aSetting.BufferSize);
            rk.SetValue(cnstFileLocation, aSetting.FileLocation);
            rk.SetValue(cnstFilterType, (string)aSetting.FilterType);
            rk.SetValue(cnstCategoryMask, aSetting.CategoryMask);
            rk.SetValue(cnstModuleList, aSetting.ModuleList);
        }

        /// <summary>
        /// Turns a null key into AccessViolationException, so a single exception type covers
        /// missing keys and failed opens in the catch blocks above.
        /// </summary>
        static RegistryKey TestKey(RegistryKey rk)
        {
            if (rk == null)
            {
                throw new AccessViolationException("Could not get registry key");
            }
            return rk;
        }

        #endregion
    }
}
