/*
 * Shows one picture, scaled to fit with its proportions kept, in a maximized white window. Any
 * click on the picture or any key closes the window, and the caller must set m_Image before
 * showing it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalvaVio
{
    /// <summary>
    /// 全屏显示: m_Image fitted to a maximized window; a click or a key closes it.
    /// </summary>
    public class frmFullView : Form
    {
        public Image m_Image;

        private PictureBox picView;

        public frmFullView()
        {
            this.picView = new PictureBox();
            this.picView.Name = "picView";
            this.picView.Dock = DockStyle.Fill;
            this.picView.SizeMode = PictureBoxSizeMode.Zoom;
            this.picView.Click += new EventHandler(this.picView_Click);
            this.Controls.Add(this.picView);
            this.BackColor = Color.White;
            // The form sees key presses before the picture box does, so a key closes the window
            // whichever control has focus.
            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(this.frmFullView_KeyDown);
            this.WindowState = FormWindowState.Maximized;
            this.Text = "全屏显示";
            this.Load += new EventHandler(this.frmFullView_Load);
        }

        private void frmFullView_Load(object sender, EventArgs e)
        {
            // m_Image is read once at Load, so an image set after the form is shown is not
            // displayed. A null image leaves the window white.
            this.picView.Image = m_Image;
        }

        private void picView_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frmFullView_KeyDown(object sender, KeyEventArgs e)
        {
            this.Close();
        }
    }
}
