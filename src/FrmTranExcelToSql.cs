/*
 * Imports work-order rows from a chosen Excel workbook into CRM_PRODUCT_DELIVER_RETURN_EC,
 * inserting new case ids and updating existing ones. The user picks a file through btnSelect, and
 * btnNext runs fnTransfer and then closes the form when a path is present. fnTransfer reads the
 * workbook into a DataSet and walks its first table row by row. For each row it looks up the case
 * id before choosing insert or update. All rows share one my_odbc connection, which is
 * disconnected after the last row or when an exception is caught.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using ctsTools;
using Excel = Microsoft.Office.Interop.Excel;

namespace CalriRix
{
    public partial class frmTranExcelToSql : Form
    {
        #region 定义
        clsFuns myPro = new clsFuns();

        #endregion

        #region  初始化
        
        private string[,] mySheetInfo;

        #endregion

        #region 事件(Event)

        public frmTranExcelToSql()
        {
            InitializeComponent();
        }


        #endregion

        #region 控件事件

        private void frmTranExcelToSql_Load(object sender, EventArgs e)
        {
            txtFile.Focus();
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // Fills the path box with the file chosen in the dialog, whose filter lists .xls files
            // first.
            txtFile.Text = clsFuns.GetFile("Microsoft Excel Files (*.xls)|*.xls|All Files (*.*)|*.*", 0);
            txtFile.Focus();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            fnTransfer();
            // The form closes whenever the path box is non-empty, including after the import
            // showed an error; with an empty path, fnTransfer has already shown its prompt and the
            // form stays open.
            if (txtFile.Text.Length > 0) this.Close();
        }

        #endregion

        #region 移植函数
        private void fnTransfer()
        {
            Excel.Application ObjExcel = null;
            my_odbc odbc = new my_odbc(pmSys.conn_crm);
            // An empty path is rejected before Excel is started or any row is read.
            if (txtFile.Text.Length == 0)
            {
                Functions.MsgBox("请选择一个Excel文件！");
                return;
            }
            try
            {
                ObjExcel = new Excel.ApplicationClass();
                ObjExcel.DisplayAlerts = false;
                //需要将提示框和警告禁止掉，不然转换过程中会出现多个提示框，需要人为按键,
                //下面这句代码就是将系统提示和警告消息禁用

                DataSet ds = Functions.inputDataSet_fromExcelFile(txtFile.Text);
                Hashtable ht = new Hashtable();


                // Only the first table of the DataSet is imported, and any further tables in it
                // are not read.
                DataTable dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Rows with an empty 工单编号 cell are skipped, because the case id is the key for
                    // both the lookup and the update condition.
                    if ((dt.Rows[i]["工单编号"].ToString()).Length == 0)
                    {
                        continue;
                    }

                    int hasrows;
                    // Single quotes are doubled so the id stays inside the SQL literal; for
                    // example, A'B becomes caseid='A''B'. A result of zero or less leads to an
                    // insert, and anything greater leads to an update.
                    hasrows = odbc.my_odbc_find("select * from CRM_PRODUCT_DELIVER_RETURN_EC where caseid='" +
                        dt.Rows[i]["工单编号"].ToString().Replace("'", "''") + "'");
                    //生成插入数据表的记录
                    if (hasrows <= 0)
                    {
                        // The hashtable is reused for every row, so it is cleared first;
                        // Hashtable.Add throws when a key is already present.
                        ht.Clear();
                        ht.Add("CASEID", dt.Rows[i]["工单编号"].ToString());
                        ht.Add("USERID", dt.Rows[i]["客户代码"].ToString());
                        ht.Add("CASE_STATUS", dt.Rows[i]["工单状态"].ToString());
                        ht.Add("CASENAME", dt.Rows[i]["工单名称"].ToString());
                        ht.Add("UNAME", dt.Rows[i]["客户名称"].ToString());
                        ht.Add("TEL", dt.Rows[i]["联系电话"].ToString());
                        ht.Add("MOBILE", dt.Rows[i]["手机号码"].ToString());
                        ht.Add("ADDRESS", dt.Rows[i]["&详细地址"].ToString());
                        ht.Add("ZIP", dt.Rows[i]["邮政编码"].ToString());
                        ht.Add("MEMO", dt.Rows[i]["备注"].ToString());
                        // On both insert and update, GHID takes the current agent's id rather than
                        // a sheet column, and STATUS is set to "0".
                        ht.Add("GHID", pmAgent.uid);
                        ht.Add("STATUS", "0");
                        ht.Add("PERSON", dt.Rows[i]["客户名称"].ToString());
                        ht.Add("PRICE_TOTAL", dt.Rows[i]["购买总价"].ToString());
                        ht.Add("EC_NUM", dt.Rows[i]["订单编号"].ToString());
                        ht.Add("SDATE", dt.Rows[i]["建立日期"].ToString());
                        ht.Add("GHID_SEND", dt.Rows[i]["配送公司"].ToString());
                        ht.Add("DELIVERFAIL", dt.Rows[i]["配送失败原因"].ToString());


                        odbc.my_odbc_addnew("CRM_PRODUCT_DELIVER_RETURN_EC", ht);
                    }
                    else
                    {
                        // The update sets the same columns as the insert except CASEID, which is
                        // used in the WHERE condition instead.
                        ht.Clear();
                        ht.Add("USERID", dt.Rows[i]["客户代码"].ToString());
                        ht.Add("CASENAME", dt.Rows[i]["工单名称"].ToString());
                        ht.Add("CASE_STATUS", dt.Rows[i]["工单状态"].ToString());
                        ht.Add("UNAME", dt.Rows[i]["客户名称"].ToString());
                        ht.Add("TEL", dt.Rows[i]["联系电话"].ToString());
                        ht.Add("MOBILE", dt.Rows[i]["手机号码"].ToString());
                        ht.Add("ADDRESS", dt.Rows[i]["&详细地址"].ToString());
                        ht.Add("ZIP", dt.Rows[i]["邮政编码"].ToString());
                        ht.Add("MEMO", dt.Rows[i]["备注"].ToString());
                        ht.Add("GHID", pmAgent.uid);
                        ht.Add("STATUS", "0");
                        ht.Add("PERSON", dt.Rows[i]["客户名称"].ToString());
                        ht.Add("PRICE_TOTAL", dt.Rows[i]["购买总价"].ToString());
                        ht.Add("EC_NUM", dt.Rows[i]["订单编号"].ToString());
                        ht.Add("SDATE", dt.Rows[i]["建立日期"].ToString());
                        ht.Add("GHID_SEND", dt.Rows[i]["配送公司"].ToString());
                        ht.Add("DELIVERFAIL", dt.Rows[i]["配送失败原因"].ToString());


                        odbc.my_odbc_update("CRM_PRODUCT_DELIVER_RETURN_EC", ht,
                            "caseid='" + dt.Rows[i]["工单编号"].ToString().Replace("'", "''")  + "'");
                    }

                }

                //关闭连接
                odbc.my_odbc_disconnect();

                Functions.MsgBox("数据导入完成！");

            }
            catch (System.Exception e)
            {
                // On failure, the connection is closed and the Excel instance started above is
                // quit before the innermost exception is shown.
                odbc.my_odbc_disconnect();
                if (ObjExcel != null)
                {
                    ((Excel._Application)ObjExcel).Quit();
                    ObjExcel = null;
                }
                MessageBox.Show(
               e.GetBaseException().ToString(),
              "TranExcelToSql", MessageBoxButtons.OK,
             MessageBoxIcon.Error);
            }
        }
        #endregion


        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

    }
}
