/*
 * These tests exercise QRCodeAppModel's encoder directly and also the AutoCAD command AdskQRCode.
 * The command's dialog is filled in and closed by a timer from Ui.AnswerDialog while the command
 * waits. What the command drew is read back from the active drawing's model space. Counting
 * entities before and after a command shows which ones it added.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using QRCodeAppModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// QRCodeAppModel and the commands of QRCodeSampleAutoCAD, with the dialog answered as a user would.
    /// </summary>
    public class QRCodeTests
    {
        /// <summary>
        /// Once the dialog is open, types the text and the size and presses OK or Cancel.
        /// </summary>
        static Timer AnswerDialog(string text, int size, bool ok)
        {
            // The controls txtData, numSize and btnOK or btnCancel are found by name anywhere in
            // the dialog's control tree.
            return Ui.AnswerDialog<QRCodeSampleAutoCAD.dlgQRCode>(dlg =>
            {
                Ui.Find<Control>(dlg, "txtData").Text = text;
                Ui.Find<NumericUpDown>(dlg, "numSize").Value = size;
                Ui.Find<Button>(dlg, ok ? "btnOK" : "btnCancel").PerformClick();
            });
        }

        static Database Drawing
        {
            get { return Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database; }
        }

        static DBObject[] ModelSpace()
        {
            // Opens every model space entity for read, in the record's order, so Skip(count
            // before) yields the ones added since.
            return Drawing.ModelSpaceRecord.Cast<ObjectId>().Select(id => Drawing.TransactionManager.GetObject(id, OpenMode.ForRead)).ToArray();
        }

        [Fact]
        public void AsdkCmd1PrintsItsName()
        {
            Assert.Equal("AsdkCmd1", Cad.Capture(QRCodeSampleAutoCAD.Commands.test));
        }

        [Fact]
        public void QRCodeDrawsOneAnonymousBlockOfTheDarkModulesAtTheLowestCorner()
        {
            bool[][] matrix;
            // The matrix is computed outside AutoCAD, giving the number of dark modules the
            // command has to draw.
            new QRCodeApp { data = "HELLO 42" }.CreateEncodeImage(out matrix);
            // Adds up the true entries of every column; each one is a dark module.
            int dark = matrix.Sum(column => column.Count(m => m));
            int before = ModelSpace().Length;

            string printed;
            // Size 3 is the edge length of one module in drawing units.
            using (AnswerDialog("HELLO 42", 3, true))
            {
                printed = Cad.Capture(QRCodeSampleAutoCAD.Commands.AdskQRCode);
            }

            DBObject[] added = ModelSpace().Skip(before).ToArray();
            // The command adds exactly one entity, and it is a block reference.
            BlockReference insert = Assert.IsType<BlockReference>(Assert.Single(added));
            // "*U" is the prefix of an anonymous block's name in AutoCAD.
            Assert.StartsWith("*U", insert.Name);
            Assert.Contains("Create Block " + insert.Name, printed);
            BlockTableRecord block = (BlockTableRecord)Drawing.TransactionManager.GetObject(insert.BlockTableRecord, OpenMode.ForRead);
            // One Solid per dark module, and nothing else in the block.
            Assert.Equal(dark, block.Cast<ObjectId>().Count());
            Assert.All(block.Cast<ObjectId>(), id => Assert.IsType<Solid>(Drawing.TransactionManager.GetObject(id, OpenMode.ForRead)));
            // The lowest dark module is in the last row, whose top edge is 3 - (n - 1) * 3.
            Assert.Equal(0, insert.Position.X);
            // For n = 21 modules per side, Y would be 3 - 20 × 3 = -57.
            Assert.Equal(3 - (matrix.Length - 1) * 3, insert.Position.Y);
        }

        [Fact]
        public void QRCodeCancelDrawsNothing()
        {
            int before = ModelSpace().Length;
            using (AnswerDialog("HELLO", 2, false))
            {
                Cad.Capture(QRCodeSampleAutoCAD.Commands.AdskQRCode);
            }
            Assert.Equal(before, ModelSpace().Length);
        }

        [Fact]
        public void EncoderTakesVersionAndErrorCorrectionFromTheApp()
        {
            bool[][] matrix;
            new QRCodeApp { data = "HELLO", version = 3 }.CreateEncodeImage(out matrix);
            // Version 3 has 17 + 4 × 3 = 29 modules per side.
            Assert.Equal(29, matrix.Length);
            Assert.Equal(29, matrix[0].Length);

            // Version 0 lets the encoder choose: more correction needs a larger code.
            string text = new string('7', 40);
            // Forty digits at level L fit a smaller version than at level H, so H's matrix has
            // more modules per side.
            new QRCodeApp { data = text, errorCorrect = "L" }.CreateEncodeImage(out matrix);
            int low = matrix.Length;
            new QRCodeApp { data = text, errorCorrect = "H" }.CreateEncodeImage(out matrix);
            Assert.True(matrix.Length > low);
        }

        [Fact]
        public void EmptyTextSetsTheErrorMessage()
        {
            bool[][] matrix;
            QRCodeApp app = new QRCodeApp { data = "  " };
            // Text made only of spaces counts as empty: both the result and the matrix are null,
            // and ErrorMessage says why.
            Assert.Null(app.CreateEncodeImage(out matrix));
            Assert.Null(matrix);
            Assert.Equal("Data must not be empty.", app.ErrorMessage);
            // The overload without a matrix returns null for the same text.
            Assert.Null(app.CreateEncodeImage());
        }
    }
}
