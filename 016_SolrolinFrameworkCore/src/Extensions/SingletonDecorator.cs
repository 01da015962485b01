namespace Solrolin.Framework.Core.Extensions
{
	/// <summary>
	/// Wraps a factory so every request returns the first object it created.
	/// </summary>
	public class SingletonDecorator : IClassFactory
	{
		public SingletonDecorator(IClassFactory classFactory)
		{
			Check.EnsureNotNull(classFactory, "Factory required!");
			m_classFactory = classFactory;
		}

		#region IClassFactory Members
		/// <summary>
		/// Creates an instance of the type the corresponding extension point class is associated with.
		/// </summary>
		/// <param name="node">
		/// </param>
		/// <returns>
		/// Returns the single instance of the type the factory object is associated with.
		/// </returns>
		public object CreateInstance(IExtensionManagerNode node, ErrorPolicy errorPolicy)
		{
			Check.EnsureNotNull(node, "Extension node required!");
			Check.EnsureNotNull(errorPolicy, "Error policy required!");

			// A null result is not cached, so a failed creation under a non-throwing policy is
			// retried on the next call. Not synchronized, so concurrent first calls may create
			// several objects.
			if (m_singleton == null)
			{
				m_singleton = m_classFactory.CreateInstance(node, errorPolicy);
			}

			return m_singleton;
		}

		public object CreateInstance(IExtensionManagerNode node, object[] args, ErrorPolicy errorPolicy)
		{
			Check.EnsureNotNull(node, "Extension node required!");
			Check.EnsureNotNull(errorPolicy, "Error policy required!");

			// The args of later calls are ignored once an instance exists; both overloads share
			// one cached object.
			if (m_singleton == null)
			{
				m_singleton = m_classFactory.CreateInstance(node, args, errorPolicy);
			}

			return m_singleton;
		}
		
		/// <summary>
		/// Returns itself, so wrapping a singleton again never adds another layer.
		/// </summary>
		public virtual IClassFactory GetSingletonFactory()
		{
			return this;
		}
		#endregion
		
		private IClassFactory m_classFactory;
		private object m_singleton;
	}
}
