/*
 * Loads a data table described by records in an Access catalog database, THComRes20.mdb, which is
 * opened over ODBC from the folder given by Path. GetComResData joins ResTablePrptys to
 * ResDBPrptys for one resource ID, builds a SELECT from the stored table name, field list and
 * order fields, and runs it through GetData. GetData picks SqlClient, Oracle or ODBC from the
 * stored TheType. GetComResDataFilter first reads a Filter row, then merges its SQL into that
 * query or replaces the query with it, and runs the result against the filter's own connection.
 * Both public methods reset and then refill the shared instance fields, so PicField and TheType
 * describe only the most recent call.
 */
using System;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Data.Odbc;

using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;

namespace ZalvaVio
{
    public class THComResModal
    {
        /// <summary>
        /// Win32 window functions from user32, declared here with the window handle passed as an
        /// int.
        /// </summary>
        [DllImport("user32", EntryPoint = "SetForegroundWindow")]
        private static extern int SetForegroundWindow(int hWnd);

        //SetFocus
        [DllImport("user32", EntryPoint = "SetFocus")]
        private static extern int SetFocus(int hWnd);

        //用来显示或者影藏窗体
        [DllImport("user32", EntryPoint = "ShowWindow")]
        private static extern int ShowWindow(int hWnd, int nCmdShow);

        /// <summary>
        /// Folder that holds THComRes20.mdb; setting it through Path also rebuilds m_Connect.
        /// </summary>
        private string m_Path = "";
        private string m_ActiveDFName = "";
        /// <summary>
        /// ODBC connection string for the catalog database; it stays null until Path is set, and
        /// both public Get methods need it.
        /// </summary>
        private string m_Connect;
        /// <summary>
        /// Data-source settings copied from the ResDBPrptys row by the last Get call; GetData may
        /// rewrite m_sDataConnect when it retries.
        /// </summary>
        private string m_sDataConnect = "";
        private string m_sDBName = "";
        private string m_sDBUser = "";
        private string m_sDBPWD = "";
        private string m_sPicField = "";
        private string m_RegistPath = "Software\\SysaLix\\DRATEMEX\\THComMgd";
        /// <summary>
        /// Selects the provider in GetData: 2 is SqlClient, 3 is Oracle, and any other value is
        /// ODBC; it is -1 after a reset when no resource row was found.
        /// </summary>
        private int m_iTheType;
        public THComResModal()
        {
        }

        public string Path
        {
            get
            {
                return m_Path;
            }
            set
            {
                m_Path = value;
                // Doubled braces are format escapes, so the driver name keeps its literal braces;
                // for example, Path "C:\Res" gives Dbq=C:\Res\THComRes20.mdb.
                m_Connect = string.Format("Driver={{Microsoft Access Driver (*.mdb, *.accdb)}};Dbq={0}\\THComRes20.mdb;Uid=Admin;", m_Path);
            }
        }

        public string RegistPath
        {
            get
            {
                return m_RegistPath;
            }
            set
            {
                m_RegistPath = value;
            }
        }
        public string ActiveDFName
        {
            get
            {
                return m_ActiveDFName;
            }
            set
            {
                m_ActiveDFName = value;
            }
        }

        public string PicField
        {
            get 
            {
                // A stored "0" is read as having no picture field and is reported as an empty
                // string.
                if (m_sPicField != "0") return m_sPicField;
                return "";
            }
        }
        /// <summary>
        /// Meaningful only after GetComResData or GetComResDataFilter has loaded a resource row.
        /// </summary>
        public int TheType
        {
            get
            {
                return m_iTheType;
            }
        }


        /// <summary>
        /// Fills a new table by running sOpen on m_sDataConnect with the provider chosen by
        /// m_iTheType, and reports any failure through sError instead of throwing.
        /// </summary>
        private System.Data.DataTable GetData(string sOpen, out string sError)
        {
            System.Data.DataTable ComResDataTable = new System.Data.DataTable();
            bool bFlag = false;
            sError = "";
            try
            {
                if (m_iTheType == 2)
                {
                    SqlDataAdapter comResDataAdapter = new SqlDataAdapter(sOpen, m_sDataConnect);
                    comResDataAdapter.Fill(ComResDataTable);
                }
                else if (m_iTheType == 3)
                {
                    OracleDataAdapter comResDataAdapter = new OracleDataAdapter(sOpen, m_sDataConnect);
                    comResDataAdapter.Fill(ComResDataTable);
                }
                else
                {
                    OdbcDataAdapter comResDataAdapter = new OdbcDataAdapter(sOpen, m_sDataConnect);
                    comResDataAdapter.Fill(ComResDataTable);
                }
            }
            catch(Exception except)
            {
                sError = except.Message;
                bFlag = true;
            }
            // Only type 1 gets a second attempt, with a connection string built from DBName,
            // DBUser and DBPWD instead of the stored DBLink.
            if (bFlag && m_iTheType == 1)
            {
                sError = "";
                //导入时使用旧连接语句
                m_sDataConnect = "Driver={Microsoft Access Driver (*.mdb, *.accdb)};Dbq=" + m_sDBName;
                // The user defaults to Admin when DBUser is empty, and Pwd is added only when a
                // password is stored; the rebuilt string stays in m_sDataConnect for later calls
                // on this instance.
                m_sDataConnect = (m_sDBUser.Length <= 0) ? m_sDataConnect + ";Uid=Admin;" : m_sDataConnect + ";Uid=" + m_sDBUser + ";";
                if (m_sDBPWD.Length > 0) m_sDataConnect = m_sDataConnect + "Pwd=" + m_sDBPWD;
                try
                {
                    OdbcDataAdapter comResDataAdapter = new OdbcDataAdapter(sOpen, m_sDataConnect);
                    comResDataAdapter.Fill(ComResDataTable);
                }
                catch (Exception except)
                {
                    sError = except.Message;
                }
            }
            // Never null: on failure the table is empty or holds whatever rows were filled before
            // the error.
            return ComResDataTable;
        }

        /// <summary>
        /// Looks up resource nResId in the catalog, stores its connection details in the fields,
        /// and returns the resource's rows, or null when no row matches or the catalog query fails.
        /// </summary>
        public System.Data.DataTable GetComResData(int nResId, out string sError)
        {
            sError = "";
            string sSQLOpen;
            System.Data.DataTable _ComResDataTable = null;
            sSQLOpen = string.Format("SELECT ResTablePrptys.ResID, ResTablePrptys.DBID, ResTablePrptys.TableType, ResTablePrptys.SourceFilterID, ResTablePrptys.Name, ResTablePrptys.LinkTable, ResTablePrptys.Fields, ResTablePrptys.OrderFields, ResTablePrptys.PicField, ResDBPrptys.DBLink, ResDBPrptys.TheType, ResDBPrptys.DBName, ResDBPrptys.DBUser, ResDBPrptys.DBPWD FROM ResTablePrptys INNER JOIN ResDBPrptys ON ResTablePrptys.DBID = ResDBPrptys.ResID where ResTablePrptys.ResID={0}", nResId);
            OdbcDataAdapter tableDataAdapter = new OdbcDataAdapter(sSQLOpen, m_Connect);
            System.Data.DataTable tableDataTable = new System.Data.DataTable();
            // Cleared first so that a missing or failed lookup does not leave the previous
            // resource's connection or type in place.
            m_sPicField = "";
            m_sDataConnect = "";
            m_iTheType = -1;
            try
            {
                tableDataAdapter.Fill(tableDataTable);
                if (tableDataTable.Rows.Count > 0)
                {
                    System.Data.DataRow tableDataRow = tableDataTable.Rows[0];
                    var sTableName = tableDataRow["Name"].ToString();
                    string sFields = tableDataRow["Fields"].ToString();
                    string sOrder = tableDataRow["OrderFields"].ToString();
                    m_sPicField = tableDataRow["PicField"].ToString();
                    m_sDataConnect = tableDataRow["DBLink"].ToString();
                    m_iTheType = Convert.ToInt32(tableDataRow["TheType"]);
                    m_sDBName = tableDataRow["DBName"].ToString();
                    m_sDBUser = tableDataRow["DBUser"].ToString();
                    m_sDBPWD = tableDataRow["DBPWD"].ToString();

                    // A Fields value other than "*" is used as the whole statement; for example,
                    // Name "Orders", Fields "*" and OrderFields "Date" give "Select * from Orders
                    // Order by Date".
                    sSQLOpen = (sFields == "*") ? string.Format("Select * from {0}", sTableName) : sFields;
                    if (sOrder.Length > 0 && sOrder != "*")
                        sSQLOpen = sSQLOpen + " Order by " + sOrder;
                    _ComResDataTable = GetData(sSQLOpen, out sError);
                }
            }
            catch(Exception exe)
            {
                sError = exe.Message;
            }
            return _ComResDataTable;
        }

        /// <summary>
        /// Runs resource nResId restricted by the Filter row nFilterId; with no such filter row it
        /// returns the unfiltered result of GetComResData.
        /// </summary>
        public System.Data.DataTable GetComResDataFilter(int nResId, int nFilterId, out string sError)
        {
            sError = "";
            System.Data.DataTable _ComResDataTable = null;
            int nSelDBType=0;
            string sSelDBLink="";
            string sSQLOpen = string.Format("Select * from Filter where ID={0}", nFilterId);
            OdbcDataAdapter tableDataAdapter = new OdbcDataAdapter(sSQLOpen, m_Connect);
            System.Data.DataTable tableDataTable = new System.Data.DataTable();
            m_sPicField = "";
            m_sDataConnect = "";
            m_iTheType = -1;
            try
            {
                tableDataAdapter.Fill(tableDataTable);
                // The fallback repeats the field reset and the catalog lookup on its own.
                if (tableDataTable.Rows.Count == 0)
                    return GetComResData(nResId, out sError);

                System.Data.DataRow filterDataRow = tableDataTable.Rows[0];
                string sFilterSQL = filterDataRow["SQLStatement"].ToString();
                sSelDBLink = filterDataRow["SelDBLink"].ToString();
                // A null DBType makes Convert.ToInt32 throw, which the catch below turns into a
                // null result with the message in sError.
                nSelDBType = Convert.ToInt32(filterDataRow["DBType"]);

                sSQLOpen = "SELECT ResTablePrptys.ResID, ResTablePrptys.DBID, ResTablePrptys.TableType, ResTablePrptys.SourceFilterID, ResTablePrptys.Name, ResTablePrptys.LinkTable, ResTablePrptys.Fields, ResTablePrptys.OrderFields, ResTablePrptys.PicField, ResDBPrptys.DBLink, ResDBPrptys.TheType, ResDBPrptys.DBName, ResDBPrptys.DBUser, ResDBPrptys.DBPWD FROM ResTablePrptys INNER JOIN ResDBPrptys ON ResTablePrptys.DBID = ResDBPrptys.ResID where ResTablePrptys.ResID=" + nResId.ToString();
                OdbcDataAdapter tableDataAdapter2 = new OdbcDataAdapter(sSQLOpen, m_Connect);
                System.Data.DataTable tableDataTable2 = new System.Data.DataTable();
                tableDataAdapter2.Fill(tableDataTable2);
                if (tableDataTable2.Rows.Count > 0)
                {
                    System.Data.DataRow tableDataRow = tableDataTable2.Rows[0];
                    var sTableName = tableDataRow["Name"].ToString();
                    string sFields = tableDataRow["Fields"].ToString();
                    string sOrder = tableDataRow["OrderFields"].ToString();
                    m_sPicField = tableDataRow["PicField"].ToString();
                    m_sDataConnect = tableDataRow["DBLink"].ToString();
                    m_iTheType = Convert.ToInt32(tableDataRow["TheType"]);
                    m_sDBName = tableDataRow["DBName"].ToString();
                    m_sDBUser = tableDataRow["DBUser"].ToString();
                    m_sDBPWD = tableDataRow["DBPWD"].ToString();

                    sSQLOpen = (sFields == "*") ?  string.Format("Select * from {0}", sTableName) : sFields;
                    if (sOrder.Length > 0 && sOrder != "*")
                        sSQLOpen = sSQLOpen + " Order by " + sOrder;
                    // The filter replaces the whole query only when its text begins with Select;
                    // otherwise it is treated as a condition to merge in.
                    if (sFilterSQL.IndexOf("Select", StringComparison.InvariantCultureIgnoreCase) == 0)
                        sSQLOpen = sFilterSQL;
                    else
                    {
                        // Splits off the first "Order By" so the condition goes before it; a match
                        // at position 0 is not treated as an order clause.
                        int orderPos = sSQLOpen.IndexOf("Order By", StringComparison.InvariantCultureIgnoreCase);
                        string orderstr = "";
                        string substr;
                        if (orderPos > 0)
                        {
                            substr = sSQLOpen.Substring(0, orderPos);
                            orderstr = sSQLOpen.Substring(orderPos);
                        }
                        else
                        {
                            substr = sSQLOpen;
                        }
                        // For example, "Select * from Orders Order by Date" with filter "Qty>5"
                        // becomes "Select * from Orders  where Qty>5 Order by Date"; when the text
                        // before Order By already contains "where", the filter is joined with And
                        // instead.
                        if (substr.IndexOf("where", StringComparison.InvariantCultureIgnoreCase) < 0)
                            sSQLOpen = substr + " where " + sFilterSQL;
                        else
                            sSQLOpen = substr + " And " + sFilterSQL;

                        if (orderstr.Length > 0)
                            sSQLOpen = sSQLOpen + " " + orderstr;
                    }                
                }
                else
                {
                    // No resource row means no query, so the method returns null.
                    sSQLOpen = "";
                }
            }
            catch(Exception exe)
            {
                sError = exe.Message;
                // No resource query was built, so nothing is fetched and the method returns null.
                sSQLOpen = "";
            }
            // The built query runs first against the filter's SelDBLink, with the provider chosen
            // by its DBType in the same way as in GetData.
            if (sSQLOpen.Length > 0)
            {
                try
                {
                    _ComResDataTable = new System.Data.DataTable();
                    if (nSelDBType == 2)
                    {
                        SqlDataAdapter tDataAdapter1 = new SqlDataAdapter(sSQLOpen, sSelDBLink);
                        tDataAdapter1.Fill(_ComResDataTable);
                    }
                    else if (nSelDBType == 3)
                    {
                        OracleDataAdapter tDataAdapter1 = new OracleDataAdapter(sSQLOpen, sSelDBLink);
                        tDataAdapter1.Fill(_ComResDataTable);
                    }
                    else
                    {
                        OdbcDataAdapter tDataAdapter1 = new OdbcDataAdapter(sSQLOpen, sSelDBLink);
                        tDataAdapter1.Fill(_ComResDataTable);
                    }
                }
                catch (Exception)
                {
                    // If the filter's connection fails, the same SQL is retried on the resource's
                    // own connection and type; the first exception's message is dropped and sError
                    // comes from GetData.
                    _ComResDataTable = GetData(sSQLOpen, out sError);
                }
            }
            return _ComResDataTable;
        }
    }
}
