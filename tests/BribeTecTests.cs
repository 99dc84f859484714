/*
 * Runs the plug-in's LISP entry points through BribeTec.Call and checks the value lists they
 * return. The arguments are "title=value" cells, and the first returned item is a status: 5100 or
 * 0 where these cases succeed, and -5001, 5000, 100 or 2 where they do not. Most tests first call
 * Defaults and then rewrite single entries of the settings files through BribeTec.Settings with an
 * old text and its new text. Results written to the server are read back with Count over a
 * separate Oracle connection, and rewritten .mdb tables are read back over ODBC.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace Tests
{
    /// <summary>
    /// BribeTec's LISP functions in their install layout, on the Oracle stand-in (PostgreSQL)
    /// and on .mdb files.
    /// </summary>
    public class BribeTecTests
    {
        /// <summary>
        /// Receives the console text of the one call that uses the out overload, the CheckCell call
        /// made after the connection has been broken.
        /// </summary>
        string output;

        /// <summary>
        /// Passes both quality settings files by path alone, without the old and new text pairs
        /// that the other Settings calls use, so the rewrites made by earlier tests do not carry
        /// into the row being weighed.
        /// </summary>
        static void Defaults()
        {
            BribeTec.Settings("Support/WELRETRAOraQualityConfig.ini");
            BribeTec.Settings("Support/THCADOraQualityConfig.ini");
        }

        /// <summary>
        /// Wraps BribeTec.Call so each test can write a row as the function name followed by its
        /// cells, with the ActiveColumn cell first.
        /// </summary>
        static object[] Row(string function, params object[] cells)
        {
            return BribeTec.Call(function, cells);
        }

        [Fact]
        public void LoadedReturnsRtnorm()
        {
            // Called with no arguments, the load check returns only the status.
            Assert.Equal(new object[] { 5100 }, BribeTec.Call("LSP_TALRIREXSupport_LOADED"));
        }

        [Fact]
        public void TargetCellWeighsPlatesTubesAndPiecesFromTheMaterialTable()
        {
            // The cases fix the weight per unit of size. The plate is 2000 by 1000 and weighs
            // 157.00 per piece, so 3 pieces give 471.00. The tube is 6000 long and weighs 19.20,
            // so 2 pieces give 38.40.
            Defaults();
            Assert.Equal(new object[] { 5100, "#MSG#=", 1, "材料代码=B-10", "名称=钢板", "规格=10mm", "单件=157.00", "总计=471.00", 0 },
                Row("LSP_MXB_TargetCell", "ActiveColumn=0", "材料代码=B-10", "长度=2000", "宽度=1000", "数量=3", "单件=", "总计="));
            Assert.Equal(new object[] { 5100, "#MSG#=", 1, "材料代码=T-20", "名称=钢管", "规格=DN20", "单件=19.20", "总计=38.40", 0 },
                Row("LSP_MXB_TargetCell", "ActiveColumn=0", "材料代码=T-20", "长度=6000", "数量=2", "单件=", "总计="));
            // A plain piece weighs its theory weight; the total uses the rounded unit weight.
            Assert.Equal(new object[] { 5100, "#MSG#=", 1, "材料代码=P-12", "名称=螺栓", "规格=M12", "单件=0.05", "总计=0.15", 0 },
                Row("LSP_MXB_TargetCell", "ActiveColumn=0", "材料代码=P-12", "数量=3", "单件=", "总计="));
            // An empty Board or Tube setting names no prefix.
            BribeTec.Settings("Support/WELRETRAOraQualityConfig.ini", "Board=B", "Board=");
            // With Board emptied, T-20 is still weighed as a tube, so an empty prefix does not
            // make every code count as a plate.
            Assert.Equal("单件=19.20", Row("LSP_MXB_TargetCell", "ActiveColumn=0", "材料代码=T-20", "长度=6000", "单件=")[6]);
            BribeTec.Settings("Support/WELRETRAOraQualityConfig.ini", "Tube=T", "Tube=");
            // With Tube emptied as well, P-12 given a length of 6000 still weighs its piece weight
            // of 0.05 and is not weighed by length.
            Assert.Equal("单件=0.05", Row("LSP_MXB_TargetCell", "ActiveColumn=0", "材料代码=P-12", "长度=6000", "单件=")[6]);
        }

        [Fact]
        public void TargetCellReadsAnMdbFileBesideThePlugin()
        {
            // Replaces the server login block of TargetTable1 with a .mdb file name. The plate
            // weighs 39.25 here: 1000 by 500 is a quarter of the 2000 by 1000 plate that weighs
            // 157.00.
            BribeTec.Settings("Support/WELRETRAOraQualityConfig.ini", "Database=HG\nLogUser=hg\nLogPass=hg\nLogSID=orcl\n\n[TargetTable1]", "Database=material.mdb\n\n[TargetTable1]");
            Assert.Equal(new object[] { 5100, "#MSG#=", 1, "材料代码=B-10", "名称=钢板", "规格=10mm", "单件=39.25", 0 },
                Row("LSP_MXB_TargetCell", "ActiveColumn=0", "材料代码=B-10", "长度=1000", "宽度=500", "单件="));
        }

        [Fact]
        public void UnusableCodeClearsTheCodeCell()
        {
            Defaults();
            // An unknown code gives a message and returns the code cell emptied. An empty code
            // gives -5001 and no cells at all.
            Assert.Equal(new object[] { 5100, "#MSG#=无效的材料代码", 1, "材料代码=", 0 },
                Row("LSP_MXB_TargetCell", "ActiveColumn=0", "材料代码=X-1", "单件="));
            Assert.Equal(new object[] { -5001, "#MSG#=" }, Row("LSP_MXB_TargetCell", "ActiveColumn=0", "材料代码=", "单件="));
        }

        [Fact]
        public void ArgumentsAndTheColumnAndRowGatesDecideWhetherARowIsWeighed()
        {
            // The expected first items show whether the row was weighed: 5100 means it was, and
            // -5001 means the column or row gate turned it away.
            Defaults();
            // Column 1 (名称) is not in EventTitle.
            Assert.Equal(new object[] { -5001, "#MSG#=" }, Row("LSP_MXB_TargetCell", "ActiveColumn=1", "材料代码=B-10", "名称=x"));
            // A non-integer ActiveColumn is an ordinary cell and takes column 0, so column 1 is
            // 材料代码; strings without a name are dropped and take no column.
            Assert.Equal(5100, Row("LSP_MXB_TargetCell", "junk", "=x", "ActiveColumn=1", "ActiveColumn=a", "材料代码=B-10", "名称=x")[0]);

            // Limits EventTitle to the code column and adds an Expt line. 钢板 matches ^钢 and is
            // weighed. 铜板 with a non-empty 规格 is refused. 铜板 with an empty 规格 is weighed again.
            BribeTec.Settings("Support/WELRETRAOraQualityConfig.ini", "EventTitle=材料代码", "EventTitle=材料代码\nExpt=名称=^钢,规格!=.");
            Assert.Equal(5100, Row("LSP_MXB_TargetCell", "ActiveColumn=0", "材料代码=B-10", "名称=钢板")[0]);
            Assert.Equal(-5001, Row("LSP_MXB_TargetCell", "ActiveColumn=0", "材料代码=B-10", "名称=铜板", "规格=M")[0]);
            Assert.Equal(5100, Row("LSP_MXB_TargetCell", "ActiveColumn=0", "材料代码=B-10", "名称=铜板", "规格=")[0]);
        }

        [Fact]
        public void OpenSqlTakesCellsAsParametersOutsideQuotesAndInlineInside()
        {
            // {0} takes the schema prefix: "HG." for the server and nothing for the .mdb file. The
            // 名称 cell o'x puts a quote inside the quoted literal, and the row is still found in
            // both databases.
            string sql = "OpenSQL=select CLDM,CLMC,GG,LBBM,STATUS,HBC_USABLE,LLZL from {0}MATERIAL where CLDM = #材料代码# and CLMC <> '#名称#''s'";
            BribeTec.Settings("Support/WELRETRAOraQualityConfig.ini", "EventTitle=材料代码", "EventTitle=材料代码\n" + string.Format(sql, "HG."));
            // T-20 at a length of 1000 weighs 3.20, one sixth of its 6000-long weight of 19.20.
            Assert.Equal(new object[] { 5100, "#MSG#=", 1, "材料代码=T-20", "名称=钢管", "规格=DN20", "单件=3.20", 0 },
                Row("LSP_MXB_TargetCell", "ActiveColumn=0", "材料代码=T-20", "名称=o'x", "长度=1000", "单件="));
            // Sends the same statement to material.mdb, without the schema prefix, and expects the
            // same weight.
            BribeTec.Settings("Support/WELRETRAOraQualityConfig.ini", "Database=HG\nLogUser=hg\nLogPass=hg\nLogSID=orcl\n\n[TargetTable1]", "Database=material.mdb\n\n[TargetTable1]",
                "EventTitle=材料代码", "EventTitle=材料代码\n" + string.Format(sql, ""));
            Assert.Equal("单件=3.20", Row("LSP_MXB_TargetCell", "ActiveColumn=0", "材料代码=T-20", "名称=o'x", "长度=1000", "单件=")[6]);
        }

        [Fact]
        public void QueryCellFillsOneRowDirectlyAndSeveralThroughThePickDialog()
        {
            Defaults();
            // Exactly one material is named 钢板, so QueryCell fills the code and 规格 cells without
            // showing a dialog.
            Assert.Equal(new object[] { 5100, "#MSG#=", 1, "材料代码=B-10", "名称=钢板", "规格=10mm", 0 },
                Row("LSP_MXB_QueryCell", "ActiveColumn=1", "材料代码=", "名称=钢板"));
            string[] titles = null;
            object[] picked;
            // "螺" matches more than one material, so the dialog opens. The handler records the
            // grid's column titles, makes the row holding P-16 current and presses OK.
            using (Ui.AnswerDialog("dlgShowTable", dlg =>
            {
                DataGridView grid = Ui.Find<DataGridView>(dlg, "grdTable");
                titles = grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray();
                foreach (DataGridViewRow row in grid.Rows)
                {
                    // The cell values are compared as objects, so only a cell holding the string
                    // P-16 selects that row.
                    if (row.Cells.Cast<DataGridViewCell>().Any(c => "P-16".Equals(c.Value)))
                    {
                        grid.CurrentCell = row.Cells[0];
                    }
                }
                Ui.Find<Button>(dlg, "btnOK").PerformClick();
            }))
            {
                picked = Row("LSP_MXB_QueryCell", "ActiveColumn=1", "名称=螺");
            }
            Assert.Contains("名称", titles);
            Assert.Equal(new object[] { 5100, "#MSG#=", 1, "材料代码=P-16", "名称=螺栓", "规格=M16", 0 }, picked);
            // Cancelling the pick returns the status, an empty message and the row markers, with
            // no cells.
            using (Ui.AnswerDialog("dlgShowTable", dlg => Ui.Find<Button>(dlg, "btnCancel").PerformClick()))
            {
                Assert.Equal(new object[] { 5100, "#MSG#=", 1, 0 }, Row("LSP_MXB_QueryCell", "ActiveColumn=1", "名称=螺"));
            }
            // When nothing matches 铜, the message is filled and no cells come back.
            Assert.Equal(new object[] { 5100, "#MSG#=无匹配记录", 1, 0 }, Row("LSP_MXB_QueryCell", "ActiveColumn=1", "名称=铜"));
        }

        [Fact]
        public void UpdateCellReturnsTheQuickFillAfterTheWeights()
        {
            Defaults();
            // When 名称 is given, the result holds the quick-fill cells and no 单件 cell. The plate
            // weight of 39.25 appears only in the next case.
            Assert.Equal(new object[] { 5100, "#MSG#=", 1, "材料代码=B-10", "名称=钢板", "规格=10mm", 0 },
                Row("LSP_MXB_UpdateCell", "ActiveColumn=0", "材料代码=B-10", "名称=钢板", "长度=1000", "宽度=500", "单件="));
            // Without a name to look up, the quick fill fails and the weights stand.
            Assert.Equal(new object[] { 5100, "#MSG#=", 1, "材料代码=B-10", "名称=钢板", "规格=10mm", "单件=39.25", 0 },
                Row("LSP_MXB_UpdateCell", "ActiveColumn=0", "材料代码=B-10", "名称=", "长度=1000", "宽度=500", "单件="));
        }

        [Fact]
        public void ConnectAnswersWhetherTheMaterialDatabaseIsReachable()
        {
            Defaults();
            // Rewriting the port to 1 leaves the database unreachable: Connect then answers 5000.
            // A CheckCell row made in that state returns null as its first value.
            Assert.Equal(new object[] { 5100 }, BribeTec.Call("LSP_HG_Connect"));
            BribeTec.Settings("Support/THCADOraQualityConfig.ini", "Port=55432", "Port=1");
            Assert.Equal(new object[] { 5000 }, BribeTec.Call("LSP_HG_Connect"));
            Assert.Null(BribeTec.Call("LSP_MXB_CheckCell", out output, "ActiveColumn=0", "材料代码=B-10")[0]);
        }

        [Fact]
        public void CheckCellComparesTheDrawingNumberWithTheCodesSegment()
        {
            Defaults();
            // B-10 with drawing HG1-001 gives an empty check text. T-20 with HG1-002 gives the
            // 不属于HG2 message.
            Assert.Equal(new object[] { 5100, "图号检查=" }, Row("LSP_MXB_CheckCell", "ActiveColumn=1", "材料代码=B-10", "图号=HG1-001"));
            // The active cell (图号) is not a key title, so the first cell that is gives the code.
            Assert.Equal(new object[] { 5100, "图号检查=图号HG1-002不属于HG2" }, Row("LSP_MXB_CheckCell", "ActiveColumn=1", "材料代码=T-20", "图号=HG1-002"));
            // An active column past the cells names none, not the last call's code cell.
            Row("LSP_MXB_CheckCell", "ActiveColumn=0", "材料代码=B-10", "图号=HG1-001");
            // The call before this one used column 0 with B-10. Column 9 still gives the same text
            // as ActiveColumn=1 did for T-20, so the code comes from this call's cells.
            Assert.Equal(new object[] { 5100, "图号检查=图号HG1-002不属于HG2" }, Row("LSP_MXB_CheckCell", "ActiveColumn=9", "材料代码=T-20", "图号=HG1-002"));
        }

        [Fact]
        public void ConnectOracleTestsTheDescriptorOrTheOdbcTemplate()
        {
            // With a descriptor from HGOracle.ini, the result is the status, the connect string it
            // built and the kind "ODAC". An unknown sid fails. A missing ini gives -5001 and two
            // empty strings.
            object[] result = BribeTec.Call("Lsp_HG_ConnectOracle", "ini=HGOracle.ini", "sid=orcl", "user=hg", "pwd=hg");
            Assert.Equal(5100, result[0]);
            Assert.Contains("(HOST = 127.0.0.1)(PORT = 55432)))(CONNECT_DATA = (sid = orcl)));User Id = hg", (string)result[1]);
            Assert.Equal("ODAC", result[2]);
            Assert.Equal(-5001, BribeTec.Call("Lsp_HG_ConnectOracle", "ini=HGOracle.ini", "sid=nosuch", "user=hg", "pwd=hg")[0]);
            Assert.Equal(new object[] { -5001, "", "" }, BribeTec.Call("Lsp_HG_ConnectOracle", "ini=missing.ini"));

            string mdb = Path.Combine(BribeTec.Install, "Table", "report.mdb");
            // Puts an ODBC template into the ini. #username# and #pwd# are replaced by the user
            // and pwd arguments, here giving Uid=hg;Pwd=pw, and the kind is "ODBC".
            BribeTec.Settings("Table/HGOracle.ini", "ODBCConnect=", "ODBCConnect=" + ZalvaVioTests.Access(mdb) + ";Uid=#username#;Pwd=#pwd#");
            Assert.Equal(new object[] { 5100, ZalvaVioTests.Access(mdb) + ";Uid=hg;Pwd=pw", "ODBC" },
                BribeTec.Call("Lsp_HG_ConnectOracle", "ini=HGOracle.ini", "user=hg", "pwd=pw"));
            // Passing the path alone undoes the template rewrite for later calls.
            BribeTec.Settings("Table/HGOracle.ini");
        }

        /// <summary>
        /// Reads the first cell of the first row that the statement returns. This is meant for
        /// count(*), which always yields one row.
        /// </summary>
        static int Count(string sql)
        {
            using (OracleConnection conn = new OracleConnection(ZalvaVioTests.OracleLogin))
            {
                conn.Open();
                System.Data.DataTable table = new System.Data.DataTable();
                new OracleDataAdapter(sql, conn).Fill(table);
                return Convert.ToInt32(table.Rows[0][0]);
            }
        }

        [Fact]
        public void ReportWritesAllStatementsOrNoneAndLogsTheFailure()
        {
            string cnn = "#cnn=" + ZalvaVioTests.OracleLogin;
            // Each statement is written as a label, then $$, then the SQL. #cnn and #type choose
            // the connection.
            Assert.Equal(new object[] { 5100 }, BribeTec.Call("LSP_HG_ReportToOracle", cnn, "#type=ODAC",
                "r1$$insert into hg.bill values ('A', 1)", "r2$$insert into hg.bill values ('B', 2)"));
            Assert.Equal(2, Count("select count(*) from hg.bill"));

            string log = Path.Combine(BribeTec.Install, "Table", "THCADOraBill.log");
            // The log is deleted first, so the checks below see only this call's failure.
            File.Delete(log);
            Assert.Equal(new object[] { -5001 }, BribeTec.Call("LSP_HG_ReportToOracle", cnn, "#type=ODAC",
                "r3$$insert into hg.bill values ('C', 3)", "r4$$insert into hg.nosuch values (1)"));
            // The count stays at 2: r3 succeeded on its own, but it was undone when r4 failed. The
            // log names the failing label and its statement.
            Assert.Equal(2, Count("select count(*) from hg.bill"));
            Assert.Contains("r4发生错误", File.ReadAllText(log));
            Assert.Contains("insert into hg.nosuch", File.ReadAllText(log));

            // Without a #cnn argument there is nothing to connect to, and the call gives -5001.
            Assert.Equal(new object[] { -5001 }, BribeTec.Call("LSP_HG_ReportToOracle", "r5$$insert into hg.bill values ('D', 4)"));
            // A server that does not answer: an error status, not an exception.
            Assert.Equal(new object[] { -5001 }, BribeTec.Call("LSP_HG_ReportToOracle", cnn.Replace("55432", "1"), "#type=ODAC", "r6$$insert into hg.bill values ('E', 5)"));
        }

        [Fact]
        public void ReportThroughOdbcAndTheMdbFunctions()
        {
            string mdb = Path.Combine(BribeTec.Install, "Table", "report.mdb");
            // The same report path is used over ODBC against an .mdb file. Only row C has QTY
            // greater than 2, and GetTableField returns the status followed by the column names TH
            // and QTY.
            Assert.Equal(new object[] { 5100 }, BribeTec.Call("LSP_HG_ReportToOracle", "#cnn=" + ZalvaVioTests.Access(mdb), "#type=ODBC",
                "r1$$insert into BILL values ('A', 1)", "r2$$insert into BILL values ('B', 2)"));
            Assert.Equal(new object[] { 5100 }, BribeTec.Call("LSP_ExecuteSQL", mdb, "insert into BILL values ('C', 3)"));
            Assert.Equal(new object[] { 5100, "TH", "QTY" }, BribeTec.Call("LSP_GetTableField", mdb, "select * from BILL where QTY > 2"));
            // A failed statement returns -5001 and a message naming the missing table.
            object[] bad = BribeTec.Call("LSP_ExecuteSQL", mdb, "insert into NOSUCH values (1)");
            Assert.Equal(-5001, bad[0]);
            Assert.Contains("NOSUCH", (string)bad[1]);
            Assert.Equal(-5001, BribeTec.Call("LSP_GetTableField", mdb, "select * from NOSUCH")[0]);
            // An unknown ODBC driver gives an error status.
            Assert.Equal(new object[] { -5001 }, BribeTec.Call("LSP_HG_ReportToOracle", "#cnn=Driver={No such driver}", "#type=ODBC", "r1$$insert into BILL values ('D', 4)"));
        }

        [Fact]
        public void SortTargetTableOrdersByPartNumberAndRenumbers()
        {
            string temp = Path.Combine(BribeTec.Install, "Table", "Temp.mdb");
            File.Delete(temp);
            ZalvaVioTests.Sqlite(temp, File.ReadAllText(Path.Combine(BribeTec.Install, "Table", "Temp.sql")) +
                "INSERT INTO TargetTable (THID, 序号, 件号, 原始序号, 所属代码, 名称) VALUES " +
                "(1, 1, '2/10', 1, 'A', 'x'), (2, 2, '', 2, 'B', 'y'), (3, 3, '2/9', 3, 'B', 'z'), (4, 4, '1', 4, 'C', 'w'), (5, 5, '2', 5, 'A', 'v');");
            // Part numbers are compared by their segments: 1, then 2, then 2/9 before 2/10. So the
            // order by 名称 is w, v, z, then x last. The blank part number y of code B goes straight
            // after z, the last B row. THID and 序号 are then rewritten as 1 to 5.
            Assert.Equal(new object[] { 5100 }, BribeTec.Call("Lsp_SortTargetTable"));
            System.Data.DataTable table = new System.Data.DataTable();
            new System.Data.Odbc.OdbcDataAdapter("select THID, 序号, 件号, 名称 from TargetTable", ZalvaVioTests.Access(temp)).Fill(table);
            // The row without a part number follows the last run of its owning code (B).
            Assert.Equal(new[] { "w", "v", "z", "y", "x" }, ZalvaVioTests.Column(table, "名称"));
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, ZalvaVioTests.Column(table, "THID"));
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, ZalvaVioTests.Column(table, "序号"));

            // Typed columns as in Access: a null number stays null. An insert that fails leaves the
            // table as it was.
            foreach (string computed in new[] { "", ", 倍数 INTEGER AS (原始序号 * 2)" })
            {
                File.Delete(temp);
                // STRICT keeps the column types. Without the computed column, the sort puts y
                // (part 1) before x (part 2), and x's 原始序号 reads back as null. With the computed
                // column, the call gives -5001 and x and y stay in place.
                ZalvaVioTests.Sqlite(temp, "CREATE TABLE TargetTable (THID INTEGER, 序号 INTEGER, 件号 TEXT, 原始序号 INTEGER, 所属代码 TEXT, 名称 TEXT" + computed + ") STRICT;" +
                    "INSERT INTO TargetTable (THID, 序号, 件号, 原始序号, 所属代码, 名称) VALUES (1, 1, '2', NULL, 'A', 'x'), (2, 2, '1', 2, 'A', 'y');");
                Assert.Equal(new object[] { computed.Length == 0 ? 5100 : -5001 }, BribeTec.Call("Lsp_SortTargetTable"));
                table = new System.Data.DataTable();
                new System.Data.Odbc.OdbcDataAdapter("select 名称, 原始序号 is null as 无序号 from TargetTable", ZalvaVioTests.Access(temp)).Fill(table);
                Assert.Equal(computed.Length == 0 ? new[] { "y", "x" } : new[] { "x", "y" }, ZalvaVioTests.Column(table, "名称"));
                Assert.Equal(computed.Length == 0 ? new[] { "0", "1" } : new[] { "1", "0" }, ZalvaVioTests.Column(table, "无序号"));
            }
        }

        [Fact]
        public void UpdateCellUsesConditionsScriptFilesAndScriptedReadonly()
        {
            // In uc.xml, LEN and WID are inputs. AREA runs area() from calc.js and is marked
            // readonly when len > 1000. BIG appears only when its condition holds. T copies the
            // title.
            string dir = DownloaderTests.TempDir();
            File.WriteAllText(Path.Combine(dir, "calc.js"), "function area(l, w) { return l * w / 1000000; }");
            File.WriteAllText(Path.Combine(dir, "uc.xml"), @"<DRATEMEX_UpdateCell><Plate>
  <Cell valueInput=""in"" tag=""LEN"" name=""len"" default=""0""/>
  <Cell valueInput=""in"" tag=""WID"" name=""wid"" default=""0""/>
  <Cell valueInput=""SummaryInfo.Title"" name=""title"" default=""none""/>
  <Cell valueInput=""out"" tag=""AREA"" express=""area(len, wid)"" readonly=""len > 1000""/>
  <Cell valueInput=""out"" tag=""BIG"" condition=""len > 1000"" express=""'big'""/>
  <Cell valueInput=""out"" tag=""T"" tagValue=""title"" readonly=""false""/>
  <Cell valueInput=""out"" tag=""BAD"" condition=""len > 5000"" express=""nosuch()""/>
</Plate></DRATEMEX_UpdateCell>");
            string xml = Path.Combine(dir, "uc.xml");
            // Sets the drawing's custom property Title, so the title cell yields Drawing1 rather
            // than its default none.
            Cad.SetCustomProperties("Title", "Drawing1");
            // LEN 2000 and WID 500 give an area of 2000 × 500 / 1000000 = 1. Readonly turns True
            // because 2000 > 1000, and BIG is included. BAD is skipped because 2000 is not above
            // 5000.
            Assert.Equal(new object[] { 0, "AREA=1|True", "BIG=big", "T=Drawing1|false" },
                BribeTec.Call("LSP_UpdateCell", xml, "DRATEMEX_UpdateCell", "Plate", "LEN", "2000", "WID", "500"));
            // LEN 800 gives an area of 0.4 with readonly False, and no BIG cell.
            Assert.Equal(new object[] { 0, "AREA=0.4|False", "T=Drawing1|false" },
                BribeTec.Call("LSP_UpdateCell", xml, "DRATEMEX_UpdateCell", "Plate", "LEN", "800", "WID", "500"));
            // LEN 6000 meets BAD's condition, and its express calls the undefined nosuch(). The
            // call then returns status 100.
            Assert.Equal(100, BribeTec.Call("LSP_UpdateCell", xml, "DRATEMEX_UpdateCell", "Plate", "LEN", "6000", "WID", "500")[0]);
            // A section the XML does not contain returns status 2 alone.
            Assert.Equal(new object[] { 2 }, BribeTec.Call("LSP_UpdateCell", xml, "DRATEMEX_UpdateCell", "Nothing"));
        }

        [Fact]
        public void AutoFillRowReadsItsSettingsAndStopsAtTheOleDbQuery()
        {
            string dir = DownloaderTests.TempDir();
            // The settings file lives in a 2010 folder that sits beside the MCADSetting folder
            // holding q.xml.
            Directory.CreateDirectory(Path.Combine(dir, "2010"));
            Directory.CreateDirectory(Path.Combine(dir, "MCADSetting"));
            File.WriteAllText(Path.Combine(dir, "2010", "THCADOraQualityConfig.ini"), "[OracleQuerySetting1]\nLogUser=hg\nLogPass=hg\nLogSID=orcl\n[QueryTableHead1]\nCLDM=材料代码\n");
            string xml = Path.Combine(dir, "MCADSetting", "q.xml");
            File.WriteAllText(xml, @"<DRATEMEX_UpdateCell><Q><Cell valueInput=""in"" tag=""MC"" name=""mc"" default=""""/>
  <Cell valueInput=""out"" tag=""QuerySql"" condition=""mc.length > 0"" express=""'select CLDM from HG.MATERIAL where CLMC = \'' + mc + '\''""/></Q></DRATEMEX_UpdateCell>");
            // With an empty MC, the condition mc.length > 0 fails, so no QuerySql is built and the
            // call gives -5001.
            Assert.Equal(new object[] { -5001 }, BribeTec.Call("Lsp_AutoFillRow", xml, "DRATEMEX_UpdateCell", "Q", "MC", ""));
            // Mono has no OLE DB: the query stops there, and the connection's finalizer then ends
            // the process, so this runs in the host as a user would.
            string printed;
            // Runs Lsp_AutoFillRow with MC=钢板 through the acad.exe host. The printed output must
            // show the OleDbConnection constructor throwing.
            DownloaderTests.Run(Path.Combine(BribeTec.Support, "acad.exe"), "\"" + Path.Combine(BribeTec.Support, "BribeTec.dll") + "\" Lsp_AutoFillRow \"" + xml + "\" DRATEMEX_UpdateCell Q MC 钢板", out printed);
            Assert.Contains("System.NotImplementedException: OleDb is not implemented.\n  at System.Data.OleDb.OleDbConnection..ctor", printed);
        }
    }
}
