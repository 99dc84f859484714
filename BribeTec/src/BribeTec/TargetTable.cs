/*
 * Loads the whole TargetTable from an Access file through ODBC and builds a small index table that
 * records, for each original row, its position plus 件号 and 所属代码. Rows that have a part number are
 * bubble-sorted by Compare, which reads a part number as slash-separated integers. Rows without
 * one are then slotted in after the rows sharing their 所属代码. Finally every row is deleted and
 * reinserted in index order through literal INSERT statements inside one transaction, with the two
 * sequence columns renumbered.
 */
using System;
using System.Linq;
using System.Data ;
using System.Data.Odbc;
using cadnet;

namespace BribeTec
{
    /// <summary>
    /// Rewrites TargetTable in the given Access file, ordered by part number, with the sequence
    /// columns renumbered from 1. Sort returns false, with the table left as it was, when the
    /// rewrite fails.
    /// </summary>
    public class TargetTable
    {
        /// <summary>
        /// Path of the .mdb file, concatenated straight into the ODBC connection string.
        /// </summary>
        private string m_DBFile ;
        public TargetTable(string sDBFile)
        {
            m_DBFile = sDBFile;
        }
        public bool Sort()
        {
            OdbcConnection mdbCad = new OdbcConnection("Driver={Microsoft Access Driver (*.mdb, *.accdb)};Dbq=" + m_DBFile + ";Uid=Admin;");
            OdbcDataAdapter rs;
            DataTable Table = new DataTable();
            rs = new OdbcDataAdapter("Select * from TargetTable", mdbCad);
            OdbcCommand commandAcc = new OdbcCommand("", mdbCad);
            OdbcTransaction trans = null;
            DataTable dtNew;

            int iCols, iRows;
            try
            {
                mdbCad.Open();
                // The whole table is read into memory, so the later delete and insert work only
                // from this copy.
                rs.Fill(Table);

                iCols = Table.Columns.Count;
                iRows = Table.Rows.Count;

                DataRow drIndex, dr, dr2;
                DataColumn dc;
                string sID, st,sNewCode, sValue;
                int i, j ;
                string[] str = new string[2];
                dtNew = new DataTable();
                // RowIndex points back into Table; the three copied columns take Table's types,
                // and a missing column name throws before any change, which the catch turns into
                // false.
                dtNew.Columns.Add(new DataColumn("RowIndex", typeof(System.Int32)));
                dc = Table.Columns["件号"];
                dtNew.Columns.Add(new DataColumn(dc.ColumnName, dc.DataType));

                dc = Table.Columns["原始序号"];
                dtNew.Columns.Add(new DataColumn(dc.ColumnName, dc.DataType));

                dc = Table.Columns["所属代码"];
                dtNew.Columns.Add(new DataColumn(dc.ColumnName, dc.DataType));

                // First pass: only rows with a non-empty 件号 enter the index table.
                for (i = 0; i < iRows; i++)//建立索引表
                {
                    sID = "";
                    dr = Table.Rows[i];
                    if (!Convert.IsDBNull(dr["件号"]))
                    {//由件号生成的序号
                        sID = dr["件号"].ToString();
                    }
                    if (sID.Length > 0)
                    {
                        drIndex = dtNew.NewRow();
                        drIndex["RowIndex"] = i;
                        drIndex["原始序号"] = dr["原始序号"] ;
                        drIndex["件号"] = sID;
                        drIndex["所属代码"] = dr["所属代码"];
                        dtNew.Rows.Add(drIndex);
                    }
                }

                // After each swap the scan restarts from the top; it ends when a full pass finds
                // no pair out of order.
                bool bExchange = true;
                while (bExchange)
                {
                    bExchange = false;
                    for (i = 0; i < dtNew.Rows.Count - 1; i++)
                    {
                        dr = dtNew.Rows[i];
                        dr2 = dtNew.Rows[i + 1];
                        sID = dr["件号"].ToString();
                        st = dr2["件号"].ToString();
                        if (Compare(sID, st) > 0)
                        {
                            // Swaps every column value, RowIndex included, so the two rows trade
                            // contents rather than positions.
                            ExchangeRow(ref dr, ref dr2);
                            bExchange = true;
                            break;
                        }
                    }
                }

                for (i = 0; i < Table.Rows.Count; i++)
                {
                    sID = "";
                    dr = Table.Rows[i];
                    if (!Convert.IsDBNull(dr["件号"]))
                    {
                        sID = dr["件号"].ToString();
                    }
                    // Second pass: each row without a part number is added now, so every row of
                    // Table ends up in dtNew exactly once.
                    if (sID.Length == 0)
                    {//空件号的要寻找所属代码会相同的插入
                        str[0] = dr["所属代码"].ToString();
                        str[1] = "";
                        bool bFlag = false;
                        drIndex = dtNew.NewRow();
                        drIndex["RowIndex"] = i;
                        drIndex["所属代码"] = str[0]; 
                        // E.g. codes A,A,B with a blank row of code A: the scan marks A as seen
                        // and inserts before B at index 2. If no row has the code, or its run
                        // reaches the end, the row is appended. A later blank row of the same code
                        // lands after the earlier one, since the inserted row carries that code.
                        for (j = 0; j < dtNew.Rows.Count; j++)
                        {
                            sNewCode = dtNew.Rows[j]["所属代码"].ToString();
                            if (sNewCode == str[0])
                            {
                                str[1] = str[0];
                            }else if (str[1] == str[0])
                            {
                                dtNew.Rows.InsertAt(drIndex, j);
                                bFlag = true;
                                break;
                            }
                        }
                        if (!bFlag)
                        {
                            dtNew.Rows.Add(drIndex);
                        }
                    }
                }

                // All rows are deleted before reinsertion in one transaction, so a failed insert
                // leaves the table as it was.
                trans = mdbCad.BeginTransaction();
                commandAcc.Transaction = trans;
                commandAcc.CommandText = "Delete from TargetTable";
                commandAcc.ExecuteNonQuery();

                str[0] = "";
                str[1] = "";
                // The column list follows Table's column order, which matches the order of the
                // values built below.
                for (j = 0; j < Table.Columns.Count; j++)
                {
                    dc = Table.Columns[j];
                    sNewCode = dc.ColumnName;
                    if (str[0].Length == 0)
                    {
                        str[0] = sNewCode;
                    }
                    else
                    {
                        str[0] = str[0] + "," + sNewCode;
                    }
                }

                iCols = Table.Columns.Count;
                iRows = Table.Rows.Count;
                // Prints the delete command text to the CAD command line.
                AcadTool.WriteMessage( "\n" + commandAcc.CommandText);
                for (j = 0; j < dtNew.Rows.Count; j++)
                {
                    drIndex = dtNew.Rows[j];
                    i = Convert.ToInt32 ( drIndex["RowIndex"]);
                    // RowIndex always comes from a loop index over Table, so the check always
                    // passes.
                    if ( i>=0 && i<iRows)
                    {
                        str[1] = "";
                        dr = Table.Rows[i];
                        for (int k = 0; k < iCols; k++)
                        {
                            sNewCode = Table.Columns[k].ColumnName;
                            // Columns named THID or 序号, in any case, get the row's new one-based
                            // position.
                            if (string.Compare(sNewCode, "THID", true) == 0 || string.Compare(sNewCode, "序号", true) == 0)
                            {
                                sValue = string.Format("{0}", j + 1);
                            }
                            else
                            {
                                sValue = dr[sNewCode].ToString();
                                if (sValue.Length == 0)
                                {
                                    // Empty text for these two columns becomes a single space
                                    // instead of an empty string.
                                    if (string.Compare(sNewCode, "按类字段合并", true) == 0 
                                        || string.Compare(sNewCode, "临时组合页号", true) == 0)
                                    {
                                        sValue = "' '";
                                    }
                                    else
                                    {
                                        // A null stays null, which a numeric or date column takes.
                                        sValue = Convert.IsDBNull(dr[sNewCode]) ? "NULL" : "''";
                                    }
                                }
                                else
                                {
                                    // Single quotes are doubled before quoting, e.g. O'Neil
                                    // becomes 'O''Neil'.
                                    sValue =  sValue.Replace("'", "''");
                                    sValue = "'" + sValue + "'";
                                }
                            }
                            if (str[1].Length == 0)
                            {
                                str[1] =  sValue;
                            }
                            else
                            {
                                str[1] = str[1] + "," + sValue ;
                            }
                        }
                        // Each value is inlined as a literal; numbers and dates are sent as quoted
                        // text.
                        commandAcc.CommandText = string.Format("Insert into TargetTable ({0}) values ({1})", str[0], str[1]);
                        commandAcc.ExecuteNonQuery();
                    }
                }
                // Commits only after every insert has succeeded.
                trans.Commit();
            }
            catch (Exception err)
            {
                // Rolls back only once a transaction exists; failures before it, such as a missing
                // column, have not yet changed the table.
                if (trans != null) trans.Rollback();
                AcadTool.WriteMessage( "\n"+ err.Message);
                return false;
            }
            finally
            {
                // Runs after the catch's return as well, so the connection is always closed.
                mdbCad.Close();
                mdbCad.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Copies values column by column through the shared table, so both rows must belong to the
        /// same table.
        /// </summary>
        private void ExchangeRow(ref DataRow dr1,ref DataRow dr2)
        {
            object oValue1, oValue2;
            foreach (DataColumn dc in dr1.Table.Columns)
            {
                oValue1 = dr1[dc.ColumnName];
                oValue2 = dr2[dc.ColumnName];
                dr1[dc.ColumnName] = oValue2;
                dr2[dc.ColumnName] = oValue1;
            }


        }

        /// <summary>
        /// Splits each text on "/" and parses each part with isInteger, then compares part by part
        /// numerically, e.g. "2/10" &gt; "2/9" and "12" &gt; "3/5". When one is a prefix of the
        /// other, the longer is greater: "3/1" vs "3" gives 1 and "3" vs "3/2" gives -1; equal
        /// parts give 0.
        /// </summary>
        private int Compare(string sText1, string sText2)//如果1>2返回1，1=2返回0，1小于2返回-1
        {
            int[] iText1;
            int[] iText2;
            string[] ss;
            int i, iInt1;
            int iResult = 0;

            if (sText1.IndexOf("/") >= 0)
            {
                ss = sText1.Split("/".ToCharArray());
                iText1 = new int[ss.Length];
                for (i = 0; i < ss.Length; i++)
                {
                    UtilModel.myUtil.isInteger(ss[i], out iInt1);

                    iText1[i] = iInt1;
                }
            }
            else
            {
                iText1 = new int[1];
                UtilModel.myUtil.isInteger(sText1, out iInt1);
                iText1[0] = iInt1;
            }

            if (sText2.IndexOf("/") >= 0)
            {
                ss = sText2.Split("/".ToCharArray());
                iText2 = new int[ss.Length];
                for (i = 0; i < ss.Length; i++)
                {
                    UtilModel.myUtil.isInteger(ss[i], out iInt1);

                    iText2[i] = iInt1;
                }
            }
            else
            {
                iText2 = new int[1];
                UtilModel.myUtil.isInteger(sText2, out iInt1);

                iText2[0] = iInt1;
            }

            for (i = 0; i < Math.Max(iText1.Length, iText2.Length);i++ )
            {
                // Parts present on both sides decide the result as soon as they differ; equal
                // parts move on to the next.
                if (i < iText1.Length && i < iText2.Length)
                {
                    if (iText1[i] > iText2[i])
                    {
                        iResult = 1;
                        break;
                    }
                    else if (iText1[i] == iText2[i])
                    {
                        continue;
                    }
                    else if (iText1[i] < iText2[i])
                    {
                        iResult = - 1;
                        break;
                    }
                }
                else if (iText1.Length == iText2.Length)
                {
                    break;
                }
                else if (i >= iText1.Length)
                {
                    iResult = -1;
                    break;
                }
                else if (i < iText2.Length)
                {
                    break;
                }
                else
                {
                    iResult = 1;
                    break;
                }
            }

           return iResult;
        }
    }
}
