using System.IO;
using Microsoft.Win32;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;

// ReSharper disable once CheckNamespace
namespace Dorsavel.Base.Shared
{
	/// <summary>
	/// Global exception walkback support
	/// </summary>
	public static class Walkback
	{
		#region Constants

		private const string NetWkbFileExtension = "netwkb";
		private const string NetWkbFilePrefix = "net";
		private const string RegKeyDorsavelGeneral = @"HKEY_LOCAL_MACHINE\SOFTWARE\DORSAVEL\General";
		private const string RegValDefaultLogPathName = "DefaultLogPathName";
		private const string _ExceptionInDotNETCOMServerKeyWord = "ExceptionInDotNETCOMServer_KeyWord";

		#endregion Constants

		/// <summary>
		/// Logs this exception to the Smalltalk-compatible walkback file 
		/// and emits a CHECKED_WARNING with ISSUETRACKER category.
		/// HOWTO: use this when you needed a Smalltalk-style walkback file AND a
		/// ISSUETRACKER log.
		/// </summary>
		/// <param name="exception"></param>
		public static void LogError(Exception exception)
		{
			// Logs the exception first so it is still recorded when no walkback folder is
			// configured and the file step does nothing.
			Logger.LogException(exception);
			InternalLogErrorToWkbFileAndProcessLogsV2(exception);
		}

		/// <summary>
		/// LogErrorFromWorkerThreads as last function - not used any more
		/// </summary>
		/// <param name="exception"></param>
		/// <param name="wkbID">parameter</param>
		/// <param name="wkbFilePath">path</param>
		/// <param name="isWkbFileWritten">is written</param>
		[Obsolete("Use LogError instead.")]
		static void LogErrorFromWorkerThreads(Exception exception, out string wkbID, out string wkbFilePath, out bool isWkbFileWritten)
		{
			Logger.LogException(exception);
			WalkbackFile wkb = InternalLogErrorToWkbFileAndProcessLogsV2(exception);
			wkbID = wkb.WalkbackID;
			wkbFilePath = wkb.Path;
			isWkbFileWritten = wkb.IsFileWritten;
		}

		/// <summary>
		/// LogErrorPlugin as last usage - not used anymore
		/// </summary>
		/// <param name="exception"></param>
		/// <param name="pluginHostWkbMessageText"></param>
		/// <param name="pluginWkbMessageText"></param>
		/// <param name="wkbID"></param>
		[Obsolete("Use LogError instead.")]
		static void LogErrorPlugin(Exception exception, System.String pluginHostWkbMessageText, System.String pluginWkbMessageText, out System.String wkbID)
		{
			Logger.LogException(exception);
			WalkbackFile wkb = InternalLogErrorToWkbFileAndProcessLogsV2(exception);
			wkbID = wkb.WalkbackID;
		}

		/// <summary>
		/// LogErrorPluginOHIConfigframework as last good user question - not used anymore
		/// </summary>
		/// <param name="exception"></param>
		/// <param name="ohiCfgErrorMessage"></param>
		/// <param name="wbID"></param>
		[Obsolete("Use the more neutral LogError method instaed.  Use a wrapped exception or the Exception.Data dictionary to preserve the ohiCfgErrorMessage parameter.")]
		public static void LogErrorPluginOHIConfigframework(Exception exception, string ohiCfgErrorMessage, out String wbID)
		{
			WalkbackFile wbFile = InternalLogErrorToWkbFileAndProcessLogsV2(exception);
			wbID = wbFile?.WalkbackID;
		}

		/// <summary>
		/// LogErrorPluginOHIConfigframeworkCurrentStackTrace as last usage - not used anymore
		/// </summary>
		/// <param name="nonLocalizedMessage"></param>
		/// <param name="wbID"></param>
		[Obsolete("Use LogError instead.  No client specific code in this shared component.")]
		static void LogErrorPluginOHIConfigframeworkCurrentStackTrace(string nonLocalizedMessage, out string wbID)
		{
			StackTrace stackTrace = new StackTrace(true);
			WalkbackFile wbFile = InternalLogToWkbFileAndProcessLogsV2(nonLocalizedMessage, stackTrace);
			wbID = wbFile.WalkbackID;
		}

		/// <summary>
		/// Like a LogError, but throws an exception instead.
		/// </summary>
		public static void LogErrorThrowSmalltalkCOMException(Exception exception)
		{
			Logger.LogException(exception);
			WalkbackFile wbFile = InternalLogErrorToWkbFileAndProcessLogsV2(exception);

			string wkbText = String.Format("{0} - {1} For details see: {2}", ExceptionInDotNETCOMServerKeyWord,
				wbFile?.WalkbackID, wbFile?.Path);

			// The keyword leads the message text so that the COM caller can recognise a failure
			// raised on the .NET side; the original exception is kept as InnerException.
			throw new ApplicationException(wkbText, exception);
		}

		/// <summary>
		/// The enable test exception
		/// </summary>
		public static bool EnableTestException { get; set; }

		/// <summary>
		/// Calls the func.  If an exception is thrown, calls LogErrorThrowSmalltalkCOMException on the exception..
		/// </summary>
		/// <typeparam name="T">type</typeparam>
		/// <param name="func">The function.</param>
		/// <returns>result of the function</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "COM adapters may catch general exceptions")]
		public static T  InterceptComCall<T>(Func<T> func)
		{
			try
			{
				return func();			
			}
			catch (Exception e)
			{
				LogErrorThrowSmalltalkCOMException(e);
				// Never reached, because the call above always throws; it is here only so the
				// method compiles.
				return default(T);
			}
		}

		/// <summary>
		/// Calls the func. If an exception is thrown, calls LogErrorThrowSmalltalkCOMException on the exception.
		/// </summary>
		/// <typeparam name="T">the type</typeparam>
		/// <param name="func">The function.</param>
		/// <param name="logErrorCallback">Function to retrieve additional error information e. g. a variable value</param>
		/// <returns>result of the function</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "COM adapters may catch general exceptions")]
		public static T InterceptComCall<T>(Func<T> func, Func<string> logErrorCallback)
		{
			try
			{
				return func();
			}
			catch (Exception exception)
			{
				if (logErrorCallback != null)
				{
					try
					{
						Logger.LogInfo("InterceptComCall: '" + logErrorCallback() + "'");
					}
					catch (Exception exInner)
					{
						Logger.LogException(exInner, "InterceptComCall");
					}
				}

				LogErrorThrowSmalltalkCOMException(exception);
				return default(T);
			}
		}

		/// <summary>
		/// Calls the action.  If an exception is thrown, calls LogErrorThrowSmalltalkCOMException on the exception.
		/// </summary>
		/// <param name="action">The action.</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "COM adapters may catch general exceptions")]
		public static void InterceptComCall(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				LogErrorThrowSmalltalkCOMException(e);
			}
		}

		/// <summary>
		/// Throws an ApplicationException if EnableTestException!=0
		/// and this is a debug build.
        /// </summary>
        [Conditional("DEBUG")]
		private static void TestFakeException()
		{
			if (EnableTestException)
			{
				// Test exception
				throw new InvalidOperationException("test");
			}
		}

		/// <summary>
		/// Runs once on first use of Walkback; ConfigureForUnitTests can override the path it sets.
		/// </summary>
		static Walkback()
		{
			ConfigureForRuntime();
		}

		/// <summary>
		/// to be called after changing walkback behavior
		/// </summary>
		static void ConfigureForRuntime()
		{
			// Starts disabled, so a missing registry value or an exception while reading it or
			// creating the folder leaves walkback files turned off.
			WkbLogPath = "";
			IsWriteSmalltalkStyleWkbs = false;

			// ### PERSONAL DATA ###
			//
			// Note: For Smalltalk clients the setting of "IsAllowedPersonalData" is read and set by
			// Smalltalk handlers, thus this assignment gets overwritten. For determination of personal data are
			// the walkback messages, machine information and user name.
			IsAllowedPersonalDataCollection = false;

			// write to cfg file under the default log path
			try
			{
				// Registry.GetValue returns null when the value is missing, and also when the key
				// is missing.
				string loggingPath = (string)Registry.GetValue(RegKeyDorsavelGeneral, RegValDefaultLogPathName, null);
				if (loggingPath == null)
				{
					Logger.LogWarning("INCA walkback Log Path not defined");
				}
				else
				{
					WkbLogPath = Path.Combine(loggingPath, @"INCA\walkback");
					if (!Directory.Exists(WkbLogPath))
					{
						Directory.CreateDirectory(WkbLogPath);
					}

					// Enabled only after the folder exists, because GenerateNewWkbFileFilePath
					// lists that folder.
					IsWriteSmalltalkStyleWkbs = true;
				}
			}
			catch (Exception e)
			{
				Logger.LogException(e);
			}
		}

		/// <summary>
		/// Configures walkbacks for unit tests.
		/// </summary>
		public static void ConfigureForUnitTests()
		{
			IsAllowedPersonalDataCollection = false;

			// write walkbacks to user temp path
			try
			{
				string loggingPath = Path.Combine(Path.GetTempPath(), @"INCA\walkback");

				if (!Directory.Exists(loggingPath))
				{
					Directory.CreateDirectory(loggingPath);
				}

				WkbLogPath = loggingPath;
				IsWriteSmalltalkStyleWkbs = true;
			}
			catch (IOException e)
			{
				Logger.LogException(e);
				WkbLogPath = String.Empty;
				IsWriteSmalltalkStyleWkbs = false;
			}
		}

		static string WkbLogPath { get; set; }

		/// <summary>
		/// Keyword used in exception to hint that an exception originated on ".NET" side for a COM call.
		/// GenericFuncHandler can use this; Was: Knowledge of this value is shared with only one other component 
		/// (SlfGenericFuncHandler) and has backward and forward compatibility implications
		/// </summary>
		public static string ExceptionInDotNETCOMServerKeyWord
		{
			get { return _ExceptionInDotNETCOMServerKeyWord; }
		}

		/// <summary>
		/// Indicates whether to write both Smalltalk-compatible (INCA-style) walkbacks.
		/// Typically not allowed by R&D. This flag is modified (with particular care)
		/// according to the results of reading settings the first time a walkback is emitted.
		/// It does not imply that Log4Net WKB messages support is available.
		/// </summary>
		public static bool IsWriteSmalltalkStyleWkbs { get; private set; }

		/// <summary>
		/// Indicates whether R&D has allowed certain Personal User Data to be collected
		/// (and transmitted outside INCA) in the form of Exception messages, Machine Information
		///  and user names.
		/// </summary>
		public static bool IsAllowedPersonalDataCollection { get; private set; }

		static WalkbackFile InternalLogToWkbFileAndProcessLogsV2(string message,  StackTrace stackTrace)
		{
			var format = new UserStackTraceFormatter();
			format.FormatStackTrace(stackTrace);

			string hashText = WalkbackHash.HashString(message);
			return WriteWalkbackFile(message, format.FormattedStackTrace, hashText);
		}

		static WalkbackFile InternalLogErrorToWkbFileAndProcessLogsV2(Exception exception)
		{
			// Returns null when walkbacks are disabled; callers have to use ?. on the result.
			if (!IsWriteSmalltalkStyleWkbs)
			{ return null; }

			// this will always be Exception to support construction of all inner exceptions (code can throw/wrap another exception "ApplicationException")
			string message = exception.GetType() + ": " + exception.Message;
			
			// hash text only use the type, since this doesn't contain any dynamic content. (dynamic content would thrash the cache)
			var hashFormatter = new HashStackTraceFormatter();
			hashFormatter.FormatException(exception);
			string hashText = WalkbackHash.HashString(hashFormatter.FormattedStackTrace);

			// writing of the walkback file use a userFormatter that contains detailed messages, file names and line numbers -- but only for R&D developers
			var format = new UserStackTraceFormatter();
			format.FormatException(exception);

			return WriteWalkbackFile(message, format.FormattedStackTrace, hashText);
		}

		/// <summary>
		/// writeFileIfDebugging
		/// </summary>
		/// <param name="message"></param>
		/// <param name="myTrace"></param>
		/// <param name="wkbID"></param>
		static WalkbackFile WriteWalkbackFile(string message, string myTrace, string wkbID)
		{
			var path = GenerateNewWkbFileFilePath();
			var wb = new WalkbackFile(myTrace, message, wkbID, path);
			wb.WriteToFile();
			return wb;
		}

		/// <summary>
		/// generateNewWkbFileFilePath
		/// </summary>
		static string GenerateNewWkbFileFilePath()
		{
			if (!IsWriteSmalltalkStyleWkbs) {return null;}

			// The number starts at the count of existing walkback files and is raised until the
			// name is free, so the first file is net000000.netwkb. If two processes write at
			// once, a name can repeat and the older file is overwritten.
			int count = Directory.GetFiles(WkbLogPath, "*." + NetWkbFileExtension).Length;
			string filename = NetWkbFilePrefix + count.ToString("D6") + "." + NetWkbFileExtension;
			while (File.Exists(Path.Combine(WkbLogPath, filename)))
			{
				count++;
				filename = NetWkbFilePrefix + count.ToString("D6") + "." + NetWkbFileExtension;
			}
			return Path.Combine(WkbLogPath, filename);
		}
	}
}
