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

        public frmFullView()
        {
            PictureBox picView = new PictureBox();
            picView.Name = "picView";
            picView.Dock = DockStyle.Fill;
            picView.SizeMode = PictureBoxSizeMode.Zoom;
            picView.Click += delegate { this.Close(); };
            this.Controls.Add(picView);
            this.BackColor = Color.White;
            this.KeyPreview = true;
            this.KeyDown += delegate { this.Close(); };
            this.WindowState = FormWindowState.Maximized;
            this.Text = "全屏显示";
            this.Load += delegate { picView.Image = m_Image; };
        }
    }
}
