/*
 * Shows one storage income detail row in a field box so its serial number can be entered and
 * saved, and steps through the other rows of the same batch. The Load handler builds the toolbar
 * and the fields, then Fill_Storage_Detail loads the row by FLOW_ID. For a row whose count is not
 * above 1 and that has a batch number, it also caches the FLOW_ID and SERIAL_NO of every row in
 * that batch in 1-based arrays. The click handler saves the serial to two tables after a duplicate
 * check, moves through the cached arrays with Pre and Next, or closes the form.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using ctsTools;

namespace CalriRix
{
    public partial class frmStorage_income_product_edit : Form
    {
        public my_ToolStrip myToorBar = new my_ToolStrip();
        public ctsTools.my_Field myFld = new ctsTools.my_Field(2);
        /// <summary>
        /// Connection used by Save for the duplicate check and the updates; it is disconnected
        /// after each successful save.
        /// </summary>
        private ctsTools.my_odbc pTable = new ctsTools.my_odbc(pmSys.conn_crm);
        private string pFlowid = "";
        private string pTableName = "CRM_PRODUCT_STORAGE_INCOME_DETAIL";
        /// <summary>
        /// pNum is the batch row count; pCounts is the 1-based position of the row on screen, kept
        /// in step with the Pre and Next buttons.
        /// </summary>
        private int pNum, pCounts;//记录条数
        /// <summary>
        /// Indexed 1 to pNum; slot 0 is never filled.
        /// </summary>
        private string[] pArrFlowid, pArrSerialno;//序号数据
        /// <summary>
        /// Match count from the last duplicate check in Save.
        /// </summary>
        public int rc;
        public frmStorage_income_product_edit()
        {
            InitializeComponent();
        }
        public frmStorage_income_product_edit(string strFlowid)
        {
            InitializeComponent();
            this.pFlowid = strFlowid;
        }
        /// <summary>
        /// Order matters: the toolbar must exist before Fill_Storage_Detail sets Pre and Next, and
        /// the fields must be registered before Load fills them.
        /// </summary>
        private void frmStorage_income_product_edit_Load(object sender, EventArgs e)
        {
            this.Text = "明细详细资料";
            fun_CRM.fill_fit_form_size(this);
            InitToolbar();
            InitGroupBox();//初始化字段
            Fill_Storage_Detail(pFlowid);
        }

        //SQL 字符串转义
        private static string SqlText(string value)
        {
            // Doubles each single quote so a value can sit inside a quoted SQL literal, e.g.
            // O'Neil becomes O''Neil; null gives an empty literal.
            return value == null ? "" : value.Replace("'", "''");
        }

        //初始化toolbar
        private void InitToolbar()
        {
            // The second argument of each item is the name string the click handler compares
            // against.
            myToorBar.fill_fld("保存", "Save", CalriRix.Properties.Resources.mySaveItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("上一条", "Pre", CalriRix.Properties.Resources.myMovePreviousItem_Image);
            myToorBar.fill_fld("下一条", "Next", CalriRix.Properties.Resources.myMoveNextItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("关闭", "Close", CalriRix.Properties.Resources.myCloseItem_Image);
            myToorBar.fill_toolStrip(toolStrip1);

            myToorBar.btnItemClick += new ctsTools.btnClickEventHandler(myToorBar_btnItemClick);
        }
        //refresh 详细资料grid
        private void Refresh_Grid()
        {

            frmStorage m_frmStorage = null;
            Form m_form = null;
            // The check is on the class name string, so with any other parent, or none, nothing is
            // refreshed.
            if (this.ParentForm != null && this.ParentForm.GetType().Name == "frmStorage")
            {
                m_frmStorage = (frmStorage)this.ParentForm;
                m_form = m_frmStorage.tabBody_subForm("frmStorage_income_product_list");
            }
            
            string strBatch_num = myFld.get_item_text("BATCH_NUM").Trim();
            // Reloads every detail row of the current batch, e.g. BATCH_NUM 12 gives ... WHERE
            // BATCH_NUM='12'.
            string sql = string.Format("SELECT * FROM {0} WHERE BATCH_NUM='{1}'",pTableName,SqlText(strBatch_num));

            if (m_form != null)
            {
                ((frmStorage_income_product_list)m_form).mydgDetail.refresh(sql);
               
            }
        }
        //初始化groupbox 字段信息
        private void InitGroupBox()
        {
            myFld.fill_fld("入库流水号", "FLOW_ID", 30, 0,false);
            myFld.fill_fld("入库批次号", "BATCH_NUM", 30, 0, false, false, "","int");
            myFld.fill_fld("-", "-", 0);
            // SERIAL_NO is the only field Save writes back.
            myFld.fill_fld("请输入序列号", "SERIAL_NO", 60, 0);
            myFld.fill_fld("产品全称", "PRODUCT_NAME", 30, 0, false,false);
            myFld.fill_fld("产品简称", "PRODUCT_SNAME", 30, 0, false,false);
            myFld.fill_fld("拼音助记码", "PYM", 30, 0, false,false);
            myFld.fill_fld("产品标识", "PRODUCT_ID", 30, 0, false,false,"","int");
            myFld.fill_fld("产品信息编号", "PRODUCT_CODE", 20, 0, false,false);
            myFld.fill_fld("产品特征描述", "DESP", 30, 0, false,false);
            myFld.fill_fld("产品属性", "PROPERTY", 30, 0, false,false);
            myFld.fill_fld("市场参考价格", "PRICE", 30, 0, false, false, "", "decimal");
            myFld.fill_fld("会员价", "PRICE_MEM", 30, 0, false, false, "", "decimal");
            myFld.fill_fld("计量单位", "UNITS", 30, 0, false, false);
            myFld.fill_fld("数量", "COUNTS", 30, 0, false,false,"","int");
            myFld.fill_fld("产品状态描述", "STATUS", 30, 0, false, false);
           string m_curr_sql;
           m_curr_sql= "SELECT * FROM CRM_PRODUCT_PROVIDER";
            myFld.fill_fld("供应商", "PROVIDER_ID", 30, (int)ctsTools.FldType.m_cmb, false, false);
            myFld.set_list("PROVIDER_ID", m_curr_sql, "PROVIDER_ID,PROVIDER_NAME", pmSys.conn_crm);

            myFld.fill_fld("-", "-1", 0);
            myFld.fill_fld("仓库", "STORE_HOUSE_ID", 30, (int)ctsTools.FldType.m_cmb, false, false, "");
            // FLD_INDEX is aliased to STORE_HOUSE_ID so the value column of the list has the same
            // name as the field.
            m_curr_sql = "SELECT FLD_INDEX AS STORE_HOUSE_ID,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='STORE_HOUSE'";
            myFld.set_list("STORE_HOUSE_ID", m_curr_sql, "STORE_HOUSE_ID,FLD_VALUE", pmSys.conn_crm);

            myFld.fill_fld("入库类型", "PTYPE", 30, (int)FldType.m_cmb, false, false);
            // Each comma-separated entry is a code and its label joined by a hyphen.
            myFld.set_list("PTYPE", "0-单件入库,1-批次入库,2-退货入库,3-配送失败入库");
            myFld.fill_fld("出厂日期", "PDATE", 30, (int)FldType.m_date, false, false,"", "yyyy-MM-dd");
            myFld.fill_fld("入库日期", "SDATE_IN", 30, (int)FldType.m_date, false, false, "", "yyyy-MM-dd");
            myFld.fill_fld("备注", "MEMO", 300, 0, true, false);
            myFld.fill_gpBox(groupBox1);
            myFld.set_MaxLenth("STATUS", 300);
            myFld.set_MaxLenth("DESP", 300);
        }
        //获取 入库明细

        public void Fill_Storage_Detail(string flowid)
        {
            // Fills every registered field from the row whose FLOW_ID matches, then puts the
            // cursor on the serial box.
            myFld.Load(pTableName, "FLOW_ID= '" + SqlText(flowid) + "'", pmSys.conn_crm);
            myFld.get_item_txt("SERIAL_NO").BackColor = Color.LightGreen;
            myFld.get_item_txt("SERIAL_NO").Focus();
            //获取条目数
            if (Functions.atoi(myFld.get_item_text("COUNTS")) > 1 || myFld.get_item_text("BATCH_NUM")=="")
            {
                myToorBar.set_readonly("Pre", true);
                myToorBar.set_readonly("Next", true);
                return;
            }
            //获取表
            my_odbc pTable = new my_odbc(pmSys.conn_crm);
            DataSet ds = new DataSet();
            pTable.my_odbc_find(pTableName, "BATCH_NUM='" + SqlText(myFld.get_item_text("BATCH_NUM")) + "'", ref ds);
            // The second find walks the rows with the cursor calls below, while the DataSet from
            // the first find only supplies the row count used to size the arrays.
            int n = pTable.my_odbc_find(pTableName, "BATCH_NUM='" + SqlText(myFld.get_item_text("BATCH_NUM")) + "'");
            int i = 0;
            this.pNum = ds.Tables[0].Rows.Count;
            pArrFlowid = new string[pNum + 1];
            pArrSerialno = new string[pNum + 1];
            // Loops while the find and each my_odbc_nextrows call return a positive value; i is
            // raised before use, so rows land at indexes 1, 2, 3 and so on.
            while (n > 0)
            {
                i = i + 1;
                string strTmp = "";
                pTable.my_odbc_result("FLOW_ID", ref strTmp);
                // Compares against the flow id the form was opened with, not the flowid argument.
                if (this.pFlowid == strTmp)
                {
                    pCounts = i;
                }
                pArrFlowid[i] = strTmp;
                pTable.my_odbc_result("SERIAL_NO", ref strTmp);
                pArrSerialno[i] = strTmp;
                n = pTable.my_odbc_nextrows(1);
            }
            // On the first line only Next is enabled (neither when it is also the last), on the
            // last only Pre, otherwise both; Next and Pre repeat this rule after each move.
            if (this.pCounts == 1)
            {
                myToorBar.set_readonly("Pre", true);
                myToorBar.set_readonly("Next", i == 1);
            }
            else if (i == pCounts)
            {
                myToorBar.set_readonly("Pre", false);
                myToorBar.set_readonly("Next", true);
            }
            else
            {
                myToorBar.set_readonly("Pre", false);
                myToorBar.set_readonly("Next", false);
            }

            pTable.my_odbc_disconnect();
        }

        /// <summary>
        /// name is the item name given in InitToolbar.
        /// </summary>
        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            if (name == "Save")//保存
            {
                //检测空的判断
                if (myFld.get_item_text("SERIAL_NO").Trim() == "")
                {
                    ctsTools.Functions.MsgBox("请输入产品序列号！");
                    myFld.get_item_txt("SERIAL_NO").Focus();
                    return;
                }
               
                string strProduct_ID = myFld.get_item_text("PRODUCT_ID").Trim();
                string strSerial_NO = myFld.get_item_text("SERIAL_NO").Trim();
                //检测产品是否存在！
                rc = pTable.my_odbc_find(pTableName, "(PRODUCT_ID='" + SqlText(strProduct_ID) + "') and (SERIAL_NO='" + SqlText(strSerial_NO) + "')");
                // A row with the same product and serial already exists. Resaving a row whose
                // serial is unchanged also matches itself. The grid is refreshed after either
                // branch.
                if (rc >= 1)
                {
                    ctsTools.Functions.MsgBox("产品序列号存在重复，请重新输入！");
                    myFld.get_item_txt("SERIAL_NO").Focus();
                }
                else
                {
                    //更新入库明细及库存
                    string strFlowid = myFld.get_item_text("FLOW_ID").Trim();//
                    // Only SERIAL_NO is staged, so the two updates below write just that column,
                    // to the detail row and to the CRM_PRODUCT_STORAGE row with the same FLOW_ID.
                    pTable.my_odbc_set_new();
                    pTable.my_odbc_set("SERIAL_NO", myFld.get_item_text("SERIAL_NO").Trim());
                    pTable.my_odbc_update(pTableName, "FLOW_ID='" + SqlText(strFlowid) + "'");
                    pTable.my_odbc_update("CRM_PRODUCT_STORAGE", "FLOW_ID='" + SqlText(strFlowid) + "'");
                    // Pre and Next show the serials read at load, so the line shown takes the new one.
                    if (pArrSerialno != null) pArrSerialno[pCounts] = strSerial_NO;
                    //断开连接
                    pTable.my_odbc_disconnect();
                    // The confirmation and the history log come only after both updates and the
                    // disconnect.
                    ctsTools.Functions.MsgBox("保存成功！");
                    //写日志
                    fun_CRM.addnew_op_hist(5, "增加产品序列号", "增加序列号","TABLE="+pTableName+";"+
                        "KEY=" + myFld.get_item_text("SERIAL_NO").Trim());
                }
                //刷新grid
                Refresh_Grid();
            }
            else if (name == "Next")//下一条
            {
                // Only FLOW_ID and SERIAL_NO change on screen; the other fields keep the values of
                // the row loaded first. The index stays in range because Next is disabled on the
                // last row, e.g. from 2 of 3 it moves to 3, which then disables Next.
                pCounts += 1;
                myFld.set_item_text("FLOW_ID", pArrFlowid[pCounts]);
                myFld.set_item_text("SERIAL_NO", pArrSerialno[pCounts]);
                if (pCounts == 1)
                {
                    myToorBar.set_readonly("Pre", true);
                    myToorBar.set_readonly("Next", false);
                }
                else if (pNum == pCounts)
                {
                    myToorBar.set_readonly("Pre", false);
                    myToorBar.set_readonly("Next", true);
                }
                else
                {
                    myToorBar.set_readonly("Pre", false);
                    myToorBar.set_readonly("Next", false);
                }
            }
            else if (name == "Pre")//上一条
            {
                // Mirror of Next: Pre is disabled at position 1, so the index never reaches the
                // unused slot 0.
                pCounts -= 1;
                myFld.set_item_text("FLOW_ID", pArrFlowid[pCounts]);
                myFld.set_item_text("SERIAL_NO", pArrSerialno[pCounts]);
                if (pCounts == 1)
                {
                    myToorBar.set_readonly("Pre", true);
                    myToorBar.set_readonly("Next", false);
                }
                else if (pNum == pCounts)
                {
                    myToorBar.set_readonly("Pre", false);
                    myToorBar.set_readonly("Next", true);
                }
                else
                {
                    myToorBar.set_readonly("Pre", false);
                    myToorBar.set_readonly("Next", false);
                }
            }
            else if (name == "Close")//关闭
            {
                // Closing only; nothing unsaved is checked first.
                this.Close();
            }
           
        }
        
    }
}
