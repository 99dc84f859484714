/*
 * Collects the text and the module size, then encodes the text with QRCodeApp when OK is pressed.
 * The dialog closes only if encoding reported no error, and it leaves the matrix and the size in
 * the public fields.
 */
using System;
using System.Windows.Forms;

//Model
using QRCodeAppModel;

namespace QRCodeSampleAutoCAD
{
    /// <summary>
    /// Asks for the text and the module size of the QR code. On OK, m_matrix holds the code's
    /// modules ([column][row], true = dark) and m_QRSize the drawing size of one module.
    /// </summary>
    public class dlgQRCode : Form
    {
        public int m_QRSize = 1;
        public bool[][] m_matrix;

        private TextBox txtData;
        private NumericUpDown numSize;
        private Button btnOK;
        private Button btnCancel;

        public dlgQRCode()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Label lblData = new Label();
            Label lblSize = new Label();
            this.txtData = new TextBox();
            this.numSize = new NumericUpDown();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            lblData.Text = "Text:";
            lblData.SetBounds(12, 15, 80, 20);
            this.txtData.Name = "txtData";
            this.txtData.SetBounds(100, 12, 260, 20);
            lblSize.Text = "Module size:";
            lblSize.SetBounds(12, 45, 80, 20);
            this.numSize.Name = "numSize";
            this.numSize.Minimum = 1;
            this.numSize.Maximum = 1000;
            this.numSize.Value = 1;
            this.numSize.SetBounds(100, 42, 80, 20);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.SetBounds(204, 78, 75, 25);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.SetBounds(285, 78, 75, 25);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(374, 115);
            this.Controls.AddRange(new Control[] { lblData, this.txtData, lblSize, this.numSize, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "QR Code";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            QRCodeApp app = new QRCodeApp();
            app.data = this.txtData.Text;
            // The out parameter is assigned even when encoding fails. On failure the message is
            // shown, the dialog stays open and m_QRSize keeps its old value.
            app.CreateEncodeImage(out this.m_matrix);
            if (app.ErrorMessage.Length > 0)
            {
                MessageBox.Show(app.ErrorMessage, this.Text);
                return;
            }
            this.m_QRSize = (int)this.numSize.Value;
            this.DialogResult = DialogResult.OK;
        }
    }
}
