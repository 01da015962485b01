/*
 * Holds a trackable object for ILogTrackingArgs. The public constructor sets the object once, and
 * after that TrackObject only reads it back.
 */
#region Using directives


using Solrolin.Patterns.ObjectTracking.ObjectTracking.Interfaces;

#endregion

namespace Solrolin.GUI.Logging.AdvancedLoggingCtrl
{
	/// <summary>
	/// Summary description for LogTrackingArgs.
	/// </summary>
	public class LogTrackingArgs : ILogTrackingArgs
	{
		#region Member Variables

		ITrackableObject m_TrackObject;

		#endregion

		#region Constructors / Destructor

		/// <summary>
		/// Being private, this constructor means callers must supply a tracked object.
		/// </summary>
		private LogTrackingArgs()
		{
		}

		public LogTrackingArgs(ITrackableObject trackObject)
		{
			m_TrackObject = trackObject;
		}

		#endregion

		#region ILogTrackingArgs Implementation

		public virtual ITrackableObject TrackObject
		{
			get { return m_TrackObject; }
		}

		#endregion ILogTrackingArgs Implementation
	}
}
