// Stand-ins for the event arguments and hit-test information of DevExpress.XtraTreeList (DevExpress WinForms is not
// served).
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
	public class NodeEventArgs : EventArgs
	{
		public NodeEventArgs(TreeListNode node)
		{
			Node = node;
		}

		public TreeListNode Node { get; }
	}

	public delegate void NodeEventHandler(object sender, NodeEventArgs e);

	public class CheckNodeEventArgs : NodeEventArgs
	{
		public CheckNodeEventArgs(TreeListNode node, CheckState prevState, CheckState state)
			: base(node)
		{
			PrevState = prevState;
			State = state;
		}

		public CheckState PrevState { get; }

		public CheckState State { get; set; }

		public bool CanCheck { get; set; } = true;
	}

	public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);

	public enum HitInfoType
	{
		None,
		Empty,
		Cell,
		Button,
		StateImage,
		SelectImage,
		CheckBoxEditor,
		CheckBox
	}

	public class TreeListHitInfo
	{
		public TreeListHitInfo(TreeListNode node, HitInfoType hitInfoType)
		{
			Node = node;
			HitInfoType = hitInfoType;
		}

		public TreeListNode Node { get; }

		public HitInfoType HitInfoType { get; }
	}
}
