using System;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.SAL
{
	#region Events

	/// <summary>
	/// This Event is raised every time the service begins its shutdown progress.
	/// </summary>
	public delegate void ServiceShutdownEventHandler(IService service);

	/// <summary>
	/// This Event is raise every time the service has shut down.
	/// </summary>
	public delegate void ServiceDownEventHandler(IService service);

	#endregion // Events

	/// <summary>
	/// A service has to implement this interface. We have no restrictions what kind of service user can
	/// write. The only liminating factor is that the service must have a low intialization time, so we got
	/// usually only to 2 types of services: SIMPLE and MULTIFACTORIZATION services. So you see, we really
	/// leaves a lot of freedom here.
	/// </summary>
    [Guid("EA0EFA65-3156-493c-8970-FEA615804372")]
    public interface IService
	{
		#region Properties

		/// <summary>
		/// Raised when the service starts shutting down, before ServiceDownEvent.
		/// </summary>
		event ServiceShutdownEventHandler ServiceShutdownEvent;
		/// <summary>
		/// Raised once the shutdown is complete, so the service must not be used after it.
		/// </summary>
		event ServiceDownEventHandler ServiceDownEvent;

		#endregion
	}
}
