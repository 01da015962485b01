/*
 * Lets COM clients reach the shared help core facade through a single property.
 */
using System.Runtime.InteropServices;

namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    /// <summary>
    /// Dual interface: callers may bind early through the vtable or late through IDispatch.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFacadeEnvelope
    {
        IHelpCoreFacade SingletonInstance { get; }
    }
}
