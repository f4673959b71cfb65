// Stand-in for DevExpress.XtraLayout.SizeConstraintsType (DevExpress WinForms is not served): whether a layout item
// keeps its MinSize and MaxSize.
namespace DevExpress.XtraLayout
{
	public enum SizeConstraintsType
	{
		Default,
		SupportHorzAlignment,
		Custom
	}
}
