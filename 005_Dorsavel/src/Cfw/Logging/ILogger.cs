/*
 * Declares a COM interface, bound through IUnknown, whose methods are implemented outside managed
 * code and reached through InternalCall. It exposes logger settings as get/set pairs for category
 * mask, flush level, maximum file size and filter type, plus a read-only log directory returned as
 * a BSTR. For a ComImport interface the declaration order fixes the vtable slots, so members must
 * not be reordered.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;

namespace Cfw.Logging
{
    [ 
        ComImport, 
        Guid("48E24567-46AE-4E83-AB12-E6293DDBAA4B"), 
        InterfaceType( ComInterfaceType.InterfaceIsIUnknown)
    ]
    public partial interface ILogger
    {
        // Configuration
        [ MethodImpl( MethodImplOptions.InternalCall)][return:MarshalAs(UnmanagedType.BStr)]
        string GetLogDirectory ();

        [ MethodImpl( MethodImplOptions.InternalCall)]
        uint GetCategoryMask ();
        [ MethodImpl( MethodImplOptions.InternalCall)]
        void SetCategoryMask ([ In]uint nCategoryMask);

        [ MethodImpl( MethodImplOptions.InternalCall)]
        ulong GetFlushLevel ();
        [ MethodImpl( MethodImplOptions.InternalCall)]
        void SetFlushLevel ([ In]ulong nFlushLevel);

        [ MethodImpl( MethodImplOptions.InternalCall)]
        ulong GetMaxFileSize ();
        [ MethodImpl( MethodImplOptions.InternalCall)]
        void SetMaxFileSize ([ In]ulong nMaxFileSize);

        [ MethodImpl( MethodImplOptions.InternalCall)]
        uint GetFilterType ();
        [ MethodImpl( MethodImplOptions.InternalCall)]
        void SetFilterType ([ In]uint iFilterType);
    }
}
