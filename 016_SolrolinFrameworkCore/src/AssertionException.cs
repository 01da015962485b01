using System;

namespace Solrolin.Framework.Core
{
	/// <summary>
	/// Thrown when a step the framework expects to succeed (e.g. a service shutdown) fails.
	/// </summary>
	[Serializable]
	public class AssertionException : ApplicationException
	{
		public AssertionException(string message) : base(message)
		{
		}

		public AssertionException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
