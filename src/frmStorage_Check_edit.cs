/*
 * Edits one stock-check row, identified by AUTOID, in a report table whose name the caller passes
 * in; only the actual quantity and actual amount can be changed. Load sizes the form to its page,
 * builds the field panel and then loads the row. Save validates both inputs, works out the
 * differences from the book values shown on the form and updates four columns. It then shows the
 * differences, writes an operation history entry and asks the owning list to refresh that table.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
    /// <summary>
    /// 库存盘点记录: 盘点报告表(CRM_PRODUCT_STORAGE_REPORT_仓库_日期)中的一条记录, 输入实际库存量和
    /// 实际库存金额, 保存时算出盈亏数量和盈亏金额, 并刷新盘点列表
    /// </summary>
    public partial class frmStorage_Check_edit : Form
    {
        /// <summary>
        /// Kept as text; every WHERE built from it passes it through Functions.atoi first.
        /// </summary>
        private string pAutoid = "";
        /// <summary>
        /// Default only; the three-argument constructor replaces it with the report table to edit.
        /// </summary>
        private string pTableName = "CRM_PRODUCT_STORAGE_REPORT";
        private frmStorage_Invent_list myowner = null;
        private my_ToolStrip myToorBar = new my_ToolStrip();
        private my_Field myFld = new my_Field(2);

        /// <summary>
        /// Leaves myowner null, so Save skips the list refresh.
        /// </summary>
        public frmStorage_Check_edit()
        {
            InitializeComponent();
        }
        public frmStorage_Check_edit(string strAutoid, string strTableName, frmStorage_Invent_list owner)
        {
            InitializeComponent();
            pAutoid = strAutoid;
            pTableName = strTableName;
            myowner = owner;
        }

        private void frmStorage_Check_edit_Load(object sender, EventArgs e)
        {
            this.Text = "库存盘点记录";
            fun_CRM.fill_fit_form_size(this);
            InitToolbar();
            InitField();
            // Runs after InitField, so the fields being filled are already defined.
            myFld.Load(pTableName, "AUTOID=" + Functions.atoi(pAutoid), pmSys.conn_crm);
        }

        private void InitToolbar()
        {
            myToorBar.fill_fld("保存", "Save", CalriRix.Properties.Resources.mySaveItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("关闭", "Close", CalriRix.Properties.Resources.myCloseItem_Image);
            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }

        //只有实际库存量和实际库存金额可以修改
        private void InitField()
        {
            myFld.SetCaption = "库存盘点";
            myFld.fill_fld("编号", "AUTOID", 10, 0, false);
            myFld.fill_fld("入库批次号", "BATCH_NUM", 30, 0, false);
            myFld.fill_fld("产品类别", "PRODUCT_CLASS", 20, 1, false);
            myFld.set_list("PRODUCT_CLASS", "SELECT FLD_INDEX AS PRODUCT_CLASS,FLD_VALUE  FROM CRM_DIRECT_COMMON WHERE FLD_NAME='PRODUCT_CLASS'", "PRODUCT_CLASS,FLD_VALUE", pmSys.conn_crm);
            myFld.fill_fld("产品标识", "PRODUCT_ID", 10, 0, false);
            myFld.fill_fld("产品编号", "PRODUCT_CODE", 20, 0, false);
            myFld.fill_fld("产品名称", "PRODUCT_NAME", 60, 0, false);
            myFld.fill_fld("-", "-", 0);
            myFld.fill_fld("上期库存量", "LASTSTOCKNUM", 10, 0, false);
            myFld.fill_fld("本期入库量", "INNUM", 10, 0, false);
            myFld.fill_fld("本期出库量", "OUTNUM", 10, 0, false);
            myFld.fill_fld("账面库存量", "STOCKNUM", 10, 0, false);
            myFld.fill_fld("账面金额", "STOCKMONEY", 10, 0, false, false, "", "decimal");
            myFld.fill_fld("-", "-1", 0);
            // Only these two fields pass true for the two arguments that every other field leaves
            // false.
            myFld.fill_fld("实际库存量", "REALSTOCKNUM", 10, 0, true, true, "", "int");
            myFld.fill_fld("实际库存金额", "REALSTOCKMONEY", 10, 0, true, true, "", "decimal");
            myFld.fill_fld("盈亏数量", "WAXNUM", 10, 0, false);
            myFld.fill_fld("盈亏金额", "WAXMONEY", 10, 0, false, false, "", "decimal");
            myFld.fill_fld("盘点日期", "SDATE", 20, 0, false);
            myFld.fill_gpBox(gbCheck);
        }

        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            if (name == "Save")
            {
                string strNum = myFld.get_item_text("REALSTOCKNUM").Trim();
                string strMoney = myFld.get_item_text("REALSTOCKMONEY").Trim();
                decimal dMoney = 0;
                // A blank quantity or amount is allowed and means not counted; only non-blank text
                // is checked, and the amount is parsed as an invariant-culture decimal.
                if (strNum != "" && !Functions.isNumber(strNum))
                {
                    Functions.MsgBox("实际库存量请输入数字！");
                    myFld.get_item("REALSTOCKNUM").Focus();
                    return;
                }
                if (strMoney != "" && !decimal.TryParse(strMoney, NumberStyles.Number, CultureInfo.InvariantCulture, out dMoney))
                {
                    Functions.MsgBox("实际库存金额请输入数字！");
                    myFld.get_item("REALSTOCKMONEY").Focus();
                    return;
                }
                //盈亏 = 实际 - 账面; 未盘点(为空)时盈亏也为空
                Hashtable htSave = new Hashtable();
                if (strNum == "")
                {
                    htSave["REALSTOCKNUM"] = DBNull.Value;
                    htSave["WAXNUM"] = DBNull.Value;
                }
                else
                {
                    htSave["REALSTOCKNUM"] = Functions.atoi(strNum);
                    // The difference is actual minus book quantity; for example, actual 95 against
                    // STOCKNUM 100 saves WAXNUM -5.
                    htSave["WAXNUM"] = Functions.atoi(strNum) - Functions.atoi(myFld.get_item_text("STOCKNUM"));
                }
                if (strMoney == "")
                {
                    htSave["REALSTOCKMONEY"] = DBNull.Value;
                    htSave["WAXMONEY"] = DBNull.Value;
                }
                else
                {
                    htSave["REALSTOCKMONEY"] = dMoney;
                    // Money follows the same rule: actual 950.50 against STOCKMONEY 1000 gives
                    // -49.50.
                    htSave["WAXMONEY"] = dMoney - Functions.atodec(myFld.get_item_text("STOCKMONEY"));
                }
                my_odbc myOdbc = new my_odbc(pmSys.conn_crm);
                // Only these four columns are written; the book columns stay as loaded.
                myOdbc.my_odbc_update(pTableName, htSave, "AUTOID=" + Functions.atoi(pAutoid));
                myOdbc.my_odbc_disconnect();
                // DBNull.Value.ToString() is an empty string, so a blank input also blanks the
                // difference shown on the form.
                myFld.set_item_text("WAXNUM", htSave["WAXNUM"].ToString());
                myFld.set_item_text("WAXMONEY", htSave["WAXMONEY"].ToString());

                //操作历史记录
                fun_CRM.addnew_op_hist(1, "修改库存盘点记录", "修改库存盘点记录", "TABLE=" + pTableName + ";KEY=" + pAutoid);
                // Passes the table name so the list can reload the report this row belongs to.
                if (myowner != null)
                    myowner.Refrsh_List(pTableName);
                Functions.MsgBox("保存库存盘点记录成功！");
            }
            else if (name == "Close")
            {
                Close();
            }
        }
    }
}
