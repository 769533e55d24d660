// Temporary declaration of frmTranExcelToSql (FrmTranExcelToSql.cs is not yet in the build), so that
// frmInput_order_ec.cs builds. The Excel helper (branch h4-excel-tel) deletes this file when it brings
// FrmTranExcelToSql.cs and FrmTranExcelToSql.Designer.cs into the build.
using System.Windows.Forms;

namespace CalriRix
{
	public class frmTranExcelToSql : Form { }
}
