/*
 * Dispatch-only COM event interface, so late-bound COM clients can receive GotFocus notifications
 * from the configuration view.
 */
using System;
using System.Runtime.InteropServices;

namespace Dorsavel.HWConfiguration.Framework
{
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
    Guid("CFD6211F-A6FD-4B60-BC90-2DAD9A48DF93")]
    public interface IConfigUIEvents
    {
        void GotFocus(object sender, EventArgs args);
    }
}
