using System;
using System.Collections.Generic;
using System.IO;

namespace Dorsavel.Chap.CodingFramework.LogViewerCL
{
    public class Column
    {
        public string Id { get; set; } = string.Empty;
        public int Width { get; set; }
    }

    /// <summary>
    /// Plain fields of struct type are assigned in place by LogViewerConfig, so their members are
    /// set directly.
    /// </summary>
    public class LogViewSettings // basic parameters for the log viewer
    {
        public WinInfo winInfo; // position of log viewer window
        public Highlight error, warning;

        [Obsolete("Deprecated in favor of the 'highlights' property which allows for custom category definitions")]
        public Highlight user1, user2, user3, thread1, thread2, thread3; // user log text highlighting
        public IList<Highlight> highlights { get; private set; } = new List<Highlight>();

        public IList<Column> columns { get; private set; } = new List<Column>();

        public string delimiter; // delimiter char in csv file
        public List<string> inputFiles = new List<string>();
    }

    public class LogViewerConfig
    {
        private IniFile m_iniFile;
        public string Path { get { return m_iniFile.Path; } }
        public string Delimiter
        {
            // The text "<tab>" stands for a tab character, so the INI file never has to hold a raw
            // tab.
            get { return LogViewSet.delimiter == "<tab>" ? "\t" : LogViewSet.delimiter; }
            set { LogViewSet.delimiter = value == "\t" ? "<tab>" : value; }
        }

        public class MigrateInfo
        {
            /// <summary>
            /// Final version to write when persisting, set to null to leave as-is
            /// </summary>
            public Version Version { get; set; } = new Version();

            /// <summary>
            /// (optional) Path to copy original ini file to before writing, set to null to not back up original
            /// </summary>
            public string BackupFile { get; set; }

            /// <summary>
            /// Special migrate info instance: do conversion to the most recent version, do not create backup
            /// </summary>
            public static MigrateInfo Latest { get; } = new MigrateInfo
            {
                Version = LogViewerConfig.Version,
                BackupFile = null,
            };
        }

        private static class Section
        {
            public const string Data = "Data";
            public const string CSV = "CSV";
            public const string GUI = "GUI";
            public const string LogViewSettings = "LogViewSettings";
            public const string Highlights = Section.LogViewSettings + "." + "Highlights";
            public const string Columns = Section.LogViewSettings + "." + "Columns";
        }

        private static class HighlightSubKey
        {
            public const string Use = "Use";
            public const string Text = "Text";
            public const string Color = "Color";
            public const string Attribute = "Attribute";
        }

        private static class Key
        {
            public const string Version = "Version";
            public const string Delimiter = "Delimiter";
            public const string Left = "Left";
            public const string Top = "Top";
            public const string Width = "Width";
            public const string Height = "Height";
            public const string Maximized = "Maximized";
            public const string HighErrors = "HighErrors";
            public const string HighWarnings = "HighWarnings";

            public const string Id = "Id";

            public const string InputFileFmt = "InputFile{0}";
            public const string UserHlFmt = "User{0}Hl{1}";
            public const string ThreadHlFmt = "Thread{0}Hl{1}";
            public const string HighlightFmt = "Highlight[{0}].{1}";

            public const string ColumnFmt = "Column[{0}].{1}";
        }

        /// <summary>
        /// Version as exposed by the binary being currently executed and saved in the ini file; this is not the actual file version!
        /// </summary>
        public static Version Version { get; } = new Version(1, 1, 0, 0);
        public LogViewSettings LogViewSet { get; set; } = new LogViewSettings();

        private static string GetIniFilePath(string path)
        {
            // When the toggle is on, the config is read from a fixed machine-wide folder shared by
            // all users instead of the per-user LocalAppData folder.
            if (FeatureToggle.IsToggleEnabled("SyR_29295_CentralizedLoggingConfig"))
            {
                return System.IO.Path.Combine("C:\\ProgramData\\DORSAVEL\\LoggingConfiguration\\",path);
            }
            var specialFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);

            var result = System.IO.Path.Combine(specialFolder, path);
            return result;
        }

        public LogViewerConfig(string sIniFile) : this(new IniFile(LogViewerConfig.GetIniFilePath(sIniFile)))
        {

        }

        /// <summary>
        /// Reads configuration from ini-formatted file.
        /// No attempt is made to resolve the profile scripting macros $(ProfilePath) and $(ProfileId) when reading.
        /// </summary>
        public LogViewerConfig(IniFile sIniFile)
        {
            m_iniFile = sIniFile;

            Version version = Version.Parse(m_iniFile.GetValue(Key.Version, Section.LogViewSettings, new Version(0, 0, 0, 0).ToString()));

            String p;
            int f = 0;
            // Input files are numbered from 1 and read until the first empty or missing key, so a
            // gap in the numbering hides every later entry.
            while ((p = m_iniFile.GetValue(String.Format(Key.InputFileFmt, ++f), Section.Data, "")) != "")
            {
                LogViewSet.inputFiles.Add(p);
            }
            LogViewSet.delimiter = m_iniFile.GetValue(Key.Delimiter, Section.CSV, ",");

            LogViewSet.winInfo.Left = m_iniFile.GetValue(Key.Left, Section.GUI, 0);
            LogViewSet.winInfo.Top = m_iniFile.GetValue(Key.Top, Section.GUI, 0);
            LogViewSet.winInfo.Width = m_iniFile.GetValue(Key.Width, Section.GUI, 900);
            LogViewSet.winInfo.Height = m_iniFile.GetValue(Key.Height, Section.GUI, 500);
            LogViewSet.winInfo.WindowState = m_iniFile.GetValue(Key.Maximized, Section.GUI, 0);

            LogViewSet.error.Used = m_iniFile.GetValue(Key.HighErrors, Section.LogViewSettings, false);
            LogViewSet.warning.Used = m_iniFile.GetValue(Key.HighWarnings, Section.LogViewSettings, false);

            // Read highlights omitting to stupidity
            if (version < new Version(1, 0, 0, 0))
            {
                // example: (Section.LogViewSettings, (Key.UserHlFmt, 1), cdata)

                // Store highlight values in the depricated holders
                LogViewSet.user1 = GetHighlight(m_iniFile, Section.LogViewSettings, Key.UserHlFmt, 1, "cdata");
                LogViewSet.user2 = GetHighlight(m_iniFile, Section.LogViewSettings, Key.UserHlFmt, 2, "cdata");
                LogViewSet.user3 = GetHighlight(m_iniFile, Section.LogViewSettings, Key.UserHlFmt, 3, "cdata");
                LogViewSet.thread1 = GetHighlight(m_iniFile, Section.LogViewSettings, Key.ThreadHlFmt, 1, "thd");
                LogViewSet.thread2 = GetHighlight(m_iniFile, Section.LogViewSettings, Key.ThreadHlFmt, 2, "thd");
                LogViewSet.thread3 = GetHighlight(m_iniFile, Section.LogViewSettings, Key.ThreadHlFmt, 3, "thd");

                // Also store them under the new highights list
                AddHighlight(LogViewSet.highlights, LogViewSet.user1, "cdata");
                AddHighlight(LogViewSet.highlights, LogViewSet.user2, "cdata");
                AddHighlight(LogViewSet.highlights, LogViewSet.user3, "cdata");

                AddHighlight(LogViewSet.highlights, LogViewSet.thread1, "thd");
                AddHighlight(LogViewSet.highlights, LogViewSet.thread2, "thd");
                AddHighlight(LogViewSet.highlights, LogViewSet.thread3, "thd");
            }
            else // Ensure deprecated properties do not exist
            {
                // All three fields share one Highlight instance. This is harmless as long as
                // Highlight is a value type, as the in-place assignments to error.Used imply.
                LogViewSet.user1 = LogViewSet.user2 = LogViewSet.user3 =
                    new Highlight() { Used = false, Text = "", Color = Int32.MaxValue, Attribute = "cdata" };

                LogViewSet.thread1 = LogViewSet.thread2 = LogViewSet.thread3 =
                    new Highlight() { Used = false, Text = "", Color = Int32.MaxValue, Attribute = "thd" };
            }

            if (version >= new Version(1, 0, 0, 0))
            {
                // Read what user said about highlights until no more highlights are found
                for (int i = 0; i < Int32.MaxValue; ++i)
                {
                    // Remark: Section and fmt values are explicit rather than using Section.Highlights and Key.HighlightFmt to stress
                    // that these keys belong to the odd "Log Viewer Settings" section and are not new-style Highlight[n]-stuff!

                    if (!AddHighlight(LogViewSet.highlights, GetHighlight(m_iniFile, "LogViewSettings.Highlights", "Highlight[{0}].{1}", i)))
                    {
                        break; // no more configured!
                    }
                }
            }

            if (version >= new Version(1, 1, 0, 0))
            {
                // Read what user said about columns until no more columns are found
                for (int i = 0; i < int.MaxValue; ++i)
                {
                    Column column = new Column();
                    // A null default passes a null default string to the Win32 call. An empty
                    // result ends the list of columns.
                    column.Id = m_iniFile.GetValue(String.Format(Key.ColumnFmt, i, Key.Id), Section.Columns, null);
                    if (String.IsNullOrEmpty(column.Id))
                    {
                        break;  // no more configured!
                    }
                    column.Width = m_iniFile.GetValue(String.Format(Key.ColumnFmt, i, Key.Width), Section.Columns, 0);
                    // Columns with width 0 are skipped but do not end the scan.
                    if (column.Width != 0)
                    {
                        LogViewSet.columns.Add(column);
                    }
                }
            }
        }

        /// <summary>
        /// True for an unused entry with no text, the MaxValue colour and the expected attribute.
        /// With no category given, only an empty attribute counts as default.
        /// </summary>
        private static bool IsDefault(Highlight value, string category = null)
        {
            return !value.Used
                && string.IsNullOrEmpty(value.Text)
                && value.Color == Int32.MaxValue
                && (string.IsNullOrEmpty(category) && string.IsNullOrEmpty(value.Attribute) || category == value.Attribute);
        }

        private static bool AddHighlight(IList<Highlight> highlights, Highlight value, string category = null)
        {
            if (IsDefault(value, category))
            {
                return false; // not added
            }

            highlights.Add(value);
            return true; // added
        }

        private static Highlight GetHighlight(IniFile ini, string section, string fmt, int index, string category = "")
        {
            var value = new Highlight()
            {
                Used = ini.GetValue(string.Format(fmt, index, HighlightSubKey.Use), section, false),
                Text = ini.GetValue(string.Format(fmt, index, HighlightSubKey.Text), section, ""),
                Color = ini.GetValue(string.Format(fmt, index, HighlightSubKey.Color), section, Int32.MaxValue),
                Attribute = ini.GetValue(string.Format(fmt, index, HighlightSubKey.Attribute), section, category)
            };

            return value;
        }

        // Persist using the latest version
        public void Persist()
        {
            Persist(MigrateInfo.Latest);
        }

        /// <summary>
        /// Write configuration to persisted ini-formatted file in version specified by migrate info if specified, or if not,
        /// exactly as read by this instance (Format and MigrateInfo.Format are ignored if null or if this documents a format equal or higher).
        /// Compiled version properties are not considered, only format version as read from file and supplied by migrate info.
        /// 
        /// CSV input files are written exactly as configured, as file paths with scripting macros $(ProfilePath) and $(ProfileId).
        /// 
        /// Requirements:
        /// - requested version (even after taking data format and migrate format as stated above into account) must not be below version as read from ini file
        /// - requested version must not exceed version corresponding to current logviewer binary version
        /// </summary>
        /// <param name="migrate">Migrate instance that can optionally specify a different version and back up file name.</param>
        public void Persist(MigrateInfo migrate)
        {
            // The target version is clamped between the version stored in the file and the version
            // of this binary, so saving never downgrades the file or writes a format newer than
            // this code understands.
            Version iniVersion = Version.Parse(m_iniFile.GetValue(Key.Version, Section.LogViewSettings, new Version(0, 0, 0, 0).ToString()));
            Version migrateVersion = migrate.Version ?? Version;
            if (iniVersion > migrateVersion)
            {
                migrateVersion = iniVersion;
            }
            if (migrateVersion > Version)
            {
                migrateVersion = Version;
            }

            // The backup is copied before the Version key is rewritten, so it holds the file as it
            // was before the migration.
            if (iniVersion != migrateVersion)
            {
                // take a backup of the original ini file if specified
                if (!String.IsNullOrEmpty(migrate.BackupFile))
                {
                    if (File.Exists(Path))
                    {
                        File.Copy(Path, migrate.BackupFile, true);
                    }
                }

                m_iniFile.SetValue(Key.Version, Section.LogViewSettings, migrateVersion);
            }

            // The Data section is deleted first so that surplus InputFile keys left from a longer
            // earlier list do not stay behind.
            m_iniFile.SetValue(null, Section.Data, "");
            int f = 0;

            foreach (string s in LogViewSet.inputFiles)
            {
                m_iniFile.SetValue(String.Format(Key.InputFileFmt, ++f), Section.Data, s);
            }

            // A null delimiter deletes the key, which falls back to "," on the next read.
            m_iniFile.SetValue(Key.Delimiter, Section.CSV, LogViewSet.delimiter);
            m_iniFile.SetValue(Key.Left, Section.GUI, LogViewSet.winInfo.Left);
            m_iniFile.SetValue(Key.Top, Section.GUI, LogViewSet.winInfo.Top);
            m_iniFile.SetValue(Key.Width, Section.GUI, LogViewSet.winInfo.Width);
            m_iniFile.SetValue(Key.Height, Section.GUI, LogViewSet.winInfo.Height);
            m_iniFile.SetValue(Key.Maximized, Section.GUI, LogViewSet.winInfo.WindowState);

            m_iniFile.SetValue(Key.HighErrors, Section.LogViewSettings, LogViewSet.error.Used);
            m_iniFile.SetValue(Key.HighWarnings, Section.LogViewSettings, LogViewSet.warning.Used);

            if (migrateVersion >= new Version(1, 0, 0, 0))
            {
                // Delete depricated highlight values
                RemoveHighlight(m_iniFile, Section.LogViewSettings, Key.UserHlFmt, 1, false);
                RemoveHighlight(m_iniFile, Section.LogViewSettings, Key.UserHlFmt, 2, false);
                RemoveHighlight(m_iniFile, Section.LogViewSettings, Key.UserHlFmt, 3, false);

                RemoveHighlight(m_iniFile, Section.LogViewSettings, Key.ThreadHlFmt, 1, false);
                RemoveHighlight(m_iniFile, Section.LogViewSettings, Key.ThreadHlFmt, 2, false);
                RemoveHighlight(m_iniFile, Section.LogViewSettings, Key.ThreadHlFmt, 3, false);
            }
            else // Store deprecated highlight values
            {
                SetHighlight(m_iniFile, Section.LogViewSettings, Key.UserHlFmt, 1, LogViewSet.user1, false);
                SetHighlight(m_iniFile, Section.LogViewSettings, Key.UserHlFmt, 2, LogViewSet.user2, false);
                SetHighlight(m_iniFile, Section.LogViewSettings, Key.UserHlFmt, 3, LogViewSet.user3, false);

                SetHighlight(m_iniFile, Section.LogViewSettings, Key.ThreadHlFmt, 1, LogViewSet.thread1, false);
                SetHighlight(m_iniFile, Section.LogViewSettings, Key.ThreadHlFmt, 2, LogViewSet.thread2, false);
                SetHighlight(m_iniFile, Section.LogViewSettings, Key.ThreadHlFmt, 3, LogViewSet.thread3, false);
            }

            if (migrateVersion >= new Version(1, 0, 0, 0))
            {
                // Remove all highlights (simple way to know number previously stored)
                m_iniFile.SetValue(null, Section.Highlights, null);

                // Write highlights omitting to stupidity
                for (int i = 0; i < LogViewSet.highlights.Count; ++i)
                {
                    if (!IsDefault(LogViewSet.highlights[i]))
                    {
                        SetHighlight(m_iniFile, Section.Highlights, Key.HighlightFmt, i, LogViewSet.highlights[i]);
                    }
                }
            }

            if (migrateVersion >= new Version(1, 1, 0, 0))
            {
                // Remove all columns (simple way to know number previously stored)
                m_iniFile.SetValue(null, Section.Columns, null);

                // Write columns
                for (int i = 0; i < LogViewSet.columns.Count; ++i)
                {
                    Column column = LogViewSet.columns[i];
                    m_iniFile.SetValue(String.Format(Key.ColumnFmt, i, Key.Id), Section.Columns, column.Id);
                    m_iniFile.SetValue(String.Format(Key.ColumnFmt, i, Key.Width), Section.Columns, column.Width);
                }
            }
        }

        private static void RemoveHighlight(IniFile ini, string section, string fmt, int index, bool category = true)
        {
            ini.SetValue(string.Format(fmt, index, HighlightSubKey.Use), section, null);
            ini.SetValue(string.Format(fmt, index, HighlightSubKey.Text), section, null);
            ini.SetValue(string.Format(fmt, index, HighlightSubKey.Color), section, null);
            if (category)
            {
                ini.SetValue(string.Format(fmt, index, HighlightSubKey.Attribute), section, null);
            }
        }

        private static void SetHighlight(IniFile ini, string section, string fmt, int index, Highlight value, bool category = true)
        {
            ini.SetValue(string.Format(fmt, index, HighlightSubKey.Use), section, value.Used);
            ini.SetValue(string.Format(fmt, index, HighlightSubKey.Text), section, value.Text);
            ini.SetValue(string.Format(fmt, index, HighlightSubKey.Color), section, value.Color);
            if (category)
            {
                ini.SetValue(string.Format(fmt, index, HighlightSubKey.Attribute), section, value.Attribute);
            }
        }

        public void GetFilter(ListBoxHandler handler)
        {
            foreach (string attr in handler.LabelsAsStrings)
            {
                // Missing keys read as true, meaning checked.
                bool iStatus = m_iniFile.GetValue(attr, handler.Name, true);
                handler.SetStatus(attr, iStatus);
            }
        }
        public void SetFilter(ListBoxHandler handler)
        {
            if (handler == null)
                return;

            foreach (string attr in handler.LabelsAsStrings)
            {
                bool iStatus = handler.GetStatus(attr);
                // Only unchecked labels are stored. Checked labels have their keys removed because
                // true is the default on read.
                if (!iStatus) // complementary to get logic -> omit writing stuff with default value
                {
                    m_iniFile.SetValue(attr, handler.Name, iStatus);
                }
                else
                {
                    m_iniFile.SetValue(attr, handler.Name, null);
                }
            }
        }

        public void ClearFilter(ListBoxHandler handler)
        {
            if (handler == null)
                return;

            m_iniFile.SetValue(null, handler.Name, null);
        }
    }
}
