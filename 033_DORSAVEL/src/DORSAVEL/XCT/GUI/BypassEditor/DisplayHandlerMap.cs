/*
 * Dictionary from integer keys to display handlers, adding no members.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.GUI.BypassEditor
{
	internal class DisplayHandlerMap : Dictionary<int, IDisplayHandler>
	{
	}
}
