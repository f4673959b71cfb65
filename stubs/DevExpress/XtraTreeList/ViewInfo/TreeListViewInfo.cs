// Stand-in for DevExpress.XtraTreeList.ViewInfo.TreeListViewInfo (DevExpress WinForms is not served): the layout
// figures of a tree list that derived view infos read (level width, image and check box sizes, the client bounds)
// and the appearances it paints with. The Windows Forms TreeView under the stand-in lays its nodes out itself, so
// GetDataBoundsLocation is a hook no drawing calls.
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo
{
	public class TreeListViewInfo
	{
		public TreeListViewInfo(TreeList treeList)
		{
			TreeList = treeList;
			RC = new TreeListResourceInfo(treeList);
			ViewRects = new TreeListViewRects(treeList);
		}

		public TreeList TreeList { get; }

		public TreeListResourceInfo RC { get; }

		public TreeListViewRects ViewRects { get; }

		public TreeListPaintAppearance PaintAppearance { get; } = new TreeListPaintAppearance();

		/// <summary>No column of the stand-in is fixed.</summary>
		public bool HasFixedLeft
		{
			get { return false; }
		}

		public int GetViewLevel(int level)
		{
			return level;
		}

		protected virtual Point GetDataBoundsLocation(TreeListNode node, int rowY)
		{
			return new Point(ViewRects.Client.Left + ViewRects.IndicatorWidth + node.Level * RC.LevelWidth, rowY);
		}
	}

	public class TreeListResourceInfo
	{
		private readonly TreeList treeList;

		internal TreeListResourceInfo(TreeList treeList)
		{
			this.treeList = treeList;
		}

		public int LevelWidth
		{
			get { return treeList.Indent; }
		}

		public Size SelectImageSize
		{
			get { return treeList.ImageList != null ? treeList.ImageList.ImageSize : Size.Empty; }
		}

		public Size StateImageSize
		{
			get { return (treeList.StateImageList as System.Windows.Forms.ImageList)?.ImageSize ?? Size.Empty; }
		}

		public Size CheckBoxSize
		{
			get { return treeList.CheckBoxes ? new Size(16, 16) : Size.Empty; }
		}
	}

	public class TreeListViewRects
	{
		private readonly TreeList treeList;

		internal TreeListViewRects(TreeList treeList)
		{
			this.treeList = treeList;
		}

		public Rectangle Client
		{
			get { return treeList.ClientRectangle; }
		}

		public int IndicatorWidth
		{
			get { return 0; }
		}
	}

	public class TreeListPaintAppearance
	{
		public TreeListPaintAppearance()
		{
			Row.ForeColor = SystemColors.WindowText;
			FocusedRow.ForeColor = SystemColors.HighlightText;
			FocusedCell.ForeColor = SystemColors.HighlightText;
		}

		public AppearanceObject Row { get; } = new AppearanceObject();

		public AppearanceObject FocusedRow { get; } = new AppearanceObject();

		public AppearanceObject FocusedCell { get; } = new AppearanceObject();
	}
}
