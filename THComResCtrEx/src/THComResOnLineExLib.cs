/*
 * Wraps a COM component for .NET callers: it declares the component's dispatch interfaces, a class
 * whose extern members the runtime forwards to the COM object, and the plumbing that turns the
 * component's outgoing calls into .NET events. Adding a handler makes the event provider look up
 * the component's connection point, create one sink helper for that handler, register it with
 * Advise and keep the returned cookie. The component then calls PassResData or GetNeedData on each
 * registered sink, and the sink passes the arguments to the delegate it holds. Removing a handler
 * calls Unadvise with its cookie, and removing the last sink releases the connection point, so the
 * next add starts over.
 */
namespace THComResCtrEx
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;
    using System.Security.Permissions;
    using System.Threading;

    /// <summary>
    /// Outgoing interface of the component. It is dispatch-only, so the component reaches a sink
    /// through IDispatch using DispIds 1 and 2 below, not through a vtable. ComSourceInterfaces on
    /// the class below names it as the event source.
    /// </summary>
    [ComImport, Guid("DC3F9C8D-2C3E-4480-84F2-C76816DF8752"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType((short) 0x1090)]
    public interface __ITHComResOnLineEx
    {
        /// <summary>
        /// Called by the component with a result string and a numeric type; a sink forwards both
        /// unchanged to its PassResData delegate.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void PassResData([In, MarshalAs(UnmanagedType.BStr)] string RetString, [In] int RetType);
        /// <summary>
        /// Called by the component with a data name and a numeric type; a sink forwards both
        /// unchanged to its GetNeedData delegate.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetNeedData([In, MarshalAs(UnmanagedType.BStr)] string DataName, [In] int PrptyType);
    }

    /// <summary>
    /// ClassInterface None means COM sees only the __ITHComResOnLineEx methods on a sink. Each
    /// instance serves one handler: the provider fills exactly one of the two delegate fields, so
    /// the other event method finds null and does nothing.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class __ITHComResOnLineEx_SinkHelper : __ITHComResOnLineEx
    {
        /// <summary>
        /// Internal, so only code in this assembly, such as the provider, creates sinks. The cookie
        /// and delegates stay empty until the provider has called Advise.
        /// </summary>
        internal __ITHComResOnLineEx_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_PassResDataDelegate = null;
            this.m_GetNeedDataDelegate = null;
        }

        public void PassResData(string RetString, int RetType)
        {
            // A sink created for GetNeedData still receives PassResData calls from the connection
            // point, and this check drops them. The check also drops calls that arrive after
            // Advise but before the provider has stored the delegate.
            if (this.m_PassResDataDelegate != null)
            {
                this.m_PassResDataDelegate(RetString, RetType);
            }
        }

        public void GetNeedData(string DataName, int PrptyType)
        {
            // Same guard as in PassResData, here for sinks created for PassResData.
            if (this.m_GetNeedDataDelegate != null)
            {
                this.m_GetNeedDataDelegate(DataName, PrptyType);
            }
        }

        /// <summary>
        /// Set by add_PassResData; remove_PassResData finds the sink to drop by comparing this
        /// field with Equals.
        /// </summary>
        public __ITHComResOnLineEx_PassResDataEventHandler m_PassResDataDelegate;
        public __ITHComResOnLineEx_GetNeedDataEventHandler m_GetNeedDataDelegate;
        /// <summary>
        /// Cookie returned by Advise; Unadvise needs it to disconnect exactly this sink.
        /// </summary>
        public int m_dwCookie;
    }

    internal sealed partial class __ITHComResOnLineEx_EventProvider : __ITHComResOnLineEx_Event, IDisposable
    {
        /// <summary>
        /// Holds one sink per added handler, in the order the handlers were added. It is null
        /// before the first add and after the last removal.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means no connection is held, so the add methods test this field to decide whether
        /// Init must run first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// The cast throws InvalidCastException if the object does not implement
        /// IConnectionPointContainer. Nothing is connected until the first handler is added.
        /// </summary>
        public __ITHComResOnLineEx_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }

        public void add_GetNeedData(__ITHComResOnLineEx_GetNeedDataEventHandler handler)
        {
            // Locks on the provider instance so that add and remove calls cannot interleave while
            // the list and the connection point change together. The finally block always releases
            // the lock, even when Advise throws.
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    // Lazy setup. Init also creates a new empty list, so it runs only while no
                    // connection is held.
                    this.Init();
                }
                __ITHComResOnLineEx_SinkHelper sink = new __ITHComResOnLineEx_SinkHelper();
                int pdwCookie = 0;
                // Advise runs before the sink is stored. If it throws, the sink is never added to
                // the list and no cookie is kept.
                this.m_ConnectionPoint.Advise(sink, out pdwCookie);
                sink.m_dwCookie = pdwCookie;
                sink.m_GetNeedDataDelegate = handler;
                this.m_aEventSinkHelpers.Add(sink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Mirrors add_GetNeedData but fills the PassResData field. Every call creates its own sink
        /// and connection, so adding the same handler twice makes it run twice for each event.
        /// </summary>
        public void add_PassResData(__ITHComResOnLineEx_PassResDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __ITHComResOnLineEx_SinkHelper sink = new __ITHComResOnLineEx_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(sink, out pdwCookie);
                sink.m_dwCookie = pdwCookie;
                sink.m_PassResDataDelegate = handler;
                this.m_aEventSinkHelpers.Add(sink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Runs the teardown now, then SuppressFinalize stops the GC from finalizing the provider.
        /// </summary>
        public void Dispose()
        {
            this.ReleaseConnectionPoint();
            GC.SuppressFinalize(this);
        }

        private void Init()
        {
            IConnectionPoint ppCP = null;
            // Interface id passed to FindConnectionPoint; the container returns the connection
            // point registered under this id.
            Guid riid = new Guid(new byte[] { 0x8d, 0x9c, 0x3f, 220, 0x3e, 0x2c, 0x80, 0x44, 0x84, 0xf2, 0xc7, 0x68, 0x16, 0xdf, 0x87, 0x52 });
            // If the container has no connection point for this id, the failing HRESULT becomes an
            // exception and the provider stays unconnected.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            // Starts an empty list; this is safe because Init runs only while m_ConnectionPoint is
            // null.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public void remove_GetNeedData(__ITHComResOnLineEx_GetNeedDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // A null list means no handler was ever added or every handler has been removed,
                // so the call does nothing. Removing a handler that was never added also does
                // nothing.
                if (this.m_aEventSinkHelpers != null)
                {
                    // The count is taken before RemoveAt. Because the loop breaks right after a
                    // removal, the stale count is never used to index. A count of 1 means the list
                    // held only this sink. For example, with one sink: count is 1, it is removed
                    // at index 0, and the connection is released.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        __ITHComResOnLineEx_SinkHelper helper = (__ITHComResOnLineEx_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Delegate Equals compares target and method, so a new delegate for the
                        // same method on the same object matches. Only the first matching sink is
                        // removed.
                        if ((helper.m_GetNeedDataDelegate != null) && helper.m_GetNeedDataDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                // Releases the runtime wrapper for the connection point. Nulling
                                // both fields makes the next add call Init again.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Mirrors remove_GetNeedData, matching on the PassResData delegate instead.
        /// </summary>
        public void remove_PassResData(__ITHComResOnLineEx_PassResDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        __ITHComResOnLineEx_SinkHelper helper = (__ITHComResOnLineEx_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_PassResDataDelegate != null) && helper.m_PassResDataDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Its parameters match GetNeedData on __ITHComResOnLineEx, so a sink can pass the arguments
    /// straight through. ComVisible false keeps the delegate type out of COM.
    /// </summary>
    [ComVisible(false)]
    public delegate void __ITHComResOnLineEx_GetNeedDataEventHandler([In, MarshalAs(UnmanagedType.BStr)] string DataName, [In] int PrptyType);

    /// <summary>
    /// Its parameters match PassResData on __ITHComResOnLineEx, so a sink can pass the arguments
    /// straight through.
    /// </summary>
    [ComVisible(false)]
    public delegate void __ITHComResOnLineEx_PassResDataEventHandler([In, MarshalAs(UnmanagedType.BStr)] string RetString, [In] int RetType);

    /// <summary>
    /// ComImport class: new asks COM to create the object registered under this class id, and every
    /// extern member runs on that COM object. ComSourceInterfaces ties the class's events to
    /// __ITHComResOnLineEx.
    /// </summary>
    [ComImport, TypeLibType((short) 36), ClassInterface(ClassInterfaceType.None), Guid("F7EB2A17-6D8F-47B5-B156-7EFC9A222F18"), ComSourceInterfaces(typeof(__ITHComResOnLineEx))]
    public class ITHComResOnLineExClass : _ITHComResOnLineEx, ITHComResOnLineEx, __ITHComResOnLineEx_Event
    {
        /// <summary>
        /// FindNew is optional, so callers that omit it pass true.
        /// </summary>
        [DispId(0x60030037), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool FindSuitTable([MarshalAs(UnmanagedType.BStr), In] string PrptyName, [In] bool FindNew = true);
        /// <summary>
        /// Declared as a method taking an index rather than as a property, so C# callers write
        /// get_RetValue(i). The BSTR result arrives as a .NET string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030032)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_RetValue([In] int lngIndex);
        /// <summary>
        /// Implemented explicitly, since the public name GetNeedData belongs to the event of
        /// __ITHComResOnLineEx_Event.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003005d)]
        extern bool _ITHComResOnLineEx.GetNeedData([MarshalAs(UnmanagedType.BStr), In] string DataName, [In] int PrptyType);
        /// <summary>
        /// Raised when the component calls PassResData on its outgoing interface.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern event __ITHComResOnLineEx_PassResDataEventHandler PassResData;
        /// <summary>
        /// Raised when the component calls GetNeedData on its outgoing interface; this event is the
        /// reason the method of the same name is implemented explicitly.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern event __ITHComResOnLineEx_GetNeedDataEventHandler GetNeedData;
        [DispId(0x60030038), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool RaisePassData([MarshalAs(UnmanagedType.BStr), In] string RetString, [In] int RetType);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003003a)]
        public virtual extern bool ReferenceObject();
        /// <summary>
        /// Xkey is passed in both directions, so the component may replace the string and the
        /// caller sees the new value after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030085)]
        public virtual extern bool ShowDataTable([MarshalAs(UnmanagedType.BStr), In, Out] ref string Xkey);
        [DispId(0x60030039), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool ShowResDefine();
        /// <summary>
        /// NodeKey is passed in both directions, so the caller's string may be changed by the call.
        /// </summary>
        [DispId(0x6003005f), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void StatebarState([MarshalAs(UnmanagedType.BStr), In, Out] ref string NodeKey);
        /// <summary>
        /// TheID is passed in both directions, so the caller's variable may hold a different number
        /// after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003003c)]
        public virtual extern void SuitNodeClick([In, Out] ref int TheID);
        [DispId(0x60030096), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool IsCanUseOralceOLEDBDriver();
    }

    /// <summary>
    /// Adds read-only result properties, a write-only NeedValue and a read-write CurrIniFilePath to
    /// the methods of _ITHComResOnLineEx, with the same DispIds. Casting the COM object to this
    /// type asks it for this interface id and throws InvalidCastException if the object does not
    /// support it.
    /// </summary>
    [ComImport, Guid("2DE72483-13C2-4D00-ACF2-4920F2A81346"), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ITHComResOnLineEx___v0
    {
        [DispId(0x60030037), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool FindSuitTable([MarshalAs(UnmanagedType.BStr), In] string PrptyName, [In] bool FindNew = true);
        [DispId(0x68030036)]
        string RetALoneValue { [DispId(0x68030036), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030035)]
        int RetType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030035)] get; }
        [DispId(0x68030034)]
        int RetFieldCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030034)] get; }
        /// <summary>
        /// IndexerName makes the indexer appear as RetName outside C#; in C# callers read it as
        /// obj[i].
        /// </summary>
        [IndexerName("RetName"), DispId(0x68030033)]
        string this[[In] int lngIndex] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030033)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030032)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_RetValue([In] int lngIndex);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030038)]
        bool RaisePassData([MarshalAs(UnmanagedType.BStr), In] string RetString, [In] int RetType);
        [DispId(0x60030039), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool ShowResDefine();
        /// <summary>
        /// NeedValue has a setter only, so .NET code can write it but cannot read it back through
        /// this interface.
        /// </summary>
        [DispId(0x68030031)]
        string NeedValue { [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0x68030031), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        [DispId(0x6003003a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool ReferenceObject();
        [DispId(0x6003003c), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SuitNodeClick([In, Out] ref int TheID);
        [DispId(0x6003005d), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool GetNeedData([MarshalAs(UnmanagedType.BStr), In] string DataName, [In] int PrptyType);
        [DispId(0x6003005f), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StatebarState([MarshalAs(UnmanagedType.BStr), In, Out] ref string NodeKey);
        /// <summary>
        /// Read-write string property; both accessors share DispId 0x68030030.
        /// </summary>
        [DispId(0x68030030)]
        string CurrIniFilePath { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030030)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030030)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030085)]
        bool ShowDataTable([MarshalAs(UnmanagedType.BStr), In, Out] ref string Xkey);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030096)]
        bool IsCanUseOralceOLEDBDriver();
    }

    /// <summary>
    /// Declares the same members with the same DispIds as ITHComResOnLineEx___v0, under a different
    /// interface id, so a cast succeeds only if the object supports this id.
    /// </summary>
    [ComImport, Guid("22DDD6EB-EE75-40AF-9AAA-C442605A8B3F"), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ITHComResOnLineEx___v1
    {
        [DispId(0x60030037), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool FindSuitTable([MarshalAs(UnmanagedType.BStr), In] string PrptyName, [In] bool FindNew = true);
        [DispId(0x68030036)]
        string RetALoneValue { [DispId(0x68030036), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030035)]
        int RetType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030035)] get; }
        [DispId(0x68030034)]
        int RetFieldCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030034)] get; }
        [DispId(0x68030033), IndexerName("RetName")]
        string this[[In] int lngIndex] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030033)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030032)]
        string get_RetValue([In] int lngIndex);
        [DispId(0x60030038), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool RaisePassData([MarshalAs(UnmanagedType.BStr), In] string RetString, [In] int RetType);
        [DispId(0x60030039), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool ShowResDefine();
        [DispId(0x68030031)]
        string NeedValue { [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0x68030031), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        [DispId(0x6003003a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool ReferenceObject();
        [DispId(0x6003003c), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SuitNodeClick([In, Out] ref int TheID);
        [DispId(0x6003005d), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool GetNeedData([MarshalAs(UnmanagedType.BStr), In] string DataName, [In] int PrptyType);
        [DispId(0x6003005f), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StatebarState([In, Out, MarshalAs(UnmanagedType.BStr)] ref string NodeKey);
        [DispId(0x68030030)]
        string CurrIniFilePath { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030030)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030030)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030085)]
        bool ShowDataTable([MarshalAs(UnmanagedType.BStr), In, Out] ref string Xkey);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030096)]
        bool IsCanUseOralceOLEDBDriver();
    }

    /// <summary>
    /// Dual interface, callable through its vtable or through IDispatch. It carries the methods of
    /// the interfaces above with the same DispIds but none of their properties, and
    /// ITHComResOnLineExClass implements it.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("E43245AA-BD57-4F3E-962E-39AC40CB2ECA")]
    public interface _ITHComResOnLineEx
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030037)]
        bool FindSuitTable([MarshalAs(UnmanagedType.BStr), In] string PrptyName, [In] bool FindNew = true);
        [DispId(0x68030032), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_RetValue([In] int lngIndex);
        [DispId(0x60030038), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool RaisePassData([MarshalAs(UnmanagedType.BStr), In] string RetString, [In] int RetType);
        [DispId(0x60030039), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool ShowResDefine();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003003a)]
        bool ReferenceObject();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003003c)]
        void SuitNodeClick([In, Out] ref int TheID);
        /// <summary>
        /// Unlike the event of the same name, this is a call into the component and returns a bool.
        /// </summary>
        [DispId(0x6003005d), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool GetNeedData([MarshalAs(UnmanagedType.BStr), In] string DataName, [In] int PrptyType);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003005f)]
        void StatebarState([In, Out, MarshalAs(UnmanagedType.BStr)] ref string NodeKey);
        [DispId(0x60030085), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool ShowDataTable([MarshalAs(UnmanagedType.BStr), In, Out] ref string Xkey);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030096)]
        bool IsCanUseOralceOLEDBDriver();
    }
}
