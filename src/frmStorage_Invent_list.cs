/*
 * Builds and shows stock-count reports for each warehouse. Each report is a table named
 * CRM_PRODUCT_STORAGE_REPORT_<warehouse id>_<yyyyMMdd>, copied from the template table's structure
 * and registered in CRM_PRODUCT_STORAGE_RLIST, and those registered dates fill the toolbar's date
 * list. Start with today's date first drops any report already made today, then Check_Storage
 * picks the newest earlier report whose table still exists as the baseline, and Check_Product
 * fills one row per product batch. Picking a past date only displays that report. ModifyStock is
 * enabled only after a non-empty report for today is generated, and it copies counted stock over
 * book stock.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
    /// <summary>
    /// State shared by the handlers is pTableName, the grid helper mydg and the toolbar helper
    /// myToorBar; the form also passes itself to frmStorage_Check_edit when a row is clicked.
    /// </summary>
    public class frmStorage_Invent_list : System.Windows.Forms.Form
    {
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip1;
        /// <summary>
        /// Its RowCount decides whether a link click does anything and whether a freshly generated
        /// report enables ModifyStock and Output.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvCust;
        /// <summary>
        /// Starts as the template table, then points at the report shown: today's once one is
        /// generated, or a past one. The detail form opened on a link click receives this name.
        /// </summary>
        private String pTableName = "CRM_PRODUCT_STORAGE_REPORT";
        /// <summary>
        /// Filldgv binds this helper to dgvCust, and refresh with a query swaps which report table
        /// is on screen.
        /// </summary>
        public ctsTools.my_dataGrid mydg = new ctsTools.my_dataGrid(20);
        /// <summary>
        /// Holds the warehouse and date combos and the buttons; every click arrives in
        /// myToorBar_btnItemClick with the item's name.
        /// </summary>
        private ctsTools.my_ToolStrip myToorBar = new ctsTools.my_ToolStrip();
        public frmStorage_Invent_list()
        {
            InitializeComponent();
        }
        /// <summary>
        /// On load the grid shows the template table, because pTableName has not yet been pointed
        /// at a report.
        /// </summary>
        private void frmStorage_Invent_list_Load(System.Object sender, System.EventArgs e)
        {
            this.Text = "库存盘点记录列表";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
           this.MaximizeBox = false;
            InitToolbar();

            Filldgv();
            
        }
        /// <summary>
        /// Binds the grid helper to the table in pTableName and defines its columns. Since i gives
        /// each column its position, inserting a line shifts every later column.
        /// </summary>
        private void Filldgv()
        {
            int i = 0;
            this.mydg.SetTable = this.pTableName;
            this.mydg.SetSelectStr = "select * from " + this.pTableName;
            this.mydg.SetConnStr = pmSys.conn_crm;
           
            // AUTOID is the column the link-click handler reads to find the row, so its field name
            // must stay.
            this.mydg.fill_fld(i++, "编号", "AUTOID", 0);
            this.mydg.fill_fld(i++, "入库批次号", "BATCH_NUM", 18,4);
            this.mydg.fill_fld(i++, "产品类别", "PRODUCT_CLASS", 10,1);
            // Shows PRODUCT_CLASS codes through the CRM_DIRECT_COMMON rows whose FLD_NAME is
            // PRODUCT_CLASS, pairing each code with its FLD_VALUE.
            this.mydg.set_cols_cbo_list("PRODUCT_CLASS", "SELECT FLD_INDEX AS PRODUCT_CLASS,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='PRODUCT_CLASS'", "PRODUCT_CLASS,FLD_VALUE", pmSys.conn_crm);
            this.mydg.fill_fld(i++, "产品标识", "PRODUCT_ID", 8);
            this.mydg.fill_fld(i++, "产品编号", "PRODUCT_CODE", 10);
            this.mydg.fill_fld(i++, "产品名称", "PRODUCT_NAME", 30, 4, "");
            this.mydg.fill_fld(i++, "上期库存量", "LASTSTOCKNUM", 10);
            this.mydg.fill_fld(i++, "本期入库量", "INNUM", 10);
            this.mydg.fill_fld(i++, "本期出库量", "OUTNUM", 10);
            this.mydg.fill_fld(i++, "账面库存量", "STOCKNUM", 10);
            this.mydg.fill_fld(i++, "账面金额", "STOCKMONEY", 0);
            this.mydg.fill_fld(i++, "实际库存量", "REALSTOCKNUM", 10);
            this.mydg.fill_fld(i++, "实际库存金额", "REALSTOCKMONEY", 0);
            this.mydg.fill_fld(i++, "盈亏数量", "WAXNUM", 8);
            this.mydg.fill_fld(i++, "盈亏金额", "WAXMONEY", 0);
            this.mydg.fill_fld(i++, "盘点日期", "SDATE", 18);


           this.mydg.fill_header(this.dgvCust);
            // Filldgv runs once from Load; calling it again would attach this handler a second
            // time.
            this.mydg.CellLinkClicked += new ctsTools.CellLinkClickedEventHandler(dataGrid_CellLinkClicked);

        }
        //双击事件
        private void dataGrid_CellLinkClicked(object sender, string text, int rows, int cols)
        {
            // Clicks on an empty grid are ignored.
            if (this.dgvCust.RowCount <= 0)
            {
                return;
            }
            // rows is the clicked row index; the text and cols arguments are not used.
            string autoid = mydg.get_cell(rows, "AUTOID");
            if (autoid == "")
            {
                return;
            }
            // Opens the edit form in a tab titled with the id, passing pTableName so the form gets
            // the report currently on screen, and this form itself.
            fun_CRM.tabBody_AddForm(this, "库存产品-" + autoid, new frmStorage_Check_edit(autoid, pTableName,this));
        }
        /// <summary>
        /// Builds the toolbar items in display order, then fill_toolStrip puts them on toolStrip1.
        /// ModifyStock and Output start disabled until Start produces a report.
        /// </summary>
        private void InitToolbar()
        {

            //添加库存仓库选择
            myToorBar.fill_fld("请选择仓库编号", "Select_Storage_ID", 15, 4, "请选择仓库");
            // The warehouse list comes from the CRM_DIRECT_COMMON rows named STORE_HOUSE and shows
            // their FLD_VALUE.
            myToorBar.set_list("Select_Storage_ID", "SELECT FLD_INDEX AS STORE_HOUSE_ID,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='STORE_HOUSE'", "FLD_VALUE", pmSys.conn_crm);
            // A first entry is selected only when the list is not empty.
            if (myToorBar.get_item_cbo("Select_Storage_ID").Items.Count > 0)
            {
                myToorBar.get_item_cbo("Select_Storage_ID").SelectedIndex = 0;
            }

            //添加库存日期选择
            myToorBar.fill_fld("请选择盘点日期", "Select_Storage_Date", 15, 4, "请选择盘点日期");
            // The warehouse id is taken as combo index plus one, so the lookup rows must be in id
            // order starting at 1. For example, the second entry gives index 1 and id 2. With an
            // empty list, SelectedIndex is -1 and id 0 is queried.
            this.StorageIdToDate(myToorBar.get_item_cbo("Select_Storage_ID").SelectedIndex+1);

            // Defaults to today's date. Start treats exactly this value as a request to generate a
            // report rather than to show a past one.
            myToorBar.set_item_text("Select_Storage_Date", DateTime.Now.ToString("yyyyMMdd"));

            myToorBar.fill_fld("生成盘点报告", "Start", CalriRix.Properties.Resources.myQueryItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);

            myToorBar.fill_fld("修正帐面库存值", "ModifyStock", CalriRix.Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);

            myToorBar.fill_fld("输出到Excel", "Output", CalriRix.Properties.Resources.myExcelItem_Image);
            myToorBar.fill_fld("Separator", "Separator4", 0, 3);


            myToorBar.fill_fld("关闭", "Close", CalriRix.Properties.Resources.myCloseItem_Image);
            myToorBar.fill_toolStrip(this.toolStrip1);
            // Every toolbar button and the warehouse combo report through this one handler, which
            // branches on the item name.
            myToorBar.btnItemClick += new ctsTools.btnClickEventHandler(myToorBar_btnItemClick);
            myToorBar.set_readonly("ModifyStock", true);
            myToorBar.set_readonly("Output", true);
        }
        //选择仓库信息，加载库存盘点日期
        void StorageIdToDate(int nStorageId)
        {
            my_odbc myConn = new my_odbc(pmSys.conn_crm);
            string sDateStr = "";
            // Finds every report registered for this warehouse; the id goes into the filter as a
            // bare number.
            int nRows = myConn.my_odbc_find("CRM_PRODUCT_STORAGE_RLIST", "STORAGEHOUSE_ID=" + nStorageId);
            while (nRows > 0)
            {
                string sDate = "";
                myConn.my_odbc_result("SDATE", ref sDate);
                if (sDateStr == "")
                {
                    // Keeps the first ten characters, which is the yyyy-MM-dd part when SDATE
                    // reads that way, and drops the dashes to get the yyyyMMdd form used in report
                    // names. A value shorter than ten characters makes Substring throw.
                    sDateStr = sDate.Substring(0,10).Replace("-", "");
                }
                else
                {
                    sDateStr += "," + sDate.Substring(0,10).Replace("-", "");
                }
                nRows = myConn.my_odbc_nextrows(1);
            }
            myConn.my_odbc_disconnect();
            // The dates go to the combo as one comma-separated string.
            myToorBar.set_list("Select_Storage_Date", sDateStr);
        }
        //工具栏的点击事件
        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            if (name == "AddNew")
            {
                fun_CRM.tabBody_AddForm(this, "新建库存盘点记录", new frmStorage_Check_edit());
            }
            else if (name == "Select_Storage_ID")
            {
                // The old warehouse's dates are cleared before the reload. The date text and
                // pTableName are left unchanged.
                myToorBar.get_item_cbo("Select_Storage_Date").Items.Clear();
                this.StorageIdToDate(myToorBar.get_item_cbo("Select_Storage_ID").SelectedIndex + 1);
            }
            else if (name == "Start")
            {
                // A report needs a warehouse, because its id is part of the report table's name.
                if (myToorBar.get_item_cbo("Select_Storage_ID").SelectedIndex < 0)
                {
                    Functions.MsgBox("请先选择所要盘点的仓库编号！");
                    return;

                }
                if (myToorBar.get_item_text("Select_Storage_Date") == "")
                {
                    Functions.MsgBox("请先选择需要盘点的日期！");
                    return;

                }

                //判断有没有历史日期的盘点记录，有的则查询显示对应的盘点记录
                if (myToorBar.get_item_text("Select_Storage_Date") != DateTime.Now.ToString("yyyyMMdd"))
                {
                    // Uses the same index-plus-one id and name pattern as generation, so it finds
                    // tables that generation created.
                    int nStorageId = myToorBar.get_item_cbo("Select_Storage_ID").SelectedIndex + 1;
                    string report_name = "CRM_PRODUCT_STORAGE_REPORT_" + nStorageId + "_" + myToorBar.get_item_text("Select_Storage_Date");
                    if (Functions.isExist_Table(report_name, pmSys.conn_crm) == true)
                    {
                        // The report on screen is the one a clicked line opens. ModifyStock stays
                        // disabled for a past report.
                        this.pTableName = report_name;
                        mydg.refresh("select * from " + report_name);
                        // ModifyStock is disabled because it applies only to today's generated
                        // report; Output is enabled for the shown one.
                        myToorBar.set_readonly("ModifyStock", true);
                        myToorBar.set_readonly("Output", false);
                        return;
                    }
                    else
                    {
                        Functions.MsgBox("没有当前日期的盘点记录！");
                        return;
                    }
                }
                //检查当前仓库、当前日期是否有盘点记录，有的话则更新
                int nStorage_ID = myToorBar.get_item_cbo("Select_Storage_ID").SelectedIndex + 1;
                // For example, warehouse id 3 gives CRM_PRODUCT_STORAGE_REPORT_3_ followed by
                // today's yyyyMMdd.
                string Storage_Table = "CRM_PRODUCT_STORAGE_REPORT_" + nStorage_ID+"_"+DateTime.Now.ToString("yyyyMMdd");
                // pTableName is set before generation, so later link clicks and ModifyStock act on
                // this table.
                this.pTableName = Storage_Table;
                if (Functions.isExist_Table(Storage_Table, pmSys.conn_crm) == true)
                {
                    my_odbc myConn = new my_odbc(pmSys.conn_crm);
                    // Regenerating on the same day drops the table and removes its RLIST entry.
                    // Check_Storage's baseline search, which runs next, therefore cannot pick
                    // today's own earlier report, and the list keeps one entry per name.
                    myConn.my_odbc_do("IF EXISTS (SELECT * FROM sysobjects WHERE (name = '" + Storage_Table + "')) DROP TABLE [" + Storage_Table + "]");
                    myConn.my_odbc_delete("CRM_PRODUCT_STORAGE_RLIST","REPORT_NAME='"+Storage_Table+"'");
                    myConn.my_odbc_disconnect();
                }
                // Generates the report: it creates the table, registers it and fills its rows.
                Check_Storage(nStorage_ID.ToString(), Storage_Table);
                mydg.refresh("select * from " + Storage_Table);
                // An empty report leaves both buttons disabled.
                if (this.dgvCust.RowCount > 0)
                {
                    myToorBar.set_readonly("ModifyStock", false);
                    myToorBar.set_readonly("Output", false);

                    //操作历史记录
                    string sMsg = "TABLE=" + Storage_Table + ";KEY=";
                    // Records the operation in the history with code 5 and a message naming the
                    // table and an empty key.
                    fun_CRM.addnew_op_hist(5, "生成库存盘点报告", "生成库存盘点报告", sMsg);

                }
                else
                {
                    myToorBar.set_readonly("ModifyStock", true);
                    myToorBar.set_readonly("Output", true);
                }
                
            }
            else if (name == "Query_all")
            {
                mydg.refresh();
            }
            else if (name == "Output")
            {
                String strTime = System.DateTime.Now.ToString("yyyyMMdd");
                // Exports the grid as displayed; the file name and title carry today's date even
                // when a past report is shown.
                Functions.OutputDataGrid_toExcelFile(this.dgvCust, "库存盘点信息列表" + strTime, "库存盘点信息列表" + strTime, true);
            }
            else if (name == "ModifyStock")
            {
                //修正库存值
                // The report shown, which is today's generated one (ModifyStock is enabled only
                // then), whatever warehouse is picked since.
                string Storage_Table = this.pTableName;
                my_odbc myConn = new my_odbc(pmSys.conn_crm);
                // Book stock is replaced by counted stock only in rows where a count was entered.
                // For example, a row with STOCKNUM 40 and REALSTOCKNUM 37 becomes 37, and a row
                // whose REALSTOCKNUM is null keeps 40.
                myConn.my_odbc_do("UPDATE " + Storage_Table + " SET STOCKNUM=REALSTOCKNUM WHERE REALSTOCKNUM IS NOT NULL");
                myConn.my_odbc_disconnect();

                //操作历史记录
                string sMsg = "TABLE=" + Storage_Table + ";KEY=";
                fun_CRM.addnew_op_hist(5, "修正帐面库存值", "修正帐面库存值", sMsg);

                // Reloads the grid so the corrected STOCKNUM values appear.
                mydg.refresh("select * from " + Storage_Table);

            }
            else if (name == "Close")
            {
                this.Close();
            }
        }
        //刷新当前列表
        public void Reflash_dgv()
        {
            // Reloads the grid without naming a query, unlike Refrsh_List, which names a table.
            mydg.refresh();
        }

        /****************************库存盘点处理*************************/
        //首先将库存的信息拷贝到库存盘点表中
        //1、查询出当前库存盘点记录表中的最后时间，
        //2、更新当前库存盘点记录表中的出入库量、与帐面库存金额
        //3、查询中产品信息表中的产品，依次对比每个产品的条码号，
        //再次依次计算产品的出库量、入库量、帐面库存值，之后将帐面库存值插入其中
        void Check_Storage(string strStorage_ID, string Storage_Table)
        {
            // Each filter is an SQL condition that Check_Product appends after "and", so it must
            // never be empty when passed on. Every branch below leaves both filters set.
            string Filter_In = "";
            string Filter_Out = "";
            string Pro_ChangeDate="";
            // This holds the baseline report's table name, or stays empty for none, which
            // Check_Product reads as a last stock of 0.
            string Pro_ReportName = "";
            my_odbc myConn = new my_odbc(pmSys.conn_crm);
            // Newest first, so the first report whose table still exists is the most recent usable
            // baseline. Here the warehouse id is quoted and escaped.
            int nRows = myConn.my_odbc_find("select * from CRM_PRODUCT_STORAGE_RLIST where STORAGEHOUSE_ID='" + SqlText(strStorage_ID) + "' order by sdate desc");
            if (nRows > 0)
            {
                while (nRows > 0)
                {
                    myConn.my_odbc_result("SDATE", ref Pro_ChangeDate);
                    myConn.my_odbc_result("REPORT_NAME", ref Pro_ReportName);
                    // Entries whose table has been dropped are skipped; the first existing one
                    // wins, and the loop stops.
                    if (Functions.isExist_Table(Pro_ReportName, pmSys.conn_crm) == true)
                    {
                        if (Filter_In == "")
                        {
                            // With a baseline made at time T, this gives "SDATE_IN>='T' AND
                            // SDATE_IN<'now'", so only stock-ins since that report are counted. T
                            // is SDATE as my_odbc_result returns it in text form.
                            Filter_In = "SDATE_IN>='" + Pro_ChangeDate + "' AND SDATE_IN<'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                        }
                        else
                        {
                            Filter_In += " AND SDATE_IN>='" + Pro_ChangeDate + "' AND SDATE_IN<'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                        }
                        if (Filter_Out == "")
                        {
                            Filter_Out = "SDATE_OUT>='" + Pro_ChangeDate + "' AND SDATE_OUT<'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                        }
                        else
                        {
                            Filter_Out += " AND SDATE_OUT>='" + Pro_ChangeDate + "' AND SDATE_OUT<'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                        }
                        // Stops at the newest report with an existing table; its name stays in
                        // Pro_ReportName.
                        break;
                    }
                    nRows = myConn.my_odbc_nextrows(1);
                }
                // If no listed report still has a table, the filter covers all history before now,
                // and there is no previous-stock table.
                if (Filter_In == "")
                {
                    Filter_In = "SDATE_IN<'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    Pro_ReportName = "";
                }
                if (Filter_Out == "")
                {
                    Filter_Out = "SDATE_OUT<'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
            }
            else
            {
                // With no reports for this warehouse, both filters cover all records before now
                // and there is no baseline.
                if (Filter_In == "")
                {
                    Filter_In = "SDATE_IN<'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                else
                {
                    Filter_In += " AND SDATE_IN<'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (Filter_Out == "")
                {
                    Filter_Out = "SDATE_OUT<'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";

                }
                else
                {
                    Filter_Out += " AND SDATE_OUT<'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }

            }
            myConn.my_odbc_disconnect();
            // Creates the report table with the template's structure; this must come before
            // Check_Product inserts rows into it.
            Functions.dt_CopyTable_stru("CRM_PRODUCT_STORAGE_REPORT", Storage_Table, pmSys.conn_crm, "AUTOID");

            my_odbc myConn_storage = new my_odbc(pmSys.conn_crm);
            myConn_storage.my_odbc_set_new();
            // Registers the report only after the baseline search, so the new entry cannot be its
            // own baseline. Its SDATE becomes the lower bound of the next report's filters.
            myConn_storage.my_odbc_set("REPORT_NAME", Storage_Table);
            myConn_storage.my_odbc_set("SDATE", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            myConn_storage.my_odbc_set("STORAGEHOUSE_ID", strStorage_ID);
            // Records the current user's id with the entry.
            myConn_storage.my_odbc_set("GHID", pmAgent.uid);
            myConn_storage.my_odbc_addnew("CRM_PRODUCT_STORAGE_RLIST");
            myConn_storage.my_odbc_disconnect();
            // Fills the new table, passing the filters, the baseline name (which may be empty) and
            // the warehouse id.
            Check_Product(Filter_In, Filter_Out, Storage_Table, Pro_ReportName, strStorage_ID);

        }

        //检查产品信息
        void Check_Product(string strFilter_In, string strFilter_Out, string Storage_Table, string Storage_Table_Last, string strStorage_ID)
        {
            // dsProduct holds the current product's info row, which is the template for every row
            // inserted for that product's batches.
            DataSet dsProduct = new DataSet();

            string strBatch_Num = "";
            string strProduct_ID="";
            string strCounts = "";
            // Column-to-value pairs for one row update. One table serves all rows, and each key
            // written below replaces the previous row's value.
            Hashtable htSet = new Hashtable();
            // myConn walks the outer lists (products, then report rows) with my_odbc_nextrows.
            // myConn_Store loads the product and checks the report table, and myConn_Record runs
            // the stock-record queries and updates.
            my_odbc myConn = new my_odbc(pmSys.conn_crm);
            my_odbc myConn_Store = new my_odbc(pmSys.conn_crm);
            my_odbc myConn_Record = new my_odbc(pmSys.conn_crm);
            //获取产品的序列号, 依次查询此序列号在商品出入库情况下库存量
            int i = myConn.my_odbc_find("SELECT * FROM CRM_PRODUCT_INFO");
            while (i > 0)
            {
                myConn.my_odbc_result("PRODUCT_ID", ref strProduct_ID);
                // Loads the product's info row into dsProduct; a product not found this way gets
                // no rows.
                int j = myConn_Store.my_odbc_find("SELECT * FROM CRM_PRODUCT_INFO WHERE PRODUCT_ID='" + SqlText(strProduct_ID) + "'", ref dsProduct);
                if (j > 0)
                {
                    //首先查询此表中不存在的产品数据，添加到其中
                    j = myConn_Record.my_odbc_find("SELECT * FROM CRM_PRODUCT_STORAGE_INCOME WHERE PRODUCT_ID='" + SqlText(strProduct_ID) + "' AND STORE_HOUSE_ID=" + strStorage_ID + " and " + strFilter_In);
                    // A batch gets one report row, also when it came in by two stock-in records;
                    // its totals below add up all of them.
                    while (j > 0)
                    {
                        myConn_Record.my_odbc_result("BATCH_NUM", ref strBatch_Num);
                        if (myConn_Store.my_odbc_find(Storage_Table, " PRODUCT_ID='" + SqlText(strProduct_ID) + "' AND BATCH_NUM='" + SqlText(strBatch_Num) + "'") != 1)
                        {
                            // Each Samples row has a column name in column 1 and its value in
                            // column 2. These values replace the product's info with the user,
                            // batch, time and warehouse of this report.
                            string[,] Samples;
                            Samples = new string[4, 3];
                            Samples[0, 0] = "";
                            Samples[0, 1] = "GHID";
                            Samples[0, 2] = pmAgent.uid;
                            Samples[1, 0] = "";
                            Samples[1, 1] = "BATCH_NUM";
                            Samples[1, 2] = strBatch_Num;
                            Samples[2, 0] = "";
                            Samples[2, 1] = "SDATE";
                            Samples[2, 2] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            Samples[3, 0] = "";
                            Samples[3, 1] = "STORAGEHOUSE_ID";
                            Samples[3, 2] = strStorage_ID;
                           // Reshapes the product info row into the report table's columns, with
                           // Samples applied, and inserts it as the batch's row.
                           DataTable dtNew = Functions.convert_dt_to_dt(dsProduct.Tables[0], Storage_Table, pmSys.conn_crm, Samples);
                           myConn_Store.my_odbc_addnew(Storage_Table, dtNew);
                        }
                        j = myConn_Record.my_odbc_nextrows(1);
                    }
                    // Only stock-out records with STATUS 4 or higher in the period count, the same
                    // condition used for OUTNUM below.
                    j = myConn_Record.my_odbc_find("SELECT * FROM CRM_PRODUCT_STORAGE_OUTCOME WHERE PRODUCT_ID='" + SqlText(strProduct_ID) + "' AND STORE_HOUSE_ID=" + strStorage_ID + " AND STATUS>=4 and " + strFilter_Out);
                    while (j > 0)
                    {
                        myConn_Record.my_odbc_result("BATCH_NUM", ref strBatch_Num);
                        // A batch already in the report (from the stock-in step) is not added again.
                        if (myConn_Store.my_odbc_find(Storage_Table, " PRODUCT_ID='" + SqlText(strProduct_ID) + "' AND BATCH_NUM='" + SqlText(strBatch_Num) + "'") != 1)
                        {
                            //该批次产品不存在,插入该产品数据
                            string[,] Samples;
                            Samples = new string[4, 3];
                            Samples[0, 0] = "";
                            Samples[0, 1] = "GHID";
                            Samples[0, 2] = pmAgent.uid;
                            Samples[1, 0] = "";
                            Samples[1, 1] = "BATCH_NUM";
                            Samples[1, 2] = strBatch_Num;
                            Samples[2, 0] = "";
                            Samples[2, 1] = "SDATE";
                            Samples[2, 2] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            Samples[3, 0] = "";
                            Samples[3, 1] = "STORAGEHOUSE_ID";
                            Samples[3, 2] = strStorage_ID;
                            DataTable dtNew = Functions.convert_dt_to_dt(dsProduct.Tables[0], Storage_Table, pmSys.conn_crm, Samples);
                            myConn_Store.my_odbc_addnew(Storage_Table, dtNew);
                        }
                        j = myConn_Record.my_odbc_nextrows(1);
                    }

                    // Current stock has no date filter. A batch received before the baseline with
                    // no movement since still gets a row here if it is in CRM_PRODUCT_STORAGE.
                    j = myConn_Record.my_odbc_find("SELECT * FROM CRM_PRODUCT_STORAGE WHERE PRODUCT_ID='" + SqlText(strProduct_ID) + "' AND STORE_HOUSE_ID=" + strStorage_ID);
                    while (j > 0)
                    {
                        myConn_Record.my_odbc_result("BATCH_NUM", ref strBatch_Num);
                        if (myConn_Store.my_odbc_find(Storage_Table, " PRODUCT_ID='" + SqlText(strProduct_ID) + "' AND BATCH_NUM='" + SqlText(strBatch_Num) + "'") != 1)
                        {
                            //该批次产品不存在,插入该产品数据
                            string[,] Samples;
                            Samples = new string[4, 3];
                            Samples[0, 0] = "";
                            Samples[0, 1] = "GHID";
                            Samples[0, 2] = pmAgent.uid;
                            Samples[1, 0] = "";
                            Samples[1, 1] = "BATCH_NUM";
                            Samples[1, 2] = strBatch_Num;
                            Samples[2, 0] = "";
                            Samples[2, 1] = "SDATE";
                            Samples[2, 2] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            Samples[3, 0] = "";
                            Samples[3, 1] = "STORAGEHOUSE_ID";
                            Samples[3, 2] = strStorage_ID;
                            DataTable dtNew = Functions.convert_dt_to_dt(dsProduct.Tables[0], Storage_Table, pmSys.conn_crm, Samples);
                            myConn_Store.my_odbc_addnew(Storage_Table, dtNew);
                        }
                        j = myConn_Record.my_odbc_nextrows(1);
                    }

                }
                i = myConn.my_odbc_nextrows(1);
            }


            //然后逐一检查该产品的库存 

            i = myConn.my_odbc_find("Select * from " + Storage_Table);
            // The second pass goes over every row the first pass inserted; myConn is reused
            // because the product loop has finished.
            while (i > 0)
            {
                // The counters restart at 0 for each row, so a missing sum leaves 0.
                int iLastStockNum = 0;
                int iInCounts = 0;
                int iOutCounts = 0;
                int iStock = 0;
                //查询指定条码产品的库存值
                myConn.my_odbc_result("PRODUCT_ID", ref strProduct_ID);
                myConn.my_odbc_result("BATCH_NUM", ref strBatch_Num);


                //首先查上次库存量
                int k = 0;
                // An empty baseline name means the previous stock is 0.
                if (Storage_Table_Last == "")
                {
                    Functions.ht_SaveEx("LASTSTOCKNUM", "0", ref htSet);
                }
                else
                {
                    // Takes the previous stock from the baseline report's STOCKNUM for the same
                    // product and batch. A batch first seen after the baseline finds no row there
                    // and gets 0.
                    k = myConn_Record.my_odbc_find("Select * from " + Storage_Table_Last + " where product_id='" + SqlText(strProduct_ID) + "' AND BATCH_NUM='" + SqlText(strBatch_Num) + "'");
                    if (k > 0)
                    {
                        myConn_Record.my_odbc_result("STOCKNUM", ref iLastStockNum);
                        Functions.ht_SaveEx("LASTSTOCKNUM", iLastStockNum, ref htSet);
                    }
                    else
                    {
                        Functions.ht_SaveEx("LASTSTOCKNUM", "0", ref htSet);
                    }
                }

                //统计入库数量
                k = myConn_Record.my_odbc_find("Select sum(COUNTS) AS COUNTS from CRM_PRODUCT_STORAGE_INCOME where product_id='" + SqlText(strProduct_ID) + "' and STORE_HOUSE_ID=" + strStorage_ID + "  AND BATCH_NUM='"+SqlText(strBatch_Num)+"' and "+strFilter_In);
                // A SUM without GROUP BY returns one row even when nothing matches, and the code
                // reads an empty COUNTS as 0.
                if (k > 0)
                {
                    myConn_Record.my_odbc_result("COUNTS", ref strCounts);
                    if (strCounts != "")
                    {
                        iInCounts = Functions.atoi(strCounts);
                    }
                    Functions.ht_SaveEx("INNUM", iInCounts, ref htSet);
                }
                //统计出库数量
                k = myConn_Record.my_odbc_find("Select sum(COUNTS) AS COUNTS from CRM_PRODUCT_STORAGE_OUTCOME where product_id='" + SqlText(strProduct_ID) + "' and STORE_HOUSE_ID=" + strStorage_ID + " AND BATCH_NUM='"+SqlText(strBatch_Num)+"' AND STATUS>=4 and " + strFilter_Out);
                // The stock-out total uses the same STATUS and period conditions as the first
                // pass.
                if (k > 0)
                {
                    myConn_Record.my_odbc_result("COUNTS", ref strCounts);
                    if (strCounts != "")
                    {
                        iOutCounts = Functions.atoi(strCounts);
                    }
                    Functions.ht_SaveEx("OUTNUM", iOutCounts, ref htSet);
                }
                //统计实际库存
                k = myConn_Record.my_odbc_find("Select SUM(COUNTS) AS COUNTS,SUM(MONEY) AS MONEY from CRM_PRODUCT_STORAGE where product_id='" + SqlText(strProduct_ID) + "' AND BATCH_NUM='" + SqlText(strBatch_Num) + "' and STORE_HOUSE_ID=" + strStorage_ID);
                // STOCKNUM is the current total in CRM_PRODUCT_STORAGE, not last plus in minus
                // out. For example, last 50, in 20 and out 5 are stored as given, while STOCKNUM
                // holds whatever the stock table sums to, such as 60; nothing ties the two.
                if (k > 0)
                {
                    myConn_Record.my_odbc_result("COUNTS", ref strCounts);
                    if (strCounts != "")
                    {
                        iStock = Functions.atoi(strCounts);
                    }
                    else
                    {
                        iStock = 0;
                    }
                    Functions.ht_SaveEx("STOCKNUM", iStock, ref htSet);

                    // The money total is stored as the text read, or "0" when empty.
                    myConn_Record.my_odbc_result("MONEY", ref strCounts);
                    if (strCounts != "")
                    {
                        Functions.ht_SaveEx("STOCKMONEY", strCounts, ref htSet);
                    }
                    else
                    {
                        Functions.ht_SaveEx("STOCKMONEY", "0", ref htSet);
                    }
                }
                // Writes every collected value into the report row for this product and batch,
                // through myConn_Record while myConn keeps walking the table.
                myConn_Record.my_odbc_update(Storage_Table, htSet, "product_id='" + SqlText(strProduct_ID) + "' AND BATCH_NUM='" + SqlText(strBatch_Num) + "'");
                i = myConn.my_odbc_nextrows(1);
            }
            myConn_Record.my_odbc_disconnect();
            myConn_Store.my_odbc_disconnect();
            myConn.my_odbc_disconnect();

        }

        /// <summary>
        /// Shows the named table without changing pTableName, so a later link click still passes
        /// the previous pTableName.
        /// </summary>
        public void Refrsh_List(string strTable)
        {
            this.mydg.refresh("select * from "+strTable);
        }

        //SQL字符串转义
        private static string SqlText(string value)
        {
            // Doubles single quotes so the value can sit inside an SQL '...' literal; for example
            // a'b becomes a''b. A null value is returned as null.
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Disposes the designer container when it exists, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the toolbar and the fill-docked grid and hooks Load, which is where the toolbar
        /// items and grid columns are built.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.dgvCust = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCust)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(955, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // dgvCust
            // 
            this.dgvCust.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCust.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCust.Location = new System.Drawing.Point(0, 25);
            this.dgvCust.Name = "dgvCust";
            this.dgvCust.RowTemplate.Height = 23;
            this.dgvCust.Size = new System.Drawing.Size(955, 579);
            this.dgvCust.TabIndex = 2;
            // 
            // frmStorage_Invent_list
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(955, 604);
            this.Controls.Add(this.dgvCust);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frmStorage_Invent_list";
            this.Text = "frmStorage_Invent_list";
            this.Load += new System.EventHandler(this.frmStorage_Invent_list_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCust)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

}
