// Stand-in for the DevExpress button-type enum the product's transparent buttons take (DevExpress WinForms is not served).
namespace DevExpress.XtraEditors
{
	public enum CalcButtonType
	{
		None,
		Check,
		Stop
	}
}
