using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Configuration.Install;
using System.Globalization;
using System.Reflection;

namespace Dorsavel.Base.Shared
{
	#region Namespace usings.

	using System;
	using System.Collections.Generic;
	using System.Reflection;
	#endregion

/// <summary>
/// Defines a utility class that is used by the .NET Framework installation utility,
///   InstallUtil.exe, as a custom installer for the LoggerPublisher event source.
/// </summary>
/// <remarks>
/// This class is used in conjunction with <see cref="EventLoggerPublisher"/> to create
/// the event log on installation and to remove it on uninstallation.
/// </remarks> 
/// <seealso cref="System.Configuration.Install.Installer"/> 
/// <seealso cref="EventLoggerPublisher"/> 

#region LoggerInstaller Class

[RunInstaller(true)]
public class LoggerInstaller : Installer
{
	
    private bool	m_installing;

	/// <summary>
	/// Initializes a new instance of the LoggerInstaller class.
	/// </summary>
	public LoggerInstaller()
	{
	}
	
	/// <summary>
	/// Removes and reinstalls the event log.
	/// </summary>
	/// <param name="stateSaver"></param>
	public override void Install(IDictionary stateSaver)
	{
		// The flag lets Rollback tell a failed install from a failed uninstall; Commit clears it.
		m_installing = true;
		// Deleting before creating makes reinstalling over an existing log succeed instead of
		// failing because the source already exists.
		EventLoggerPublisher.DeleteEventLog();
		EventLoggerPublisher.CreateEventLog();
		
		string infoMessage = String.Format(CultureInfo.InvariantCulture, "Installed {0}", Assembly.GetExecutingAssembly().FullName);
		Context.LogMessage(infoMessage);
		
		// Calling base last runs any child installers only after the event log exists.
		base.Install(stateSaver);
	}

	/// <summary>
	/// Performs the removal of the Event log.
	/// </summary>
	/// <param name="savedState"></param>
	public override void Uninstall(IDictionary savedState)
	{
		// Only the event log is removed; no other state saved in savedState is used.
		EventLoggerPublisher.DeleteEventLog();

		string infoMessage = String.Format(CultureInfo.InvariantCulture, "Uninstalled {0}", Assembly.GetExecutingAssembly().FullName);
		Context.LogMessage(infoMessage);
		
		base.Uninstall(savedState);
	}

	/// <summary>
	/// Performs a rollback of an earlier Install or Uninstall with the passed
	/// IDictionary for post-processing.
	/// </summary>
	/// <param name="savedState"></param>
	public override void Rollback(IDictionary savedState)
	{
		// This instance field is the only way to tell which operation is being undone. If another
		// installer instance runs the rollback, it reports an uninstallation.
		if (m_installing)
		{
			string infoMessage = String.Format(CultureInfo.InvariantCulture, "Rolled back installation of {0}", Assembly.GetExecutingAssembly().FullName);
			Context.LogMessage(infoMessage);
		}
		else
		{
			string infoMessage = String.Format(CultureInfo.InvariantCulture, "Rolled back uninstallation of {0}", Assembly.GetExecutingAssembly().FullName);
			Context.LogMessage(infoMessage);
		}

		base.Rollback(savedState);
	}

	/// <summary>
	/// Performs the commit phase, if any, of installation with the passed
	/// IDictionary for post-processing.
	/// </summary>
	/// <param name="savedState"></param>
	public override void Commit(IDictionary savedState)
	{
		string infoMessage = String.Format(CultureInfo.InvariantCulture, "Committed installation of {0}", Assembly.GetExecutingAssembly().FullName);
		Context.LogMessage(infoMessage);
		
		m_installing = false;

		base.Commit(savedState);
	}
}
#endregion
}
