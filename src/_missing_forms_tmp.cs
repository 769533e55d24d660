// Temporary declarations of the seven missing forms, so that src/ builds.
// The forms helper (branch h5-forms) deletes this file when the real forms arrive.
using System;
using System.Windows.Forms;

namespace CalriRix
{
	public class frmSearch : Form { public frmSearch(string[,] fields, int nType) { } }
	public class frmDirect : Form { public frmDirect(string parms) { } }
	public class frmSearch_Address : Form { public frmSearch_Address(string tel, string zip, string parms) { } }
	public class frmCustomer_telno : Form { public frmCustomer_telno(string userid, string tel, int nType) { } }
	public class frmStorage_Check_edit : Form
	{
		public frmStorage_Check_edit() { }
		public frmStorage_Check_edit(string autoid, string strTable, frmStorage_Invent_list owner) { }
	}
	public class frmProduct_Supply_list : Form { public void Reflash_dgv() { } }
	public class frmCallBack_Task_list : Form { public void Refrsh_List(int n) { } }
}
