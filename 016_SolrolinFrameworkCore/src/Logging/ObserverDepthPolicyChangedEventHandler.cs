namespace Solrolin.Framework.Core.Logging
{
	#region ObserverDepthPolicyChangedEventHandler

	/// <summary>
	/// A delegate used by the ObserverDepthPolicyChangedHandler.
	/// </summary>
	public delegate void ObserverDepthPolicyChangedEventHandler(ILogObserver observer);

	#endregion // ObserverDepthPolicyChangedEventHandler
} // namespace Solrolin.Framework.Core.Logging
