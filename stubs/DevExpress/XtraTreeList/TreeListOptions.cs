// Stand-ins for the option sets of DevExpress.XtraTreeList.TreeList (DevExpress WinForms is not served); ShowCheckBoxes
// turns on the TreeView's check boxes, the rest is kept for the callers.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTreeList
{
	public class TreeListOptionsBehavior
	{
		public bool AllowExpandOnDblClick { get; set; } = true;

		public bool AllowRecursiveNodeChecking { get; set; }

		public bool Editable { get; set; } = true;

		public bool EnableFiltering { get; set; }

		public bool ExpandNodesOnFiltering { get; set; } = true;
	}

	public class TreeListOptionsView
	{
		private readonly TreeView tree;

		internal TreeListOptionsView(TreeView tree)
		{
			this.tree = tree;
		}

		public bool ShowCheckBoxes
		{
			get { return tree.CheckBoxes; }
			set { tree.CheckBoxes = value; }
		}

		public bool ShowColumns { get; set; } = true;

		public bool ShowRoot
		{
			get { return tree.ShowRootLines; }
			set { tree.ShowRootLines = value; }
		}

		public ShowFilterPanelMode ShowFilterPanelMode { get; set; }

		public bool ShowHorzLines { get; set; } = true;

		public bool ShowVertLines { get; set; } = true;

		public bool ShowIndicator { get; set; } = true;

		public DrawFocusRectStyle FocusRectStyle { get; set; }
	}

	public class TreeListOptionsFind
	{
		public FindMode FindMode { get; set; }

		public bool ShowClearButton { get; set; } = true;

		public bool ShowCloseButton { get; set; } = true;

		public bool ShowFindButton { get; set; } = true;
	}

	public class TreeListOptionsClipboard
	{
		public DefaultBoolean AllowCopy { get; set; }
	}

	public enum ShowFilterPanelMode
	{
		Default,
		ShowAlways,
		Never
	}

	public enum LineStyle
	{
		None,
		Percent50,
		Dark,
		Solid,
		Light,
		Wide,
		Large
	}
}
