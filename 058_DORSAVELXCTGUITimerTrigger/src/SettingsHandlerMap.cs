/*
 * Dictionary from integer keys to hardware-settings handlers, adding no members.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.GUI.TimerTrigger
{
    public class SettingsHandlerMap : Dictionary<int, IHwSettingsHandler>
    {
    }
}
