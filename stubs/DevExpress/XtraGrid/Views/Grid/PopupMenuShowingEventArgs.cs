// Stand-in for DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs and its handler (DevExpress WinForms is not
// served): a grid view is about to show its context menu at ScreenPoint over HitInfo; Allow false keeps it hidden.
using System;
using System.Drawing;

namespace DevExpress.XtraGrid.Views.Grid
{
	public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

	public class PopupMenuShowingEventArgs : EventArgs
	{
		public PopupMenuShowingEventArgs(GridHitInfo hitInfo, Point screenPoint)
		{
			HitInfo = hitInfo;
			ScreenPoint = screenPoint;
		}

		public GridHitInfo HitInfo { get; }

		public Point ScreenPoint { get; }

		public bool Allow { get; set; } = true;
	}
}
