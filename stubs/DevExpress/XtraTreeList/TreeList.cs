// Stand-in for DevExpress.XtraTreeList.TreeList (DevExpress WinForms is not served): a Windows Forms TreeView whose
// nodes are TreeListNodes. With OptionsView.ShowCheckBoxes the nodes carry check boxes: a click toggles a node (the
// TreeView's own state image; hit tests report it as the node's cell) and focuses it, recursively when
// OptionsBehavior.AllowRecursiveNodeChecking is set, and raises AfterCheckNode; a node checked in part shows a grey box.
// FindFilterText focuses the first node whose text holds it; nodes are not hidden. A tree that gains its first node
// focuses it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
	public partial class TreeList : TreeView, ISupportInitialize
	{
		private static readonly TreeListNode autoFilterNode = new TreeListNode();
		private readonly TreeListOptionsView optionsView;
		private string findFilterText = string.Empty;
		private bool checking;
		private int nextId;

		public TreeList ()
		{
			Nodes = new TreeListNodes(base.Nodes);
			optionsView = new TreeListOptionsView(this);
			NodesIterator = new TreeListNodesIterator(this);
		}

		public new TreeListNodes Nodes { get; }

		public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();

		public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();

		public TreeListOptionsView OptionsView
		{
			get { return optionsView; }
		}

		public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();

		public TreeListOptionsClipboard OptionsClipboard { get; } = new TreeListOptionsClipboard();

		public TreeListNodesIterator NodesIterator { get; }

		public LineStyle TreeLineStyle { get; set; }

		public new BorderStyles BorderStyle
		{
			get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
			set { base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D; }
		}

		public object SelectImageList
		{
			get { return ImageList; }
			set { ImageList = value as ImageList; }
		}

		public TreeListNode AutoFilterNode
		{
			get { return autoFilterNode; }
		}

		public TreeListNode FocusedNode
		{
			get { return SelectedNode?.Tag as TreeListNode; }
			set { SelectedNode = value?.NativeNode; }
		}

		public IList<TreeListNode> Selection
		{
			get { return FocusedNode != null ? new[] { FocusedNode } : new TreeListNode[0]; }
		}

		public string FindFilterText
		{
			get { return findFilterText; }
			set
			{
				findFilterText = value ?? string.Empty;
				ApplyFindFilter();
				if (findFilterText.Length == 0)
					return;
				foreach (TreeListNode node in GetAllNodes())
				{
					if (Convert.ToString(node.GetValue(0)).IndexOf(findFilterText, StringComparison.OrdinalIgnoreCase) >= 0)
					{
						FocusedNode = node;
						break;
					}
				}
			}
		}

		public event NodeEventHandler AfterCheckNode;

		public event CheckNodeEventHandler BeforeCheckNode;

		public void BeginInit ()
		{
		}

		public void EndInit ()
		{
		}

		public TreeListNode AppendNode (object nodeData, TreeListNode parentNode)
		{
			return AppendNode(nodeData, parentNode, CheckState.Unchecked);
		}

		public TreeListNode AppendNode (object nodeData, TreeListNode parentNode, object tag)
		{
			TreeListNode node = AppendNode(nodeData, parentNode, CheckState.Unchecked);
			node.Tag = tag;
			return node;
		}

		public TreeListNode AppendNode (object nodeData, int parentNodeId, object tag)
		{
			return AppendNode(nodeData, FindNodeByID(parentNodeId), tag);
		}

		public TreeListNode FindNodeByID (int id)
		{
			return GetAllNodes().Find(node => node.Id == id);
		}

		public TreeListNode AppendNode (object nodeData, TreeListNode parentNode, CheckState checkState)
		{
			TreeListNode node = new TreeListNode { Id = nextId++ };
			object[] values = nodeData as object[];
			if (values != null)
			{
				for (int i = 0; i < values.Length; i++)
					node.SetValue(i, values[i]);
			}
			else
			{
				node.SetValue(0, nodeData);
			}
			parentNode?.RemovePlaceholder();
			(parentNode != null ? parentNode.NativeNode.Nodes : base.Nodes).Add(node.NativeNode);
			if (parentNode == null && base.Nodes.Count == 1)
				SelectedNode = node.NativeNode;
			node.CheckState = checkState;
			return node;
		}

		public void DeleteNode (TreeListNode node)
		{
			node.NativeNode.Remove();
		}

		public void ClearNodes ()
		{
			Nodes.Clear();
		}

		public void SetFocusedNode (TreeListNode node)
		{
			FocusedNode = node;
		}

		public void MakeNodeVisible (TreeListNode node)
		{
			node?.NativeNode.EnsureVisible();
		}

		public void CheckAll ()
		{
			foreach (TreeListNode node in GetAllNodes())
				node.CheckState = CheckState.Checked;
		}

		public void UncheckAll ()
		{
			foreach (TreeListNode node in GetAllNodes())
				node.CheckState = CheckState.Unchecked;
		}

		public List<TreeListNode> GetAllCheckedNodes ()
		{
			return GetAllNodes().FindAll(node => node.CheckState == CheckState.Checked);
		}

		/// <summary>
		/// Sets the node's state; recursively, the children take it and the parents show whether all their children are
		/// checked, none, or some.
		/// </summary>
		public void SetNodeCheckState (TreeListNode node, CheckState state, bool recursive)
		{
			node.CheckState = state;
			if (!recursive)
				return;
			foreach (TreeListNode child in GetAllNodes(node.Nodes))
				child.CheckState = state;
			for (TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
			{
				bool anyChecked = false, anyUnchecked = false;
				foreach (TreeListNode child in parent.Nodes)
				{
					anyChecked |= child.CheckState != CheckState.Unchecked;
					anyUnchecked |= child.CheckState != CheckState.Checked;
				}
				parent.CheckState = anyChecked && anyUnchecked ? CheckState.Indeterminate : anyChecked ? CheckState.Checked : CheckState.Unchecked;
			}
		}

		public TreeListHitInfo CalcHitInfo (Point point)
		{
			TreeNode native = GetNodeAt(point);
			return new TreeListHitInfo(native?.Tag as TreeListNode, native != null ? HitInfoType.Cell : HitInfoType.None);
		}

		protected CheckNodeEventArgs RaiseBeforeCheckNode (TreeListNode node, CheckState prevState, CheckState state)
		{
			CheckNodeEventArgs e = new CheckNodeEventArgs(node, prevState, state);
			BeforeCheckNode?.Invoke(this, e);
			return e;
		}

		protected void RaiseAfterCheckNode (TreeListNode node)
		{
			AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
		}

		/// <summary>
		/// Shows the node's first value as its text again.
		/// </summary>
		public void RefreshNode (TreeListNode node)
		{
			if (node != null && node.NativeNode != null)
				node.NativeNode.Text = node.GetDisplayText(0);
		}

		protected override void OnBeforeCheck (TreeViewCancelEventArgs e)
		{
			base.OnBeforeCheck(e);
			TreeListNode node = e.Node.Tag as TreeListNode;
			if (checking || node == null || e.Action == TreeViewAction.Unknown)
				return;
			e.Cancel = !RaiseBeforeCheckNode(node, node.CheckState, node.Checked ? CheckState.Unchecked : CheckState.Checked).CanCheck;
		}

		protected override void OnAfterCheck (TreeViewEventArgs e)
		{
			base.OnAfterCheck(e);
			TreeListNode node = e.Node.Tag as TreeListNode;
			if (checking || node == null || e.Action == TreeViewAction.Unknown)
				return;
			// A node's check box clicked focuses the node first, as a click anywhere on its row does.
			if (e.Action == TreeViewAction.ByMouse)
				SelectedNode = e.Node;
			checking = true;
			try
			{
				SetNodeCheckState(node, e.Node.Checked ? CheckState.Checked : CheckState.Unchecked, OptionsBehavior.AllowRecursiveNodeChecking);
			}
			finally
			{
				checking = false;
			}
			RaiseAfterCheckNode(node);
		}

		/// <summary>
		/// Draws the box of a node some of whose children are checked grey, over the tick the TreeView draws for it.
		/// </summary>
		protected override void OnPaint (PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!CheckBoxes)
				return;
			foreach (TreeListNode node in GetAllNodes())
			{
				if (node.CheckState != CheckState.Indeterminate || !node.NativeNode.IsVisible)
					continue;
				Rectangle text = node.NativeNode.Bounds;
				int left = text.Left + 5 - Indent - (ImageList != null ? ImageList.ImageSize.Width + 3 : 0);
				Rectangle inner = new Rectangle(left + 1, text.Top + text.Height / 2 - 3, 9, 9);
				using (SolidBrush back = new SolidBrush(BackColor))
					e.Graphics.FillRectangle(back, inner);
				inner.Inflate(-2, -2);
				e.Graphics.FillRectangle(Brushes.Gray, inner);
			}
		}

		/// <summary>
		/// A click takes the keyboard, as DevExpress's tree does (Mono's tree view leaves it where it was).
		/// </summary>
		protected override void OnMouseDown (MouseEventArgs e)
		{
			if (!Focused)
				Focus();
			base.OnMouseDown(e);
		}

		internal List<TreeListNode> GetAllNodes ()
		{
			return GetAllNodes(Nodes);
		}

		private static List<TreeListNode> GetAllNodes (TreeListNodes nodes)
		{
			List<TreeListNode> all = new List<TreeListNode>();
			foreach (TreeListNode node in nodes)
			{
				all.Add(node);
				all.AddRange(GetAllNodes(node.Nodes));
			}
			return all;
		}
	}
}
