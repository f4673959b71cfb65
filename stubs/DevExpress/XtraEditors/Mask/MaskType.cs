// Stand-in for DevExpress.XtraEditors.Mask.MaskType (DevExpress WinForms is not served): the kind of an input mask.
namespace DevExpress.XtraEditors.Mask
{
	public enum MaskType
	{
		None,
		DateTime,
		DateTimeAdvancingCaret,
		Numeric,
		RegEx,
		Regular,
		Simple,
		Custom
	}
}
