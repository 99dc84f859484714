/*
 * Exposes AutoCAD LISP functions that hand work to an external helper executable and return its
 * results to LISP, and also holds a character-level string encoder. Each helper-launching function
 * reads positional string arguments: the helper root folder, a project folder and an optional
 * extra name. It checks that the folder and the helper exist, deletes its stale result file where
 * it has one, runs the helper with a verb and quoted arguments and waits for it to exit, then
 * turns any result file into a LISP list. LSP_UpdateCell instead fills an UpdateCellModel with its
 * arguments and the drawing's custom summary properties, runs it, and returns its status and
 * result lines. Most failures are written to the command line and return a single short built from
 * AcadTool.RTNONE.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Customization;
using cadnet;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.DatabaseServices;
using DRATEMEXSpace;
using Exception = System.Exception;

namespace DRATEMEXMgd19
{
   /// <summary>
   /// Holds only static string helpers, and the constructor does nothing, so CodeString is called
   /// without creating an instance.
   /// </summary>
   public class CADToolKit
    {
        public CADToolKit()
        {
        }
   
        /// <summary>
        /// Replaces one character by rebuilding the string, since .NET strings are immutable; the
        /// ref parameter hands the new string back to the caller's variable. An index outside
        /// 0..Length-1 leaves the string unchanged instead of throwing. For a one-character string
        /// the index-0 branch yields just c.
        /// </summary>
        static private void SetChar(ref string sText, int iIndex, char c)
        {
            if (iIndex >= 0 && iIndex < sText.Length)
            {
                if (iIndex == 0)
                {
                    sText = c.ToString() + sText.Substring(1);
                }
                else if (iIndex == sText.Length - 1)
                {
                    sText = sText.Substring(0, sText.Length - 1) + c.ToString();
                }
                else
                {
                    sText = sText.Substring(0, iIndex) + c.ToString()
                        + sText.Substring(iIndex + 1);
                }
            }
        }

        /// <summary>
        /// Encodes sSource with a running XOR key and returns the result. Each output character is
        /// the input character XORed with every key character in turn, which equals XOR with the
        /// fold of the whole key. After each character, the original input character is written
        /// into the key at position K, which cycles round-robin. Once as many characters as the key
        /// is long have been processed, the key holds only earlier source characters. The caller's
        /// key is not changed, because sKey is a by-value string parameter and only the local copy
        /// is rewritten.
        /// </summary>
        static public string CodeString(string sSource, string sKey)
        {
            // sCode starts as the source and is overwritten one position at a time. Reading
            // sCode[i] still gives the original character, because only positions before i have
            // been written.
            string sCode = sSource;
            char ch, ch0, ch1;
            int i, j, iLenKeys, iLenChs, K;
            iLenKeys = sKey.Length;
            iLenChs = sSource.Length;
            sCode = sSource;
            K = 0;
            for (i = 0; i < iLenChs; i++)
            {
                // ch0 becomes the encoded character, while ch1 keeps the original so it can be fed
                // into the key below.
                ch0 = sCode[i];
                ch1 = sCode[i];

                // Example: key character codes 3 and 5 fold to 3^5 = 6, so a source 'A' (65)
                // becomes 71 ('G'). The key then becomes 65,5, so the next source 'B' (66) is
                // XORed with 65^5 = 68, giving 6.
                for (j = 0; j < iLenKeys; j++)
                {
                    ch = sKey[j];
                    ch0 = (char)((int)ch0 ^ (int)ch);
                }
                SetChar(ref sCode, i, ch0);

                // K advances only when the key has at least one character, and it wraps to 0 after
                // the last key position.
                if (K >= 0 && K < iLenKeys)
                {
                    SetChar(ref sKey, K, ch1);
                    K++;
                    if (K >= iLenKeys)
                    {
                        K = 0;
                    }
                }
              
            }
            return sCode;
        }
    }
    /// <summary>
    /// The methods marked with LispFunction are callable from LISP and receive the LISP call's
    /// arguments, in order, as a ResultBuffer.
    /// </summary>
    public class CommandsMain
    {
        public static string m_LicenseFileName = "DRATEMEX.lic";
        public static string m_ServiceUrl = "http://www.licensing.example/product/ProductLicenseService.asmx";
        public static string m_ProductID = "";
        public static string m_RegistData_Path = "";
        public static string m_RegistData_Key = "LicenseData";

        public static int m_MaxLicenseDays = 3;

        public static string m_RegistData_Path_Add = "Software\\STMGD\\{d35fed7a-71eb-4ff7-b950-266b38f830c5}";
        public static string m_RegistData_Key_Add = "MC_Data";

        #region 【LISP 扩展函数】
        /// <summary>
        /// Lets LISP code test that this assembly is loaded. The arguments are ignored, and the
        /// call returns a short holding AcadTool.RTNORM.
        /// </summary>
        [LispFunction("LSP_DRATEMEXMgd_LOADED")]
        public object LSP_DRATEMEXMgd_LOADED(ResultBuffer args)
        {
            return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM);
        }

        /// <summary>
        /// Runs the helper with the res verb. The LISP arguments are the helper root folder, the
        /// project folder and an optional type string. It returns ("1" value) or ("2" name1 name2
        /// ...) from the result file. It returns ("-1") when the file's first line is neither 1 nor
        /// 2 or the file has fewer than two lines, and ("-2") when there is no result file.
        /// Failures before the helper runs return a single RTNONE short.
        /// </summary>
        [LispFunction("LSP_CommRes")]
        public object LSP_CommRes(ResultBuffer args)
        {
            string sPath = "", sApp = "", sType = "";
            string sAppPath, sArgument, sFile;
            int i = 0;

            AcadTool AT = new AcadTool();
            try
            {
                i = 0;
                // Arguments are positional by item index. i advances for every item, but only
                // string items are stored, so a non-string leaves its slot empty; items after the
                // third are ignored. If args is null, foreach throws, and the catch turns that
                // into an RTNONE return.
                foreach (TypedValue tv in args)
                {
                    if (tv.Value is string)
                    {
                        if (i == 0)
                        {
                            sApp = tv.Value.ToString();
                        }
                        else if (i == 1)
                        {
                            sPath = tv.Value.ToString();
                        }
                        else if (i == 2)
                        {
                            sType = tv.Value.ToString();
                        }
                    }
                    i++;
                }
            }
            catch (Exception err)
            {
                AT.currentEditor.WriteMessage("传入参数错误：" + err.Message);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            if (sApp.Length == 0)
            {
                AT.currentEditor.WriteMessage("传入参数为空\n");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            // Directory.Exists is false for an empty or invalid path, so a missing or non-string
            // second argument also stops here.
            if (!Directory.Exists(sPath))
            {
                AT.currentEditor.WriteMessage("不存在的路径:" + sPath + "\n");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            // The helper tool is expected at <first argument>\SupportMgd\DRATEMEXResComm.exe. The
            // first argument is used only to locate it.
            sAppPath = sApp + "\\SupportMgd\\DRATEMEXResComm.exe";
            // The folder and type are each wrapped in double quotes so that paths with spaces stay
            // one argument, as in res "<folder>" "<type>".
            if (sType.Length == 0)
            {
                sArgument = string.Format("res \"{0}\"", sPath);
            }
            else
            {
                sArgument = string.Format("res \"{0}\" \"{1}\"", sPath, sType);
            }

            // The helper's existence is checked after the argument string is built, but before
            // anything is deleted or started.
            if (!File.Exists(sAppPath))
            {
                AT.currentEditor.WriteMessage("未找到应用程序:" + sAppPath);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            // An exception from deleting the old result or from starting the helper is reported
            // and returns RTNONE. File.Delete does not throw for an absent file, and the folder is
            // already known to exist.
            try
            {
                // A result file left from an earlier run is removed first, so only this run's
                // result is read.
                File.Delete(sPath + "\\CommRes_Result.dat");
                // The helper runs synchronously, so WaitForExit blocks the calling AutoCAD command
                // until the process ends. The exit code is never read, so success is judged only
                // from the result file.
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = sAppPath;
                process.StartInfo.Arguments = sArgument;
                process.Start();
                process.WaitForExit();
                process.Dispose();
            }
            catch (Exception err)
            {
                AT.currentEditor.WriteMessage("运行错误:" + err.Message);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            // The result file is read from the project folder, where only this run can have written it.
            sFile = sPath + "\\CommRes_Result.dat";
            ResultBuffer resb = new ResultBuffer();
            if (File.Exists(sFile))
            {
                // The file is read with Encoding.Default, the platform's default encoding, and
                // lines after the second are ignored. Example: lines "2" and "a.dwg|b.dwg" yield
                // ("2" "a.dwg" "b.dwg"), and lines "1" and "abc" yield ("1" "abc").
                string[] sLines = File.ReadAllLines(sFile, System.Text.Encoding.Default);
                if (sLines.Length >= 2)
                {
                    if (sLines[0] == "2" || sLines[0] == "1")
                    {
                        resb.Add(new TypedValue(AcadTool.RTSTR, sLines[0]));
                        if (sLines[0] == "1")
                        {
                            resb.Add(new TypedValue(AcadTool.RTSTR, sLines[1]));
                        }
                        else
                        {
                            string[] sFiles;
                            // The second line is split on '|' into one entry per name, and a line
                            // without '|' becomes a single entry. Empty pieces between adjacent
                            // '|' characters are kept as empty strings.
                            if (sLines[1].IndexOf('|') >= 0)
                            {
                                sFiles = sLines[1].Split('|');
                            }
                            else
                            {
                                sFiles = new string[1];
                                sFiles[0] = sLines[1];
                            }
                            for (i = 0; i < sFiles.Length; i++)
                            {
                                resb.Add(new TypedValue(AcadTool.RTSTR, sFiles[i]));
                            }
                        }

                    }
                    else
                    {
                        resb.Add(new TypedValue(AcadTool.RTSTR, "-1"));
                    }
                }
                else
                {
                    resb.Add(new TypedValue(AcadTool.RTSTR, "-1"));
                }
            }
            else
            {
                // "-2" tells LISP that the helper left no result file, which is distinct from "-1"
                // for a file whose content did not match the two-line form.
                resb.Add(new TypedValue(AcadTool.RTSTR, "-2"));
            }

            return resb;
        }

        /// <summary>
        /// Uses the same argument checks, launch and result handling as LSP_CommRes, but with the
        /// efc verb and Efc_Result.dat in the project folder. It returns the same "1", "2", "-1"
        /// and "-2" list shapes.
        /// </summary>
        [LispFunction("LSP_THEfc")]
        public object LSP_THEfc(ResultBuffer args)
        {
            string sPath = "", sApp = "", sType = "";
            string sAppPath, sArgument, sFile;
            int i = 0;

            AcadTool AT = new AcadTool();
            try
            {
                i = 0;
                foreach (TypedValue tv in args)
                {
                    if (tv.Value is string)
                    {
                        if (i == 0)
                        {
                            sApp = tv.Value.ToString();
                        }
                        else if (i == 1)
                        {
                            sPath = tv.Value.ToString();
                        }
                        else if (i == 2)
                        {
                            sType = tv.Value.ToString();
                        }
                    }
                    i++;
                }
            }
            catch (Exception err)
            {
                AT.currentEditor.WriteMessage("传入参数错误：" + err.Message);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            if (sApp.Length == 0)
            {
                AT.currentEditor.WriteMessage("传入参数为空\n");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            if (!Directory.Exists(sPath))
            {
                AT.currentEditor.WriteMessage("不存在的路径:" + sPath + "\n");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            sAppPath = sApp + "\\SupportMgd\\DRATEMEXResComm.exe";
            if (sType.Length == 0)
            {
                sArgument = string.Format("efc \"{0}\"", sPath);
            }
            else
            {
                sArgument = string.Format("efc \"{0}\" \"{1}\"", sPath, sType);
            }

            if (!File.Exists(sAppPath))
            {
                AT.currentEditor.WriteMessage("未找到应用程序:" + sAppPath);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            try
            {
                // Removing Efc_Result.dat before the run is what lets a missing file afterwards
                // map to "-2" for this call.
                File.Delete(sPath + "\\Efc_Result.dat");
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = sAppPath;
                process.StartInfo.Arguments = sArgument;
                process.Start();
                process.WaitForExit();
                process.Dispose();
            }
            catch (Exception err)
            {
                AT.currentEditor.WriteMessage("运行错误:" + err.Message);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            sFile = sPath + "\\Efc_Result.dat";
            ResultBuffer resb = new ResultBuffer();
            if (File.Exists(sFile))
            {
                string[] sLines = File.ReadAllLines(sFile, System.Text.Encoding.Default);
                if (sLines.Length >= 2)
                {
                    if (sLines[0] == "2" || sLines[0] == "1")
                    {
                        resb.Add(new TypedValue(AcadTool.RTSTR, sLines[0]));
                        if (sLines[0] == "1")
                        {
                            resb.Add(new TypedValue(AcadTool.RTSTR, sLines[1]));
                        }
                        else
                        {
                            string[] sFiles;
                            if (sLines[1].IndexOf('|') >= 0)
                            {
                                sFiles = sLines[1].Split('|');
                            }
                            else
                            {
                                sFiles = new string[1];
                                sFiles[0] = sLines[1];
                            }
                            for (i = 0; i < sFiles.Length; i++)
                            {
                                resb.Add(new TypedValue(AcadTool.RTSTR, sFiles[i]));
                            }
                        }

                    }
                    else
                    {
                        resb.Add(new TypedValue(AcadTool.RTSTR, "-1"));
                    }
                }
                else
                {
                    resb.Add(new TypedValue(AcadTool.RTSTR, "-1"));
                }
            }
            else
            {
                resb.Add(new TypedValue(AcadTool.RTSTR, "-2"));
            }

            return resb;
        }

        /// <summary>
        /// Runs the helper with the dts_export verb on the project folder, adding the third
        /// argument as a quoted table name when one is given. No result file is read. Once the
        /// helper exits, an RTNORM short is returned whatever the helper did, so LISP learns only
        /// that it ran.
        /// </summary>
        [LispFunction("LSP_DtsExport")]
        public object LSP_DtsExport(ResultBuffer args)
        {
            AcadTool AT = new AcadTool();
            int i = 0;
            string sPath = "", sApp = "", sTableName = "";
            string sAppPath, sArgument;
            try
            {
                i = 0;
                foreach (TypedValue tv in args)
                {
                    if (tv.Value is string)
                    {
                        if (i == 0)
                        {
                            sApp = tv.Value.ToString();
                        }
                        else if (i == 1)
                        {
                            sPath = tv.Value.ToString();
                        }
                        else if (i == 2)
                        {
                            sTableName = tv.Value.ToString();
                        }
                    }
                    i++;
                }
            }
            catch (Exception err)
            {
                AT.currentEditor.WriteMessage("传入参数错误：" + err.Message);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            if (sApp.Length == 0)
            {
                AT.currentEditor.WriteMessage("传入参数为空\n");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            if (!Directory.Exists(sPath))
            {
                AT.currentEditor.WriteMessage("不存在的路径:" + sPath + "\n");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            sAppPath = sApp + "\\SupportMgd\\DRATEMEXResComm.exe";
            // The table name is passed only when given, as in dts_export "<folder>" "<table>".
            if (sTableName.Length == 0)
            {
                sArgument = string.Format("dts_export \"{0}\"", sPath);
            }
            else
            {
                sArgument = string.Format("dts_export \"{0}\" \"{1}\"", sPath, sTableName);
            }

            if (!File.Exists(sAppPath))
            {
                AT.currentEditor.WriteMessage("未找到应用程序:" + sAppPath);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            try
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = sAppPath;
                process.StartInfo.Arguments = sArgument;
                process.Start();
                process.WaitForExit();
                process.Dispose();
            }
            catch (Exception err)
            {
                AT.currentEditor.WriteMessage("运行错误:" + err.Message);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM);
        }

        /// <summary>
        /// Works like LSP_DtsExport but uses the dts_import verb, and the third argument, the table
        /// name, is required.
        /// </summary>
        [LispFunction("LSP_DtsImport")]
        public object LSP_DtsImport(ResultBuffer args)
        {
            AcadTool AT = new AcadTool();
            int i = 0;
            string sPath = "", sApp = "", sTableName = "";
            string sAppPath, sArgument;
            try
            {
                i = 0;
                foreach (TypedValue tv in args)
                {
                    if (tv.Value is string)
                    {
                        if (i == 0)
                        {
                            sApp = tv.Value.ToString();
                        }
                        else if (i == 1)
                        {
                            sPath = tv.Value.ToString();
                        }
                        else if (i == 2)
                        {
                            sTableName = tv.Value.ToString();
                        }
                    }
                    i++;
                }
            }
            catch (Exception err)
            {
                AT.currentEditor.WriteMessage("传入参数错误：" + err.Message);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            if (sApp.Length == 0)
            {
                AT.currentEditor.WriteMessage("传入参数为空\n");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            if (!Directory.Exists(sPath))
            {
                AT.currentEditor.WriteMessage("不存在的路径:" + sPath + "\n");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            sAppPath = sApp + "\\SupportMgd\\DRATEMEXResComm.exe";
            // This check comes before the helper-existence check, so a call missing both reports
            // the missing table name.
            if (sTableName.Length == 0)
            {
                AT.currentEditor.WriteMessage("未指定表列名称\n");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            sArgument = string.Format("dts_import \"{0}\" \"{1}\"", sPath, sTableName);


            if (!File.Exists(sAppPath))
            {
                AT.currentEditor.WriteMessage("未找到应用程序:" + sAppPath);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            try
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = sAppPath;
                process.StartInfo.Arguments = sArgument;
                process.Start();
                process.WaitForExit();
                process.Dispose();
            }
            catch (Exception err)
            {
                AT.currentEditor.WriteMessage("运行错误:" + err.Message);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM);
        }

        /// <summary>
        /// Runs the helper with the edps verb on the project folder and reads one value back from
        /// Edps_Result.dat. Only the first two arguments are read. The call always returns a
        /// two-item list: an RTNORM short and the value string. The value is empty when the file is
        /// missing or has no '=' after its first character.
        /// </summary>
        [LispFunction("LSP_Edps")]
        public object LSP_Edps(ResultBuffer args)
        {
            AcadTool AT = new AcadTool();
            int i = 0;
            string sPath = "", sApp = "", sTableName = "";
            string sAppPath, sArgument;
            AT.currentEditor.WriteMessage("\nLSP_Edps");
            try
            {
                i = 0;
                foreach (TypedValue tv in args)
                {
                    if (tv.Value is string)
                    {
                        if (i == 0)
                        {
                            sApp = tv.Value.ToString();
                        }
                        else if (i == 1)
                        {
                            sPath = tv.Value.ToString();
                        }
                    }
                    i++;
                }
            }
            catch (Exception err)
            {
                AT.currentEditor.WriteMessage("传入参数错误：" + err.Message);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            if (sApp.Length == 0)
            {
                AT.currentEditor.WriteMessage("传入参数为空\n");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            if (!Directory.Exists(sPath))
            {
                AT.currentEditor.WriteMessage("不存在的路径:" + sPath + "\n");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            sAppPath = sApp + "\\SupportMgd\\DRATEMEXResComm.exe";
            if (sTableName.Length == 0)
            {
                sArgument = string.Format("edps \"{0}\"", sPath);
            }
            else
            {
                sArgument = string.Format("edps \"{0}\" \"{1}\"", sPath, sTableName);
            }


            if (!File.Exists(sAppPath))
            {
                AT.currentEditor.WriteMessage("未找到应用程序:" + sAppPath);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            try
            {
                // Deleting the old result first means a missing file after the run gives an empty
                // value rather than a stale one.
                File.Delete(sPath + "\\Edps_Result.dat");
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = sAppPath;
                process.StartInfo.Arguments = sArgument;
                process.Start();
                process.WaitForExit();
                process.Dispose();
            }
            catch (Exception err)
            {
                AT.currentEditor.WriteMessage("运行错误:" + err.Message);
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }
            string sFile, sValue;
            sFile = sPath + "\\Edps_Result.dat";
            sValue = "";
            if (File.Exists(sFile))
            {
                // ReadAllText keeps line breaks, so everything after the first '=' is returned,
                // including a trailing newline and any further lines. For example, "H=12.5" plus a
                // line break gives "12.5" plus that line break. An '=' at position 0 is not
                // accepted, because the test is i > 0.
                string sLine = File.ReadAllText(sFile, System.Text.Encoding.Default);

                i = sLine.IndexOf('=');
                if (i > 0)
                {
                    sValue = sLine.Substring(i + 1);
                }
            }

            ResultBuffer resb = new ResultBuffer();
            resb.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM));
            resb.Add(new TypedValue(AcadTool.RTSTR, sValue));

            return resb;
        }

        /// <summary>
        /// Passes a cell-update request to UpdateCellModel. The LISP arguments are the settings XML
        /// path, the expected XML root name, the name of the node whose children are the cells,
        /// then alternating tag name and tag value strings. The result list starts with the model's
        /// status code as a short, followed by each result line, such as "W=5" or "W=5|true".
        /// </summary>
        [LispFunction("LSP_UpdateCell")]
        public object LSP_UpdateCell(ResultBuffer args)
        {
            int i = 0, iRet;
            int iArgs;
            string sSetFilePath = "", sSetRoot = "", sUpdateClassRoot = "";
            string sValue;
            List<string> ayTagName = new List<string>();
            List<string> ayTagValue = new List<string>();
            AcadTool CAD = new AcadTool();

            CAD.currentEditor.WriteMessage("更新表格");
            try
            {
                i = 0;
                iArgs = 0;
                // Non-string items advance i but do not flip iArgs, so they are skipped without
                // shifting the name/value pairing. Example: ("f.xml" "root" "cls" "A" "1" "B")
                // gives names A and B and the value 1.
                foreach (TypedValue tv in args)
                {
                    if (tv.Value is string)
                    {
                        if (i == 0)
                        {
                            sSetFilePath = tv.Value.ToString();
                        }
                        else if (i == 1)
                        {
                            sSetRoot = tv.Value.ToString();
                        }
                        else if (i == 2)
                        {
                            sUpdateClassRoot = tv.Value.ToString();
                        }
                        else
                        {
                            sValue = tv.Value.ToString();
                            if (iArgs == 0)
                            {
                                ayTagName.Add(sValue);
                                iArgs = 1;
                            }
                            else
                            {
                                ayTagValue.Add(sValue);
                                iArgs = 0;
                            }
                        }
                    }
                    i++;
                }
            }
            catch (Exception err)
            {
                // Unlike the other functions, a parsing error does not return here; processing
                // continues with whatever arguments were read before the failure.
                CAD.currentEditor.WriteMessage("传入参数错误：" + err.Message);
            }

            if (sSetFilePath == "")
            {
                CAD.currentEditor.WriteMessage("无传入参数");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            UpdateCellModel UCModel = new UpdateCellModel();

            // These assignments replace the model's defaults, so the root name the model checks is
            // always the second argument, or an empty string when it was not passed as a string.
            UCModel.m_SetFile = sSetFilePath;
            UCModel.m_SetRoot = sSetRoot;
            UCModel.m_UpdateClassRoot = sUpdateClassRoot;

            // Pairs are copied only up to the shorter list, so a trailing name with no value (B in
            // the example above) is dropped.
            i = 0;
            while (i < ayTagName.Count && i < ayTagValue.Count)
            {
                UCModel.m_ayTagName.Add(ayTagName[i]);
                UCModel.m_ayTagValue.Add(ayTagValue[i]);
                i++;
            }

            // The drawing's custom summary properties become the values that cells reach as
            // SummaryInfo.<name>. Keys and values are stored as strings in matching order.
            foreach (DictionaryEntry entry in new DatabaseSummaryInfoBuilder(CAD.currentDb.SummaryInfo).CustomPropertyTable)
            {
                UCModel.m_ayInfoName.Add(entry.Key.ToString());
                UCModel.m_ayInfoValue.Add(entry.Value.ToString());
            }

            CAD.currentEditor.WriteMessage("\nm_SetFile=" + UCModel.m_SetFile);
            CAD.currentEditor.WriteMessage("\nm_SetRoot=" + UCModel.m_SetRoot);
            CAD.currentEditor.WriteMessage("\nm_UpdateClassRoot=" + UCModel.m_UpdateClassRoot);
            CAD.currentEditor.WriteMessage("\nayTag=" + UCModel.m_ayTagName.Count.ToString());
            CAD.currentEditor.WriteMessage("\nayInfo=" + UCModel.m_ayInfoName.Count.ToString());

            // sValue is reused here for the model's error text, which is printed only when the
            // status is nonzero.
            iRet = UCModel.UpdateCell(out sValue,CAD.currentEditor);

            ResultBuffer resb = new ResultBuffer();

            // When iRet is nonzero, m_ayResult can still hold lines, because the model stops at a
            // failing expression but keeps earlier outputs; these are returned after the status.
            resb.Add(new TypedValue(AcadTool.RTSHORT, iRet));
            for (i = 0; i < UCModel.m_ayResult.Count; i++)
            {
                resb.Add(new TypedValue(AcadTool.RTSTR, UCModel.m_ayResult[i]));
                CAD.currentEditor.WriteMessage(string.Format("\nout[{0}]:{1}", i, UCModel.m_ayResult[i]));
            }
            if (iRet != 0)
            {
                CAD.currentEditor.WriteMessage(string.Format("\nerror[{0}]:{1}", iRet,sValue));
            }

            return resb;
        }

        #endregion
    }
}
