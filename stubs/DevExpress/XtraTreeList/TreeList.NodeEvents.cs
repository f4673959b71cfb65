// Stand-in for the node events, filtering, unbound loading and appearances of DevExpress.XtraTreeList.TreeList
// (DevExpress WinForms is not served): BeforeExpand/BeforeCollapse may refuse the change; a double click expands a node
// whose children are still to come (a TreeView shows no expand button for a node without children); a right click raises
// PopupMenuShowing with a menu the handlers fill, then shows it; FilterNodes hides the nodes whose first value does not
// hold the find text (a parent stays while a child matches).
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
	public partial class TreeList
	{
		public new event BeforeExpandEventHandler BeforeExpand;

		public new event BeforeCollapseEventHandler BeforeCollapse;

		public event PopupMenuShowingEventHandler PopupMenuShowing;

		public event CustomDrawNodeImagesEventHandler CustomDrawNodeImages;

		public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();

		/// <summary>The menu manager the tree's menus come from.</summary>
		public object MenuManager { get; set; }

		/// <summary>The nodes shown: visible, under expanded visible parents.</summary>
		public int VisibleNodesCount
		{
			get { return CountVisible(Nodes); }
		}

		private static int CountVisible (TreeListNodes nodes)
		{
			int count = 0;
			foreach (TreeListNode node in nodes)
				if (node.Visible)
					count += 1 + (node.Expanded ? CountVisible(node.Nodes) : 0);
			return count;
		}

		public void BeginUnboundLoad ()
		{
			BeginUpdate();
		}

		public void EndUnboundLoad ()
		{
			EndUpdate();
		}

		public object GetRowCellValue (TreeListNode node, string fieldName)
		{
			for (int i = 0; i < Columns.Count; i++)
				if (Columns[i].FieldName == fieldName)
					return node.GetValue(i);
			return null;
		}

		/// <summary>The node's values, one a column.</summary>
		public object GetDataRecordByNode (TreeListNode node)
		{
			ArrayList record = new ArrayList();
			for (int i = 0; i < Math.Max(1, Columns.Count); i++)
				record.Add(node.GetValue(i));
			return record;
		}

		public virtual void FilterNodes (TreeListNodes nodes)
		{
			foreach (TreeListNode node in nodes)
			{
				FilterNodes(node.Nodes);
				bool childVisible = false;
				foreach (TreeListNode child in node.Nodes)
					childVisible |= child.Visible;
				node.Visible = string.IsNullOrEmpty(FindFilterText) || childVisible
					|| Convert.ToString(node.GetValue(0)).IndexOf(FindFilterText, StringComparison.OrdinalIgnoreCase) >= 0;
				if (OptionsBehavior.ExpandNodesOnFiltering && childVisible)
					node.Expanded = true;
			}
		}

		protected override void OnBeforeExpand (TreeViewCancelEventArgs e)
		{
			base.OnBeforeExpand(e);
			if (e.Node?.Tag is TreeListNode node && node != ExpandingNode)
			{
				BeforeExpandEventArgs args = new BeforeExpandEventArgs(node);
				RaiseBeforeExpand(args);
				e.Cancel |= !args.CanExpand;
			}
		}

		protected override void OnNodeMouseDoubleClick (TreeNodeMouseClickEventArgs e)
		{
			base.OnNodeMouseDoubleClick(e);
			if (e.Node?.Tag is TreeListNode node && node.Nodes.Count == 0 && node.HasChildren)
				node.Expanded = true;
		}

		protected override void OnBeforeCollapse (TreeViewCancelEventArgs e)
		{
			base.OnBeforeCollapse(e);
			if (e.Node?.Tag is TreeListNode node && BeforeCollapse != null)
			{
				BeforeCollapseEventArgs args = new BeforeCollapseEventArgs(node);
				BeforeCollapse(this, args);
				e.Cancel |= !args.CanCollapse;
			}
		}

		protected override void OnMouseUp (MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button != MouseButtons.Right || PopupMenuShowing == null)
				return;
			PopupMenuShowingEventArgs args = new PopupMenuShowingEventArgs(CalcHitInfo(e.Location), new DXPopupMenu());
			PopupMenuShowing(this, args);
			if (args.Allow)
				args.Menu.Show(this, e.Location);
		}

		/// <summary>Lets a derived tree draw a node's state image itself; true when a handler did.</summary>
		protected bool RaiseCustomDrawNodeImages (TreeListNode node, System.Drawing.Graphics graphics, System.Drawing.Point stateImageLocation)
		{
			CustomDrawNodeImagesEventArgs args = new CustomDrawNodeImagesEventArgs(node, graphics, stateImageLocation);
			CustomDrawNodeImages?.Invoke(this, args);
			return args.Handled;
		}
	}

	public class TreeListAppearanceCollection
	{
		public AppearanceObject Empty { get; } = new AppearanceObject();

		public AppearanceObject Row { get; } = new AppearanceObject();

		public AppearanceObject FocusedRow { get; } = new AppearanceObject();
	}
}
