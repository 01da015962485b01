namespace Solrolin.Framework.Core.MVC
{
	/// <summary>
	/// A controller a view holds (see IView.AddController/GetController).
	/// </summary>
	public interface IController
	{
	}
}
