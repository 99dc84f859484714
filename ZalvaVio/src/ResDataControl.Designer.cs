namespace ZalvaVio
{
    partial class ResDataControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ListView lstData;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.DataGridView grdData;
        private System.Windows.Forms.CheckBox chkFullRow;
        private System.Windows.Forms.ToolStripLabel toolStripLabel4;
        private System.Windows.Forms.ToolStripButton btnDataSort;
        private System.Windows.Forms.ToolStripButton btnDataFilter;
        private System.Windows.Forms.ToolStripButton btnDataAllTable;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton btnDataAutoCol;
        private System.Windows.Forms.ToolStripButton btnDataActiveRec;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnDataLast;
        private System.Windows.Forms.ToolStripButton btnDataNext;
        private System.Windows.Forms.ToolStripLabel lblDataPage;
        private System.Windows.Forms.ToolStripButton btnDataPrev;
        private System.Windows.Forms.ToolStripButton btnDataFirst;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnDataSelField;
        private System.Windows.Forms.ToolStripButton btnDataHideField;
        private System.Windows.Forms.ToolStripButton btnDataAllField;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.ToolStrip toolData;
        private System.Windows.Forms.ToolStripButton btnDataFullScreen;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ComboBox cmbQuery;
        private System.Windows.Forms.ComboBox cmbQueryFrom;
        private System.Windows.Forms.ComboBox cmbPage;
        private System.Windows.Forms.CheckBox chkQuery;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.lstData = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.grdData = new System.Windows.Forms.DataGridView();
            this.chkFullRow = new System.Windows.Forms.CheckBox();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.btnDataSort = new System.Windows.Forms.ToolStripButton();
            this.btnDataFilter = new System.Windows.Forms.ToolStripButton();
            this.btnDataAllTable = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDataAutoCol = new System.Windows.Forms.ToolStripButton();
            this.btnDataActiveRec = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDataLast = new System.Windows.Forms.ToolStripButton();
            this.btnDataNext = new System.Windows.Forms.ToolStripButton();
            this.lblDataPage = new System.Windows.Forms.ToolStripLabel();
            this.btnDataPrev = new System.Windows.Forms.ToolStripButton();
            this.btnDataFirst = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDataSelField = new System.Windows.Forms.ToolStripButton();
            this.btnDataHideField = new System.Windows.Forms.ToolStripButton();
            this.btnDataAllField = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnExit = new System.Windows.Forms.Button();
            this.toolData = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.btnDataFullScreen = new System.Windows.Forms.ToolStripButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cmbPage = new System.Windows.Forms.ComboBox();
            this.btnQuery = new System.Windows.Forms.Button();
            this.chkQuery = new System.Windows.Forms.CheckBox();
            this.cmbQuery = new System.Windows.Forms.ComboBox();
            this.cmbQueryFrom = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).BeginInit();
            this.toolData.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "字段内容";
            // 
            // lstData
            // 
            this.lstData.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lstData.FullRowSelect = true;
            this.lstData.GridLines = true;
            this.lstData.HideSelection = false;
            this.lstData.Location = new System.Drawing.Point(597, 184);
            this.lstData.Name = "lstData";
            this.lstData.Size = new System.Drawing.Size(236, 154);
            this.lstData.TabIndex = 6;
            this.lstData.UseCompatibleStateImageBehavior = false;
            this.lstData.View = System.Windows.Forms.View.Details;
            this.lstData.Visible = false;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "字段名称";
            // 
            // grdData
            // 
            this.grdData.AllowUserToAddRows = false;
            this.grdData.AllowUserToDeleteRows = false;
            this.grdData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdData.Location = new System.Drawing.Point(3, 39);
            this.grdData.MultiSelect = false;
            this.grdData.Name = "grdData";
            this.grdData.ReadOnly = true;
            this.grdData.RowTemplate.Height = 23;
            this.grdData.Size = new System.Drawing.Size(566, 397);
            this.grdData.TabIndex = 5;
            this.grdData.DataSourceChanged += new System.EventHandler(this.grdData_DataSourceChanged);
            this.grdData.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdData_CellDoubleClick);
            this.grdData.SelectionChanged += new System.EventHandler(this.grdData_SelectionChanged);
            // 
            // chkFullRow
            // 
            this.chkFullRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.chkFullRow.AutoSize = true;
            this.chkFullRow.Enabled = false;
            this.chkFullRow.Location = new System.Drawing.Point(239, 10);
            this.chkFullRow.Name = "chkFullRow";
            this.chkFullRow.Size = new System.Drawing.Size(80, 16);
            this.chkFullRow.TabIndex = 0;
            this.chkFullRow.Text = "整行选择";
            this.chkFullRow.UseVisualStyleBackColor = true;
            this.chkFullRow.CheckedChanged += new System.EventHandler(this.chkFullRow_CheckedChanged);
            // 
            // toolStripLabel4
            // 
            this.toolStripLabel4.Name = "toolStripLabel4";
            this.toolStripLabel4.Size = new System.Drawing.Size(0, 0);
            // 
            // btnDataSort
            // 
            this.btnDataSort.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataSort.Image = global::ZalvaVio.Properties.Resources.DataSort;
            this.btnDataSort.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataSort.Name = "btnDataSort";
            this.btnDataSort.Size = new System.Drawing.Size(23, 20);
            this.btnDataSort.Text = "排序";
            this.btnDataSort.Click += new System.EventHandler(this.btnDataSort_Click);
            // 
            // btnDataFilter
            // 
            this.btnDataFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataFilter.Image = global::ZalvaVio.Properties.Resources.DataFilter;
            this.btnDataFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataFilter.Name = "btnDataFilter";
            this.btnDataFilter.Size = new System.Drawing.Size(23, 20);
            this.btnDataFilter.Text = "过滤";
            this.btnDataFilter.Click += new System.EventHandler(this.btnDataFilter_Click);
            // 
            // btnDataAllTable
            // 
            this.btnDataAllTable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataAllTable.Image = global::ZalvaVio.Properties.Resources.DataAllTable;
            this.btnDataAllTable.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataAllTable.Name = "btnDataAllTable";
            this.btnDataAllTable.Size = new System.Drawing.Size(23, 20);
            this.btnDataAllTable.Text = "显示表的全部内容";
            this.btnDataAllTable.Click += new System.EventHandler(this.btnDataAllTable_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 23);
            // 
            // btnDataAutoCol
            // 
            this.btnDataAutoCol.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataAutoCol.Image = global::ZalvaVio.Properties.Resources.DataAutoCol;
            this.btnDataAutoCol.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataAutoCol.Name = "btnDataAutoCol";
            this.btnDataAutoCol.Size = new System.Drawing.Size(23, 20);
            this.btnDataAutoCol.Text = "压缩显示";
            this.btnDataAutoCol.Click += new System.EventHandler(this.btnDataAutoCol_Click);
            // 
            // btnDataActiveRec
            // 
            this.btnDataActiveRec.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataActiveRec.Image = global::ZalvaVio.Properties.Resources.DataActiveRec;
            this.btnDataActiveRec.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataActiveRec.Name = "btnDataActiveRec";
            this.btnDataActiveRec.Size = new System.Drawing.Size(23, 20);
            this.btnDataActiveRec.Text = "显示当前一条记录";
            this.btnDataActiveRec.Click += new System.EventHandler(this.btnDataActiveRec_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 23);
            this.toolStripSeparator3.Visible = false;
            // 
            // btnDataLast
            // 
            this.btnDataLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataLast.Image = global::ZalvaVio.Properties.Resources.DataLast;
            this.btnDataLast.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataLast.Name = "btnDataLast";
            this.btnDataLast.Size = new System.Drawing.Size(23, 20);
            this.btnDataLast.Text = "最后一页";
            this.btnDataLast.Click += new System.EventHandler(this.btnDataLast_Click);
            // 
            // btnDataNext
            // 
            this.btnDataNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataNext.Image = global::ZalvaVio.Properties.Resources.DataNext;
            this.btnDataNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataNext.Name = "btnDataNext";
            this.btnDataNext.Size = new System.Drawing.Size(23, 20);
            this.btnDataNext.Text = "下一页";
            this.btnDataNext.Click += new System.EventHandler(this.btnDataNext_Click);
            // 
            // lblDataPage
            // 
            this.lblDataPage.Margin = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.lblDataPage.Name = "lblDataPage";
            this.lblDataPage.Size = new System.Drawing.Size(27, 17);
            this.lblDataPage.Text = "0/0";
            this.lblDataPage.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // btnDataPrev
            // 
            this.btnDataPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataPrev.Image = global::ZalvaVio.Properties.Resources.DataPrev;
            this.btnDataPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataPrev.Name = "btnDataPrev";
            this.btnDataPrev.Size = new System.Drawing.Size(23, 20);
            this.btnDataPrev.Text = "前一页";
            this.btnDataPrev.Click += new System.EventHandler(this.btnDataPrev_Click);
            // 
            // btnDataFirst
            // 
            this.btnDataFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataFirst.Image = global::ZalvaVio.Properties.Resources.DataFirst;
            this.btnDataFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataFirst.Name = "btnDataFirst";
            this.btnDataFirst.Size = new System.Drawing.Size(23, 20);
            this.btnDataFirst.Text = "第一页";
            this.btnDataFirst.Click += new System.EventHandler(this.btnDataFirst_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 23);
            // 
            // btnDataSelField
            // 
            this.btnDataSelField.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataSelField.Image = global::ZalvaVio.Properties.Resources.DataSelField;
            this.btnDataSelField.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataSelField.Name = "btnDataSelField";
            this.btnDataSelField.Size = new System.Drawing.Size(23, 20);
            this.btnDataSelField.Text = "选择显示字段";
            this.btnDataSelField.Click += new System.EventHandler(this.btnDataSelField_Click);
            // 
            // btnDataHideField
            // 
            this.btnDataHideField.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataHideField.Image = global::ZalvaVio.Properties.Resources.DataHideField;
            this.btnDataHideField.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataHideField.Name = "btnDataHideField";
            this.btnDataHideField.Size = new System.Drawing.Size(23, 20);
            this.btnDataHideField.Text = "显示部分字段";
            this.btnDataHideField.Click += new System.EventHandler(this.btnDataHideField_Click);
            // 
            // btnDataAllField
            // 
            this.btnDataAllField.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataAllField.Image = global::ZalvaVio.Properties.Resources.DataAllField;
            this.btnDataAllField.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataAllField.Name = "btnDataAllField";
            this.btnDataAllField.Size = new System.Drawing.Size(23, 20);
            this.btnDataAllField.Text = "显示全部字段";
            this.btnDataAllField.Click += new System.EventHandler(this.btnDataAllField_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.Image = global::ZalvaVio.Properties.Resources.icon_exi;
            this.btnExit.Location = new System.Drawing.Point(1110, 3);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(28, 28);
            this.btnExit.TabIndex = 2;
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // toolData
            // 
            this.toolData.BackColor = System.Drawing.SystemColors.Control;
            this.toolData.Enabled = false;
            this.toolData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.btnDataAllField,
            this.btnDataHideField,
            this.btnDataSelField,
            this.toolStripSeparator2,
            this.btnDataFirst,
            this.btnDataPrev,
            this.lblDataPage,
            this.btnDataNext,
            this.btnDataLast,
            this.toolStripLabel2,
            this.toolStripSeparator3,
            this.btnDataFullScreen,
            this.btnDataActiveRec,
            this.btnDataAutoCol,
            this.toolStripSeparator4,
            this.btnDataAllTable,
            this.btnDataFilter,
            this.btnDataSort,
            this.toolStripLabel4});
            this.toolData.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolData.Location = new System.Drawing.Point(0, 0);
            this.toolData.Name = "toolData";
            this.toolData.Padding = new System.Windows.Forms.Padding(0, 4, 1, 0);
            this.toolData.Size = new System.Drawing.Size(230, 50);
            this.toolData.TabIndex = 1;
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(76, 17);
            this.toolStripLabel2.Text = "                 ";
            this.toolStripLabel2.Visible = false;
            // 
            // btnDataFullScreen
            // 
            this.btnDataFullScreen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataFullScreen.Image = global::ZalvaVio.Properties.Resources.DataFullScreen;
            this.btnDataFullScreen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataFullScreen.Name = "btnDataFullScreen";
            this.btnDataFullScreen.Size = new System.Drawing.Size(23, 20);
            this.btnDataFullScreen.Text = "全屏";
            this.btnDataFullScreen.Visible = false;
            this.btnDataFullScreen.Click += new System.EventHandler(this.btnDataFullScreen_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Controls.Add(this.cmbPage);
            this.panel2.Controls.Add(this.toolData);
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(230, 30);
            this.panel2.TabIndex = 4;
            this.panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
            // 
            // cmbPage
            // 
            this.cmbPage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPage.FormattingEnabled = true;
            this.cmbPage.Location = new System.Drawing.Point(205, 7);
            this.cmbPage.Name = "cmbPage";
            this.cmbPage.Size = new System.Drawing.Size(65, 20);
            this.cmbPage.TabIndex = 3;
            this.cmbPage.Visible = false;
            this.cmbPage.SelectedIndexChanged += new System.EventHandler(this.cmbPage_SelectedIndexChanged);
            // 
            // btnQuery
            // 
            this.btnQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnQuery.Image = global::ZalvaVio.Properties.Resources.searchFile;
            this.btnQuery.Location = new System.Drawing.Point(557, 6);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(24, 23);
            this.btnQuery.TabIndex = 8;
            this.toolTip1.SetToolTip(this.btnQuery, "查询数据");
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // chkQuery
            // 
            this.chkQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.chkQuery.AutoSize = true;
            this.chkQuery.Location = new System.Drawing.Point(587, 10);
            this.chkQuery.Name = "chkQuery";
            this.chkQuery.Size = new System.Drawing.Size(100, 16);
            this.chkQuery.TabIndex = 7;
            this.chkQuery.Text = "在结果中查询";
            this.chkQuery.UseVisualStyleBackColor = true;
            this.chkQuery.CheckedChanged += new System.EventHandler(this.chkQuery_Click);
            // 
            // cmbQuery
            // 
            this.cmbQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbQuery.FormattingEnabled = true;
            this.cmbQuery.Location = new System.Drawing.Point(431, 8);
            this.cmbQuery.Name = "cmbQuery";
            this.cmbQuery.Size = new System.Drawing.Size(120, 20);
            this.cmbQuery.TabIndex = 5;
            // 
            // cmbQueryFrom
            // 
            this.cmbQueryFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbQueryFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbQueryFrom.FormattingEnabled = true;
            this.cmbQueryFrom.Location = new System.Drawing.Point(325, 8);
            this.cmbQueryFrom.Name = "cmbQueryFrom";
            this.cmbQueryFrom.Size = new System.Drawing.Size(100, 20);
            this.cmbQueryFrom.TabIndex = 4;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 7;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 236F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 86F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 106F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 126F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 106F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.btnQuery, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnExit, 6, 0);
            this.tableLayoutPanel1.Controls.Add(this.chkFullRow, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.chkQuery, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmbQueryFrom, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmbQuery, 3, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1141, 36);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // ResDataControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grdData);
            this.Controls.Add(this.lstData);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ResDataControl";
            this.Size = new System.Drawing.Size(1141, 602);
            this.Load += new System.EventHandler(this.ResDataControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).EndInit();
            this.toolData.ResumeLayout(false);
            this.toolData.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
