using System;
using System.Runtime.Serialization;

namespace Solrolin.Framework.Core.ExceptionHandling
{
	/// <summary>
	/// Exception thrown when more than one instance of an application tries to get constructed.
	/// </summary>
	[Serializable()]
	public class ApplicationSingletonException : FrameworkException
	{
		/// <summary>
		/// Used when the FrameworkApplication constructor runs a second time.
		/// </summary>
		public ApplicationSingletonException()
			: base("FrameworkApplication constructor is only allowed to be called once at runtime.")
		{
		}

		public ApplicationSingletonException(string error)
			: base(error)
		{
		}

		public ApplicationSingletonException(string error, Exception innerException)
			: base(error, innerException)
		{
		}

		/// <summary>
		/// For internal framework usage only.
		/// </summary>
		protected ApplicationSingletonException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
