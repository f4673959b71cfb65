// Stand-in for DevExpress.XtraTreeList.Localization.TreeListStringId (DevExpress WinForms is not served): the ids of
// the tree list's own menu items, kept in their Tag.
namespace DevExpress.XtraTreeList.Localization
{
	public enum TreeListStringId
	{
		MenuColExpand,
		MenuColCollapse,
		MenuColFullExpand,
		MenuColFullCollapse
	}
}
