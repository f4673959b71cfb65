// Stand-in for DevExpress.XtraTreeList.Nodes.TreeListNode (DevExpress WinForms is not served): a node of the TreeList
// stand-in, with its values by column, image indexes and check state, over a Windows Forms TreeNode.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Nodes
{
	public class TreeListNode
	{
		private readonly Dictionary<int, object> values = new Dictionary<int, object>();

		public TreeListNode ()
		{
			NativeNode = new TreeNode { Tag = this };
		}

		public TreeNode NativeNode { get; }

		public TreeList TreeList
		{
			get { return NativeNode.TreeView as TreeList; }
		}

		public int Level
		{
			get { return NativeNode.Level; }
		}

		public TreeListNode ParentNode
		{
			get { return NativeNode.Parent?.Tag as TreeListNode; }
		}

		public int ImageIndex
		{
			get { return NativeNode.ImageIndex; }
			set { NativeNode.ImageIndex = value; }
		}

		public int SelectImageIndex
		{
			get { return NativeNode.SelectedImageIndex; }
			set { NativeNode.SelectedImageIndex = value; }
		}

		public int StateImageIndex { get; set; }

		/// <summary>
		/// What the node stands for, set by its owner.
		/// </summary>
		public object Tag { get; set; }

		/// <summary>
		/// Shows the expand button before the children are added: a TreeView draws one only for a node with children, so
		/// the node holds an empty placeholder until its first child comes.
		/// </summary>
		public bool HasChildren
		{
			get { return hasChildren || Nodes.Count > 0; }
			set
			{
				hasChildren = value;
				if (value && NativeNode.Nodes.Count == 0)
					NativeNode.Nodes.Add(new TreeNode());
				else if (!value)
					RemovePlaceholder();
			}
		}

		private bool hasChildren;

		/// <summary>
		/// Takes out the empty placeholder that stood for the children to come.
		/// </summary>
		internal void RemovePlaceholder()
		{
			if (NativeNode.Nodes.Count == 1 && NativeNode.Nodes[0].Tag == null)
				NativeNode.Nodes.RemoveAt(0);
		}

		public bool Expanded
		{
			get { return NativeNode.IsExpanded; }
			set
			{
				TreeList tree = TreeList;
				// (A node the tree view's own Right key opened first is not asked for again.)
				if (value && !NativeNode.IsExpanded && Nodes.Count == 0 && hasChildren && tree != null)
				{
					if (!tree.RaiseBeforeExpand(this))
						return;
					tree.ExpandingNode = this;
				}
				try
				{
					if (value)
						NativeNode.Expand();
					else
						NativeNode.Collapse();
				}
				finally
				{
					if (tree != null && tree.ExpandingNode == this)
						tree.ExpandingNode = null;
				}
			}
		}

		private CheckState checkState;

		public TreeListNodes Nodes
		{
			get { return new TreeListNodes(NativeNode.Nodes); }
		}

		/// <summary>
		/// The TreeView holds an indeterminate node as checked; the TreeList draws its box grey.
		/// </summary>
		public CheckState CheckState
		{
			get { return checkState; }
			set
			{
				bool grey = value == CheckState.Indeterminate || checkState == CheckState.Indeterminate;
				checkState = value;
				NativeNode.Checked = value != CheckState.Unchecked;
				// The TreeView redraws a node only when its own check changes, which grey to checked is not.
				if (grey)
					TreeList?.Invalidate();
				TreeList?.RaiseNodeChanged(this, NodeChangeTypeEnum.CheckedState);
			}
		}

		public bool Checked
		{
			get { return checkState == CheckState.Checked; }
			set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
		}

		/// <summary>
		/// A Windows Forms TreeView cannot hide a node: the flag is kept for the callers.
		/// </summary>
		public bool Visible { get; set; } = true;

		/// <summary>
		/// Unique in its tree, given when the node is appended.
		/// </summary>
		public int Id { get; internal set; } = -1;

		public string GetDisplayText (int column)
		{
			return System.Convert.ToString(GetValue(column));
		}

		public object GetValue (int column)
		{
			object value;
			return values.TryGetValue(column, out value) ? value : null;
		}

		public void SetValue (int column, object value)
		{
			values[column] = value;
			if (column == 0)
				NativeNode.Text = GetDisplayText(0);
		}

		public void Expand (bool recursive)
		{
			if (recursive)
				NativeNode.ExpandAll();
			else
				NativeNode.Expand();
		}

		public void Collapse (bool recursive)
		{
			NativeNode.Collapse(!recursive);
		}
	}
}
