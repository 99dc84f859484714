/*
 * Reads Oracle connection settings and column titles from an INI file beside the assembly, then
 * runs one query against each configured server in turn until a row is chosen. InitQuery must run
 * before QueryTable, because it builds the lists that QueryTable indexes by server position and by
 * column name. The five connection lists are padded to one length, so a single index picks a
 * matching host, port, SID, user and password. The chosen row comes back as two parallel lists of
 * display titles and string values, and failure text is read through ErrorMessage.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BribeTec;
using UtilModel;
using System.Collections.Specialized;
using System.Data.Odbc;

namespace BribeTec
{
    /// <summary>
    /// Quick-fill query that runs one SQL statement against several Oracle servers in turn and
    /// returns the first chosen row with display titles.
    /// </summary>
    public class HGGCQuery
    {
        /// <summary>
        /// QueryTable resets this and then appends one line for each server that throws. InitQuery
        /// sets it only when the file is missing.
        /// </summary>
        private string m_Error = "";
        /// <summary>
        /// These five lists are parallel. After InitQuery they all have the same count, and index i
        /// describes one server.
        /// </summary>
        private List<string> m_ayHostName;
        private List<string> m_ayPort;
        private List<string> m_ayDatabaseUserName;
        private List<string> m_ayDatabasePassword;
        private List<string> m_ayDatabaseServiceName;
        /// <summary>
        /// Column names and display titles share indexes: the title at index k belongs to column k.
        /// QueryTable also passes both lists to the pick dialog.
        /// </summary>
        private List<string> m_ayColumn;
        private List<string> m_ayTitle;
        public HGGCQuery()
        {
        }
        public string ErrorMessage
        {
            get { return m_Error; }
        }
        /// <summary>
        /// Returns 1 if THCADOraQualityConfig.ini is missing beside the assembly. Each connection
        /// key may be a comma list, and shorter lists are padded with their last entry to the
        /// longest length. For example, hosts "a,b" with a single user make both servers use that
        /// user.
        /// </summary>
        public int InitQuery()
        {
            string sConfigFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\THCADOraQualityConfig.ini";
            // The lists are recreated before the file check, so a missing file leaves them empty.
            // QueryTable then tries no server and returns -1 with an empty error.
            m_ayHostName = new List<string>();
            m_ayPort = new List<string>();
            m_ayDatabaseUserName = new List<string>();
            m_ayDatabasePassword = new List<string>();
            m_ayDatabaseServiceName = new List<string>();
            m_ayColumn = new List<string>();
            m_ayTitle = new List<string>();
            if (!File.Exists(sConfigFile))
            {
                m_Error = "Can't Find " + sConfigFile;
                return 1;
            }
            string sSection = "OracleQuerySetting1", str;
            IniFile YCKIni = new IniFile(sConfigFile);
            int iMaxIndex = 0;

            str = YCKIni.ReadString(sSection, "HostName", "");
            // IndexOf must be greater than 0, so a comma at the very start is not treated as a
            // separator. The else branch adds the raw value, so a missing key still gives one
            // empty entry.
            if (str.IndexOf(",") > 0)
            {
                m_ayHostName = myUtil.SpliteString(str, ",");
            }
            else
            {
                m_ayHostName.Add(str);
            }
            if (m_ayHostName.Count > iMaxIndex)
            {
                iMaxIndex = m_ayHostName.Count;
            }

            // Port defaults to 1521 when the key is absent.
            str = YCKIni.ReadString(sSection, "Port", "1521");
            if (str.IndexOf(",") > 0)
            {
                m_ayPort = myUtil.SpliteString(str, ",");
            }
            else
            {
                m_ayPort.Add(str);
            }
            if (m_ayPort.Count > iMaxIndex)
            {
                iMaxIndex = m_ayPort.Count;
            }

            str = YCKIni.ReadString(sSection, "LogUser", "");
            if (str.IndexOf(",") > 0)
            {
                m_ayDatabaseUserName = myUtil.SpliteString(str, ",");
            }
            else
            {
                m_ayDatabaseUserName.Add(str);
            }
            if (m_ayDatabaseUserName.Count > iMaxIndex)
            {
                iMaxIndex = m_ayDatabaseUserName.Count;
            }

            str = YCKIni.ReadString(sSection, "LogPass", "");
            if (str.IndexOf(",") > 0)
            {
                m_ayDatabasePassword = myUtil.SpliteString(str, ",");
            }
            else
            {
                m_ayDatabasePassword.Add(str);
            }
            if (m_ayDatabasePassword.Count > iMaxIndex)
            {
                iMaxIndex = m_ayDatabasePassword.Count;
            }

            str = YCKIni.ReadString(sSection, "LogSID", "");
            if (str.IndexOf(",") > 0)
            {
                m_ayDatabaseServiceName = myUtil.SpliteString(str, ",");
            }
            else
            {
                m_ayDatabaseServiceName.Add(str);
            }
            if (m_ayDatabaseServiceName.Count > iMaxIndex)
            {
                iMaxIndex = m_ayDatabaseServiceName.Count;
            }
            // Padding repeats the last entry and relies on each list holding at least one. For
            // example, hosts "a,b,c" with port "1521" give three ports of 1521.
            str = m_ayHostName [m_ayHostName.Count -1];
            while (m_ayHostName.Count < iMaxIndex)
            {
                m_ayHostName.Add(str);
            }
            str = m_ayPort[m_ayPort.Count - 1];
            while (m_ayPort.Count < iMaxIndex)
            {
                m_ayPort.Add(str);
            }
            str = m_ayDatabaseUserName[m_ayDatabaseUserName.Count - 1];
            while (m_ayDatabaseUserName.Count < iMaxIndex)
            {
                m_ayDatabaseUserName.Add(str);
            }
            str = m_ayDatabasePassword[m_ayDatabasePassword.Count - 1];
            while (m_ayDatabasePassword.Count < iMaxIndex)
            {
                m_ayDatabasePassword.Add(str);
            }
            str = m_ayDatabaseServiceName[m_ayDatabaseServiceName.Count - 1];
            while (m_ayDatabaseServiceName.Count < iMaxIndex)
            {
                m_ayDatabaseServiceName.Add(str);
            }

            // ReadSection fills this collection with the section's key names.
            StringCollection ayKeys = new StringCollection();
            // Key order in QueryTableHead1 gives the column names, and their values give the
            // matching display titles.
            YCKIni.ReadSection("QueryTableHead1", ayKeys);
            // Keys and values are appended in the same step, which keeps m_ayColumn and m_ayTitle
            // aligned.
            for (int i = 0; i < ayKeys.Count; i++)
            {
                string sValue;
                string sKey = ayKeys[i];
                m_ayColumn.Add(sKey);
                sValue = YCKIni.ReadString("QueryTableHead1", sKey, "");
                m_ayTitle.Add(sValue);

            }

            // An empty QueryTableHead1 still returns 0, and every result column then keeps its
            // database name.
            return 0;
        }
        /// <summary>
        /// Servers are tried in order. A single row is taken directly, while several rows open a
        /// pick dialog; cancelling moves on to the next server. Errors from every server are
        /// gathered in m_Error. Returns 0 on success and -1 otherwise.
        /// </summary>
        public int QueryTable(string sQuerySql, out List<string> ayResultColumn, out List<string> ayResultValue)
        {
            // Result stays -1 unless a row is taken or picked. iResultRow indexes into dtResult.
            int Result = -1 , iResultRow = -1;
            int i, iTemp ;

            DataTable dtResult = null;
            bool bExitIt = false;

            // The out lists are created before any work, so callers get empty lists, not null,
            // when nothing is chosen.
            ayResultColumn = new List<string>();
            ayResultValue = new List<string>();
            m_Error = "";

            
            // The loop is bounded by the user-name count. After InitQuery's padding, all five
            // lists share that length.
            for (i = 0; i < m_ayDatabaseUserName.Count; i++)
            {
                // Config values are placed into the descriptor verbatim, and CONNECT_DATA names
                // the target by sid.
                string sConnect = String.Format("Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = {0})(PORT = {1})))"
                     + "(CONNECT_DATA = (sid = {2})));User Id = {3}; Password = {4}",
                      m_ayHostName[i], m_ayPort[i], m_ayDatabaseServiceName[i], m_ayDatabaseUserName[i], m_ayDatabasePassword[i]);
                try
                {
                    OracleDataAdapter oda = new OracleDataAdapter(sQuerySql, sConnect);
                    // dtResult is replaced for each server, so after the loop it holds only the
                    // last server tried. The final check relies on bExitIt to know that this table
                    // holds the chosen row.
                    dtResult = new DataTable();
                    oda.Fill(dtResult);
                    // A result with zero rows matches neither branch and records no error, so the
                    // next server is tried.
                    if (dtResult.Rows.Count == 1)
                    {
                        iResultRow = 0;
                        Result = 0;
                        bExitIt = true;
                    }else if ( dtResult.Rows.Count >1)
                    {
                        // The dialog gets the column and title lists for its headers.
                        // m_SelectedRow is read as a row index into dtResult.
                        dlgShowTable dlg = new dlgShowTable();
                        dlg.m_Title = "快速回填";
                        dlg.m_ayColumn = m_ayColumn ;
                        dlg.m_ayTitle = m_ayTitle ;
                        dlg.m_tblSource = dtResult;
                         if(dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            iResultRow = dlg.m_SelectedRow;
                            Result = 0;
                            bExitIt = true;
                        }
                        // Dispose runs only after ShowDialog returns. An exception skips it and
                        // goes to the catch.
                        dlg.Dispose();

                    }
                }
                catch (Exception err)
                {
                    // Each failing server adds its message on a new line, so two failures give two
                    // lines.
                    m_Error = m_Error + err.Message + Environment.NewLine;
                }
                if (bExitIt)
                {
                    break;
                }
            }
            // The index must fall inside the table. If it doesn't, the output lists stay empty.
            if (bExitIt && dtResult != null && iResultRow >= 0 && iResultRow < dtResult.Rows.Count )
            {
                DataRow dr = dtResult.Rows[iResultRow];
                for ( i = 0; i < dtResult.Columns.Count; i++)
                {
                    string sColumn = dtResult.Columns[i].ColumnName;
                    string sColumnTitle ;
                    // Columns without a configured title keep their database name.
                    iTemp = m_ayColumn.IndexOf(sColumn);
                    if( iTemp >=0 && iTemp < m_ayTitle.Count)
                    {
                        sColumnTitle = m_ayTitle[iTemp];
                    }else
                    {
                        sColumnTitle = sColumn;
                    }

                    string sRowvalue;
                    // DBNull becomes an empty string, so a null value and an empty value look the
                    // same to the caller.
                    if (! Convert.IsDBNull (dr[i]))
                    {
                        sRowvalue = dr[i].ToString();
                    }else
                    {
                        sRowvalue = "";
                    }
                    // One title and one value are added per result column, in the query's column
                    // order, which keeps the two lists parallel.
                    ayResultColumn.Add(sColumnTitle);
                    ayResultValue.Add(sRowvalue);
                }
            }

            // The result is 0 only when a row was taken directly or picked in the dialog, and -1
            // otherwise.
            return Result;
        }
    }
}
