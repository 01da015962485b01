using Solrolin.Framework.Core.Logging;
using System.Collections;

namespace Solrolin.Services.Logging.AdvancedLogging.Interfaces
{
	/// <summary>
	/// A log entry that carries named parameters; each parameter with a configured column is
	/// shown in that column.
	/// </summary>
	public interface ILoggingObject : ILogEntry
	{
		IDictionary Parameters { get; }
	}
}
