// Stand-in for DevExpress.XtraGrid.Menu (DevExpress WinForms is not served): a grid view's context menus. The column
// menu holds the grid's standard items, each tagged with its GridStringId.
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Menu
{
	public class GridViewMenu : DXPopupMenu
	{
		public GridViewMenu(GridView view)
		{
			View = view;
		}

		public GridView View { get; }

		public GridColumn Column { get; private set; }

		public virtual void Init(GridColumn column)
		{
			Column = column;
		}

		/// <summary>Shows the menu at the point of the view's grid control.</summary>
		public void Show(Point point)
		{
			if (View.GridControl != null)
				Show(View.GridControl, point);
		}
	}

	public class GridViewColumnMenu : GridViewMenu
	{
		public GridViewColumnMenu(GridView view)
			: base(view)
		{
		}

		public override void Init(GridColumn column)
		{
			base.Init(column);
			Items.Clear();
			// Captions are fixed English text here, while DevExpress takes each one from its
			// localizer by the same GridStringId.
			AddItem("Sort Ascending", GridStringId.MenuColumnSortAscending, false);
			AddItem("Sort Descending", GridStringId.MenuColumnSortDescending, false);
			AddItem("Clear Sorting", GridStringId.MenuColumnClearSorting, false);
			AddItem("Group By This Column", GridStringId.MenuColumnGroup, true);
			AddItem("Column Chooser", GridStringId.MenuColumnColumnCustomization, true);
			AddItem("Best Fit", GridStringId.MenuColumnBestFit, true);
			AddItem("Best Fit (all columns)", GridStringId.MenuColumnBestFitAllColumns, false);
		}

		private void AddItem(string caption, GridStringId id, bool beginGroup)
		{
			Items.Add(new DXMenuItem(caption) { Tag = id, BeginGroup = beginGroup });
		}
	}

	public static class GridMenuImages
	{
		public static ImageCollection Column { get; } = CreateColumnImages();

		private static ImageCollection CreateColumnImages()
		{
			ImageCollection images = new ImageCollection { ImageSize = new Size(16, 16) };
			// These are blank bitmaps, unlike DevExpress, whose collection holds the menu's icons.
			for (int i = 0; i < 8; i++)
				images.AddImage(new Bitmap(16, 16), "Column" + i);
			return images;
		}
	}
}
