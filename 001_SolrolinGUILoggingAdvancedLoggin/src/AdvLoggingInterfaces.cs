using System;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Logging;
using Solrolin.Patterns.ObjectTracking.ObjectTracking.Interfaces;

namespace Solrolin.GUI.Logging.AdvancedLoggingCtrl
{
	/// <summary>
	/// What a column of the advanced logging control shows.
	/// </summary>
	public enum ColumnType
	{
		Icon,
		Time,
		Text
	}

	/// <summary>
	/// Column definition created from the "AdvLoggingColumn" extension points.
	/// </summary>
	public interface IAdvLoggingCtrlColumn
	{
		ColumnType ColType { get; set; }
		string VisibleName { get; set; }
		int ColWidth { get; set; }
		string LogAttributeName { get; set; }
		bool IsDefaultColumn { get; set; }
	}

	/// <summary>
	/// The advanced logging control: a list of the entries of one log service.
	/// </summary>
	public interface IAdvLoggingCtrl : IControl
	{
		string ObjectTrackerExtensionPoint { get; set; }
		string LogServiceID { get; set; }
		ObserverDepth LogLevel { get; set; }
		int MaxLogEntries { get; set; }
		bool Initialized { get; set; }
		void AddColumn(ColumnType type, string visibleName, int width, string logObjectAttribute, bool bDefaultColumn);
		void Clear();
		void SaveItems(string fileName);
		void CopyItemsToClipboard();
		event EventHandler ErrorLogged;
	}

	/// <summary>
	/// Arguments of the tracking events the logging control fires for a log entry.
	/// </summary>
	public interface ILogTrackingArgs : ITrackingEventArgs
	{
		ITrackableObject TrackObject { get; }
	}

	/// <summary>
	/// An object whose tracking events the trackers follow (a log entry that is one fires
	/// "ItemDoubleClick" with it).
	/// </summary>
	public interface ITrackableObject
	{
	}
}
