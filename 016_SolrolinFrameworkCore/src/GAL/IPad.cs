/*
 * Holds the data a pad supplies: tab text, tooltip, icon, content and a position hint. These are
 * the same members as IView in this namespace, plus PositionHint.
 */
using System;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.GAL
{
    [Guid("C92610A3-504E-4c40-A34E-C6F052202D8D")]
    public interface IPad
	{
		string TabText { get; }
		string Tooltip { get; }
		object TabIcon { get; }
		object Interior { get; }
		object PositionHint { get; }
	}
}
