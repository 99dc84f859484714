/*
 * Exposes AutoCAD script functions that run DRATEMEXResComm.exe on a project folder and one that
 * fills table cells from drawing data. Each run function reads positional string arguments
 * (application folder, project folder, optional third value) and checks that the folder and the
 * executable exist. It quotes the arguments through EscapeArg, starts the process and blocks until
 * it exits. LSP_CommRes and LSP_THEfc turn a two-line status file into a list of strings, LSP_Edps
 * returns the text after '=' in its file, and the two Dts functions return RTNORM once the process
 * has ended. LSP_UpdateCell gathers tag pairs and the drawing's custom summary properties into an
 * UpdateCellModel, runs UpdateCell, and returns its status followed by its result strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.IO;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using UtilModel;

namespace DRATEMEXMgd
{
    /// <summary>
    /// Script functions and commands that hand a project folder to DRATEMEXResComm.exe, wait for it to
    /// finish, and convert its result file into values the script can read.
    /// </summary>
    public class CommandsMain
    {
        /// <summary>
        /// 命令行参数转义
        /// </summary>
        private static string EscapeArg(string sValue)
        {
            // Null or empty input comes back unchanged; every caller puts the result inside double
            // quotes, so quoting is not done here.
            if (string.IsNullOrEmpty(sValue))
                return (sValue);

            // Escapes each embedded quote by Windows command-line parsing rules: the backslashes
            // directly before a quote are doubled and the quote becomes \", so they are read back
            // as literal characters; a"b becomes a\"b and x\"y becomes x\\\"y.
            string sA = Regex.Replace(sValue, @"(\\*)""", "$1$1\\\"");
            // Doubles a trailing run of backslashes because the caller appends a closing quote
            // that a lone trailing backslash would escape; C:\proj\ becomes C:\proj\\ and is
            // parsed back as C:\proj\.
            sA = Regex.Replace(sA, @"(\\+)$", "$1$1");
            return (sA);
        }

        [LispFunction("LSP_DRATEMEXMgd_LOADED")]
        public Object LSP_DRATEMEXMgd_LOADED(ResultBuffer args)
        {
            // Always answers with RTNORM as a short, so a script can call it to check that this
            // assembly's functions are registered.
            return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNORM)); 
        }

        /// <summary>
        /// Prints each custom property of the current drawing's summary info as key=value, the same
        /// table LSP_UpdateCell hands to UpdateCellModel.
        /// </summary>
        [CommandMethod("TestDRATEMEXMgd")]
        public void TestDRATEMEXMgd()
        {
            cadnet.AcadTool oAcadTool = new cadnet.AcadTool();

            oAcadTool.currentEditor.WriteMessage("\nthis is command TestDRATEMEXMgd");
            Autodesk.AutoCAD.DatabaseServices.DatabaseSummaryInfo info = oAcadTool.currentDb.SummaryInfo;
            // The builder is only read here; nothing is converted back into the drawing's
            // SummaryInfo.
            Autodesk.AutoCAD.DatabaseServices.DatabaseSummaryInfoBuilder infoBuilder 
                = new Autodesk.AutoCAD.DatabaseServices.DatabaseSummaryInfoBuilder(info);
            foreach (System.Collections.DictionaryEntry de in infoBuilder.CustomPropertyTable)
            {
                oAcadTool.currentEditor.WriteMessage("\n" + de.Key + "=" + de.Value);
            }
        }

        /// <summary>
        /// Prints a message and returns RTNONE as a short, the value the other functions use to
        /// signal failure.
        /// </summary>
        [LispFunction("LSP_TestDRATEMEXMgd")]
        public Object LSP_TestDRATEMEXMgd(ResultBuffer args)
        {
            cadnet.AcadTool oAcadTool = new cadnet.AcadTool();
            oAcadTool.currentEditor.WriteMessage("this is LISP LSP_TestDRATEMEXMgd");

            return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
        }

        /// <summary>
        /// Runs the exe with the "res" verb; positions are 0 application folder, 1 project folder,
        /// 2 optional setting. Returns a list of strings from CommRes_Result.dat, or RTNONE as a
        /// short for any failure before that file is read.
        /// </summary>
        [LispFunction("LSP_CommRes")]
        public Object LSP_CommRes(ResultBuffer args)
        {
            cadnet.AcadTool oAcadTool = new cadnet.AcadTool();
            // Counts argument positions while parsing and is reused later as the index over the
            // split result fields.
            int ixh = 0;

            string sPath = "";
            string sApp = "";
            string sSetting = "";

            //1.获取参数
            try
            {
                ixh = 0;
                // Positions count every value, string or not, so a non-string at position 0 leaves
                // sApp empty and stops the call below; values past position 2 are ignored. A null
                // args makes the foreach throw, and the catch reports it.
                foreach (TypedValue typedValue in args)
                {
                    if (typedValue.Value is string)
                    {
                        if (ixh == 0)
                            sApp = (string)typedValue.Value;
                        else if (ixh == 1)
                            sPath = (string)typedValue.Value;
                        else if (ixh == 2)
                            sSetting = (string)typedValue.Value;
                    }
                    ixh++;
                }
            }
            catch (System.Exception ex)
            {
                oAcadTool.currentEditor.WriteMessage("传入参数错误：" + ex.Message);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            //2.执行相应的程序
            if (sApp.Length == 0)
            {
                // An empty application folder is rejected before any file-system check is made.
                oAcadTool.currentEditor.WriteMessage("传入参数为空\n");

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            // The project folder must exist because both the argument and the result file path are
            // built from it; an empty sPath also fails here.
            if (System.IO.Directory.Exists(sPath) == false)
            {
                oAcadTool.currentEditor.WriteMessage("不存在的路径:" + sPath + "\n");

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }
            // The executable must sit directly in the application folder; the path is built by
            // plain concatenation with a backslash.
            string sAppPath = sApp + "\\DRATEMEXResComm.exe";
            string sArgs = ""; 
            // The setting is passed only when it is non-empty; folder C:\p with setting s gives
            // the command line: res "C:\p" "s".
            if (sSetting.Length == 0)
            {
                sArgs = string.Format("res \"{0}\"", EscapeArg(sPath));
            }
            else
            {
                sArgs = string.Format("res \"{0}\" \"{1}\"", EscapeArg(sPath), EscapeArg(sSetting));
            }

            // A missing executable returns RTNONE before the old result file is touched.
            if (System.IO.File.Exists(sAppPath) == false)
            {
                oAcadTool.currentEditor.WriteMessage("未找到应用程序:" + sAppPath);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            try
            {
                // A result file left from an earlier run is removed first, so only this run's
                // result is read.
                System.IO.File.Delete(sPath + "\\CommRes_Result.dat");
                // Only the file name and arguments are set on StartInfo; everything else keeps its
                // defaults.
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = sAppPath;   //可执行程序
                p.StartInfo.Arguments = sArgs;//参数以空格分隔，如果某个参数为空，可以传入””

                p.Start();
                // Blocks the AutoCAD thread until the exe exits, so the result file is complete
                // before it is read; the exit code is not read, and success is judged only from
                // the file.
                p.WaitForExit();
                p.Dispose();
            }
            catch (System.Exception ex)
            {
                // Any exception while deleting the old file (for example one still in use),
                // starting or waiting returns RTNONE.
                oAcadTool.currentEditor.WriteMessage("运行错误:" + ex.Message);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            //3.返回结果
            string sFile = sPath + "\\CommRes_Result.dat";
            ResultBuffer rbReturn = new ResultBuffer();
            if (System.IO.File.Exists(sFile) == true)
            {
                // Read with Encoding.Default, so non-ASCII text survives only if the exe writes in
                // that same encoding.
                string[] ayLines = System.IO.File.ReadAllLines(sFile, Encoding.Default);
                if (ayLines.Length >= 2)
                {
                    if (ayLines[0] == "2" || ayLines[0] == "1")
                    {
                        rbReturn.Add(new TypedValue(cadnet.AcadTool.RTSTR, ayLines[0]));
                        if (ayLines[0] == "1")
                        {
                            rbReturn.Add(new TypedValue(cadnet.AcadTool.RTSTR, ayLines[1]));
                        }
                        else //ayLines[0] == 2
                        {
                            string[] ayA;
                            // Without a '|' the whole line becomes one field, so status 2 always
                            // yields at least one string after the status.
                            if (ayLines[1].IndexOf('|') >= 0)
                            {
                                ayA = ayLines[1].Split('|');
                            }
                            else
                            {
                                ayA = new string[1];
                                ayA[0] = ayLines[1];
                            }

                            for (ixh = 0; ixh < ayA.Length; ixh++)
                            {
                                rbReturn.Add(new TypedValue(cadnet.AcadTool.RTSTR, ayA[ixh]));
                            }
                        }
                    }
                    else
                    {
                        rbReturn.Add(new TypedValue(cadnet.AcadTool.RTSTR, "-1"));
                    }
                }
                else
                {
                    rbReturn.Add(new TypedValue(cadnet.AcadTool.RTSTR, "-1"));
                }
            }
            else
            {
                // "-2" means no result file exists after the run; because the old file was deleted
                // first, this is the case when the exe wrote none.
                rbReturn.Add(new TypedValue(cadnet.AcadTool.RTSTR, "-2"));
            }

            // Every path that reaches the result file returns a list of strings, never the RTNONE
            // short.
            return (rbReturn);
        }

        /// <summary>
        /// Same flow as LSP_CommRes with the "efc" verb, reading Efc_Result.dat with the same
        /// status and payload rules and the same "-1"/"-2" codes.
        /// </summary>
        [LispFunction("LSP_THEfc")]
        public Object LSP_THEfc(ResultBuffer args)
        {
            cadnet.AcadTool oAcadTool = new cadnet.AcadTool();
            int ixh = 0;

            string sPath = "";
            string sApp = "";
            string sSetting = "";

            //1.获取参数
            try
            {
                ixh = 0;
                // Same positional parsing as LSP_CommRes: application folder, project folder,
                // optional setting.
                foreach (TypedValue typedValue in args)
                {
                    if (typedValue.Value is string)
                    {
                        if (ixh == 0)
                            sApp = (string)typedValue.Value;
                        else if (ixh == 1)
                            sPath = (string)typedValue.Value;
                        else if (ixh == 2)
                            sSetting = (string)typedValue.Value;
                    }
                    ixh++;
                }
            }
            catch (System.Exception ex)
            {
                oAcadTool.currentEditor.WriteMessage("传入参数错误：" + ex.Message);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            //2.执行相应的程序
            if (sApp.Length == 0)
            {
                oAcadTool.currentEditor.WriteMessage("传入参数为空\n");

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            if (System.IO.Directory.Exists(sPath) == false)
            {
                oAcadTool.currentEditor.WriteMessage("不存在的路径:" + sPath + "\n");

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }
            string sAppPath = sApp + "\\DRATEMEXResComm.exe";
            string sArgs = "";
            if (sSetting.Length == 0)
            {
                sArgs = string.Format("efc \"{0}\"", EscapeArg(sPath));
            }
            else
            {
                sArgs = string.Format("efc \"{0}\" \"{1}\"", EscapeArg(sPath), EscapeArg(sSetting));
            }

            if (System.IO.File.Exists(sAppPath) == false)
            {
                oAcadTool.currentEditor.WriteMessage("未找到应用程序:" + sAppPath);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            try
            {
                // Removes a leftover Efc_Result.dat so that a run writing nothing reports "-2"
                // rather than old data.
                System.IO.File.Delete(sPath + "\\Efc_Result.dat");
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = sAppPath;   //可执行程序
                p.StartInfo.Arguments = sArgs;//参数以空格分隔，如果某个参数为空，可以传入””

                p.Start();
                p.WaitForExit();
                p.Dispose();
            }
            catch (System.Exception ex)
            {
                oAcadTool.currentEditor.WriteMessage("运行错误:" + ex.Message);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            //3.返回结果
            string sFile = sPath + "\\Efc_Result.dat";
            // Status "1" returns the payload line as is; status "2" returns its '|'-separated
            // fields after the status.
            ResultBuffer rbReturn = new ResultBuffer();
            if (System.IO.File.Exists(sFile) == true)
            {
                string[] ayLines = System.IO.File.ReadAllLines(sFile, Encoding.Default);
                if (ayLines.Length >= 2)
                {
                    if (ayLines[0] == "2" || ayLines[0] == "1")
                    {
                        rbReturn.Add(new TypedValue(cadnet.AcadTool.RTSTR, ayLines[0]));
                        if (ayLines[0] == "1")
                        {
                            rbReturn.Add(new TypedValue(cadnet.AcadTool.RTSTR, ayLines[1]));
                        }
                        else //ayLines[0] == 2
                        {
                            string[] ayA;
                            if (ayLines[1].IndexOf('|') >= 0)
                            {
                                ayA = ayLines[1].Split('|');
                            }
                            else
                            {
                                ayA = new string[1];
                                ayA[0] = ayLines[1];
                            }

                            for (ixh = 0; ixh < ayA.Length; ixh++)
                            {
                                rbReturn.Add(new TypedValue(cadnet.AcadTool.RTSTR, ayA[ixh]));
                            }
                        }
                    }
                    else
                    {
                        rbReturn.Add(new TypedValue(cadnet.AcadTool.RTSTR, "-1"));
                    }
                }
                else
                {
                    rbReturn.Add(new TypedValue(cadnet.AcadTool.RTSTR, "-1"));
                }
            }
            else
            {
                rbReturn.Add(new TypedValue(cadnet.AcadTool.RTSTR, "-2"));
            }

            // Returns a list of strings on every path that gets past the process run.
            return (rbReturn);
        }

        /// <summary>
        /// Runs the exe with the "dts_export" verb and the same arguments; no result file is
        /// deleted or read.
        /// </summary>
        [LispFunction("LSP_DtsExport")]
        public Object LSP_DtsExport(ResultBuffer args)
        {
            cadnet.AcadTool oAcadTool = new cadnet.AcadTool();
            int ixh = 0;

            string sPath = "";
            string sApp = "";
            string sSetting = "";

            //1.获取参数
            try
            {
                ixh = 0;
                foreach (TypedValue typedValue in args)
                {
                    if (typedValue.Value is string)
                    {
                        if (ixh == 0)
                            sApp = (string)typedValue.Value;
                        else if (ixh == 1)
                            sPath = (string)typedValue.Value;
                        else if (ixh == 2)
                            sSetting = (string)typedValue.Value;
                    }
                    ixh++;
                }
            }
            catch (System.Exception ex)
            {
                oAcadTool.currentEditor.WriteMessage("传入参数错误：" + ex.Message);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            //2.执行相应的程序
            if (sApp.Length == 0)
            {
                oAcadTool.currentEditor.WriteMessage("传入参数为空\n");

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            if (System.IO.Directory.Exists(sPath) == false)
            {
                oAcadTool.currentEditor.WriteMessage("不存在的路径:" + sPath + "\n");

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }
            string sAppPath = sApp + "\\DRATEMEXResComm.exe";
            string sArgs = "";
            if (sSetting.Length == 0)
            {
                sArgs = string.Format("dts_export \"{0}\"", EscapeArg(sPath));
            }
            else
            {
                sArgs = string.Format("dts_export \"{0}\" \"{1}\"", EscapeArg(sPath), EscapeArg(sSetting));
            }

            if (System.IO.File.Exists(sAppPath) == false)
            {
                oAcadTool.currentEditor.WriteMessage("未找到应用程序:" + sAppPath);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            try
            {
                // Only an exception while starting or waiting is reported; whatever the exe did, a
                // normal exit leads to RTNORM.
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = sAppPath;   //可执行程序
                p.StartInfo.Arguments = sArgs;//参数以空格分隔，如果某个参数为空，可以传入””

                p.Start();
                p.WaitForExit();
                p.Dispose();
            }
            catch (System.Exception ex)
            {
                oAcadTool.currentEditor.WriteMessage("运行错误:" + ex.Message);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            // RTNORM as a short means only that the process ran to its end.
            return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNORM));
        }

        /// <summary>
        /// Runs the "dts_import" verb; position 2 is a table name, which is required here, unlike
        /// the optional setting of the other functions.
        /// </summary>
        [LispFunction("LSP_DtsImport")]
        public Object LSP_DtsImport(ResultBuffer args)
        {
            cadnet.AcadTool oAcadTool = new cadnet.AcadTool();
            int ixh = 0;

            string sPath = "";
            string sApp = "";
            string sTableName = "";

            //1.获取参数
            try
            {
                ixh = 0;
                foreach (TypedValue typedValue in args)
                {
                    if (typedValue.Value is string)
                    {
                        if (ixh == 0)
                            sApp = (string)typedValue.Value;
                        else if (ixh == 1)
                            sPath = (string)typedValue.Value;
                        else if (ixh == 2)
                            sTableName = (string)typedValue.Value;
                    }
                    ixh++;
                }
            }
            catch (System.Exception ex)
            {
                oAcadTool.currentEditor.WriteMessage("传入参数错误：" + ex.Message);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            //2.执行相应的程序
            if (sApp.Length == 0)
            {
                oAcadTool.currentEditor.WriteMessage("传入参数为空\n");

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            if (System.IO.Directory.Exists(sPath) == false)
            {
                oAcadTool.currentEditor.WriteMessage("不存在的路径:" + sPath + "\n");

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }
            string sAppPath = sApp + "\\DRATEMEXResComm.exe";
            string sArgs = "";
            // A missing table name ends the call with RTNONE before the executable is checked.
            if (sTableName.Length == 0)
            {
                oAcadTool.currentEditor.WriteMessage("未指定表列名称\n");
                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }
            else
            {
                // Folder C:\p and table T1 give the command line: dts_import "C:\p" "T1".
                sArgs = string.Format("dts_import \"{0}\" \"{1}\"", EscapeArg(sPath), EscapeArg(sTableName));
            }

            if (System.IO.File.Exists(sAppPath) == false)
            {
                oAcadTool.currentEditor.WriteMessage("未找到应用程序:" + sAppPath);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            try
            {
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = sAppPath;   //可执行程序
                p.StartInfo.Arguments = sArgs;//参数以空格分隔，如果某个参数为空，可以传入””

                p.Start();
                p.WaitForExit();
                p.Dispose();
            }
            catch (System.Exception ex)
            {
                oAcadTool.currentEditor.WriteMessage("运行错误:" + ex.Message);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            // As with the export, RTNORM only reports that the process exited without an exception
            // being raised here.
            return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNORM));
        }

        /// <summary>
        /// Runs the "edps" verb and returns a list of RTNORM as a short and a string holding
        /// everything after the first '=' in Edps_Result.dat.
        /// </summary>
        [LispFunction("LSP_Edps")]
        public Object LSP_Edps(ResultBuffer args)
        {
            cadnet.AcadTool oAcadTool = new cadnet.AcadTool();
            int ixh = 0;

            string sPath = "";
            string sApp = "";
            string sSetting = "";

            oAcadTool.currentEditor.WriteMessage("\nLSP_Edps");
            //1.获取参数
            try
            {
                ixh = 0;
                foreach (TypedValue typedValue in args)
                {
                    // Only positions 0 and 1 are read here; any later arguments are ignored.
                    if (typedValue.Value is string)
                    {
                        if (ixh == 0)
                            sApp = (string)typedValue.Value;
                        else if (ixh == 1)
                            sPath = (string)typedValue.Value;
                    }
                    ixh++;
                }
            }
            catch (System.Exception ex)
            {
                oAcadTool.currentEditor.WriteMessage("传入参数错误：" + ex.Message);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            //2.执行相应的程序
            if (sApp.Length == 0)
            {
                oAcadTool.currentEditor.WriteMessage("传入参数为空\n");

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            if (System.IO.Directory.Exists(sPath) == false)
            {
                oAcadTool.currentEditor.WriteMessage("不存在的路径:" + sPath + "\n");

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }
            string sAppPath = sApp + "\\DRATEMEXResComm.exe";
            string sArgs = "";
            if (sSetting.Length == 0)
            {
                sArgs = string.Format("edps \"{0}\"", EscapeArg(sPath));
            }
            else
            {
                sArgs = string.Format("edps \"{0}\" \"{1}\"", EscapeArg(sPath), EscapeArg(sSetting));
            }

            if (System.IO.File.Exists(sAppPath) == false)
            {
                oAcadTool.currentEditor.WriteMessage("未找到应用程序:" + sAppPath);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            try
            {
                // Deleting the old Edps_Result.dat first makes a run that writes nothing return an
                // empty string.
                System.IO.File.Delete(sPath + "\\Edps_Result.dat");
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = sAppPath;   //可执行程序
                p.StartInfo.Arguments = sArgs;//参数以空格分隔，如果某个参数为空，可以传入””

                p.Start();
                p.WaitForExit();
                p.Dispose();
            }
            catch (System.Exception ex)
            {
                oAcadTool.currentEditor.WriteMessage("运行错误:" + ex.Message);

                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            // The whole file is read as one text; sOut stays empty when the file is missing or its
            // first '=' is at the very start or absent.
            string sFile = sPath + "\\Edps_Result.dat";
            string sOut = "";
            if (System.IO.File.Exists(sFile) == true)
            {
                string file_text = System.IO.File.ReadAllText(sFile, Encoding.Default);
                // Example: text "value=12.5\r\n" gives "12.5\r\n"; nothing is trimmed, so trailing
                // line breaks reach the script.
                ixh = file_text.IndexOf('=');
                if (ixh > 0)
                {
                    sOut = file_text.Substring(ixh + 1);
                }

            }

            // The status is RTNORM even when no file or no '=' was found, so an empty string is
            // the only sign of a missing result.
            ResultBuffer rbResult = new ResultBuffer();
            rbResult.Add(new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNORM));
            rbResult.Add(new TypedValue(cadnet.AcadTool.RTSTR, sOut));

            return (rbResult);
        }

        /// <summary>
        /// Arguments: setting XML file, root element name, scene node name, then alternating tag
        /// names and tag values. Returns the UpdateCell status as a short followed by each result
        /// string.
        /// </summary>
        [LispFunction("LSP_UpdateCell")]
        public Object LSP_UpdateCell(ResultBuffer args)
        {
            int ixh = 0;

            int ixA;
            string sSetFile = "";
            string sSetRoot = "";
            string sClass = "";
            string sA;
            System.Collections.Generic.List<string> ayA
                = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> ayB
                = new System.Collections.Generic.List<string>();
            cadnet.AcadTool oAcadTool = new cadnet.AcadTool();
            oAcadTool.currentEditor.WriteMessage("更新表格");

            //1.获取参数
            try
            {
                // ixh counts all positions, while ixA flips between name (0) and value (1) for the
                // tag strings after position 2.
                ixh = 0;
                ixA = 0;
                foreach (TypedValue typedValue in args)
                {
                    if (typedValue.Value is string)
                    {
                        if (ixh == 0)
                        {
                            //配置文件
                            sSetFile = (string)typedValue.Value;
                        }
                        else if (ixh == 1)
                        {
                            //配置文件中的父节点名称
                            sSetRoot = (string)typedValue.Value;
                        }
                        else if (ixh == 2)
                        {
                            //配置文件中需要更新的场景
                            sClass = (string)typedValue.Value;
                        }
                        else
                        {
                            //动态表中的标签名称与值
                            sA = (string)typedValue.Value;
                            // ixA flips only on string values, so pairs form from the strings in
                            // order; "FL" "3F" "AREA" "120" give names FL, AREA and values 3F,
                            // 120.
                            if (ixA == 0)
                            {
                                ayA.Add(sA);
                                ixA = 1;
                            }
                            else
                            {
                                ayB.Add(sA);
                                ixA = 0;
                            }
                        }
                    }
                    ixh++;
                }
            }
            catch (System.Exception ex)
            {
                // Unlike the other functions a parse error does not return here; whatever was read
                // before the error is used, and only the empty-file check below decides.
                oAcadTool.currentEditor.WriteMessage("传入参数错误：" + ex.Message);
            }

            // Only the setting file is required; the root and scene names are passed on as given.
            if (sSetFile == "")
            {
                oAcadTool.currentEditor.WriteMessage("无传入参数");
                return (new TypedValue(cadnet.AcadTool.RTSHORT, cadnet.AcadTool.RTNONE));
            }

            //2.构造对象
            DRATEMEXSpace.UpdateCellModel m = new DRATEMEXSpace.UpdateCellModel();
            m.m_SetFile = sSetFile;
            m.m_SetRoot = sSetRoot;
            m.m_UpdateClassRoot = sClass;
            ixh = 0;
            // Pairs are copied only up to the shorter list, so a trailing name without a value is
            // dropped.
            while (ixh < ayA.Count && ixh < ayB.Count)
            {
                m.m_ayTagName.Add(ayA[ixh]);
                m.m_ayTagValue.Add(ayB[ixh]);

                ixh++;
            }
            // The drawing's custom summary properties become a second name/value source, which
            // cells address as SummaryInfo.<name>.
            DatabaseSummaryInfo info = oAcadTool.currentDb.SummaryInfo;
            DatabaseSummaryInfoBuilder infoBuilder
                = new Autodesk.AutoCAD.DatabaseServices.DatabaseSummaryInfoBuilder(info);
            foreach(System.Collections.DictionaryEntry de in infoBuilder.CustomPropertyTable)
            {
                m.m_ayInfoName.Add(de.Key.ToString());
                m.m_ayInfoValue.Add(de.Value.ToString());
            }

            //3.调用公共
            
            oAcadTool.currentEditor.WriteMessage("\nm_SetFile=" + m.m_SetFile);
            oAcadTool.currentEditor.WriteMessage("\nm_SetRoot=" + m.m_SetRoot);
            oAcadTool.currentEditor.WriteMessage("\nm_UpdateClassRoot=" + m.m_UpdateClassRoot);
            oAcadTool.currentEditor.WriteMessage("\nayTag=" + m.m_ayTagName.Count.ToString());
            oAcadTool.currentEditor.WriteMessage("\nayInfo=" + m.m_ayInfoName.Count.ToString());
            // sA is reused to receive the error text; the editor is passed so UpdateCell can print
            // each cell's outcome.
            int iret = m.UpdateCell(out sA, oAcadTool.currentEditor);

            //4.返回
            {
                ResultBuffer rbReturn = new ResultBuffer();
                // The status goes first as a short, then each result string, e.g. (0 "FL=3F"
                // "AREA=120|true").
                rbReturn.Add(new TypedValue(cadnet.AcadTool.RTSHORT, iret));
                ixh = 0;
                while (ixh < m.m_ayResult.Count)
                {
                    rbReturn.Add(new TypedValue(cadnet.AcadTool.RTSTR, m.m_ayResult[ixh]));
                    oAcadTool.currentEditor.WriteMessage(string.Format("\nout[{0}]:{1}",ixh,m.m_ayResult[ixh]));
                    ixh++;
                }

                // On a nonzero status the list still carries the results produced before the
                // failure.
                if (iret != 0)
                {
                    oAcadTool.currentEditor.WriteMessage(string.Format("\nerror[{0}]:{1}",iret,sA));
                }

                return (rbReturn);
            }
        }

    }
}
