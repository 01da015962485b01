/*
 * Runs the installer's configuration step, always logs how it ended and closes the log, and
 * reports fatal errors to the user. Startup hands the arguments to the shared BootstrapperLogic
 * instance. If that throws, it records an unknown error and drops any resume settings. When an
 * immediate restart is flagged, its finally block copies the current log files into a separate
 * folder before logging the exit code. ShowFatalErrorMessageAndExit logs an error text, shows it
 * in a dialog unless silent mode is on, and then asks the application to exit.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using DORSAVEL.GENESIS.Logger;
using Utilities.Common;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System.Diagnostics;

    /// <summary>
    /// The optional class that takes care of initializing and running the installer.
    /// </summary>
    public static class BootstrapperLogicStartup
    {
        /// <summary>
        /// The method to start the installer process.
        /// </summary>
        /// <param name="args">Array of input arguments for startup</param>
        /// <returns> The int value of error code on return</returns>
        [STAThread]
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw an exception.")]
        public static int Startup(string[] args)
        {
            // The finally block reads this variable to translate and log the exit code, so every
            // path must store its code here before returning.
            int result = 0;
            try
            {
                // The return value is fixed here before finally runs, so nothing in finally can
                // change what the caller receives.
                result = BootstrapperLogic.Instance.LoadBootstrapperConfiguration(args);
                return result;
            }
            catch (Exception e)
            {
                LogWriter.WriteLogError("Unexpected Error occurred.", e);
                // The instance or its globals may not exist if the failure happened early, so the
                // global error code is set only when they do.
                if (BootstrapperLogic.Instance?.GlobalVariables != null)
                {
                    BootstrapperLogic.Instance.GlobalVariables.GlobalErrorCode = ErrorCode.UnknownError;
                }

                PauseResumeHelper.RemoveResumeSettings();
                // The catch returns a constant, so this assignment is what lets finally log
                // UnknownError rather than the initial 0.
                result = ErrorCode.UnknownError;
                return ErrorCode.UnknownError;
            }
            finally
            {
                try
                {
                    // Log files are copied to separate storage only when an immediate restart is
                    // requested.
                    if (BootstrapperLogic.Instance?.GlobalVariables?.RestartNeededImmediately == true)
                    {
                        var logFilesStorageFolderPath = BootstrapperLogic.GetPartialLogFilePath();
                        if (!string.IsNullOrEmpty(logFilesStorageFolderPath))
                        {
                            var logFilesSourceFolderPath = LogWriter.LogFilePath;
                            // An existing storage folder is deleted and re-created, so it holds
                            // the files of this run.
                            if (DorsavelDirectory.Exists(logFilesStorageFolderPath))
                            {
                                DorsavelDirectory.Delete(logFilesStorageFolderPath);
                            }

                            DorsavelDirectory.CreateDirectory(logFilesStorageFolderPath);
                            foreach (var file in DorsavelDirectory.GetFiles(logFilesSourceFolderPath))
                            {
                                var fileName = Path.GetFileName(file);
                                // The source path is rebuilt from the folder and the bare file
                                // name, and the copy keeps the same name in the storage folder.
                                var logFilePath = Path.Combine(logFilesSourceFolderPath, fileName);
                                var logFileStoragePath = Path.Combine(logFilesStorageFolderPath, fileName);

                                DorsavelFile.Copy(logFilePath, logFileStoragePath);
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure while copying is swallowed and logged at debug level, so the
                    // exit code is still logged and the log is still closed.
                    LogWriter.WriteLogDebug("Failed to move partial log files to %ProgramData%/DORSAVEL/SETUP/Logs folder.");
                }

                // An empty translation means there is no extra error line to write.
                string errorMessage = ErrorCode.TranslateErrorCode(result);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    LogWriter.WriteLogError(errorMessage);
                }

                LogWriter.WriteLogInfo(string.Format(CultureInfo.CurrentCulture, "Setup exited with errorcode: {0:d}.", result));
                // Closing comes last, after every write in this method.
                LogWriter.CloseLog();
            }
        }

        /// <summary>
        /// This function can show a fatal error message and exits.
        /// </summary>
        /// <param name="exception">Exception E</param>
        public static void ShowFatalErrorMessageAndExit(Exception exception)
        {
            var message = new StringBuilder("Setup cannot continue because a severe error occurred.\n");
            message.Append("Make sure that all components of the installation are available (e.g. have not been deleted from disk, or network connection has been removed).\n\n");
            // With a null exception this line reads just "Details: ".
            message.Append("Details: " + exception?.Message + "\n");

            var stackTrace = new StringBuilder();
            if (exception != null)
            {
                stackTrace.AppendLine("Details: " + exception.Message);

                stackTrace.Append(" \nStackTrace: ").Append(exception.StackTrace).Append("\n");
                while (exception.InnerException != null)
                {
                    stackTrace.Append(" \nInner Exception: ").Append(exception.InnerException).Append("\n");
                    // After the loop, exception refers to the innermost exception in the chain.
                    exception = exception.InnerException;
                }
            }

            if (LogWriter.LogFile != null)
            {
                // Logged only when a log file is open, and this passes the innermost exception,
                // not the one received.
                LogWriter.WriteLogError(message.ToString(), exception);
            }

            // The log-folder hint is added after logging, so only the dialog shows it.
            message.AppendFormat("Please check the log file at '{0}\\DORSAVEL\\Setup\\Logs' for more details.", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            // In silent mode no dialog is shown and the method goes straight to exit.
            if (!BootstrapperLogic.Instance.GlobalVariables.SilentMode)
            {
                MessageBox.Show(message.ToString(), "DORSAVEL Generic Software Installer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Application.Exit asks the message loops to end and closes their windows; it does not
            // end the process at once.
            Application.Exit();
        }
    }
}
