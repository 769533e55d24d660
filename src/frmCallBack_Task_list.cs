/*
 * Lists callback tasks from CRM_CALLBACK_TASK and opens the order editor for the task a user
 * picks. Load builds the toolbar, then the grid columns, then fills the grid with unfinished
 * tasks. Toolbar buttons switch between the unfinished list and the full list, or open the
 * selected task. Opening a task re-reads its row by AUTOID from the CRM database and hands the
 * table name, id and row values to frmCase_edit_order.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
    /// <summary>
    /// 回访任务列表(CRM_CALLBACK_TASK): 选中任务后打开订单窗口进行回访, 任务完成后订单窗口调用 Refrsh_List 刷新
    /// </summary>
    public partial class frmCallBack_Task_list : Form
    {
        private string pTableName = "CRM_CALLBACK_TASK";
        private my_ToolStrip myToorBar = new my_ToolStrip();
        private my_dataGrid mydg = new my_dataGrid(20);

        public frmCallBack_Task_list()
        {
            InitializeComponent();
        }

        private void frmCallBack_Task_list_Load(object sender, EventArgs e)
        {
            this.Text = "回访任务列表";
            InitToolbar();
            InitDataGridView();
            Refrsh_List(0);
        }

        private void InitToolbar()
        {
            myToorBar.fill_fld("回访", "CallBack", CalriRix.Properties.Resources.myPhoneItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("未完成任务", "Query_undo", CalriRix.Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("所有任务", "Query_all", CalriRix.Properties.Resources.myRefreshItem_Image);
            myToorBar.fill_fld("Separator", "Separator2", 0, 3);
            myToorBar.fill_fld("关闭", "Close", CalriRix.Properties.Resources.myCloseItem_Image);
            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }

        private void InitDataGridView()
        {
            int i = 0;
            mydg.SetTable = pTableName;
            // WHERE 1<>1 selects no rows, so this query only gives the grid its column layout; the
            // rows come from Refrsh_List.
            mydg.SetSelectStr = "SELECT * FROM " + pTableName + " WHERE 1<>1";
            mydg.SetConnStr = pmSys.conn_crm;
            mydg.fill_fld(i++, "任务编号", "AUTOID", 8, 4);
            mydg.fill_fld(i++, "任务状态", "STATUS", 10, 1);
            // Codes come from e_Status_task, so the drop-down stays in step with them. With the
            // current values the list reads "0-待回访,1-回访中,2-回访成功,3-回访失败".
            mydg.set_cols_cbo_list("STATUS", string.Format("0-待回访,{0}-回访中,{1}-回访成功,{2}-回访失败",
                e_Status_task.nCallBacking, e_Status_task.nSucces, e_Status_task.nFail));
            mydg.fill_fld(i++, "任务来源", "FROM_TYPE", 10, 1);
            mydg.set_cols_cbo_list("FROM_TYPE", "未知,用户资料,联系人资料,工单资料,电话号码,其它来源");
            mydg.fill_fld(i++, "工单编号", "CASEID", 16, 4);
            mydg.fill_fld(i++, "客户代码", "USERID", 16);
            mydg.fill_fld(i++, "联系电话", "TEL", 15);
            mydg.fill_fld(i++, "回访次数", "CALLB_CNT", 8);
            mydg.fill_fld(i++, "回访人工号", "GHID", 10);
            mydg.fill_fld(i++, "回访日期", "SDATE", 20);
            mydg.fill_fld(i++, "回访结果", "SOLUTION", 30);
            mydg.fill_header(dgvTask);
            mydg.CellLinkClicked += new CellLinkClickedEventHandler(mydg_CellLinkClicked);
        }

        /// <summary>
        /// 刷新列表: 0-未完成的任务(待回访和回访中), 1-所有任务
        /// </summary>
        public void Refrsh_List(int nList)
        {
            // Mode 0 keeps rows whose STATUS is NULL or is neither success (2) nor fail (3),
            // oldest AUTOID first. The IS NULL test is needed because NOT IN is never true for
            // NULL. Any other nList lists every task, newest first.
            if (nList == 0)
                mydg.refresh(string.Format("SELECT * FROM {0} WHERE STATUS IS NULL OR STATUS NOT IN ({1},{2}) ORDER BY AUTOID",
                    pTableName, e_Status_task.nSucces, e_Status_task.nFail));
            else
                mydg.refresh("SELECT * FROM " + pTableName + " ORDER BY AUTOID DESC");
        }

        private void mydg_CellLinkClicked(object sender, string text, int rows, int cols)
        {
            Open_Task(rows);
        }

        //打开任务对应的订单窗口
        private void Open_Task(int nRow)
        {
            // A negative row, or a row without AUTOID, has no task to open.
            if (nRow < 0)
                return;
            string strAutoid = mydg.get_cell(nRow, "AUTOID");
            if (strAutoid == "")
                return;
            Hashtable htTask = new Hashtable();
            my_odbc myOdbc = new my_odbc(pmSys.conn_crm);
            // The connection is closed right after the lookup and before the return code is
            // checked, so it is released even when the row is not found.
            int iRtn = myOdbc.my_odbc_find("SELECT * FROM " + pTableName + " WHERE AUTOID=" + Functions.atol(strAutoid), ref htTask);
            myOdbc.my_odbc_disconnect();
            // Only a return of 1 opens the editor; any other code returns silently.
            if (iRtn != 1)
                return;
            // Show is modeless, so the list stays usable and several tasks can be open at once.
            new frmCase_edit_order(pTableName, strAutoid, htTask).Show();
        }

        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            if (name == "CallBack")
            {
                // CurrentCell is null when nothing is selected, and the button then does nothing.
                if (dgvTask.CurrentCell == null)
                    return;
                Open_Task(dgvTask.CurrentCell.RowIndex);
            }
            else if (name == "Query_undo")
            {
                Refrsh_List(0);
            }
            else if (name == "Query_all")
            {
                Refrsh_List(1);
            }
            else if (name == "Close")
            {
                this.Close();
            }
        }
    }
}
