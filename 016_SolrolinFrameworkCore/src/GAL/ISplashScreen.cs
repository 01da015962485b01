/*
 * A window that callers show through ShowWindow and later close through CloseWindow.
 */
using System;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.GAL
{
    [Guid("11BE2865-9406-47bd-AF30-807B1E3D0FC7")]
    public interface ISplashScreen
	{
		void ShowWindow();

		void CloseWindow();
	}
}
