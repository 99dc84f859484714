/*
 * Shows m_Debug read-only in a scrollable, unwrapped text box until the single button closes the
 * window.
 */
using System.Windows.Forms;

namespace DRATEMEXSpace
{
    /// <summary>
    /// 调试: shows m_Debug, the script and the value it gave, until closed.
    /// </summary>
    public class dlgDebug : Form
    {
        public string m_Debug = "";

        private TextBox txtDebug;

        public dlgDebug()
        {
            this.txtDebug = new TextBox();
            Button btnOK = new Button();
            this.txtDebug.Name = "txtDebug";
            this.txtDebug.Multiline = true;
            this.txtDebug.ReadOnly = true;
            this.txtDebug.ScrollBars = ScrollBars.Both;
            this.txtDebug.WordWrap = false;
            this.txtDebug.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtDebug.SetBounds(12, 12, 560, 300);
            btnOK.Name = "btnOK";
            btnOK.Text = "确定";
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(497, 322, 75, 25);
            this.AcceptButton = btnOK;
            // Escape also uses the OK button, so it closes the dialog with an OK result rather
            // than Cancel.
            this.CancelButton = btnOK;
            this.ClientSize = new System.Drawing.Size(584, 359);
            this.Controls.AddRange(new Control[] { this.txtDebug, btnOK });
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "调试";
            this.VisibleChanged += new System.EventHandler(this.dlgDebug_VisibleChanged);
        }

        /// <summary>
        /// VisibleChanged fires when the form is shown and again when it is hidden, so m_Debug must
        /// be set before Show or ShowDialog; the text box is refilled each time.
        /// </summary>
        private void dlgDebug_VisibleChanged(object sender, System.EventArgs e)
        {
            this.txtDebug.Text = m_Debug;
        }
    }
}
