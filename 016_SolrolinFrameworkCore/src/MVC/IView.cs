using System;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.MVC
{
	/// <summary>
	/// This interface describes a view.
	/// A view is an interface which displays data to the user and probably
	/// allows modification such data.
	/// </summary>
	[Guid("0BB828D1-394E-4a32-BAD4-CCDFA961BE8F")]
	public interface IView
	{
		#region Methods and Information

		/// <summary>
		/// Add a controller instance to the view.
		/// </summary>
		/// <param name="controller">the controler to be added</param>
		void AddController(IController controller);

		/// <summary>
		/// This method tryies to find a controller with the given type in the View.
		/// </summary>
		/// <param name="controllerType">the type of the controller to be found</param>
		/// <returns>the controller of the given type</returns>
		IController GetController(Type controllerType);

		#endregion
	} // interface IView
} // namespace Solrolin.Framework.Core.MVC
