/*
 * A log entry that supplies its text through a read-only LogMessage string.
 */
using System;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.Logging
{
    [Guid("38C3A8CC-B484-4198-AB1E-DFA0532CD96D")]
    public interface ILogEntry
	{
		string LogMessage { get; }
	}
}
