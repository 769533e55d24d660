// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// Functions: the static helpers (conversions, hashtables, tables).
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace ctsTools
{
	public partial class Functions
	{
		public static void ht_SaveEx(string key, object value, ref Hashtable ht)
		{
			ht[key] = value;
		}

		//无此键或值为空时返回 ""
		public static string ht_Get_strValue(string key, Hashtable ht)
		{
			object o = ht_Get_Value(key, ht);
			return o == null || o is DBNull ? "" : o.ToString();
		}

		public static object ht_Get_Value(string key, Hashtable ht)
		{
			return ht == null ? null : ht[key];
		}

		//同 C 的 atoi:跳过前导空白,取符号和数字,其余忽略;"" 为 0
		public static int atoi(string s)
		{
			return (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, atol(s)));
		}

		//数量的整数部分
		public static int atoi16(string s)
		{
			return atoi(s);
		}

		public static long atol(string s)
		{
			Match m = Regex.Match(s ?? "", @"^\s*([-+]?\d{1,18})");
			return m.Success ? long.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
		}

		public static decimal atodec(string s)
		{
			Match m = Regex.Match(s ?? "", @"^\s*([-+]?(\d+\.?\d*|\.\d+))");
			decimal d;
			return m.Success && decimal.TryParse(m.Groups[1].Value, NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d : 0;
		}

		public static bool isNumber(string s)
		{
			return !string.IsNullOrEmpty(s) && Regex.IsMatch(s, "^[0-9]+$");
		}

		//电话号码只含数字和 - + ( ) 空格
		public static bool IsTeleNum(string s)
		{
			return !string.IsNullOrEmpty(s) && Regex.IsMatch(s, @"^[0-9\-+() ]+$");
		}

		//空串或无法识别时为当前时间
		public static DateTime ConvertStrToDateTime(string s)
		{
			DateTime d;
			s = (s ?? "").Trim();
			if (DateTime.TryParse(s, out d)) return d;
			if (DateTime.TryParseExact(s, new string[] { "yyyyMMdd", "yyyyMMddHHmmss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
			return DateTime.Now;
		}

		//从 "KEY=值;KEY=值" 中取 key 的值(不分大小写);不含 '=' 的串本身就是值
		public static string Substring(string src, string key, int mode)
		{
			if (src == null) return "";
			foreach (string part in src.Split(';'))
			{
				int i = part.IndexOf('=');
				if (i > 0 && string.Compare(part.Substring(0, i).Trim(), key, true) == 0) return part.Substring(i + 1);
			}
			return src.IndexOf('=') < 0 ? src : "";
		}

		//start 与 end 之间的文字;start 为空从头取,找不到 end 取到末尾
		public static string Substring(string src, string start, string end)
		{
			if (src == null) return "";
			int i = 0;
			if (!string.IsNullOrEmpty(start))
			{
				i = src.IndexOf(start);
				if (i < 0) return "";
				i += start.Length;
			}
			int j = string.IsNullOrEmpty(end) ? -1 : src.IndexOf(end, i);
			return j < 0 ? src.Substring(i) : src.Substring(i, j - i);
		}

		public static string GetItemValue(int mode, string key, string text)
		{
			return Substring(text, key, mode);
		}

		//第一张表第一行 col 的值
		public static string dsCols_strValue(DataSet ds, string col)
		{
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0 || !ds.Tables[0].Columns.Contains(col)) return "";
			return ds.Tables[0].Rows[0][col].ToString();
		}

		//一行: 字段名 -> 值,每次新建
		public static Hashtable dt_GetHashTable(DataTable dt, int row)
		{
			Hashtable ht = new Hashtable();
			if (dt == null || row < 0 || row >= dt.Rows.Count) return ht;
			foreach (DataColumn c in dt.Columns) ht[c.ColumnName] = dt.Rows[row][c];
			return ht;
		}

		//按目标表的结构生成新表:同名字段照抄,再填 extra 中 {"", 字段, 值}
		public static DataTable convert_dt_to_dt(DataTable src, string destTable, string conn, string[,] extra)
		{
			DataTable dt = table_stru(destTable, conn);
			if (dt.Columns.Count == 0) return dt;
			foreach (DataRow r in src.Rows)
			{
				DataRow nr = dt.NewRow();
				foreach (DataColumn c in dt.Columns)
					if (src.Columns.Contains(c.ColumnName)) set_value(nr, c.ColumnName, r[c.ColumnName]);
				set_extra(nr, extra);
				dt.Rows.Add(nr);
			}
			return dt;
		}

		public static DataTable convert_ht_to_dt(Hashtable src, string destTable, string conn, string[,] extra)
		{
			DataTable dt = table_stru(destTable, conn);
			if (dt.Columns.Count == 0) return dt;
			DataRow nr = dt.NewRow();
			foreach (DictionaryEntry de in src)
				if (dt.Columns.Contains(de.Key.ToString())) set_value(nr, de.Key.ToString(), de.Value);
			set_extra(nr, extra);
			dt.Rows.Add(nr);
			return dt;
		}

		//按 srcTable 的结构建 newTable(自增字段 identityCol 保留)
		public static int dt_CopyTable_stru(string srcTable, string newTable, string conn, string identityCol)
		{
			my_odbc db = new my_odbc(conn);
			int n = db.my_odbc_do("CREATE TABLE " + newTable + " LIKE " + srcTable);
			db.my_odbc_disconnect();
			return n;
		}

		public static bool isExist_Table(string table, string conn)
		{
			my_odbc db = new my_odbc(conn);
			DataTable dt = db.query("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA=DATABASE() AND TABLE_NAME=?", table);
			db.my_odbc_disconnect();
			return dt != null && dt.Rows.Count > 0;
		}

		//拼音首字母(GB2312 一级汉字按拼音排序的区段),字母数字照留
		public static string atoPYM(string s)
		{
			int[] codes = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
			string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";
			Encoding gb = Encoding.GetEncoding(936);
			StringBuilder sb = new StringBuilder();
			foreach (char ch in s ?? "")
			{
				if (ch < 128)
				{
					if (char.IsLetterOrDigit(ch)) sb.Append(char.ToUpperInvariant(ch));
					continue;
				}
				byte[] b = gb.GetBytes(ch.ToString());
				int code = b.Length == 2 ? b[0] * 256 + b[1] : 0;
				for (int i = 0; i < letters.Length; i++)
					if (code >= codes[i] && code < codes[i + 1]) sb.Append(letters[i]);
			}
			return sb.ToString();
		}

		private static DataTable table_stru(string table, string conn)
		{
			my_odbc db = new my_odbc(conn);
			DataTable dt = db.query("SELECT * FROM " + table + " WHERE 1=0");
			db.my_odbc_disconnect();
			return dt ?? new DataTable();
		}

		//值放不进该字段的类型(如 "" 放入数字字段)时为 NULL
		private static void set_value(DataRow r, string col, object v)
		{
			try { r[col] = v ?? DBNull.Value; }
			catch (Exception) { r[col] = DBNull.Value; }
		}

		private static void set_extra(DataRow r, string[,] extra)
		{
			for (int i = 0; extra != null && i < extra.GetLength(0); i++)
				if (r.Table.Columns.Contains(extra[i, 1])) set_value(r, extra[i, 1], extra[i, 2]);
		}
	}
}
