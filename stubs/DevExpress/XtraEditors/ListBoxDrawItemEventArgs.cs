// Stand-in for DevExpress.XtraEditors.ListBoxDrawItemEventArgs (DevExpress WinForms is not served): an item of a list box
// to draw, with the cache and appearance to draw it with; a handler that draws it sets Handled.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors
{
	public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

	public class ListBoxDrawItemEventArgs : EventArgs
	{
		public ListBoxDrawItemEventArgs(GraphicsCache cache, AppearanceObject appearance, Rectangle bounds, object item, int index, DrawItemState state)
		{
			Cache = cache;
			Appearance = appearance;
			Bounds = bounds;
			Item = item;
			Index = index;
			State = state;
		}

		public GraphicsCache Cache { get; }

		public Graphics Graphics
		{
			get { return Cache.Graphics; }
		}

		public AppearanceObject Appearance { get; }

		public Rectangle Bounds { get; }

		public object Item { get; }

		public int Index { get; }

		public DrawItemState State { get; }

		public bool Handled { get; set; }
	}
}
