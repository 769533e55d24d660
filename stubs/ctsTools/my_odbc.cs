// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// my_odbc: one connection to the database and a cursor on the rows of the last query.
// The database is MariaDB in sql_mode MSSQL standing in for SQL Server: the only SQL rewritten is what
// MariaDB refuses (SELECT TOP n, IF EXISTS (SELECT * FROM sysobjects ...) DROP TABLE, the U+3000 space).
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace ctsTools
{
	public class my_odbc
	{
		private string pConnStr;
		private OdbcConnection pConn;			//连接,用时才打开,断开后下次调用重新打开
		private DataTable pTable = new DataTable();	//最近一次查询的结果
		private int pRow = 0;					//游标所在行
		private Hashtable pSet = new Hashtable();	//my_odbc_set 暂存的字段值
		private Hashtable pColumns = new Hashtable();	//表名 -> 该表的字段

		public my_odbc(string strConn)
		{
			pConnStr = strConn;
		}

		//查询,返回行数,游标在第一行;出错返回 -1
		public int my_odbc_find(string strSql)
		{
			DataTable dt = query(strSql);
			pTable = dt ?? new DataTable();
			pRow = 0;
			return dt == null ? -1 : dt.Rows.Count;
		}

		//表名 + 条件;条件为空而第一个参数是整句 SELECT 时直接执行它
		public int my_odbc_find(string strTable, string strWhere)
		{
			return my_odbc_find(select_sql(strTable, strWhere));
		}

		//下面几种形式另把结果交给调用者:有记录返回 1,无记录 0,出错 -1
		public int my_odbc_find(string strSql, ref DataSet ds)
		{
			int n = my_odbc_find(strSql);
			ds = new DataSet();
			ds.Tables.Add(pTable);
			return Math.Sign(n);
		}

		public int my_odbc_find(string strSql, ref DataTable dt)
		{
			int n = my_odbc_find(strSql);
			dt = pTable;
			return Math.Sign(n);
		}

		//第一行: 字段名 -> 值(NULL 为 DBNull)
		public int my_odbc_find(string strSql, ref Hashtable ht)
		{
			int n = my_odbc_find(strSql);
			ht = Functions.dt_GetHashTable(pTable, 0);
			return Math.Sign(n);
		}

		public int my_odbc_find(string strTable, string strWhere, ref DataSet ds)
		{
			return my_odbc_find(select_sql(strTable, strWhere), ref ds);
		}

		public int my_odbc_find<T>(string strSql, out T result) where T : class, new()
		{
			object o = new T();
			int n = -1;
			if (o is DataTable)
			{
				DataTable dt = null;
				n = my_odbc_find(strSql, ref dt);
				o = dt;
			}
			else if (o is DataSet)
			{
				DataSet ds = null;
				n = my_odbc_find(strSql, ref ds);
				o = ds;
			}
			else if (o is Hashtable)
			{
				Hashtable ht = null;
				n = my_odbc_find(strSql, ref ht);
				o = ht;
			}
			result = (T)o;
			return n;
		}

		//游标后移 n 行,返回其后(含当前行)剩余的行数,越过末行返回 0
		public int my_odbc_nextrows(int n)
		{
			pRow += n;
			return pRow < pTable.Rows.Count ? pTable.Rows.Count - pRow : 0;
		}

		//当前行某字段的值:NULL 为 "",日期为 yyyy-MM-dd HH:mm:ss;无当前行或无此字段时不改变 v
		public int my_odbc_result(string strCol, ref string v)
		{
			object o = cell(strCol);
			if (o == null) return -1;
			v = to_string(o);
			return 1;
		}

		public int my_odbc_result(string strCol, ref int v)
		{
			object o = cell(strCol);
			if (o == null) return -1;
			try
			{
				v = o is DBNull ? 0 : Convert.ToInt32(o, CultureInfo.InvariantCulture);
				return 1;
			}
			catch (Exception) { return -1; }
		}

		public int my_odbc_result(string strCol, ref decimal v)
		{
			object o = cell(strCol);
			if (o == null) return -1;
			try
			{
				v = o is DBNull ? 0 : Convert.ToDecimal(o, CultureInfo.InvariantCulture);
				return 1;
			}
			catch (Exception) { return -1; }
		}

		public int my_odbc_result<T>(string strCol, out T v)
		{
			v = default(T);
			object o = cell(strCol);
			if (typeof(T) == typeof(string))
			{
				v = (T)(object)(o == null ? "" : to_string(o));
				return o == null ? -1 : 1;
			}
			if (o == null || o is DBNull) return o == null ? -1 : 1;
			try
			{
				v = (T)Convert.ChangeType(o, typeof(T), CultureInfo.InvariantCulture);
				return 1;
			}
			catch (Exception) { return -1; }
		}

		//写入:只写目标表中有的字段(不分大小写),非简单值(如 ListBox)不写;返回影响的行数,出错 -1;游标不动
		public int my_odbc_update(string strTable, Hashtable ht, string strWhere)
		{
			return write(strTable, ht, strWhere, false);
		}

		public int my_odbc_update(string strTable, string strWhere)
		{
			return write(strTable, pSet, strWhere, false);
		}

		//新增:另跳过自增字段(如 AUTOID)和空值
		public int my_odbc_addnew(string strTable, Hashtable ht)
		{
			return write(strTable, ht, null, true);
		}

		public int my_odbc_addnew(string strTable, DataTable dt)
		{
			int n = 0;
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				if (my_odbc_addnew(strTable, Functions.dt_GetHashTable(dt, i)) < 0) return -1;
				n++;
			}
			return n;
		}

		public int my_odbc_addnew(string strTable)
		{
			return write(strTable, pSet, null, true);
		}

		public int my_odbc_addnew(string strTable, string strDummy)
		{
			return write(strTable, pSet, null, true);
		}

		public int my_odbc_delete(string strTable, string strWhere)
		{
			return execute("DELETE FROM " + strTable + " WHERE " + strWhere, new ArrayList());
		}

		public int my_odbc_do(string strSql)
		{
			return execute(strSql, new ArrayList());
		}

		public void my_odbc_set_new()
		{
			pSet = new Hashtable();
		}

		public void my_odbc_set(string strCol, object v)
		{
			pSet[strCol] = v;
		}

		public void my_odbc_disconnect()
		{
			if (pConn == null) return;
			pConn.Close();
			pConn.Dispose();
			pConn = null;
		}

		//带参数(?)的查询,出错返回 null;本库内部使用
		internal DataTable query(string strSql, params object[] values)
		{
			OdbcConnection conn = connect();
			if (conn == null) return null;
			strSql = rewrite(strSql);
			try
			{
				using (OdbcCommand cmd = new OdbcCommand(strSql, conn))
				{
					foreach (object v in values) cmd.Parameters.Add(my_odbc_param(v));
					return my_odbc_fill(cmd, new DataTable());
				}
			}
			catch (Exception e)
			{
				report(e, strSql);
				return null;
			}
		}

		private int execute(string strSql, ArrayList values)
		{
			OdbcConnection conn = connect();
			if (conn == null) return -1;
			strSql = rewrite(strSql);
			try
			{
				using (OdbcCommand cmd = new OdbcCommand(strSql, conn))
				{
					foreach (object v in values) cmd.Parameters.Add(my_odbc_param(v));
					return cmd.ExecuteNonQuery();
				}
			}
			catch (Exception e)
			{
				report(e, strSql);
				return -1;
			}
		}

		//MariaDB Connector/ODBC 3.1.15 用 libmariadb 的 utf16le 数 SQL_C_WCHAR 文字的长度,看的是每个字的低字节:
		//低字节为 D8-DB 的字(盘 U+76D8、付 U+4ED8、进 U+8FDB 等)算作四字节的代理对,
		//每有一个,写入的参数尾部多一个字(\0 或缓冲区后的内存),读出的值尾部少一个字.
		//所以文字不走 UTF-16: 参数以 UTF-8 字节传(服务器仍按连接的字符集和排序规则比较),结果中的文字以字节读出按 UTF-8 解开
		public static OdbcParameter my_odbc_param(object v)
		{
			return new OdbcParameter("", v is string ? Encoding.UTF8.GetBytes((string)v) : v);
		}

		//执行查询,结果加入 dt(同 OdbcDataAdapter.Fill: 重名字段加序号,行为未改动状态),返回 dt
		public static DataTable my_odbc_fill(OdbcCommand cmd, DataTable dt)
		{
			if (cmd.Connection.State != ConnectionState.Open) cmd.Connection.Open();
			using (OdbcDataReader r = cmd.ExecuteReader(CommandBehavior.SequentialAccess))
			{
				for (int i = 0; i < r.FieldCount; i++)
				{
					string name = r.GetName(i);
					for (int n = 1; dt.Columns.Contains(name); n++) name = r.GetName(i) + n;
					dt.Columns.Add(name, r.GetFieldType(i));
				}
				byte[] buf = new byte[8192];
				while (r.Read())
				{
					object[] row = new object[r.FieldCount];
					for (int i = 0; i < r.FieldCount; i++)
					{
						if (r.GetFieldType(i) != typeof(string) || r.IsDBNull(i))
						{
							row[i] = r.GetValue(i);
							continue;
						}
						MemoryStream ms = new MemoryStream();
						for (long n, off = 0; (n = r.GetBytes(i, off, buf, 0, buf.Length)) > 0; off += n) ms.Write(buf, 0, (int)n);
						row[i] = Encoding.UTF8.GetString(ms.ToArray());
					}
					dt.LoadDataRow(row, true);
				}
			}
			return dt;
		}

		private int write(string strTable, Hashtable ht, string strWhere, bool bInsert)
		{
			Hashtable cols = columns(strTable);
			if (cols == null) return -1;
			ArrayList names = new ArrayList();
			ArrayList values = new ArrayList();
			foreach (DictionaryEntry de in ht)
			{
				string[] col = (string[])cols[de.Key.ToString().ToUpperInvariant()];
				if (col == null || names.Contains(col[0]) || (bInsert && col[1] != "")) continue;
				object v = de.Value;
				if (v == null || v is DBNull)
				{
					if (bInsert) continue;	//新增时空值不写,字段取其缺省值
					v = DBNull.Value;
				}
				else if (v is DateTime) v = ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss");
				else if (v is bool) v = (bool)v ? "1" : "0";
				else if (v is IConvertible) v = Convert.ToString(v, CultureInfo.InvariantCulture);
				else continue;
				names.Add(col[0]);
				values.Add(v);
			}
			if (names.Count == 0) return 0;
			string strSql;
			if (bInsert)
			{
				strSql = "INSERT INTO " + strTable + " (`" + string.Join("`,`", (string[])names.ToArray(typeof(string)))
					+ "`) VALUES (" + string.Join(",", new string[names.Count]).Replace(",", "?,") + "?)";
			}
			else
			{
				strSql = "UPDATE " + strTable + " SET `" + string.Join("`=?,`", (string[])names.ToArray(typeof(string))) + "`=?";
				if (!string.IsNullOrEmpty(strWhere)) strSql += " WHERE " + strWhere;
			}
			return execute(strSql, values);
		}

		//表的字段: 大写名 -> {名, 自增标记}
		private Hashtable columns(string strTable)
		{
			string name = strTable.Trim().Trim('[', ']', '`');
			Hashtable cols = (Hashtable)pColumns[name];
			if (cols != null) return cols;
			DataTable dt = query("SELECT COLUMN_NAME, EXTRA FROM information_schema.COLUMNS WHERE TABLE_SCHEMA=DATABASE() AND TABLE_NAME=?", name);
			if (dt == null) return null;
			cols = new Hashtable();
			foreach (DataRow r in dt.Rows)
			{
				string col = r[0].ToString();
				cols[col.ToUpperInvariant()] = new string[] { col, r[1].ToString().IndexOf("auto_increment", StringComparison.OrdinalIgnoreCase) >= 0 ? "1" : "" };
			}
			pColumns[name] = cols;
			return cols;
		}

		private OdbcConnection connect()
		{
			try
			{
				if (pConn == null) pConn = new OdbcConnection(pConnStr);
				if (pConn.State != ConnectionState.Open) pConn.Open();
				return pConn;
			}
			catch (Exception e)
			{
				report(e, "connect");
				my_odbc_disconnect();
				return null;
			}
		}

		private object cell(string strCol)
		{
			if (pRow < 0 || pRow >= pTable.Rows.Count || !pTable.Columns.Contains(strCol)) return null;
			return pTable.Rows[pRow][strCol];
		}

		private static string to_string(object o)
		{
			if (o is DBNull) return "";
			if (o is DateTime) return ((DateTime)o).ToString("yyyy-MM-dd HH:mm:ss");
			return Convert.ToString(o, CultureInfo.InvariantCulture);
		}

		private static string select_sql(string strTable, string strWhere)
		{
			if (string.IsNullOrEmpty(strWhere))
				return strTable.TrimStart().StartsWith("SELECT ", StringComparison.OrdinalIgnoreCase) ? strTable : "SELECT * FROM " + strTable;
			return "SELECT * FROM " + strTable + " WHERE " + strWhere;
		}

		//MariaDB(MSSQL 模式)不认的 SQL Server 写法
		private static string rewrite(string strSql)
		{
			strSql = Regex.Replace(strSql, "('[^']*')|\u3000", m => m.Groups[1].Success ? m.Value : " ");
			strSql = Regex.Replace(strSql, @"^\s*IF\s+EXISTS\s*\(.*?\bsysobjects\b.*?\)\s*DROP\s+TABLE\s+", "DROP TABLE IF EXISTS ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			return Regex.Replace(strSql, @"^\s*SELECT\s+TOP\s+(\d+)\s+(.*?)[\s;]*$", "SELECT $2 LIMIT $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		}

		private static void report(Exception e, string strSql)
		{
			Console.Error.WriteLine("my_odbc: " + e.Message + " [" + strSql + "]");
		}
	}
}
