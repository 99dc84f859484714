/*
 * Lets managed code drive a COM component and receive its GetPropValue event. Calls go one way:
 * through TH_CalcExClass, whose extern methods the runtime forwards to the COM object. Events come
 * back the other way: the COM object calls GetPropValue on a __TH_CalcEx_SinkHelper, which invokes
 * the stored delegate. Subscribing goes through __TH_CalcEx_EventProvider, which looks up a
 * connection point on the first add, advises one sink per handler and keeps each cookie so remove
 * and Dispose can unadvise it. The provider's connection point and sink list are shared state,
 * guarded by a lock on the provider.
 */
namespace THCalcEx
{
    /// <summary>
    /// Handler signature for GetPropValue. TheFlag is passed by reference, so a value the handler
    /// assigns goes back through the sink to the COM object that raised the event. A handler that
    /// leaves it alone hands back the value it received.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public delegate void __TH_CalcEx_GetPropValueEventHandler(
                        [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string PropName,
                        [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref bool TheFlag);

    /// <summary>
    /// The runtime class that new TH_CalcEx() creates. No method here has a managed body: the
    /// runtime carries out each extern call on the underlying COM object, and string arguments are
    /// marshaled as BSTRs.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("THCalcEx.__TH_CalcEx\0\0")]
    [global::System.Runtime.InteropServices.Guid("CB460E20-B2B7-4EAB-A788-E3079008C9E9")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FControl)]
    public class TH_CalcExClass : THCalcEx._TH_CalcEx, THCalcEx.TH_CalcEx, THCalcEx.__TH_CalcEx_Event
    {
        /// <summary>
        /// Each DispId in this class repeats the one on the same method in _TH_CalcEx, so both
        /// views name the same member of the component.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809458)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void RunCalc();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610809459)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ClickTreeNode([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string TheKey);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610809460)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SelFormula([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string TheKey);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610809461)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetDesignProp([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string TheLocationPropName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610809462)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetSelPropValue([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ThePropValue);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610809463)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetCellInfo([global::System.Runtime.InteropServices.InAttribute()] int UnitContentID, [global::System.Runtime.InteropServices.InAttribute()] int UnitTypeID, [global::System.Runtime.InteropServices.InAttribute()] int PrptysetID, [global::System.Runtime.InteropServices.InAttribute()] int RecordsetID, [global::System.Runtime.InteropServices.InAttribute()] int FieldID, [global::System.Runtime.InteropServices.InAttribute()] int RecNum);

        /// <summary>
        /// All six parameters are in/out refs, so the caller's current values are sent in and the
        /// variables receive what the component passes back.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809464)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetCellInfo([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int UnitContentID, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int UnitTypeID, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int PrptysetID, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int RecordsetID, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int FieldID, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int RecNum);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610809467)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetDeployFolder([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string strFolder);

        /// <summary>
        /// The runtime routes add and remove to __TH_CalcEx_EventProvider, named by the
        /// ComEventInterface attribute on __TH_CalcEx_Event.
        /// </summary>
        [method: global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern event THCalcEx.__TH_CalcEx_GetPropValueEventHandler GetPropValue;
    }

    /// <summary>
    /// The coclass interface: code writes new TH_CalcEx() and gets a TH_CalcExClass, with the
    /// methods of _TH_CalcEx and the events of __TH_CalcEx_Event.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("F379E34E-E470-4FEE-8844-68C5D4CCF756")]
    [global::System.Runtime.InteropServices.CoClass(typeof(THCalcEx.TH_CalcExClass))]
    public interface TH_CalcEx : THCalcEx._TH_CalcEx, THCalcEx.__TH_CalcEx_Event
    {
    }

    /// <summary>
    /// The managed view of the __TH_CalcEx source interface, served by __TH_CalcEx_EventProvider.
    /// </summary>
    [global::System.Runtime.InteropServices.ComEventInterface(typeof(THCalcEx.__TH_CalcEx), typeof(THCalcEx.__TH_CalcEx_EventProvider))]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public interface __TH_CalcEx_Event
    {
        event THCalcEx.__TH_CalcEx_GetPropValueEventHandler GetPropValue;
    }

    /// <summary>
    /// Dual interface that holds the component's methods, sharing its GUID with TH_CalcEx. Because
    /// it is a ComImport interface, the order of its members fixes their vtable slots, so
    /// reordering or inserting members would send early-bound calls to the wrong method.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("F379E34E-E470-4FEE-8844-68C5D4CCF756")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _TH_CalcEx
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809458)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RunCalc();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610809459)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClickTreeNode([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string TheKey);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610809460)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SelFormula([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string TheKey);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610809461)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDesignProp([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string TheLocationPropName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610809462)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetSelPropValue([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string ThePropValue);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610809463)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetCellInfo([global::System.Runtime.InteropServices.InAttribute()] int UnitContentID, [global::System.Runtime.InteropServices.InAttribute()] int UnitTypeID, [global::System.Runtime.InteropServices.InAttribute()] int PrptysetID, [global::System.Runtime.InteropServices.InAttribute()] int RecordsetID, [global::System.Runtime.InteropServices.InAttribute()] int FieldID, [global::System.Runtime.InteropServices.InAttribute()] int RecNum);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610809464)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetCellInfo([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int UnitContentID, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int UnitTypeID, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int PrptysetID, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int RecordsetID, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int FieldID, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int RecNum);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610809467)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDeployFolder([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string strFolder);
    }

    /// <summary>
    /// Dispatch-only source interface that the COM object calls back on when it raises events.
    /// Sinks implement it, and the COM side reaches GetPropValue by DispId 1 through IDispatch.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("3A752789-31B2-4486-B348-FF4AEBB493A6")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface __TH_CalcEx
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [global::System.Runtime.InteropServices.PreserveSig]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetPropValue([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string PropName, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref bool TheFlag);
    }

    /// <summary>
    /// One sink exists per subscribed handler. The provider advises it on the connection point and
    /// records the returned cookie here, so that exact connection can be unadvised later.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class __TH_CalcEx_SinkHelper : THCalcEx.__TH_CalcEx
    {
        /// <summary>
        /// This field is set only after Advise has returned, so it can still be null if the COM
        /// object calls back while Advise is running.
        /// </summary>
        public THCalcEx.__TH_CalcEx_GetPropValueEventHandler m_GetPropValueDelegate;
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise; Unadvise needs this exact value to drop this
        /// sink's connection.
        /// </summary>
        public int m_dwCookie;
        public void GetPropValue(string propName, ref bool theFlag)
        {
            // When there is no delegate yet, the call returns without touching theFlag, so the COM
            // side gets back the value it passed.
            if (m_GetPropValueDelegate != null)
            {
                this.m_GetPropValueDelegate(propName, ref theFlag);
            }
        }

        /// <summary>
        /// The constructor is internal; the only code here that creates a sink is the provider's
        /// add accessor, which fills in both fields after Advise.
        /// </summary>
        internal __TH_CalcEx_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_GetPropValueDelegate = null;
        }
    }

    /// <summary>
    /// Each instance wraps one COM object's connection-point container. The connection point and
    /// the sink list are both null until the first add and are created together by Init. They go
    /// back to null together when the last handler is removed or the provider is disposed, so a
    /// null field means no live subscriptions.
    /// </summary>
    internal sealed class __TH_CalcEx_EventProvider : THCalcEx.__TH_CalcEx_Event, global::System.IDisposable
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one __TH_CalcEx_SinkHelper per add, in subscription order; remove scans it from
        /// the front.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        public event THCalcEx.__TH_CalcEx_GetPropValueEventHandler GetPropValue
        {
            add
            {
                // The add, remove and Dispose members all lock on the provider, so concurrent
                // subscriptions cannot interleave Init, Advise and the list updates.
                lock (this)
                {
                    // Setup is lazy: the first add after construction, after the last remove or
                    // after Dispose looks up the connection point again.
                    if ((this.m_ConnectionPoint == null))
                        this.Init();
                    THCalcEx.__TH_CalcEx_SinkHelper _SinkHelper = new THCalcEx.__TH_CalcEx_SinkHelper();
                    int cookie = 0;
                    // Advise runs before the sink is stored, so if it throws, nothing is added to
                    // the list and the delegate is not kept. Each add advises a new sink, so
                    // adding the same delegate twice makes two connections and the handler runs
                    // twice per event.
                    this.m_ConnectionPoint.Advise(_SinkHelper, out cookie);
                    _SinkHelper.m_dwCookie = cookie;
                    _SinkHelper.m_GetPropValueDelegate = value;
                    this.m_aEventSinkHelpers.Add(_SinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // A null list means nothing is subscribed or the provider was disposed, so
                    // removing does nothing.
                    if ((this.m_aEventSinkHelpers == null))
                        return;
                    // _Count is read once before the loop. The loop stops right after its single
                    // RemoveAt, so the shrinking list never yields an index past its end.
                    int _Count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if (0 < _Count)
                    {
                        do
                        {
                            THCalcEx.__TH_CalcEx_SinkHelper _SinkHelper = ((THCalcEx.__TH_CalcEx_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Delegate Equals compares target and method, so a fresh delegate over
                            // the same method and object still matches. Only the first matching
                            // sink is removed, so a handler added twice needs two removes.
                            if ((((_SinkHelper.m_GetPropValueDelegate != null) && _SinkHelper.m_GetPropValueDelegate.Equals(value))))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(_SinkHelper.m_dwCookie);
                                // Example: with sinks for handlers A and B, removing A sees _Count
                                // 2, unadvises A and stops with B still connected. Removing B then
                                // sees _Count 1 and falls through to release the connection point.
                                if ((_Count > 1))
                                    break;
                                // Releasing and nulling both fields puts the provider back in its
                                // starting state, so a later add calls Init again.
                                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // A handler that matches no sink leaves the loop after every entry has
                            // been checked, and nothing changes.
                            i = (1 + i);
                        }
                        while ((i < _Count));
                    }
                }
            }
        }

        /// <summary>
        /// Asks the container for the connection point whose interface ID is held in the byte
        /// array, then starts an empty sink list. Its only caller, the add accessor, holds the lock
        /// and calls it only when m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint aConnectionPoint = null;
            System.Guid tmp = new System.Guid(
                new byte[] { 137, 39, 117, 58, 178, 49, 134, 
                                68, 179, 72, 255, 74, 235, 180, 147, 
                                166 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out aConnectionPoint);
            this.m_ConnectionPoint = aConnectionPoint;
            this.m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }

        /// <summary>
        /// The argument must be the COM object itself. The cast requires that object to implement
        /// IConnectionPointContainer and throws otherwise. Nothing is looked up until the first
        /// add.
        /// </summary>
        public __TH_CalcEx_EventProvider(object connectionPointContainer)
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(connectionPointContainer));
        }

        public void Dispose()
        {
            lock (this)
            {
                // Unadvises every sink still in the list and releases the connection point, as the
                // last remove does.
                if ((this.m_ConnectionPoint != null))
                {
                    // Unadvise uses each sink's stored cookie. A second Dispose finds the
                    // connection point null and skips this block.
                    foreach (THCalcEx.__TH_CalcEx_SinkHelper _SinkHelper in this.m_aEventSinkHelpers)
                        this.m_ConnectionPoint.Unadvise(_SinkHelper.m_dwCookie);
                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            global::System.GC.SuppressFinalize(this);
        }
    }
}
