using System.Drawing;
using Solrolin.Framework.Core.SAL;

namespace Solrolin.Framework.Services.ResourceService
{
	/// <summary>
	/// Serves the texts, bitmaps and icons of the resources the plug-in descriptions name, by key,
	/// for the culture set last. An unknown key gives null.
	/// </summary>
	public interface IResourceService : IService
	{
		string LoadString(string resourceId);

		Bitmap LoadBitmap(string resourceId);

		Icon LoadIcon(string resourceId);

		/// <summary>
		/// Sets the culture (e.g. "de-DE") the resources are served for.
		/// </summary>
		void SetCultureInfo(string cultureName);
	}
}
