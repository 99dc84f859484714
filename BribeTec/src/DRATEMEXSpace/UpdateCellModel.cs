/*
 * Reads an XML settings file and turns each Cell element under a chosen node into "tag=value"
 * strings collected in m_ayResult. A first pass builds a script prelude. The prelude is the text
 * of every .js file in the settings file's folder, followed by one "var name= '...'" declaration
 * per input cell. Each declared value comes from the public tag or info name/value lists, or from
 * the cell's default. A second pass runs each cell's condition, express and readonly attributes
 * through JScriptEval after that prelude and records the results of output cells. m_SetFile and
 * m_UpdateClassRoot must be set before UpdateCell is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;

namespace DRATEMEXSpace
{
    public class UpdateCellModel
    {
        /// <summary>
        /// When true, condition, express, tagValue and readonly results are written to the editor,
        /// and condition and computed readonly results also open the debug dialog showing the whole
        /// script.
        /// </summary>
        public bool m_Debug = false;

        /// <summary>
        /// Path of the XML settings file; its directory is also scanned for .js files whose text
        /// starts every script.
        /// </summary>
        public string m_SetFile = "";
        /// <summary>
        /// Compared case-insensitively with the document's root tag name; a mismatch makes
        /// UpdateCell return 1.
        /// </summary>
        public string m_SetRoot = "DRATEMEX_UpdateCell";
        /// <summary>
        /// Name of the node whose Cell children are processed; if it is not found UpdateCell
        /// returns 2.
        /// </summary>
        public string m_UpdateClassRoot = "";
        /// <summary>
        /// Paired with m_ayTagValue by index: a name at index k takes the value at index k, and a
        /// name past the end of the value list falls back to the cell's default attribute.
        /// </summary>
        public List<string> m_ayTagName = new List<string>();
        public List<string> m_ayTagValue = new List<string>();
        /// <summary>
        /// Same index pairing as the tag lists, used only for cells whose valueInput has the form
        /// "SummaryInfo.Name".
        /// </summary>
        public List<string> m_ayInfoName = new List<string>();
        public List<string> m_ayInfoValue = new List<string>();

        /// <summary>
        /// Filled by UpdateCell with one "tag=value" entry per emitted output cell, optionally
        /// followed by "|readonly"; replaced with a new list on each call.
        /// </summary>
        public List<string> m_ayResult = new List<string>();

        public UpdateCellModel()
        {

        }

        //if find the same string return the index of ayList
        int FindInList(List<string> ayList, string sValue)
        {
            // Case-insensitive linear search that stops at the first match, so duplicate names
            // resolve to the earliest index; gives -1 for an empty list or no match.
            int iFindID = -1;

            for (int i = 0; i < ayList.Count; i++)
            {
                if (string.Compare(sValue, ayList[i], true) == 0)
                {
                    iFindID = i;
                    break;
                }
            }

            return iFindID;
        }

        //escape a value so it can be placed inside a quoted script string literal
        private static string EscapeScriptString(string sText)
        {
            // Null and empty input are returned unchanged.
            if (string.IsNullOrEmpty(sText))
                return sText;

            // Each character is handled once, so an inserted backslash is never escaped again; for
            // example O'Neil becomes O\'Neil and a\b becomes a\\b.
            StringBuilder sb = new StringBuilder(sText.Length);
            foreach (char c in sText)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\n': sb.Append("\\n"); break;
                    // Line and paragraph separators count as line terminators in JScript, so they
                    // cannot appear raw inside a quoted literal.
                    case '\u2028': sb.Append("\\u2028"); break;
                    case '\u2029': sb.Append("\\u2029"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        public int UpdateCell(out string sError, Autodesk.AutoCAD.EditorInput.Editor editAcad)
        {
            // Return codes: the loader's own code on load failure, 1 for a wrong root, 2 for a
            // missing class node, 100 for a failed evaluation, otherwise 0.
            m_ayResult = new List<string>();
            sError = "";

            int iRC = 0;
            XMLModel.CXMLFile xmlFile = new XMLModel.CXMLFile(m_SetFile);
            iRC = xmlFile.loadXml();
            if (iRC != 0)
            {
                sError = xmlFile.ErrorMessage;
                return iRC;
            }

            //root must is DRATEMEX_UpdateCell
            string sTagName = xmlFile.GettagName();
            if (string.Compare(sTagName, m_SetRoot, true) != 0)
            {
                sError = "Can't find xml root \"" + m_SetRoot + "\"";
                return 1;
            }


            XmlNode rootUpdateClass = xmlFile.getNode(null, m_UpdateClassRoot);
            if(rootUpdateClass == null)
            {
                sError = "Can't find node \"" + m_UpdateClassRoot + "\"";
                return 2;
            }

            XmlNode rootCell;

            int i,j;            
            string sAttrName;
            string sValue;
            string sCalExpress;
            string sTagValue;
            //store all global-variable for javascript
            List<string> glbTagName = new List<string>();
            List<string> glbVariableValue = new List<string>();
            string sExpressAll = "";

            //read value from accessary js files
            string[] fileList = Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(m_SetFile)), "*.js", SearchOption.TopDirectoryOnly);
            // Files are appended in the order GetFiles returns them, each followed by a newline so
            // the next file or declaration starts on its own line.
            if (fileList != null)
            {
                for(i= 0;i< fileList.Length; i++)
                {
                    sCalExpress = File.ReadAllText(fileList[i], Encoding.Default) + Environment.NewLine;
                    sExpressAll += sCalExpress;
                }
            }

            // First pass declares a script variable for every Cell whose valueInput is neither
            // "out" nor "out/in".
            for (i = 0; i < xmlFile.getChildNodeCount(rootUpdateClass); i++)
            {
                rootCell = xmlFile.getNode(rootUpdateClass, i);
                if (rootCell != null &&
                    string.Compare(rootCell.Name, "Cell", true) == 0)
                {
                    sValue = xmlFile.getNodeAttrValue(rootCell, "valueInput");
                    if (string.Compare(sValue, "out", true) != 0 &&
                        string.Compare(sValue, "out/in", true) != 0)
                    {
                        // A dot after at least one character means "Type.Name". For example
                        // "SummaryInfo.Title" gives type SummaryInfo and tag Title. A leading dot
                        // falls to the plain-tag branch below, and types other than SummaryInfo
                        // declare nothing.
                        if (sValue.IndexOf('.') > 0)
                        {
                            //get type
                            j = sValue.IndexOf('.');
                            string sType = sValue.Substring(0, j);
                            sTagName = sValue.Substring(j + 1);
                            sAttrName = xmlFile.getNodeAttrValue(rootCell, "name");
                            if (string.Compare(sType, "SummaryInfo", true) == 0)
                            {
                                j = FindInList(m_ayInfoName, sTagName);
                                if (j >= 0 && j < m_ayInfoValue.Count)
                                {
                                    sTagValue = m_ayInfoValue[j];
                                }
                                else
                                    sTagValue = xmlFile.getNodeAttrValue(rootCell, "default");
                                // The value is always quoted, so every variable is a string in
                                // script; a value 600 gives var w= '600';. The name is inserted
                                // without escaping.
                                sCalExpress = "var " + sAttrName + "= '" + EscapeScriptString(sTagValue) + "';" + Environment.NewLine;
                                if (sExpressAll.Length == 0)
                                    sExpressAll = sCalExpress;
                                else
                                    sExpressAll = sExpressAll + sCalExpress;

                                // Names and raw, unescaped values are kept in parallel so output
                                // cells with a tagValue attribute can copy them later.
                                glbTagName.Add(sAttrName);
                                glbVariableValue.Add(sTagValue);
                            }
                        }
                        else
                        {
                            // Plain input cells are matched by their tag attribute against
                            // m_ayTagName.
                            sTagName = xmlFile.getNodeAttrValue(rootCell, "tag");
                            sAttrName = xmlFile.getNodeAttrValue(rootCell, "name");
                            j = FindInList(m_ayTagName, sTagName);
                            if (j >= 0 && j < m_ayTagValue.Count)
                            {
                                sTagValue = m_ayTagValue[j];
                            }
                            else
                                sTagValue = xmlFile.getNodeAttrValue(rootCell, "default");
                            sCalExpress = "var " + sAttrName + "= '" + EscapeScriptString(sTagValue) + "';" + Environment.NewLine;
                            if (sExpressAll.Length == 0)
                                sExpressAll = sCalExpress;
                            else
                                sExpressAll = sExpressAll + sCalExpress;

                            glbTagName.Add(sAttrName);
                            glbVariableValue.Add(sTagValue);
                        }
                    }
                }
            }

            string sReadonly;
            string sExpress;
            string sScript;
            string sResult;
            string sEmptyOut;
            string sCondition;
            string sMessage;
            // One dialog is reused for every debug display; each break below only leaves the loop,
            // so Dispose still runs.
            dlgDebug debugDialog = new dlgDebug();

            // Second pass visits the Cell children again in document order; any failed evaluation
            // ends the loop with iRC 100, and entries added before it remain in m_ayResult.
            for (i = 0; i < xmlFile.getChildNodeCount(rootUpdateClass); i++)
            {
                rootCell = xmlFile.getNode(rootUpdateClass, i);
                if (rootCell != null &&
                    string.Compare(rootCell.Name, "Cell", true) == 0)
                {
                    sTagName = xmlFile.getNodeAttrValue(rootCell, "tag");

                    //deal condition, <Cell tag="_m0000_p" name="_Pan1Width" condition="true" express="pan1width" />
                    sCondition = xmlFile.getNodeAttrValue(rootCell, "condition");
                    // The condition runs as the last statement after the prelude; only a result
                    // equal to "true", ignoring case, lets the cell continue, so "false" or "1"
                    // skips it.
                    if (sCondition.Length > 0)
                    {
                        sScript = sExpressAll + Environment.NewLine + sCondition;
                        iRC = UtilModel.myUtil.JScriptEval(sScript, out sResult);
                        if (iRC != 0)
                        {
                            sError = string.Format("calculate [{0}] error:{1}\n{2}", sTagName, sResult, sCondition);
                            iRC = 100;
                            sMessage = string.Format("\n[{0}<condition>]:{1}", i, sError);
                            editAcad.WriteMessage(sMessage);
                            break;
                        }

                        if (m_Debug)
                        {
                            sMessage = string.Format("\n[{0}:{1} <condition>]:{2}", i, sTagName, sResult);
                            editAcad.WriteMessage(sMessage);
                            debugDialog.m_Debug = sScript + Environment.NewLine + "#############" + Environment.NewLine + sMessage;
                            debugDialog.ShowDialog();
                        }

                        //condition is false, skip next code
                        if (string.Compare(sResult, "true", true) != 0)
                            continue;
                    }

                    //cell must have valueInput attribute
                    sValue = xmlFile.getNodeAttrValue(rootCell, "valueInput");                    

                    // Only "out" cells produce results; "out/in" cells are neither declared nor
                    // emitted.
                    if (string.Compare(sValue, "out", true) == 0) //only output
                    {
                        sCalExpress = "";
                        sTagName = xmlFile.getNodeAttrValue(rootCell, "tag");
                        sEmptyOut = xmlFile.getNodeAttrValue(rootCell, "emptyout");
                        //<Cell valueInput="out" tag="r2000" express="true" />
                        sExpress = xmlFile.getNodeAttrValue(rootCell, "express");
                        // Without express, tagValue names a variable from the first pass. If
                        // _Pan1Width was declared with 600, tag r2000 gives "r2000=600"; an
                        // unknown name gives "r2000=".
                        if (sExpress.Length == 0)
                        {
                            //express is not exist, may be value
                            sExpress = xmlFile.getNodeAttrValue(rootCell, "tagValue");
                            j = FindInList(glbTagName, sExpress);
                            if (j >= 0 && j < glbVariableValue.Count)
                                sCalExpress = sTagName + "=" + glbVariableValue[j];
                            else
                                sCalExpress = sTagName + "=";

                            if (m_Debug)
                            {
                                sMessage = string.Format("\n[{0}<tagValue>]:{1}", i, sCalExpress);
                                editAcad.WriteMessage(sMessage);
                            }
                        }
                        else
                        {
                            // The expression's value, as text from JScriptEval, becomes the right
                            // side of "tag=value".
                            sScript = sExpressAll + Environment.NewLine + sExpress;
                            iRC = UtilModel.myUtil.JScriptEval(sScript, out sResult);
                            if (iRC == 0)
                            {
                                sCalExpress = sTagName + "=" + sResult;
                                if (m_Debug)
                                {
                                    sMessage = string.Format("\n[{0}<express>]:{1}", i, sCalExpress);
                                    editAcad.WriteMessage(sMessage);
                                }
                            }
                            else
                            {
                                sError = string.Format("calculate [{0}] error:{1}", sTagName, sResult);
                                iRC = 100;
                                sMessage = string.Format("\n[{0}<express>]:{1}", i, sError);
                                editAcad.WriteMessage(sMessage);
                                break;
                            }
                        }

                        // Trimming keeps trailing spaces from hiding the '=' that marks an empty
                        // value.
                        sCalExpress = sCalExpress.Trim();
                        if (sCalExpress.Length > 0)
                        {
                            //emptyout="false" skips an empty value
                            if (string.Compare(sEmptyOut, "false", true) != 0 || sCalExpress[sCalExpress.Length - 1] != '=')
                            {
                                sReadonly = xmlFile.getNodeAttrValue(rootCell, "readonly");
                                if (sReadonly.Length > 0)
                                {
                                    // A literal true or false is appended as given; any other text
                                    // is evaluated as script, so "w>500" might give
                                    // "r2000=600|true".
                                    if (string.Compare(sReadonly, "true", true) == 0 || string.Compare(sReadonly, "false", true) == 0)
                                    {
                                        sCalExpress = sCalExpress + "|" + sReadonly;
                                    }
                                    else
                                    {
                                        sScript = sExpressAll + Environment.NewLine + sReadonly;
                                        iRC = UtilModel.myUtil.JScriptEval(sScript, out sResult);
                                        if (iRC == 0)
                                        {
                                            sCalExpress = sCalExpress + "|" + sResult;
                                            if (m_Debug)
                                            {
                                                sMessage = string.Format("\n[{0}:{1} <readonly>]:{2}", i, sTagName, sResult);
                                                editAcad.WriteMessage(sMessage);
                                                debugDialog.m_Debug = sScript + Environment.NewLine + "#############" + Environment.NewLine + sMessage;
                                                debugDialog.ShowDialog();
                                            }
                                        }
                                        else
                                        {
                                            sError = string.Format("calculate [{0}] error:{1}\n{2}", sTagName, sResult, sReadonly);
                                            iRC = 100;
                                            sMessage = string.Format("\n[{0}<readonly>]:{1}", i, sError);
                                            editAcad.WriteMessage(sMessage);
                                            break;
                                        }
                                    }
                                }

                                // The entry is added only after readonly succeeds, so a readonly
                                // error leaves this cell out of the results.
                                m_ayResult.Add(sCalExpress);
                            }
                        }
                    }
                }
            }
            debugDialog.Dispose();

            // Gives 0 when nothing failed, including when no cell required evaluation, or 100
            // after a failed evaluation.
            return iRC;
        }
    }
}
