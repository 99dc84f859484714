/*
 * Looks up a material record for the current grid row in an Oracle or Access database and returns
 * field values to write back into that row, plus a computed weight. The caller fills the grid name
 * and value lists and the active column, then calls InitConfig. InitConfig reads one numbered
 * section pair from WELRETRAOraQualityConfig.ini, builds the connection string, and decides from
 * the EventTitle and Expt settings whether this row is handled at all. Calculate and Query use the
 * lists and query that InitConfig prepares, so they follow an InitConfig that returned 0. Both
 * find the key column through the AllFields/TreatFields mapping, query the database, and leave
 * results in the paired result lists for the caller to apply.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using Oracle.ManagedDataAccess.Client;
using System.Linq;
using System.Windows.Forms;
using UtilModel;

namespace BribeTec
{
    /// <summary>
    /// Holds the configuration and per-row state for one lookup. When OpenSQL is used, InitConfig
    /// has to run again after the grid lists change, because the bound SQL text and its parameter
    /// values are built from the grid at that moment.
    /// </summary>
    public class HGGCCalulateEx
    {
        /// <summary>
        /// Grid column names for the current row. They are paired by index with m_ayGridCellValue,
        /// and every loop stops at the shorter of the two lists.
        /// </summary>
        public List<string> m_ayGridCellName;
        /// <summary>
        /// Cell values of the current row, in the same order as m_ayGridCellName. They are read by
        /// the event check, the Expt filter, OpenSQL binding and the weight step.
        /// </summary>
        public List<string> m_ayGridCellValue;
        /// <summary>
        /// Output names of the grid cells to fill, paired by index with m_ayCellResultValue. The
        /// list is recreated at the start of Calculate and Query, so it is null until one of them
        /// runs.
        /// </summary>
        public List<string> m_ayCellResultName;
        /// <summary>
        /// Output values matching m_ayCellResultName; an empty value beside the key cell name marks
        /// an invalid code.
        /// </summary>
        public List<string> m_ayCellResultValue;
        public int m_ActiveCellRow;     // 所在行数
        /// <summary>
        /// Index into m_ayGridCellName of the edited column; a negative value makes InitConfig skip
        /// the EventTitle check entirely.
        /// </summary>
        public int m_ActiveCellColumn;  // 所在列数

        private string m_AppPath = "";
        private string m_ConnectString = "";

        /// <summary>
        /// The key value taken from the grid by Calculate or Query. It is cleared first, so an
        /// absent key cell ends the call with -1.
        /// </summary>
        private string m_strCLCode = "";        // 输入项目对应值
        
        /// <summary>
        /// Suffix appended to both section heads, so flag 2 with head "Set" reads section "Set2".
        /// </summary>
        private int m_CalculateFlag = 0;        // 运算标志
        private string m_strHostName = "", m_strPort = "", m_strDatabaseName = "",
                       m_strDatabaseUserName = "", m_strDatabasePassword = "", m_strDatabaseTableName = "", 
                       m_strDatabaseServiceName = "", m_strDatabaseAllFields = "";
        /// <summary>
        /// Config lists split by ConvertKeyStr2KeyArray. AllFields and TreatFields are parallel:
        /// database column i is shown in the grid column named by TreatFields entry i.
        /// </summary>
        private string[] m_arrayDatabaseAllFields;
        private string m_strBomTreatFields = "";
        private string[] m_arrayBomTreatFields;
        private string m_strDatabaseKeyfield = "", m_strDatabaseLBfield = "";
        private string m_strDatabaseTheoryWeight="";
        private string m_strOpenSql = "";
        /// <summary>
        /// Values for the placeholders that BindOpenSqlCells wrote into m_strOpenSql, in
        /// placeholder order; the list is rebuilt on every InitConfig.
        /// </summary>
        private List<string> m_ayOpenSqlValues = new List<string>();
        private string m_strEventTitle = "";
        private string m_strExpt = "";
        private string m_strBoard = "";
        /// <summary>
        /// Category prefixes that mark a plate, matched against the category field of the usable
        /// record.
        /// </summary>
        private string[] m_arrayBoard;
        private string m_strTube = "";
        /// <summary>
        /// Category prefixes that mark a tube; they are tested only when no plate prefix matched.
        /// </summary>
        private string[] m_arrayTube;
        private double m_dTheoryWeight = 0;
        /// <summary>
        /// True when the Database setting ends in .mdb (any case). It switches to ODBC with "?"
        /// placeholders instead of Oracle with ":name" placeholders.
        /// </summary>
        private bool m_IsAccess = false;

        public HGGCCalulateEx(string sAppPath)
        {
            m_AppPath = sAppPath;
            // The grid lists start empty so InitConfig can run before the caller fills them; the
            // result lists stay unset until Calculate or Query.
            m_ayGridCellName = new List<string>();
            m_ayGridCellValue = new List<string>();
        }

        /// <summary>
        /// 初始化参数 从配置文件读入
        /// </summary>
        /// <returns>0 顺利，-1 无配置文件，-2 无数据库设置，1 当前列不触发，2 输入行不满足条件</returns>
        public int InitConfig(string sSectSettingHead,string sSectTableHead,int iFlag)
        {
            // The flag is stored before the file check so both section names use it.
            m_CalculateFlag = iFlag;
            // Every setting read below is cleared first, so a key missing from the current
            // sections falls back to its default instead of keeping a value from an earlier call.
            m_ConnectString = "";  m_strHostName = ""; m_strPort= ""; m_strDatabaseName = ""; 
            m_strDatabaseUserName=""; m_strDatabasePassword=""; m_strDatabaseServiceName = ""; 
            m_strDatabaseTableName = ""; m_strDatabaseAllFields = ""; m_strBomTreatFields = ""; 
            m_strDatabaseKeyfield = ""; m_strOpenSql=""; m_strDatabaseLBfield = ""; 
            m_strBoard = ""; m_strTube = ""; m_strDatabaseTheoryWeight = "";
            m_strEventTitle = ""; m_strExpt = ""; m_IsAccess = false;
            m_ayOpenSqlValues = new List<string>();

            int iRet = -1;
            // The ini file must sit in the application folder; if it is absent the method logs it
            // and returns -1 without reading anything.
            string sFileName = m_AppPath + "\\WELRETRAOraQualityConfig.ini";
            if (System.IO.File.Exists(sFileName))
            {
                string sSectSetting;
                IniFile ini = new IniFile(sFileName);
                CommandsMain.WriteLog(string.Format("###InitConfig {0}-{1}-{2}###", sSectSettingHead, sSectTableHead, m_CalculateFlag));

                sSectSetting = string.Format("{0}{1}", sSectSettingHead, m_CalculateFlag);
                // The Database key decides whether the settings section counts as present; without
                // it the result is -2 and no table settings are read.
                if (ini.ValueExists(sSectSetting, "Database"))
                {
                    m_strHostName = ini.ReadString(sSectSetting, "HostName", "");
                    m_strPort = ini.ReadString(sSectSetting, "Port", "1521");
                    m_strDatabaseName = ini.ReadString(sSectSetting, "Database", "");
                    m_strDatabaseUserName = ini.ReadString(sSectSetting, "LogUser", "");
                    m_strDatabasePassword = ini.ReadString(sSectSetting, "LogPass", "");
                    m_strDatabaseServiceName = ini.ReadString(sSectSetting, "LogSID", "");

                    // An .mdb name is taken relative to the application folder and opened through
                    // the Access ODBC driver. Any other name means an Oracle server reached by
                    // host, port and SID.
                    if(String.Compare(System.IO.Path.GetExtension(m_strDatabaseName), ".mdb", true) == 0)
                    {
                        string sFullDatabaseName = m_AppPath + "\\" + m_strDatabaseName;
                        m_IsAccess = true;
                        m_ConnectString = string.Format("Driver={{Microsoft Access Driver (*.mdb, *.accdb)}};Dbq={0};Uid=Admin;"
                            , sFullDatabaseName);
                    }
                    else
                    {
                        m_IsAccess = false;
                        m_ConnectString = string.Format("Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = {0})(PORT = {1})))(CONNECT_DATA = (sid = {2})));User Id = {3}; Password = {4}",
                            m_strHostName, m_strPort, m_strDatabaseServiceName, m_strDatabaseUserName, m_strDatabasePassword);
                    }

                    // Table settings come from a second section built the same way, e.g. table
                    // head "Tab" with flag 2 gives "Tab2".
                    sSectSetting = string.Format("{0}{1}", sSectTableHead, m_CalculateFlag);
                    m_strDatabaseTableName = ini.ReadString(sSectSetting, "SegName", "");
                    m_strDatabaseAllFields = ini.ReadString(sSectSetting, "AllFields", "");
                    m_strBomTreatFields = ini.ReadString(sSectSetting, "TreatFields", "");
                    m_strDatabaseKeyfield = ini.ReadString(sSectSetting, "Keyfield", "");
                    m_strOpenSql = ini.ReadString(sSectSetting, "OpenSQL", "");
                    // When LBfield is absent, the category column defaults to LBBM.
                    m_strDatabaseLBfield = ini.ReadString(sSectSetting, "LBfield", "LBBM");
                    m_strBoard = ini.ReadString(sSectSetting, "Board", "");
                    m_strTube = ini.ReadString(sSectSetting, "Tube", "");
                    m_strDatabaseTheoryWeight = ini.ReadString(sSectSetting, "TheoryWeight", "");
                    m_strEventTitle = ini.ReadString(sSectSetting, "EventTitle", "");
                    m_strExpt = ini.ReadString(sSectSetting, "Expt", "");
                    // EventTitle lists, comma separated, the column names whose edit triggers the
                    // lookup. A case-insensitive match with the active column name lets processing
                    // continue; otherwise the method returns 1.
                    if(m_strEventTitle.Length>0&&m_ActiveCellColumn>=0)
                    {
                        List<string> aySplit = new List<string>();
                        // The setting is split only when a comma appears after the first
                        // character; otherwise the whole setting is one name.
                        if (m_strEventTitle.IndexOf(',') > 0)
                            aySplit = myUtil.SpliteString(m_strEventTitle, ",");
                        else
                            aySplit.Add(m_strEventTitle);
                        bool isFound = false;
                        // An active column outside the grid list counts as not found, so the
                        // method returns 1.
                        if (m_ActiveCellColumn >= 0 && m_ActiveCellColumn < m_ayGridCellName.Count)
                        {
                            if(myUtil.isInList(aySplit, m_ayGridCellName[m_ActiveCellColumn],true))
                            {
                                CommandsMain.WriteLog(string.Format("ActiveCell is {0} in [{1}]", m_ayGridCellName[m_ActiveCellColumn], m_strEventTitle));
                                isFound = true;
                            }
                        }
                        if(!isFound)
                        {
                            CommandsMain.WriteLog(string.Format("ActiveCell is't in [{0}]",  m_strEventTitle));
                            return 1;
                        }
                    }
                    // Expt is a comma-separated list of tests of the form Name=pattern or
                    // Name!=pattern. The row qualifies as soon as any one test fits; if none fits,
                    // the method returns 2.
                    if(m_strExpt.Length>0)
                    {
                        int iChk = 0;
                        string sFieldName, sFieldValue, sExpr;
                        List<string> aySplit = new List<string>();
                        if (m_strExpt.IndexOf(',') > 0)
                            aySplit = myUtil.SpliteString(m_strExpt, ",");
                        else
                            aySplit.Add(m_strExpt);
                        bool isFit = false;
                        int iPos;
                        for (int i = 0; i < aySplit.Count;i++ )
                        {
                        sFieldName = "";
                        sFieldValue = "";
                        sExpr = aySplit[i];
                    //    ==,  !=
                        iPos = sExpr.IndexOf("!=");
                        // The operator must follow at least one character. An item that starts
                        // with it, or has no operator, leaves the field name empty and is skipped.
                        if(iPos>0)
                        {
                            sFieldName=sExpr.Substring(0,iPos);
                            sFieldValue = sExpr.Substring(iPos + 2);
                            iChk = 1;
                        }
                        else
                        {
                            iPos = sExpr.IndexOf('=');
                            if (iPos > 0)
                            {
                                sFieldName = sExpr.Substring(0, iPos);
                                sFieldValue = sExpr.Substring(iPos + 1);
                                iChk = 0;
                            }
                        }

                        CommandsMain.WriteLog(string.Format("Exp[{0}] {1}={2}", i,sFieldName,sFieldValue));
                        if (sFieldName.Length == 0) continue;
                        // Each grid column whose name equals the field name (case-insensitive) is
                        // tested, and the value is treated as a regular expression, not a literal.
                        // For Kind=^P the value "PL10" fits; for Kind!=^P it does not.
                        for (int j = 0; j < m_ayGridCellName.Count && j < m_ayGridCellValue.Count; j++)
                        {
                            if (String.Compare(sFieldName, m_ayGridCellName[j],true) == 0)
                            {
                                string sSrc = m_ayGridCellValue[j];
                                System.Text.RegularExpressions.MatchCollection reMatches=
                                    System.Text.RegularExpressions.Regex.Matches(sSrc, sFieldValue);
                                CommandsMain.WriteLog(string.Format("Matches({0},{1})={2}", sSrc, sFieldValue, reMatches.Count));
                                // Mode 0 (=) fits on at least one match; mode 1 (!=) fits when
                                // there is none.
                                if(iChk==0)
                                {
                                    if(reMatches.Count>0)
                                    {
                                        isFit = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (reMatches.Count<=0)
                                    {
                                        isFit = true;
                                        break;
                                    }
                                }
                                
                            }
                        }
                        // The loop stops at the first fitting test, so the remaining tests are
                        // neither evaluated nor logged.
                        if(isFit)
                        {
                            break;
                        }
                        }
                        if(!isFit)
                        {
                            CommandsMain.WriteLog(string.Format("Input Row has't mach {0}", m_strExpt));
                            return 2;
                        }
                    }
    
                    // The lists are split only after both checks pass, so an early return of 1 or
                    // 2 leaves the arrays from any earlier call in place.
                    ConvertKeyStr2KeyArray(m_strDatabaseAllFields, out m_arrayDatabaseAllFields);
                    ConvertKeyStr2KeyArray(m_strBomTreatFields, out m_arrayBomTreatFields);
                    ConvertKeyStr2KeyArray(m_strBoard, out m_arrayBoard);
                    ConvertKeyStr2KeyArray(m_strTube, out m_arrayTube);


                    // Grid cell tokens in OpenSQL are replaced now, using the grid values as they
                    // are at this call.
                    if(m_strOpenSql.Length>0)
                    {
                        m_strOpenSql = BindOpenSqlCells(m_strOpenSql, m_ayOpenSqlValues);
                    }

                    // The connection string goes to the log with the password text replaced by
                    // asterisks.
                    CommandsMain.WriteLog(!string.IsNullOrEmpty(m_strDatabasePassword)
                        ? m_ConnectString.Replace(m_strDatabasePassword, "******") : m_ConnectString);
                    // 0 is the only result after which Calculate or Query have their lists and
                    // query prepared.
                    iRet = 0;
                }
                else
                {
                    iRet = -2;
                }
            }
            else
            {
                CommandsMain.WriteLog(string.Format("Can't find file {0}", sFileName));
            }

            return iRet;

        }

        /// <summary>
        /// Replaces each #name# token, where name is a grid column name, with that cell's value.
        /// Outside apostrophes a token becomes a parameter placeholder (":p0", ":p1"… for Oracle,
        /// "?" for Access), and its value is appended to ayValues. Inside a quoted literal the
        /// value is inserted as text with apostrophes doubled. Example: with cells 图号=A1 and
        /// 规格=O'R, "where C=#图号# and S like '#规格#%'" becomes "where C=:p0 and S like 'O''R%'" with
        /// ayValues ["A1"].
        /// </summary>
        private string BindOpenSqlCells(string sSql, List<string> ayValues)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            bool inQuote = false;
            int iPos = 0;
            while (iPos < sSql.Length)
            {
                char c = sSql[iPos];
                // Each apostrophe flips the quote state, so an escaped '' flips twice and leaves
                // the state unchanged.
                if (c == '\'')
                {
                    inQuote = !inQuote;
                    sb.Append(c);
                    iPos++;
                    continue;
                }
                int iCell = -1;
                if (c == '#')
                {
                    // Names are tried in grid order with an exact, case-sensitive compare of the
                    // whole #name# token. The first match wins, and text that matches no name is
                    // copied unchanged.
                    for (int i = 0; i < m_ayGridCellName.Count && i < m_ayGridCellValue.Count; i++)
                    {
                        string sToken = "#" + m_ayGridCellName[i] + "#";
                        if (sSql.Length - iPos >= sToken.Length && string.CompareOrdinal(sSql, iPos, sToken, 0, sToken.Length) == 0)
                        {
                            iCell = i;
                            break;
                        }
                    }
                }
                if (iCell < 0)
                {
                    sb.Append(c);
                    iPos++;
                    continue;
                }
                // A null cell value is bound or inserted as an empty string.
                string sValue = m_ayGridCellValue[iCell] ?? "";
                if (inQuote)
                    sb.Append(sValue.Replace("'", "''"));
                else
                {
                    // Numbering uses the count already in ayValues, so placeholder names and list
                    // positions always agree.
                    sb.Append(m_IsAccess ? "?" : ":p" + ayValues.Count);
                    ayValues.Add(sValue);
                }
                // Skips the name plus its two # characters.
                iPos += m_ayGridCellName[iCell].Length + 2;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Splits a comma-separated setting into its items with no trimming. A setting with no
        /// comma after the first character becomes one item, so an empty setting gives a single
        /// empty string and ",A" stays one item.
        /// </summary>
        void ConvertKeyStr2KeyArray(string sInput,out string[] sInputArray)
        {
            if (sInput.IndexOf(',') > 0)
                sInputArray = sInput.Split(new char[] { ',' });
            else
            {
                sInputArray = new string[1];
                sInputArray[0] = sInput;
            }

        }

        /// <summary>
        /// 计算返回重量
        /// </summary>
        public int Calculate(ref string sMessage,out double dWeight)
        {
            DataTable ds = new DataTable();
            dWeight = 0;
            string sSQL;
            string sKey = "";    // 数据库关键字
            string sErrInfo="";
            bool isError = false;

            m_ayCellResultName = new List<string>();
            m_ayCellResultValue = new List<string>();

            CommandsMain.WriteLog("Calculate");
            m_strCLCode = "";
            // The grid column holding the key is the TreatFields entry at the same position as
            // Keyfield in AllFields; e.g. AllFields "CODE,NAME", TreatFields "图号,名称" and Keyfield
            // "CODE" give 图号.
            for (int i = 0; i < m_arrayDatabaseAllFields.Length && i < m_arrayBomTreatFields.Length; i++)
            {
                if(String.Compare(m_arrayDatabaseAllFields[i],m_strDatabaseKeyfield,true)==0)
                {
                    sKey = m_arrayBomTreatFields[i];
                    CommandsMain.WriteLog(string.Format("{0}={1}", m_strDatabaseKeyfield, sKey));
                    break;
                }
            }

            if (sKey.Length > 0)
            {
                for (int i = 0; i < m_ayGridCellName.Count && i < m_ayGridCellValue.Count;i++ )
                {
                    if(String.Compare(m_ayGridCellName[i],sKey,true)==0)
                    {
                        m_strCLCode = m_ayGridCellValue[i];
                        CommandsMain.WriteLog(string.Format("{0}={1}",sKey, m_strCLCode));
                        break;
                    }
                }
            }
            if(m_strCLCode.Length==0)
            {
                CommandsMain.WriteLog("[物料编码]为空");
                return -1;
            }
            // A configured OpenSQL replaces the built query. Otherwise the query selects the
            // mapped fields plus the category, STATUS, HBC_USABLE and theory weight columns for an
            // exact key match.
            if(!m_IsAccess)
            {
                if(m_strOpenSql.Length>0)
                {
                    sSQL = m_strOpenSql;
                    CommandsMain.WriteLog("Use OpenSQL");
                }
                else
                {
                    sSQL = string.Format("select {0},{5},STATUS,HBC_USABLE,{1} from {2}.{3}  where {4} = :CLCode", m_strDatabaseAllFields,m_strDatabaseTheoryWeight,
                        m_strDatabaseName, m_strDatabaseTableName, m_strDatabaseKeyfield, m_strDatabaseLBfield);
                }
            	CommandsMain.WriteLog(sSQL);

                OracleDataAdapter mda = new OracleDataAdapter(sSQL, m_ConnectString);
                // Parameters are added in the same order as their placeholders, which positional
                // binding relies on.
                if (m_strOpenSql.Length == 0)
                    mda.SelectCommand.Parameters.Add(new OracleParameter("CLCode", m_strCLCode));
                else
                    for (int i = 0; i < m_ayOpenSqlValues.Count; i++)
                        mda.SelectCommand.Parameters.Add(new OracleParameter("p" + i, m_ayOpenSqlValues[i]));
                // A failure during Fill is caught here and reported through the -2 result rather
                // than thrown.
                try
                {
                    mda.Fill(ds);
                    isError = false;
                }
                catch (Exception ex)       // 无法连接到Oracle服务器
                {
                    isError = true; sErrInfo = ex.Message;
                    CommandsMain.WriteLog("[Error]" + sErrInfo);
                }
            }
            else
            {
                if (m_strOpenSql.Length > 0)
                {
                    sSQL = m_strOpenSql;
                    CommandsMain.WriteLog("Use OpenSQL");
                }
                else
                {
                    sSQL = string.Format("select {0},{4},STATUS,HBC_USABLE,{1} from {2} where {3} = ?", m_strDatabaseAllFields, m_strDatabaseTheoryWeight,
                                                                    m_strDatabaseTableName, m_strDatabaseKeyfield, m_strDatabaseLBfield);
                }
                CommandsMain.WriteLog(sSQL);

                OdbcDataAdapter mda = new OdbcDataAdapter(sSQL, m_ConnectString);
                if (m_strOpenSql.Length == 0)
                    mda.SelectCommand.Parameters.AddWithValue("CLCode", m_strCLCode);
                else
                    for (int i = 0; i < m_ayOpenSqlValues.Count; i++)
                        mda.SelectCommand.Parameters.AddWithValue("p" + i, m_ayOpenSqlValues[i]);
                try
                {
                    mda.Fill(ds);
                    isError = false;
                }
                catch (Exception ex)
                {
                    isError = true; sErrInfo = ex.Message;
                    CommandsMain.WriteLog("[Error]" + sErrInfo);
                }

            }
            if (isError)
            {
                sMessage += "\n" + sErrInfo;
                return -2;
            }


            int iRet = 1;
            double dTheory = 0;
            string sLB = "";
            CommandsMain.WriteLog(string.Format("Have {0} records",ds.Rows.Count));

            // No record gives result 0 with the key cell paired with an empty value, and sMessage
            // is replaced, not appended.
            if (ds.Rows.Count == 0)
            {
                sMessage = "无效的" + sKey;
                m_ayCellResultName.Add(sKey);
                m_ayCellResultValue.Add("");
                iRet = 0;
            }
            else
            {
                DataRow row;
                string sStatus, sHBCUsable;
                for (int iRow = 0; iRow < ds.Rows.Count; iRow++)
                {
                    row = ds.Rows[iRow];
                    // A record is usable only when STATUS and HBC_USABLE are both non-null and
                    // both start with '1'. Each unusable record adds the empty key entry and the
                    // scan goes on, so invalid markers can precede the values of a later usable
                    // record.
                    if (!Convert.IsDBNull(row["HBC_USABLE"]) && !Convert.IsDBNull(row["STATUS"]))
                    {
                        sStatus = row["STATUS"].ToString();
                        sHBCUsable = row["HBC_USABLE"].ToString();
                        if (sStatus.Length > 0 && sStatus[0] == '1' && sHBCUsable.Length > 0 && sHBCUsable[0] == '1')
                        {
                            iRet = 0;
                            // A null theory weight leaves dTheory at 0.
                            if (!Convert.IsDBNull(row[m_strDatabaseTheoryWeight]))
                                dTheory = Convert.ToDouble(row[m_strDatabaseTheoryWeight]);
                            sLB = row[m_strDatabaseLBfield].ToString();

                            CommandsMain.WriteLog(string.Format("有效编码.{0}={1} {2}={3}", m_strDatabaseTheoryWeight, dTheory, m_strDatabaseLBfield, sLB));
                            // Only as many fields as both AllFields and TreatFields have are
                            // copied; extra entries in either list are ignored.
                            for (int i = 0; i < m_arrayDatabaseAllFields.Length; i++)
                            {
                                if (i >= m_arrayBomTreatFields.Length) break;
                                sSQL = row[m_arrayDatabaseAllFields[i]].ToString();
                                CommandsMain.WriteLog(string.Format("{0}={1}", m_arrayBomTreatFields[i], sSQL));
                                m_ayCellResultName.Add(m_arrayBomTreatFields[i]);
                                m_ayCellResultValue.Add(sSQL);
                            }
                            break;
                        }
                        else
                        {
                            sMessage = "无效的" + sKey;
                            m_ayCellResultName.Add(sKey);
                            m_ayCellResultValue.Add("");
                            iRet = 0;
                            CommandsMain.WriteLog(string.Format("无效编码 SATUS={0} HBC_USABLE={1}", sStatus, sHBCUsable));
                        }
                    }
                    else
                    {
                        sMessage = "无效的" + sKey;
                        m_ayCellResultName.Add(sKey);
                        m_ayCellResultValue.Add("");
                        iRet = 0;
                    }

                }
            }
            // A weight is worked out only when a usable row gave a positive theory weight. A zero
            // or null theory weight leaves dWeight at 0 and fills no weight cells.
            if(iRet==0 && dTheory>0)
            {
                double dReadBoardL = 0, dReadBoardW = 0;
                int iWeigh = -1, iTotalWeigh = -1, iWeighNumber = -1;
                double fRead;
                // Scans grid columns by name: numeric 长度 and 宽度 supply length and width, while 数量,
                // 单件 and 总计 are remembered by index. A non-numeric length or width stays 0, which
                // makes a plate or tube weight 0.
                for (int i = 0; i < m_ayGridCellName.Count && i < m_ayGridCellValue.Count;i++ )
                {
                    if (String.Compare(m_ayGridCellName[i], "长度", true) == 0 && myUtil.isNumeric(m_ayGridCellValue[i], out fRead))
                    {
                        dReadBoardL = fRead;
                    }
                    else if (String.Compare(m_ayGridCellName[i], "宽度", true) == 0 && myUtil.isNumeric(m_ayGridCellValue[i], out fRead))
                    {
                        dReadBoardW = fRead; 
                    }
                    else if (String.Compare(m_ayGridCellName[i], "数量", true) == 0)
                    {
                        iWeighNumber = i; 
                    }
                    else if (String.Compare(m_ayGridCellName[i], "单件", true) == 0)
                    {
                        iWeigh = i; 
                    }
                    else if (String.Compare(m_ayGridCellName[i], "总计", true) == 0)
                    {
                        iTotalWeigh = i;
                    }
                }

                CommandsMain.WriteLog(string.Format("长度={0} 宽度={1}", dReadBoardL, dReadBoardW));
                bool isFound = false;
                for (int i = 0; i < m_arrayBoard.Length; i++)
                {
                    string s = m_arrayBoard[i];
                    int iLen = s.Length;
                    // The category must be strictly longer than the configured prefix, so a code
                    // equal to the prefix does not count. Plate prefixes are tested before tube
                    // prefixes, and the first match wins. An empty setting names no prefix.
                    if(iLen>0 && sLB.Length>iLen &&sLB.Substring(0,iLen)==s)
                    {
                        isFound = true;
                        // Plate weight is length × width × theory weight ÷ 1,000,000; e.g. 2000 ×
                        // 1000 × 7.85 gives 15.7.
                        dWeight = dReadBoardL * dReadBoardW * dTheory * 0.001 * 0.001;
                        CommandsMain.WriteLog(string.Format("Is board Weight={0}", dWeight));
                        break;
                    }
                }

                if(!isFound)
                {
                    for (int i = 0; i < m_arrayTube.Length; i++)
                    {
                        string s = m_arrayTube[i];
                        int iLen = s.Length;
                        if (iLen > 0 && sLB.Length > iLen && sLB.Substring(0, iLen) == s)
                        {
                            isFound = true;
                            // Tube weight is length × theory weight ÷ 1000; e.g. 6000 × 3.2 gives
                            // 19.2.
                            dWeight = dReadBoardL * dTheory * 0.001;
                            CommandsMain.WriteLog(string.Format("Is tube Weight={0}", dWeight));
                            break;
                        }
                    }
                    if (!isFound)
                    {
                        // A category that matches no prefix takes the theory weight itself as the
                        // weight.
                        dWeight = dTheory;
                    }
                }

                // A zero weight, for instance from a missing length, writes no weight cells.
                if(dWeight>0)
                {
                    string sFieldName, sResult;
                    if(iWeigh>=0)
                    {
                        sFieldName = m_ayGridCellName[iWeigh];
                        // The weight is rounded to two decimal places, e.g. 15.678 gives "15.68".
                        // dWeight becomes the rounded value, so the total below and the returned
                        // weight both use it.
                        sResult = String.Format("{0:0.#0}", dWeight);
                        m_ayCellResultName.Add(sFieldName);
                        m_ayCellResultValue.Add(sResult);
                        dWeight = Convert.ToDouble(sResult);
                        CommandsMain.WriteLog(string.Format("{0}={1}", sFieldName, sResult));
                    }
                    // The total is weight × quantity, written only when both cells exist and the
                    // quantity is numeric; e.g. 15.68 × 3 gives 47.04. Without a 单件 column the
                    // unrounded weight is used.
                    if (iWeighNumber >=0 && iTotalWeigh>=0)
                    {
                        double dNumber;
                        if (myUtil.isNumeric(m_ayGridCellValue[iWeighNumber],out dNumber))
                        {
                            sFieldName = m_ayGridCellName[iTotalWeigh];
                            sResult = String.Format("{0:0.#0}", dWeight * dNumber);
                            m_ayCellResultName.Add(sFieldName);
                            m_ayCellResultValue.Add(sResult);
                            CommandsMain.WriteLog(string.Format("{0}={1}", sFieldName, sResult));
                        }
                    }
                }

            }

            return iRet;
        }

        /// <summary>
        /// 快速回填
        /// </summary>
        public int Query(ref string sMessage)
        {
            DataTable ds = new DataTable();
            string sSQL;
            string sKey = "";    // 数据库关键字
            string sErrInfo = "";
            bool isError = false;
            string sFieldName, sFieldValue, sBomFieldName;

            CommandsMain.WriteLog("Query");
            m_ayCellResultName = new List<string>();
            m_ayCellResultValue = new List<string>();

            m_strCLCode = "";
            // Same key mapping as in Calculate.
            for (int i = 0; i < m_arrayDatabaseAllFields.Length && i < m_arrayBomTreatFields.Length; i++)
            {
                if (String.Compare(m_arrayDatabaseAllFields[i], m_strDatabaseKeyfield, true) == 0)
                {
                    sKey = m_arrayBomTreatFields[i];
                    CommandsMain.WriteLog(string.Format("{0}={1}", m_strDatabaseKeyfield, sKey));
                    break;
                }
            }

            if (sKey.Length > 0)
            {
                for (int i = 0; i < m_ayGridCellName.Count && i < m_ayGridCellValue.Count; i++)
                {
                    if (String.Compare(m_ayGridCellName[i], sKey, true) == 0)
                    {
                        m_strCLCode = m_ayGridCellValue[i];
                        CommandsMain.WriteLog(string.Format("{0}={1}", sKey, m_strCLCode));
                        break;
                    }
                }
            }
            if (m_strCLCode.Length == 0)
            {
                CommandsMain.WriteLog("[图号]为空");
                return -1;
            }
            if (!m_IsAccess)
            {
                if (m_strOpenSql.Length > 0)
                    sSQL = m_strOpenSql;
                else
                    sSQL = string.Format("select {0} from {1}.{2}  where {3} Like :CLCode", m_strDatabaseAllFields,
                        m_strDatabaseName, m_strDatabaseTableName, m_strDatabaseKeyfield);
                CommandsMain.WriteLog(sSQL);
                OracleDataAdapter mda = new OracleDataAdapter(sSQL, m_ConnectString);
                // The trailing % makes LIKE a prefix search, so a key of A1 also matches A10 and
                // A1-X.
                if (m_strOpenSql.Length == 0)
                    mda.SelectCommand.Parameters.Add(new OracleParameter("CLCode", m_strCLCode + "%"));
                else
                    for (int i = 0; i < m_ayOpenSqlValues.Count; i++)
                        mda.SelectCommand.Parameters.Add(new OracleParameter("p" + i, m_ayOpenSqlValues[i]));
                try
                {
                    mda.Fill(ds);
                    isError = false;
                }
                catch (Exception ex)       // 无法连接到Oracle服务器
                {
                    isError = true; sErrInfo = ex.Message;
                    CommandsMain.WriteLog("[Error]" + sErrInfo);
                }
            }
            else
            {
                if (m_strOpenSql.Length > 0)
                {
                    sSQL = m_strOpenSql;
                    CommandsMain.WriteLog("Use OpenSQL");
                }
                else
                    sSQL = string.Format("select {0} from {1} where {2} Like ?", m_strDatabaseAllFields,
                                                                    m_strDatabaseTableName, m_strDatabaseKeyfield);
                CommandsMain.WriteLog(sSQL);
                OdbcDataAdapter mda = new OdbcDataAdapter(sSQL, m_ConnectString);
                if (m_strOpenSql.Length == 0)
                    mda.SelectCommand.Parameters.AddWithValue("CLCode", m_strCLCode + "%");
                else
                    for (int i = 0; i < m_ayOpenSqlValues.Count; i++)
                        mda.SelectCommand.Parameters.AddWithValue("p" + i, m_ayOpenSqlValues[i]);
                try
                {
                    mda.Fill(ds);
                    isError = false;
                }
                catch (Exception ex)
                {
                    isError = true; sErrInfo = ex.Message;
                    CommandsMain.WriteLog("[Error]" + sErrInfo);
                }

            }
            if (isError)
            {
                sMessage += "\n" + sErrInfo;
                return -2;
            }

            CommandsMain.WriteLog(string.Format("TalbeRows={0}", ds.Rows.Count));
            DataView dv = new DataView(ds);
            // Identical rows are collapsed, so several records with the same selected values count
            // as one.
            ds = dv.ToTable(true);

            DataRow dr = null;
            int iChoiceRecord = -1;

            // A single row is taken at once. Several rows open a list for the user, with
            // TreatFields as headings over the matching AllFields columns.
            if (ds.Rows.Count == 1)
            {
                iChoiceRecord = 0;
            }
            else if (ds.Rows.Count > 0)
            {
                dlgShowTable dlg = new dlgShowTable();
                dlg.m_Title = "快速回填";
                dlg.m_tblSource = ds;
                for (int i = 0; i < m_arrayDatabaseAllFields.Length && i < m_arrayBomTreatFields.Length; i++)
                {
                    dlg.m_ayTitle.Add(m_arrayBomTreatFields[i]);
                    dlg.m_ayColumn.Add(m_arrayDatabaseAllFields[i]);
                }
                System.Windows.Forms.DialogResult dr1 = dlg.ShowDialog();
                dlg.Dispose();
                // The row index chosen in the dialog is checked against the row count below before
                // it is used.
                if (dr1 == System.Windows.Forms.DialogResult.OK)
                {
                    iChoiceRecord = dlg.m_SelectedRow;
                }
                else
                    return 0;              // 如果放弃回填，这里返回0。
            }
            else if (sMessage.Length > 0)
            {
                // When nothing matches, the text is appended on a new line if sMessage already
                // holds text, and otherwise set; no result cells are filled.
                sMessage += Environment.NewLine + "无匹配记录";
            }
            else
            {
                sMessage = "无匹配记录";
            }

            if (iChoiceRecord >= 0 && iChoiceRecord < ds.Rows.Count)
            {
                // A failure while reading a column is logged and ends the copy, keeping the pairs
                // already added.
                try
                {

                    dr = ds.Rows[iChoiceRecord];

                    for (int i = 0; i < m_arrayDatabaseAllFields.Length && i < m_arrayBomTreatFields.Length; i++)
                    {
                        sBomFieldName= m_arrayDatabaseAllFields[i];
                        sFieldName = m_arrayBomTreatFields[i];
                        sFieldValue = dr[sBomFieldName].ToString();
                        m_ayCellResultName.Add(sFieldName);
                        m_ayCellResultValue.Add(sFieldValue);
                    }
                }
                catch (Exception e1)
                {
                    CommandsMain.WriteLog("Error:" + e1.Message);
                }
            }
            
            return 0;
        }
    }
}
