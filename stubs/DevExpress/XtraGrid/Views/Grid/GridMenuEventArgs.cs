// Stand-in for DevExpress.XtraGrid.Views.Grid GridMenuType, GridMenuEventArgs and GridMenuItemClickEventArgs (DevExpress
// WinForms is not served): which menu a grid view is about to show, where, and the item clicked in it.
using System;
using System.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
	public enum GridMenuType
	{
		User,
		Column,
		Group,
		Row,
		Summary,
	}

	public class GridMenuEventArgs : EventArgs
	{
		public GridMenuEventArgs(GridMenuType menuType, GridViewMenu menu, Point point, GridHitInfo hitInfo)
		{
			MenuType = menuType;
			Menu = menu;
			Point = point;
			HitInfo = hitInfo;
		}

		public GridMenuType MenuType { get; }

		public GridViewMenu Menu { get; set; }

		public Point Point { get; }

		public GridHitInfo HitInfo { get; }

		public bool Allow { get; set; } = true;
	}

	public class GridMenuItemClickEventArgs : EventArgs
	{
		public GridMenuItemClickEventArgs(DXMenuItem item)
		{
			DXMenuItem = item;
		}

		public DXMenuItem DXMenuItem { get; }

		public bool Handled { get; set; }
	}

	public delegate void GridMenuItemClickEventHandler(object sender, GridMenuItemClickEventArgs e);

	public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);
}
