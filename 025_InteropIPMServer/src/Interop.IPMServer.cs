/*
 * Declares the managed side of a COM server so .NET code can create its classes and call them.
 * Each ...Class type is a creatable COM class whose extern methods the runtime forwards to the
 * native object. Each I... interface is dual and gives the same methods under fixed dispatch IDs.
 * The two manager classes act as factories: calls such as getNewConnectedSystemsObject or
 * getIpAddressManager return further COM objects with setters, update and indexed getters.
 * CIPManagerComClass also names an event source interface, and the event provider and sink helper
 * keep a connection point to it, holding cookies so Dispose can unadvise them and release the
 * connection point.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Interop.IPMServer
{
    /// <summary>
    /// Event sink object for _ICIPManagerComEvents; ClassInterfaceType.None means COM sees it only
    /// through the interfaces it implements, and FHidden keeps it out of type library browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ICIPManagerComEvents_SinkHelper
     : _ICIPManagerComEvents
    {
        /// <summary>
        /// Cookie that identifies this sink on the connection point; Dispose passes it to Unadvise,
        /// so it must hold the value the connection point issued for this sink.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Internal, so only code in this assembly can create sinks; the cookie starts at 0 until a
        /// real one is stored.
        /// </summary>
        internal _ICIPManagerComEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    internal sealed partial class _ICIPManagerComEvents_EventProvider
     : _ICIPManagerComEvents_Event, IDisposable
    {
        /// <summary>
        /// The COM object passed to the constructor, seen through its connection point container
        /// interface; Init queries it.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sinks whose cookies Dispose unadvises; created empty by Init and untyped, so every entry
        /// must be a _ICIPManagerComEvents_SinkHelper or the foreach cast in Dispose throws.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Connection point for the event interface; null until Init runs and again after Dispose,
        /// which is how Dispose knows whether there is anything to undo.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point on the container and starts an empty sink list; the
        /// constructor does not call it, so the connection point stays null until this runs.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmpConnectionPoint = null;
            // IID of the event interface, built from its 16 raw bytes.
            Guid tmpIID = new Guid(new byte[] { 0x87, 0x35, 0x3F, 0xC7, 0x8B, 0x93, 0x30, 0x4F, 0x9B, 0xA0, 0xDA, 0x9C, 0x42, 0x06, 0x3A, 0xD7 });
            // ComTypes declares FindConnectionPoint as void, so a failing HRESULT, such as the
            // object not supporting this interface, surfaces as a COMException and leaves the
            // fields unset.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            m_ConnectionPoint = (IConnectionPoint)tmpConnectionPoint;

            // Creating the list here means a provider whose Init never ran has no list, but
            // Dispose skips it then because the connection point is also null.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// The cast asks the COM object for IConnectionPointContainer; an object that lacks it
        /// makes this throw InvalidCastException before any field is set.
        /// </summary>
        public _ICIPManagerComEvents_EventProvider(Object objectWithConnectionPoints)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)objectWithConnectionPoints;
        }

        /// <summary>
        /// Detaches every recorded sink, then releases the connection point.
        /// </summary>
        public void Dispose()
        {
            // Locking on the instance makes concurrent Dispose calls run one at a time, so the
            // sinks are unadvised only once.
            lock (this)
            {
                // A second call finds null here and does nothing, so Dispose can be called more
                // than once.
                if (m_ConnectionPoint != null)
                {
                    // Each sink's cookie goes back to the connection point, which then stops
                    // calling that sink.
                    foreach (_ICIPManagerComEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    // Drops this wrapper's reference to the native connection point now instead of
                    // waiting for garbage collection.
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    // Clearing the field is what makes later Dispose calls skip the block above.
                    m_ConnectionPoint = null;
                }
            }
            // Tells the runtime not to run a finalizer for this object once it has been disposed.
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Creatable COM class for configuring a system; the set... calls take the system type,
    /// interface instance, system instance and alias name that configureAliasName then acts on
    /// inside the native object.
    /// </summary>
    [ComImport]
    [Guid("56F6A11A-3995-4232-A5C6-947C2086CB31")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CConfigureSystemClass : ICConfigureSystem, CConfigureSystem
    {
        /// <summary>
        /// InternalCall on an extern method means there is no managed body; the runtime routes the
        /// call to the COM object behind this wrapper, and DispId fixes the dispatch number
        /// late-bound callers use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void setSystemType([In] int aSystemType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void setInterfaceInstance([In] int aInterfaceInstance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void setSystemInstance([In] int aSystemInstance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void setAliasName([In, MarshalAs(UnmanagedType.BStr)] string aSystemName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void configureAliasName();
    }

    /// <summary>
    /// Creatable COM class that lists connected masters: a count, then per-index host name, address
    /// and subnet mask.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("E4DDE5FA-93D5-4DEA-AABB-A4BB040BB650")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CGetConnectedMastersClass : ICGetConnectedMasters, CGetConnectedMasters
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void setInterfaceInstance([In] int anInterfaceInstance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern int getNoOfMasters();

        /// <summary>
        /// The returned BStr is copied into a managed string and the native string is freed by the
        /// marshaller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getHostNameOfMaster([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void update();

        /// <summary>
        /// Address and mask come back as uint, so all 32 bits are non-negative here, unlike
        /// getIPAddress on the connected systems class.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern uint getIPAddress([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern uint getSubnetMask([In] int index);
    }

    /// <summary>
    /// Creatable COM class that lists connected systems: a count, then per-index name, type,
    /// instance and address.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("5851AAD8-E03D-46B2-945A-091C37478181")]
    public class CGetConnectedSystemsClass : ICGetConnectedSystems, CGetConnectedSystems
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void update();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern int getNoOfConnectedSystems();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getSystemName([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void setInterfaceInstance([In] int aInterfaceInstance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern int getSystemType([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern int getSystemInstance([In] int index);

        /// <summary>
        /// Returns int, so a value with the top bit set arrives negative; for example 0x80000000
        /// reads as -2147483648 and needs an unchecked cast to uint to recover the same bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern int getIPAddress([In] int index);
    }

    /// <summary>
    /// Creatable COM class with two calls that take the same int address, one to reserve it and one
    /// to free it.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("66E9728E-3180-4AB3-BE9E-62A68457AF9E")]
    public class CIPAddressManagerClass : ICIPAddressManager, CIPAddressManager
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void ReserveIpAddress([In] int IPAddr);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void FreeIpAddress([In] int IPAddr);
    }

    /// <summary>
    /// Second manager class; it matches CIPManagerComClass except that CreateIPManager takes an
    /// extra mode argument and no event source is declared.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1DC19817-607E-475A-A606-BD486FB010D8")]
    public class CIPManagerCom2Class : ICIPManagerCom2, CIPManagerCom2
    {
        /// <summary>
        /// Both arguments pass by value; the meaning of mode is defined by the native server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void CreateIPManager([In] int interfaceInstance, [In] int mode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void CloseIPManager([In] int interfaceInstance);

        /// <summary>
        /// The two out parameters are filled by the native call; if it fails with an HRESULT the
        /// runtime throws and their values are not usable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void GetNetwork([In] int interfaceInstance, out int IPAddress, out int netMask);

        /// <summary>
        /// MarshalAs Interface returns the native object as a COM interface pointer, which the
        /// runtime wraps; each call asks the server for an object through this factory.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CSystemInfo getNewSystemInfoObject();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CConfigureSystem getNewConfigureSystemsObject();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CGetConnectedSystems getNewConnectedSystemsObject();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CGetConnectedMasters getNewConnectedMastersObject();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CIPAddressManager getIpAddressManager();
    }

    /// <summary>
    /// Creatable manager class that is also an event source, so its type also implements
    /// _ICIPManagerComEvents_Event.
    /// </summary>
    [ComImport]
    [ComSourceInterfaces("Interop.IPMServer._ICIPManagerComEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("BE6D31AD-4595-4443-86FB-35093CA0E855")]
    public class CIPManagerComClass : ICIPManagerCom, CIPManagerCom, _ICIPManagerComEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void CreateIPManager([In] int interfaceInstance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void CloseIPManager([In] int interfaceInstance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void GetNetwork([In] int interfaceInstance, out int IPAddress, out int netMask);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CSystemInfo getNewSystemInfoObject();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CConfigureSystem getNewConfigureSystemsObject();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CGetConnectedSystems getNewConnectedSystemsObject();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CGetConnectedMasters getNewConnectedMastersObject();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CIPAddressManager getIpAddressManager();
    }

    /// <summary>
    /// Creatable COM class describing one system; unlike the other classes its setters take uint
    /// arguments, so callers holding int values must cast.
    /// </summary>
    [ComImport]
    [Guid("9906B514-4F86-417F-8F4E-3ACE0B88F48F")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CSystemInfoClass : ICSystemInfo, CSystemInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getSystemName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getProtocolVersion();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void update();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void setInterfaceInstance([In] uint anInterfaceInstance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void setSystemType([In] uint aSystemType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern uint getIPAddress();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void setSystemInstance([In] uint aSystemInstance);
    }

    /// <summary>
    /// FDual lets clients call these methods through the vtable or through IDispatch with the given
    /// DispIds; both must agree with the native type library.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("79FBE91F-50E2-40E1-8437-59E5F0666583")]
    public interface ICConfigureSystem
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void setSystemType([In] int aSystemType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void setInterfaceInstance([In] int aInterfaceInstance);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void setSystemInstance([In] int aSystemInstance);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void setAliasName([In, MarshalAs(UnmanagedType.BStr)] string aSystemName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void configureAliasName();
    }

    /// <summary>
    /// Dual interface behind CGetConnectedMastersClass; the method order here must match the native
    /// vtable.
    /// </summary>
    [ComImport]
    [Guid("9EDFDDD9-6B63-4213-8D89-12F6892FFAC6")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICGetConnectedMasters
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void setInterfaceInstance([In] int anInterfaceInstance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        int getNoOfMasters();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getHostNameOfMaster([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void update();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        uint getIPAddress([In] int index);
        /// <summary>
        /// The attributes are merged onto one line but mean the same as on the methods above.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        uint getSubnetMask([In] int index);
    }

    /// <summary>
    /// Dual interface behind CGetConnectedSystemsClass; its methods and DispIds match that class
    /// one for one.
    /// </summary>
    [ComImport]
    [Guid("B54E2C3C-2F5A-45B1-83A9-955A9EA24F4E")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICGetConnectedSystems
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void update();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        int getNoOfConnectedSystems();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getSystemName([In] int index);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void setInterfaceInstance([In] int aInterfaceInstance);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        int getSystemType([In] int index);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        int getSystemInstance([In] int index);
        /// <summary>
        /// Declared int here and on the class, so both views return the same signed value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        int getIPAddress([In] int index);
    }

    /// <summary>
    /// FNonExtensible states the IDispatch side exposes only these members and gains none at run
    /// time.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("ED4B8037-73A2-4A9F-91B5-DD9532C82611")]
    public interface ICIPAddressManager
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void ReserveIpAddress([In] int IPAddr);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void FreeIpAddress([In] int IPAddr);
    }

    /// <summary>
    /// Dual interface behind CIPManagerComClass; declaration order, not DispId, sets the vtable
    /// slot, so these must stay in this order.
    /// </summary>
    [Guid("3AB08178-EAA7-458E-A7DF-BABC69FFFC80")]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICIPManagerCom
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void CreateIPManager([In] int interfaceInstance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void CloseIPManager([In] int interfaceInstance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void GetNetwork([In] int interfaceInstance, out int IPAddress, out int netMask);

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        CSystemInfo getNewSystemInfoObject();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CConfigureSystem getNewConfigureSystemsObject();
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CGetConnectedSystems getNewConnectedSystemsObject();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CGetConnectedMasters getNewConnectedMastersObject();
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        CIPAddressManager getIpAddressManager();
    }

    /// <summary>
    /// Dual interface behind CIPManagerCom2Class; same DispIds 1 to 8 as ICIPManagerCom, differing
    /// only in the extra mode parameter of CreateIPManager.
    /// </summary>
    [ComImport, Guid("51FE1EA2-8CBB-44D6-9145-EE954F46C6D1"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICIPManagerCom2
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void CreateIPManager([In] int interfaceInstance, [In] int mode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void CloseIPManager([In] int interfaceInstance);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void GetNetwork([In] int interfaceInstance, out int IPAddress, out int netMask);
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        CSystemInfo getNewSystemInfoObject();
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        CConfigureSystem getNewConfigureSystemsObject();
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        CGetConnectedSystems getNewConnectedSystemsObject();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CGetConnectedMasters getNewConnectedMastersObject();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CIPAddressManager getIpAddressManager();
    }
}
