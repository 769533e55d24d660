/*
 * A modal query dialog built from a field table the caller supplies. InitField creates one input
 * per row, or a start and end pair for datetime rows, and Get_Condition turns what was typed into
 * the body of a WHERE clause. The result travels through the shared static pmSys.frmstrParams
 * together with DialogResult: OK leaves a condition of at least "1=1", Cancel leaves an empty
 * string, and invalid input keeps the dialog open. Field rows are read by index through isList and
 * Fld_Type, so every helper assumes the same column layout.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
    /// <summary>
    /// 查询窗口: 按调用者给出的字段输入查询条件, 确定后把条件(不含WHERE)放到 pmSys.frmstrParams,
    /// 取消时 pmSys.frmstrParams 为空.
    /// 字段每行: 名称, 字段名, 类型(varchar/int/smallint/decimal/datetime), 是否列表("1"), 列表内容
    /// (如 "0-未确认,1-已确认", 或 "SELECT 代码 AS 字段名,名称 FROM ...")
    /// </summary>
    public partial class frmSearch : Form
    {
        /// <summary>
        /// Rows are fields; columns are caption, column name, type, list flag and list content. At
        /// least three columns are needed for Fld_Type, and list handling applies only when a fifth
        /// column exists.
        /// </summary>
        private string[,] pFields;
        private my_ToolStrip myToorBar = new my_ToolStrip();
        private my_Field myFld = new my_Field(2);

        public frmSearch(string[,] fields, int nType)
        {
            InitializeComponent();
            pFields = fields;
        }

        private void frmSearch_Load(object sender, EventArgs e)
        {
            this.Text = "查询";
            InitToolbar();
            InitField();
        }

        private void InitToolbar()
        {
            myToorBar.fill_fld("查询", "Query", CalriRix.Properties.Resources.myFindItem_Image);
            myToorBar.fill_fld("Separator", "Separator1", 0, 3);
            myToorBar.fill_fld("取消", "Cancel", CalriRix.Properties.Resources.myCancelItem_Image);
            myToorBar.fill_toolStrip(toolStrip1);
            myToorBar.btnItemClick += new btnClickEventHandler(myToorBar_btnItemClick);
        }

        //每个查询字段一个输入框, 日期字段输入起止日期
        private void InitField()
        {
            myFld.SetCaption = "查询条件";
            for (int i = 0; i < pFields.GetLength(0); i++)
            {
                string strName = pFields[i, 1];
                if (isList(i))
                {
                    myFld.fill_fld(pFields[i, 0], strName, 20, 1);
                    string strList = pFields[i, 4];
                    // SELECT lists are loaded from the database using the column names that
                    // Select_Cols extracts; any other text is passed to set_list as a fixed list.
                    if (strList.TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
                        myFld.set_list(strName, strList, Select_Cols(strList), pmSys.conn_crm);
                    else
                        myFld.set_list(strName, strList);
                }
                else if (Fld_Type(i) == "datetime")
                {
                    // A datetime column gets two inputs, for example SDATE and SDATE_END;
                    // Get_Condition and the clearing loop below both rely on this _END suffix.
                    myFld.fill_fld(pFields[i, 0] + "(起)", strName, 18, 5, true, false, "", "yyyy-MM-dd");
                    myFld.fill_fld(pFields[i, 0] + "(止)", strName + "_END", 18, 5, true, false, "", "yyyy-MM-dd");
                }
                else
                    myFld.fill_fld(pFields[i, 0], strName, 20);
            }
            myFld.fill_gpBox(gbSearch);
            //开始时所有条件为空
            for (int i = 0; i < pFields.GetLength(0); i++)
            {
                // Runs after fill_gpBox, once every input, including each _END input, has been
                // created.
                myFld.set_item_text(pFields[i, 1], "");
                if (Fld_Type(i) == "datetime")
                    myFld.set_item_text(pFields[i, 1] + "_END", "");
            }
        }

        private void myToorBar_btnItemClick(object sender, string name, string parms, int nparms)
        {
            if (name == "Query")
            {
                string strWhere = Get_Condition();
                // null means Wrong_Input has already reported a bad entry, so the dialog stays
                // open for correction.
                if (strWhere == null)
                    return;
                //没有输入条件时查询全部
                pmSys.frmstrParams = strWhere == "" ? "1=1" : strWhere;
                this.DialogResult = DialogResult.OK;
                Close();
            }
            else if (name == "Cancel")
            {
                // Clearing the shared value means a condition left from an earlier query is not
                // read after a cancel.
                pmSys.frmstrParams = "";
                this.DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// 由输入的内容生成查询条件: 文字用 LIKE, 数字和列表代码用 =, 日期为起止范围;
        /// 输入有误时提示并返回 null
        /// </summary>
        private string Get_Condition()
        {
            // Each non-empty field adds one parenthesised condition, joined by AND. For example,
            // NAME typed as ab and QTY typed as 5 give (NAME LIKE '%ab%') AND (QTY=5); nothing
            // typed gives an empty string.
            string strWhere = "";
            for (int i = 0; i < pFields.GetLength(0); i++)
            {
                string strName = pFields[i, 1];
                string strType = Fld_Type(i);
                string strCond = "";
                // A list field whose type is datetime falls to the else branch and is compared by
                // its code, not as a range.
                if (strType == "datetime" && !isList(i))
                {
                    string strFrom = myFld.get_item_text(strName).Trim();
                    string strTo = myFld.get_item_text(strName + "_END").Trim();
                    DateTime dt;
                    if (strFrom != "")
                    {
                        if (!DateTime.TryParse(strFrom, out dt))
                            return Wrong_Input(i, strName, "日期");
                        strCond = strName + ">='" + dt.ToString("yyyy-MM-dd") + "'";
                    }
                    if (strTo != "")
                    {
                        if (!DateTime.TryParse(strTo, out dt))
                            return Wrong_Input(i, strName + "_END", "日期");
                        // The end bound is exclusive at the following day, so rows with any time
                        // on the end day still match; either bound may be given alone.
                        strCond += (strCond == "" ? "" : " AND ") + strName + "<'" + dt.AddDays(1).ToString("yyyy-MM-dd") + "'";
                    }
                }
                else
                {
                    // List fields use the selected code from get_item_value, not the displayed
                    // text.
                    string strValue = (isList(i) ? myFld.get_item_value(strName) : myFld.get_item_text(strName)).Trim();
                    if (strValue == "")
                        continue;
                    // The numeric test comes before the list test, so a numeric list code is
                    // compared unquoted. NumberStyles.Number with the invariant culture accepts
                    // text such as 1,200.5, which is written back as 1200.5.
                    if (strType == "int" || strType == "smallint" || strType == "decimal")
                    {
                        decimal dValue;
                        if (!decimal.TryParse(strValue, NumberStyles.Number, CultureInfo.InvariantCulture, out dValue))
                            return Wrong_Input(i, strName, "数字");
                        strCond = strName + "=" + dValue.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (isList(i))
                        strCond = strName + "='" + SqlText(strValue) + "'";
                    else
                        strCond = strName + " LIKE '%" + SqlText(strValue) + "%'";
                }
                if (strCond != "")
                    strWhere += (strWhere == "" ? "" : " AND ") + "(" + strCond + ")";
            }
            return strWhere;
        }

        /// <summary>
        /// Shows the field caption in the message, moves focus to the offending input and returns
        /// null, which Get_Condition passes straight back to the caller.
        /// </summary>
        private string Wrong_Input(int i, string strName, string strKind)
        {
            Functions.MsgBox("<" + pFields[i, 0] + ">请输入" + strKind + "！");
            myFld.get_item(strName).Focus();
            return null;
        }

        //第4列为"1"且有列表内容的字段用下拉列表
        private bool isList(int i)
        {
            // The column-count check runs first, so a four-column table never reads index 4.
            return pFields.GetLength(1) > 4 && pFields[i, 3] == "1" && pFields[i, 4] != "";
        }

        private string Fld_Type(int i)
        {
            // Type text is trimmed and lowercased, so "DateTime" or " INT " still match the
            // comparisons.
            return pFields[i, 2].Trim().ToLower();
        }

        //列表SQL中 SELECT 与 FROM 之间的列名(有 AS 时取别名), 如 "STORE_HOUSE_ID,FLD_VALUE"
        private static string Select_Cols(string strSql)
        {
            // Substring(6) drops the leading SELECT, which InitField has already checked for; the
            // text must contain " FROM " with a space on each side.
            string strCols = strSql.Trim().Substring(6);
            strCols = strCols.Substring(0, strCols.ToUpper().IndexOf(" FROM "));
            string[] arrCols = strCols.Split(',');
            for (int i = 0; i < arrCols.Length; i++)
            {
                string[] arrWords = arrCols[i].Trim().Split(new char[] { ' ', '.' }, StringSplitOptions.RemoveEmptyEntries);
                // The last word after splitting on spaces and dots is kept, so FLD_INDEX AS
                // STORE_HOUSE_ID gives STORE_HOUSE_ID and t.FLD_VALUE gives FLD_VALUE.
                arrCols[i] = arrWords[arrWords.Length - 1];
            }
            return string.Join(",", arrCols);
        }

        //SQL 字符串转义(MariaDB 中反斜杠也是转义符)
        private static string SqlText(string value)
        {
            // Backslashes and single quotes are each doubled, so it's becomes it''s and a\b
            // becomes a\\b.
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
