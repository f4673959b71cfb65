// Stand-in for DevExpress.XtraBars.BarItemLink, its kinds and BarItemLinkReadOnlyCollection (DevExpress WinForms is not
// served): one place an item is shown; it makes the ToolStripItem a bar or popup menu shows.
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Accessibility;
using DevExpress.XtraBars.Controls;

namespace DevExpress.XtraBars
{
	public class BarItemLinkReadOnlyCollection : List<BarItemLink>
	{
		public BarItemLinkReadOnlyCollection(object owner = null)
		{
			Owner = owner;
		}

		public object Owner { get; }

		/// <summary>
		/// Links the item into this collection, its owner being the link's linked object.
		/// </summary>
		internal BarItemLink AddLink(BarItem item)
		{
			BarItemLink link = item.CreateLink(this, Owner);
			Add(link);
			return link;
		}

		/// <summary>
		/// Links the item here, as AddLink.
		/// </summary>
		public BarItemLink Add(BarItem item)
		{
			return AddLink(item);
		}
	}

	public class BarItemLink
	{
		private BaseAccessible accessible;
		private ToolStripItem toolStripItem;

		public BarItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
		{
			Links = links;
			Item = item;
			LinkedObject = linkedObject;
		}

		public BarItemLinkReadOnlyCollection Links { get; }

		public BarItem Item { get; }

		public object LinkedObject { get; }

		public bool BeginGroup { get; set; }

		private bool visible = true;

		/// <summary>Whether the link is shown in its menu or bar.</summary>
		public bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				Update();
			}
		}

		public string Caption => Item.Caption;

		public BaseAccessible AccessibleInstance => accessible ?? (accessible = CreateAccessibleInstance());

		protected virtual BaseAccessible CreateAccessibleInstance() => new BaseAccessible();

		/// <summary>The ToolStripItem shown for this link, made on first use.</summary>
		public ToolStripItem ToolStripItem
		{
			get
			{
				if (toolStripItem == null)
				{
					toolStripItem = CreateToolStripItem();
					// A split button's arrow opens its menu; only the button part clicks the item.
					if (toolStripItem is ToolStripSplitButton split)
						split.ButtonClick += (sender, e) => Item.PerformClick(this);
					else
						toolStripItem.Click += (sender, e) => Item.PerformClick(this);
					Update();
				}
				return toolStripItem;
			}
		}

		protected virtual ToolStripItem CreateToolStripItem() => new ToolStripMenuItem();

		/// <summary>Makes the link's ToolStripItem anew (the item's kind changed), in the place of the one shown.</summary>
		internal void Recreate()
		{
			ToolStrip owner = toolStripItem?.Owner;
			int index = owner?.Items.IndexOf(toolStripItem) ?? -1;
			toolStripItem = null;
			if (index >= 0)
			{
				owner.Items.RemoveAt(index);
				owner.Items.Insert(index, ToolStripItem);
			}
		}

		internal virtual void Update()
		{
			if (toolStripItem == null)
				return;
			// On a bar an item without a caption (an image button; the shell's images are blank) shows its hint; a sub-menu
			// with neither (the "more" glyph's menu) shows "...".
			toolStripItem.Text = LinkedObject is Bar && string.IsNullOrEmpty(Item.Caption) ? (string.IsNullOrEmpty(Item.Hint) && Item is BarSubItem ? "..." : Item.Hint) : Item.Caption;
			toolStripItem.Name = Item.Name;
			toolStripItem.Enabled = Item.Enabled;
			toolStripItem.Visible = visible && Item.Visibility != BarItemVisibility.Never;
			toolStripItem.Image = Item.ImageOptions.Image;
			toolStripItem.ToolTipText = Item.Hint;
			toolStripItem.AccessibleName = AccessibleInstance.Accessible.GetChildCount() > 0
				? AccessibleInstance.Accessible.GetChild(0)?.Name ?? Item.Caption
				: Item.Caption;
		}
	}

	public class BarBaseButtonItemLink : BarItemLink
	{
		public BarBaseButtonItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject) : base(links, item, linkedObject)
		{
		}

		/// <summary>On a bar a button (shown pressed while it is down or checked), in a menu a menu item.</summary>
		protected override ToolStripItem CreateToolStripItem() => LinkedObject is Bar ? new ToolStripButton() : base.CreateToolStripItem();

		internal override void Update()
		{
			base.Update();
			bool down = Item is BarCheckItem check ? check.Checked : ((BarBaseButtonItem)Item).Down;
			if (ToolStripItem is ToolStripMenuItem menuItem)
				menuItem.Checked = down;
			else if (ToolStripItem is ToolStripButton button)
				button.Checked = down;
		}
	}

	public class BarButtonItemLink : BarBaseButtonItemLink
	{
		public BarButtonItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject) : base(links, item, linkedObject)
		{
		}

		/// <summary>On a bar, a drop-down style button is a split button whose arrow opens the item's DropDownControl below it.</summary>
		protected override ToolStripItem CreateToolStripItem()
		{
			BarButtonItem button = (BarButtonItem)Item;
			if (!(LinkedObject is Bar) || button.ButtonStyle != BarButtonStyle.DropDown)
				return base.CreateToolStripItem();
			ToolStripSplitButton split = new ToolStripSplitButton();
			split.DropDownOpening += (sender, e) =>
			{
				if (button.DropDownEnabled && split.Owner != null)
					button.DropDownControl?.ShowPopup(split.Owner.PointToScreen(new System.Drawing.Point(split.Bounds.Left, split.Bounds.Bottom)));
			};
			return split;
		}
	}

	public class BarLargeButtonItemLink : BarButtonItemLink
	{
		public BarLargeButtonItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject) : base(links, item, linkedObject)
		{
		}
	}

	public class BarCheckItemLink : BarBaseButtonItemLink
	{
		public BarCheckItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject) : base(links, item, linkedObject)
		{
		}
	}

	public class BarEditItemLink : BarItemLink
	{
		public BarEditItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject) : base(links, item, linkedObject)
		{
		}

		protected override ToolStripItem CreateToolStripItem() => new ToolStripTextBox();

		internal override void Update()
		{
			base.Update();
			ToolStripItem.Text = ((BarEditItem)Item).EditValue?.ToString();
		}
	}

	public class BarStaticItemLink : BarItemLink
	{
		public BarStaticItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject, bool isLinkInMenu) : base(links, item, linkedObject)
		{
		}

		protected override ToolStripItem CreateToolStripItem() => new ToolStripLabel();
	}

	public class BarCustomContainerItemLink : BarItemLink
	{
		public BarCustomContainerItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject) : base(links, item, linkedObject)
		{
		}
	}

	public class BarSubItemLink : BarCustomContainerItemLink
	{
		private CustomPopupBarControl subControl;

		public BarSubItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject) : base(links, item, linkedObject)
		{
		}

		/// <summary>The drop-down of the sub-menu, made when it first opens.</summary>
		protected CustomPopupBarControl SubControl => subControl;

		protected override ToolStripItem CreateToolStripItem()
		{
			var menuItem = new ToolStripMenuItem();
			menuItem.DropDownOpening += (sender, e) =>
			{
				if (subControl == null)
					OnCreateForm();
			};
			return menuItem;
		}

		/// <summary>The sub-menu shows the item's links as they are now: links added or cleared since are followed.</summary>
		internal override void Update()
		{
			base.Update();
			ToolStripMenuItem menuItem = (ToolStripMenuItem)ToolStripItem;
			menuItem.DropDownItems.Clear();
			foreach (BarItemLink link in ((BarSubItem)Item).ItemLinks)
			{
				link.Update();
				menuItem.DropDownItems.Add(link.ToolStripItem);
			}
		}

		/// <summary>Makes the sub-menu's drop-down and the form that hosts it.</summary>
		protected virtual void OnCreateForm()
		{
			subControl = new CustomPopupBarControl();
			subControl.Form = new Forms.SubMenuControlForm(subControl);
		}
	}
}
