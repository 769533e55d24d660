/*
 * Lets a user move paid cases onto a chosen delivery company, undo that, export the assigned list
 * and print delivery slips. Picking a row in the company grid reloads the assigned grid for that
 * company. The unassigned grid lists cases whose STATUS is payment-passed and whose GHID_SEND is
 * empty. All toolbar clicks go through one handler that dispatches on the item name. Assigning
 * calls Product_Delivery, which copies each outbound-stock row of a case into the delivery table.
 * Cancelling calls Product_Delivery_Cancel, which resets the status fields and deletes those
 * delivery rows. Each action then calls Refresh_DataGrid so the grids show the database writes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;

namespace CalriRix
{
    public partial class frmDeliver_Order_Assign : Form
    {
        /// <summary>
        /// Table names are kept in fields so the SQL below can target either order family;
        /// pTableName_Case is the only one changed after construction, by Select_CaseTable in the
        /// typed constructor.
        /// </summary>
        string pTableName_Case = "CRM_CASE2";			//库存订单,CRM_CASE2 or CRM_CASE3
        string pTableName_outcome = "CRM_PRODUCT_STORAGE_OUTCOME";		//CRM_PRODUCT_STORAGE_OUTCOME or CRM_PRODUCT_STORAGE_OUTCOME_GIFT
        string pTableName_deliver = "CRM_PRODUCT_DELIVER";		//CRM_PRODUCT_DELIVER or CRM_PRODUCT_DELIVER_GIFT
        string pTableName_payment = "CRM_PRODUCT_PAYMENT";		//CRM_PRODUCT_PAYMENT or CRM_PRODUCT_PAYMENT_GIFT
        string pTableName_dept = "CRM_PRODUCT_DELIVER_DEPT";		//CRM_PRODUCT_DELIVER_DEPT CRM_PRODUCT_DELIVER_GIFT_DEPT

        string strExcelTitle = "";
        int pType = 1;			//1-普通订单,2-赠品订单

        /// <summary>
        /// Each my_dataGrid wrapper holds the column list, connection and SQL for one DataGridView
        /// and binds them to it in fill_header; all three are built with the same argument 20.
        /// </summary>
        ctsTools.my_dataGrid mydg_D_Dept = new ctsTools.my_dataGrid(20);			//物流配送公司
        ctsTools.my_dataGrid mydg_Assign = new ctsTools.my_dataGrid(20);			//已分拣订单
        ctsTools.my_dataGrid mydg_UnAssign = new ctsTools.my_dataGrid(20);			//未分拣订单
        ctsTools.my_ToolStrip myToorBar = new ctsTools.my_ToolStrip();

        /// <summary>
        /// Keeps every field default, so pType stays 1 and the case table stays CRM_CASE2;
        /// Select_CaseTable is not called on this path.
        /// </summary>
        public frmDeliver_Order_Assign()
        {
            InitializeComponent();
        }

        //参数nType,订单类型:1-普通订单,2-赠品订单
        public frmDeliver_Order_Assign(int nType)
        {
            // Sets every field again to the same value as its initializer before
            // InitializeComponent, so both constructors start from the same state.
            pTableName_Case = "CRM_CASE2";			//库存订单

            pTableName_outcome = "CRM_PRODUCT_STORAGE_OUTCOME";		//CRM_PRODUCT_STORAGE_OUTCOME or CRM_PRODUCT_STORAGE_OUTCOME_GIFT
            pTableName_deliver = "CRM_PRODUCT_DELIVER";		//CRM_PRODUCT_DELIVER or CRM_PRODUCT_DELIVER_GIFT
            pTableName_payment = "CRM_PRODUCT_PAYMENT";		//CRM_PRODUCT_PAYMENT or CRM_PRODUCT_PAYMENT_GIFT
            pTableName_dept = "CRM_PRODUCT_DELIVER_DEPT";		//CRM_PRODUCT_DELIVER_DEPT CRM_PRODUCT_DELIVER_GIFT_DEPT

            strExcelTitle = "";
            pType = 1;			//1-普通订单,2-赠品订单

            mydg_D_Dept = new ctsTools.my_dataGrid(20);			//物流配送公司
            mydg_Assign = new ctsTools.my_dataGrid(20);			//已分拣订单
            mydg_UnAssign = new ctsTools.my_dataGrid(20);			//未分拣订单
            myToorBar = new ctsTools.my_ToolStrip();

            InitializeComponent();

            // pType and pTableName_Case go by ref to Select_CaseTable, which may replace the case
            // table name for this order type; the key returned in strTableKey is discarded. The
            // outcome, deliver, payment and dept table names keep their ordinary values.
            pType = nType;
            string strTableKey = "";
            fun_CRM.Select_CaseTable(pType, ref pTableName_Case, ref strTableKey);
        }

        private void frmDeliver_Order_Assign_Load(object sender, EventArgs e)
        {
            // The grids are set up before the toolbar, so the my_dataGrid wrappers already have
            // their connection, table and columns before any click can reach
            // myToorBar_btnItemClick.
            InitDataGrid();
            InitToolBar();
        }

        private void InitDataGrid()
        {
            // i is the running column index for fill_fld; it is reset to 0 before each grid so
            // that grid's columns are numbered in the order they are added.
            int i = 0;
            //物流配送公司
            mydg_D_Dept.SetCaption = "物流配送";
            mydg_D_Dept.SetConnStr = pmSys.conn_crm;
            mydg_D_Dept.SetTable = pTableName_dept;
            mydg_D_Dept.fill_fld(i++, "公司编号", "DEPT_ID", 6);
            mydg_D_Dept.fill_fld(i++, "公司名称", "DEPT_NAME", 15);
            mydg_D_Dept.fill_fld(i++, "联系人", "PERSON", -1);

            //未分拣订单
            string strSQL;
            i = 0;
            // Product_Delivery changes STATUS and writes GHID_SEND, and that is what takes a case
            // off this list; Product_Delivery_Cancel restores both values, which brings the case
            // back.
            strSQL = string.Format("SELECT * FROM " + pTableName_Case + " WHERE STATUS='" + e_Status_case.nPayment_pass + "' AND (LEN(GHID_SEND)<=0 OR GHID_SEND IS NULL)", new string[0]);

            mydg_UnAssign.SetCaption = "未分拣订单";
            mydg_UnAssign.SetConnStr = pmSys.conn_crm;
            mydg_UnAssign.SetTable = pTableName_Case;		//CRM_CASE2 or CRM_CASE3
            mydg_UnAssign.SetSelectStr = strSQL;			//大订单表内首次加载数据时数据集的select字符串

            mydg_UnAssign.fill_fld(i++, "订单编号", "CASEID", 14);
            mydg_UnAssign.fill_fld(i++, "订单名称", "CASENAME", 10);
            // Each column added with a fifth argument of 1 is followed by a set_cols_cbo_list call
            // for the same field; here that call maps STATUS codes to STATUS_NAME from
            // CRM_CASE_STATUS.
            mydg_UnAssign.fill_fld(i++, "订单状态", "STATUS", 8, 1);
            mydg_UnAssign.set_cols_cbo_list("STATUS", "SELECT STATUS_ID AS STATUS,STATUS_NAME AS STATUS_NAME FROM CRM_CASE_STATUS",
                "STATUS,STATUS_NAME", pmSys.conn_crm);
            mydg_UnAssign.fill_fld(i++, "客户名称", "UNAME", 12);
            mydg_UnAssign.fill_fld(i++, "收货人", "PERSON ", 8);
            mydg_UnAssign.fill_fld(i++, "详细地址", "ADDRESS", -1);
            mydg_UnAssign.fill_fld(i++, "购买数量", "COUNTS", 8);
            mydg_UnAssign.fill_fld(i++, "购买总价", "PRICE_TOTAL", 8);
            mydg_UnAssign.fill_fld(i++, "附加费", "FEE_EXTRA", 6);

            mydg_UnAssign.fill_header(dgUnAssign);

            //已分拣订单
            i = 0;
            // The 1>1 condition matches no rows, so the assigned grid starts empty and is filled
            // only when Refresh_dgvDeliver runs for a selected company.
            strSQL = string.Format("SELECT * FROM CRM_PRODUCT_DELIVER WHERE 1>1", new string[0]);

            mydg_Assign.SetCaption = "已分拣订单";
            mydg_Assign.SetConnStr = pmSys.conn_crm;
            mydg_Assign.SetTable = pTableName_deliver;		//CRM_PRODUCT_DELIVER or CRM_PRODUCT_DELIVER_GIFT
            mydg_Assign.SetSelectStr = strSQL;			//大订单表内首次加载数据时数据集的select字符串

            mydg_Assign.fill_fld(i++, "订单号", "CASEID", 14);
            mydg_Assign.fill_fld(i++, "客户名称", "UNAME", 10);
            mydg_Assign.fill_fld(i++, "会员级别", "VIPTYPE", 12, 1);
            mydg_Assign.set_cols_cbo_list("VIPTYPE", "SELECT FLD_INDEX AS VIPTYPE,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='VIPTYPE'",
                "VIPTYPE,FLD_VALUE", pmSys.conn_crm);
            mydg_Assign.fill_fld(i++, "联系人", "PERSON", 6);
            // fnPrint compares this column's cell text with "1" to skip rows that were already
            // printed; Product_Delivery writes IFPRINT as "0" and fnPrint sets it to 1.
            mydg_Assign.fill_fld(i++, "是否打印", "IFPRINT", 12, 1);
            mydg_Assign.set_cols_cbo_list("IFPRINT", "0-未打印,1-打印");
            mydg_Assign.fill_fld(i++, "出库流水号", "FLOW_ID", 0);
            mydg_Assign.fill_fld(i++, "产品标识", "PRODUCT_ID", 0);
            mydg_Assign.fill_fld(i++, "产品名称", "PRODUCT_NAME", 20);
            mydg_Assign.fill_fld(i++, "计量单位", "UNITS", 8);
            mydg_Assign.fill_fld(i++, "购买数量", "COUNTS", 8);
            mydg_Assign.fill_fld(i++, "购买总价", "PRICE_TOTAL", 8);
            mydg_Assign.fill_fld(i++, "附加费", "FEE_EXTRA", 6);
            // The company names for this lookup come from CRM_PRODUCT_DELIVER_DEPT; the company
            // grid reads pTableName_dept, which holds the same name unless that field is changed.
            mydg_Assign.fill_fld(i++, "配送公司", "GHID_SEND", 8, 1);
            mydg_Assign.set_cols_cbo_list("GHID_SEND", "SELECT DEPT_ID AS GHID_SEND,DEPT_NAME  FROM CRM_PRODUCT_DELIVER_DEPT",
                "GHID_SEND,DEPT_NAME", pmSys.conn_crm);

            mydg_Assign.fill_header(dgAssign);

            mydg_D_Dept.fill_header(dgD_Dept);		//选中的配送公司刷新已分拣订单,放在其连接设定之后
        }

        private void InitToolBar()
        {
            // The second argument of each item is the name that myToorBar_btnItemClick matches on,
            // so renaming an item here needs the same change in that handler.
            myToorBar.fill_fld("刷新", "Refresh", CalriRix.Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("查询", "Query", CalriRix.Properties.Resources.myQueryItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("分拣所有订单", "Assign_All", CalriRix.Properties.Resources.myUpItem_Image);
            myToorBar.fill_fld("取消所有分拣订单", "Remove_All_Assign", CalriRix.Properties.Resources.myDownItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            myToorBar.fill_fld("分拣订单", "Assign", CalriRix.Properties.Resources.myExpandUpItem_Image);
            myToorBar.fill_fld("取消分拣订单", "Remove_Assign", CalriRix.Properties.Resources.myExpandDownItem_Image);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);
            myToorBar.fill_fld("输出已分拣订单", "Output", CalriRix.Properties.Resources.myExcelItem_Image);
            myToorBar.fill_fld("打印发货单", "Output_order", CalriRix.Properties.Resources.myExcelItem_Image);
            myToorBar.fill_fld("关闭", "Close", CalriRix.Properties.Resources.myCloseItem_Image);

            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new ctsTools.btnClickEventHandler(myToorBar_btnItemClick);
        }

        private void dgD_Dept_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Guards against an empty company grid; the handler reads the row from e.RowIndex, the
            // row being entered, and not from CurrentCell.
            if (dgD_Dept.Rows.Count <= 0)
                return;

            string strDept = mydg_D_Dept.get_cell(e.RowIndex, "DEPT_ID");
            Refresh_dgvDeliver(strDept);
        }

        private void Refresh_DataGrid()
        {
            // The unassigned list is refreshed even when there is no company row, because
            // assignments and cancellations change it either way; the assigned list needs a
            // company to filter on.
            mydg_UnAssign.refresh();

            if (dgD_Dept.RowCount < 1)
                return;

            // Uses the current company row, so after a toolbar action the assigned grid shows the
            // same company as before.
            int r = dgD_Dept.CurrentCell.RowIndex;
            string strDept = mydg_D_Dept.get_cell(r, "DEPT_ID");
            Refresh_dgvDeliver(strDept);
        }

        private void Refresh_dgvDeliver(string strDept)
        {
            // STATUS=3 matches the value Product_Delivery writes into each delivery row, so only
            // rows it created for this company appear; the id is escaped with SqlStr before it
            // goes into the literal.
            string strSQL = "select * from " + pTableName_deliver + " where GHID_SEND='" + SqlStr(strDept) + "' AND STATUS=3";
            mydg_Assign.refresh(strSQL);
        }

        //SQL字符串常量内的单引号转义
        private static string SqlStr(string value)
        {
            // Null is returned as null. Doubling each quote keeps the value inside its SQL string
            // literal; for example, a'b becomes a''b.
            if (value == null)
                return null;
            return value.Replace("'", "''");
        }

        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            // Holds the CASEID of the row being processed in the assign branches.
            string strCaseid = "";

            if (name == "Assign_All")
            {
                // CurrentCell is null when no cell in the company grid is current, so Assign_All
                // asks the user to pick a company first.
                if (dgD_Dept.CurrentCell == null)
                {
                    ctsTools.Functions.MsgBox("请从右列表中选择配送部门");
                    return;
                }

                int r = dgD_Dept.CurrentCell.RowIndex;
                string strDept = mydg_D_Dept.get_cell(r, "DEPT_ID");
                string strDeptName = mydg_D_Dept.get_cell(r, "DEPT_NAME");

                if (ctsTools.Functions.MsgBox_OK("是否将订单全部分拣给<" + strDeptName + ">？") == false)
                    return;

                // Walks every unassigned row in grid order and skips rows with a blank CASEID. The
                // first negative result from Product_Delivery (case not found, or no
                // outbound-stock rows) stops the loop, so later cases stay unassigned. The grid is
                // refreshed only once, after the loop, so the row indexes do not change while it
                // runs.
                for (int i = 0; i < dgUnAssign.RowCount; i++)
                {
                    strCaseid = mydg_UnAssign.get_cell(i, "CASEID");
                    if (strCaseid == "")
                    {
                        continue;
                    }

                    int ret = Product_Delivery(strDept, strCaseid);
                    if (ret < 0)
                        break;
                }

                Refresh_DataGrid();
            }
            else if (name == "Assign")
            {
                // A single assign uses the current company row and the current unassigned row. The
                // result of Product_Delivery is not checked; the refresh that follows shows
                // whether the case left the unassigned list.
                if (dgD_Dept.RowCount < 1)
                    return;

                int r = dgD_Dept.CurrentCell.RowIndex;
                string strDept = mydg_D_Dept.get_cell(r, "DEPT_ID");

                if (dgUnAssign.RowCount < 1)
                    return;

                r = dgUnAssign.CurrentCell.RowIndex;
                strCaseid = mydg_UnAssign.get_cell(r, "CASEID");

                Product_Delivery(strDept, strCaseid);

                Refresh_DataGrid();
            }
            else if (name == "Remove_Assign")
            {
                // The confirmation comes before the empty check, so the prompt appears even when
                // there is nothing to cancel.
                if (ctsTools.Functions.MsgBox_OK("是否要取消已分拣的订单？") == false)
                    return;

                if (dgAssign.RowCount < 1)
                    return;

                // Product_Delivery_Cancel works from the CASEID of the current assigned row, so
                // all delivery rows of that case are removed, not just the selected product line.
                int r = dgAssign.CurrentCell.RowIndex;
                Product_Delivery_Cancel(r);

                Refresh_DataGrid();
            }

            // This starts a new if chain instead of continuing the else-if chain above; name
            // matches at most one branch, so only one action runs per click.
            if (name == "Remove_All_Assign")
            {
                if (dgD_Dept.CurrentCell == null)
                {
                    ctsTools.Functions.MsgBox("请从右列表中选择配送部门");
                    return;
                }

                // The loop below cancels the rows dgAssign currently shows, and Refresh_dgvDeliver
                // has already limited those to the selected company.
                int r = dgD_Dept.CurrentCell.RowIndex;
                string strDept = mydg_D_Dept.get_cell(r, "DEPT_ID");
                string strDeptName = mydg_D_Dept.get_cell(r, "DEPT_NAME");

                if (ctsTools.Functions.MsgBox_OK("是否将分拣给<" + strDeptName + ">订单全部取消？") == false)
                    return;

                // Rows are cancelled by index with no refresh in between. A case with several
                // product rows is cancelled once per row, and each pass writes the same status
                // values and deletes by CASEID again.
                for (int i = 0; i < dgAssign.RowCount; i++)
                {
                    Product_Delivery_Cancel(i);
                }

                Refresh_DataGrid();
            }
            else if (name == "Output")
            {
                if (dgAssign.RowCount <= 0)
                    return;

                ctsTools.Functions.OutputDataGrid_toExcelFile(dgAssign, "已分拣商品清单", "已分拣商品清单", true);
            }
            else if (name == "Output_order")
            {
                // The grids are refreshed after printing so the IFPRINT values set by fnPrint show
                // in the assigned grid.
                if (dgAssign.RowCount <= 0)
                    return;

                fnPrint();

                Refresh_DataGrid();
            }
            else if (name == "Refresh")
            {
                // The company list is reloaded before the order grids so that Refresh_DataGrid
                // reads DEPT_ID from current company data.
                mydg_D_Dept.refresh();
                Refresh_DataGrid();
            }
            else if (name == "Query")
            {
                string strSQL;
                string[,] SearchTitle ={
                    {"工单编号","CASEID","varchar"},
                    {"用户名称","UNAME","varchar"},
                    {"省份","PROV","varchar"},
                    {"城市","CITY","varchar"},
                    {"地址","ADDRESS","varchar"},
                    {"电话","TEL","varchar"},
                    {"邮编","ZIP","varchar"}
                };
                // Cleared before the dialog so that an empty value afterwards means the search
                // gave no condition, and a previous search is not reused.
                pmSys.frmstrParams = "";
                frmSearch frm = new frmSearch(SearchTitle, 5);		//最后参数,5-表示'工单'类型
                frm.ShowDialog();

                if (pmSys.frmstrParams != "")
                {
                    // The condition from frmSearch is appended after the STATUS test; unlike the
                    // initial list, this query does not require GHID_SEND to be empty.
                    strSQL = string.Format("SELECT * FROM " + pTableName_Case + " WHERE STATUS='" + e_Status_case.nPayment_pass + "' AND "
                        + pmSys.frmstrParams, new string[0]);
                    mydg_UnAssign.refresh(strSQL);
                }
            }
            else if (name == "Close")
            {
                this.Close();
            }
        }

        //工具栏:"打印发货单"按钮事件处理函数
        private void fnPrint()
        {
            // PrintCase holds per-slot arrays indexed by page and per-line product arrays indexed
            // by [page, line]; clearVar resets the product arrays between prints.
            PrintCollection.PrintCase myPrint = new PrintCollection.PrintCase();		//自定义打印类

            string strSql;
            ctsTools.my_odbc dm;

            // A new PrintDocument reports the system default printer in
            // PrinterSettings.PrinterName, and that name is passed on to PrintCase.
            System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
            string strDefaultPrinterName = pd.PrinterSettings.PrinterName;

            try
            {
                // Any exception from setting PrinterName is shown and printing stops, before any
                // row is marked printed.
                myPrint.PrinterName = strDefaultPrinterName;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            myPrint.PaperName = "A4";
            myPrint.PaperWidth = 956;
            myPrint.PaperHeight = 366;

            // One connection serves every query in the loop, and each find moves its position, so
            // the order of the lookups below matters.
            dm = new ctsTools.my_odbc(pmSys.conn_crm);

            // page is the slot being filled and alternates between 0 and 1. Once slot 1 is filled,
            // both slots print together with CountPerPage 2. A leftover slot 0 prints alone after
            // the loop. For example, three unprinted cases print the first two together, then the
            // third with CountPerPage 1.
            int counts = 0;
            int page = 0;
            string strValue = "";
            // strCurrCaseID holds the last case put into a slot; a row whose case matches it is
            // skipped, so adjacent rows of one case share a single slot.
            string strCurrCaseID = "";			//缓存变量
            string strCaseID = "";
            for (int j = 0; j < dgAssign.RowCount; j++)
            {
                if (mydg_Assign.get_cell(j, "IFPRINT") == "1")
                    continue;			//已经打印过的订单不打印

                strCaseID = mydg_Assign.get_cell(j, "CASEID");
                if (strCurrCaseID != strCaseID)
                {
                    myPrint.CaseId[page] = strCaseID;

                    // The case is marked printed before its data is read; the update covers every
                    // delivery row with this CASEID.
                    strSql = "UPDATE " + pTableName_deliver + " SET IFPRINT=1　WHERE CASEID='" + SqlStr(strCaseID) + "'";
                    dm.my_odbc_do(strSql);

                    // counts is the number of delivery rows for the case. It is capped at 5, the
                    // same number of lines per slot that clearVar resets. For example, a case with
                    // 7 products prints its first 5.
                    strSql = "SELECT COUNT(*) AS SUM FROM " + pTableName_deliver + " WHERE CASEID='" + SqlStr(strCaseID) + "'";
                    dm.my_odbc_find(strSql, "");
                    dm.my_odbc_result("SUM", ref counts);

                    if (counts > 5)
                        counts = 5;
                    // A case with no delivery rows takes no slot: page does not advance and
                    // strCurrCaseID is not updated.
                    if (counts <= 0)
                        continue;

                    int nVipType = 0;
                    nVipType = ctsTools.Functions.atoi(mydg_Assign.get_cell(j, "VIPTYPE"));
                    // The VIP name is looked up only for a positive VIPTYPE found in
                    // CRM_DIRECT_COMMON; otherwise VipType[page] is not assigned here.
                    if (nVipType > 0 && dm.my_odbc_find("CRM_DIRECT_COMMON", "FLD_NAME='VIPTYPE' AND FLD_INDEX=" + nVipType) > 0)
                    {
                        dm.my_odbc_result("FLD_VALUE", ref strValue);
                        myPrint.VipType[page] = strValue;
                    }

                    // This find must come after the COUNT and VIP queries. It positions dm on the
                    // case's first delivery row, from which the header fields and then each
                    // product line are read.
                    dm.my_odbc_find(pTableName_deliver, "caseid='" + SqlStr(strCaseID) + "'");

                    decimal de_premoney = 0;
                    decimal de_price_total = 0;
                    decimal de_money = 0;

                    dm.my_odbc_result("PREMONEY", ref de_premoney);
                    myPrint.PreMoney[page] = de_premoney.ToString();			//标头预付订金

                    //client info
                    dm.my_odbc_result("PERSON", ref strValue);
                    myPrint.LinkMan[page] = strValue;

                    dm.my_odbc_result("TEL", ref strValue);
                    myPrint.Telephone[page] = strValue;

                    dm.my_odbc_result("MOBILE", ref strValue);
                    myPrint.Mobile[page] = strValue;

                    dm.my_odbc_result("GHID_SALES", ref strValue);
                    myPrint.CaseGhid[page] = strValue;

                    dm.my_odbc_result("SDATE", ref strValue);
                    // An eight-character SDATE is taken as yyyyMMdd, the format Product_Delivery
                    // writes. It is split into year, month and day with Chinese date markers; a
                    // value of any other length is printed as stored.
                    if (strValue.Length == 8)
                        myPrint.CaseDate[page] = strValue.Substring(0, 4) + "年" + strValue.Substring(4, 2) + "月" + strValue.Substring(6) + "日";
                    else
                        myPrint.CaseDate[page] = strValue;

                    dm.my_odbc_result("GHID_DELIVER", ref strValue);
                    myPrint.CaseGhidDeliver[page] = strValue;

                    dm.my_odbc_result("ADDRESS", ref strValue);
                    myPrint.Address[page] = strValue;

                    dm.my_odbc_result("ZIP", ref strValue);
                    myPrint.Zip[page] = strValue;

                    dm.my_odbc_result("MEMO", ref strValue);
                    myPrint.Memo[page] = strValue;

                    dm.my_odbc_result("PAYMENTTYPE", ref strValue);
                    myPrint.PaymentType[page] = strValue;

                    if (myPrint.PaymentType[page] == "")
                        myPrint.PaymentType[page] = "货到付款";			//付款方式为空时,显示'货到付款'

                    //product info
                    for (int i = 1; i <= counts; i++)
                    {
                        myPrint.ProductSn[page, i - 1] = i.ToString();

                        dm.my_odbc_result("PRODUCT_NAME", ref strValue);			//产品名称
                        myPrint.ProductName[page, i - 1] = strValue;

                        dm.my_odbc_result("PRICE_REAL", ref strValue);			//价格
                        myPrint.ProductPrice[page, i - 1] = strValue;

                        dm.my_odbc_result("COUNTS", ref strValue);				//数量
                        myPrint.ProductCounts[page, i - 1] = strValue;

                        dm.my_odbc_result("PRICE_TOTAL", ref strValue);			//总价
                        myPrint.ProductPriceTotal[page, i - 1] = strValue;

                        de_price_total += ctsTools.Functions.atodec(myPrint.ProductPriceTotal[page, i - 1]);
                        dm.my_odbc_nextrows(1);
                    }

                    myPrint.DeliverMoney[page] = "0.00";			//标头送货金额(送货费用)

                    // The amount to collect is the printed line totals minus the prepaid deposit;
                    // for example, totals of 300 with PREMONEY 100 give 200.
                    de_money = de_price_total - de_premoney;
                    myPrint.ReceiveMoney[page] = de_money.ToString();			//标头收款金额

                    // A print happens once slot 1 is filled, so each of these prints carries two
                    // cases.
                    if (page == 1)
                    {
                        myPrint.CountPerPage = 2;
                        myPrint.Print();            //打印
                        clearVar(myPrint);
                    }

                    strCurrCaseID = strCaseID;			//缓存变量
                    if (page == 0)
                    {
                        page = 1;
                    }
                    else if (page == 1)
                    {
                        page = 0;
                    }
                }
            }
            // The connection is closed before the final single-slot print, which needs no more
            // queries.
            dm.my_odbc_disconnect();

            if (page == 1)
            {
                myPrint.CountPerPage = 1;
                myPrint.Print();            //打印
                clearVar(myPrint);
            }
        }

        /// <summary>
        /// Resets the product line arrays for both slots and all five lines after each print, so a
        /// case with fewer lines does not show the previous case's leftover lines.
        /// </summary>
        private void clearVar(PrintCollection.PrintCase myPrint)
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    myPrint.ProductSn[j, i] = "";
                    myPrint.ProductName[j, i] = "";
                    myPrint.ProductPrice[j, i] = "";
                    myPrint.ProductCounts[j, i] = "";
                    myPrint.ProductPriceTotal[j, i] = "";
                }
            }
        }

        /*
         * 产品分拣
         * 输入：配送公司
         *       配送商品
         * 输出：CRM_CASE2.STATUS,
         *      CRM_PRODUCT_STORAGE_OUTCOME
         *      CRM_PRODUCT_DELIVER
         * */
        private int Product_Delivery(string strDept_id, string strCaseid)
        {
            // Returns -1 when the case is missing or has no outbound-stock rows, and 1 once at
            // least one row has been moved; Assign_All stops on a negative result. dm reads the
            // case and then steps through its outbound-stock rows, while dm2 does the per-row
            // lookups and writes so dm keeps its position.
            int ret = 0;
            int nResult = -1;
            string user_id = null;
            string uname = null;
            string prov = null;
            string city = null;
            string address = null;
            string zip = null;
            string tel = null;
            string mobile = null;
            string fax = null;
            string email = null;
            string person = null;
            decimal premoney = 0;
            string strSql;
            string strPaymentType = null;
            string flow_id = null;
            string strWhere;
            int ViptyPe = 0;
            DataSet caseset = null;
            string memo = null;
            ctsTools.my_odbc dm = new ctsTools.my_odbc(pmSys.conn_crm);
            //1
            Hashtable myhashtable;

            // Step 1 copies the case's customer and payment fields into locals that every delivery
            // row of the case receives.
            strSql = "select * from " + pTableName_Case + " where caseid='" + SqlStr(strCaseid) + "'";
            ret = dm.my_odbc_find(strSql);
            if (ret <= 0)
            {
                dm.my_odbc_disconnect();
                return nResult;
            }

            dm.my_odbc_result("USERID", ref user_id);
            dm.my_odbc_result("UNAME", ref uname);
            dm.my_odbc_result("PROV", ref prov);
            dm.my_odbc_result("CITY", ref city);
            dm.my_odbc_result("ADDRESS", ref address);
            dm.my_odbc_result("ZIP", ref zip);
            dm.my_odbc_result("TEL", ref tel);
            dm.my_odbc_result("MOBILE", ref mobile);
            dm.my_odbc_result("FAX", ref fax);
            dm.my_odbc_result("EMAIL", ref email);
            dm.my_odbc_result("PERSON", ref person);
            dm.my_odbc_result("PREMONEY", ref premoney);
            dm.my_odbc_result("PAYMENTTYPE", ref strPaymentType);
            dm.my_odbc_result("VIPTYPE", ref ViptyPe);
            dm.my_odbc_result("MEMO", ref memo);

            //2
            ret = dm.my_odbc_find("CRM_PRODUCT_STORAGE_OUTCOME", "caseid='" + SqlStr(strCaseid) + "'");
            // With no outbound-stock rows, the user may send the case back to nCheck_unPass; in
            // both cases nothing is assigned and -1 is returned.
            if (ret < 1)
            {
                if (ctsTools.Functions.MsgBox_OK("注意：订单<" + strCaseid + ">没有产品出库清单，需要重新审核吗？"))
                {
                    myhashtable = new Hashtable();
                    myhashtable.Add("STATUS", e_Status_case.nCheck_unPass);
                    dm.my_odbc_update(pTableName_Case, myhashtable, "CASEID='" + SqlStr(strCaseid) + "'");
                }
                dm.my_odbc_disconnect();
                return nResult;
            }

            //3
            ctsTools.my_odbc dm2 = new ctsTools.my_odbc(pmSys.conn_crm);
            // my_odbc_nextrows at the end of each pass moves dm to the next outbound row, and its
            // result in ret ends the loop when it is 0 or less.
            while (ret > 0)
            {
                dm.my_odbc_result("FLOW_ID", ref flow_id);
                strWhere = "FLOW_ID='" + SqlStr(flow_id) + "'";
                // caseset receives the full outbound row for this FLOW_ID; its first row supplies
                // the columns copied into the delivery row and the SDATE that is reformatted as
                // yyyyMMdd.
                dm2.my_odbc_find(pTableName_outcome, strWhere, ref caseset);
                // Each entry names a delivery column and the value it gets on top of the copied
                // outbound columns. These include the company, the time of assignment, the case's
                // customer fields, IFPRINT 0 and STATUS 3, which Refresh_dgvDeliver filters on.
                string[,] addlist =
            {
                {"","GHID_SEND",strDept_id},//0
                {"","SDATE_OUT",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},//1
                {"","SDATE",ctsTools.Functions.ConvertStrToDateTime(caseset.Tables[0].Rows[0]["SDATE"].ToString()).ToString("yyyyMMdd")},//2
                {"","USERID",user_id},//3
                {"","UNAME",uname},//4
                {"","CASEID",strCaseid},//5
                {"","PROV",prov},//6
                {"","CITY",city},//7
                {"","MEMO",memo },//8
                {"","ADDRESS",address},//9
                {"","ZIP",zip},//10
                {"","TEL",tel},//11
                {"","FAX",fax},//12
                {"","EMAIL",email},//13
                {"","PERSON",person},//14
                {"","PAYMENTTYPE",strPaymentType},//15
                {"","PREMONEY",premoney.ToString()},//16
                {"","VIPTYPE",ViptyPe.ToString()},
                {"","MOBILE",mobile},
                {"","GHID_DELIVER",pmAgent.uid},
                {"","IFPRINT","0"},
                {"","STATUS","3"}
            };
                DataTable my_dt1 = ctsTools.Functions.convert_dt_to_dt(caseset.Tables[0], pTableName_deliver, pmSys.conn_crm, addlist);

                if (my_dt1.Rows.Count > 0)
                {
                    // Any delivery row already present for the same FLOW_ID is deleted before the
                    // insert, so assigning a case again, even to another company, replaces its
                    // rows instead of duplicating them.
                    if (dm2.my_odbc_find(pTableName_deliver, strWhere) > 0)
                    {
                        dm2.my_odbc_delete(pTableName_deliver, strWhere);
                    }
                    dm2.my_odbc_addnew("CRM_PRODUCT_DELIVER", my_dt1);
                }

                // The outbound row gets status 3 and the company, matching the delivery row just
                // written; Product_Delivery_Cancel sets it back to 2.
                myhashtable = new Hashtable();
                myhashtable.Add("status", 3);
                myhashtable.Add("GHID_SEND", strDept_id);
            
                dm2.my_odbc_update(pTableName_outcome, myhashtable, strWhere);

                ret = dm.my_odbc_nextrows(1);
                // nResult becomes 1 only after at least one outbound row has been processed.
                nResult = 1;
            }
            dm2.my_odbc_disconnect();

            // After all rows, the case moves to nDistrib; that change alone takes it off the
            // unassigned list, because that list requires nPayment_pass.
            myhashtable = new Hashtable();
            myhashtable.Add("STATUS", e_Status_case.nDistrib);
            dm.my_odbc_update(pTableName_Case, myhashtable, "CASEID='" + SqlStr(strCaseid) + "'");

            // GHID_SEND on the case is written only when COL_LENGTH finds a GHID_SEND column on
            // CRM_CASE2.
            dm.my_odbc_do("UPDATE " + pTableName_Case + " SET GHID_SEND='" + SqlStr(strDept_id) + "' WHERE COL_LENGTH('CRM_CASE2', 'GHID_SEND') IS NOT NULL AND CASEID='" + SqlStr(strCaseid) + "'");
            dm.my_odbc_disconnect();

            return nResult;
        }

        /*
         * 取消分拣
         * 输入：已分拣订单
         * 输出：CRM_CASE2.STATUS
         *      CRM_PRODUCT_STORAGE_OUTCOME
         *      CRM_PRODUCT_DELIVER
         * */
        private void Product_Delivery_Cancel(int rows)
        {
            // Cancelling works by CASEID, so every delivery and outbound row of the case is
            // reversed, not only the product on the given row.
            string caseid = mydg_Assign.get_cell(rows, "CASEID");
            string strWhere = "caseid='" + SqlStr(caseid) + "'";

            ctsTools.my_odbc dm = new ctsTools.my_odbc(pmSys.conn_crm);
            Hashtable myTable = new Hashtable();
            // The case returns to nPayment_pass with an empty GHID_SEND, the two conditions the
            // unassigned query tests, so it appears there again.
            ctsTools.Functions.ht_SaveEx("STATUS", e_Status_case.nPayment_pass, ref myTable);
            ctsTools.Functions.ht_SaveEx("GHID_SEND", "", ref myTable);
            dm.my_odbc_update(pTableName_Case, myTable, "caseid='" + SqlStr(caseid) + "'");			//输入1个哈希表(2,3参数串)执行更新

            // myTable is reused, with STATUS saved again as "2" before the outbound rows are
            // updated; Product_Delivery had set those rows to 3.
            ctsTools.Functions.ht_SaveEx("STATUS", "2", ref myTable);
            dm.my_odbc_update(pTableName_outcome, myTable, strWhere);

            // The delivery rows are deleted last; the next Refresh_dgvDeliver then no longer shows
            // them in the assigned grid.
            dm.my_odbc_delete(pTableName_deliver, strWhere);
            dm.my_odbc_disconnect();
        }
    }
}
