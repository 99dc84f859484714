/*
 * Lets the user tick which fields to show. The caller fills m_ayAllFields and m_aySelFields, and
 * Load lists every field, ticked when it is in m_aySelFields. OK replaces m_aySelFields with the
 * ticked items in list order and closes with DialogResult.OK. A selected field that is missing
 * from m_ayAllFields is dropped on OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZalvaVio
{
    /// <summary>
    /// 选择要显示的字段: lists m_ayAllFields with those in m_aySelFields checked; on OK
    /// m_aySelFields holds the checked fields in list order.
    /// </summary>
    public class frmComResSelectField : Form
    {
        public List<string> m_ayAllFields = new List<string>();
        public List<string> m_aySelFields = new List<string>();

        private CheckedListBox lstFields;

        public frmComResSelectField()
        {
            this.lstFields = new CheckedListBox();
            Button btnOK = new Button();
            Button btnCancel = new Button();
            this.lstFields.Name = "lstFields";
            this.lstFields.CheckOnClick = true;
            this.lstFields.SetBounds(12, 12, 260, 260);
            btnOK.Name = "btnOK";
            btnOK.Text = "确定";
            btnOK.SetBounds(116, 282, 75, 25);
            btnOK.Click += new EventHandler(this.btnOK_Click);
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(197, 282, 75, 25);
            // Enter runs btnOK_Click, which sets DialogResult itself because btnOK has none of its
            // own.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 319);
            this.Controls.AddRange(new Control[] { this.lstFields, btnOK, btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "选择字段";
            this.Load += new EventHandler(this.frmComResSelectField_Load);
        }

        private void frmComResSelectField_Load(object sender, EventArgs e)
        {
            foreach (string sField in m_ayAllFields)
            {
                // IndexOf matches exactly and is case-sensitive, so "Name" does not tick "NAME".
                this.lstFields.Items.Add(sField, m_aySelFields.IndexOf(sField) >= 0);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_aySelFields = new List<string>();
            // Ticked items come back in list order, not in the order of the old selection. A name
            // that is listed twice and ticked twice is added twice.
            foreach (object item in this.lstFields.CheckedItems)
            {
                m_aySelFields.Add(item.ToString());
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
