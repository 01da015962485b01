/*
 * Extends ICommand with OnUpdateUI, which receives an IMenuItemContext whose setters change the
 * item's text, icon, tooltip, enabled and checked state.
 */
using System;
using System.Runtime.InteropServices;

using Solrolin.Framework.Core.Commands;

namespace Solrolin.Framework.Core.GAL
{
	[Guid("3DBAC2C5-CE0A-4be6-9D85-AEE830B12AA9")]
	public interface IMenuCommand : ICommand
	{
		void OnUpdateUI(IMenuItemContext context);
	}
}
