/*
 * Holds the display state of one menu item: text, icon as a string, tooltip, enabled and checked,
 * all settable. Read-only flags report modification.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.GAL
{
	[Guid("D365F8C4-A80A-4e91-BD66-D1E3492C6567")]
	public interface IMenuItemContext
	{
		string Text { get; set; }

		string Icon { get; set; }

		string Tooltip { get; set; }

		bool Enabled { get; set; }

		bool Checked { get; set; }

		/// <summary>
		/// This interface declares only getters for Modified and the five Changed flags, so callers
		/// cannot reset them through it.
		/// </summary>
		bool Modified { get; }

		bool TextChanged { get; }

		bool IconChanged { get; }

		bool TooltipChanged { get; }

		bool EnabledChanged { get; }

		bool CheckedChanged { get; }
	} // interface IMenuItemContext
} // namespace Solrolin.Framework.Core.GAL
