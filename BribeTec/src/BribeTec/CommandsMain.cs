/*
 * Exposes AutoLISP functions that let a LISP front end fill, check and export rows of a detail
 * table in AutoCAD, and run SQL against Oracle or an Access file. The cell commands receive
 * "Name=Value" strings, which GetArgs parses into parallel cell name and value lists plus the
 * active row and column. They mostly answer with a ResultBuffer that starts with a status short
 * and continues with strings. Calculation and query go through HGGCCalulateEx, which tries
 * numbered config sections 1 to 5, while UpdateCell and the public update functions run
 * UpdateCellModel over an XML setting file together with the current drawing's custom properties.
 * The instance fields carry state from GetArgs into UpdateCell and into the reply, so GetArgs has
 * to run first in each call that reads them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;

using System.IO;
using cadnet;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;

using UtilModel;
using System.Data;
using System.Data.OleDb;

using Exception = System.Exception;
using DateTime = System.DateTime;
using Autodesk.AutoCAD.ApplicationServices;

using DRATEMEXSpace;

//功能如下
// 1.提取明细表

namespace BribeTec
{
    /// <summary>
    /// 实现与LISP写的轻工符号相关子程序交互命令类。
    /// </summary>
    public class CommandsMain
    {
        /// <summary>
        /// Value sent to UpdateCellModel under the "标志段" tag. GetArgs clears it on every call, and
        /// only LSP_MXB_CheckCell sets it again, from HGGCCalulate.GetDMGen, before it calls
        /// UpdateCell.
        /// </summary>
        private string m_DMGen = "";
        /// <summary>
        /// Row index from an "ActiveRow=" argument, passed on to the calculators. GetArgs does not
        /// reset it, so a call that omits ActiveRow keeps the value of the previous call on this
        /// instance.
        /// </summary>
        private int m_iActiveRowIndex = -1;
        /// <summary>
        /// Column index from an "ActiveColumn=" argument. Besides being passed on, it picks the
        /// active cell by position in m_ayCellName. Like the row index, it survives calls that omit
        /// it.
        /// </summary>
        private int m_iActiveColumnIndex = -1;
        /// <summary>
        /// Name and value of the cell picked by m_iActiveColumnIndex, or empty when that index is
        /// out of range. LSP_MXB_CheckCell looks at this cell first when it searches for the
        /// material code.
        /// </summary>
        private string m_sActiveName = "";
        private string m_sActiveCell = "";
        /// <summary>
        /// Folder of the executing assembly, set by GetArgs and LSP_HG_Connect. UpdateCell reads
        /// its settings from the parent of this folder, GetTreadKeyTitle reads its INI file from
        /// the folder itself, and the calculators receive it in their constructor.
        /// </summary>
        private string m_AppPath;
        /// <summary>
        /// Parallel lists of cell names and values in argument order, without the ActiveRow and
        /// ActiveColumn entries. Positions in these lists are what m_iActiveColumnIndex counts.
        /// </summary>
        private List<string> m_ayCellName;
        private List<string> m_ayCellValue;
        /// <summary>
        /// Parallel result lists of cell names and new values. UpdateCell and AutoFillRow overwrite
        /// the value of a name already present or append a new pair. The LSP_MXB functions null
        /// both lists and then take the calculator's lists; a null pair means the reply carries no
        /// result rows.
        /// </summary>
        private List<string> m_ayCellResultName;
        private List<string> m_ayCellResultValue;
        /// <summary>
        /// Names and read-only values that UpdateCell takes from the text after '|' in a result.
        /// Entries are only appended, so the same name can appear more than once.
        /// </summary>
        private List<string> m_ayCellReadonlyName;
        private List<string> m_ayCellReadonlyValue;
        //调试模式
        public static bool IsAccessTest = false;

        /// <summary>
        /// The log is appended only when TALRIREXSupport.log already exists beside the assembly.
        /// Deleting the file turns logging off.
        /// </summary>
        public static void WriteLog(String sLog)
        {            
            string sPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            string sDate = System.String.Format("{0:yyyy/MM/dd hh:mm:ss}", System.DateTime.Now);
            string sFullLog = sDate + " " + sLog;
            // The file checked and written is THHGSupport.log in the assembly's own folder.
            string sFileName =sPath + @"\THHGSupport.log";
            if (File.Exists(sFileName))
            {
                StreamWriter sw = File.AppendText(sFileName);
                // Each entry begins with a newline instead of ending with one, so a new entry
                // follows the file's existing last line and the file does not end in a line break.
                sw.Write("\n" + sFullLog);
                sw.Flush();
                sw.Close();
                sw.Dispose();
            }
            
        }

        /// <summary>
        /// Appends sLog to Table\THCADOraBill.log under the parent of the assembly folder, after
        /// echoing it to the command line. The text goes in exactly as given, with no timestamp or
        /// separator, so callers supply their own newlines. LSP_HG_ReportToOracle uses it to record
        /// a failed batch.
        /// </summary>
        public void WriteLogforCreateBOMtoOracle(String sLog)
        {
            string sPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);            
            // The parent folder: for example, C:\X\Bin becomes C:\X.
            string sParentPath = Path.GetDirectoryName(sPath);       
                        
            string sFullLog = System.String.Format("{0:yyyy/MM/dd hh:mm:ss}", System.DateTime.Now) + " " + sLog;
            string sFileName = sParentPath + @"\Table\THCADOraBill.log";
            cadnet.AcadTool.WriteMessage(string.Format("\n向文件{0}输出日志内容{1}\n", sFileName, sLog));
            // A log file that does not exist yet is first created holding a one-line header. If
            // the Table folder itself does not exist, WriteAllText throws and the exception leaves
            // this method.
            if (!File.Exists(sFileName))
            {
                // Add some text to the file.
                string sLogTemp = "哈锅清单报表 CAD->Oracle 日志：" + System.Environment.NewLine;
                File.WriteAllText(sFileName, sLogTemp);                               
            }
            if (File.Exists(sFileName))
            {
                File.AppendAllText(sFileName, sLog, Encoding.UTF8);             
            }
        }

        //Lisp命令Test
        [LispFunction("LSP_TALRIREXSupport_LOADED")]

        public object LSP_TALRIREXSupport_LOADED(ResultBuffer args)
        {
            // Returns a lone RTSHORT holding RTNORM, whatever the arguments; a successful call
            // tells LISP that this assembly is loaded.
            return  new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM);
        }
        /// <summary>
        /// Parses the LISP arguments into the member lists and the active indices. Every call
        /// starts the cell, result and read-only lists afresh, so nothing from an earlier call
        /// remains in them.
        /// </summary>
        private void GetArgs(ResultBuffer args)
        {
            int i;
            int k;
            string sCell;

            m_AppPath=System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
           
            m_DMGen = "";
            m_ayCellName = new List<string>();
            m_ayCellValue = new List<string>();
            m_ayCellResultName = new List<string>();
            m_ayCellResultValue = new List<string>();
            m_ayCellReadonlyName = new List<string>();
            m_ayCellReadonlyValue = new List<string>();

            string sName;
            string sResult;

            ResultBufferEnumerator rbe = args.GetEnumerator();
            while (rbe.MoveNext())
            {
                TypedValue tv = rbe.Current;
                // Each item is turned into text with ToString, so numbers arrive in their string
                // form. Only the first '=' splits: "A=b=c" gives the name "A" and the value "b=c".
                sCell = tv.Value.ToString();
                i = sCell.IndexOf('=');
                // An entry with no '=', or one that starts with '=' such as "=5", is dropped. "A="
                // is kept, with an empty value.
                if (i > 0 )
                {
                    sName = sCell.Substring(0, i);
                    sResult = sCell.Substring(i + 1);
                    // ActiveRow and ActiveColumn match case-insensitively and only when
                    // myUtil.isInteger accepts the value. "ActiveRow=x" falls through and is
                    // stored as an ordinary cell named ActiveRow.
                    if (string.Compare(sName, "ActiveRow", true) == 0 && myUtil.isInteger(sResult, out k))
                    {
                        m_iActiveRowIndex = k;
                    }
                    else if (string.Compare(sName, "ActiveColumn", true) == 0 && myUtil.isInteger(sResult, out k))
                    {
                        m_iActiveColumnIndex = k;
                    }
                    else
                    {
                        m_ayCellName.Add(sName);
                        m_ayCellValue.Add(sResult);
                    }
                }                
            }
            // The active cell is set only when the column index falls inside the cell list.
            // Otherwise there is none: the name and value are empty, not the previous call's.
            m_sActiveName = "";
            m_sActiveCell = "";
            if (m_iActiveColumnIndex >= 0 && m_iActiveColumnIndex < m_ayCellValue.Count && m_iActiveColumnIndex < m_ayCellName.Count)
            {
                // Example: the arguments "ActiveColumn=1", "名称=X" and "规格=Y" leave the lists as
                // [名称, 规格] and [X, Y], so the active cell is 规格 with the value Y.
                m_sActiveName = m_ayCellName[m_iActiveColumnIndex];
                m_sActiveCell = m_ayCellValue[m_iActiveColumnIndex];
            }            
        }
        /// <summary>
        /// Runs the MingXiBiao class of DRATEMEX_UpdateCell_HG.xml, using the "标志段" tag, the row cells
        /// and the drawing's custom properties. If that file is missing, both outputs stay empty.
        /// </summary>
        private void UpdateCell(out List<string> ayQuerySql, out string sDrawNoCheck)
        {
            // GetArgs must run first: this method reads m_AppPath, m_DMGen and the cell lists, and
            // it writes into the result and read-only lists that GetArgs creates.
            int i;
            string sName;
            string sResult;
            string sReadonlyValue;
           
            ayQuerySql = new List<string>();
            sDrawNoCheck = "";

            // The setting file sits in MCADSetting beside the assembly folder. For example,
            // C:\A\Bin gives C:\A\MCADSetting\DRATEMEX_UpdateCell_HG.xml.
            string sSetFilename = System.IO.Path.GetDirectoryName(m_AppPath) + "\\MCADSetting\\DRATEMEX_UpdateCell_HG.xml";
            if (File.Exists(sSetFilename))
            {
                UpdateCellModel UC = new UpdateCellModel();
                UC.m_Debug = false;
                UC.m_SetFile = sSetFilename;
                UC.m_SetRoot = "DRATEMEX_UpdateCell";
                UC.m_UpdateClassRoot = "MingXiBiao";

                // The tag list starts with the "标志段" entry and then carries every grid cell in
                // argument order. The loop stops at the shorter of the two lists, which GetArgs
                // keeps the same length.
                UC.m_ayTagName.Add("标志段");
                UC.m_ayTagValue.Add(m_DMGen);

                for (i = 0; i < m_ayCellName.Count && i < m_ayCellValue.Count; ++i)
                {
                    UC.m_ayTagName.Add(m_ayCellName[i]);
                    UC.m_ayTagValue.Add(m_ayCellValue[i]);
                }

                // The current drawing's custom summary properties go in as info names and values,
                // each key and value converted with ToString.
                AcadTool at = new AcadTool();
                DatabaseSummaryInfoBuilder dsiBuilder = new DatabaseSummaryInfoBuilder(at.currentDb.SummaryInfo);
                System.Collections.IEnumerator CustomSummaryInfo = dsiBuilder.CustomPropertyTable.GetEnumerator();

                while (CustomSummaryInfo.MoveNext())
                {                    
                    System.Collections.DictionaryEntry DProperty = (System.Collections.DictionaryEntry)CustomSummaryInfo.Current;
                    UC.m_ayInfoName.Add(DProperty.Key.ToString());
                    UC.m_ayInfoValue.Add(DProperty.Value.ToString());
                }

                // After the call only m_ayResult is read. Each of its entries is parsed as
                // "Name=Value" at its first '='.
                UC.UpdateCell(out sResult, at.currentEditor);                               

                for (i = 0; i < UC.m_ayResult.Count; ++i)
                {                    
                    string s = UC.m_ayResult[i];
                    int j = s.IndexOf('=');
                    if (j > 0)
                    {
                        sName = s.Substring(0, j);
                        sResult = s.Substring(j + 1);
                        // QuerySql results collect every non-empty statement in order. 图号检查
                        // results are joined with no separator, so "A" followed by "B" gives "AB".
                        if (string.Compare(sName, "QuerySql", true) == 0)
                        {
                            if (sResult.Length > 0)
                            {
                               ayQuerySql.Add(sResult);
                            }
                            continue;
                        }
                        else if (string.Compare(sName, "图号检查", true) == 0)
                        {
                            if (sResult.Length > 0)
                            {
                                sDrawNoCheck = sDrawNoCheck + sResult;
                            }
                            continue;
                        }
                        else if (m_ayCellName.IndexOf(sName)>=0)
                        {
                            j = sResult.IndexOf('|');
                            if (j>=0 && m_ayCellName.IndexOf(sName)>=0)
                            {
                                sReadonlyValue = sResult.Substring(j + 1);
                                m_ayCellReadonlyName.Add(sName);
                                m_ayCellReadonlyValue.Add(sReadonlyValue);

                                if (j > 0)
                                {
                                    sResult = sResult.Substring(0, j);
                                    j = m_ayCellResultName.IndexOf(sName);
                                    if (j >= 0)
                                    {
                                        m_ayCellResultValue[j] = sResult;
                                    }
                                    else
                                    {
                                        m_ayCellResultName.Add(sName);
                                        m_ayCellResultValue.Add(sResult);
                                    }
                                }
                            }
                        }
                    }
                }
            }            
        }
        /// <summary>
        /// Runs the SQL statements through HGGCQuery in order and merges the columns of the first
        /// one that succeeds into the result lists. Each column name overwrites an existing result
        /// or is appended. A failed statement is logged with the query's error message, and the
        /// next one is tried. If InitQuery returns non-zero, nothing runs and the code is logged.
        /// The result lists must not be null.
        /// </summary>
        private void AutoFillRow(List<string> aySql)
        {
            int i, j;
            int iRes=-1;
            string sCellName;
            string sCellValueQuery;
            List<string> outNameList;
            List<string> outValueList;
            HGGCQuery Query = new HGGCQuery();

            iRes = Query.InitQuery();
            if (iRes == 0)
            {
                WriteLog("AutoFillRow Count=" + aySql.Count.ToString());
                for (i = 0; i < aySql.Count; ++i)
                {
                    WriteLog("AutoFillRow sql=" + aySql[i]);
                    if (Query.QueryTable(aySql[i], out outNameList, out outValueList) == 0)
                    {
                        for (j = 0; j < outNameList.Count && j < outValueList.Count; ++j)
                        {
                            sCellName = outNameList[j];
                            sCellValueQuery = outValueList[j];

                            int iPos = m_ayCellResultName.IndexOf(sCellName);
                            if (iPos >= 0 && iPos < m_ayCellResultValue.Count)
                            {
                                m_ayCellResultValue[iPos] = sCellValueQuery;
                            }
                            else
                            {
                                m_ayCellResultName.Add(sCellName);
                                m_ayCellResultValue.Add(sCellValueQuery);
                            }                                                      
                        }
                        // Stops after the first statement whose query returns 0, even if that
                        // statement brought back no columns.
                        break;
                    }
                    else
                    {
                        WriteLog("AutoFileRow Error:" + Query.ErrorMessage);
                    }
                }
                
            }
            else
            {
                WriteLog("AutoFillRow Error=" + iRes.ToString());
                return;
            }
            
        }

        /// <summary>
        /// Builds a comma-separated list of key field titles from THCADOraQualityConfig.ini in
        /// m_AppPath. For each section TargetTable1 to TargetTable3, the position of Keyfield in
        /// AllFields (compared case-insensitively) picks the title at the same position in
        /// TreatFields. Example: AllFields "ID,CL,WT", TreatFields "编号,材料,重量" and Keyfield "cl"
        /// give "材料"; a second section that yields "重量" makes it "材料,重量".
        /// </summary>
        private string GetTreadKeyTitle()
        {
            int i;
            int j;
            string sSetFilename = m_AppPath + "\\THCADOraQualityConfig.ini";
            IniFile iniSetFile = new IniFile(sSetFilename);
            string sSectionName;
            string s;
            string[] ayAllFieldName;
            string[] ayTreatFieldName;
            string sKeyField;
            
            string sTreadFiledTitle="";
            WriteLog(string.Format("GetTreeKeyTitle {0}", sSetFilename));
            for( j = 1;j<=3;++j)
            {
                sSectionName = string.Format("TargetTable{0}", j);
                s = iniSetFile.ReadString(sSectionName, "AllFields", "");
                WriteLog(string.Format("{0}->AllFields={1}", sSectionName, s));
                // A section with no AllFields value, including a section that does not exist, is
                // skipped.
                if (s.Length == 0) continue;
                
                // A list that starts with ',' is kept whole as one field name, because the split
                // runs only when a ',' appears after position 0.
                if (s.IndexOf(',') > 0)
                {
                    ayAllFieldName = s.Split(',');
                }
                else
                {
                    ayAllFieldName = new string[1];
                    ayAllFieldName[0] = s;
                }

                s = iniSetFile.ReadString(sSectionName, "TreatFields", "");
                WriteLog(string.Format("{0}->TreatFields={1}", sSectionName, s));
                ayTreatFieldName = s.Split(',');
                sKeyField = iniSetFile.ReadString(sSectionName, "Keyfield", "");
                WriteLog(string.Format("{0}->Keyfield={1}", sSectionName, sKeyField));
                // The loop stops at the shorter of the two lists, so a key field positioned beyond
                // the end of TreatFields contributes nothing.
                for (i = 0; i < ayAllFieldName.Length && i < ayTreatFieldName.Length; ++i)
                {
                   
                    if (string.Compare(sKeyField, ayAllFieldName[i], true) == 0)
                    {
                        s = ayTreatFieldName[i];
                        if (sTreadFiledTitle.Length == 0)
                        {
                            sTreadFiledTitle = s;
                            break;
                        }
                        // Duplicates are found by substring search, so a title contained in one
                        // already listed, such as "材料" after "材料号", is not added again. Only the
                        // first matching field of each section is used.
                        if (sTreadFiledTitle.IndexOf(s) >= 0)
                        {
                            break;
                        }
                        sTreadFiledTitle = sTreadFiledTitle + "," + s;
                        break;
                    }
                }
                WriteLog(string.Format("TreadKeyTitle={0}", sTreadFiledTitle));
            }
            return sTreadFiledTitle;
        }

        //切换规格
        //Lisp命令Test
        [LispFunction("LSP_MXB_UpdateCell")]
        public object LSP_MXB_UpdateCell(ResultBuffer args)
        {
            // Runs the TargetTable calculation and then the quick-fill query for the row in the
            // arguments, and returns the changed cells. The status is RTNORM when either pass
            // succeeded. Quick-fill results, when present, replace the calculation results rather
            // than being merged with them.
            int i;

            //返回值
            int iRes = 0;
            int iConfig;
            string sMsg="";            
            string sRes;
            double dCost;

            WriteLog("######开始处理单元内容 LSP_MXB_UpdateCell######");
            GetArgs(args);
            // Nulled so that, when no config index succeeds, the reply carries no result rows.
            m_ayCellResultName = null;
            m_ayCellResultValue = null;
            
            HGGCCalulateEx HGGCCalculate = new HGGCCalulateEx(m_AppPath);

            HGGCCalculate.m_ActiveCellRow = m_iActiveRowIndex;
            HGGCCalculate.m_ActiveCellColumn = m_iActiveColumnIndex;
            HGGCCalculate.m_ayGridCellName = m_ayCellName;
            HGGCCalculate.m_ayGridCellValue = m_ayCellValue;
            iRes = -1;
            // InitConfig is tried with indices 1 to 5. A return of 0 means the config is ready, so
            // Calculate runs, and the loop stops at the first success. A failed calculation or a
            // positive return moves on to the next index; a negative return ends the search.
            // Example: index 1 returns 1, then index 2 returns 0 and Calculate returns 0, so the
            // results of index 2 are used.
            for (i = 1; i <= 5; ++i)
            {                
                iConfig = HGGCCalculate.InitConfig("OracleSetting", "TargetTable", i);
                if (iConfig == 0)
                {
                    //查询并且计算
                    iRes = HGGCCalculate.Calculate(ref sMsg,out dCost);
                    if (iRes == 0)
                    {
                        //返回的计算字段列表
                       m_ayCellResultName = HGGCCalculate.m_ayCellResultName;
                       m_ayCellResultValue = HGGCCalculate.m_ayCellResultValue;
                        break;
                    }
                    continue;
                }
                if (iConfig < 0)
                {
                    //程序出错。配置文件不存在
                    break;
                }
            }
            //查询自动回填

            for (i = 1; i <= 5; ++i)
            {
                iConfig = HGGCCalculate.InitConfig("OracleQuerySetting", "QueryTableHead", i);
                if (iConfig == 0)
                {
                    // A failed quick fill leaves the status and results of the weights as they are.
                    if (HGGCCalculate.Query(ref sMsg) == 0)
                    {
                        iRes = 0;
                        m_ayCellResultName = HGGCCalculate.m_ayCellResultName;
                        m_ayCellResultValue = HGGCCalculate.m_ayCellResultValue;
                        break;
                    }
                    continue;
                }
                if (iConfig < 0)
                {
                    break;
                }
            }

            // Reply layout: a status short, then "#MSG#=" with the message, and on success a short
            // 1, one "Name=Value" string per result with the value trimmed, and a closing short 0.
            // Example: RTNORM, "#MSG#=", 1, "重量=12.5", 0.
            ResultBuffer resBuf = new ResultBuffer();
            
            if (iRes == 0)
            {
                resBuf.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM));
            }
            else
            {
                resBuf.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTERROR));
            }
            sRes = string.Format("#MSG#={0}", sMsg);
            resBuf.Add(new TypedValue(AcadTool.RTSTR, sRes));            
            
            if (iRes == 0 && m_ayCellResultName != null && m_ayCellResultValue!=null)
            {
                resBuf.Add(new TypedValue(AcadTool.RTSHORT, 1));
                WriteLog("更新值 Result");
                for (i = 0; i < m_ayCellResultName.Count && i < m_ayCellResultValue.Count; ++i)
                {
                    sRes = string.Format("{0}={1}", m_ayCellResultName[i], m_ayCellResultValue[i].Trim());                    
                    resBuf.Add(new TypedValue(AcadTool.RTSTR, sRes));
                    WriteLog(sRes);                    
                }

                resBuf.Add(new TypedValue(AcadTool.RTSHORT, 0));
            }
                       
            return resBuf;
        }
        //查询相关明细表
        [LispFunction("LSP_MXB_TargetCell")]
        public object LSP_MXB_TargetCell(ResultBuffer args)
        {
            // Works like LSP_MXB_UpdateCell without the quick-fill pass: only the TargetTable
            // calculation configs are tried, and the reply has the same layout.
            int i;

            //返回值
            int iRes = 0;
            int iConfig;         
            string sRes;
            double dCost;
            string sMsg = "";

            WriteLog("######开始处理单元内容 LSP_MXB_TargetCell######");
            GetArgs(args);
            m_ayCellResultName = null;
            m_ayCellResultValue = null;

            HGGCCalulateEx HGGCCalculate = new HGGCCalulateEx(m_AppPath);

            HGGCCalculate.m_ActiveCellRow = m_iActiveRowIndex;
            HGGCCalculate.m_ActiveCellColumn = m_iActiveColumnIndex;
            HGGCCalculate.m_ayGridCellName = m_ayCellName;
            HGGCCalculate.m_ayGridCellValue = m_ayCellValue;
            iRes = -1;
            for (i = 1; i <= 5; ++i)
            {
                iConfig = HGGCCalculate.InitConfig("OracleSetting", "TargetTable", i);
                if (iConfig == 0)
                {
                    //查询并且计算
                    iRes = HGGCCalculate.Calculate(ref sMsg, out dCost);
                    if (iRes == 0)
                    {
                        //返回的计算字段列表
                        m_ayCellResultName = HGGCCalculate.m_ayCellResultName;
                        m_ayCellResultValue = HGGCCalculate.m_ayCellResultValue;
                        break;
                    }
                    continue;
                }
                if (iConfig < 0)
                {
                    //程序出错。配置文件不存在
                    break;
                }
            }            
            ResultBuffer resBuf = new ResultBuffer();

            if (iRes == 0)
            {
                resBuf.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM));
            }
            else
            {
                resBuf.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTERROR));
            }
            sRes = string.Format("#MSG#={0}", sMsg);
            resBuf.Add(new TypedValue(AcadTool.RTSTR, sRes)); 
            
            if (iRes == 0 && m_ayCellResultName != null && m_ayCellResultValue != null)
            {
                resBuf.Add(new TypedValue(AcadTool.RTSHORT, 1));
                WriteLog("更新值 Result");
                for (i = 0; i < m_ayCellResultName.Count && i < m_ayCellResultValue.Count; ++i)
                {
                    sRes = string.Format("{0}={1}", m_ayCellResultName[i], m_ayCellResultValue[i].Trim());                    
                    resBuf.Add(new TypedValue(AcadTool.RTSTR, sRes));
                    WriteLog(sRes);                    
                }

                resBuf.Add(new TypedValue(AcadTool.RTSHORT, 0));
            }
                       
            return resBuf;
        }

        //查询快速回填
        [LispFunction("LSP_MXB_QueryCell")]
        public object LSP_MXB_QueryCell(ResultBuffer args)
        {
            // Runs only the quick-fill pass over QueryTableHead configs 1 to 5. Here the status
            // comes from Query itself, so if every index fails the reply is RTERROR with no result
            // rows. The reply layout matches LSP_MXB_UpdateCell.
            int i;

            //返回值
            int iRes = 0;
            int iConfig;
            string sMsg = "";
            
            string sRes;

            WriteLog("######开始处理单元内容 LSP_MXB_QueryCell######");
            GetArgs(args);
            m_ayCellResultName = null;
            m_ayCellResultValue = null;

            HGGCCalulateEx HGGCCalculate = new HGGCCalulateEx(m_AppPath);

            HGGCCalculate.m_ActiveCellRow = m_iActiveRowIndex;
            HGGCCalculate.m_ActiveCellColumn = m_iActiveColumnIndex;
            HGGCCalculate.m_ayGridCellName = m_ayCellName;
            HGGCCalculate.m_ayGridCellValue = m_ayCellValue;
            iRes = -1;
           
            //查询自动回填
            for (i = 1; i <= 5; ++i)
            {
                iConfig = HGGCCalculate.InitConfig("OracleQuerySetting", "QueryTableHead", i);
                if (iConfig == 0)
                {
                    iRes = HGGCCalculate.Query(ref sMsg);
                    if (iRes == 0)
                    {
                        m_ayCellResultName = HGGCCalculate.m_ayCellResultName;
                        m_ayCellResultValue = HGGCCalculate.m_ayCellResultValue;
                        break;
                    }
                    continue;
                }
                if (iConfig < 0)
                {
                    break;
                }
            }            
            ResultBuffer resBuf = new ResultBuffer();
            
            if (iRes == 0)
            {
                resBuf.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM));
            }
            else
            {
                resBuf.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTERROR));
            }

            sRes = string.Format("#MSG#={0}", sMsg);
            resBuf.Add(new TypedValue(AcadTool.RTSTR, sRes));

            if (iRes == 0 && m_ayCellResultName != null && m_ayCellResultValue != null)
            {
                resBuf.Add(new TypedValue(AcadTool.RTSHORT, 1));
                WriteLog("更新值 Result");
                for (i = 0; i < m_ayCellResultName.Count && i < m_ayCellResultValue.Count; ++i)
                {
                    sRes = string.Format("{0}={1}", m_ayCellResultName[i], m_ayCellResultValue[i].Trim());                    
                    resBuf.Add(new TypedValue(AcadTool.RTSTR, sRes));
                    WriteLog(sRes);                    
                }

                resBuf.Add(new TypedValue(AcadTool.RTSHORT, 0));
            }
            return resBuf;
        }

        //连接样子数据库
        [LispFunction("LSP_HG_Connect")]

        public object LSP_HG_Connect(ResultBuffer args)
        {
            // Tests the database connection through HGGCCalulate and answers with a single short,
            // RTNORM or RTNONE; the error text from IsConnect is not passed back. It sets
            // m_AppPath itself because it does not call GetArgs, and it ignores its arguments.
            m_AppPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string sErrorMsg;
            int iRes = AcadTool.RTNORM;
            HGGCCalulate hgq = new HGGCCalulate(m_AppPath);
            if (hgq.IsConnect(out sErrorMsg) == false)
            {
                iRes = AcadTool.RTNONE;
            }
            ResultBuffer resBuf = new ResultBuffer();
            resBuf.Add(new TypedValue(AcadTool.RTSHORT, iRes));
            return resBuf;
        }

        //检查材料
        [LispFunction("LSP_MXB_CheckCell")]

        public object LSP_MXB_CheckCell(ResultBuffer args)
        {

            // Finds the row's material code, lets HGGCCalulate derive the 标志段 value from it, and
            // runs UpdateCell with that value to get the drawing-number check text. Returns nil
            // when the database cannot be reached. Otherwise it returns RTNORM and one "图号检查="
            // string, which is empty when nothing was reported.
            int i;
            string sDrawNoCheck;
            string sCLValue = "";

            GetArgs(args);

            string sTreadKeyTitle = GetTreadKeyTitle();
            // The active cell wins when its name occurs in the key title list; otherwise the first
            // cell whose name occurs there is used. Matching is a substring search in the
            // comma-joined titles, so with "材料,重量" a cell named "材" also matches. An empty title
            // list matches nothing and leaves the code empty.
            if (m_sActiveName.Length > 0 && sTreadKeyTitle.IndexOf(m_sActiveName) >= 0)
            {
                sCLValue = m_sActiveCell;                
            }
            else
            {
                for (i = 0; i < m_ayCellName.Count && i < m_ayCellValue.Count; ++i)
                {
                    if (sTreadKeyTitle.IndexOf(m_ayCellName[i]) >= 0)
                    {                        
                        sCLValue = m_ayCellValue[i];
                        break;
                    }  
                }
            }

            string sErrorMsg;
            HGGCCalulate hgq = new HGGCCalulate(m_AppPath);
            if (hgq.IsConnect(out sErrorMsg) == false)
            {
                return null;
            }
            // With no code, m_DMGen stays empty from GetArgs, and UpdateCell still runs with an
            // empty 标志段 tag.
            if (sCLValue.Length > 0)
            {
                hgq.SetCLCode(sCLValue);                
                hgq.m_ActiveCellRow = m_iActiveRowIndex;
                hgq.m_ActiveCellColumn = m_iActiveColumnIndex;
                hgq.m_ayGridCellName = m_ayCellName;
                hgq.m_ayGridCellValue = m_ayCellValue;
                // GetDMGen writes straight into m_DMGen, which UpdateCell then sends as the 标志段
                // tag.
                hgq.GetDMGen(out m_DMGen);
            }
            ResultBuffer resBuf = new ResultBuffer();
            resBuf.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM));
            List<string> ayQuerySql;
            
            // Only the 图号检查 text goes back to LISP. The query statements and the result lists that
            // UpdateCell fills stay on this instance.
            UpdateCell(out ayQuerySql, out sDrawNoCheck);
            
            resBuf.Add(new TypedValue(AcadTool.RTSTR, string.Format("图号检查={0}",sDrawNoCheck)));
            
            return resBuf;
        }

        


        /// <summary>
        /// Splits at the first '=': "ini=a.ini" gives "ini" and "a.ini", and "a=b=c" gives "a" and
        /// "b=c". Input with no '=', or starting with '=', yields two empty strings, which match no
        /// key in the callers.
        /// </summary>
        private void SplitKeyValue(string sInput, out string sKey, out string sValue)
        {
            sKey = "";
            sValue = "";

            int iRes = sInput.IndexOf('=');
            if (iRes > 0)
            {
                sKey = sInput.Substring(0, iRes);
                sValue = sInput.Substring(iRes + 1);
            }
        }
                
        /// <summary>
        /// Reads sid, user, pwd and ini from "key=value" arguments. Keys are case-insensitive,
        /// unknown keys are ignored, and a repeated key keeps its last value. It then test-opens an
        /// Oracle connection configured by the named INI file in the Table folder above the
        /// assembly folder. The reply is the status, the connection string used and its type,
        /// "ODBC" or "ODAC", in the form that LSP_HG_ReportToOracle accepts as #cnn and #type.
        /// </summary>
        [LispFunction("Lsp_HG_ConnectOracle")]
        public object Lsp_HG_ConnectOracle(ResultBuffer args)
        {
            string s;
            string sKey;
            string sValue;

            string sOracleSid ="";
            string sUserName ="";
            string sPassword ="";
            string sIniFile = "";

            int iRes = AcadTool.RTNORM;

            ResultBufferEnumerator rbe = args.GetEnumerator();
            while (rbe.MoveNext())
            {
                TypedValue tv = rbe.Current;
                s = tv.Value.ToString();
                SplitKeyValue(s, out sKey, out sValue);
                if (string.Compare(sKey, "sid", true) == 0)
                {
                    sOracleSid = sValue;
                }
                else if (string.Compare(sKey, "user", true) == 0)
                {
                    sUserName = sValue;
                }
                else if (string.Compare(sKey, "pwd", true) == 0)
                {
                    sPassword = sValue;
                }
                else if (string.Compare(sKey, "ini", true) == 0)
                {
                    sIniFile = sValue;
                }
                
            }
            string sAppPath = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location));

            string sConfigFile = sAppPath + "\\Table\\"+sIniFile;
            // If the INI file does not exist, the reply is RTERROR with an empty connection string
            // and type; the message text built here is not part of the reply.
            if (File.Exists(sConfigFile) == false)
            {
                s=string.Format("未找到文件{0}", sConfigFile);
                iRes = AcadTool.RTERROR;                
            }

            string sConfigOracle="";
            string sOracleType = "";

            if (iRes == AcadTool.RTNORM)
            {
                IniFile iniSetFile = new IniFile(sConfigFile);
                string sHostName = iniSetFile.ReadString("OracleSetting", "HostName", "");
                // Port defaults to 1521 when the INI gives none; HostName defaults to empty.
                string sPort = iniSetFile.ReadString("OracleSetting", "Port", "1521");

                sConfigOracle = iniSetFile.ReadString("OracleSetting", "ODBCConnect", "");
                // A non-empty ODBCConnect entry wins: its #username# and #pwd# placeholders are
                // replaced and the ODBC path is tested. Otherwise an Oracle.ManagedDataAccess
                // connection string is built from HostName, Port, the sid argument, the user and
                // the password.
                if (sConfigOracle.Length > 0)
                {
                    sConfigOracle = sConfigOracle.Replace("#username#", sUserName);
                    sConfigOracle = sConfigOracle.Replace("#pwd#", sPassword);
                    sOracleType = "ODBC";
                    System.Data.Odbc.OdbcConnection ODBCConnector = null;
                    try
                    {
                        ODBCConnector = new System.Data.Odbc.OdbcConnection();
                        ODBCConnector.ConnectionString = sConfigOracle;
                        // The connection is opened only to show that it works, and it is closed in
                        // finally. A failure sets RTERROR but still returns the connection string.
                        ODBCConnector.Open();
                        iRes = AcadTool.RTNORM;
                    }
                    catch (Exception Error)
                    {
                        s = "Error:" + Error.Message + "\n";
                        iRes = AcadTool.RTERROR;
                    }
                    finally
                    {
                        ODBCConnector.Close();
                        ODBCConnector.Dispose();
                    }
                }
                else
                {
                    sOracleType = "ODAC";
                    sConfigOracle = string.Format("Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = {0})(PORT = {1})))(CONNECT_DATA = (sid = {2})));User Id = {3}; Password = {4}", sHostName, sPort, sOracleSid, sUserName, sPassword);
                    Oracle.ManagedDataAccess.Client.OracleConnection ODACConnector = null;
                    try
                    {
                        ODACConnector = new Oracle.ManagedDataAccess.Client.OracleConnection();
                        ODACConnector.ConnectionString = sConfigOracle;
                        ODACConnector.Open();
                        iRes = AcadTool.RTNORM;
                    }
                    catch (Exception Error)
                    {
                        s = "Error:" + Error.Message + "\n";
                        iRes = AcadTool.RTERROR;
                    }
                    finally
                    {
                        ODACConnector.Close();
                        ODACConnector.Dispose();
                    }
                }
            }

            ResultBuffer resBuf = new ResultBuffer();
            resBuf.Add(new TypedValue(AcadTool.RTSHORT, iRes));
            // The returned connection string holds the user name and password in plain text.
            resBuf.Add(new TypedValue(AcadTool.RTSTR, sConfigOracle));
            resBuf.Add(new TypedValue(AcadTool.RTSTR, sOracleType));
            return resBuf;            
        }
        /// <summary>
        /// Executes a batch of SQL statements from LISP against Oracle in one transaction.
        /// Arguments that start with '#' set options: #cnn= is the connection string and #type= is
        /// ODBC or ODAC, with keys case-insensitive and values trimmed. Every other non-empty
        /// string is a statement in the form "RowKey$$SQL". The reply is RTNORM when all statements
        /// commit and RTERROR otherwise.
        /// </summary>
        [LispFunction("LSP_HG_ReportToOracle")]

        public object LSP_HG_ReportToOracle(ResultBuffer args)
        {
            List<string> ayInsertString = new List<string>();
            //提取所有单元格的值，如果是Integer类型则为行|列，如果是字符串则为单元格中的内容
            ResultBufferEnumerator rbe = args.GetEnumerator();
            string sCell;
            int i = 0;
            string sKey;
            string sValue;

            string sConn="";
            string sOracleType="";
            string sCommandText = "";
            string sRowKey = "";
            
            while (rbe.MoveNext())
            {
                TypedValue tv = rbe.Current;                
                sCell = tv.Value.ToString();                
                if (sCell.Length > 0)
                {
                    if (sCell[0] == '#')
                    {                        
                        SplitKeyValue(sCell.Substring(1), out sKey, out sValue);

                        if (string.Compare(sKey, "cnn", true) == 0)
                        {
                            sConn = sValue.Trim();
                        }

                        if (string.Compare(sKey, "type", true) == 0)
                        {
                            sOracleType = sValue.Trim();
                        }                        
                    }
                    else
                    {
                        ayInsertString.Add(sCell);
                    }
                }
            }

            // Without a connection string, the reply is a bare RTSHORT value rather than a
            // ResultBuffer.
            if (sConn.Length == 0)
            {
                cadnet.AcadTool.WriteMessage("\n未指定连接字符串");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTERROR);
            }
            bool bRES = true;
            // The type is compared case-sensitively, so "odbc" falls to the unknown-type branch.
            if (sOracleType == "ODBC")
            {
                System.Data.Odbc.OdbcConnection ODBCConnector = null;
                ODBCConnector = new System.Data.Odbc.OdbcConnection();
                ODBCConnector.ConnectionString = sConn;
                System.Data.Odbc.OdbcTransaction trans = null;
                System.Data.Odbc.OdbcCommand ODBCCmd;
                try
                {
                    // An open failure is caught, logged and closed like a failed statement.
                    ODBCConnector.Open();
                    // All statements share one transaction, so any failure rolls back every
                    // statement of the batch. A batch with no statements commits an empty
                    // transaction and reports success.
                    trans = ODBCConnector.BeginTransaction();

                    ODBCCmd = new System.Data.Odbc.OdbcCommand("", ODBCConnector);
                    ODBCCmd.Transaction = trans;
                    for (i = 0; i < ayInsertString.Count; ++i)
                    {
                        sCell = ayInsertString[i];
                        // Example: "第3行$$INSERT INTO T VALUES (1)" gives the row key "第3行" and
                        // executes "INSERT INTO T VALUES (1)". An entry with no "$$" makes
                        // Substring throw, which is handled like a failed statement.
                        int ik = sCell.IndexOf("$$");
                        sRowKey = sCell.Substring(0, ik);
                        ODBCCmd.CommandText = sCell.Substring(ik + 2);

                        cadnet.AcadTool.WriteMessage(string.Format("\n执行数据库操作:{0}\n", ODBCCmd.CommandText));
                        // Kept outside the loop so that the catch can log the last statement
                        // attempted.
                        sCommandText = ODBCCmd.CommandText;
                        ODBCCmd.ExecuteNonQuery();

                    }
                    trans.Commit();
                }
                catch (Exception e)
                {
                    if (trans != null) trans.Rollback();
                    bRES = false;

                    cadnet.AcadTool.WriteMessage(string.Format("\n发生如下错误:{0}\n", e.Message));
                    // The row key shown and logged is that of the last entry whose key was read.
                    cadnet.AcadTool.WriteMessage(string.Format("\n{0}发生错误:\n", sRowKey));

                    WriteLogforCreateBOMtoOracle(string.Format("\n执行以下数据库操作{0}\n", sCommandText));
                    WriteLogforCreateBOMtoOracle(string.Format("\n发生如下错误:{0}\n", e.Message));
                    WriteLogforCreateBOMtoOracle(string.Format("\n{0}发生错误:\n", sRowKey));                    
                }
                finally
                {
                    ODBCConnector.Close();
                    ODBCConnector.Dispose();
                }               
            }
            else if (sOracleType == "ODAC")
            {
                Oracle.ManagedDataAccess.Client.OracleConnection ODACConnector = null;
                ODACConnector = new Oracle.ManagedDataAccess.Client.OracleConnection();
                ODACConnector.ConnectionString = sConn;
                Oracle.ManagedDataAccess.Client.OracleTransaction trans = null;
                Oracle.ManagedDataAccess.Client.OracleCommand ODACCmd;
                try
                {
                    // Same flow as the ODBC branch, using the Oracle.ManagedDataAccess provider.
                    ODACConnector.Open();
                    trans = ODACConnector.BeginTransaction();
                    ODACCmd = new Oracle.ManagedDataAccess.Client.OracleCommand("", ODACConnector);
                    ODACCmd.Transaction = trans;
                    for (i = 0; i < ayInsertString.Count; ++i)
                    {
                        sCell = ayInsertString[i];
                        int ik = sCell.IndexOf("$$");
                        sRowKey = sCell.Substring(0, ik);
                        ODACCmd.CommandText = sCell.Substring(ik + 2);

                        cadnet.AcadTool.WriteMessage(string.Format("\n执行数据库操作:{0}\n", ODACCmd.CommandText));
                        sCommandText = ODACCmd.CommandText;
                        ODACCmd.ExecuteNonQuery();
                    }
                    trans.Commit();
                }
                catch (Exception e)
                {
                    if (trans != null) trans.Rollback();
                    bRES = false;
                    cadnet.AcadTool.WriteMessage(string.Format("\n发生以下错误:{0}\n", e.Message));
                    cadnet.AcadTool.WriteMessage(string.Format("\n{0}发生错误:\n", sRowKey));

                    WriteLogforCreateBOMtoOracle(string.Format("\n执行以下数据库操作:{0}\n", sCommandText));
                    WriteLogforCreateBOMtoOracle(string.Format("\n发生以下错误:{0}\n", e.Message));
                    WriteLogforCreateBOMtoOracle(string.Format("\n{0}发生错误:\n", sRowKey));                    
                }
                finally
                {
                    ODACConnector.Close();
                    ODACConnector.Dispose();
                }
            }
            else
            {
                // Any other type, including an empty one, fails without touching a database.
                cadnet.AcadTool.WriteMessage("\n未知的连接类型");
                bRES = false;                
            }
            ResultBuffer resBuf = new ResultBuffer();
            if (bRES)
            {
                resBuf.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTNORM));
            }
            else
            {
                resBuf.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTERROR));
            }
            return resBuf;
        }


        /// <summary>
        /// Takes an Access database path and a SELECT statement as the first two arguments, ignores
        /// any later ones, and returns the column names of the query result. The reply is RTNORM
        /// followed by one string per column, or RTERROR followed by the error message.
        /// </summary>
        [LispFunction("LSP_GetTableField")]
        public object LSP_GetTableField(ResultBuffer args)
        {
            string sCell;
            int i = 0, c;
            string sCurrentDir = "";
            string sSelectSql = "";
            string sOdbcConn;

            ResultBufferEnumerator rbe = args.GetEnumerator();
            while (rbe.MoveNext())
            {
                TypedValue tv = rbe.Current;
                sCell = tv.Value.ToString();
                if (i == 0)
                {
                    sCurrentDir = sCell;
                }
                else if (i == 1)
                {
                    sSelectSql = sCell;
                }
                ++i;
            }
            // The Access ODBC driver opens the file named by Dbq as user Admin. The adapter opens
            // and closes the connection itself during Fill.
            sOdbcConn = @"Driver={Microsoft Access Driver (*.mdb, *.accdb)};Dbq=" + sCurrentDir;
            sOdbcConn = sOdbcConn + ";Uid=Admin;";

            System.Data.Odbc.OdbcDataAdapter odbcDataAdapter;

            odbcDataAdapter = new System.Data.Odbc.OdbcDataAdapter(sSelectSql, sOdbcConn);


            DataTable table = new DataTable();
            string sErrorMsg = "";
            int iRes = AcadTool.RTNORM;
            List<string> ayRes = new List<string>();
            try
            {
                odbcDataAdapter.Fill(table);
                for (c = 0; c < table.Columns.Count; ++c)
                {
                    ayRes.Add(table.Columns[c].ColumnName);
                }                
            }
            catch (Exception e)
            {
                sErrorMsg = e.Message;
                iRes = AcadTool.RTERROR;                
            }
            ResultBuffer resBuf = new ResultBuffer();
            resBuf.Add(new TypedValue(AcadTool.RTSHORT, iRes));
            if (iRes == AcadTool.RTNORM)
            {
                for (c = 0; c < ayRes.Count; ++c)
                {
                    resBuf.Add(new TypedValue(AcadTool.RTSTR, ayRes[c]));
                }
            }
            else
            {
                resBuf.Add(new TypedValue(AcadTool.RTSTR, sErrorMsg));                
            }
            return resBuf;
        }

        /// <summary>
        /// Runs one non-query statement, the second argument, against the Access file named by the
        /// first argument through the same ODBC driver. On success the reply is the status alone;
        /// on failure it is RTERROR and the error message.
        /// </summary>
        [LispFunction("LSP_ExecuteSQL")]
        public object LSP_ExecuteSQL(ResultBuffer args)
        {
            string sCell;
            int i = 0;
            string sCurrentDir = "";
            string sSelectSql = "";
            string sOdbcConn;
            ResultBufferEnumerator rbe = args.GetEnumerator();
            while (rbe.MoveNext())
            {
                TypedValue tv = rbe.Current;
                sCell = tv.Value.ToString();
                if (i == 0)
                {
                    sCurrentDir = sCell;
                }
                else if (i == 1)
                {
                    sSelectSql = sCell;
                }
                ++i;
            }
            sOdbcConn = @"Driver={Microsoft Access Driver (*.mdb, *.accdb)};Dbq=" + sCurrentDir;

            sOdbcConn = sOdbcConn + ";Uid=Admin;";

            System.Data.Odbc.OdbcConnection odbcConn = new System.Data.Odbc.OdbcConnection(sOdbcConn);
            System.Data.Odbc.OdbcCommand odbcCmd = new System.Data.Odbc.OdbcCommand(sSelectSql, odbcConn);
            string sErrorMsg = "";
            int iRes = AcadTool.RTNORM;
            try
            {
                odbcConn.Open();
                odbcCmd.ExecuteNonQuery();

            }
            catch (Exception e)
            {
                sErrorMsg = e.Message;
                iRes = AcadTool.RTERROR;                
            }
            finally
            {
                // Close and Dispose run whether or not the statement worked, so a failed call
                // leaves no connection open.
                odbcConn.Close();
                odbcConn.Dispose();
            }

            ResultBuffer resBuf = new ResultBuffer();
            resBuf.Add(new TypedValue(AcadTool.RTSHORT, iRes));
            if (iRes != AcadTool.RTNORM)
            {
                resBuf.Add(new TypedValue(AcadTool.RTSTR, sErrorMsg));
            }
            return resBuf;
        }
        [LispFunction("Lsp_SortTargetTable")]
        public object Lsp_SortTargetTable(ResultBuffer args)
        {
            string sAppPath;
            sAppPath = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location));
            // Sorts Temp.mdb in the Table folder one level above the assembly: RTNORM, or RTERROR
            // when the table could not be rewritten.
            TargetTable tt = new TargetTable(sAppPath + "\\Table\\Temp.mdb");
            cadnet.AcadTool.WriteMessage("\nTargetTable排序处理");
            return new TypedValue(AcadTool.RTSHORT, tt.Sort() ? AcadTool.RTNORM : AcadTool.RTERROR);
        }

        /// <summary>
        /// Runs UpdateCellModel for a setting file chosen by the caller and returns its raw
        /// results. The arguments are positional: the setting file, the root setting name, the
        /// update class root, then alternating tag names and values. The current drawing's custom
        /// properties are added as info entries. The reply is UpdateCellModel's return code
        /// followed by every result string unchanged.
        /// </summary>
        [LispFunction("LSP_UpdateCell")]
        public object LSP_UpdateCell(ResultBuffer args)
        {
            int iCount = 0;
            int iarg = 0;
            string sSetFile = "";
            string sRootSetting = "";
            string sRootClass = "";
            string sVar;
            List<string> ayTagName = new List<string>();
            List<string> ayTagValue = new List<string>();
            AcadTool at;

            at = new AcadTool();
            try
            {
                iarg = 0;
                iCount = 0;
                // Every item, string or not, takes one of the first three positions, so a leading
                // number shifts the strings. For example, (1, "a.xml", ...) leaves the setting
                // file empty, and the call answers RTNONE.
                foreach (TypedValue Item in args)
                {
                    if (Item.Value is string)
                    {
                        if (iarg == 0)
                        {
                            sSetFile = Item.Value.ToString();
                        }
                        else if (iarg == 1)
                        {
                            sRootSetting = Item.Value.ToString();
                        }
                        else if (iarg == 2)
                        {
                            sRootClass = Item.Value.ToString();
                        }
                        else
                        {
                            sVar = Item.Value.ToString();
                            // Strings after the third alternate between tag name and tag value. A
                            // final name with no value is dropped when the pairs are copied below.
                            if (iCount == 0)
                            {
                                ayTagName.Add(sVar);
                                iCount = 1;
                                continue;
                            }
                            ayTagValue.Add(sVar);
                            iCount = 0;
                        }
                    }
                    ++iarg;
                }
            }
            catch (Exception ERROR)
            {
                // A parsing error is only reported on the command line; the call goes on with
                // whatever had been read.
                at.currentEditor.WriteMessage("传入参数错误：" + ERROR.Message);
            }

            if (sSetFile == "")
            {
                at.currentEditor.WriteMessage("无传入参数");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            UpdateCellModel UC = new UpdateCellModel();
            UC.m_Debug = false;
            UC.m_SetFile = sSetFile;
            UC.m_SetRoot = sRootSetting;
            UC.m_UpdateClassRoot = sRootClass;

            iarg = 0;
            for (; iarg < ayTagName.Count && iarg < ayTagValue.Count; ++iarg)
            {
                UC.m_ayTagName.Add(ayTagName[iarg]);
                UC.m_ayTagValue.Add(ayTagValue[iarg]);
            }

            DatabaseSummaryInfoBuilder dsiBuilder = new DatabaseSummaryInfoBuilder(at.currentDb.SummaryInfo);
            System.Collections.IEnumerator CustomSummaryInfo = dsiBuilder.CustomPropertyTable.GetEnumerator();

            while (CustomSummaryInfo.MoveNext())
            {
                // 获取当前属性的名称和数值
                System.Collections.DictionaryEntry DProperty = (System.Collections.DictionaryEntry)CustomSummaryInfo.Current;
                UC.m_ayInfoName.Add(DProperty.Key.ToString());
                UC.m_ayInfoValue.Add(DProperty.Value.ToString());
            }

            // The return code of UpdateCellModel.UpdateCell becomes the status short as it is. Its
            // text output in sVar is not returned.
            iCount = UC.UpdateCell(out sVar, at.currentEditor);
            ResultBuffer resBuf = new ResultBuffer();
            resBuf.Add(new TypedValue(AcadTool.RTSHORT, iCount));

            iarg = 0;
            for (; iarg < UC.m_ayResult.Count; ++iarg)
            {
                resBuf.Add(new TypedValue(AcadTool.RTSTR, UC.m_ayResult[iarg]));
            }

            return resBuf;
        }

        /// <summary>
        /// Runs UpdateCellModel the same way LSP_UpdateCell does, takes the first QuerySql result,
        /// and queries Oracle over OLE DB to fill a row. One matching record is used directly;
        /// several are shown in a dialog for the user to pick from. The reply is a status short, 0
        /// when a record was taken and RTNONE otherwise, followed by "Title=Value" for each column
        /// of that record. With no QuerySql result, the reply is RTERROR alone.
        /// </summary>
        [LispFunction("Lsp_AutoFillRow")]
        public object Lsp_AutoFillRow(ResultBuffer args)
        {
            int i;
            int iCount = 0;
            int iarg = 0;
            string sSetFile = "";
            string sRootSetting = "";
            string sRootClass = "";
            string sVar;
            string sKey;
            string sQuerySql;
            List<string> ayTagName = new List<string>();
            List<string> ayTagValue = new List<string>();

            int iRes;
            int iResult=-1;
            AcadTool at;
            DataTable resTable;

            at = new AcadTool();
            try
            {
                iarg = 0;
                iCount = 0;
                foreach (TypedValue Item in args)
                {
                    if (Item.Value is string)
                    {
                        if (iarg == 0)
                        {
                            sSetFile = Item.Value.ToString();
                        }
                        else if (iarg == 1)
                        {
                            sRootSetting = Item.Value.ToString();
                        }
                        else if (iarg == 2)
                        {
                            sRootClass = Item.Value.ToString();
                        }
                        else
                        {
                            sVar = Item.Value.ToString();
                            if (iCount == 0)
                            {
                                ayTagName.Add(sVar);
                                iCount = 1;
                                continue;
                            }
                            ayTagValue.Add(sVar);
                            iCount = 0;
                        }
                    }
                    ++iarg;
                }
            }
            catch (Exception ERROR)
            {
                at.currentEditor.WriteMessage("传入参数错误：" + ERROR.Message);
            }

            if (sSetFile == "")
            {
                at.currentEditor.WriteMessage("无传入参数");
                return new TypedValue(AcadTool.RTSHORT, AcadTool.RTNONE);
            }

            UpdateCellModel UC = new UpdateCellModel();
            UC.m_Debug = false;
            UC.m_SetFile = sSetFile;
            UC.m_SetRoot = sRootSetting;
            UC.m_UpdateClassRoot = sRootClass;

            iarg = 0;
            for (; iarg < ayTagName.Count && iarg < ayTagValue.Count; ++iarg)
            {
                UC.m_ayTagName.Add(ayTagName[iarg]);
                UC.m_ayTagValue.Add(ayTagValue[iarg]);
            }

            DatabaseSummaryInfoBuilder dsiBuilder = new DatabaseSummaryInfoBuilder(at.currentDb.SummaryInfo);
            System.Collections.IEnumerator CustomSummaryInfo = dsiBuilder.CustomPropertyTable.GetEnumerator();

            while (CustomSummaryInfo.MoveNext())
            {
                // 获取当前属性的名称和数值
                System.Collections.DictionaryEntry DProperty = (System.Collections.DictionaryEntry)CustomSummaryInfo.Current;
                UC.m_ayInfoName.Add(DProperty.Key.ToString());
                UC.m_ayInfoValue.Add(DProperty.Value.ToString());
            }

            iRes = UC.UpdateCell(out sVar, at.currentEditor);

            sQuerySql = "";

            // Only the first result whose key is QuerySql, compared case-insensitively, is used.
            for (iarg=0;iarg<UC.m_ayResult.Count;++iarg)
            {
                sVar = UC.m_ayResult[iarg];
                i = sVar.IndexOf('=');
                if ( i >0)
                {
                    sKey = sVar.Substring(0, i);
                    if (string.Compare(sKey, "QuerySql", true) == 0)
                    {

                        sQuerySql = sVar.Substring(i + 1);
                        break;
                    }
                }
            }
            //自动回填函数
            ResultBuffer resBuf = new ResultBuffer();
            resTable = new DataTable();
            // resTable starts empty and iResult starts at -1, so when no record is taken the row
            // check below adds nothing.
            iResult = -1;
            if (sQuerySql.Length > 0)
            {
                string[] ayQuerySql;
                // Several alternative statements can be joined with '#' and are tried in order;
                // "SQL1#SQL2" gives two. A string that starts with '#' is not split.
                if (sQuerySql.IndexOf('#') > 0)
                {
                    ayQuerySql = sQuerySql.Split('#');                    
                }
                else
                {
                    ayQuerySql = new string[1];
                    ayQuerySql[0] = sQuerySql;
                }
                
                //查询规程。按照各专业有多个oracle数据源。尝试从两个字段中查询数据
                string sLogUser,sLogPass,sLogSid;
                string[] ayLogUser;
                string[] ayLogPass;
                string[] ayLogSid;

                string sAppPath = System.IO.Path.GetDirectoryName(sSetFile);
                string sConfigFile = System.IO.Path.GetDirectoryName(sAppPath) + "\\2010\\THCADOraQualityConfig.ini";

                IniFile iniSetFile = new IniFile();
                iniSetFile.FileName = sConfigFile;
                sLogUser = iniSetFile.ReadString("OracleQuerySetting1", "LogUser", "");
                sLogPass = iniSetFile.ReadString("OracleQuerySetting1", "LogPass", "");
                sLogSid = iniSetFile.ReadString("OracleQuerySetting1", "LogSID", "");

                // LogUser, LogPass and LogSID are parallel comma lists, with one entry per Oracle
                // login to try.
                if (sLogUser.IndexOf(',') > 0)
                {
                    ayLogUser = sLogUser.Split(',');
                }
                else
                {
                    ayLogUser = new string[1];
                    ayLogUser[0] = sLogUser;
                }

                if (sLogPass.IndexOf(',') > 0)
                {
                    ayLogPass = sLogPass.Split(',');
                }
                else
                {
                    ayLogPass = new string[1];
                    ayLogPass[0] = sLogPass;
                }

                if (sLogSid.IndexOf(',') > 0)
                {
                    ayLogSid = sLogSid.Split(',');
                }
                else
                {
                    ayLogSid = new string[1];
                    ayLogSid[0] = sLogSid;
                }

                System.Collections.Specialized.StringCollection ayHeadData = new System.Collections.Specialized.StringCollection();
                // Each key of the QueryTableHead1 section is a result column name, and its value
                // is the title used in the reply and in the dialog.
                iniSetFile.ReadSection("QueryTableHead1", ayHeadData);

                List<string> ayResultName = new List<string>();
                List<string> ayResultTitle = new List<string>();
                for (i = 0; i < ayHeadData.Count; ++i)
                {
                    sKey = ayHeadData[i];
                    ayResultName.Add(sKey);
                    ayResultTitle.Add(iniSetFile.ReadString("QueryTableHead1", sKey, ""));
                }
                
                string sConn;                
                string s;
                string sResultTitle;
                bool bFlag = false;
                // The status from UpdateCellModel is dropped here; from now on it only records
                // whether a record was taken.
                iRes = AcadTool.RTNONE;
                for ( iarg = 0; iarg<ayLogUser.Length;++iarg)
                {
                    // When LogPass or LogSID has fewer entries than LogUser, later logins reuse
                    // the last password or SID read. Example: LogUser "u1,u2" with LogPass "p"
                    // tries u2 with "p".
                    sLogUser = ayLogUser[iarg];
                    if (iarg < ayLogPass.Length)
                    {
                        sLogPass = ayLogPass[iarg];
                    }
                    if (iarg < ayLogSid.Length)
                    {
                        sLogSid = ayLogSid[iarg];
                    }
                    // Uses the OraOLEDB.Oracle OLE DB provider, which has to be registered on the
                    // machine.
                    sConn = string.Format("Provider=OraOLEDB.Oracle.1;User ID={0};Password={1};Persist Security Info=True;Data Source={2}", sLogUser, sLogPass, sLogSid);
                    bFlag = false;
                    // Each login tries the statements in order, opening a fresh connection for
                    // each one. Errors are swallowed and, like an empty result, move on to the
                    // next statement and then to the next login.
                    for (i = 0; i < ayQuerySql.Length; ++i)
                    {
                        OleDbConnection OleConnection = new OleDbConnection(sConn);
                        try
                        {
                            OleConnection.Open();
                            OleDbCommand Olecommand = OleConnection.CreateCommand();
                            Olecommand.CommandText = ayQuerySql[i];
                            OleDbDataAdapter Oleadapter1 = new OleDbDataAdapter(Olecommand);
                            resTable = new DataTable();
                            Oleadapter1.Fill(resTable);

                            // Exactly one row is taken directly as row 0. Several rows open the
                            // modal dialog: OK takes its selected row, while Cancel still ends the
                            // search but takes no row, so the reply then carries RTNONE and no
                            // values.
                            if (resTable.Rows.Count == 1)
                            {
                                iResult = 0;
                                iRes = 0;
                                bFlag = true;
                            }
                            else if (resTable.Rows.Count > 0)
                            {
                                dlgShowTable dlg = new dlgShowTable();
                                dlg.m_Title = "快速回填";
                                dlg.m_ayColumn = ayResultName;
                                dlg.m_ayTitle = ayResultTitle;
                                dlg.m_tblSource = resTable;

                                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                {
                                    iResult = dlg.m_SelectedRow;
                                    iRes = 0;
                                }
                                bFlag = true;
                            }
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            OleConnection.Close();
                            OleConnection.Dispose();
                        }
                        if (bFlag)
                        {
                            break;
                        }
                    }

                    if (bFlag)
                    {
                        break;
                    }
                }
                
                resBuf.Add(new TypedValue(AcadTool.RTSHORT, iRes));
                // Columns are written in the result table's order. A column named in
                // QueryTableHead1 is reported under its title, any other under its own name.
                // Example: column CL with the entry CL=材料 gives "材料=Q235".
                if (iResult >= 0 && iResult < resTable.Rows.Count)
                {
                    DataRow dr = resTable.Rows[iResult];                    
                    for (i = 0; i < resTable.Columns.Count; i++)
                    {
                        sVar = resTable.Columns[i].ColumnName;

                        int iPos = ayResultName.IndexOf(sVar);
                        if (iPos >= 0 && iPos < ayResultTitle.Count)
                        {
                            sResultTitle = ayResultTitle[iPos];
                        }
                        else
                        {
                            sResultTitle = sVar;
                        }
                        s = string.Format("{0}={1}", sResultTitle, dr[i].ToString());
                        resBuf.Add(new TypedValue(AcadTool.RTSTR, s));
                    }
                }
                
            }
            else
            {
                resBuf.Add(new TypedValue(AcadTool.RTSHORT, AcadTool.RTERROR));
            }
            return resBuf;
        }
    }
}
