/*
 * Dual COM interface exposing the application's name and its help directory path, read-only.
 */
using System.Runtime.InteropServices;

namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IApplicationInfo
    {
        string ApplicationName{get;}

        string HelpDirPath{get;}
    }
}
