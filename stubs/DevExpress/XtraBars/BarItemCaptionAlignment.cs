// Stand-in for DevExpress.XtraBars.BarItemCaptionAlignment (DevExpress WinForms is not served): where a large item's caption
// goes beside its image.
namespace DevExpress.XtraBars
{
	public enum BarItemCaptionAlignment
	{
		Default,
		Left,
		Top,
		Right,
		Bottom
	}
}
