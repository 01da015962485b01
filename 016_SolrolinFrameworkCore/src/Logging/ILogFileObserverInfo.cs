using System;

namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// Adds a file location to the basic observer info, which carries only an ID.
	/// </summary>
	public interface ILogFileObserverInfo : ILogObserverInfo
	{
		/// <summary>
		/// The Uri of the logfile.
		/// </summary>
		Uri Uri { get; set; }

		/// <summary>
		/// Copies the general settings from another info object into this file-specific one.
		/// </summary>
		void ImportLogObserverInfo(ILogObserverInfo logObserverInfo);
	} // interface ILogFileObserverInfo
} // namespace Solrolin.Framework.Core.Logging
