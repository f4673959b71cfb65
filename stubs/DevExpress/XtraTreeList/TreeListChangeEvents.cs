// Stand-in for the change, focus, filter and cell-drawing events of DevExpress.XtraTreeList.TreeList (DevExpress
// WinForms is not served).
using System;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
	public enum NodeChangeTypeEnum
	{
		CheckedState,
		Expanded,
		HasChildren,
		ImageIndex,
		SelectImageIndex,
		StateImageIndex,
		Tag,
		Add,
		Remove
	}

	public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);

	public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

	public delegate void FilterNodeEventHandler(object sender, FilterNodeEventArgs e);

	public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

	public class NodeChangedEventArgs : NodeEventArgs
	{
		public NodeChangedEventArgs(TreeListNode node, NodeChangeTypeEnum changeType)
			: base(node)
		{
			ChangeType = changeType;
		}

		public NodeChangeTypeEnum ChangeType { get; }
	}

	public class FocusedNodeChangedEventArgs : NodeEventArgs
	{
		public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node)
			: base(node)
		{
			OldNode = oldNode;
		}

		public TreeListNode OldNode { get; }
	}

	/// <summary>A handler that sets the node's visibility itself sets Handled.</summary>
	public class FilterNodeEventArgs : NodeEventArgs
	{
		public FilterNodeEventArgs(TreeListNode node)
			: base(node)
		{
		}

		public bool Handled { get; set; }
	}

	public class CustomDrawNodeCellEventArgs : NodeEventArgs
	{
		public CustomDrawNodeCellEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance)
			: base(node)
		{
			Column = column;
			Appearance = appearance;
		}

		public TreeListColumn Column { get; }

		public AppearanceObject Appearance { get; }

		public bool Handled { get; set; }
	}
}
