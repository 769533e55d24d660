// ctsTools: a replacement of the outside library ctsTools (not to be had), written from its callers in src/.
// Functions: the static helpers (conversions, hashtables, tables).
using System;
using System.Collections;
using System.Data;

namespace ctsTools
{
	public partial class Functions
	{
		public static void ht_SaveEx(string key, object value, ref Hashtable ht) { throw new NotImplementedException(); }
		public static string ht_Get_strValue(string key, Hashtable ht) { throw new NotImplementedException(); }
		public static object ht_Get_Value(string key, Hashtable ht) { throw new NotImplementedException(); }
		public static int atoi(string s) { throw new NotImplementedException(); }
		public static int atoi16(string s) { throw new NotImplementedException(); }
		public static long atol(string s) { throw new NotImplementedException(); }
		public static decimal atodec(string s) { throw new NotImplementedException(); }
		public static bool isNumber(string s) { throw new NotImplementedException(); }
		public static bool IsTeleNum(string s) { throw new NotImplementedException(); }
		public static DateTime ConvertStrToDateTime(string s) { throw new NotImplementedException(); }
		public static string Substring(string src, string key, int mode) { throw new NotImplementedException(); }
		public static string Substring(string src, string start, string end) { throw new NotImplementedException(); }
		public static string GetItemValue(int mode, string key, string text) { throw new NotImplementedException(); }
		public static string dsCols_strValue(DataSet ds, string col) { throw new NotImplementedException(); }
		public static Hashtable dt_GetHashTable(DataTable dt, int row) { throw new NotImplementedException(); }
		public static DataTable convert_dt_to_dt(DataTable src, string destTable, string conn, string[,] extra) { throw new NotImplementedException(); }
		public static DataTable convert_ht_to_dt(Hashtable src, string destTable, string conn, string[,] extra) { throw new NotImplementedException(); }
		public static int dt_CopyTable_stru(string srcTable, string newTable, string conn, string identityCol) { throw new NotImplementedException(); }
		public static bool isExist_Table(string table, string conn) { throw new NotImplementedException(); }
		public static string atoPYM(string s) { throw new NotImplementedException(); }
	}
}
