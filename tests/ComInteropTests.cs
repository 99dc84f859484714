/*
 * Lets tests drive COM event plumbing without a COM server. TestConnectionPoint acts as both the
 * container and the point. It hands out itself, gives each advised sink a new cookie starting at
 * 100, and records every unadvised cookie in order. Provider builds an event provider type by name
 * from a given assembly, passing that point to its constructor. The tests then add and remove
 * handlers, call the sinks the point recorded, and read back which cookies were unadvised.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A connection point in the test's own hands, standing in for the COM component's: it keeps the
    /// advised sinks by cookie.
    /// </summary>
    public class TestConnectionPoint : IConnectionPointContainer, IConnectionPoint
    {
        public readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
        public readonly List<int> Unadvised = new List<int>();
        /// <summary>
        /// The first Advise returns 100 and the next one 101. The tests look sinks up by these
        /// exact cookies.
        /// </summary>
        int next = 100;

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { ppCP = this; }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotSupportedException(); }
        public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = next++; Sinks.Add(pdwCookie, pUnkSink); }
        /// <summary>
        /// The cookie is recorded before removal, so a cookie that was never advised still shows up
        /// in Unadvised.
        /// </summary>
        public void Unadvise(int dwCookie) { Unadvised.Add(dwCookie); Sinks.Remove(dwCookie); }
        public void GetConnectionInterface(out Guid pIID) { throw new NotSupportedException(); }
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = this; }
        public void EnumConnections(out IEnumConnections ppEnum) { throw new NotSupportedException(); }

        /// <summary>
        /// GetType with true throws if the name is missing. The binding flags also reach non-public
        /// constructors, which a provider type may have.
        /// </summary>
        public static T Provider<T>(Type anyTypeOfAssembly, string name, TestConnectionPoint point)
        {
            Type type = anyTypeOfAssembly.Assembly.GetType(name, true);
            // The single constructor argument is the point, taken as the IConnectionPointContainer
            // the provider asks for its connection point.
            return (T)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { point }, null);
        }
    }

    public class AxTHCalcExTests
    {
        [Fact]
        public void RelayCopiesTheHandlersAnswerBackAndKeepsTheFlagWithoutHandler()
        {
            var control = new AxTHCalcEx.AxTH_CalcEx();
            var multicaster = new AxTHCalcEx.AxTH_CalcExEventMulticaster(control);
            bool flag = true;
            // With no handler attached, the relay leaves the ref flag at true.
            multicaster.GetPropValue("Width", ref flag);
            Assert.True(flag);

            string asked = null;
            object sender = null;
            // The handler sees the flag as true and sets it to false. The relay copies that back
            // to the caller, and the sender is the control itself.
            control.GetPropValue += (s, e) => { sender = s; asked = e.propName; Assert.True(e.theFlag); e.theFlag = false; };
            multicaster.GetPropValue("Height", ref flag);
            Assert.False(flag);
            Assert.Equal("Height", asked);
            Assert.Same(control, sender);
        }

        [Fact]
        public void MethodsThrowWhileNoControlIsAttached()
        {
            var control = new AxTHCalcEx.AxTH_CalcEx();
            // The control has never been created on a form, so each method throws instead of
            // reaching an ActiveX object.
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.RunCalc());
            int a = 0, b = 0, c = 0, d = 0, e = 0, f = 0;
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.GetCellInfo(ref a, ref b, ref c, ref d, ref e, ref f));
        }
    }

    public class EventProviderTests
    {
        [Fact]
        public void CalcExProviderAdvisesOneSinkPerHandlerAndUnadvisesOnRemove()
        {
            var point = new TestConnectionPoint();
            var events = TestConnectionPoint.Provider<THCalcEx.__TH_CalcEx_Event>(typeof(THCalcEx.TH_CalcExClass), "THCalcEx.__TH_CalcEx_EventProvider", point);
            var seen = new List<string>();
            // Only the first handler sets the flag, so a true answer shows that sink 100 called
            // only first.
            THCalcEx.__TH_CalcEx_GetPropValueEventHandler first = (string name, ref bool flag) => { seen.Add("1" + name); flag = true; };
            THCalcEx.__TH_CalcEx_GetPropValueEventHandler second = (string name, ref bool flag) => seen.Add("2" + name);
            events.GetPropValue += first;
            events.GetPropValue += second;
            // Two handlers mean two sinks: each handler is advised on its own.
            Assert.Equal(2, point.Sinks.Count);

            bool answer = false;
            ((THCalcEx.__TH_CalcEx)point.Sinks[100]).GetPropValue("A", ref answer);
            Assert.True(answer);
            Assert.Equal(new[] { "1A" }, seen);

            events.GetPropValue -= first;
            // Removing first unadvises only its own cookie, 100.
            Assert.Equal(new[] { 100 }, point.Unadvised);
            // The last remove unadvises, then releases the connection point with
            // Marshal.ReleaseComObject, which needs a real COM object: it stops there.
            Assert.Throws<ArgumentException>(() => events.GetPropValue -= second);
            Assert.Equal(new[] { 100, 101 }, point.Unadvised);

            // Dispose unadvises the sinks left, then stops at Marshal.ReleaseComObject.
            point = new TestConnectionPoint();
            events = TestConnectionPoint.Provider<THCalcEx.__TH_CalcEx_Event>(typeof(THCalcEx.TH_CalcExClass), "THCalcEx.__TH_CalcEx_EventProvider", point);
            events.GetPropValue += first;
            Assert.Throws<ArgumentException>(() => ((IDisposable)events).Dispose());
            Assert.Equal(new[] { 100 }, point.Unadvised);
        }

        [Fact]
        public void ComResProviderDeliversBothEventsAndDisposeUnadvisesEverySink()
        {
            var point = new TestConnectionPoint();
            var events = TestConnectionPoint.Provider<THComResCtrEx.__ITHComResOnLineEx_Event>(typeof(THComResCtrEx.ITHComResOnLineExClass), "THComResCtrEx.__ITHComResOnLineEx_EventProvider", point);
            var seen = new List<string>();
            THComResCtrEx.__ITHComResOnLineEx_PassResDataEventHandler pass = (s, t) => seen.Add("pass " + s + t);
            THComResCtrEx.__ITHComResOnLineEx_GetNeedDataEventHandler need = (s, t) => seen.Add("need " + s + t);
            events.PassResData += pass;
            events.GetNeedData += need;
            // Adding the same handler again advises a third sink instead of reusing the first one.
            events.PassResData += pass;
            Assert.Equal(3, point.Sinks.Count);
            foreach (THComResCtrEx.__ITHComResOnLineEx sink in point.Sinks.Values)
            {
                sink.PassResData("r", 1);
                sink.GetNeedData("d", 2);
            }
            // Each sink forwards only the event it was advised for. Sinks 100 and 102 deliver
            // PassResData, and 101 delivers GetNeedData.
            Assert.Equal(new[] { "pass r1", "need d2", "pass r1" }, seen);

            events.PassResData -= pass;
            // Removing pass unadvises the sink added first, cookie 100. Cookie 102 stays for the
            // duplicate.
            Assert.Equal(new[] { 100 }, point.Unadvised);
            // Dispose unadvises the sinks left, then stops at Marshal.ReleaseComObject.
            Assert.Throws<ArgumentException>(() => ((IDisposable)events).Dispose());
            // Dispose unadvises the remaining cookies, 101 and 102, before the release throws.
            Assert.Equal(new[] { 100, 101, 102 }, point.Unadvised);
        }
    }
}
