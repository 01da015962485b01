using Solrolin.Framework.Core.ExceptionHandling;

namespace Solrolin.Framework.Core
{
	/// <summary>
	/// Argument and state checks of the framework.
	/// </summary>
	public static class Check
	{
		/// <summary>
		/// Throws an InvalidArgumentException when the value is null.
		/// </summary>
		public static void EnsureNotNull(object value)
		{
			EnsureNotNull(value, "Value required!");
		}

		public static void EnsureNotNull(object value, string message)
		{
			if (value == null)
			{
				throw new InvalidArgumentException(message);
			}
		}
	}
}
