/*
 * Lets an object carry an ILogObserverInfo, which callers can read or replace.
 */
namespace Solrolin.Framework.Core.Logging
{
	public interface ILogObserverInfoProvider
	{
		ILogObserverInfo LogObserverInfo { get; set; }
	} // interface ILogObserverInfoProvider
} // namespace Solrolin.Framework.Core.Logging
