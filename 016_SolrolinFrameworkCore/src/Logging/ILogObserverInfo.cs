namespace Solrolin.Framework.Core.Logging
{
	/// <summary>
	/// Its ID is the key that the manager's GetLogObserverInfo looks up and that
	/// GetLogObserverInfos orders by.
	/// </summary>
	public interface ILogObserverInfo
	{
		string ID
		{ get; set; }
	} // interface ILogObserverInfo
} // namespace Solrolin.Framework.Core.Logging
