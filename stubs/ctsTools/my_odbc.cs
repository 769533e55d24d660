// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// my_odbc: one connection to the database and a cursor on the rows of the last query.
using System;
using System.Collections;
using System.Data;

namespace ctsTools
{
	public class my_odbc
	{
		public my_odbc(string strConn) { throw new NotImplementedException(); }

		public int my_odbc_find(string strSql) { throw new NotImplementedException(); }
		public int my_odbc_find(string strTable, string strWhere) { throw new NotImplementedException(); }
		public int my_odbc_find(string strSql, ref DataSet ds) { throw new NotImplementedException(); }
		public int my_odbc_find(string strSql, ref DataTable dt) { throw new NotImplementedException(); }
		public int my_odbc_find(string strSql, ref Hashtable ht) { throw new NotImplementedException(); }
		public int my_odbc_find(string strTable, string strWhere, ref DataSet ds) { throw new NotImplementedException(); }
		public int my_odbc_find<T>(string strSql, out T result) where T : class, new() { throw new NotImplementedException(); }
		public int my_odbc_nextrows(int n) { throw new NotImplementedException(); }

		public int my_odbc_result(string strCol, ref string v) { throw new NotImplementedException(); }
		public int my_odbc_result(string strCol, ref int v) { throw new NotImplementedException(); }
		public int my_odbc_result(string strCol, ref decimal v) { throw new NotImplementedException(); }
		public int my_odbc_result<T>(string strCol, out T v) { throw new NotImplementedException(); }

		public int my_odbc_update(string strTable, Hashtable ht, string strWhere) { throw new NotImplementedException(); }
		public int my_odbc_update(string strTable, string strWhere) { throw new NotImplementedException(); }
		public int my_odbc_addnew(string strTable, Hashtable ht) { throw new NotImplementedException(); }
		public int my_odbc_addnew(string strTable, DataTable dt) { throw new NotImplementedException(); }
		public int my_odbc_addnew(string strTable) { throw new NotImplementedException(); }
		public int my_odbc_addnew(string strTable, string strDummy) { throw new NotImplementedException(); }
		public int my_odbc_delete(string strTable, string strWhere) { throw new NotImplementedException(); }
		public int my_odbc_do(string strSql) { throw new NotImplementedException(); }
		public void my_odbc_set_new() { throw new NotImplementedException(); }
		public void my_odbc_set(string strCol, object v) { throw new NotImplementedException(); }
		public void my_odbc_disconnect() { throw new NotImplementedException(); }
	}
}
