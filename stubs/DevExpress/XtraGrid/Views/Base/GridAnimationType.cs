// Stand-in for DevExpress.XtraGrid.Views.Base.GridAnimationType (DevExpress WinForms is not served): which cells a
// view animates, kept.
namespace DevExpress.XtraGrid.Views.Base
{
	public enum GridAnimationType
	{
		Default,
		NeverAnimate,
		AnimateAllContent,
		AnimateFocusedItem
	}
}
