// Stand-in for DevExpress.XtraTreeList.Columns.TreeListColumn and its collection (DevExpress WinForms is not served):
// the tree shows its first column's values as node text.
using System.Collections.ObjectModel;

namespace DevExpress.XtraTreeList.Columns
{
	public class TreeListColumn
	{
		public string Name { get; set; }

		public string FieldName { get; set; }

		public string Caption { get; set; }

		public int MinWidth { get; set; }

		public bool Visible { get; set; }

		public int VisibleIndex { get; set; }

		public int Width { get; set; }

		public bool AllowIncrementalSearch { get; set; } = true;

		public DevExpress.XtraGrid.ColumnFilterMode FilterMode { get; set; }

		public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
	}

	public class TreeListColumnCollection : Collection<TreeListColumn>
	{
		public TreeListColumn AddVisible(string fieldName)
		{
			TreeListColumn column = new TreeListColumn { FieldName = fieldName, Visible = true, VisibleIndex = Count };
			Add(column);
			return column;
		}

		public void AddRange(TreeListColumn[] columns)
		{
			foreach (TreeListColumn column in columns)
				Add(column);
		}
	}
}
