/*
 * These tests drive the two command classes, DRATEMEXMgd and DRATEMEXMgd19, through their LISP
 * functions and commands. The Cad helper passes arguments, and each call is compared as an array
 * of returned values, with the printed text in output. 5100 and 5000 are AutoCAD's RTNORM and
 * RTNONE. ToolFolder gives a folder of tool programs and a project folder; the tool functions
 * start those programs and read back the result files they write. Most checks run against both
 * classes to show they behave the same.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// DRATEMEXMgd and DRATEMEXMgd19 through their own LISP functions and commands.
    /// </summary>
    public class DratemexTests
    {
        /// <summary>
        /// Shared by every test in the class; each instance comes from its own assembly.
        /// </summary>
        static readonly DRATEMEXMgd.CommandsMain Mgd = new DRATEMEXMgd.CommandsMain();
        static readonly DRATEMEXMgd19.CommandsMain Mgd19 = new DRATEMEXMgd19.CommandsMain();
        /// <summary>
        /// Receives the text printed by the most recent Cad.Call, so message checks must follow
        /// their call directly.
        /// </summary>
        string output;

        [Fact]
        public void LoadedFunctionsReturnRtnorm()
        {
            Assert.Equal(new object[] { 5100 }, Cad.Call(() => Mgd.LSP_DRATEMEXMgd_LOADED(null), out output));
            Assert.Equal(new object[] { 5100 }, Cad.Call(() => Mgd19.LSP_DRATEMEXMgd_LOADED(null), out output));
        }

        [Fact]
        public void TestCommandPrintsCustomPropertiesAndLispTestReturnsRtnone()
        {
            // The values are given as name/value pairs; one name is non-ASCII so that such names
            // must come back unchanged.
            Cad.SetCustomProperties("Author", "Li", "图号", "A-1");
            string printed = Cad.Capture(() => Mgd.TestDRATEMEXMgd());
            // Each property is printed as name=value on its own line, in the order in which the
            // properties were set.
            Assert.Contains("\nAuthor=Li\n图号=A-1", printed);
            Assert.Equal(new object[] { 5000 }, Cad.Call(() => Mgd.LSP_TestDRATEMEXMgd(null), out output));
            // The LISP test function prints its own name and returns 5000.
            Assert.Contains("LSP_TestDRATEMEXMgd", output);
        }

        [Fact]
        public void CommResReturnsOneValueOrPartsOrBadStatus()
        {
            // `project` is declared without a value and is then filled through the out parameter
            // of ToolFolder.
            string project, tool = Cad.ToolFolder(out project);
            // Without an index the result is the part count "1" and a single string with its parts
            // joined by '|'. With "2", the parts "res" and the project come as separate values.
            Assert.Equal(new object[] { "1", "res|" + project }, Cad.Call(() => Mgd.LSP_CommRes(Cad.Args(tool, project)), out output));
            Assert.Equal(new object[] { "2", "res", project }, Cad.Call(() => Mgd.LSP_CommRes(Cad.Args(tool, project, "2")), out output));
            // Index "9" asks for more than the tool gives back, so the result is "-1".
            Assert.Equal(new object[] { "-1" }, Cad.Call(() => Mgd.LSP_CommRes(Cad.Args(tool, project, "9")), out output));
            Assert.Equal(new object[] { "1", "res|" + project }, Cad.Call(() => Mgd19.LSP_CommRes(Cad.Args(tool, project)), out output));
        }

        [Fact]
        public void EfcReadsItsOwnResultFile()
        {
            string project, tool = Cad.ToolFolder(out project);
            // THEfc reads a result file of its own, which is why the first part is "efc" and not
            // "res".
            Assert.Equal(new object[] { "2", "efc", project }, Cad.Call(() => Mgd.LSP_THEfc(Cad.Args(tool, project, "2")), out output));
            Assert.Equal(new object[] { "1", "efc|" + project }, Cad.Call(() => Mgd19.LSP_THEfc(Cad.Args(tool, project)), out output));
        }

        [Fact]
        public void MissingResultFileGivesMinusTwo()
        {
            // A tool that writes nothing, after an earlier run left its result file.
            string project, tool = Cad.ToolFolder(out project);
            // Both copies of DRATEMEXResComm.exe, the one at the tool root and the one in
            // SupportMgd, become a shell script that exits 0 and writes nothing.
            foreach (string exe in new[] { Path.Combine(tool, "DRATEMEXResComm.exe"), Path.Combine(tool, "SupportMgd", "DRATEMEXResComm.exe") })
            {
                File.WriteAllText(exe, "#!/bin/sh\nexit 0\n");
                // Marks the script as executable so that it can be started as a program.
                System.Diagnostics.Process.Start("chmod", "+x " + exe).WaitForExit();
            }
            string earlier = Path.Combine(project, "CommRes_Result.dat");
            File.WriteAllLines(earlier, new[] { "1", "earlier" });
            // -2 instead of "earlier" shows that a result file from before the run is not taken as
            // the tool's answer.
            Assert.Equal(new object[] { "-2" }, Cad.Call(() => Mgd.LSP_CommRes(Cad.Args(tool, project)), out output));
            // The file is written again in case the first call removed it, so the Mgd19 call faces
            // the same stale file.
            File.WriteAllLines(earlier, new[] { "1", "earlier" });
            Assert.Equal(new object[] { "-2" }, Cad.Call(() => Mgd19.LSP_CommRes(Cad.Args(tool, project)), out output));
        }

        [Fact]
        public void EdpsReturnsTheTextAfterTheEqualsSign()
        {
            string project, tool = Cad.ToolFolder(out project);
            // Edps returns 5100 followed by the text after the '=' in the tool's output; here that
            // text is the project path.
            Assert.Equal(new object[] { 5100, project }, Cad.Call(() => Mgd.LSP_Edps(Cad.Args(tool, project)), out output));
            Assert.Equal(new object[] { 5100, project }, Cad.Call(() => Mgd19.LSP_Edps(Cad.Args(tool, project)), out output));
        }

        [Fact]
        public void DtsExportAndImportStartTheToolWithTheVerbTheProjectAndTheTable()
        {
            // The tool prints its arguments, one a line, on the CAD program's console.
            string project, tool = Cad.ToolFolder(out project);
            foreach (string dll in new[] { "DRATEMEXMgd.dll", "DRATEMEXMgd19.dll" })
            {
                string printed;
                // Starts acad.exe from Cad.Bin as a process, with the DLL, the function name and
                // its arguments. `printed` collects everything that reaches the console.
                DownloaderTests.Run(Path.Combine(Cad.Bin, "acad.exe"), "\"" + Path.Combine(Cad.Bin, dll) + "\" LSP_DtsExport \"" + tool + "\" \"" + project + "\"", out printed);
                // Export is given no table, so the project line is followed directly by the empty
                // line before the result "=> 5100".
                Assert.Contains("dts_export\n" + project + "\n\n=> 5100", printed);
                DownloaderTests.Run(Path.Combine(Cad.Bin, "acad.exe"), "\"" + Path.Combine(Cad.Bin, dll) + "\" LSP_DtsImport \"" + tool + "\" \"" + project + "\" Parts", out printed);
                // Import passes the table name "Parts" as a third line.
                Assert.Contains("dts_import\n" + project + "\nParts\n\n=> 5100", printed);
            }
        }

        [Fact]
        public void ToolFunctionsStopOnBadArguments()
        {
            string project, tool = Cad.ToolFolder(out project);
            // No argument buffer at all stops the function with 5000 and a parameter-error
            // message.
            Assert.Equal(new object[] { 5000 }, Cad.Call(() => Mgd.LSP_CommRes(null), out output));
            Assert.Contains("传入参数错误", output);
            // An empty tool folder string gets the "parameter is empty" message.
            Assert.Equal(new object[] { 5000 }, Cad.Call(() => Mgd.LSP_CommRes(Cad.Args("", project)), out output));
            Assert.Contains("传入参数为空", output);
            // A project folder that does not exist gets the "path does not exist" message.
            Assert.Equal(new object[] { 5000 }, Cad.Call(() => Mgd19.LSP_THEfc(Cad.Args(tool, project + "-missing")), out output));
            Assert.Contains("不存在的路径", output);
            // The project folder passed as the tool folder holds no tool program, so the
            // "application not found" message is printed.
            Assert.Equal(new object[] { 5000 }, Cad.Call(() => Mgd19.LSP_Edps(Cad.Args(project, project)), out output));
            Assert.Contains("未找到应用程序", output);
            // DtsImport without a table name gets the "no table column name given" message.
            Assert.Equal(new object[] { 5000 }, Cad.Call(() => Mgd.LSP_DtsImport(Cad.Args(tool, project)), out output));
            Assert.Contains("未指定表列名称", output);
        }

        [Fact]
        public void ArgumentsKeepTheirPositionsWhenOneIsNotAString()
        {
            // The integer takes the project folder's place, so the folder is missing.
            string project, tool = Cad.ToolFolder(out project);
            // Cad.Args(tool, 7, project): the integer fills the second slot, so project lands
            // third and no project folder is found.
            Assert.Equal(new object[] { 5000 }, Cad.Call(() => Mgd.LSP_CommRes(Cad.Args(tool, 7, project)), out output));
            Assert.Contains("不存在的路径", output);
        }

        [Fact]
        public void Mgd002EscapesQuotesAndTrailingBackslashesForTheTool()
        {
            string tool = Cad.ToolFolder(out _);
            // The folder name contains a double quote and is passed with a trailing backslash. The
            // tool echoes the path, so only correct quoting brings both back unchanged.
            string project = Path.Combine(DownloaderTests.TempDir(), "pro\"j");
            Directory.CreateDirectory(project);
            Assert.Equal(new object[] { "1", "res|" + project + "\\" }, Cad.Call(() => Mgd.LSP_CommRes(Cad.Args(tool, project + "\\")), out output));
        }

        /// <summary>
        /// Writes a settings file with a Title section and a Broken section under the
        /// DRATEMEX_UpdateCell root element.
        /// </summary>
        static string SettingsFile()
        {
            string file = Path.Combine(DownloaderTests.TempDir(), "set.xml");
            // "in" cells take their value from the tag/value argument pairs, and
            // SummaryInfo.Author cells take theirs from the drawing's custom property. "out" cells
            // are computed from express or copied from the cell named in tagValue.
            File.WriteAllText(file, @"<?xml version=""1.0"" encoding=""utf-8""?>
<DRATEMEX_UpdateCell>
  <Title>
    <Cell valueInput=""in"" tag=""LEN"" name=""len"" default=""0""/>
    <Cell valueInput=""in"" tag=""QTY"" name=""qty"" default=""1""/>
    <Cell valueInput=""SummaryInfo.Author"" name=""author"" default=""nobody""/>
    <Cell valueInput=""out"" tag=""TOTAL"" express=""len*qty"" readonly=""true""/>
    <Cell valueInput=""out"" tag=""WHO"" tagValue=""author""/>
    <Cell valueInput=""out"" tag=""NONE"" tagValue=""missing"" emptyout=""false""/>
    <Cell valueInput=""out"" tag=""EMPTY"" tagValue=""missing""/>
  </Title>
  <Broken>
    <Cell valueInput=""in"" tag=""LEN"" name=""len""/>
    <Cell valueInput=""out"" tag=""A"" express=""len""/>
    <Cell valueInput=""out"" tag=""B"" express=""len +""/>
    <Cell valueInput=""out"" tag=""C"" express=""1""/>
  </Broken>
</DRATEMEX_UpdateCell>");
            return file;
        }

        [Fact]
        public void UpdateCellEvaluatesOutCellsFromInputsAndCustomProperties()
        {
            Cad.SetCustomProperties("Author", "Li");
            string file = SettingsFile();
            // LEN 12.5 × QTY 4 gives TOTAL=50, and readonly appends "|true". WHO copies author,
            // which is Li. NONE, whose name is missing and whose emptyout is false, is left out,
            // while EMPTY is kept with no value. The leading 0 is the status.
            object[] expected = { 0, "TOTAL=50|true", "WHO=Li", "EMPTY=" };
            // The arguments are the file, the root element name, the section, and then tag/value
            // pairs.
            Assert.Equal(expected, Cad.Call(() => Mgd.LSP_UpdateCell(Cad.Args(file, "DRATEMEX_UpdateCell", "Title", "LEN", "12.5", "QTY", "4")), out output));
            Assert.Equal(expected, Cad.Call(() => Mgd19.LSP_UpdateCell(Cad.Args(file, "DRATEMEX_UpdateCell", "Title", "LEN", "12.5", "QTY", "4")), out output));
        }

        [Fact]
        public void UpdateCellErrorCodes()
        {
            string file = SettingsFile();
            // Both builds' LSP_UpdateCell are run through the same delegate type, so every code is
            // checked against each build.
            foreach (Func<Autodesk.AutoCAD.DatabaseServices.ResultBuffer, object> updateCell in new Func<Autodesk.AutoCAD.DatabaseServices.ResultBuffer, object>[] { Mgd.LSP_UpdateCell, Mgd19.LSP_UpdateCell })
            {
                // A root element that does not match gives 1.
                Assert.Equal(new object[] { 1 }, Cad.Call(() => updateCell(Cad.Args(file, "OtherRoot", "Title")), out output));
                // A section that is not in the file gives 2.
                Assert.Equal(new object[] { 2 }, Cad.Call(() => updateCell(Cad.Args(file, "DRATEMEX_UpdateCell", "Missing")), out output));
                // A=3 is computed, B's "len +" fails with code 100 and a message naming B, and C,
                // after B, is absent from the result.
                Assert.Equal(new object[] { 100, "A=3" }, Cad.Call(() => updateCell(Cad.Args(file, "DRATEMEX_UpdateCell", "Broken", "LEN", "3")), out output));
                Assert.Contains("calculate [B] error", output);
                // A file that does not exist gives -1.
                Assert.Equal(new object[] { -1 }, Cad.Call(() => updateCell(Cad.Args(file + ".missing", "DRATEMEX_UpdateCell", "Title")), out output));
                // No arguments at all give 5000.
                Assert.Equal(new object[] { 5000 }, Cad.Call(() => updateCell(null), out output));
            }
        }

        [Fact]
        public void BoxIsDrawnTurnedByItsRotation()
        {
            // A 10 x 4 box from (0,0), turned a quarter turn: its width runs up the y axis.
            var box = new GeometryEx.CGeoEntity_DataBox { m_Width = 10, m_Height = 4, m_Rotate = Math.PI / 2, m_Align = System.Drawing.ContentAlignment.BottomLeft };
            // AcadTool is looked up by name in the Mgd19 assembly and reached by reflection; its
            // CreateEntity overload takes a CGeoEntity_DataBox.
            var acadTool = typeof(DRATEMEXMgd19.CommandsMain).Assembly.GetType("cadnet.AcadTool");
            object id = acadTool.GetMethod("CreateEntity", new[] { typeof(GeometryEx.CGeoEntity_DataBox) }).Invoke(null, new object[] { box });
            var drawing = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            // The entity's text form lists its vertices. The regex picks out every number,
            // including exponent forms.
            string shape = drawing.TransactionManager.GetObject((Autodesk.AutoCAD.DatabaseServices.ObjectId)id, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead).ToString();
            // Rounding to 6 places turns the tiny remainders of cos(π/2), such as 6E-17, into 0.
            double[] corners = System.Text.RegularExpressions.Regex.Matches(shape, @"-?[\d.]+(E-?\d+)?").Cast<System.Text.RegularExpressions.Match>()
                .Select(m => Math.Round(double.Parse(m.Value, System.Globalization.CultureInfo.InvariantCulture), 6)).ToArray();
            // The vertices are (0,0,0), (0,10,0), (-4,10,0) and (-4,0,0): the width of 10 runs
            // along +y, and the height of 4 now runs along -x.
            Assert.Equal(new double[] { 0, 0, 0, 0, 10, 0, -4, 10, 0, -4, 0, 0 }, corners);
        }

        [Fact]
        public void CodeStringXorsWithTheRollingKeyAndLeavesTheTextAloneWithoutKey()
        {
            // One code per input character, so the ten characters of "drawing 12" give ten codes
            // under the key "k1".
            Assert.Equal(new[] { 62, 39, 119, 100, 127, 112, 96, 41, 118, 35 },
                DRATEMEXMgd19.CADToolKit.CodeString("drawing 12", "k1").Select(c => (int)c));
            // With an empty key the text comes back unchanged.
            Assert.Equal("drawing", DRATEMEXMgd19.CADToolKit.CodeString("drawing", ""));
        }
    }
}
