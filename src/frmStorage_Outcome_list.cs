/*
 * Shows records from the CRM_PRODUCT_STORAGE_OUTCOME table in a grid with a toolbar, and opens an
 * edit form for a chosen record. On Load the form sets its title and position, builds the toolbar,
 * then sets up the grid columns and the default query. Every toolbar click goes through one
 * handler, which picks a branch by the button's name string. Each query branch builds a SELECT on
 * the same table, ordered by FLOW_ID descending, and passes it to the grid helper's refresh.
 */
using System;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
    public partial class frmStorage_Outcome_list : Form
    {
        /// <summary>
        /// Table name formatted into every SELECT in this form, so all views and searches read the
        /// same table.
        /// </summary>
        private string pTableName = "CRM_PRODUCT_STORAGE_OUTCOME";
        /// <summary>
        /// Toolbar helper: InitToolbar adds the buttons, binds them to toolStrip1 and subscribes
        /// the click handler.
        /// </summary>
        public my_ToolStrip myToorBar = new my_ToolStrip();
        /// <summary>
        /// Grid helper behind dgvStorage_outcome: Filldgv sets its columns and connection, and the
        /// toolbar branches reload it through refresh.
        /// </summary>
        public my_dataGrid mydgStorage_come = new my_dataGrid(27);

        public frmStorage_Outcome_list()
        {
            InitializeComponent();
        }

        private void frmStorage_Outcome_list_Load(object sender, EventArgs e)
        {
            this.Text = "出库管理";
            this.StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            // Both steps run before the user can interact, so the grid helper has its columns and
            // connection before any toolbar refresh is called.
            InitToolbar();
            Filldgv();
        }

        private void InitToolbar()
        {
            // The second argument is the name myToorBar_btnItemClick compares against, so a
            // button's name and its branch there must match exactly. Separator entries pass 0 and
            // 3 in place of an image.
            myToorBar.fill_fld("新添", "AddNew", Properties.Resources.myAddNewItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("查询", "Query", Properties.Resources.myQueryItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            myToorBar.fill_fld("显示待出库记录", "Query_unOutcome", Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("显示已出库记录", "Query_Outcome", Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("刷新", "Refresh", Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("输出到Excel", "Output_Excel", Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("Separator", "Separator3", 0, 3);
            myToorBar.fill_fld("关闭", "Close", Properties.Resources.myCloseItem_Image);
            // Binds the items to the designer's toolStrip1, after every fill_fld call has added
            // its item.
            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }

        private void Filldgv()
        {
            int i = 0;
            // Default view: rows with STATUS 2 or 3, plus any row whose ghid equals the current
            // user's uid, whatever its status. The Refresh branch rebuilds the same string, so the
            // two must change together.
            string sSQL = string.Format("SELECT * FROM {0} WHERE (STATUS=2 or STATUS=3) or ghid='" + pmAgent.uid + "' ORDER BY FLOW_ID DESC", pTableName);
            i = 0;
            // Caption, connection and select string are set before the columns and fill_header,
            // which binds the helper to the grid.
            mydgStorage_come.SetCaption = "出库管理";
            mydgStorage_come.SetConnStr = pmSys.conn_crm;
            mydgStorage_come.SetSelectStr = sSQL;
            // The column index comes from i++, so columns appear in call order: 0 for FLOW_ID up
            // to 15 for GHID. Inserting a call shifts every later index.
            mydgStorage_come.fill_fld(i++, "出库流水号", "FLOW_ID", 16, 4);
            mydgStorage_come.fill_fld(i++, "订单编号", "CASEID", 0);
            mydgStorage_come.fill_fld(i++, "用户代码", "USERID", 0);
            mydgStorage_come.fill_fld(i++, "用户名称", "UNAME", 20, 4);
            mydgStorage_come.fill_fld(i++, "订单状态", "STATUS", 12, 1);
            // Maps stored STATUS numbers to labels, given as comma-separated "code-label" pairs.
            mydgStorage_come.set_cols_cbo_list("STATUS", "0-待审核,1-待财务确认,2-待分拣,3-待出库,4-配送中,5-退货,6-返厂处理,7-完成,8-配送失败");
            mydgStorage_come.fill_fld(i++, "产品类别", "PRODUCT_CLASS", 10);
            mydgStorage_come.fill_fld(i++, "产品标识", "PRODUCT_ID", 10);
            mydgStorage_come.fill_fld(i++, "产品名称", "PRODUCT_NAME", 30);
            mydgStorage_come.fill_fld(i++, "产品序列号", "SERIAL_NO", 10);
            mydgStorage_come.fill_fld(i++, "成交价格", "PRICE_REAL", 10);
            mydgStorage_come.fill_fld(i++, "数量", "COUNTS", 8);
            mydgStorage_come.fill_fld(i++, "购买总价", "PRICE_TOTAL", 8);
            mydgStorage_come.fill_fld(i++, "订货日期", "SDATE", 15);
            mydgStorage_come.fill_fld(i++, "销售员工号", "GHID_SALES", 10, 0);
            mydgStorage_come.fill_fld(i++, "出库日期", "SDATE_OUT", 15);
            mydgStorage_come.fill_fld(i++, "出库人工号", "GHID", 10, 0);
            mydgStorage_come.fill_header(dgvStorage_outcome);
            mydgStorage_come.CellLinkClicked += new CellLinkClickedEventHandler(mydgStorage_come_CellLinkClicked);
        }

        private void mydgStorage_come_CellLinkClicked(object sender, String text, int rows, int cols)
        {
            // The clicked row's FLOW_ID keys the edit form. An empty value ends the handler
            // without opening anything.
            string flow_id = mydgStorage_come.get_cell(rows, "FLOW_ID");
            if (flow_id == "")
            {
                return;
            }
            // The tab title carries the flow id, for example "产品出库编辑-1001" for id 1001.
            fun_CRM.tabBody_AddForm(this, "产品出库编辑-" + flow_id, new frmStorage_Outcome_edit(flow_id));
        }

        private void myToorBar_btnItemClick(Object sender, string name, string parms, int nparms)
        {
            if (name == "AddNew")
            {
                // The parameterless constructor opens the edit form for a new record.
                fun_CRM.tabBody_AddForm(this, "新增产品出库信息", new frmStorage_Outcome_edit());
            }
            else if (name == "Query")
            {
                // Each row holds caption, column, SQL type, a flag and a list. Only the STATUS row
                // has flag "1" with a code-label list; every other row has "0" and an empty list.
                string[,] mFldName = new string[15, 5]{
                    {"出库流水号","FLOW_ID","varchar","0",""},
                    {"工单编号","CASEID","varchar","0",""},
                    {"用户名称","UNAME","varchar","0",""},
                    {"仓库编号","STORE_HOUSE_ID","smallint","0",""},
                    {"产品标识","PRODUCT_ID","int","0",""},
                    {"产品名称","PRODUCT_NAME","varchar","0",""},
                    {"产品拼音码","PYM","varchar","0",""},
                    {"产品类别","PRODUCT_CLASS","varchar","0",""},
                    {"购买总价","PRICE_TOTAL","decimal","0",""},
                    {"购买数量","COUNTS","int","0",""},
                    {"订货日期","SDATE","datetime","0",""},
                    {"销售员工号","GHID_SALES","varchar","0",""},
                    {"出库日期","SDATE_OUT","datetime","0",""},
                    {"出库人工号","GHID","varchar","0",""},
                    {"状态","STATUS","int","1","0-待审核,1-待财务确认,2-待分拣,3-待出库,4-配送中,5-退货,6-返厂处理,7-完成,8-配送失败"},
                };
                // Cleared before the modal search dialog, so a value present afterwards can only
                // have come from that dialog. It is then used as the WHERE condition. If it is
                // still empty, the grid is left unchanged.
                pmSys.frmstrParams = "";
                frmSearch myFrm = new frmSearch(mFldName, 5);
                myFrm.ShowDialog();
                if (pmSys.frmstrParams != "")
                {
                    string strSQL;
                    strSQL = string.Format("SELECT * FROM {0} WHERE {1} ORDER BY FLOW_ID DESC", pTableName,
                        pmSys.frmstrParams);
                    mydgStorage_come.refresh(strSQL);
                }
            }
            else if (name == "Query_unOutcome")
            {
                // Shows only rows with STATUS 3.
                string sSQL = string.Format("SELECT * FROM {0} WHERE (STATUS=3) ORDER BY FLOW_ID DESC", pTableName,
                        pmSys.frmstrParams);
                mydgStorage_come.refresh(sSQL);
            }
            else if (name == "Query_Outcome")
            {
                // Shows rows with STATUS 4 or above, from 4 up to 8 in the STATUS list.
                string sSQL = string.Format("SELECT * FROM {0} WHERE (STATUS>=4) ORDER BY FLOW_ID DESC", pTableName,
                               pmSys.frmstrParams);
                mydgStorage_come.refresh(sSQL);
            }
            else if (name == "Refresh")
            {
                // Restores the default view built in Filldgv.
                string sSQL = string.Format("SELECT * FROM {0} WHERE (STATUS=2 or STATUS=3) or ghid='" + pmAgent.uid + "' ORDER BY FLOW_ID DESC", pTableName);
                mydgStorage_come.refresh(sSQL);
            }
            else if (name == "Output_Excel")
            {//工具栏--输出到exel
                // Exports the grid control's contents to Excel.
                Functions.OutputDataGrid_toExcelFile(dgvStorage_outcome, "出库清单", "出库清单", true);
            }
            else if (name == "Close")
            {
                Close();
            }
        }
    }
}
