/*
 * Extends IMenuCommand with SetMenuItem, which passes the command a menu item typed only as
 * Object.
 */
using System;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.GAL
{
    [Guid("E0C1B1D2-4BE8-4d0f-A156-E390E6A82DA5")]
    public interface IMenuCommandEx : IMenuCommand
	{
		void SetMenuItem(Object menuitem);
	}
}
