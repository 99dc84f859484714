/*
 * Runs a window that loads a resource table through THComResModal and shows it in a
 * ResDataControl, with the current row's picture below it. Loading happens once the form is first
 * shown, and again whenever the data control asks for a refresh or a filter. Moving to another row
 * redraws the picture.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZalvaVio;

namespace ZalvaVioExample
{
    /// <summary>
    /// ZalvaVioExample CATALOG_FOLDER RES_ID [FILTER_ID]: loads the resource from the
    /// THComRes20.mdb catalog in the folder, shows it in a ResDataControl and the current row's
    /// picture field in an ImageControl.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: ZalvaVioExample CATALOG_FOLDER RES_ID [FILTER_ID]");
                return 1;
            }
            // int.Parse throws on a non-numeric id. A missing filter id becomes 0, which means no
            // filter is applied at start.
            Application.Run(new ResForm(args[0], int.Parse(args[1]), args.Length > 2 ? int.Parse(args[2]) : 0));
            return 0;
        }
    }

    class ResForm : Form
    {
        private readonly THComResModal m_Modal = new THComResModal();
        private readonly int m_ResId, m_FilterId;
        private readonly ResDataControl m_Data = new ResDataControl();
        private readonly ImageControl m_Picture = new ImageControl();

        public ResForm(string sFolder, int iResId, int iFilterId)
        {
            // The catalog folder has to be set before any load, and the first load happens in the
            // Shown handler.
            m_Modal.Path = sFolder;
            m_ResId = iResId;
            m_FilterId = iFilterId;
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            m_Data.Dock = DockStyle.Fill;
            m_Picture.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(m_Data);
            split.Panel2.Controls.Add(m_Picture);
            Controls.Add(split);
            ClientSize = new Size(900, 700);
            split.SplitterDistance = 380;
            m_Data.RefreshData += new EventHandler(this.m_Data_RefreshData);
            m_Data.OnResDataFilter += new EventHandler(this.m_Data_OnResDataFilter);
            m_Data.OnFullWindow += new EventHandler(this.m_Data_OnFullWindow);
            m_Data.DataRowIndexChanged += new EventHandler(this.m_Data_DataRowIndexChanged);
            Shown += new EventHandler(this.ResForm_Shown);
        }

        private void ResForm_Shown(object sender, EventArgs e)
        {
            LoadData(m_FilterId != 0);
        }

        private void m_Data_RefreshData(object sender, EventArgs e)
        {
            LoadData(false);
        }

        private void m_Data_OnResDataFilter(object sender, EventArgs e)
        {
            LoadData(true);
        }

        private void m_Data_OnFullWindow(object sender, EventArgs e)
        {
            // Each full-window request toggles between maximized and normal.
            WindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
        }

        private void m_Data_DataRowIndexChanged(object sender, EventArgs e)
        {
            ShowPicture();
        }

        private void LoadData(bool bFilter)
        {
            string sError;
            DataTable table = bFilter ? m_Modal.GetComResDataFilter(m_ResId, m_FilterId, out sError) : m_Modal.GetComResData(m_ResId, out sError);
            // The title carries the resource id, the filter id when filtering, and any error
            // message, and the same text becomes the table title.
            Text = "Resource " + m_ResId + (bFilter ? " filter " + m_FilterId : "") + (sError.Length > 0 ? ": " + sError : "");
            m_Data.TableTitle = Text;
            m_Data.Data = table;
            // A null or empty table is shown without calling GotoPage.
            if (table != null && table.Rows.Count > 0)
            {
                m_Data.GotoPage(0, 0, 0);
            }
        }

        /// <summary>
        /// The picture field holds the picture itself or the name of its file.
        /// </summary>
        private void ShowPicture()
        {
            DataRow row = m_Data.CurrentDataRow;
            // When there is no current row or no picture field is configured, value stays null,
            // which clears the picture.
            object value = row == null || m_Modal.PicField.Length == 0 ? null : row[m_Modal.PicField];
            if (value is byte[])
            {
                // The bytes are decoded as an image straight from memory. The stream is left open
                // because GDI+ reads from it for the image's lifetime.
                m_Picture.Image = Image.FromStream(new MemoryStream((byte[])value));
            }
            else if (value is string && File.Exists((string)value))
            {
                m_Picture.Image = Image.FromFile((string)value);
            }
            else
            {
                // This branch also handles DBNull and a file name that does not exist.
                m_Picture.Image = null;
            }
        }
    }
}
