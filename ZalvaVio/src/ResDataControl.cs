/*
 * Browses a DataTable of query results one page at a time in a read-only grid, or shows the
 * current row as a name/value list. The Data setter keeps the caller's table as the original set
 * and points the current set at it; sorting and searching later replace the current set (sorting
 * also replaces the original) with new tables. InitPage works out the page count, and DispDataGrid
 * copies one page of the current set into a display table that the grid stays bound to. Selection
 * changes, paging and double clicks raise events for the host; sorting with no fields, and the
 * show-all button, ask the host to reload through RefreshData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using UtilModel;

namespace ZalvaVio
{
    /// <summary>
    /// 通用查询结果集浏览
    /// </summary>
    public partial class ResDataControl : UserControl
    {
        /// <summary>
        /// Read from the folder of the executing assembly on load; the search history is saved back
        /// to it after each search.
        /// </summary>
        private const string m_IniFileName = "DRATEMEXCom.ini";    //系统配置文件名
        /// <summary>
        /// At most this many search strings are loaded on start and written back after a new
        /// search.
        /// </summary>
        private const int m_QueryHisCount = 20;//查询语句记忆数N
        private string        m_TableTitle = "";                //数据表的标题
        private string        m_Connect;
        /// <summary>
        /// Page-relative index of the last row reported; DispDataGrid resets it to -1 so the next
        /// selection change always counts as new.
        /// </summary>
        private int           m_ActiveRowIndex=-1;              //数据集的有效记录号
        /// <summary>
        /// The current set that pages are cut from: the original, or a sorted or searched copy of
        /// it.
        /// </summary>
        private DataTable     m_tblRes;
        /// <summary>
        /// A schema clone of the current set, bound to the grid once and refilled in place on each
        /// page change.
        /// </summary>
        private DataTable     m_tblDisp = null;                 //用于显示的一页数据集(原始序列的子集)
        /// <summary>
        /// Returned by the Data getter. A search with "在结果中查询" unchecked starts from this table.
        /// </summary>
        private DataTable     m_tblResDefault;                  //用于存放原始序列,GetRows的序列或从数据库读入的序列
        private int           m_PageCount;                      //总页数
        private int           m_PageIndex;                      //当前页序号
        private int           m_PageSize = 50;                  //页大小
        /// <summary>
        /// Set false while code assigns cmbPage.SelectedIndex, so cmbPage_SelectedIndexChanged does
        /// not redraw the page a second time.
        /// </summary>
        private bool          m_PageEvent = true;
        private bool          m_QueryInResult = false;          //是否在结果集中查询
        private List<string>  m_aySortField = new List<string>();
        /// <summary>
        /// Parallel to m_aySortField; a value of 1 means descending, and any other value means
        /// ascending.
        /// </summary>
        private List<int>     m_aySort      = new List<int>();
        /// <summary>
        /// Names of grid columns that the "显示部分字段" button hides; null until a table is assigned.
        /// </summary>
        private List<string>  m_ayHideColumn;                   //不可见的列清单
        private string m_AppPath="";      //程序路径

        //弹出详细信息的窗口事件
        public event EventHandler DataRowIndexChanged;
        public event EventHandler DataSelected;
        public event EventHandler OnExit;
        public event EventHandler OnFullWindow;
        public event EventHandler OnResDataFilter;    //请求调用方过滤一些数据,以支持动态按主从关系过滤
        public event EventHandler RefreshData;        //从数据库重新加载数据的事件

        public ResDataControl()
        {
            InitializeComponent();

        }

        /// <summary>
        /// The grid and the single-record list fill the same area, and only one is visible at a
        /// time. The paging buttons, page combo and page label are hidden here, so paging is left
        /// to the host through GotoPage and the PageIndex/PageCount properties.
        /// </summary>
        private void ResDataControl_Load(object sender, EventArgs e)
        {
            grdData.Dock = DockStyle.Fill;
            lstData.Dock = DockStyle.Fill;
            grdData.Visible = true;
            lstData.Visible = false;
            btnExit.Visible = false;
            m_AppPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            //
            //加载历史查询语句
            //
            IniFile ini = new IniFile(m_AppPath + "\\" + m_IniFileName);
            // The history count is capped at m_QueryHisCount, and empty entries are skipped. For
            // example, QueryCount=25 loads Query0..Query19 at most.
            int iCount = ini.ReadInteger("THComRes", "QueryCount",0);
            for (int i = 0; i < iCount && i < m_QueryHisCount; ++i)
            {
                string sKey = string.Format("Query{0}", i);
                string s = ini.ReadString("THComRes", sKey, "");
                if (s.Length > 0)
                {
                    this.cmbQuery.Items.Add(s);
                }
            }
            //
            //除去一部分非基本的按钮,以便被控件内嵌
            //
            btnDataFirst.Visible = false;
            btnDataPrev.Visible  = false;
            btnDataNext.Visible  = false;
            btnDataLast.Visible  = false;
            cmbPage.Visible      = false;
            lblDataPage.Visible  = false;
        }

        public Boolean ShowExit
        {
            get { return btnExit.Visible; }
            set { btnExit.Visible = value; }
        }
        //
        //属性：表的标题
        //
        public string TableTitle
        {
            get{ return m_TableTitle;     }
            set{ m_TableTitle = value;    }
        }
        /// <summary>
        /// 连接字符串
        /// </summary>
        public string ConnectString
        {
            get
            {
                return m_Connect;
            }
            set
            {
                m_Connect = value;
            }
        }
         //
        //属性：是否显示过滤按钮
        //
        public Boolean DataFilter
        {
            get { return btnDataFilter.Visible; }
            set { btnDataFilter.Visible = value; }
        }   
        //
        //属性：是否显示全屏按钮
        //
        public Boolean FullWindow
        {
            get { return btnDataFullScreen.Visible; }
            set { btnDataFullScreen.Visible = value; }
        }   
        //
        //属性：页大小
        //
        public int PageSize
        {
            // The setter only stores the value; it takes effect at the next InitPage, which runs
            // when a table is assigned or a search succeeds.
            get{ return m_PageSize;     }
            set{ m_PageSize = value;    }
        }
        //
        //属性：总页数
        //
        public int PageCount
        {
            // The PageCount and PageIndex setters change paging state without redrawing; the
            // change shows at the next DispDataGrid.
            get { return m_PageCount; }
            set { m_PageCount= value; }
        }
        //
        //属性：当前页序号
        //
        public int PageIndex
        {
            get { return m_PageIndex; }
            set { m_PageIndex = value; }
        }
        /// <summary>
        /// 当前选中单元格所在的行控件
        /// </summary>
        public DataGridViewRow CurrentRow 
        { 
            get {   return grdData.CurrentRow;   }   
        }
  
        /// <summary>
        /// 当前选中单元格控件
        /// </summary>
        public DataGridViewCell CurrentCell
        { 
            get { return grdData.CurrentCell; }
        }
  
        /// <summary>
        /// 当前选中单元格的数据列名称
        /// </summary>
        public string CurrentColumnName
        {
            get
            {
                string sName = "";
                try
                {
                    DataGridViewCell oCell = this.CurrentCell;
                    if (oCell != null)
                    {
                        int iIndex = oCell.ColumnIndex;
                        // Grid column i is taken to be column i of m_tblRes, as grdData's columns
                        // come from a schema clone of that table. Any failure returns an empty
                        // name.
                        if (m_tblRes != null && iIndex >= 0 && iIndex < m_tblRes.Columns.Count)
                        {
                            sName = m_tblRes.Columns[iIndex].ColumnName;
                        }
                    }
                }
                catch(Exception)
                {
                }
                return sName;
            }
        }
        /// <summary>
        /// 当前选中单元格所在的数据表的行下标
        /// </summary>
        public int CurrentDataRowIndex
        { 
           get
           {
               int iIndex = -1;
               if (this.CurrentRow != null)
               {
                   // This is the row index within the current page table, not within the whole
                   // result set, also when the grid is sorted by a column header.
                   iIndex = ((DataTable)grdData.DataSource).Rows.IndexOf(this.CurrentDataRow);
               }
               return iIndex;
           }
        }

        /// <summary>
        /// 当前选中单元格所在的数据行
        /// </summary>
        public DataRow CurrentDataRow
        { 
            get 
            {
                DataRow oRow = null;
                if (this.CurrentRow != null)
                {
                    // The row of the displayed page table that the grid row shows, also when the
                    // grid is sorted by a column header.
                    oRow = ((DataRowView)this.CurrentRow.DataBoundItem).Row;
                }              
                return oRow;
            }
        }

        /// <summary>
        /// 获取或指定是否启用整行选择
        /// </summary>
        public bool FullRowSelect
        {
            get
            {
                // The result is true when the box is checked, or whenever more than one cell is
                // selected.
                bool bFull = this.chkFullRow.Checked;
                if (bFull == true)
                {
                    return bFull;
                }
                //多个单元格被选中时，不管是否勾选“整行选择”，
                //均视为真
                try
                {
                    if (this.grdData.SelectedCells.Count > 1)
                    {
                            bFull = true;
                    }
                }
                catch (System.Exception)
                {
                }

                return bFull;

            }
            set
            {
                // Setting Checked raises CheckedChanged only when the value changes, so the
                // selection mode is also set directly below to hold in every case.
                chkFullRow.Checked = value;//勾选chkFullRow是为了利用其chkFullRow_CheckedChanged事件成员
                if (chkFullRow.Checked == false)
                {
                    grdData.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                }
                else
                {
                    grdData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                }
 
            }
        }

        /// <summary>
        /// 从DataGridView中所有被选择行的一个有效的集合（当前查询页）
        /// </summary>
        public DataGridViewSelectedRowCollection SelectedRows
        {
            get { return this.grdData.SelectedRows; }
        }

        private void chkFullRow_CheckedChanged(object sender, EventArgs e)
        {
            if (chkFullRow.Checked == false)
            {
                grdData.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            }
            else
            {
                grdData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            }
        }

        /// <summary>
        /// Shows every grid column, but leaves m_ayHideColumn as it is, so "显示部分字段" can restore the
        /// hidden set later.
        /// </summary>
        private void btnDataAllField_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < grdData.ColumnCount; ++i)
            {
                grdData.Columns[i].Visible = true;
            }
            this.btnDataAllField.Checked = true;
            this.btnDataAllField.CheckState = CheckState.Checked;
            this.btnDataHideField.Checked = false;
            this.btnDataHideField.CheckState = CheckState.Unchecked;
            //将当前记录在上方的浮动控件列表中显示
            FillActiveRecord();
        }

        private void btnDataHideField_Click(object sender, EventArgs e)
        {
            string sName;
            for (int i = 0; i < grdData.ColumnCount; ++i)
            {
                sName = grdData.Columns[i].Name;
                // With no hide list yet, every column becomes visible.
                if (m_ayHideColumn != null && m_ayHideColumn.IndexOf(sName) >= 0)
                {
                    grdData.Columns[i].Visible = false;
                }
                else
                {
                    grdData.Columns[i].Visible = true;
                }
            }
            this.btnDataAllField.Checked = false;
            this.btnDataAllField.CheckState = CheckState.Unchecked;
            this.btnDataHideField.Checked = true;
            this.btnDataHideField.CheckState = CheckState.Checked;
            //将当前记录在上方的浮动控件列表中显示
            FillActiveRecord();
        }

        /// <summary>
        /// The dialog gets all column names of the current set and those not hidden now. On OK the
        /// hide list is rebuilt as all names minus the chosen ones. For example, with columns A, B,
        /// C and A, C chosen, the hide list becomes [B].
        /// </summary>
        private void btnDataSelField_Click(object sender, EventArgs e)
        {
            List<string> ayAll = new List<string>();
            List<string> ayCur = new List<string>();
            //
            //获取全部或当前显示字段
            //
            for (int i = 0; i < m_tblRes.Columns.Count; ++i)
            {
                string sName = m_tblRes.Columns[i].ColumnName;
                ayAll.Add(sName);
                if (m_ayHideColumn == null || m_ayHideColumn.IndexOf(sName) < 0)
                {
                    ayCur.Add(sName);
                }
            }
            //
            //在对话框中选择要显示的字段
            //
            frmComResSelectField dlgS = new frmComResSelectField();
            dlgS.m_ayAllFields = ayAll;
            dlgS.m_aySelFields = ayCur;
            DialogResult result = dlgS.ShowDialog();
            dlgS.Dispose();
            if (result != DialogResult.OK)
            {
                return;
            }
            //
            //对话框选择确认为OK
            //重置隐藏字段清单
            //
            m_ayHideColumn = new List<string>();
            List<string> aySelFields = dlgS.m_aySelFields;
            for (int i = 0; i < ayAll.Count; ++i)
            {
                string sName = ayAll[i];
                if (aySelFields.IndexOf(sName) < 0)
                {
                    m_ayHideColumn.Add(sName);
                }
            }
            //
            //设定界面隐藏字段
            //
            for (int i = 0; i < grdData.ColumnCount; ++i)
            {
                if (m_ayHideColumn.IndexOf(grdData.Columns[i].Name) >= 0)
                {
                    grdData.Columns[i].Visible = false;
                }
                else
                {
                    grdData.Columns[i].Visible = true;
                }
            }
            // The two field buttons act as a pair: the partial-field button is checked only when
            // at least one column is hidden.
            if (m_ayHideColumn.Count > 0)
            {
                this.btnDataAllField.Checked = false;
                this.btnDataAllField.CheckState = CheckState.Unchecked;
                this.btnDataHideField.Checked = true;
                this.btnDataHideField.CheckState = CheckState.Checked;
            }
            else
            {
                this.btnDataAllField.Checked = true;
                this.btnDataAllField.CheckState = CheckState.Checked;
                this.btnDataHideField.Checked = false;
                this.btnDataHideField.CheckState = CheckState.Unchecked;
            }
        }

        private void btnDataFirst_Click(object sender, EventArgs e)
        {
            m_PageIndex = 0;
            DispDataGrid(true);
        }

        /// <summary>
        /// There is no bound check here; DispDataGrid disables Prev and First on page 0 and Next
        /// and Last on the last page.
        /// </summary>
        private void btnDataPrev_Click(object sender, EventArgs e)
        {
            m_PageIndex --;
            DispDataGrid(true);
        }

        private void btnDataNext_Click(object sender, EventArgs e)
        {
            m_PageIndex ++;  
            DispDataGrid(true);
        }

        private void btnDataLast_Click(object sender, EventArgs e)
        {
            m_PageIndex = m_PageCount - 1;
            DispDataGrid(true);
        }

        private void cmbPage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reacts only to user picks; the code that sets SelectedIndex turns m_PageEvent off
            // around its assignment.
            if (cmbPage.SelectedIndex >= 0 && m_PageEvent == true)
            {
                m_PageIndex = cmbPage.SelectedIndex;
                DispDataGrid(true);
            }
        }

        //
        //窗口控件的内部消息
        //
        private void grdData_SelectionChanged(object sender, EventArgs e)
        {
            // Raises DataRowIndexChanged and refreshes the record list only when the page-relative
            // row index differs from the last one reported. Any exception from the handlers,
            // including when none are attached, is swallowed.
            if (grdData.CurrentRow != null)
            {
                int i = grdData.CurrentRow.Index; //当前页记录的下标
                if (m_ActiveRowIndex != i)
                {
                    m_ActiveRowIndex = i;
                    try
                    {
                        DataRowIndexChanged(this, new EventArgs());
                    }
                    catch (Exception)
                    {
                    }
                    //将当前记录在上方的浮动控件列表中显示
                    FillActiveRecord();
                }
            }
        }

        //
        //初始化分页的有关参数
        //
        private void InitPage()
        {
            m_PageIndex = 0;
            // The page count is rounded up. For example, with 120 rows and a page size of 50 it is
            // ceil(2.4) = 3; with 0 to 50 rows it is 1.
            int iLast = m_tblRes.Rows.Count;
            if (iLast <= m_PageSize)
            {
                m_PageCount = 1;
            }
            else
            {
                m_PageCount = (int)Math.Ceiling((double)iLast / m_PageSize);
            }
            // Fills cmbPage with one "第n页" entry per page and selects page 1 without drawing it.
            // Rows reach the grid only when DispDataGrid runs later.
            m_PageEvent = false;//暂时关闭选择改变事件
            cmbPage.Items.Clear();
            for (int i = 0; i < m_PageCount; ++i)
            {
                cmbPage.Items.Add(string.Format("第{0}页", i + 1));
            }
            cmbPage.SelectedIndex = 0;
            m_PageEvent = true;//打开选择页改变事件
        }
        //
        //对数据集索引
        //1.将原始数据集备份到m_tblResDefault
        //2.排序m_tblResDefault生成一个新的数据集到m_tblRes
        //3.在新数据集m_tblRes中刷新分页信息,总是跳转到第一页，确保在第一页中重新设置数据集的查看条件
        //
        public void SetDataSort(List<string> aySortField,List<int> aySort)
        {
            // The lists are stored by reference, so GetDataSort hands back these same objects.
            m_aySortField = aySortField;
            m_aySort      = aySort;
            string sSortCriteria = "";
            // Builds a DataView sort string, pairing fields with directions up to the shorter
            // list. For example, ["Name","Age"] with [0,1] gives "Name,Age DESC".
            for (int i = 0; i < aySortField.Count && i < aySort.Count; ++i)
            {
                string s = aySortField[i];
                if (aySort[i] == 1)
                {
                    s += " DESC";
                }
                if (sSortCriteria.Length == 0)
                {
                    sSortCriteria = s;
                }
                else
                {
                    sSortCriteria += "," + s;
                }
            }
            if (sSortCriteria.Length > 0)
            {
                //
                //按要求提取子集
                //
                m_tblResDefault.DefaultView.Sort = sSortCriteria;
                // ToTable makes a new, sorted table, so the sort lives in the data itself, and the
                // Data getter returns this sorted copy.
                m_tblResDefault = m_tblResDefault.DefaultView.ToTable();
                //
                //按数据集重新建立分页索引
                //
                m_tblRes.DefaultView.Sort = sSortCriteria;
                // The current set (perhaps a search result) is sorted the same way, so a search
                // keeps its rows in the new order.
                m_tblRes = m_tblRes.DefaultView.ToTable();

                // Draws page 1 again. Page 0 is always in range, since the page count is at least
                // 1.
                GotoPage(0, 0, 0);
            }
            else
            {
                // With no sort fields, the control does not restore an unsorted order itself; it
                // asks the host to reload.
                RefreshData(this, new EventArgs());//调用事件，通知宿主窗体重新从数据库加载数据
            }
        }
        //
        //获取数据集的当前排序方式
        //
        public void GetDataSort(out List<string> aySortField, out List<int> aySort)
        {
            // These are the stored lists themselves; changing them changes this control's sort
            // state.
            aySortField = m_aySortField;
            aySort = m_aySort;
        }
        //
        //设置/读取数据集
        //
        public DataTable Data
        {
            get
            {
                return m_tblResDefault;
            }
            set
            {
                // Assigning a table resets the sort state and points both the original and the
                // current set at the same table.
                m_tblResDefault = value;
                m_tblRes = value;
                m_aySortField = new List<string>();
                m_aySort      = new List<int>();

                // A null or empty table disables the toolbar, grid and full-row box, and unbinds
                // the grid.
                if (m_tblRes != null && m_tblRes.Rows.Count > 0)
                {
                    m_ActiveRowIndex = 0;
                    this.toolData.Enabled = true;
                    this.grdData.Enabled = true;
                    this.chkFullRow.Enabled = true;
                    m_tblDisp = new DataTable();
                    try
                    {
                        // Clone copies only the schema. Binding it makes the grid build one column
                        // per table column, in the same order, and raises DataSourceChanged.
                        m_tblDisp = m_tblRes.Clone();
                        grdData.DataSource = m_tblDisp;
                        //
                        //对于BLOB（二进制字段），在此不可见
                        //
                        m_ayHideColumn = new List<string>();
                        this.cmbQueryFrom.Items.Clear();
                        this.cmbQueryFrom.Items.Add("(全部)");
                        // Byte-array columns start hidden. Every column is also added to the
                        // search field list after the "(全部)" entry, so combo index i+1 names table
                        // column i.
                        for (int i = 0; i < m_tblRes.Columns.Count; ++i)
                        {
                            if (m_tblRes.Columns[i].DataType == typeof(byte[]))
                            {
                                grdData.Columns[i].Visible = false;
                                m_ayHideColumn.Add(m_tblRes.Columns[i].ColumnName);
                            }
                            //
                            //加入查询字段
                            //
                            this.cmbQueryFrom.Items.Add(m_tblRes.Columns[i].ColumnName);
                        }
                        // Index 0, "(全部)", makes btnQuery_Click search every string column.
                        this.cmbQueryFrom.SelectedIndex = 0;

                        //按隐藏字段的情况设置按钮状态
                        if (m_ayHideColumn.Count > 0)
                        {
                            this.btnDataAllField.Checked = false;
                            this.btnDataAllField.CheckState = CheckState.Unchecked;
                            this.btnDataHideField.Checked = true;
                            this.btnDataHideField.CheckState = CheckState.Checked;
                        }
                        else
                        {
                            this.btnDataAllField.Checked = true;
                            this.btnDataAllField.CheckState = CheckState.Checked;
                            this.btnDataHideField.Checked = false;
                            this.btnDataHideField.CheckState = CheckState.Unchecked;
                        }
                        //
                        //初始化页大小
                        //
                        InitPage();
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    m_ActiveRowIndex = -1;
                    this.toolData.Enabled = false;
                    this.grdData.Enabled = false;
                    this.chkFullRow.Enabled = false;
                    m_tblDisp = null;
                    grdData.DataSource = null;
                }
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            try
            {
                OnExit(this, new EventArgs());
            }
            catch (Exception)
            {
            }
        }

        private void btnDataFullScreen_Click(object sender, EventArgs e)
        {
            OnFullWindow(this, new EventArgs());
        }

        private void btnDataActiveRec_Click(object sender, EventArgs e)
        {
            // Toggles between the page grid and the one-record list, and swaps the button icon and
            // tooltip to match.
            if (this.lstData.Visible == true)//从当前一条记录方式切换到全页
            {
                this.grdData.Visible = true;
                this.lstData.Visible = false;
                btnDataActiveRec.Image = global::ZalvaVio.Properties.Resources.DataActiveRec;
                btnDataActiveRec.ToolTipText = "显示当前记录";
            }
            else//从全页切换到当前一条记录方式
            {
                this.grdData.Visible = false;
                this.lstData.Visible = true;
                btnDataActiveRec.Image = global::ZalvaVio.Properties.Resources.DataAllRec;
                btnDataActiveRec.ToolTipText = "显示整页记录";
                FillActiveRecord();
            }
        }
        //
        //从当前单元格转到指定的页
        //
        public void GotoPage(int iPageIndex, int iRowIndex, int iCellIndex)
        {
            // A page index outside 0..PageCount-1 does nothing.
            if (iPageIndex >= 0 && iPageIndex < m_PageCount)
            {
                this.m_PageIndex = iPageIndex;
                // Page 0 redraws with events and then sets the current cell. The row index is not
                // checked here, only the cell index.
                if (iPageIndex == 0)
                {
                    DispDataGrid(true);
                    if (iCellIndex >= 0 && iCellIndex < grdData.ColumnCount)
                    {
                        grdData.CurrentCell = grdData.Rows[iRowIndex].Cells[iCellIndex];
                    }
                }
                else
                {
                    // Other pages redraw without events, then raise DataRowIndexChanged before
                    // selecting the row. An out-of-range cell index falls back to column 0.
                    DispDataGrid(false);
                    try
                    {
                        DataRowIndexChanged(this, new EventArgs());
                    }
                    catch (Exception)
                    {
                    }
                    if (iRowIndex >= 0 && iRowIndex < grdData.Rows.Count)
                    {
                        grdData.Rows[iRowIndex].Selected = true;
                        if (iCellIndex >= 0 && iCellIndex < grdData.ColumnCount)
                        {
                            grdData.CurrentCell = grdData.Rows[iRowIndex].Cells[iCellIndex];
                        }
                        else
                        {
                            grdData.CurrentCell = grdData.Rows[iRowIndex].Cells[0];
                        }
                    }
                    //
                    //将当前记录在上方的浮动控件列表中显示
                    //
                    FillActiveRecord();
                }
            }
        }

        /// <summary>
        /// 显示该表的全部数据
        /// </summary>
        private void btnDataAllTable_Click(object sender, EventArgs e)
        {
            RefreshData(this, new EventArgs());//调用事件，通知宿主窗体重新从数据库加载数据
        }

        /// <summary>
        /// 转义过滤表达式中LIKE的值
        /// </summary>
        private static string EscapeLikeValue(string sValue)
        {
            // Escapes a value for a DataColumn LIKE pattern: the wildcards '*' and '%' and the
            // bracket characters are wrapped in brackets, and a single quote is doubled for the
            // string literal. For example, "50%" becomes "50[%]", and "O'Neil" becomes "O''Neil".
            StringBuilder sb = new StringBuilder();
            foreach (char ch in sValue)
            {
                switch (ch)
                {
                    case '[':
                    case ']':
                    case '*':
                    case '%':
                        sb.Append('[').Append(ch).Append(']');
                        break;
                    case '\'':
                        sb.Append("''");
                        break;
                    default:
                        sb.Append(ch);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 执行条件查询
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            string sQuery = "";
            int iSel = cmbQueryFrom.SelectedIndex;
            try
            {
                //
                //执行数据查询，结果集放在m_tblRes中
                //
                DataTable tblRes = m_tblResDefault.Clone();
                // An empty or blank search box returns at once, so neither the search nor the
                // history update runs.
                if (cmbQuery.Text.Trim().Length == 0)
                {
                    return;
                }
                //
                //如果在结果集中查询则从上次的查询结果集中查找
                //否则从最原始的结果集中查询,这样将会放弃上次查询所做的限制
                //
                DataTable dtb = (m_QueryInResult==false?m_tblResDefault:m_tblRes);
                List<string> ayKeys = null;
                // The text is split into keywords only when it has a space after its first
                // character; a leading space alone keeps it as one keyword.
                if (cmbQuery.Text.IndexOf(' ') > 0)
                {
                    //有空格，为多个查询关键词
                    ayKeys = myUtil.SpliteRowData(cmbQuery.Text);
                }
                else
                {
                    //无空格，为单一的查询关键词
                    ayKeys = new List<string>();
                    ayKeys.Add(cmbQuery.Text);
                }

                DataRow[] rows;
                // For a chosen field, the column is converted to text and every keyword must
                // appear in it. For example, keys "ab cd" on column Name give "Convert(Name,
                // 'System.String') like '%ab%' And Convert(Name, 'System.String') like '%cd%'".
                if (iSel >= 1) //指定字段中查询
                {
                    // Converted to text so that a numeric or date column can be searched with like.
                    string sColumn = "Convert(" + cmbQueryFrom.Text + ", 'System.String')";
                    for (int i = 0; i < ayKeys.Count; ++i)
                    {
                        string sKey = EscapeLikeValue(ayKeys[i].Trim());
                        if (sKey.Length > 0)
                        {
                            if (sQuery.Length == 0)
                            {
                                sQuery = sColumn + " like '%" + sKey + "%'";
                            }
                            else
                            {
                                sQuery += " And " + sColumn + " like '%" + sKey + "%'";
                            }
                        }
                    }
                    rows = dtb.Select(sQuery);
                }
                else //全部字符类型的字段中查询
                {
                    // For "(全部)", only string columns are used. All keywords must appear in one
                    // column, and the columns are joined with Or. For example, with columns Name
                    // and Addr: "(Name like '%ab%' And Name like '%cd%') Or (Addr like '%ab%' And
                    // Addr like '%cd%')".
                    for (int i = 0; i < m_tblResDefault.Columns.Count; ++i)
                    {
                        if (m_tblResDefault.Columns[i].DataType == typeof(String))
                        {
                            string sColumn = m_tblResDefault.Columns[i].ColumnName;
                            string sTemp = "";
                            for (int j = 0; j < ayKeys.Count; ++j)
                            {
                                string sKey = EscapeLikeValue(ayKeys[j].Trim());
                                if (sKey.Length > 0)
                                {
                                    if (sTemp.Length == 0)
                                    {
                                        sTemp = sColumn + " like '%" + sKey + "%'";
                                    }
                                    else
                                    {
                                        sTemp += " And " + sColumn + " like '%" + sKey + "%'";
                                    }
                                }
                            }
                            if (sTemp.Length > 0)
                            {
                                if (sQuery.Length == 0)
                                {
                                    sQuery = "(" + sTemp + ")";
                                }
                                else
                                {
                                    sQuery += " Or (" + sTemp + ")";
                                }
                            }
                        }
                    }
                    rows = dtb.Select(sQuery);
                }

                // Matching rows are copied into a new table shaped like the original, and that
                // table becomes the current set; m_tblResDefault is not changed. Paging is reset,
                // and page 1 is shown with events. With no match, a message is shown, and the
                // current set stays as it was.
                if (rows != null && rows.Length > 0)//有匹配的查询结果
                {
                    for (int i = 0; i < rows.Length; ++i)
                    {
                        tblRes.ImportRow(rows[i]);
                    }
                    //启用查询集
                    m_tblRes = tblRes;
                    //重置分页信息
                    InitPage();
                    //显示新的查询集的第一页,并通知有关事件处理
                    DispDataGrid(true);

                }
                else
                {
                    //未查询到指定的信息
                    myUtil.InformationMessage("无符合条件的记录", "查询");
                }
            }
            catch (Exception)
            {
            }
            //
            //记录查询历史
            //
            string sThis = this.cmbQuery.Text;
            // This runs after every non-blank search, whether or not it found rows or threw an
            // error.
            IniFile ini = new IniFile(m_AppPath + "\\" + m_IniFileName);
            bool bExist = false;//已有的查询语句
            // The match is case-insensitive, so "abc" and "ABC" count as one history entry, and a
            // repeated search is not moved to the front.
            for (int i = 0; i < this.cmbQuery.Items.Count; ++i)
            {
                if (string.Compare(this.cmbQuery.Items[i].ToString(), sThis, true) == 0)
                {
                    bExist = true;
                    break;
                }
            }
            if (bExist == false)
            {
                // A new search goes to the top. Only the first m_QueryHisCount entries and their
                // count are written, though the combo may hold more in this session.
                this.cmbQuery.Items.Insert(0, sThis);
                //保存查询历史
                int j = 0;
                for (int i = 0; i < this.cmbQuery.Items.Count && i < m_QueryHisCount; ++i)
                {
                    string sKey = string.Format("Query{0}", i);
                    ini.WriteString("ThComRes", sKey, this.cmbQuery.Items[i].ToString());
                    ++j;
                }
                ini.WriteInteger("ThComRes", "QueryCount", j);
            }
        }

        private void chkQuery_Click(object sender, EventArgs e)
        {
            // This runs on CheckedChanged, so m_QueryInResult follows the box state for the next
            // search.
            this.m_QueryInResult = this.chkQuery.Checked;
        }

        private void grdData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataSelected(this, new EventArgs());
            }
            catch (Exception)
            {
            }

        }

        private void btnDataSort_Click(object sender, EventArgs e)
        {
            // The dialog gets the column names of the original set and the current sort lists,
            // which it may change in place.
            dlgDataTableSort dlgS = new dlgDataTableSort();
            dlgS.m_DataName = m_TableTitle;
            dlgS.m_ayFields = new List<string>();
            foreach (DataColumn col in m_tblResDefault.Columns)
            {
                dlgS.m_ayFields.Add(col.ColumnName);
            }
            dlgS.m_aySortFields = this.m_aySortField;
            dlgS.m_aySort = this.m_aySort;
            if (dlgS.ShowDialog() == DialogResult.OK)
            {
                // SetDataSort already redraws page 1 when there are sort fields; the GotoPage that
                // follows redraws it once more.
                SetDataSort(dlgS.m_aySortFields, dlgS.m_aySort);
                //
                //刷新显示
                //
                GotoPage(0, 0, 0);
            }
            dlgS.Dispose();
        }

        private void btnDataFilter_Click(object sender, EventArgs e)
        {
            OnResDataFilter(this, new EventArgs());
        }

        /// <summary>
        /// 压缩列宽度
        /// </summary>
        private void btnDataAutoCol_Click(object sender, EventArgs e)
        {
            // Sizes all grid columns to their content, including hidden ones, using the grid's
            // default resize mode.
            grdData.AutoResizeColumns();
        }
        //
        //填充当前记录
        //
        private void FillActiveRecord()
        {
            this.lstData.Items.Clear();
            ListViewItem oItem;
            DataRow oRow;
            int i;
            string sName,sValue;

            // Reads the data row behind the grid's current row, so the list matches the grid
            // selection; it stays empty when no row is current.
            oRow = this.CurrentDataRow;
            if (oRow == null)
            {
                return;
            }
            // Only visible grid columns are listed, so hidden and byte-array columns do not
            // appear. DBNull values show as an empty string.
            for (i = 0; i < grdData.ColumnCount; ++i)
            {
                sName = grdData.Columns[i].Name;
                if (grdData.Columns[i].Visible == false)
                {
                    continue;
                }
                oItem = new ListViewItem(sName);
                if (Convert.IsDBNull(oRow[sName]) == false)
                {
                    sValue = oRow[sName].ToString();
                }
                else
                {
                    sValue = "";
                }
                oItem.SubItems.Add(sValue);
                this.lstData.Items.Add(oItem);
            }
            lstData.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        /// <summary>
        /// Always switches back to grid view before drawing the page.
        /// </summary>
        private void DispDataGrid(Boolean bEventRowIndexChanged = true)
        {
            int i, j;
            grdData.Visible = true;
            this.lstData.Visible = false;
            btnDataActiveRec.Image = global::ZalvaVio.Properties.Resources.DataActiveRec;
            btnDataActiveRec.ToolTipText = "显示当前记录";
            // Resetting this makes the next selection change report a new row, even if it lands at
            // the same index as before.
            this.m_ActiveRowIndex = -1;//要求第一行当前突出显示，并与调用的UserControl协同
            m_tblDisp.Rows.Clear();
            j = 0;
            // Copies up to m_PageSize rows, starting at m_PageIndex*m_PageSize. For example, page
            // index 2 of 120 rows with size 50 copies rows 100..119.
            for (i = m_PageIndex * m_PageSize; i < m_tblRes.Rows.Count; ++i)
            {
                m_tblDisp.ImportRow(m_tblRes.Rows[i]);
                j++;
                if (j >= m_PageSize)
                {
                    break;
                }
            }
            //
            //启用或屏蔽相应的动作
            //
            btnDataFirst.Enabled = true;
            btnDataPrev.Enabled  = true;
            btnDataNext.Enabled  = true;
            btnDataLast.Enabled  = true;
            if (m_PageIndex == 0)
            {
                btnDataFirst.Enabled = false;
                btnDataPrev.Enabled  = false;
            }
            // On a single page, both this test and the page-0 test hold, so all four paging
            // buttons are disabled.
            if (m_PageIndex >= m_PageCount - 1)
            {
                btnDataNext.Enabled  = false;
                btnDataLast.Enabled  = false;
            }
            lblDataPage.Text = string.Format("{0}/{1}", m_PageIndex + 1, m_PageCount);
            // The guard keeps cmbPage_SelectedIndexChanged from calling back into this method.
            m_PageEvent = false;//暂时关闭选择改变事件
            cmbPage.SelectedIndex = m_PageIndex;
            m_PageEvent = true;//重新打开选择页改变事件
            // The grid is bound to the same m_tblDisp object again, and Refresh repaints it with
            // the new rows.
            grdData.DataSource = m_tblDisp;
            grdData.Refresh();
            // GotoPage passes false for pages after the first, raising the event itself once it
            // has picked the row.
            if (bEventRowIndexChanged == true)
            {
                try
                {
                    DataRowIndexChanged(this, new EventArgs());
                }
                catch (Exception)
                {
                }
                //将当前记录在上方的浮动控件列表中显示
                FillActiveRecord();
            }
        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {

        }
        //
        //设置浮点数列的显示格式
        //
        private void grdData_DataSourceChanged(object sender, EventArgs e)
        {
            // Grid column i is taken to match table column i, as both come from the same bound
            // table.
            DataTable tblSource = (DataTable)grdData.DataSource;
            if (tblSource == null)
            {
                return;
            }
            for (int i = 0; i < tblSource.Columns.Count; ++i)
            {
                DataColumn col = tblSource.Columns[i];
                if (col.DataType == typeof(double) || col.DataType == typeof(float))
                {
                    // Shows up to six decimals without trailing zeros. For example, 3.14159265
                    // shows as 3.141593, and 2.5 as 2.5.
                    grdData.Columns[i].DefaultCellStyle.Format = "#.######";
                }
            }
        }
    }
}
