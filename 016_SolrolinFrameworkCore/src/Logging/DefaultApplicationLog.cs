using System;

namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// Writes to the framework log service of the running FrameworkApplication (see
	/// FrameworkApplication.GetLogServiceId). Before an application exists, entries go to the same
	/// service of the LogManager singleton.
	/// </summary>
	public static class DefaultApplicationLog
	{
		private static ILogManager Manager
		{
			get
			{
				FrameworkApplication application = FrameworkApplication.Instance;
				return application != null ? application.GetLoggingManager() : LogManager.Inst;
			}
		}

		public static void AddEntry(string message, MessageType level)
		{
			Manager.AddEntry(FrameworkApplication.c_logServiceId, message, level);
		}

		/// <summary>
		/// A message without a level is logged as an error.
		/// </summary>
		public static void AddEntry(string message)
		{
			AddEntry(message, MessageType.Error);
		}

		public static void AddEntry(Exception exception)
		{
			Manager.AddEntry(FrameworkApplication.c_logServiceId, exception, MessageType.Error);
		}
	}
}
