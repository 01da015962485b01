// Stand-in for the CFW logger COM class (Cfw.Logging.CLoggerClass of the CHAP logger).
// It reads and writes its configuration where the LogViewer's registry tab keeps it
// (HKCU\Software\DORSAVEL\Logger\default\Configuration; the log folder from HKLM "File location V2",
// else this user's DORSAVEL log folder) and writes one UTF-16 log file per process,
// "<process>_<pid>.log", one line per entry:
//   <entry n="1" t="<ns since 1970, hex>" pro=".." mod=".." thd=".." loc=".." cat="2"><![CDATA[text]]></entry>
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using Microsoft.Win32;

namespace Cfw.Logging
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CLoggerClass : ILogger, CLogger
    {
        private const string ConfigKey = @"Software\DORSAVEL\Logger\default\Configuration";
        private static readonly string[] FilterNames = { "None", "Category", "Module" };
        private static readonly object s_lock = new object();
        private static StreamWriter s_writer;
        private static string s_fileName;
        private static ulong s_entryCount;
        private static readonly List<string> s_memory = new List<string>();

        static CLoggerClass()
        {
            // What is still buffered reaches the file when the program ends, as no program uninitializes the logger.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => new CLoggerClass().Uninitialize();
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => new CLoggerClass().Uninitialize();
        }

        private RegistryKey OpenConfig(bool write)
        {
            RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
            return write ? root.CreateSubKey(ConfigKey) : root.OpenSubKey(ConfigKey);
        }

        private T Read<T>(string name, T def)
        {
            using (RegistryKey key = OpenConfig(false))
            {
                object value = key == null ? null : key.GetValue(name);
                return value is T ? (T)value : def;
            }
        }

        private void Write(string name, object value)
        {
            using (RegistryKey key = OpenConfig(true))
            {
                key.SetValue(name, value);
            }
        }

        public string GetLogDirectory()
        {
            string dir = null;
            using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(ConfigKey))
            {
                dir = key == null ? null : key.GetValue("File location V2") as string;
            }
            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DORSAVEL", "Log");
            }
            return dir;
        }

        public uint GetCategoryMask() { return (uint)Read("Category mask", 15); }
        public void SetCategoryMask(uint nCategoryMask) { Write("Category mask", (int)nCategoryMask); }
        public ulong GetFlushLevel() { return (ulong)Read("Flush level", 1); }
        public void SetFlushLevel(ulong nFlushLevel) { Write("Flush level", (int)nFlushLevel); }
        public ulong GetMaxFileSize() { return (ulong)Read("Max file size", 100000000); }
        public void SetMaxFileSize(ulong nMaxFileSize) { Write("Max file size", (int)Math.Min(nMaxFileSize, int.MaxValue)); }

        /// <summary>0 None, 1 Category, 2 Module; the registry holds the name.</summary>
        public uint GetFilterType()
        {
            int index = Array.IndexOf(FilterNames, Read("Filter type", "Category"));
            return index < 0 ? 1u : (uint)index;
        }

        public void SetFilterType(uint iFilterType)
        {
            Write("Filter type", FilterNames[Math.Min(iFilterType, 2u)]);
        }

        public void Initialize()
        {
            lock (s_lock)
            {
                if (s_writer == null && Read("Destinations", "File") == "File")
                {
                    string dir = GetLogDirectory();
                    Directory.CreateDirectory(dir);
                    Process process = Process.GetCurrentProcess();
                    s_fileName = Path.Combine(dir, process.ProcessName + "_" + process.Id + ".log");
                    OpenFile(FileMode.Append);
                }
            }
        }

        private static void OpenFile(FileMode mode)
        {
            var stream = new FileStream(s_fileName, mode, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
            s_writer = new StreamWriter(stream, Encoding.Unicode);
        }

        public void Uninitialize()
        {
            lock (s_lock)
            {
                if (s_writer != null)
                {
                    s_writer.Dispose();
                    s_writer = null;
                }
            }
        }

        public int CheckFilters(byte category, string module)
        {
            switch (GetFilterType())
            {
                case 0:
                    return 1;
                case 1:
                    return category < 32 && (GetCategoryMask() & (1u << category)) != 0 ? 1 : 0;
                default:
                    string[] modules = Read("Module list", "").Split(new[] { ';', ',', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    return Array.Exists(modules, m => string.Equals(m, module, StringComparison.OrdinalIgnoreCase)) ? 1 : 0;
            }
        }

        public void WriteEntry(string moduleName, uint processGuid, string methodName, uint threadGuid, byte msgType, string msgText)
        {
            string destination = Read("Destinations", "File");
            lock (s_lock)
            {
                s_entryCount++;
                long nanoseconds = (DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks) * 100;
                uint thread = threadGuid != 0 ? threadGuid : (uint)AppDomain.GetCurrentThreadId();
                string line = string.Format(
                    "<entry n=\"{0}\" t=\"{1:x}\" pro=\"{2}\" mod=\"{3}\" thd=\"{4}\" loc=\"{5}\" cat=\"{6}\"><![CDATA[{7}]]></entry>",
                    s_entryCount, nanoseconds, processGuid, SecurityElement.Escape(moduleName ?? ""), thread,
                    SecurityElement.Escape(methodName ?? ""), msgType, (msgText ?? "").Replace("]]>", "]]&gt;"));

                if (destination == "DebugOutput")
                {
                    Trace.WriteLine(line);
                    return;
                }
                if (destination == "Memory")
                {
                    // Keeps the last "Buffer size" entries in memory only.
                    s_memory.Add(line);
                    if (s_memory.Count > Read("Buffer size", 2000))
                    {
                        s_memory.RemoveAt(0);
                    }
                    return;
                }
                if (s_writer == null)
                {
                    Initialize();
                }
                if (s_writer.BaseStream.Length > (long)GetMaxFileSize())
                {
                    // A full file is started again from the beginning.
                    s_writer.Dispose();
                    OpenFile(FileMode.Create);
                }
                s_writer.WriteLine(line);
                // Categories up to the flush level reach the file at once; the rest when the
                // buffer fills, the logger is uninitialized or the program ends.
                if (msgType <= GetFlushLevel())
                {
                    s_writer.Flush();
                }
            }
        }
    }
}
