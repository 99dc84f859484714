namespace THComResCtrEx
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The coclass interface: new ITHComResOnLineEx() gives an ITHComResOnLineExClass, with the
    /// methods of _ITHComResOnLineEx and the events of __ITHComResOnLineEx_Event.
    /// </summary>
    [ComImport, Guid("E43245AA-BD57-4F3E-962E-39AC40CB2ECA"), CoClass(typeof(ITHComResOnLineExClass))]
    public interface ITHComResOnLineEx : _ITHComResOnLineEx, __ITHComResOnLineEx_Event
    {
    }

    /// <summary>
    /// The managed view of the __ITHComResOnLineEx source interface, served by
    /// __ITHComResOnLineEx_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(__ITHComResOnLineEx), typeof(__ITHComResOnLineEx_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface __ITHComResOnLineEx_Event
    {
        event __ITHComResOnLineEx_PassResDataEventHandler PassResData;
        event __ITHComResOnLineEx_GetNeedDataEventHandler GetNeedData;
    }

    internal sealed partial class __ITHComResOnLineEx_EventProvider
    {
        /// <summary>
        /// The events are implemented explicitly, so their accessors do not clash with the
        /// add_ and remove_ methods that do the work.
        /// </summary>
        event __ITHComResOnLineEx_PassResDataEventHandler __ITHComResOnLineEx_Event.PassResData
        {
            add { this.add_PassResData(value); }
            remove { this.remove_PassResData(value); }
        }

        event __ITHComResOnLineEx_GetNeedDataEventHandler __ITHComResOnLineEx_Event.GetNeedData
        {
            add { this.add_GetNeedData(value); }
            remove { this.remove_GetNeedData(value); }
        }

        /// <summary>
        /// The teardown that Dispose runs: unadvises every sink still in the list and releases the
        /// connection point.
        /// </summary>
        private void ReleaseConnectionPoint()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint != null)
                {
                    foreach (__ITHComResOnLineEx_SinkHelper helper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
