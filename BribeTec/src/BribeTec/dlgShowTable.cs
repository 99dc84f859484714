/*
 * Lets the user pick one row of a table in a modal dialog. The caller fills the public fields,
 * shows the form, then reads m_SelectedRow after an OK result. The fields are read only in the
 * Load handler, so changes made after the form is shown have no effect. A double-click on a data
 * row takes the same OK path as the button, and Cancel leaves m_SelectedRow at -1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace BribeTec
{
    /// <summary>
    /// 选择一条记录: shows m_tblSource, only the m_ayColumn columns (all when the list is empty)
    /// under their m_ayTitle titles. On OK m_SelectedRow is the chosen row's index in m_tblSource.
    /// </summary>
    public class dlgShowTable : Form
    {
        public string m_Title = "";
        public List<string> m_ayColumn = new List<string>();
        public List<string> m_ayTitle = new List<string>();
        public DataTable m_tblSource;
        public int m_SelectedRow = -1;

        private DataGridView grdTable;
        private Button btnOK;

        public dlgShowTable()
        {
            this.grdTable = new DataGridView();
            this.btnOK = new Button();
            Button btnCancel = new Button();
            this.grdTable.Name = "grdTable";
            this.grdTable.ReadOnly = true;
            this.grdTable.AllowUserToAddRows = false;
            this.grdTable.MultiSelect = false;
            this.grdTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grdTable.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grdTable.SetBounds(12, 12, 560, 300);
            this.grdTable.CellDoubleClick += new DataGridViewCellEventHandler(this.grdTable_CellDoubleClick);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "确定";
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.SetBounds(416, 322, 75, 25);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "取消";
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(497, 322, 75, 25);
            this.AcceptButton = this.btnOK;
            this.CancelButton = btnCancel;
            this.ClientSize = new System.Drawing.Size(584, 359);
            this.Controls.AddRange(new Control[] { this.grdTable, this.btnOK, btnCancel });
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new EventHandler(this.dlgShowTable_Load);
        }

        private void dlgShowTable_Load(object sender, EventArgs e)
        {
            this.Text = m_Title;
            this.grdTable.DataSource = m_tblSource;
            // Each bound column is matched against m_ayColumn without regard to case, the first
            // match wins, and that position picks the title. With m_ayColumn {"code","name"} and
            // m_ayTitle {"编码"}, column CODE shows as 编码, NAME keeps its own header, and every
            // other column is hidden.
            foreach (DataGridViewColumn col in this.grdTable.Columns)
            {
                int i = -1;
                for (int j = 0; j < m_ayColumn.Count && i < 0; j++)
                {
                    if (string.Compare(m_ayColumn[j], col.DataPropertyName, true) == 0)
                    {
                        i = j;
                    }
                }
                // Header clicks cannot reorder the rows, so the grid keeps the row order the
                // binding gives it.
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                col.Visible = m_ayColumn.Count == 0 || i >= 0;
                if (i >= 0 && i < m_ayTitle.Count)
                {
                    col.HeaderText = m_ayTitle[i];
                }
            }
        }

        private void grdTable_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 on the header row, and a double-click there must not close the
            // dialog.
            if (e.RowIndex >= 0)
            {
                this.btnOK.PerformClick();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty table has no current row, and then the dialog stays open.
            if (this.grdTable.CurrentRow == null)
            {
                return;
            }
            // This is the grid row position of the row that the double-click or the keyboard made
            // current.
            m_SelectedRow = this.grdTable.CurrentRow.Index;
            this.DialogResult = DialogResult.OK;
        }
    }
}
