/*
 * Checks the my_odbc wrapper against the live database: which Hashtable entries its writes keep,
 * how its row cursor moves and reads typed values, whether text whose UTF-16 codes end in D8 or DB
 * survives writes and searches, and which T-SQL forms it runs. The constructor loads settings,
 * opens one connection and clears leftover rows. Dispose clears them again, drops the copied
 * report table and disconnects.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using CalriRix;
using ctsTools;
using Xunit;

namespace CalriRix.Tests
{
    // The rules the jobs rest on, against the real MariaDB. Rows use CASEID 'T_ODBC_%' and are removed.
    public class OdbcTests : IDisposable
    {
        /// <summary>
        /// One connection per test, since xUnit builds a new instance for each test.
        /// </summary>
        readonly my_odbc db;

        public OdbcTests()
        {
            Program.LoadSettings();
            db = new my_odbc(pmSys.conn_crm);
            // Clears rows left by an earlier run that stopped before Dispose.
            db.my_odbc_delete("CRM_PRODUCT_PAYMENT", "CASEID LIKE 'T_ODBC_%'");
        }

        public void Dispose()
        {
            db.my_odbc_delete("CRM_PRODUCT_PAYMENT", "CASEID LIKE 'T_ODBC_%'");
            // Only the third test creates this table. Dropping it here also covers that test
            // failing before its own drop.
            db.my_odbc_do("DROP TABLE IF EXISTS T_ODBC_REPORT");
            db.my_odbc_disconnect();
        }

        [Fact]
        public void WritesKeepOnlyTheTargetsColumnsAndTheCursorWalksTheRows()
        {
            // a whole row copied from elsewhere: unknown keys, a control, a lower-case key and an identity value
            var ht = new Hashtable { { "CASEID", "T_ODBC_1" }, { "type", 2 }, { "PRICE_TOTAL", 12.5m }, { "AUTOID", 999999 },
                { "CART_LIST", new ListBox() }, { "NOT_A_COLUMN", "x" }, { "UNAME", "张三" } };
            // Unknown keys and the ListBox are dropped, and lower-case "type" still reaches TYPE.
            // AUTOID is not taken from the table (see the check below).
            Assert.Equal(1, db.my_odbc_addnew("CRM_PRODUCT_PAYMENT", ht));
            // Starts an empty pending row, so only CASEID is set for the second insert and
            // PRICE_TOTAL stays unset.
            db.my_odbc_set_new();
            db.my_odbc_set("CASEID", "T_ODBC_2");
            Assert.Equal(1, db.my_odbc_addnew("CRM_PRODUCT_PAYMENT"));

            // Returns the row count, 2, with the cursor on the first row by CASEID, T_ODBC_1.
            Assert.Equal(2, db.my_odbc_find("CRM_PRODUCT_PAYMENT", "CASEID LIKE 'T_ODBC_%' ORDER BY CASEID"));
            long autoid; string uname = "?"; decimal total = -1; int type = -1;
            db.my_odbc_result("AUTOID", out autoid);
            db.my_odbc_result("uname", ref uname);
            db.my_odbc_result("PRICE_TOTAL", ref total);
            db.my_odbc_result("TYPE", ref type);
            // The identity column assigned its own value rather than 999999.
            Assert.NotEqual(999999, autoid);
            Assert.Equal("张三", uname);
            // The decimal comes back at the column's scale: 12.5 is read as 12.50.
            Assert.Equal("12.50", total.ToString());
            Assert.Equal(2, type);

            // a write does not move the cursor; a failing one returns an error code
            Assert.Equal(1, db.my_odbc_update("CRM_PRODUCT_PAYMENT", new Hashtable { { "MEMO", "备注" } }, "CASEID='T_ODBC_2'"));
            // A statement the database rejects returns -1 instead of throwing, and leaves the
            // cursor where it was.
            Assert.Equal(-1, db.my_odbc_do("UPDATE CRM_PRODUCT_PAYMENT SET PRODICT_ID=1"));
            // Moves one row to T_ODBC_2 and returns 1. The update and the failed statement did not
            // disturb the cursor.
            Assert.Equal(1, db.my_odbc_nextrows(1));
            string caseid = "", price = "?";
            db.my_odbc_result("CASEID", ref caseid);
            db.my_odbc_result("PRICE_TOTAL", ref price);
            Assert.Equal("T_ODBC_2", caseid);
            // An unset PRICE_TOTAL reads as an empty string, not "?".
            Assert.Equal("", price);
            // Past the last row it returns 0 and the cursor stays on T_ODBC_2.
            Assert.Equal(0, db.my_odbc_nextrows(1));
            db.my_odbc_result("CASEID", ref caseid);
            Assert.Equal("T_ODBC_2", caseid);

            // the forms that hand over the rows report 1 for any rows, 0 for none, and always give a table
            DataTable dt = null;
            Assert.Equal(1, db.my_odbc_find("SELECT * FROM CRM_PRODUCT_PAYMENT WHERE CASEID LIKE 'T_ODBC_%'", ref dt));
            Assert.Equal("备注", dt.Select("CASEID='T_ODBC_2'")[0]["MEMO"]);
            DataSet ds;
            // No rows gives 0 but still a DataSet holding an empty table, not null.
            Assert.Equal(0, db.my_odbc_find("SELECT * FROM CRM_PRODUCT_PAYMENT WHERE 1>1", out ds));
            Assert.Empty(ds.Tables[0].Rows);
        }

        [Fact]
        public void TextWhoseCodesEndInD8ToDBIsWrittenReadAndFoundWhole()
        {
            // 盘 U+76D8, 付 U+4ED8, 进 U+8FDB: the driver counts UTF-16 text by the low byte of each code
            Assert.Equal(1, db.my_odbc_addnew("CRM_PRODUCT_PAYMENT", new Hashtable { { "CASEID", "T_ODBC_盘" }, { "UNAME", "付款进货" } }));
            Assert.Equal(1, db.my_odbc_update("CRM_PRODUCT_PAYMENT", new Hashtable { { "MEMO", "盘点a" } }, "CASEID='T_ODBC_盘'"));
            // Lower-case t_odbc_ and upper-case A still match, so the comparison ignores case.
            Assert.Equal(1, db.my_odbc_find("CRM_PRODUCT_PAYMENT", "CASEID='t_odbc_盘' AND UNAME='付款进货' AND MEMO='盘点A'"));
            string uname = "", memo = "";
            db.my_odbc_result("UNAME", ref uname);
            db.my_odbc_result("MEMO", ref memo);
            // The stored text keeps its case and every character.
            Assert.Equal("付款进货|盘点a", uname + "|" + memo);
            Assert.Single(Ui.Sql("SELECT * FROM CRM_PRODUCT_PAYMENT WHERE CASEID=? AND UNAME=?", "t_odbc_盘", "付款进货").Rows);
        }

        [Fact]
        public void SqlServerWritingsRunAndTheObjectReconnects()
        {
            Assert.Equal(1, db.my_odbc_find("SELECT TOP 1 * FROM CTS_OPIDK ORDER BY GHID DESC"));
            string date = "";
            // Takes the full statement with an empty second argument. The DATETIME is read back as
            // yyyy-MM-dd HH:mm:ss.
            db.my_odbc_find("SELECT CAST('2024-01-02 03:04:05' AS DATETIME) AS D, LEN('ab  ') AS L", "");
            db.my_odbc_result("D", ref date);
            Assert.Equal("2024-01-02 03:04:05", date);

            Functions.dt_CopyTable_stru("CRM_PRODUCT_STORAGE_REPORT", "T_ODBC_REPORT", pmSys.conn_crm, "AUTOID");
            Assert.True(Functions.isExist_Table("T_ODBC_REPORT", pmSys.conn_crm));
            Assert.Equal(1, db.my_odbc_do("INSERT INTO T_ODBC_REPORT (STOCKNUM) VALUES (1)"));
            // A full-width space (U+3000) before WHERE still lets the statement run and update the
            // one row.
            Assert.Equal(1, db.my_odbc_do("UPDATE T_ODBC_REPORT SET STOCKNUM=2\u3000WHERE AUTOID=1"));
            db.my_odbc_do("IF EXISTS (SELECT * FROM sysobjects WHERE (name = 'T_ODBC_REPORT')) DROP TABLE [T_ODBC_REPORT]");
            Assert.False(Functions.isExist_Table("T_ODBC_REPORT", pmSys.conn_crm));

            // A second disconnect in a row raises no error.
            db.my_odbc_disconnect();
            db.my_odbc_disconnect();
            // The next query reconnects by itself and finds both agent rows.
            Assert.Equal(2, db.my_odbc_find("CTS_OPIDK", "GHID IN ('8001','8002')"));
        }
    }
}
