using System;
using System.Windows.Forms;

namespace AxTHCalcExExample
{
    /// <summary>
    /// Shows how a host uses AxTH_CalcEx: it answers GetPropValue, and here plays the control's part
    /// by calling back through AxTH_CalcExEventMulticaster as the control would.
    /// Usage: AxTHCalcExExample [PROPNAME...]; the handler answers true for names that start with "Is".
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            AxTHCalcEx.AxTH_CalcEx calc = new AxTHCalcEx.AxTH_CalcEx();
            calc.GetPropValue += new AxTHCalcEx.__TH_CalcEx_GetPropValueEventHandler(calc_GetPropValue);
            AxTHCalcEx.AxTH_CalcExEventMulticaster control = new AxTHCalcEx.AxTH_CalcExEventMulticaster(calc);
            string[] names = args.Length > 0 ? args : new string[] { "IsVisible", "Width" };
            foreach (string name in names)
            {
                bool flag = false;
                control.GetPropValue(name, ref flag);
                Console.WriteLine("GetPropValue " + name + " => " + flag);
            }
            try
            {
                calc.RunCalc();
            }
            catch (AxHost.InvalidActiveXStateException ex)
            {
                Console.WriteLine("RunCalc without a control: " + ex.GetType().Name + ": " + ex.Message);
            }
            return 0;
        }

        static void calc_GetPropValue(object sender, AxTHCalcEx.__TH_CalcEx_GetPropValueEvent e)
        {
            e.theFlag = e.propName.StartsWith("Is");
        }
    }
}
