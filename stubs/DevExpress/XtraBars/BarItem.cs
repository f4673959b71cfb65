// Stand-in for DevExpress.XtraBars.BarItem, BarShortcut, BarItemPaintStyle and ItemClickEventArgs (DevExpress
// WinForms is not served): a command item a bar or a menu shows through its links; a link is a ToolStripItem.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
	public enum BarItemPaintStyle
	{
		Standard,
		Caption,
		CaptionInMenu,
		CaptionGlyph
	}

	public class BarShortcut
	{
		public BarShortcut(Keys key)
		{
			Key = key;
		}

		public Keys Key { get; }
	}

	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	public class ItemClickEventArgs : EventArgs
	{
		public ItemClickEventArgs(BarItem item, BarItemLink link)
		{
			Item = item;
			Link = link;
		}

		public BarItem Item { get; }
		public BarItemLink Link { get; }
	}

	public class BarItem : Component
	{
		private string caption;
		private bool enabled = true;

		public BarItem()
		{
		}

		public BarItem(BarManager manager, string caption)
		{
			this.caption = caption;
			Manager = manager;
			manager?.Items.Add(this);
		}

		public BarManager Manager { get; set; }

		public string Name { get; set; }

		public object Tag { get; set; }

		public string Caption
		{
			get { return caption; }
			set { caption = value; UpdateLinks(); }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; UpdateLinks(); }
		}

		private string hint;

		public string Hint
		{
			get { return hint; }
			set { hint = value; UpdateLinks(); }
		}

		public int Id { get; set; }

		public string AccessibleDescription { get; set; }

		public int ImageIndex { get; set; } = -1;

		public BarShortcut ItemShortcut { get; set; }

		public BarItemPaintStyle PaintStyle { get; set; }

		public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();

		public BarItemAppearances ItemAppearance { get; } = new BarItemAppearances();

		public List<BarItemLink> Links { get; } = new List<BarItemLink>();

		public event ItemClickEventHandler ItemClick;

		/// <summary>Raises ItemClick as a click on the link would.</summary>
		public void PerformClick(BarItemLink link = null)
		{
			if (enabled)
				OnClick(link);
		}

		protected virtual void OnClick(BarItemLink link)
		{
			ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));
		}

		internal BarItemLink CreateLink(BarItemLinkReadOnlyCollection links, object linkedObject)
		{
			BarItemLink link = CreateLinkCore(links, this, linkedObject);
			Links.Add(link);
			return link;
		}

		protected virtual BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
		{
			return new BarItemLink(links, item, linkedObject);
		}

		private void UpdateLinks()
		{
			foreach (BarItemLink link in Links)
				link.Update();
		}

		private BarItemVisibility visibility;

		/// <summary>
		/// Never hides the item's links.
		/// </summary>
		public BarItemVisibility Visibility
		{
			get { return visibility; }
			set
			{
				// Every value except Never shows the links, so an OnlyInCustomizing item stays
				// visible at run time. DevExpress hides such an item outside customization.
				visibility = value;
				foreach (BarItemLink link in Links)
					link.ToolStripItem.Visible = value != BarItemVisibility.Never;
			}
		}
	}

	public class BarItemImageOptions : ImageOptions
	{
	}
}
