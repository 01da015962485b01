/*
 * Holds a view's tab text, tooltip, icon and content. The icon and content are typed object, so
 * implementations choose their concrete types.
 */
using System;
using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.GAL
{
    [Guid("26A4CF26-6471-43a7-9004-E2A1687680A5")]
    public interface IView
	{
		string TabText
		{ get; }

		string Tooltip
		{ get; }

		object TabIcon
		{ get; }

		object Interior
		{ get; }
	}
}
