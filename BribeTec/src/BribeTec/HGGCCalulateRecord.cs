/*
 * Looks up one material code in a configured database table and uses the matching record to
 * refresh the cells of one grid row, including computed piece and total weights. Settings come
 * from the numbered OracleSetting and TargetTable sections of an ini file, so instances built with
 * different set numbers can query different databases. Calls must come in order: GetIniInformation
 * builds the connection string and field arrays, SetCLCode sets the code, GetDataFromDatabase
 * queries and keeps the chosen row as parallel name/value lists plus a theory weight, and
 * UpdateGrid reads those. GetDMGen runs its own query and needs only GetIniInformation first. In
 * Access test mode the same queries go through ODBC to a local .mdb file instead of Oracle.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Data.Odbc;
using System.Data;
using BribeTec;
using UtilModel;
using cadnet;


namespace BribeTec
{
    public class HGGCCalulateRecord
    {
        /// <summary>
        /// Holds the message of the last failure, read through ErrorMessage; a later success does
        /// not clear it.
        /// </summary>
        private string m_Error = "";
        private string m_IniFile;
        private string m_AppPath;

        // 数据库连接参数
        private string m_strHostName;
        private string m_strPort;
        private string m_strDatabaseName;
        private string m_strDatabaseUserName;
        private string m_strDatabasePassword;
        private string m_strDatabaseTableName;
        private string m_strDatabaseServiceName;
        private string m_strDatabaseAllFields;
        private string[] m_arrayDatabaseAllFields;
        private string m_strBomTreatFields;
        /// <summary>
        /// Parallel to m_arrayDatabaseAllFields: the database column at index i is stored under the
        /// grid column name at the same index, so TreatFields must list at least as many names as
        /// AllFields.
        /// </summary>
        private string[] m_arrayBomTreatFields;
        private string m_strDatabaseKeyfield;
        private string m_strDatabaseTheoryWeight;
        private string m_strBoard;
        private string[] m_arrayBoard;
        private string m_strTube;
        private string[] m_arrayTube;
        /// <summary>
        /// Picks the ini sections by suffix, e.g. 2 reads OracleSetting2 and TargetTable2, and tags
        /// the log lines.
        /// </summary>
        private int m_Set = 1;
        /// <summary>
        /// -1 means no usable theory weight: the code is neither board nor tube, or the column was
        /// null.
        /// </summary>
        private double m_dTheoryWeight ;
        private string m_strDM_Gen;
        
        private string m_strCLCode;
        /// <summary>
        /// Replaced with a fresh table on each GetDataFromDatabase call.
        /// </summary>
        private DataTable m_Table;

        private string m_ConnectString = "";

        /// <summary>
        /// Parallel lists of grid column names and their non-empty values from the chosen record;
        /// null until a record has been mapped.
        /// </summary>
        private List<string> m_ayFields;
        private List<string> m_ayValues;

        public List<string> m_ayGridCellName;
        public List<string> m_ayGridCellValue;

        public HGGCCalulateRecord(int iSet, string sAppPath,string sIniFile)
        {
            m_Set = iSet;
            m_AppPath = sAppPath;
            // The file name is joined to the application path with a backslash, e.g. "C:\App" and
            // "cfg.ini" give "C:\App\cfg.ini".
            m_IniFile = sAppPath + "\\" + sIniFile;

        }
        public string ErrorMessage
        {
            get { return m_Error; }
        }

        //从ini文件中取得一些主要的系统数值
        public int GetIniInformation() 
        {
            IniFile YCKIni;
            int Result = 0;
            string sini_SectName = "";
            // Returns 1 with m_Error set only when the file is missing; otherwise 0, even when
            // keys are absent and fall back to "" (or "1521" for Port).
            if (!File.Exists(m_IniFile))
            {
                m_Error = "未找到文件" + m_IniFile;
                CommandsMain.WriteLog("GetIniInformation:" + m_Error);
                return 1;
            }
            YCKIni = new IniFile(m_IniFile);

            sini_SectName = string.Format("OracleSetting{0}", m_Set);
            m_strHostName = YCKIni.ReadString(sini_SectName, "HostName", "");
            m_strPort = YCKIni.ReadString(sini_SectName, "Port", "1521");
            // The Database value is not part of the connection string; the queries use it as the
            // schema prefix before the table name.
            m_strDatabaseName = YCKIni.ReadString(sini_SectName, "Database", "");
            m_strDatabaseUserName = YCKIni.ReadString(sini_SectName, "LogUser", "");
            m_strDatabasePassword = YCKIni.ReadString(sini_SectName, "LogPass", "");
            m_strDatabaseServiceName = YCKIni.ReadString(sini_SectName, "LogSID", "");

            sini_SectName = string.Format("TargetTable{0}", m_Set);
            m_strDatabaseTableName = YCKIni.ReadString(sini_SectName, "SegName", "");
            m_strDatabaseAllFields = YCKIni.ReadString(sini_SectName, "AllFields", "");

            m_strBomTreatFields  = YCKIni.ReadString(sini_SectName, "TreatFields", "");

            m_strDatabaseKeyfield = YCKIni.ReadString(sini_SectName, "Keyfield", "");
            m_strBoard = YCKIni.ReadString(sini_SectName, "Board", "");
            m_strTube = YCKIni.ReadString(sini_SectName, "Tube", "");
            m_strDatabaseTheoryWeight = YCKIni.ReadString(sini_SectName, "TheoryWeight", "");
            m_strDM_Gen = YCKIni.ReadString(sini_SectName, "DM_Gen", "");

            // An empty setting gives a one-element array holding "", which the prefix checks skip.
            ConvertKeyStr2KeyArray(m_strDatabaseAllFields, out m_arrayDatabaseAllFields);
            ConvertKeyStr2KeyArray(m_strBomTreatFields, out m_arrayBomTreatFields);
            ConvertKeyStr2KeyArray(m_strBoard, out m_arrayBoard);
            ConvertKeyStr2KeyArray(m_strTube, out m_arrayTube);

            // The query methods check the same IsAccessTest flag to pick the Oracle or ODBC
            // classes that match the string built here.
            if(!CommandsMain.IsAccessTest)
            {
            m_ConnectString = String.Format("Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = {0})(PORT = {1})))" 
                 + "(CONNECT_DATA = (sid = {2})));User Id = {3}; Password = {4}",
                  m_strHostName, m_strPort, m_strDatabaseServiceName, m_strDatabaseUserName, m_strDatabasePassword);
            }else
            {
                // Doubled braces become literal braces in String.Format; the database is a fixed
                // .mdb file inside m_AppPath.
                m_ConnectString = String.Format("Driver={{Microsoft Access Driver (*.mdb, *.accdb)}};Dbq={0}\\THCADOraQualityConfig用到库.mdb;Uid=Admin;",m_AppPath);
            } 
            return Result;
        }
        public string[] BomTreatFields
        {
            get { return m_arrayBomTreatFields; }
        }

        /// <summary>
        /// Must be called before GetDataFromDatabase and UpdateGrid; CLIsBoard and CLIsTube read
        /// this code's Length, so it must not be null there.
        /// </summary>
        public void SetCLCode(string strCLCode)
        {
            m_strCLCode = strCLCode;
        }
        //将输入的关键字符串string类型转成字符串数组string[]
        private void ConvertKeyStr2KeyArray(string sInput, out string[] sInputArray)
        {
            // Only a comma after the first character splits: "A,B" gives {"A","B"}, ",A" stays
            // {",A"}. Entries are not trimmed, so "A, B" gives " B".
            if (sInput.IndexOf(",") > 0)
            {
                sInputArray = sInput.Split(",".ToCharArray());
            }
            else
            {
                sInputArray = new string[1];
                sInputArray[0] = sInput;
            }
        }

        //从查询到的结果中，读取到想要的值，当结果大于1个值时，
        private bool ReadDataTable(ref string sMessage)
        {
            bool Result = false;
            int iRecordCount = m_Table.Rows.Count;
            // No matching rows: returns false and leaves the message unchanged.
            if (iRecordCount == 0)
            {//未找到材料代码 
                CommandsMain.WriteLog(string.Format("ReadDataTable: iRecordCount={0}", iRecordCount));
                return Result;
            }
            string sState;
            if (iRecordCount == 1)
            {//只查到一条纪录
                sState = m_Table.Rows[0]["STATE"].ToString();
                CommandsMain.WriteLog(string.Format("ReadDataTable: iRecordCount={0},State={1}"
                    , iRecordCount, sState));
                // STATE is compared as text, so only exactly "0" or "1" are recognised.
                if (sState == "1")
                {//只找到一条纪录，但状态为1，状态为1说明已作废
                    // A voided code still maps its record and returns true; the warning stays in
                    // the message for the caller.
                    sMessage = sMessage + "此材料代码已作废，请选择其他材料！" + Environment.NewLine;
                    ConvertRecordsetPtrToRecordMap(m_Table.Rows[0], ref sMessage);
                    Result = true;
                }
                else if (sState == "0")
                {//找到材料代码成功，且状态值为0，说明是有效的编码 
                    // The message is cleared before mapping, so only the mapping's own empty-field
                    // warnings remain.
                    sMessage = "";
                    ConvertRecordsetPtrToRecordMap(m_Table.Rows[0], ref sMessage);
                    Result = true;
                }
                else
                {
                    sMessage = sMessage + "数据库中此编码对应的STATE状态异常！" + Environment.NewLine;
                }
            }
            else
            {//查到复数条纪录
                // The first row with STATE "0" wins, e.g. states 1,1,0 pick the third row. Any
                // other value stops the scan with false; if every row is "1" the result is false
                // with no message added.
                for (int i = 0; i < iRecordCount; i++) 
                {
                    sState = m_Table.Rows[i]["STATE"].ToString();
                    CommandsMain.WriteLog(string.Format("ReadDataTable: iRecordCount={0},State={1}"
                    , iRecordCount, sState));
                    if (sState == "1")
                    {//复数条纪录，读下一条
                        continue;
                    }
                    else if (sState == "0")
                    {//打到了第一条可用的纪录
                        sMessage = "";
                        ConvertRecordsetPtrToRecordMap(m_Table.Rows[i], ref sMessage);
                        Result = true;
                        break;
                    }
                    else
                    {
                        sMessage = sMessage + "数据库中此编码对应的STATE状态异常！" + Environment.NewLine;
                        break;
                    }
                }
            }

            return Result;
        }
        public bool GetDataFromDatabase(ref string sMessage)
        {
            bool bRetValue = false;
            m_Table = new DataTable();

            OracleConnection conn = null;
            OdbcConnection Accessconn = null;
            try
            {
                string sSql;
                if (!CommandsMain.IsAccessTest)
                {
                    conn = new OracleConnection();
                    conn.ConnectionString = m_ConnectString;
                    conn.Open();

                    // AllFields is inserted as the raw select list, so its names must be real
                    // column names and match the array used for the DataRow lookups; the code is
                    // bound as a parameter, null becoming "".
                    sSql = string.Format("select {0},STATE,{1} from {2}.{3} {4} where {5} = :code",
                        m_strDatabaseAllFields, m_strDatabaseTheoryWeight,
                        m_strDatabaseName,
                       m_strDatabaseTableName, "", m_strDatabaseKeyfield);

                    OracleDataAdapter oda = new OracleDataAdapter(sSql, conn);
                    oda.SelectCommand.Parameters.Add(new OracleParameter("code", m_strCLCode ?? ""));
                    oda.Fill(m_Table);
                }
                else
                {
                    Accessconn = new OdbcConnection();
                    Accessconn.ConnectionString = m_ConnectString;
                    Accessconn.Open();
                    sSql = string.Format("select {0},STATE,{1} from {2} where {3} = ?",
                        m_strDatabaseAllFields, m_strDatabaseTheoryWeight,
                                 m_strDatabaseTableName, m_strDatabaseKeyfield);

                    OdbcDataAdapter oda = new OdbcDataAdapter(sSql, Accessconn);
                    // ODBC parameters bind by position to the ?, so the name given here plays no
                    // part in matching.
                    oda.SelectCommand.Parameters.AddWithValue("@code", m_strCLCode ?? "");
                    oda.Fill(m_Table);
                }
                // The SQL is logged only after Fill succeeds; a failing query logs just the error
                // below.
                CommandsMain.WriteLog(string.Format("iSet={0} GetDataFromDatabase:{1}", m_Set,sSql));
                bRetValue = ReadDataTable(ref sMessage);
            }
            catch (Exception err)
            {
                // On any exception m_Error is set, the message goes to the CAD command line and
                // the log, and false is returned; finally still closes the connection.
                bRetValue = false;
                m_Error = err.Message;
                AcadTool.WriteMessage(string.Format("iSet={0} GetDataFromDatabase Error:{1}", m_Set,m_Error));
                CommandsMain.WriteLog(string.Format("iSet={0} GetDataFromDatabase Error:{1}", m_Set, m_Error));
                return bRetValue;
            }
            finally
            {
                // The flag is checked again to close whichever connection the try block opened.
                if (!CommandsMain.IsAccessTest)
                {
                    conn.Close();
                    conn.Dispose();
                }

                else
                {
                    Accessconn.Close();
                    Accessconn.Dispose();
                }
            }
            return bRetValue;
        }

        /// <summary>
        /// Returns RTNORM when at least one row matches (sDM_Gen stays "" if its value is null),
        /// RTNONE when none match, RTERROR on an exception with m_Error set.
        /// </summary>
        public int GetDMGen(string sCode, out string sDM_Gen)
        {
            int iRetValue = AcadTool.RTNONE;
            string sSql;
             
            DataTable tblDMGen = new DataTable();

            sDM_Gen = "" ;
            if (!CommandsMain.IsAccessTest)
            {
                sSql = string.Format("select {0} from {1}.{2} {3} where {4} = :code",
                        m_strDM_Gen,
                          m_strDatabaseName,
                       m_strDatabaseTableName, "", m_strDatabaseKeyfield);
            }
            else
            {
                sSql = string.Format("select {0} from {1} where {2} = ?",
                        m_strDM_Gen,
                       m_strDatabaseTableName, m_strDatabaseKeyfield);
            }
            try
            {
                if (!CommandsMain.IsAccessTest)
                {
                    // An adapter built from a connection string creates its own connection, which
                    // Fill opens and closes.
                    OracleDataAdapter oda = new OracleDataAdapter(sSql, m_ConnectString);
                    oda.SelectCommand.Parameters.Add(new OracleParameter("code", sCode ?? ""));
                    oda.Fill(tblDMGen);
                }
                else
                {
                    OdbcDataAdapter oda = new OdbcDataAdapter(sSql, m_ConnectString);
                    oda.SelectCommand.Parameters.AddWithValue("@code", sCode ?? "");
                    oda.Fill(tblDMGen);
                }

                if (tblDMGen.Rows.Count > 0)
                {
                    // Only the first row is read, and the column is looked up by the DM_Gen
                    // setting, so that setting must be a plain column name.
                    if (!Convert.IsDBNull(tblDMGen.Rows[0][m_strDM_Gen]))
                    {
                        sDM_Gen = tblDMGen.Rows[0][m_strDM_Gen].ToString();
                    }

                    iRetValue = AcadTool.RTNORM;
                }
            }
            catch (Exception err)
            {
                m_Error = err.Message;
                CommandsMain.WriteLog(string.Format("iSet={0} GetDMGen Error:{1}", m_Set, m_Error));
                iRetValue = AcadTool.RTERROR;
            }
            return iRetValue;
        }

        /// <summary>
        /// True when the current material code starts with any configured Board prefix. An empty
        /// setting names no prefix.
        /// </summary>
        private bool CLIsBoard()
        {
            for (int iCirs = 0; iCirs < m_arrayBoard.Length; iCirs++)
            {
                // E.g. prefix "PL" with code "PL-20" gives true; code "P" fails the length test
                // before Substring is reached.
                if (m_arrayBoard[iCirs].Length > 0 && m_strCLCode.Length >= m_arrayBoard[iCirs].Length
                    && m_strCLCode.Substring(0, m_arrayBoard[iCirs].Length) == m_arrayBoard[iCirs]) return true;
            }
            return false;
        }

        /// <summary>
        /// Same prefix rule as CLIsBoard with the Tube prefixes; callers test board first, so a
        /// code matching both counts as board.
        /// </summary>
        private bool CLIsTube()
        {
            for (int iCirs = 0; iCirs < m_arrayTube.Length; iCirs++)
            {
                if (m_arrayTube[iCirs].Length > 0 && m_strCLCode.Length >= m_arrayTube[iCirs].Length
                    && m_strCLCode.Substring(0, m_arrayTube[iCirs].Length) == m_arrayTube[iCirs]) return true;
            }
            return false;
        }

        //将返回的数据记录转成map存贮，方便访问
        private void ConvertRecordsetPtrToRecordMap(DataRow dr, ref string sMessage)
        {

            // Rebuilt on each call so values of an earlier record never linger.
            m_ayFields = new List<string>();
            m_ayValues = new List<string>();
            string sFieldName, sNewFieldName ;
            for (int iCirs = 0; iCirs < m_arrayDatabaseAllFields.Length; iCirs++)
            {
                sFieldName = m_arrayDatabaseAllFields[iCirs];
                // Reads BomTreatFields at the same index, so it must be at least as long as
                // AllFields.
                sNewFieldName = m_arrayBomTreatFields[iCirs];
                string str_value = "";
                if (!Convert.IsDBNull((dr[sFieldName])))
                {
                    str_value = dr[sFieldName].ToString();
                }
                // Null and empty values are treated alike: not stored, with a warning naming the
                // grid column.
                if (str_value.Length > 0)
                {
                    m_ayFields.Add(sNewFieldName);
                    m_ayValues.Add(str_value);
                }
                else
                {
                    sMessage = sMessage + m_strCLCode + "此材料" + sNewFieldName + "为空！" + Environment.NewLine;
                }
            }

            //计算理论重量
            
            m_dTheoryWeight =  -1 ;
            // A theory weight is read only for board or tube codes; others keep -1.
            if (CLIsBoard() || CLIsTube())
            {
                if (!Convert.IsDBNull(dr[m_strDatabaseTheoryWeight]))
                {
                    m_dTheoryWeight = Convert.ToDouble(dr[m_strDatabaseTheoryWeight]);
                    // Rounds to at most three decimals through text, e.g. 7.8546 becomes "7.855",
                    // then 7.855 + 0.000000000001. Formatting and parsing both use the current
                    // culture, so they agree.
                    string sRound = string.Format("{0:0.###}",m_dTheoryWeight);
                    m_dTheoryWeight = Convert.ToDouble(sRound) + 0.000000000001;
                }
                else
                {
                    sMessage = sMessage + m_strCLCode + "此材料代码理论质量为空！" + Environment.NewLine;
                }
            }

        }

        /// <summary>
        /// Returns the index of the first exact, case-sensitive match, or -1.
        /// </summary>
        private int ArrayHasString(string[] sArray, string str)
        {
            int Result = -1;
            for (int i = 0; i < sArray.Length; i++)
            {
                if (sArray[i] == str)
                {
                    Result = i;
                    break;
                }
            }
            return Result;
        }

        //与查询得到的值中，查找指定字段的值
        private bool LookUpFieldValue(string sField, out string sValue)
        {
            // Returns false with "" before any record is mapped or when the field is absent; a
            // found value is never empty, because mapping skips empty ones.
            bool Result = false;

            sValue = "";
            if (m_ayFields != null && m_ayValues != null)
            {
                for (int iCirs = 0; iCirs < m_ayFields.Count && iCirs < m_ayValues.Count; iCirs++)
                {
                    if (m_ayFields[iCirs] == sField)
                    {
                        sValue = m_ayValues[iCirs];
                        Result = true;
                        break;
                    }
                }
            }
            return Result;
        }



        //调用数据库查询出的值去更新下料记录
        public bool UpdateGrid(
            List<string> ayGridCellName, ref List<string> ayGridCellValue,
            out List<string> ayCellResultName, out List<string> ayCellResultValue)
        {
            // Returns true when any cell changed. Changed values are written into ayGridCellValue
            // in place, and the result lists receive each changed column name and new value in the
            // order changed.
            bool Result = false;
            bool bFillNull = false ;
            int i ;
            string sGridCellName, sLookFieldValue,sGridValue;

            // The ini sits beside the application folder, e.g. m_AppPath "C:\Tools\App" gives
            // "C:\Tools\MCADSetting\PaperSet.ini".
            string sIniFile = Path.GetDirectoryName(m_AppPath) + "\\MCADSetting\\PaperSet.ini";
            if (File.Exists(sIniFile))
            {
                IniFile YCKIni = new IniFile(sIniFile);
                string sFillNull = YCKIni.ReadString("Common", "FillNull", "0");
                // Only the exact text "1" enables FillNull; a missing file or any other value
                // leaves it off.
                if (sFillNull == "1")
                {
                    bFillNull = true;
                }
            }

            ayCellResultName = new List<string>();
            ayCellResultValue = new List<string>();

            //判断是否需要更新纪录
            for (i = 0; i < ayGridCellName.Count && i < ayGridCellValue.Count; i++)
            {
                // Both passes stop at the shorter of the two lists.
                sGridCellName = ayGridCellName[i];
                // The material code column is never overwritten with database data.
                if (sGridCellName == "材料代码")
                {//如果是原始的材料代码，则不去更新它
                    continue;
                }
                // Only columns listed in TreatFields that have a mapped value are considered, and
                // only when the text differs from the cell.
                if(ArrayHasString(m_arrayBomTreatFields, sGridCellName) >= 0
                    && LookUpFieldValue(sGridCellName, out sLookFieldValue))
                {//查找到键值
                    if(sLookFieldValue != ayGridCellValue[i])
                    {
                        if(bFillNull)
                        {//如果勾选了允许查数据库将所有的值都回填至下料记录中
                            ayCellResultName.Add(sGridCellName);
                            ayCellResultValue.Add( sLookFieldValue);
                            ayGridCellValue[i] = sLookFieldValue;
                        }
                        else
                        {//只回到查询到有值的列
                            if (sLookFieldValue.Length >0)
                            {
                                ayCellResultName.Add(sGridCellName);
                                ayCellResultValue.Add(sLookFieldValue);
                                ayGridCellValue[i] = sLookFieldValue;
                            }
                        }
                    }
                }
            }
            //计算总重和单重的值
             int iCount = 0, iSumIndex= -1,iPerIndex = -1;
            // Stay 0 when the grid has no length or width column.
            double dLen = 0, dWid = 0;
            double dPieceWeight, dTotalWeight;

            // Columns are located by name; if a name repeats, the later column wins.
            for (i = 0; i < ayGridCellName.Count && i < ayGridCellValue.Count; i++)
            {
                sGridCellName = ayGridCellName[i];
                
                if (sGridCellName == "长度")
                {
                     sGridValue = ayGridCellValue[i];
                    UtilModel.myUtil.isNumeric(sGridValue, out dLen);
                }
                if (sGridCellName == "宽度")
                {
                    sGridValue = ayGridCellValue[i];
                    UtilModel.myUtil.isNumeric(sGridValue, out dWid);

                }
                if (sGridCellName == "数量")
                {
                    sGridValue = ayGridCellValue[i]; 
                    // An empty quantity gives 0, which later prevents the total from being
                    // written.
                    if (sGridValue !="")
                    {
                         UtilModel.myUtil.isInteger(sGridValue,out iCount );
                    }
                    else
                    {
                        iCount = 0;
                    }
                }
                if (sGridCellName == "总计")
                {
                    iSumIndex = i;
                }
                if (sGridCellName == "单件")
                {
                    iPerIndex = i;
                }
            }

            // Board: weight × length × width × 0.000001, e.g. 78.5 × 2000 × 1000 gives 157. Tube:
            // weight × length × 0.001, e.g. 2.5 × 6000 gives 15.
            if (CLIsBoard())
            {
                dPieceWeight = m_dTheoryWeight * dLen * dWid * 0.001 * 0.001;
            }
            else if (CLIsTube())
            {
                dPieceWeight = m_dTheoryWeight * dLen * 0.001;
            }
            else
            {
                dPieceWeight = -1;
            }
            // Fails when the theory weight is -1 or a needed dimension is 0, leaving both weight
            // cells untouched.
            if (dPieceWeight > 0)
            {
                if (iPerIndex >= 0)
                {
                    sGridValue = ayGridCellValue[iPerIndex];
                    // Rounded to two decimals and compared as text, so only a differing text
                    // counts as a change.
                    sLookFieldValue = String.Format("{0:0.#0}", dPieceWeight);
                    if (sLookFieldValue != sGridValue)
                    {
                        sGridCellName = ayGridCellName[iPerIndex];
                        ayCellResultName.Add(sGridCellName);
                        ayCellResultValue.Add(sLookFieldValue);
                        ayGridCellValue[iPerIndex] = sLookFieldValue;
                    }

                    // The total is written only inside the single-piece branch, and needs a
                    // positive quantity and a total column, e.g. 157 × 4 gives 628.
                    if (iCount > 0 && iSumIndex >= 0)
                    {
                        dTotalWeight = dPieceWeight * iCount;
                        sGridValue = ayGridCellValue[iSumIndex];
                        sLookFieldValue = String.Format("{0:0.#0}", dTotalWeight);
                        if (sLookFieldValue != sGridValue)
                        {
                            sGridCellName = ayGridCellName[iSumIndex];
                            ayCellResultName.Add(sGridCellName);
                            ayCellResultValue.Add(sLookFieldValue);
                            ayGridCellValue[iSumIndex] = sLookFieldValue;
                        }
                    }
                }
            }
 
            // True exactly when at least one cell was changed by either pass.
            if (ayCellResultName.Count > 0)
            {
                Result = true;
            }
            else
            {
                Result = false;
            }

            return Result;
        }
    }
}
