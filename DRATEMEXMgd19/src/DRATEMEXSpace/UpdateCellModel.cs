/*
 * Builds output cell values from an XML settings file, input tag values and drawing summary
 * properties. UpdateCell loads m_SetFile, checks its root against m_SetRoot, finds the node
 * m_UpdateClassRoot, and makes two passes over that node's Cell children. The first pass resolves
 * each input cell's value, records it under the cell's name, and appends a var declaration to a
 * shared script prefix. The second pass turns each output cell into a "tag=value" line in
 * m_ayResult, using either a recorded input value or an expression evaluated after that prefix.
 * Callers fill the public lists before calling UpdateCell and read m_ayResult afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Autodesk.AutoCAD.Customization;
using XMLModel;
using UtilModel;
using Autodesk.AutoCAD.EditorInput;


namespace DRATEMEXSpace {
    /// <summary>
    /// m_ayTagName with m_ayTagValue, and m_ayInfoName with m_ayInfoValue, are parallel lists: the
    /// value at index n belongs to the name at index n.
    /// </summary>
    public class UpdateCellModel
    {
        public string m_SetFile = "";
        public string m_SetRoot = "DRATEMEX_UpdateCell";
        public string m_UpdateClassRoot = "";
        public List<string> m_ayTagName = new List<string>();
        public List<string> m_ayTagValue = new List<string>();
        public List<string> m_ayInfoName = new List<string>();
        public List<string> m_ayInfoValue = new List<string>();
        public List<string> m_ayResult = new List<string>();
        public UpdateCellModel()
        {
        }

        /// <summary>
        /// Returns the index of the first entry equal to sValue ignoring case, or -1 when there is
        /// none. With duplicates the earliest entry wins, so 'Width' finds an earlier 'WIDTH'.
        /// </summary>
        private int FindInList(List<string> ayList,string sValue)
        {
            int iFind = -1;
            for (int i = 0; i < ayList.Count; i++)
            {
                if (string.Compare(sValue,ayList[i],true)==0)
                {
                    iFind = i;
                    break;
                }
            }
            return iFind;
        }

        /// <summary>
        /// Escapes a value for a single-quoted script string literal, and null gives an empty
        /// literal. Backslashes are doubled first so that the backslashes added for quotes and line
        /// breaks are not doubled again. For example, it's becomes it\'s, and a line break becomes
        /// \n.
        /// </summary>
        private static string QuoteScriptValue(string sValue)
        {
            if (sValue == null)
            {
                return "";
            }
            return sValue.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// Returns 0 on success. Otherwise it returns the loadXml code, 1 when the root name
        /// differs from m_SetRoot ignoring case, 2 when m_UpdateClassRoot is not found, or 100 when
        /// an expression fails, with sError describing the failure. m_ayResult is replaced at the
        /// start, so results do not accumulate across calls. editAcad receives a trace line for
        /// each output cell.
        /// </summary>
        public  int UpdateCell(out string sError, Editor editAcad)
        {
            m_ayResult = new List<string>();
            sError = "";
            int iReturn = 0;
            CXMLFile pXml = new CXMLFile(m_SetFile);
            iReturn = pXml.loadXml();
            if (iReturn != 0)
            {
                sError = pXml.ErrorMessage;
                return iReturn;
            }
            string sXmlRoot = pXml.GettagName();
            if (string.Compare(sXmlRoot,m_SetRoot,true)!=0)
            {
                sError = "Can't find xml root \"" + m_SetRoot + "\"";
                return 1;
            }
            XmlNode pRoot = pXml.getNode(null, m_UpdateClassRoot);
            if (pRoot == null)
            {
                sError = "Can't find node \"" + m_UpdateClassRoot + "\"";
                return 2;
            }
            XmlNode pNodeFrame;
            int i, iFind;
            string sName, sValInput, s, sValue, sTag;
            List<string> ayTagName = new List<string>();
            List<string> ayTagValue = new List<string>();
            string sEvalLine = "";
            // First pass: a cell whose valueInput is neither out nor out/in is an input. A
            // valueInput with a '.' after its first character is read as Head.Tail, and only a
            // SummaryInfo head is handled, taking the summary property named Tail; other heads add
            // nothing. Any other valueInput makes the cell read the input tag named by its tag
            // attribute. In both cases a missing match falls back to the default attribute.
            for (i = 0; i < pXml.getChildNodeCount(pRoot); i++)
            {
                pNodeFrame = pXml.getNode(pRoot, i);
                if (pNodeFrame != null)
                {
                    if (string.Compare(pNodeFrame.Name, "Cell", true) == 0)
                    {
                        sValInput = pXml.getNodeAttrValue(pNodeFrame, "valueInput");
                        if (string.Compare(sValInput,"out",true)!=0 && string.Compare(sValInput,"out/in",true)!=0)
                        {
                            if (sValInput.IndexOf('.') > 0)
                            {
                                iFind = sValInput.IndexOf('.');
                                string sHead = sValInput.Substring(0, iFind);
                                string sTail = sValInput.Substring(iFind + 1);
                                sName = pXml.getNodeAttrValue(pNodeFrame, "name");
                                if (string.Compare(sHead, "SummaryInfo", true) == 0)
                                {
                                    iFind = FindInList(m_ayInfoName, sTail);
                                    if (iFind >= 0 && iFind < m_ayInfoValue.Count)
                                    {
                                        sValue = m_ayInfoValue[iFind];
                                    }
                                    else
                                    {
                                        sValue = pXml.getNodeAttrValue(pNodeFrame, "default");
                                    }
                                    // Each input adds a line such as var W= '5'; to the shared
                                    // prefix, so later expressions can use the cell's name as a
                                    // variable. The name is also kept in ayTagName for tagValue
                                    // lookups.
                                    s = "var " + sName + "= '" + QuoteScriptValue(sValue) + "';" + Environment.NewLine;
                                    if (sEvalLine.Length == 0)
                                    {
                                        sEvalLine = s;
                                    }
                                    else
                                    {
                                        sEvalLine += s;
                                    }
                                    ayTagName.Add(sName);
                                    ayTagValue.Add(sValue);
                                }
                            }
                            else
                            {
                                sTag = pXml.getNodeAttrValue(pNodeFrame, "tag");
                                sName = pXml.getNodeAttrValue(pNodeFrame, "name");
                                iFind = FindInList(m_ayTagName, sTag);
                                if (iFind >= 0 && iFind < m_ayTagValue.Count)
                                {
                                    sValue = m_ayTagValue[iFind];
                                }
                                else
                                {
                                    sValue = pXml.getNodeAttrValue(pNodeFrame, "default");
                                }
                                s = "var " + sName + "= '" + QuoteScriptValue(sValue) + "';" + Environment.NewLine;
                                if (sEvalLine.Length == 0)
                                {
                                    sEvalLine = s;
                                }
                                else
                                {
                                    sEvalLine += s;
                                }
                                ayTagName.Add(sName);
                                ayTagValue.Add(sValue);
                            }
                        }
                    }
                }
            }

            // Second pass: only cells whose valueInput is exactly out, in any case, produce
            // results, so out/in cells take part in neither pass. The index i is the child
            // position, which the trace messages show.
            for (i = 0; i < pXml.getChildNodeCount(pRoot); i++)
            {
                pNodeFrame = pXml.getNode(pRoot, i);
                if (pNodeFrame != null)
                {
                    if (string.Compare(pNodeFrame.Name, "Cell", true) == 0)
                    {
                        sValInput = pXml.getNodeAttrValue(pNodeFrame, "valueInput");
                        if (string.Compare(sValInput, "out", true) == 0)
                        {

                            s = "";
                            sTag = pXml.getNodeAttrValue(pNodeFrame, "tag");
                            string sEmptyOut = pXml.getNodeAttrValue(pNodeFrame, "emptyout");
                            string sPressValue;
                            string sExpress;

                            // Without an express attribute, the value is copied from the input
                            // cell whose name equals tagValue. An unknown name gives an empty
                            // value, as in W=.
                            sExpress = pXml.getNodeAttrValue(pNodeFrame, "express");
                            if (sExpress.Length == 0)
                            {

                                sPressValue = pXml.getNodeAttrValue(pNodeFrame, "tagValue");
                                iFind = FindInList(ayTagName, sPressValue);
                                if (iFind >= 0 && iFind < ayTagValue.Count)
                                {
                                    s = sTag + "=" + ayTagValue[iFind];
                                }
                                else
                                {
                                    s = sTag + "=";
                                }

                                string s1e;
                                s1e = "\n[" + i + "<tagValue>]:" ;
                                s1e += s;
                                editAcad.WriteMessage(s1e);
                            }
                            else
                            {
                                // The expression is evaluated after every input declaration, so it
                                // can refer to any input cell name. On a nonzero return, the
                                // output text becomes the error message, code 100 is set and the
                                // loop stops, keeping the results already added.
                                iReturn = myUtil.JScriptEval(sEvalLine + Environment.NewLine + sExpress, out sValue);
                                if (iReturn == 0)
                                {
                                    s = sTag + "=" + sValue;
                                    string s1e;
                                    s1e = "\n[" + i + "<express>]:";
                                    s1e += s;
                                    editAcad.WriteMessage(s1e);
                                }
                                else
                                {
                                    sError = string.Format("calculate [{0}] error:{1}", sTag , sValue);
                                    iReturn = 100;
                                    string s1e;
                                    s1e = "\n[" + i + "<express>]:";
                                    s1e += sError;
                                    editAcad.WriteMessage(s1e);
                                    break;
                                }
                            }

                            // Trim removes surrounding whitespace. When emptyout is false in any
                            // case, a line ending in '=' is dropped, for example W=; otherwise it
                            // is kept. A readonly attribute of true appends |true, as in W=5|true.
                            s=s.Trim();
                            if (s.Length > 0)
                            {
                                if (string.Compare(sEmptyOut, "false", true) != 0 || s[s.Length - 1] != '=')
                                {
                                    if (string.Compare(pXml.getNodeAttrValue(pNodeFrame,"readonly"),"true",true)==0)
                                    {
                                        s += "|true";
                                    }
                                    m_ayResult.Add(s);
                                }
                            }
                        }
                    }
                }
            }
            return iReturn;
        }



    }
}
