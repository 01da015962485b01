/*
 * Manages a set of log files named in the viewer configuration and the three filter lists built
 * from them: attributes, categories and modules. The constructor loads the configuration, drops
 * listed paths that no longer exist and creates a LogFile for each remaining path. Calls must run
 * in order. OpenInputFiles builds the attribute list from a scan of the files. ReadInputFiles then
 * builds the line data with those attributes as columns, plus the category and module lists.
 * ReadInputFilesUpdate, which needs the module list, merges later changes. WriteBackSettings
 * stores the filter states back in the configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dorsavel.Chap.CodingFramework.LogViewerCL
{

    public class MultiLogHandler
    {
        private const string c_configFilename = "LogViewer.ini";

        /// <summary>
        /// Holds one LogFile per registered path; the add and remove methods change it together
        /// with InputFiles.
        /// </summary>
        private readonly List<LogFile> m_logFiles = new List<LogFile>();
        private readonly LogViewerConfig m_Config;
        private DataLine m_LData;
        private ListBoxHandler m_lbAttribute;
        private ListBoxHandler m_lbCategory;
        private ListBoxHandler m_lbModule;
        /// <summary>
        /// Holds the next id to give a read line. ReadInputFiles sets it, and ReadInputFilesUpdate
        /// continues from it so ids keep counting across reads.
        /// </summary>
        private ulong m_nextLineId = 0;

        public MultiLogHandler()
        {
            // ConfigFilename is virtual and is called here, so a subclass override runs before the
            // subclass's own constructor body and must not depend on its fields.
            this.m_Config = new LogViewerConfig(this.ConfigFilename);

            // Paths whose file is missing are removed from the configuration's list itself, not
            // just skipped.
            m_Config.LogViewSet.inputFiles.RemoveAll(file => !File.Exists(file));

            foreach (string file in m_Config.LogViewSet.inputFiles)
            {
                m_logFiles.Add(new LogFile(file));
            }
        }

        public virtual string ConfigFilename
        {
            get
            {
                return MultiLogHandler.c_configFilename;
            }
        }

        public LogViewerConfig Config
        {
            get
            {
                return this.m_Config;
            }
        }

        public List<string> InputFiles
        {
            get
            {
                return this.m_Config.LogViewSet.inputFiles;
            }
        }

        public ListBoxHandler Categories
        {
            get
            {
                return this.m_lbCategory;
            }
        }
        
        public ListBoxHandler Modules
        {
            get
            {
                return m_lbModule;
            }
        }

        public ListBoxHandler Attributes
        {
            get
            {
                return m_lbAttribute;
            }
        }

        public DataLine LineData
        {
            get
            {
                return m_LData;
            }
        }

        public LogViewSettings LogViewSettings
        {
            get
            {
                return m_Config.LogViewSet;
            }
            set
            {
                m_Config.LogViewSet = value;
            }
        }

        public WinInfo GuiWinInfo
        {
            get
            {
                return m_Config.LogViewSet.winInfo;
            }
            set
            {
                m_Config.LogViewSet.winInfo = value;
            }
        }
        
        /// <summary>
        /// Maps the configured delimiter to a choice number: "," is 1, ";" is 2, "|" is 3, and
        /// anything else, tab included, is 4. Setting 4 or any other number stores a tab. A
        /// delimiter outside these four therefore reads as 4 but stays unchanged until set.
        /// </summary>
        public int CSVDelimiter
        {
            get
            {
                switch (m_Config.Delimiter)
                {
                    case ",":
                        return 1;
                    case ";":
                        return 2;
                    case "|":
                        return 3;
                    default:
                        return 4;
                }
            }
            set
            {
                switch (value)
                {
                    case 1:
                        m_Config.Delimiter = ",";
                        break;
                    case 2:
                        m_Config.Delimiter = ";";
                        break;
                    case 3:
                        m_Config.Delimiter = "|";
                        break;
                    default:
                        m_Config.Delimiter = "\t";
                        break;
                }
            }
        }

        /// <summary>
        /// A path already listed is ignored. The file is only registered here; it is not scanned or
        /// read until OpenInputFiles and ReadInputFiles run.
        /// </summary>
        public void AddInputFile(string fullFileName)
        {
            if (!this.InputFiles.Contains(fullFileName))
            {
                this.InputFiles.Add(fullFileName);
                this.m_logFiles.Add(new LogFile(fullFileName));
            }
        }

        public bool OpenInputFiles()
        {
            // With no files, the call succeeds without touching the existing attribute list.
            if (this.InputFiles.Count == 0)
            {
                return true;
            }

            // Current filter states are saved to the configuration before the attribute list is
            // replaced below, where GetFilter is applied to the new list.
            this.WriteBackSettings();

            List<string> lstModule = new List<string>();

            // All files add to one shared list. The first file whose scan fails ends the call with
            // false, leaving later files unscanned and the old attribute list in place.
            foreach (LogFile logFile in m_logFiles)
            {
                if (!logFile.ScanFileForAttributes(lstModule)){ return false; }
            }

            this.m_lbAttribute = new ListBoxHandler("Attribute", new CTableAttribute(), lstModule);
            // Unsorted, the labels keep scan order, which is the column order ReadInputFiles gives
            // DataLine and the header order DumpToCSVFile writes.
            m_lbAttribute.LabelSorted = false;

            this.m_Config.GetFilter(this.m_lbAttribute);

            foreach (LogFile logFile in m_logFiles)
            {
                // Files are opened only after every scan has succeeded.
                logFile.OpenInputFileUnlocked();
            }

            return true;
        }

        public void CloseInputFiles()
        {
            foreach (LogFile logFile in m_logFiles)
            {
                logFile.CloseInputFile();
            }
        }

        /// <summary>
        /// The configured list is cleared first, then each file is closed before the LogFile
        /// objects are dropped.
        /// </summary>
        public void RemoveInputFiles()
        {
            this.InputFiles.Clear();
            this.CloseInputFiles();
            this.m_logFiles.Clear();
        }

        public void RemoveInputFile(string fullFileName)
        {
            if (!InputFiles.Contains(fullFileName))
            {
                return;
            }

            this.InputFiles.Remove(fullFileName);

            // Single needs exactly one LogFile with this path and throws otherwise; AddInputFile
            // refusing duplicates keeps this true for paths added there.
            LogFile logFile = m_logFiles.Single((LogFile file) => file.FullFileName == fullFileName);
            logFile.CloseInputFile();
            this.m_logFiles.Remove(logFile);
        }
        
        /// <summary>
        /// Fixed category keys "0" to "9", turned into display text by CTableCategory.
        /// </summary>
        private static readonly List<string> lstCategory = new List<string>() { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

        /// <summary>
        /// Rebuilds the line data and the category and module lists from scratch. When files are
        /// listed, OpenInputFiles must already have built m_lbAttribute.
        /// </summary>
        public bool ReadInputFiles()
        {
            List<string> labels = new List<string>();
            if (this.InputFiles.Count == 0)
            {
                // With no files, empty data and an empty attribute list are created so the
                // properties still return objects.
                this.m_LData = new DataLine(new List<object>());
                this.m_lbAttribute = new ListBoxHandler("Attribute", new CTableAttribute(), new List<string>());
            }
            else
            {
                // The attribute labels become the DataLine columns.
                this.m_LData = new DataLine(m_lbAttribute.Labels);

                // One counter is passed by ref through all files, so ids start at 0 and run on
                // from file to file.
                ulong id = 0;
                try
                {
                    foreach (LogFile logFile in m_logFiles)
                    {
                        logFile.ReadInputFile(labels, this.m_LData, ref id, 0L);
                    }
                    this.m_nextLineId = id;
                }
                catch (Exception e)
                {
                    // On failure, the error goes to the console, and the category and module lists
                    // are not rebuilt.
                    Console.WriteLine("{0} Exception caught.\n", e);
                    return false;
                }
            }
            this.m_lbCategory = new ListBoxHandler("Category", new CTableCategory(), lstCategory);
            m_lbCategory.LabelSorted = true;

            // The module names were gathered into labels while reading. All of them start switched
            // on before the configuration's filter is applied below.
            this.m_lbModule = new ListBoxHandler("Module", labels, true);
            m_lbModule.LabelSorted = true;

            this.m_Config.GetFilter(this.m_lbCategory);
            this.m_Config.GetFilter(this.m_lbModule);

            return true;
        }

        /// <summary>
        /// Merges changes since the last read and reports them as UpdateType flags: Removal when
        /// lines were dropped, Addition when any file reported new lines, otherwise None.
        /// ReadInputFiles must have run first, since this uses the module list, line data and id
        /// counter.
        /// </summary>
        public UpdateType ReadInputFilesUpdate()
        {
            UpdateType updateType = UpdateType.None;
            List<string> labels =  this.m_lbModule.LabelsAsStrings;

            // Lines from files for which IsNewLogFile is true are dropped. Their LogFile objects
            // stay in the list and are read again below.
            List<string> removedfiles = this.m_logFiles.Where((LogFile file) => file.IsNewLogFile()).Select((LogFile file) => file.FullFileName).ToList();

            if (removedfiles.Count > 0)
            {
                // If this covers every file, all lines are cleared at once instead of searched.
                if (removedfiles.Count == this.m_logFiles.Count)
                {
                    this.m_LData.ClearLines();
                    updateType |= UpdateType.Removal;
                }
                else
                {
                    // Rows are matched to files through the column whose label CTableAttribute
                    // gives for fil. If GetColumn returns null, no rows are removed.
                    string fileLabel = new CTableAttribute().GetLabel("fil");
                    List<object> files = this.m_LData.GetColumn(fileLabel);

                    List<int> indices = new List<int>();

                    if (files != null)
                    {
                        for (int i = 0; i < files.Count; i++)
                        {
                            if (removedfiles.Contains((string)files[i]))
                            {
                                indices.Add(i);
                            }
                        }
                    }

                    if (indices.Count > 0)
                    {
                        // Each removal shifts later rows up by one, so each index is reduced by
                        // the number of rows already removed. Rows [2,5,6] are removed as 2, 4, 4.
                        for (int index = 0; index < indices.Count; index++)
                        {
                            m_LData.RemoveLine(indices[index] - index);
                        }
                        updateType |= UpdateType.Removal;
                    }
                }
            }

            // Ids continue from the stored value so new lines don't reuse earlier ids.
            ulong id = this.m_nextLineId;
            foreach (LogFile logFile in m_logFiles)
            {
                if (logFile.ReadInputFile(labels, this.m_LData, ref id, null))
                {
                    updateType |= UpdateType.Addition;
                }
            }
            this.m_nextLineId = id;

            // Because labels started as the current module names, names still present keep their
            // on/off state, and new names are added switched on.
            this.m_lbModule.SetLabels(labels);

            return updateType;
        }

        public bool DumpToCSVFile(String csvFileName)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(csvFileName))
                {
                    // The header holds the used attribute labels in stored order, each followed by
                    // the delimiter, the last one included.
                    for (int i = 0; i < this.Attributes.UsedCount; i++)
                    {
                        sw.Write("{0}{1}", Attributes.UsedLabels[i], this.m_Config.Delimiter);
                    }

                    sw.WriteLine();

                    // A do-while loop tests the first position before NextPos moves on; only lines
                    // that pass the filter are written.
                    this.LineData.ResetPos();
                    do
                    {
                        if (this.LineData.ValidFilterPos())
                        {
                            foreach (String s in this.LineData.GetPosList())
                            {
                                // Delimiter characters are removed from each value before it is
                                // quoted, and each field is followed by the delimiter.
                                string str = s.Replace(this.m_Config.Delimiter, String.Empty);
                                sw.Write("\"{0}\"{1}", str, this.m_Config.Delimiter);
                            }
                            sw.WriteLine();
                        }
                    } while (this.LineData.NextPos());
                }
            }
            catch (Exception e)
            {
                // Any error, including failure to open the file, is reported on standard error and
                // returns false; the using block still closes the writer.
                Console.Error.WriteLine("Failed to persist log file as CSV: {0}", e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the filter state of all three lists in the configuration. OpenInputFiles calls
        /// this before the attribute list is rebuilt.
        /// </summary>
        public void WriteBackSettings()
        {
            this.m_Config.SetFilter(this.m_lbAttribute);
            this.m_Config.SetFilter(this.m_lbCategory);
            this.m_Config.SetFilter(this.m_lbModule);
        }
    }
}
