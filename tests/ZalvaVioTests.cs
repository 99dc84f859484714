/*
 * These tests build a catalog folder by running sqlite3 over the shipped schema, plus rows for
 * data sources, resources and filters, and a parts.mdb holding three parts. THComResModal reads a
 * resource by its id and returns a DataTable, an error text, the resource's type and its picture
 * field. ResDataControl is shown on a form, given a table and driven through its private parts,
 * reached by field name: grid, search boxes, toolbar buttons. ImageControl is rendered to a bitmap
 * after zoom actions, and single pixels are checked for the expected colours.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using ZalvaVio;

namespace Tests
{
    /// <summary>
    /// ZalvaVio: THComResModal on the Access driver and Oracle stand-ins, ResDataControl and
    /// ImageControl hosted on a form as in a program.
    /// </summary>
    public class ZalvaVioTests
    {
        /// <summary>
        /// Used both in the catalog's type-3 data source row and to set up the table directly in
        /// the Oracle test.
        /// </summary>
        public const string OracleLogin = "Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = 127.0.0.1)(PORT = 55432)))(CONNECT_DATA = (sid = orcl)));User Id = hg; Password = hg";

        /// <summary>
        /// The SQL goes to sqlite3's standard input. Closing that input ends the script, so the
        /// process exits and WaitForExit returns.
        /// </summary>
        internal static void Sqlite(string file, string sql)
        {
            ProcessStartInfo info = new ProcessStartInfo("sqlite3", "\"" + file + "\"") { UseShellExecute = false, RedirectStandardInput = true };
            using (Process p = Process.Start(info))
            {
                p.StandardInput.Write(sql);
                p.StandardInput.Close();
                p.WaitForExit();
            }
        }

        /// <summary>
        /// An ODBC connection string for the Access driver that points at the given file.
        /// </summary>
        internal static string Access(string file)
        {
            return "Driver={Microsoft Access Driver (*.mdb, *.accdb)};Dbq=" + file;
        }

        /// <summary>
        /// A catalog folder made with the shipped schema, and parts.mdb beside it.
        /// </summary>
        static string Catalog()
        {
            string dir = DownloaderTests.TempDir();
            string parts = Path.Combine(dir, "parts.mdb");
            // Format arguments: {0} is the Access link to parts.mdb, {1} is parts.mdb's path and
            // {2} is the Oracle login. Doubled braces give literal ones for "Driver={No such
            // driver}", and doubled single quotes give literal quotes inside filter 6.
            Sqlite(Path.Combine(dir, "THComRes20.mdb"), File.ReadAllText(Path.Combine(DownloaderTests.Root, "ZalvaVio", "data", "THComRes20.sql")) + string.Format(@"
INSERT INTO ResDBPrptys VALUES (1, '{0}', 1, '{1}', '', '');
INSERT INTO ResDBPrptys VALUES (2, 'Driver={{No such driver}}', 1, '{1}', '', '');
INSERT INTO ResDBPrptys VALUES (3, '{2}', 3, '', '', '');
INSERT INTO ResTablePrptys VALUES (10, 1, 0, 0, 'Parts', '', '*', 'Len', 'Pic');
INSERT INTO ResTablePrptys VALUES (11, 2, 0, 0, 'Parts', '', 'Select Code from Parts', '*', '0');
INSERT INTO ResTablePrptys VALUES (12, 3, 0, 0, 'HG.PARTS', '', '*', 'CODE', '0');
INSERT INTO Filter VALUES (5, 'Len>100', '{0}', 1);
INSERT INTO Filter VALUES (6, 'select Code from Parts where Code=''A2''', '{0}', 1);
INSERT INTO Filter VALUES (7, 'Len>100', '{0}', NULL);
", Access(parts), parts, OracleLogin));
            // Rows are inserted in an order that differs from both Code and Len, so sorting shows
            // up in the results.
            Sqlite(parts, "CREATE TABLE Parts (Code TEXT, Name TEXT, Len REAL, Pic TEXT);" +
                "INSERT INTO Parts VALUES ('B1','plate copper',200,'b1.png'),('A1','plate steel',120,'a1.png'),('A2','tube steel',80,'a2.png');");
            return dir;
        }

        internal static string[] Column(DataTable table, string name)
        {
            // Turns every cell of the column into a string, so numbers and nulls compare as text.
            return table.Rows.Cast<DataRow>().Select(r => r[name].ToString()).ToArray();
        }

        [Fact]
        public void ResourceWithAllFieldsIsReadInItsOrderWithItsPictureField()
        {
            THComResModal modal = new THComResModal { Path = Catalog() };
            string error;
            // Resource 10 is ordered by Len: A2 (80), A1 (120), B1 (200).
            DataTable table = modal.GetComResData(10, out error);
            Assert.Equal("", error);
            Assert.Equal(new[] { "A2", "A1", "B1" }, Column(table, "Code"));
            Assert.Equal("Pic", modal.PicField);
            Assert.Equal(1, modal.TheType);
            // An unknown resource id gives null and sets TheType back to -1.
            Assert.Null(modal.GetComResData(99, out error));
            Assert.Equal(-1, modal.TheType);
        }

        [Fact]
        public void FilterConditionGoesBeforeOrderByAndAWholeSelectReplacesTheQuery()
        {
            THComResModal modal = new THComResModal { Path = Catalog() };
            string error;
            // Filter 5's condition Len>100 is added before the ordering, leaving A1 and B1 in Len
            // order. Filter 6 is a whole SELECT and replaces the query.
            Assert.Equal(new[] { "A1", "B1" }, Column(modal.GetComResDataFilter(10, 5, out error), "Code"));
            Assert.Equal(new[] { "A2" }, Column(modal.GetComResDataFilter(10, 6, out error), "Code"));
            // No such filter: the resource unfiltered.
            Assert.Equal(3, modal.GetComResDataFilter(10, 99, out error).Rows.Count);
            // A filter row without its type: no data, and the error tells why.
            Assert.Null(modal.GetComResDataFilter(10, 7, out error));
            // Filter 7's type column is NULL.
            Assert.NotEqual("", error);
        }

        [Fact]
        public void BrokenOdbcLinkFallsBackToTheAccessFileAndAStatementInFieldsIsUsedAsIs()
        {
            THComResModal modal = new THComResModal { Path = Catalog() };
            string error;
            // Data source 2 names a driver that does not exist, so parts.mdb is read through the
            // Access file path in the same row.
            DataTable table = modal.GetComResData(11, out error);
            Assert.Equal("", error);
            // The fields column holds a whole SELECT, which is run as written, so Code is the only
            // column.
            Assert.Equal(new[] { "Code" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // A picture field of "0" reads back as no picture field.
            Assert.Equal("", modal.PicField);
        }

        [Fact]
        public void OracleResourceIsReadThroughTheOracleClient()
        {
            using (OracleConnection conn = new OracleConnection(OracleLogin))
            {
                conn.Open();
                // P2 goes in before P1, so the order checked below must come from sorting on CODE.
                new OracleCommand("create schema if not exists hg; drop table if exists hg.parts; create table hg.parts (code text, name text); insert into hg.parts values ('P2','bolt'),('P1','nut')", conn).ExecuteNonQuery();
            }
            THComResModal modal = new THComResModal { Path = Catalog() };
            string error;
            DataTable table = modal.GetComResData(12, out error);
            Assert.Equal("", error);
            Assert.Equal(new[] { "P1", "P2" }, Column(table, "CODE"));
        }

        static DataTable Parts(int count)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Code", typeof(string));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Len", typeof(double));
            string[] names = { "plate steel", "tube steel", "plate copper", "bar steel", "tube copper" };
            for (int i = 0; i < count; i++)
            {
                // For count 5, Len = 10 × ((i × 7) mod 5) gives C0 0, C1 20, C2 40, C3 10 and C4
                // 30; names cycle through the list, so C2 and C4 are the copper ones.
                table.Rows.Add("C" + i, names[i % names.Length], 10 * ((i * 7) % count));
            }
            return table;
        }

        static ResDataControl Control(DataTable data, int pageSize = 50)
        {
            // The control is shown on a form before it gets data, so its load code runs first.
            ResDataControl control = Ui.Show(new ResDataControl { PageSize = pageSize });
            control.Data = data;
            // Shows the first page.
            control.GotoPage(0, 0, 0);
            return control;
        }

        static string[] Shown(ResDataControl control)
        {
            // The grid's DataSource holds only the rows of the current page or search.
            return Column((DataTable)Ui.Part<DataGridView>(control, "grdData").DataSource, "Code");
        }

        static void Search(ResDataControl control, string text, int from = 0)
        {
            // Index 0 searches every column; index n searches column n - 1, so 2 is Name and 3 is
            // Len.
            Ui.Part<ComboBox>(control, "cmbQueryFrom").SelectedIndex = from;
            Ui.Part<ComboBox>(control, "cmbQuery").Text = text;
            Ui.Part<Button>(control, "btnQuery").PerformClick();
        }

        [Fact]
        public void PagesHoldPageSizeRowsAndTheLastOneTheRest()
        {
            ResDataControl control = Control(Parts(5), 2);
            // 5 rows at 2 per page make 3 pages, and the last one holds only C4.
            Assert.Equal(3, control.PageCount);
            Assert.Equal(new[] { "C0", "C1" }, Shown(control));
            control.GotoPage(2, 0, 0);
            Assert.Equal(new[] { "C4" }, Shown(control));
            Assert.Equal("C4", control.CurrentDataRow["Code"]);
        }

        [Fact]
        public void CurrentRecordIsTheSelectedRowOfAGridSortedByItsHeader()
        {
            ResDataControl control = Control(Parts(5));
            DataGridView grid = Ui.Part<DataGridView>(control, "grdData");
            // Sorted by Len descending, the grid reads C2 (40), C4 (30), C1 (20), C3 (10), C0 (0),
            // so row 1 is C4.
            grid.Sort(grid.Columns["Len"], System.ComponentModel.ListSortDirection.Descending);
            grid.CurrentCell = grid.Rows[1].Cells[0];
            Assert.Equal("C4", control.CurrentDataRow["Code"]);
            // 4 is C4's index in Data, not its position in the grid.
            Assert.Equal(4, control.CurrentDataRowIndex);
            Assert.Equal("C4", Ui.Part<ListView>(control, "lstData").Items[0].SubItems[1].Text);
        }

        [Fact]
        public void SearchMatchesKeysInAllTextColumnsOrInOneAndWithinResults()
        {
            ResDataControl control = Control(Parts(5));
            // "steel" is found in the names of C0, C1 and C3.
            Search(control, "steel");
            Assert.Equal(new[] { "C0", "C1", "C3" }, Shown(control));
            // Every key in the same column.
            Search(control, "plate steel");
            Assert.Equal(new[] { "C0" }, Shown(control));
            // Name column only: "c" is in every code, but among the names only in "copper".
            Search(control, "C", 2);
            Assert.Equal(new[] { "C2", "C4" }, Shown(control));
            Search(control, "C tube", 2);
            Assert.Equal(new[] { "C4" }, Shown(control));
            // A numeric column is searched as text.
            Search(control, "4", 3);
            // Only C2's Len, 40, contains "4".
            Assert.Equal(new[] { "C2" }, Shown(control));

            Search(control, "tube");
            Ui.Part<CheckBox>(control, "chkQuery").Checked = true;
            // With chkQuery checked, "copper" is searched only within the "tube" results (C1, C4),
            // which leaves C4.
            Search(control, "copper");
            Assert.Equal(new[] { "C4" }, Shown(control));
        }

        [Fact]
        public void QueryHistoryIsWrittenToTheIniFileAndReadBackOnLoad()
        {
            string ini = Path.Combine(Path.GetDirectoryName(typeof(ResDataControl).Assembly.Location), "DRATEMEXCom.ini");
            // The ini file sits next to the control's assembly and is deleted so the history
            // starts empty.
            File.Delete(ini);
            ResDataControl control = Control(Parts(5));
            Search(control, "steel");
            Search(control, "tube");
            Search(control, "STEEL");
            // "STEEL" is not stored a second time, so two queries are recorded.
            Assert.Contains("QueryCount=2", File.ReadAllText(ini));
            // A new control reads the history back with the latest query first.
            ComboBox history = Ui.Part<ComboBox>(Control(Parts(1)), "cmbQuery");
            Assert.Equal(new object[] { "tube", "steel" }, history.Items.Cast<object>().ToArray());
        }

        [Fact]
        public void SortDialogOrdersRowsAndFieldDialogHidesTheOthers()
        {
            ResDataControl control = Control(Parts(5));
            string[] fields = null;
            // The sort dialog opens modally from the toolbar button, and the timer answers it. It
            // records the offered fields and adds the row (Len, true).
            using (Ui.AnswerDialog<dlgDataTableSort>(dlg =>
            {
                fields = dlg.m_ayFields.ToArray();
                Ui.Find<DataGridView>(dlg, "grdSort").Rows.Add("Len", true);
                Ui.Find<Button>(dlg, "btnOK").PerformClick();
            }))
            {
                Ui.Part<ToolStripButton>(control, "btnDataSort").PerformClick();
            }
            Assert.Contains("Len", fields);
            // The result is Len descending: 40, 30, 20, 10, 0, so true in the second column means
            // descending.
            Assert.Equal(new[] { "C2", "C4", "C1", "C3", "C0" }, Shown(control));

            using (Ui.AnswerDialog<frmComResSelectField>(dlg =>
            {
                CheckedListBox list = Ui.Find<CheckedListBox>(dlg, "lstFields");
                // Unchecking Name hides that column only.
                list.SetItemChecked(list.Items.IndexOf("Name"), false);
                Ui.Find<Button>(dlg, "btnOK").PerformClick();
            }))
            {
                Ui.Part<ToolStripButton>(control, "btnDataSelField").PerformClick();
            }
            DataGridView grid = Ui.Part<DataGridView>(control, "grdData");
            Assert.False(grid.Columns["Name"].Visible);
            Assert.True(grid.Columns["Code"].Visible);
        }

        static Bitmap Render(ImageControl control)
        {
            // Draws the whole control, toolbar included, so view coordinates in the bitmap are
            // offset by the toolbar's height.
            Bitmap shot = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(shot, new Rectangle(0, 0, control.Width, control.Height));
            return shot;
        }

        [Fact]
        public void ImageFitsTheViewAndZoomsAboutItsCentre()
        {
            ImageControl control = Ui.Show(new ImageControl());
            // Without docking, the size set below takes effect.
            control.Dock = DockStyle.None;
            int toolbar = Ui.Part<ToolStrip>(control, "toolImage").Height;
            // The view below the toolbar is 400 × 200. The picture's left half is red and its
            // right half blue.
            control.Size = new Size(400, 200 + toolbar);
            Bitmap picture = new Bitmap(100, 100);
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.FillRectangle(Brushes.Red, 0, 0, 50, 100);
                g.FillRectangle(Brushes.Blue, 50, 0, 50, 100);
            }
            control.Image = picture;
            // Fit: the square picture fills the height, centred: x 100 to 300.
            Bitmap shot = Render(control);
            // The middle row of the view.
            int y = toolbar + 100;
            Assert.NotEqual(Color.Red.ToArgb(), shot.GetPixel(90, y).ToArgb());
            // Fit scales the 100-pixel picture by 2, so red begins at x 100 and blue ends at x
            // 300.
            Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(110, y).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(290, y).ToArgb());

            // 放大 shows 80% of the source: the picture grows to x 75 to 325.
            Ui.ItemClicked(Ui.Part<ToolStrip>(control, "toolImage"), Ui.Part<ToolStripButton>(control, "btnZoomOut"));
            shot = Render(control);
            // At scale 2.5 the red half now reaches x 90 and the blue half reaches x 310.
            Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(90, y).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(310, y).ToArgb());

            // Fit in a view taller than the picture: it fills the width, centred at y 100 to 300.
            control.Size = new Size(200, 400 + toolbar);
            Ui.ItemClicked(Ui.Part<ToolStrip>(control, "toolImage"), Ui.Part<ToolStripButton>(control, "btnZoomFit"));
            shot = Render(control);
            // x 50 at y 90 is above the picture; y 110 and y 290 are inside it.
            Assert.NotEqual(Color.Red.ToArgb(), shot.GetPixel(50, toolbar + 90).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(50, toolbar + 110).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(50, toolbar + 290).ToArgb());
        }

        [Fact]
        public void WindowZoomShowsTheBoxAtTheViewsAspectWhicheverWayItIsDragged()
        {
            ImageControl control = Ui.Show(new ImageControl());
            control.Dock = DockStyle.None;
            ToolStrip tools = Ui.Part<ToolStrip>(control, "toolImage");
            int toolbar = tools.Height;
            control.Size = new Size(400, 200 + toolbar);
            Bitmap picture = new Bitmap(100, 100);
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.FillRectangle(Brushes.Red, 0, 0, 50, 50);
                g.FillRectangle(Brushes.Blue, 50, 0, 50, 50);
                g.FillRectangle(Brushes.Green, 0, 50, 50, 50);
                g.FillRectangle(Brushes.Yellow, 50, 50, 50, 50);
            }
            control.Image = picture;
            // Each call renders first and picks window zoom. It then presses, drags and releases
            // the left button, with every y moved down by the toolbar's height.
            Action<int, int, int, int> zoom = (x0, y0, x1, y1) =>
            {
                Render(control);
                Ui.ItemClicked(tools, Ui.Part<ToolStripButton>(control, "btnZoomW"));
                Ui.Mouse(control, "OnMouseDown", x0, toolbar + y0);
                Ui.Mouse(control, "OnMouseMove", x1, toolbar + y1);
                Ui.Mouse(control, "OnMouseUp", x1, toolbar + y1);
            };
            // Fit shows the source (-50, 0, 200, 100); a click without a drag keeps it.
            zoom(200, 100, 200, 100);
            Bitmap shot = Render(control);
            Assert.NotEqual(Color.Red.ToArgb(), shot.GetPixel(90, toolbar + 10).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(110, toolbar + 10).ToArgb());

            // A 200x50 box at (100, 50) is the source (0, 25, 100, 25), heightened to the view's
            // aspect: (0, 25, 100, 50), the same whichever corner the drag starts from.
            foreach (bool backwards in new[] { false, true })
            {
                // Fit is set again before each drag, so both drag directions start from the same
                // view.
                Ui.ItemClicked(tools, Ui.Part<ToolStripButton>(control, "btnZoomFit"));
                if (backwards) zoom(300, 100, 100, 50); else zoom(100, 50, 300, 100);
                shot = Render(control);
                // The source (0, 25, 100, 50) fills 400 × 200 at scale 4, so the red, blue, green
                // and yellow quadrants meet at the view's centre, and each corner pixel lands in
                // its own quadrant.
                Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(10, toolbar + 10).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(390, toolbar + 10).ToArgb());
                Assert.Equal(Color.Green.ToArgb(), shot.GetPixel(10, toolbar + 190).ToArgb());
                Assert.Equal(Color.Yellow.ToArgb(), shot.GetPixel(390, toolbar + 190).ToArgb());
            }
        }
    }
}
