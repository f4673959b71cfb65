// Stand-in for the node events of DevExpress.XtraTreeList.TreeList (DevExpress WinForms is not served): before a node
// expands or collapses (either may be refused), the context menu about to show, and the drawing of a node's images.
using System;
using System.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
	/// <summary>
	/// Delegates and arguments for a node about to expand or collapse, a context menu about to show
	/// and node images drawn; handlers refuse by clearing CanExpand, CanCollapse or Allow.
	/// </summary>
	public delegate void BeforeExpandEventHandler (object sender, BeforeExpandEventArgs e);

	public delegate void BeforeCollapseEventHandler (object sender, BeforeCollapseEventArgs e);

	public delegate void PopupMenuShowingEventHandler (object sender, PopupMenuShowingEventArgs e);

	public delegate void CustomDrawNodeImagesEventHandler (object sender, CustomDrawNodeImagesEventArgs e);

	public class BeforeExpandEventArgs : EventArgs
	{
		public BeforeExpandEventArgs (TreeListNode node)
		{
			Node = node;
		}

		public TreeListNode Node { get; }

		public bool CanExpand { get; set; } = true;
	}

	public class BeforeCollapseEventArgs : EventArgs
	{
		public BeforeCollapseEventArgs (TreeListNode node)
		{
			Node = node;
		}

		public TreeListNode Node { get; }

		public bool CanCollapse { get; set; } = true;
	}

	public class PopupMenuShowingEventArgs : EventArgs
	{
		public PopupMenuShowingEventArgs (TreeListHitInfo hitInfo, DXPopupMenu menu)
		{
			HitInfo = hitInfo;
			Menu = menu;
		}

		public TreeListHitInfo HitInfo { get; }

		public DXPopupMenu Menu { get; }

		public bool Allow { get; set; } = true;
	}

	public class CustomDrawNodeImagesEventArgs : EventArgs
	{
		public CustomDrawNodeImagesEventArgs (TreeListNode node, Graphics graphics, Point stateImageLocation)
		{
			Node = node;
			Graphics = graphics;
			StateImageLocation = stateImageLocation;
		}

		public TreeListNode Node { get; }

		public Graphics Graphics { get; }

		public Point StateImageLocation { get; }

		public Point SelectImageLocation { get; set; }

		public bool Handled { get; set; }
	}
}
