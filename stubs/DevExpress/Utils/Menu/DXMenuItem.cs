// Stand-in for DevExpress.Utils.Menu.DXMenuItem, DXMenuCheckItem, DXSubMenuItem, DXPopupMenu and DXMenuItemCollection (DevExpress WinForms is not
// served): the items of a context menu a control builds before showing it (as a ContextMenuStrip).
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
	public class DXMenuItem
	{
		public DXMenuItem ()
		{
		}

		public DXMenuItem (string caption)
		{
			Caption = caption;
		}

		public string Caption { get; set; }

		public bool BeginGroup { get; set; }

		public bool Visible { get; set; } = true;

		public bool Enabled { get; set; } = true;

		public object Tag { get; set; }

		public ImageOptions ImageOptions { get; } = new ImageOptions();

		public Image Image
		{
			get { return ImageOptions.Image; }
			set { ImageOptions.Image = value; }
		}

		public event EventHandler Click;

		public void PerformClick ()
		{
			Click?.Invoke(this, EventArgs.Empty);
		}

		public virtual void Dispose ()
		{
		}
	}

	public class DXMenuCheckItem : DXMenuItem
	{
		public DXMenuCheckItem ()
		{
		}

		public DXMenuCheckItem (string caption)
			: base(caption)
		{
		}

		public bool Checked { get; set; }
	}

	public class DXMenuItemCollection : Collection<DXMenuItem>
	{
		/// <summary>The index of the first item the predicate accepts; -1 when none does.</summary>
		public int IndexOf(Predicate<DXMenuItem> match)
		{
			for (int i = 0; i < Count; i++)
			{
				if (match(this[i]))
					return i;
			}
			return -1;
		}
	}

	/// <summary>A menu item that holds items of its own.</summary>
	public class DXSubMenuItem : DXMenuItem
	{
		public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
	}

	public class DXPopupMenu : DXSubMenuItem
	{

		/// <summary>Shows the visible items at the point of the control.</summary>
		public void Show (Control control, Point point)
		{
			ContextMenuStrip strip = new ContextMenuStrip();
			foreach (DXMenuItem item in Items)
			{
				if (!item.Visible)
					continue;
				if (item.BeginGroup && strip.Items.Count > 0)
					strip.Items.Add(new ToolStripSeparator());
				DXMenuItem current = item;
				ToolStripMenuItem menuItem = new ToolStripMenuItem(item.Caption, item.ImageOptions.Image) { Enabled = item.Enabled };
				menuItem.Click += (sender, e) => current.PerformClick();
				strip.Items.Add(menuItem);
			}
			if (strip.Items.Count > 0)
				strip.Show(control, point);
		}

		/// <summary>Shows the visible items at the mouse pointer.</summary>
		public void Show (Control control)
		{
			Show(control, control.PointToClient(Control.MousePosition));
		}

		public virtual void Dispose ()
		{
		}
	}
}
