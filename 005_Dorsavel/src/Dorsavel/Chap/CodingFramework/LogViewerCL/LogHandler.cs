/*
 * Loads XML-style log entries from a text file into a filtered table and lets the caller refresh
 * it as the file grows. OpenInputFile must run first: it detects the encoding, takes the attribute
 * columns from the first entry and keeps a shared reader open. ReadInputFile then fills the line
 * data and builds the category and module lists. ReadInputFileUpdate continues from the stored
 * byte offset, or starts again at zero when the file looks replaced. Filter choices are loaded
 * from and written back to the settings object created from "Logger.ini".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;

namespace Dorsavel.Chap.CodingFramework.LogViewerCL
{
   public class LogHandler
   {
      /// <summary>
      /// Settings from "Logger.ini"; it holds the input file list, the window info, the CSV
      /// delimiter and the saved filter choices for each list.
      /// </summary>
      private LogViewerConfig m_Config;
      private CTableAttribute m_tableA = new CTableAttribute();
      private CTableCategory m_tableC = new CTableCategory();
      private System.Text.Encoding m_fileEncoding = Encoding.Unicode;
      private StreamReader m_srInputFile;
      /// <summary>
      /// Number of entries added to m_LData since the last full read or new-file reset.
      /// </summary>
      private UInt64 m_nLines;
      private ListBoxHandler m_lbAttribute;
      private ListBoxHandler m_lbCategory;
      private ListBoxHandler m_lbModule;
      private DataLine m_LData;
      /// <summary>
      /// Byte offset in the base stream where the next incremental read starts; it is compared with
      /// the file length to notice a shrunk file.
      /// </summary>
      private long m_lastStreamPosition;
      private List<string> m_LastCategories;
      private List<string> m_lastModules;
      /// <summary>
      /// Set after each successful pass of the reader; compared with the file creation time and the
      /// first entry's time to detect a replaced file.
      /// </summary>
      private DateTime m_lastReadTime;
      private long m_lastFileLength;
      /// <summary>
      /// Set by OpenInputFileUnlocked and refreshed before its length or creation time is used.
      /// </summary>
      private FileInfo m_fileInfo;
      // An entry still being written stays here until a later update reads its end.
      private StringBuilder m_lineBuffer = new StringBuilder();

      public enum FileStatus
      {
         NoChanges = 0,
         Updated = 1,
         NewFile = 2
      }

      public LogHandler()
      {
         m_Config = new LogViewerConfig("Logger.ini");
      }

      /// <summary>
      /// Finalizer writes filters back; handler lists that were never created are skipped.
      /// </summary>
      ~LogHandler()
      {
         WriteBackSettings();
      }

      public string InputFile
      {
         get
         {
             // Only the first configured input file is used; with an empty list the getter returns
             // an empty string.
             if (m_Config.LogViewSet.inputFiles.Count > 0)
             {
                 return m_Config.LogViewSet.inputFiles[0];
             }
             return string.Empty;
         }
         set
         {
             if (m_Config.LogViewSet.inputFiles.Count == 0)
             {
                 m_Config.LogViewSet.inputFiles.Add(value);
             }
             else
             {
                 m_Config.LogViewSet.inputFiles[0] = value;
             }
         }
      }

      public ListBoxHandler Categories
      {
         get { return m_lbCategory; }
      }

      public ListBoxHandler Modules
      {
         get { return m_lbModule; }
      }

      public ListBoxHandler Attributes
      {
         get { return m_lbAttribute; }
      }

      public DataLine LineData
      {
         get { return m_LData; }
      }

      public LogViewSettings LogViewSettings 
      { 
         get { return m_Config.LogViewSet; }
         set { m_Config.LogViewSet = value; }
      }

      public WinInfo GuiWinInfo
      {
         get { return m_Config.LogViewSet.winInfo; }
         set { m_Config.LogViewSet.winInfo = value; }
      }

      public string CSVDelimiter
      {
         get { return m_Config.Delimiter; }
         set { m_Config.Delimiter = value; }
      }

      private StreamReader OpenInputFileUnlocked(string filePath, System.Text.Encoding encoding)
      {
         m_fileInfo = new FileInfo(filePath);
         m_fileInfo.Refresh();
         // The share flags let another process keep writing to, or delete, the log while it is
         // being viewed.
         return new StreamReader(File.Open(InputFile, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete), encoding);
      }

      /// <summary>
      /// Reads the first line as ASCII: a line starting with "&lt;log&gt;" selects ASCII, anything
      /// else selects UTF-16 (Encoding.Unicode). An empty file leaves the previous encoding in
      /// place and still returns true.
      /// </summary>
      protected bool ScanFileForUnicode()
      {
         try
         {
            using (var file = OpenInputFileUnlocked(InputFile, Encoding.ASCII))
            {
               string line;
               if ((line = file.ReadLine()) != null)
               {
                  if (line.StartsWith("<log>"))
                  {
                     m_fileEncoding = Encoding.ASCII;
                  }
                  else
                  {
                     m_fileEncoding = Encoding.Unicode;
                  }
               }
            }
         }
         catch (Exception e)
         {
            Console.WriteLine("{0} Exception caught.\n", e);
            return false;
         }
         return true;
      }

      /// <summary>
      /// Builds the attribute list from the first line that starts with "&lt;entry". Returns false
      /// when encoding detection fails, the file cannot be read, or no such line exists.
      /// </summary>
      protected bool ScanFileForAttributes()
      {
         List<string> attributes = null;

         if (!ScanFileForUnicode())
         {
            return false;
         }

         try
         {
            using (var file = OpenInputFileUnlocked(InputFile, m_fileEncoding))
            {
               string line;
               while ((line = file.ReadLine()) != null)
               {
                  if (line.StartsWith("<entry"))
                  {
                     // The closing tag is appended so the line parses as XML even when the entry's
                     // text runs on over later lines; only the attribute names of this one entry
                     // are kept.
                     line += "</entry>";
                     LogLine ll = LogLine.ParseXML(line);
                     attributes = new List<string>(ll.Attributes);
                     m_lbAttribute = new ListBoxHandler("Attribute", m_tableA, attributes);
                     m_lbAttribute.LabelSorted = false;
                     // Restores the saved filter for the attribute list that was just rebuilt.
                     m_Config.GetFilter(m_lbAttribute);
                     break;
                  }
               }
            }
         }
         catch (Exception e)
         {
            Console.WriteLine("{0} Exception caught.\n", e);
            return false;
         }

         return (attributes != null);
      }

      public bool OpenInputFile()
      {
         // Saves the filters of the current lists before they are replaced by the new file's
         // lists.
         WriteBackSettings();

         if (true != ScanFileForAttributes())
         {
            return false;
         }

         if (m_srInputFile != null)
         {
            m_srInputFile.Close();
            m_srInputFile = null;
         }
         m_srInputFile = OpenInputFileUnlocked(InputFile, m_fileEncoding);
         return true;
      }

      public bool CloseInputFile()
      {
         if (m_srInputFile != null)
         {
            m_srInputFile.Close();
            m_srInputFile = null;
            return true;
         }
         return false;
      }

      /// <summary>
      /// Needs OpenInputFile to have run first: it uses the open reader, m_fileInfo and the
      /// attribute labels for the columns of the new DataLine.
      /// </summary>
      public bool ReadInputFile()
      {
         if (null == m_srInputFile)
         {
            return false;
         }
         m_lastFileLength = m_fileInfo.Length;

         m_nLines = 0;
         m_LData = new DataLine(m_lbAttribute.Labels);

         List<string> categories = new List<string>();
         List<string> modules = new List<string>();

         try
         {
            // Reads the whole file from offset 0 and stores where reading ended as the start point
            // for ReadInputFileUpdate.
            m_lastStreamPosition = ReadInputFile(0, ref categories, ref modules);
            return true;
         }
         catch (Exception e)
         {
            Console.WriteLine("{0} Exception caught.\n", e);
            return false;
         }
         finally
         {
            // Runs in finally so the category and module lists exist even when reading fails. The
            // reader fills only modules, so the category list ends up as just these nine labels.
            categories.Add("0");
            categories.Add("1");
            categories.Add("2");
            categories.Add("3");
            categories.Add("4");
            categories.Add("5");
            categories.Add("6");
            categories.Add("7");
            categories.Add("8");
            m_lbCategory = new ListBoxHandler("Category", m_tableC, categories);
            m_lbCategory.LabelSorted = true;
            m_lbModule = new ListBoxHandler("Module", modules, true);
            m_lbModule.LabelSorted = true;
            m_Config.GetFilter(m_lbCategory);
            m_Config.GetFilter(m_lbModule);
         }
      }

      /// <summary>
      /// Treats the file as new when it was created after the last read, is shorter than the stored
      /// offset, has no readable first entry, or its first entry's time is later than the last
      /// read.
      /// </summary>
      private bool IsNewLogFile()
      {
         m_fileInfo.Refresh();
         // if file creation is later, it is a new file
         if (m_fileInfo.CreationTime > m_lastReadTime ||
            // if file has shrunk, it is a new file
            m_lastStreamPosition > m_fileInfo.Length)
         {
            return true;
         }

         // store current reading position in input stream
         long currentStreamPosition = m_srInputFile.BaseStream.Position;

         // discard buffered characters and restart at input file beginning
         m_srInputFile.DiscardBufferedData();
         m_srInputFile.BaseStream.Seek(0L, SeekOrigin.Begin);

         // check first entry read from input file with stored timestamp
         LogLine firstEntry = ReadLogLine();
         // Returns without restoring the position, as the caller then reads again from offset 0.
         if (firstEntry == null || firstEntry.Count == 0)
         {
            return true;
         }

         // restore reading position in input stream
         m_srInputFile.DiscardBufferedData();
         m_srInputFile.BaseStream.Seek(currentStreamPosition, SeekOrigin.Begin);
         m_srInputFile.Peek();

         DateTime firstEntryDateTime;
         // The "t" value was already turned into local "yyyy-MM-dd HH:mm:ss.ffffff" text by
         // CreateLogLine. If parsing fails, the value stays DateTime.MinValue, so this test alone
         // does not report a new file.
         DateTime.TryParse(firstEntry["t"], out firstEntryDateTime);

         if (firstEntryDateTime > m_lastReadTime)
         {
            return true;
         }

         return false;
      }

      /// <summary>
      /// Exceptions are written to the console and swallowed, so the status reached so far is
      /// returned.
      /// </summary>
      public FileStatus ReadInputFileUpdate()
      {
         FileStatus status = FileStatus.NoChanges;

         try
         {
            if (IsNewLogFile())
            {
               m_lastStreamPosition = 0;
               m_LastCategories = null;
               m_lastModules = null;
               m_nLines = 0;
               m_LData.ClearLines();
               status = FileStatus.NewFile;
            }
            else
            {
               status = FileStatus.Updated;
            }

            long lastPosition = m_lastStreamPosition;
            // On the first update both lists are null and are created by the reader through ref.
            // Later updates keep adding to the same module list, so it collects every module seen
            // since the last new-file reset.
            m_lastStreamPosition = ReadInputFile(m_lastStreamPosition, ref m_LastCategories, ref m_lastModules);
            if (lastPosition == m_lastStreamPosition)
            {
               // An unchanged offset reports NoChanges even after a new-file reset.
               status = FileStatus.NoChanges;
            }
            else
            {
               // Merges the existing module labels with those found so far, keeping first-seen
               // order and dropping duplicates. For example, labels {A, B} and found {B, C} give
               // {A, B, C}.
               List<string> new_modules = new List<string>();
               foreach (string module in m_lbModule.Labels)
               {
                  if (!new_modules.Contains(module))
                  {
                     new_modules.Add(module);
                  }
               }
               foreach (string module in m_lastModules)
               {
                  if (!new_modules.Contains(module))
                  {
                     new_modules.Add(module);
                  }
               }
               m_lbModule = new ListBoxHandler("Module", new_modules, true);
            }
         }
         catch (Exception e)
         {
            Console.WriteLine("{0} Exception caught.\n", e);
         }

         return status;
      }

      /// <summary>
      /// Uses its own buffer, so reading one entry here does not disturb a partial entry held in
      /// m_lineBuffer.
      /// </summary>
      private LogLine ReadLogLine()
      {
         try
         {
            LogLine logLine = null;
            string line;
            StringBuilder lineBuffer = new StringBuilder();
            while ((line = m_srInputFile.ReadLine()) != null)
            {
               logLine = CreateLogLine(line, lineBuffer);
               if (logLine != null)
               {
                  break;
               }
            }

            return logLine;
         }
         catch (Exception)
         {
            return null;
         }
      }

      /// <summary>
      /// Reads to the current end of the stream. Because it uses the shared m_lineBuffer, an entry
      /// whose closing line has not yet been written stays buffered for the next call.
      /// </summary>
      private List<LogLine> ReadLogLines()
      {
         List<LogLine> logLines = new List<LogLine>();
         
         try
         {
            LogLine logLine = null;
            string line;
            while ((line = m_srInputFile.ReadLine()) != null)
            {
               logLine = CreateLogLine(line, m_lineBuffer);
               if (logLine != null)
               {
                  logLines.Add(logLine);
               }
            }

            return logLines;
         }
         catch (Exception)
         {
            return null;
         }
      }

      /// <summary>
      /// Returns null until a line ending in "&lt;/entry&gt;" completes the buffered entry. A
      /// "&lt;entry" line restarts the buffer, and other non-empty lines are joined with
      /// "&gt;&gt;&gt;". For example, "&lt;entry ...&gt;&lt;![CDATA[a" then "b]]&gt;&lt;/entry&gt;"
      /// gives "&lt;entry ...&gt;&lt;![CDATA[a&gt;&gt;&gt;b]]&gt;&lt;/entry&gt;".
      /// </summary>
      private LogLine CreateLogLine(string sLine, StringBuilder sNode)
      {
         try
         {
            LogLine logLine = null;
            bool isNodeStart = sLine.StartsWith("<entry");
            if (true == isNodeStart)
            {
               sNode.Clear().Append(sLine);
            }
            else if (false == string.IsNullOrEmpty(sLine) && false == sLine.Equals("]]></entry>"))
            {
               sNode.Append(">>>");
               sNode.Append(sLine);
            }

            if (true == sLine.EndsWith("</entry>"))
            {
               // <entry t="23B3AF81B69E9B00" c="1" m="User" l="102" loc="COM_OBJECT_DERIVED::$initializer""><![CDATA[Pro-Test COM catch handler 8001010E: Unspecified error (-2147417842)]]></entry>
               if (false == isNodeStart && true == sLine.Equals("]]></entry>"))
               {
                  // A bare closing line that is not also the start line has not been appended
                  // above, so it is added here to complete the entry text.
                  sNode.Append(sLine);
               }

               logLine = LogLine.ParseXML(sNode.ToString());
               // Replaces the raw hex time with formatted local time, so later code such as
               // IsNewLogFile sees the formatted text.
               logLine["t"] = TimeReformat(logLine["t"]);

               // SecurityElement rejects text that contains angle brackets, so only "loc" values
               // without them are unescaped.
               if (!logLine["loc"].Contains(">") && 
                   !logLine["loc"].Contains("<"))
               {
                  logLine["loc"] = UnEscape(logLine["loc"]);
               }
            }

            return logLine;
         }
         catch (Exception)
         {
            return null;
         }
      }

      /// <summary>
      /// Reloads the table from the given byte offset. The reader is closed in finally, so
      /// OpenInputFile must run again before any further read. Returns 0 on failure.
      /// </summary>
      public long ReadInputFileFromPosition(long position)
      {
         m_nLines = 0;
         m_LData = new DataLine(m_lbAttribute.Labels);
         List<string> categories = new List<string>();
         List<string> modules = new List<string>();
         try 
         {
            return ReadInputFile(position, ref categories, ref modules);
         } 
         catch (Exception e) 
         {
            Console.WriteLine("{0} Exception caught.\n", e);
            return 0;
         }
         finally 
         {
            m_srInputFile.Close();
         }
      }

      private long ReadInputFile(long position, ref List<string> categories, ref List<string> modules)
      {
         if (null == m_srInputFile)
         {
            return 0;
         }
         // StreamReader reads ahead, so buffered characters must be dropped before seeking.
         // Otherwise old text would be returned and the new position ignored.
         m_srInputFile.DiscardBufferedData();
         m_srInputFile.BaseStream.Seek(position, SeekOrigin.Begin);

         if (categories == null)
         {
            categories = new List<string>();
         }
         if (modules == null)
         {
            modules = new List<string>();
         }

         try
         {
            // ReadLogLines reads until ReadLine returns null, so this loop normally makes one
            // pass. It checks the length again in case the file has grown.
            while (m_srInputFile.BaseStream.Position < m_srInputFile.BaseStream.Length)
            {
               List<LogLine> logLines = ReadLogLines();
               if (logLines != null)
               {
                  foreach (LogLine logLine in logLines)
                  {
                     if (logLine.HasAttribute("mod") && !modules.Contains(logLine["mod"]))
                     {
                           modules.Add(logLine["mod"]);
                     }
                     // Converts the raw "cat" value into its label through the category table
                     // before the line is stored.
                     logLine["cat"] = m_tableC.GetLabel(logLine["cat"]);
                     m_LData.AddLine(logLine);
                     m_nLines++;
                  }
               }
            }

            m_lastReadTime = DateTime.Now;
            // The returned base-stream offset becomes the start of the next incremental read.
            return m_srInputFile.BaseStream.Position;
         }
         catch (Exception)
         {
            throw;
         }
      }

      /// <summary>
      /// Writes to the input path with ".csv" appended and returns true even when writing fails;
      /// the failure is only reported on standard error.
      /// </summary>
      public bool WriteToOutputFile()
      {
         string outputfile = InputFile;

         outputfile += ".csv";

         try
         {
            using (StreamWriter file = new StreamWriter(outputfile))
            {
               for (int no = 0; no < this.Attributes.UsedCount; no++)
               {
                  // first line: attribute list
                  file.Write("{0}{1}", this.Attributes.UsedLabels[no], m_Config.Delimiter);
               }
               file.WriteLine();

               LineData.ResetPos();
               // A do-while loop, so the position set by ResetPos is always checked before NextPos
               // moves on; only lines that pass the filter are written.
               do
               {
                  if (LineData.ValidFilterPos())
                  {
                     foreach (string item in LineData.GetPosList())
                     {
                        // Delimiter characters are removed from each value rather than escaped.
                        // With ";" as delimiter, "a;b" is written as "ab" in quotes, followed by
                        // ";".
                        string cleaneditem = item.Replace(m_Config.Delimiter, string.Empty);
                        file.Write("\"{0}\"{1}", cleaneditem, m_Config.Delimiter);
                     }
                     file.WriteLine();
                  }
               } while (LineData.NextPos());
            }
         }
         catch (Exception e)
         {
             Console.Error.WriteLine("Failed to persist log file as CSV: {0}", e.Message);
         }

         return true;
      }

      /// <summary>
      /// Skips any list not yet created, so it is safe before the first file is opened and in the
      /// finalizer.
      /// </summary>
      protected void WriteBackSettings()
      {
         if ( null != m_lbAttribute) m_Config.SetFilter(m_lbAttribute);
         if ( null != m_lbCategory) m_Config.SetFilter(m_lbCategory);
         if ( null != m_lbModule) m_Config.SetFilter(m_lbModule);
      }

      protected static string TimeReformat(string time)
      {
         // The hex text is parsed as an unsigned 64-bit number, divided by 100 with the remainder
         // dropped, and a fixed offset is added. FromFileTimeUtc then reads the sum as
         // 100-nanosecond intervals since 1601 UTC. For example, "64" is 100, so the division
         // gives 1.
         DateTime dtime = DateTime.FromFileTimeUtc((long)(Convert.ToUInt64(time,16) / 100) + 116444736000000000L);
         dtime = dtime.ToLocalTime();
         return dtime.ToString("yyyy-MM-dd HH:mm:ss.ffffff");
      }

      protected static string UnEscape(string escapedString)
      {
         // The SecurityElement Text getter returns the text with XML entities such as &amp; turned
         // back into characters.
         SecurityElement element = new SecurityElement("dummy", escapedString);
         return element.Text;
      }
   }
}
