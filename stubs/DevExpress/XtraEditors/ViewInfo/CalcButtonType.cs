// Stand-in for DevExpress.XtraEditors.ViewInfo.CalcButtonType (DevExpress WinForms is not served): how a button acts.
namespace DevExpress.XtraEditors.ViewInfo
{
	public enum CalcButtonType
	{
		None,
		Check
	}
}
