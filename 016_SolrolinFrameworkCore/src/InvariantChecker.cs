using System;
using Solrolin.Framework.Core.ExceptionHandling;

namespace Solrolin.Framework.Core
{
	/// <summary>
	/// Checks an invariant when the guarded block ends: used as
	/// <c>using (new InvariantChecker(new InvariantCheck(IsValid))) { ...change... }</c>.
	/// </summary>
	public sealed class InvariantChecker : IDisposable
	{
		private InvariantCheck m_check;

		public InvariantChecker(InvariantCheck check)
		{
			Check.EnsureNotNull(check, "Invariant check required!");
			m_check = check;
		}

		/// <summary>
		/// Throws a FrameworkException when the invariant does not hold after the change.
		/// </summary>
		public void Dispose()
		{
			if (!m_check())
			{
				throw new FrameworkException("Invariant violated.", string.Format("The invariant '{0}.{1}' does not hold after the change.", m_check.Method.DeclaringType.Name, m_check.Method.Name), "Lookup stack dump for calling method to fix.");
			}
		}
	}
}
