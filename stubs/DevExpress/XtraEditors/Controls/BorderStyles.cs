// Stand-in for DevExpress.XtraEditors.Controls.BorderStyles (DevExpress WinForms is not served).
namespace DevExpress.XtraEditors.Controls
{
	public enum BorderStyles
	{
		Default,
		NoBorder,
		Simple,
		Flat,
		HotFlat,
		UltraFlat,
		Style3D,
		Office2003
	}
}
