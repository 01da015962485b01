/*
 * Declares the pad that hosts an advanced logging control, next to the control itself
 * (LoggingControl), and repeats its log source, level, column and clear members on the pad.
 */
using Solrolin.Framework.Core.Logging;
using Solrolin.GUI.Logging.AdvancedLoggingCtrl;

namespace Solrolin.GUI.Logging.AdvancedLoggingPad
{
	/// <summary>
	/// The pad that hosts an advanced logging control.
	/// </summary>
	public interface IAdvLoggingPad : Solrolin.Framework.Core.GAL.IPad
	{
		/// <summary>
		/// The new modifier hides the IPad members of the same names, so callers typed as
		/// IAdvLoggingPad bind to these get/set accessors.
		/// </summary>
		new string TabText { get; set; }
		new string Tooltip { get; set; }
		new object TabIcon { get; set; }
		new object PositionHint { get; set; }
		IAdvLoggingCtrl LoggingControl { get; set; }
		string ObjectTrackerExtensionPoint { get; set; }
		string LogServiceID { get; set; }
		ObserverDepth LogLevel { get; set; }
		void AddColumn(ColumnType type, string visibleName, int width, string logObjectAttribute, bool bDefaultColumn);
		void Clear();
	}
}
