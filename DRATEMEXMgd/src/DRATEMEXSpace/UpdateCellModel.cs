/*
 * Builds output cell values from an XML settings file, drawing tag values and summary properties.
 * UpdateCell loads the file, checks the root element name and finds the scene node, then makes two
 * passes over its Cell children. The first pass turns each input cell into a named value and a
 * JavaScript-style var line. The second builds each "out" cell by copying one of those values or
 * by evaluating its expression after all the var lines. Callers fill the m_ fields first; results
 * land in m_ayResult, which each call replaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Autodesk.AutoCAD.EditorInput;
using UtilModel;
using XMLModel;

namespace DRATEMEXSpace
{
    public class UpdateCellModel
    {
        public string m_SetFile = "";
        /// <summary>
        /// Name the XML root element must have, compared case-insensitively.
        /// </summary>
        public string m_SetRoot = "DRATEMEX_UpdateCell";
        public string m_UpdateClassRoot = "";
        /// <summary>
        /// Parallel lists matched by index; a name whose index has no value falls back to the
        /// cell's default attribute.
        /// </summary>
        public List<string> m_ayTagName = new List<string>();
        public List<string> m_ayTagValue = new List<string>();

        /// <summary>
        /// Parallel name/value lists of summary properties, looked up the same way as the tag
        /// lists.
        /// </summary>
        public List<string> m_ayInfoName = new List<string>();
        public List<string> m_ayInfoValue = new List<string>();

        /// <summary>
        /// Each entry is "tag=value", with "|true" appended for read-only cells.
        /// </summary>
        public List<string> m_ayResult = new List<string>();

        /// <summary>
        /// Case-insensitive linear search returning the first matching index or -1; "fl" in [FL,
        /// AREA] gives 0.
        /// </summary>
        private int FindInList(List<string> ayList, string sValue)
        {
            int ixA = -1;
            for (int ixh = 0; ixh < ayList.Count; ixh++)
            {
                if (string.Compare(sValue, ayList[ixh], true) == 0)
                {
                    ixA = ixh;
                    break;
                }
            }

            return (ixA);
        }

        /// <summary>
        /// 脚本字符串转义
        /// </summary>
        private static string EscapeScriptValue(string sValue)
        {
            // Backslashes are doubled first so the escapes added afterwards are not doubled again;
            // quotes and line breaks are escaped because the value sits in a single-quoted literal
            // on one line. C:\a's becomes C:\\a\'s.
            if (sValue == null)
                return ("");

            return (sValue.Replace("\\", "\\\\").Replace("'", "\\'")
                .Replace("\r", "\\r").Replace("\n", "\\n"));
        }

        public int UpdateCell(out string sError, Autodesk.AutoCAD.EditorInput.Editor editAcad)
        {
            m_ayResult = new List<string>();
            sError = "";

            int iret = 0;

            //打开xml
            XMLModel.CXMLFile xmlTest = new XMLModel.CXMLFile(m_SetFile);
            // A nonzero load status is returned unchanged, together with the loader's error
            // message.
            iret = xmlTest.loadXml();
            if (iret != 0)
            {
                sError = xmlTest.ErrorMessage;

                return (iret);
            }

            string sA;
            sA = xmlTest.GettagName();
            // Status 1 means the root element name differs from m_SetRoot; status 2 means the
            // scene node was not found.
            if (string.Compare(sA, m_SetRoot, true) != 0)
            {
                sError = "Can't find xml root \"" + m_SetRoot + "\"";

                return (1);
            }

            XmlNode nodeFloor = xmlTest.getNode(null, m_UpdateClassRoot);
            if (nodeFloor == null)
            {
                sError = "Can't find node \"" + m_UpdateClassRoot + "\"";

                return (2);
            }

            XmlNode nodeA;
            int ixh;
            int ixx;
            string sGetValue;
            string sExpress;
            string sName;
            string sTagValue;
            List<string> ayVarName = new List<string>();
            List<string> ayVarValue = new List<string>();
            string sVar = "";

            // First pass: every Cell whose valueInput is neither out nor out/in defines one
            // variable named by its name attribute.
            for (ixh = 0; ixh < xmlTest.getChildNodeCount(nodeFloor); ixh++)
            {
                nodeA = xmlTest.getNode(nodeFloor, ixh);
                if (nodeA != null && string.Compare(nodeA.Name, "Cell", true) == 0)
                {
                    sExpress = xmlTest.getNodeAttrValue(nodeA, "valueInput");
                    if (string.Compare(sExpress, "out", true) != 0 
                        && string.Compare(sExpress, "out/in", true) != 0)
                    {
                        // A '.' after the first character marks source.property; only the
                        // SummaryInfo source creates a variable, and other prefixes add nothing.
                        // Without such a dot, the tag attribute is looked up among the tag names.
                        if (sExpress.IndexOf('.') > 0)
                        {
                            //SummaryInfo
                            ixx = sExpress.IndexOf('.');
                            sA = sExpress.Substring(0, ixx);
                            sTagValue = sExpress.Substring(ixx + 1);

                            sName = xmlTest.getNodeAttrValue(nodeA, "name");
                            if (string.Compare(sA, "SummaryInfo", true) == 0)
                            {
                                //不区分大小写
                                ixx = FindInList(m_ayInfoName, sTagValue);
                                // A property not found falls back to the cell's default attribute.
                                if (ixx >= 0 && ixx < m_ayInfoValue.Count)
                                {
                                    sGetValue = m_ayInfoValue[ixx];
                                }
                                else
                                {
                                    sGetValue = xmlTest.getNodeAttrValue(nodeA, "default");
                                }

                                // Name floor with value 3F appends the line: var floor= '3F'; to
                                // the script prefix.
                                sA = "var " + sName + "= '" + EscapeScriptValue(sGetValue) + "';"
                                    + System.Environment.NewLine;
                                if (sVar.Length == 0)
                                {
                                    sVar = sA;
                                }
                                else
                                {
                                    sVar += sA;
                                }

                                ayVarName.Add(sName);
                                ayVarValue.Add(sGetValue);
                            }

                        }
                        else
                        {
                            //TAG
                            sTagValue = xmlTest.getNodeAttrValue(nodeA, "tag");
                            sName = xmlTest.getNodeAttrValue(nodeA, "name");

                            // The tag lookup is case-insensitive; a tag not found falls back to
                            // the cell's default attribute.
                            ixx = FindInList(m_ayTagName, sTagValue);
                            if (ixx >= 0 && ixx < m_ayTagValue.Count)
                            {
                                sGetValue = m_ayTagValue[ixx];
                            }
                            else
                            {
                                sGetValue = xmlTest.getNodeAttrValue(nodeA, "default");
                            }

                            sA = "var " + sName + "= '" + EscapeScriptValue(sGetValue) + "';"
                                + System.Environment.NewLine;

                            if (sVar.Length == 0)
                            {
                                sVar = sA;
                            }
                            else
                            {
                                sVar += sA;
                            }

                            ayVarName.Add(sName);
                            ayVarValue.Add(sGetValue);
                        }
                    }
                }
            }

            string sReadonly;
            string sEmptyOut;
            string sOut = "";

            // Second pass: only cells whose valueInput is out produce results, so out/in cells
            // take part in neither pass.
            for (ixh = 0; ixh < xmlTest.getChildNodeCount(nodeFloor); ixh++)
            {
                nodeA = xmlTest.getNode(nodeFloor, ixh);
                if (nodeA != null && string.Compare(nodeA.Name, "Cell", true) == 0)
                {
                    sExpress = xmlTest.getNodeAttrValue(nodeA, "valueInput");
                    if (string.Compare(sExpress, "out", true) == 0)
                    {
                        sOut = "";
                        sName = xmlTest.getNodeAttrValue(nodeA, "tag");
                        sEmptyOut = xmlTest.getNodeAttrValue(nodeA, "emptyout");
                        sExpress = xmlTest.getNodeAttrValue(nodeA, "express");
                        // Without an express attribute the value is copied from the first-pass
                        // variable named by tagValue, or left empty, giving "tag=".
                        if (sExpress.Length == 0)
                        {
                            sExpress = xmlTest.getNodeAttrValue(nodeA, "tagValue");
                            ixx = FindInList(ayVarName, sExpress);
                            if (ixx >= 0 && ixx < ayVarValue.Count)
                            {
                                sOut = sName + "=" + ayVarValue[ixx];
                            }
                            else
                            {
                                sOut = sName + "=";
                            }

                            sA = string.Format("\n[{0}<tagValue>]:{1}",ixh,sOut);
                            editAcad.WriteMessage(sA);
                        }
                        else
                        {
                            // The expression follows all the var lines, so it can refer to any
                            // input variable by its name.
                            sExpress = sVar + System.Environment.NewLine + sExpress;
                            iret = myUtil.JScriptEval(sExpress, out sA);
                            // A zero status leaves iret at 0, so the method returns 0 unless a
                            // cell fails.
                            if (iret == 0)
                            {
                                sOut = sName + "=" + sA;
                                sA = string.Format("\n[{0}<express>]:{1}", ixh, sOut);
                                editAcad.WriteMessage(sA);
                            }
                            else
                            {
                                // A failed evaluation sets status 100 and stops the pass; results
                                // already added stay in m_ayResult.
                                sError = string.Format("calculate [{0}] error:{1}", sName, sA);
                                iret = 100;

                                sA = string.Format("\n[{0}<express>]:{1}", ixh, sError);
                                editAcad.WriteMessage(sA);
                                break;
                            }
                        }
                        sOut = sOut.Trim();
                        if (sOut.Length > 0)
                        {
                            // A value ending in '=' is dropped only when emptyout is "false";
                            // "FL=" is kept when the attribute is absent.
                            if (string.Compare(sEmptyOut, "false", true) != 0
                                || sOut[sOut.Length - 1] != '=')
                            {
                                sReadonly = xmlTest.getNodeAttrValue(nodeA, "readonly");
                                if (string.Compare(sReadonly, "true", true) == 0)
                                {
                                    sOut += "|true";
                                }
                                m_ayResult.Add(sOut);
                            }
                        }
                    }
                }
            }

            // Returns 0, the loader's status, 1, 2 or 100 as described above.
            return (iret);
        }


    }

}
