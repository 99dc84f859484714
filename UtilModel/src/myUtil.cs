using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace UtilModel
{
    /// <summary>
    /// Small helpers shared by the plug-ins and the controls.
    /// </summary>
    public static class myUtil
    {
        /// <summary>
        /// Evaluates a JScript text. Returns 0 with the value of the last statement as text (empty
        /// for undefined or null), or 1 with the error's message.
        /// </summary>
        public static int JScriptEval(string sScript, out string sResult)
        {
            try
            {
                Jint.Native.JsValue value = new Jint.Engine().Execute(sScript).GetCompletionValue();
                sResult = (value.IsUndefined() || value.IsNull()) ? "" : value.ToString();
                return 0;
            }
            catch (Exception ex)
            {
                sResult = ex.Message;
                return 1;
            }
        }

        /// <summary>
        /// True only when the whole text is an integer.
        /// </summary>
        public static bool isInteger(string sText, out int iValue)
        {
            return int.TryParse(sText, NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue);
        }

        /// <summary>
        /// True only when the whole text is a number.
        /// </summary>
        public static bool isNumeric(string sText, out double dValue)
        {
            return double.TryParse(sText, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue);
        }

        /// <summary>
        /// Equal within a small tolerance.
        /// </summary>
        public static bool fequ(double d1, double d2)
        {
            return Math.Abs(d1 - d2) < 1e-8;
        }

        /// <summary>
        /// The parts of the text between the separators, empty parts included.
        /// </summary>
        public static List<string> SpliteString(string sText, string sSeparator)
        {
            return new List<string>(sText.Split(new string[] { sSeparator }, StringSplitOptions.None));
        }

        /// <summary>
        /// The words of a search text, split at white space.
        /// </summary>
        public static List<string> SpliteRowData(string sText)
        {
            return new List<string>(sText.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public static bool isInList(List<string> ayList, string sValue, bool bIgnoreCase)
        {
            foreach (string s in ayList)
            {
                if (string.Compare(s, sValue, bIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public static void InformationMessage(string sText, string sCaption)
        {
            MessageBox.Show(sText, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
