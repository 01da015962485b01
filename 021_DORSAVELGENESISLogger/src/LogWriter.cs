/*
 * Writes timestamped setup log lines to a per-run file under the common application data folder,
 * keeping only lines at or above a severity threshold. The first write, or the first read of
 * LogFilePath, runs CreateNewLogFile, which builds the folder tree, prunes old backup zips, picks
 * an unused file name and opens a writer held in static state. All WriteLog overloads pass through
 * WriteToStream, and exceptions add stack-trace and inner-exception lines. CloseLog belongs at the
 * end: it closes the writer, then rewrites the file with the recorded user id masked.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using System.Diagnostics;
using System.Reflection;

namespace DORSAVEL.GENESIS.Logger;

public static class LogWriter
{
    private static string _logFile = string.Empty;
    private static string _logFilePath = string.Empty;
    private static string _logFileName = string.Empty;
    private static string _backupLogFilePath = string.Empty;

    private const string Component = "Setup";

    // Specifies the log level
    private static ELogSeverity _logLevel = ELogSeverity.Info;

    /// <summary>
    /// Set only after the writer opens, so if file creation fails every later write or LogFilePath
    /// read tries again.
    /// </summary>
    private static bool _initialized;

    private const string Company = "DORSAVEL";
    private const string Product = "SETUP";
    private const string Backup = "BACKUP";
    private const string LogFolder = "Logs";

    private static string userId = string.Empty;
    private static StreamWriter streamWriter;

    public static void SetUserId(string userName)
    {
        if (!string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(userName))
        {
            return;
        }

        userId = userName.Contains('\\') ? userName.Split('\\').LastOrDefault() : userName;
    }

    public static void StartupLog()
    {
        try
        {
            // The version comes from the executing assembly's file; if that lookup throws, the
            // fallback line is logged instead.
            var fileInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            WriteLogInfo($"Setup started. V{fileInfo.ProductVersion}");
        }
        catch (Exception)
        {
            WriteLogInfo("Setup started. Version could not be detected");
        }

    }

    public static void CloseLog()
    {
        try
        {
            // If no file was ever created the writer is null, and the catch skips masking;
            // _initialized stays true after closing, so later writes throw inside WriteLog's catch
            // and are dropped.
            streamWriter.Flush();
            streamWriter.Close();

            // Anonymize Log file - replace UserId with **USER-ID**
            if (!string.IsNullOrEmpty(userId) && !userId.Equals("SYSTEM", StringComparison.OrdinalIgnoreCase))
            {
                // Runs after Close so the file is not held open while it is rewritten;
                // Regex.Escape makes the id match literally and the match ignores case, while the
                // SYSTEM account is left unmasked.
                File.WriteAllText(LogFile, Regex.Replace(File.ReadAllText(LogFile), Regex.Escape(userId), "**USER-ID**", RegexOptions.IgnoreCase));
            }
        }
        catch (Exception)
        {
            // no need to handle skip anything
        }
    }

    public static string LogFilePath
    {
        get
        {
            if (!_initialized)
            {
                // Reading the path creates the log file as a side effect.
                CreateNewLogFile();
            }
            return _logFilePath;
        }
    }

    public static string LogFileName => _logFileName;

    public static string LogFile => _logFile;

    public static ELogSeverity LogLevel
    {
        get => _logLevel;
        set => _logLevel = value;
    }

    public static string BackupLogFilePath => _backupLogFilePath;

    #region WriteLog
    public static void WriteLogDebug(string text, Exception exception)
    {
        WriteLog(ELogSeverity.Debug, text, exception);
    }
    public static void WriteLogInfo(string text, Exception exception)
    {
        WriteLog(ELogSeverity.Info, text, exception);
    }
    public static void WriteLogWarning(string text, Exception exception)
    {
        WriteLog(ELogSeverity.Warning, text, exception);
    }
    public static void WriteLogError(string text, Exception exception)
    {
        WriteLog(ELogSeverity.Error, text, exception);
    }
    public static void WriteLogDebug(string text)
    {
        WriteLog(ELogSeverity.Debug, text);
    }
    public static void WriteLogInfo(string text)
    {
        WriteLog(ELogSeverity.Info, text);
    }
    public static void WriteLogWarning(string text)
    {
        WriteLog(ELogSeverity.Warning, text);
    }
    public static void WriteLogError(string text)
    {
        WriteLog(ELogSeverity.Error, text);
    }

    public static void WriteLog(ELogSeverity severity, string text, Exception exception)
    {
        try
        {
            if (!_initialized)
            {
                CreateNewLogFile();
            }

            // Compares by the enum's underlying values: only severities at or above the threshold
            // are written.
            if (_logLevel > severity)
            {
                return;
            }

            var sb = new StringBuilder();
            // Message and exception text share one line; a null exception throws here and the
            // catch drops the entry before anything is written.
            sb.Append($"{DateTime.Now}-{severity}: ").Append($"{text} Details: {exception.Message}");
            WriteToStream(sb.ToString());

            WriteExceptionsToStream(exception);
        }
        catch (Exception)
        {
        }
    }

    private static void WriteExceptionsToStream(Exception e)
    {
        if (e.StackTrace != null)
        {
            // Exceptions that were never thrown have no stack trace, so that line is left out.
            WriteToStream(new StringBuilder().Append(" \nStackTrace: ").Append(e.StackTrace).ToString());
        }

        // Walks the inner-exception chain, writing one line per level using each inner exception's
        // full ToString.
        while (e.InnerException != null)
        {
            var sb = new StringBuilder().Append(" \nInner Exception: ").Append(e.InnerException);
            e = e.InnerException;
            WriteToStream(sb.ToString());
        }
    }

    public static void WriteLog(ELogSeverity severity, string text)
    {
        try
        {
            if (!_initialized)
            {
                CreateNewLogFile();
            }

            if (_logLevel > severity)
            {
                return;
            }

            WriteToStream(new StringBuilder().Append(DateTime.Now).Append("-").Append(severity).Append(": ")
                .Append(text).ToString());
        }
        catch (Exception)
        {
        }
    }
    #endregion

    private static void DeleteOldLogsFromBackUp(string backupPath)
    {
        try
        {
            var backupDirInfo = new DirectoryInfo(backupPath);
            if (!backupDirInfo.Exists)
            {
                return;
            }

            // Only zip files created more than 30 days ago, measured in UTC, are removed; each
            // delete has its own catch so one locked file does not stop the rest.
            foreach (var existingLog in backupDirInfo.GetFiles("*.zip").Where(fileInfo => fileInfo.Exists)
                         .Where(fileInfo => DateTime.UtcNow - fileInfo.CreationTimeUtc > TimeSpan.FromDays(30)))
            {
                try
                {
                    existingLog.Delete();
                }
                catch
                {
                    // ignored
                }
            }
        }
        catch
        {
            // ignored
        }
    }

    private static void WriteToStream(string logText)
    {
        streamWriter.WriteLine(logText);
    }

    private static void CreateNewLogFile()
    {
        try
        {
            // Builds CommonApplicationData\DORSAVEL\SETUP\Logs one level at a time; the BACKUP
            // path is computed but not created here.
            var logpath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            if (!Directory.Exists(logpath))
            {
                throw new DirectoryNotFoundException("Base directory '" + logpath + " does not exist.");
            }

            logpath = Path.Combine(logpath, Company);

            if (!Directory.Exists(logpath))
            {
                Directory.CreateDirectory(logpath);
            }

            logpath = Path.Combine(logpath, Product);

            if (!Directory.Exists(logpath))
            {
                Directory.CreateDirectory(logpath);
            }
            _backupLogFilePath = Path.Combine(logpath, Backup);
            _logFilePath = Path.Combine(logpath, LogFolder);
            if (!Directory.Exists(_logFilePath))
            {
                Directory.CreateDirectory(_logFilePath);
            }

            DeleteOldLogsFromBackUp(_backupLogFilePath);

            // Read once so every name tried during collision handling shares the same timestamp
            // prefix.
            var timeInfo = TimeInfo;

            // 2013.05.03_12_20_10 PM Setup.log
            _logFileName = $"{timeInfo} Setup.log";
            _logFile = Path.Combine(_logFilePath, _logFileName);

            // in case the file exisits, modify the name
            var index = 1;
            // If "<time> Setup.log" exists, names "<time> Setup 1.log", "<time> Setup 2.log" and
            // so on are tried until one is free.
            while (File.Exists(_logFile))
            {
                _logFileName = $"{timeInfo} {Component} {index}.log";
                _logFile = Path.Combine(_logFilePath, _logFileName);
                index++;
            }

            // Opens in append mode with AutoFlush, so each line reaches the file even if CloseLog
            // is never called.
            streamWriter = new StreamWriter(_logFile, true) { AutoFlush = true };

            // set that the log class was initialized
            _initialized = true;
        }
        catch (Exception)
        {
            // we do nothing ..
        }
    }

    /// <summary>
    /// Month and day are zero-padded, and the culture's long time string has colons turned to
    /// underscores; slashes become underscores and backslashes become hyphens so culture-specific
    /// separators cannot create extra path segments.
    /// </summary>
    public static string TimeInfo => (DateTime.Now.Year + "." + string.Format(CultureInfo.CurrentCulture, "{0:00}", DateTime.Now.Month) +
                                      "." + string.Format(CultureInfo.CurrentCulture, "{0:00}", DateTime.Now.Day) + "_" +
                                      DateTime.Now.ToLongTimeString().Replace(':', '_')).Replace('/', '_').Replace('\\', '-');
}
