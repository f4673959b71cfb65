// Stand-in for the view info, focus and change events and the find filter of DevExpress.XtraTreeList.TreeList
// (DevExpress WinForms is not served): a node's check state change raises NodeChanged, a new selection
// FocusedNodeChanged; setting FindFilterText with OptionsBehavior.EnableFiltering marks each node visible when its text
// holds the filter text, unless a FilterNode handler decides (Handled).
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
	public partial class TreeList
	{
		private TreeListViewInfo viewInfo;
		private TreeListNode focusedBefore;

		public event NodeChangedEventHandler NodeChanged;

		public event FocusedNodeChangedEventHandler FocusedNodeChanged;

		public event FilterNodeEventHandler FilterNode;

		public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;

		public TreeListViewInfo ViewInfo
		{
			get { return viewInfo ?? (viewInfo = CreateViewInfo()); }
		}

		public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();

		public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();

		public TreeListColumn FocusedColumn
		{
			get { return Columns.Count > 0 ? Columns[0] : null; }
		}

		/// <summary>The horizontal scroll position: a TreeView scrolls itself, so none is kept.</summary>
		public int LeftCoord
		{
			get { return 0; }
		}

		public new object StateImageList
		{
			get { return base.StateImageList; }
			set { base.StateImageList = value as ImageList; }
		}

		protected virtual TreeListViewInfo CreateViewInfo()
		{
			return new TreeListViewInfo(this);
		}

		public TreeListNode FindNode(Predicate<TreeListNode> match)
		{
			return GetAllNodes().Find(match);
		}

		/// <summary>
		/// A node whose children are still to come has none a TreeView could expand: BeforeExpand is raised for it
		/// here, so that a handler may load them; the TreeView's expanding of it then raises none again. False when a
		/// handler refused.
		/// </summary>
		internal bool RaiseBeforeExpand(TreeListNode node)
		{
			BeforeExpandEventArgs args = new BeforeExpandEventArgs(node);
			RaiseBeforeExpand(args);
			return args.CanExpand;
		}

		/// <summary>The node being expanded whose BeforeExpand was raised already.</summary>
		internal TreeListNode ExpandingNode;

		/// <summary>Raises BeforeExpand; a derived tree may keep it from its handlers.</summary>
		protected virtual void RaiseBeforeExpand(BeforeExpandEventArgs args)
		{
			BeforeExpand?.Invoke(this, args);
		}

		internal void RaiseNodeChanged(TreeListNode node, NodeChangeTypeEnum changeType)
		{
			NodeChanged?.Invoke(this, new NodeChangedEventArgs(node, changeType));
		}

		private void ApplyFindFilter()
		{
			if (!OptionsBehavior.EnableFiltering)
				return;
			foreach (TreeListNode node in GetAllNodes())
			{
				FilterNodeEventArgs e = new FilterNodeEventArgs(node);
				FilterNode?.Invoke(this, e);
				if (!e.Handled)
					node.Visible = FindFilterText.Length == 0 || Convert.ToString(node.GetValue(0)).IndexOf(FindFilterText, StringComparison.OrdinalIgnoreCase) >= 0;
			}
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			TreeListNode node = e.Node?.Tag as TreeListNode;
			TreeListNode old = focusedBefore;
			focusedBefore = node;
			FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
		}
	}
}
