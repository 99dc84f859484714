namespace AxTHCalcEx
{
    using System;
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    /// <summary>
    ///The ActiveX control interactive event delegate
    /// </summary>
    public delegate void __TH_CalcEx_GetPropValueEventHandler(object sender, __TH_CalcEx_GetPropValueEvent e);
    /// <summary>
    ///Accept information passed by the ActiveX control interactive event
    /// </summary>
    public class __TH_CalcEx_GetPropValueEvent
    {
        public string propName;
        /// <summary>
        /// A handler sets this to answer whether propName is set. It is read back after the event
        /// returns.
        /// </summary>
        public bool theFlag;

        /// <summary>
        /// theFlag starts as the control's incoming value, not false.
        /// </summary>
        public __TH_CalcEx_GetPropValueEvent(string propName, bool theFlag)
        {
            this.propName = propName;
            this.theFlag = theFlag;
        }
    }
    /// <summary>
    ///ActiveX control receiver interface
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class AxTH_CalcExEventMulticaster : THCalcEx.__TH_CalcEx 
    {
        
        /// <summary>
        /// Kept so that control events are re-raised as this wrapper's GetPropValue, with the
        /// wrapper as sender.
        /// </summary>
        private AxTH_CalcEx parent;
        public AxTH_CalcExEventMulticaster(AxTH_CalcEx parent)
        {
            this.parent = parent;
        }
        
        public virtual void GetPropValue(string propName, ref bool theFlag)
        {
            // Seed the event with the control's incoming flag, so the flag is returned unchanged
            // when no handler is attached or a handler leaves it alone.
            __TH_CalcEx_GetPropValueEvent e = new __TH_CalcEx_GetPropValueEvent(propName, theFlag);
            parent.RaiseOnGetPropValue(parent, e);
            // Copy the handler's answer back into the by-ref flag. Without this step, a change
            // made by a GetPropValue handler would never reach the ActiveX control, which would
            // keep its original value.
            theFlag = e.theFlag;
        }
    }
    /// <summary>
    ///ActiveX control client class
    /// </summary>
    [
        DefaultEvent("GetPropValue")
    , DesignTimeVisible(true), AxHost.ClsidAttribute("{cb460e20-b2b7-4eab-a788-e3079008c9e9}")    ]
    public class AxTH_CalcEx : AxHost
    {
        private THCalcEx._TH_CalcEx ocx;
        private AxTH_CalcExEventMulticaster eventMulticaster;
        private AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        ///ActiveX control client class constructor
        /// </summary>
        public AxTH_CalcEx() : 
                base("cb460e20-b2b7-4eab-a788-e3079008c9e9")
        {
            
        }
        
        // ActiveX control interactive event
        public event __TH_CalcEx_GetPropValueEventHandler GetPropValue;
        
        /// <summary>
        ///ActiveX control method: run calculation
        ///</summary>
        public virtual void RunCalc()
        {
            if ((ocx == null))
            {
                // Thrown when the control has not been created or its interface could not be
                // obtained. The same check guards every method below.
                throw new AxHost.InvalidActiveXStateException("RunCalc", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.RunCalc();
        }
        /// <summary>
        ///ActiveX control method: select the tree node with the given key
        ///</summary>
        public virtual void ClickTreeNode(string theKey)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ClickTreeNode", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.ClickTreeNode(theKey);
        }
        /// <summary>
        ///ActiveX control method: select the formula with the given key
        ///</summary>
        public virtual void SelFormula(string theKey)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SelFormula", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SelFormula(theKey);
        }
        /// <summary>
        ///ActiveX control method: set the design property by its location property name
        ///</summary>
        public virtual void SetDesignProp(string theLocationPropName)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetDesignProp", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetDesignProp(theLocationPropName);
        }
        /// <summary>
        ///ActiveX control method: set the value of the selected property
        ///</summary>
        public virtual void SetSelPropValue(string thePropValue)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetSelPropValue", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetSelPropValue(thePropValue);
        }
        /// <summary>
        ///ActiveX control method: set the cell information
        ///</summary>
        public virtual void SetCellInfo(int unitContentID, int unitTypeID, int prptysetID, int recordsetID, int fieldID, int recNum)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetCellInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Argument order must match GetCellInfo, since both pass the same six values by
            // position.
            ocx.SetCellInfo(unitContentID, unitTypeID, prptysetID, recordsetID, fieldID, recNum);
        }
        /// <summary>
        ///ActiveX control method: return the cell information
        ///</summary>
        public virtual void GetCellInfo(ref int unitContentID, ref int unitTypeID, ref int prptysetID, ref int recordsetID, ref int fieldID, ref int recNum)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetCellInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The six values are written back through ref, so callers must pass initialized
            // variables. Their order matches SetCellInfo.
            ocx.GetCellInfo(ref unitContentID, ref unitTypeID, ref prptysetID, ref recordsetID, ref fieldID, ref recNum);
        }
        /// <summary>
        ///ActiveX control method: set the data folder path for the ActiveX control
        ///</summary>
        public virtual void SetDeployFolder(string strFolder)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetDeployFolder", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetDeployFolder(strFolder);
        }

        
        protected override void CreateSink()
        {
            //Create an event listener. If an exception occurs, do not process it
            try
            {
                this.eventMulticaster = new AxTH_CalcExEventMulticaster(this);
                // Subscribe the multicaster to the control's __TH_CalcEx connection point. Events
                // only reach GetPropValue after this succeeds. If it fails, the exception is
                // swallowed and the cookie stays null.
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(THCalcEx.__TH_CalcEx));
            }
            catch (Exception)
            {
            }
        }
        
        protected override void DetachSink()
        {
            //Free the event listener. If an exception occurs, do not process it
            try
            {
                // If CreateSink failed, cookie is null here and the resulting exception is
                // swallowed as well.
                this.cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }
        
        protected override void AttachInterfaces()
        {
            try
            {
                // Every wrapper method checks ocx for null. If this cast throws, the exception is
                // swallowed, ocx stays null, and later calls raise InvalidActiveXStateException.
                this.ocx = ((THCalcEx._TH_CalcEx)(this.GetOcx()));
            }
            catch (Exception)
            {
            }
        }
        
        //Trigger the ActiveX control's interactive event
        internal void RaiseOnGetPropValue(object sender, __TH_CalcEx_GetPropValueEvent e)
        {
            // With no subscribers, the event is not raised and the flag keeps the value the
            // control passed in.
            if ((GetPropValue != null))
            {
                // Handlers run synchronously on the control's callback, so the control waits for
                // the answer. With several handlers, the last one to set theFlag decides the
                // result.
                GetPropValue(sender, e);
            }
        }
    }
}
