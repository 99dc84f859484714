/*
 * Edits a table's sort order in a grid with a field column and a descending column. The caller
 * fills m_DataName, m_ayFields and the paired lists m_aySortFields and m_aySort before showing the
 * dialog. Load turns those lists into one grid row per sort field. OK rebuilds both lists from the
 * grid and closes with DialogResult.OK, while Cancel closes and leaves the lists as they were.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZalvaVio
{
    /// <summary>
    /// 排序: the sort fields of the table m_DataName, chosen from m_ayFields, in order, each with
    /// its direction (m_aySort: 0 ascending, 1 descending).
    /// </summary>
    public class dlgDataTableSort : Form
    {
        public string m_DataName = "";
        public List<string> m_ayFields = new List<string>();
        public List<string> m_aySortFields = new List<string>();
        public List<int> m_aySort = new List<int>();

        private DataGridView grdSort;

        public dlgDataTableSort()
        {
            this.grdSort = new DataGridView();
            Button btnOK = new Button();
            Button btnCancel = new Button();
            DataGridViewComboBoxColumn colField = new DataGridViewComboBoxColumn();
            DataGridViewCheckBoxColumn colDesc = new DataGridViewCheckBoxColumn();
            colField.Name = "colField";
            colField.HeaderText = "字段";
            colField.Width = 200;
            colDesc.Name = "colDesc";
            colDesc.HeaderText = "降序";
            colDesc.Width = 60;
            this.grdSort.Name = "grdSort";
            this.grdSort.Columns.AddRange(new DataGridViewColumn[] { colField, colDesc });
            this.grdSort.RowHeadersVisible = false;
            this.grdSort.SetBounds(12, 12, 300, 220);
            btnOK.Name = "btnOK";
            btnOK.Text = "确定";
            btnOK.SetBounds(156, 242, 75, 25);
            btnOK.Click += new EventHandler(this.btnOK_Click);
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(237, 242, 75, 25);
            this.CancelButton = btnCancel;
            this.ClientSize = new System.Drawing.Size(324, 279);
            this.Controls.AddRange(new Control[] { this.grdSort, btnOK, btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.dlgDataTableSort_Load);
        }

        private void dlgDataTableSort_Load(object sender, EventArgs e)
        {
            this.Text = "排序 - " + m_DataName;
            ((DataGridViewComboBoxColumn)this.grdSort.Columns[0]).Items.AddRange(m_ayFields.ToArray());
            // The loop stops at the shorter list, so three fields with two directions give two
            // rows. Only a direction of 1 ticks the box: a direction of 2 shows as ascending and
            // comes back as 0 on OK.
            for (int i = 0; i < m_aySortFields.Count && i < m_aySort.Count; ++i)
            {
                this.grdSort.Rows.Add(m_aySortFields[i], m_aySort[i] == 1);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Commits a cell that is still being edited, so a field picked or a box ticked just
            // before OK is read by the loop below.
            this.grdSort.EndEdit();
            // These are new lists rather than cleared ones, so a list the caller still holds keeps
            // its old values.
            m_aySortFields = new List<string>();
            m_aySort = new List<int>();
            foreach (DataGridViewRow row in this.grdSort.Rows)
            {
                // Skips rows with no field chosen, such as the empty row kept for new entries. A
                // field chosen twice is kept twice.
                if (row.Cells[0].Value != null && row.Cells[0].Value.ToString().Length > 0)
                {
                    m_aySortFields.Add(row.Cells[0].Value.ToString());
                    // A box that was never touched holds null, which counts as ascending (0).
                    m_aySort.Add(Convert.ToBoolean(row.Cells[1].Value ?? false) ? 1 : 0);
                }
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
