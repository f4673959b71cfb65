// Stand-in for the DevExpress.XtraBars item kinds (DevExpress WinForms is not served): BarBaseButtonItem,
// BarButtonItem, BarLargeButtonItem, BarCheckItem, BarEditItem, BarStaticItem, BarCustomContainerItem, BarSubItem
// and BarButtonStyle.
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
	public enum BarButtonStyle
	{
		Default,
		Check,
		DropDown,
		CheckDropDown
	}

	public class BarBaseButtonItem : BarItem
	{
		public BarBaseButtonItem()
		{
		}

		public BarBaseButtonItem(BarManager manager, string caption) : base(manager, caption)
		{
		}

		private BarButtonStyle buttonStyle;

		/// <summary>A changed style makes the item's links anew (a drop-down button shows otherwise).</summary>
		public BarButtonStyle ButtonStyle
		{
			get { return buttonStyle; }
			set
			{
				buttonStyle = value;
				foreach (BarItemLink link in Links)
					link.Recreate();
			}
		}

		private bool down;

		/// <summary>Whether a check-style button is pressed; its links show it checked.</summary>
		public bool Down
		{
			get { return down; }
			set
			{
				down = value;
				foreach (BarItemLink link in Links)
					link.Update();
			}
		}

		/// <summary>A click on a check-style button presses it or lets it up, then raises ItemClick.</summary>
		protected override void OnClick(BarItemLink link)
		{
			if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown)
				Down = !Down;
			base.OnClick(link);
		}
	}

	public class BarButtonItem : BarBaseButtonItem
	{
		public BarButtonItem()
		{
		}

		public BarButtonItem(BarManager manager, string caption) : base(manager, caption)
		{
		}

		public BarButtonItem(BarManager manager, string caption, int imageIndex) : base(manager, caption)
		{
			ImageIndex = imageIndex;
		}

		public BarButtonItem(BarManager manager, string caption, int imageIndex, BarShortcut shortcut) : this(manager, caption, imageIndex)
		{
			ItemShortcut = shortcut;
		}

		public bool ActAsDropDown { get; set; }

		/// <summary>The shortcut text the item shows beside its caption.</summary>
		public string ShortcutKeyDisplayString { get; set; }

		/// <summary>The popup (a PopupMenu) a drop-down button opens.</summary>
		public PopupMenu DropDownControl { get; set; }

		/// <summary>Whether the arrow of a drop-down style button opens its DropDownControl.</summary>
		public bool DropDownEnabled { get; set; } = true;

		/// <summary>Whether a right click on the item in a menu opens the customization menu.</summary>
		public bool AllowRightClickInMenu { get; set; } = true;

		protected override void OnClick(BarItemLink link)
		{
			if (ActAsDropDown && DropDownControl != null)
				DropDownControl.ShowPopup(System.Windows.Forms.Control.MousePosition);
			else
				base.OnClick(link);
		}

		protected override BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
		{
			return new BarButtonItemLink(links, item, linkedObject);
		}
	}

	public class BarLargeButtonItem : BarButtonItem
	{
		public BarLargeButtonItem()
		{
		}

		public BarLargeButtonItem(BarManager manager, string caption) : base(manager, caption)
		{
		}

		public BarLargeButtonItem(BarManager manager, string caption, int imageIndex) : base(manager, caption, imageIndex)
		{
		}

		public BarLargeButtonItem(BarManager manager, string caption, int imageIndex, BarShortcut shortcut) : base(manager, caption, imageIndex, shortcut)
		{
		}

		/// <summary>The large image, shown on the item's links.</summary>
		public System.Drawing.Image LargeGlyph
		{
			// Shares ImageOptions.Image with the small image, whereas DevExpress keeps the large
			// glyph in ImageOptions.LargeImage. Setting either one therefore replaces the other
			// here.
			get { return ImageOptions.Image; }
			set { ImageOptions.Image = value; }
		}

		/// <summary>
		/// CaptionAlignment, MinSize, Alignment, AllowDrawArrow and AllowHtmlText are only stored
		/// here. DevExpress uses them to lay out and draw the item's links.
		/// </summary>
		public BarItemCaptionAlignment CaptionAlignment { get; set; }

		public System.Drawing.Size MinSize { get; set; }

		public BarItemLinkAlignment Alignment { get; set; }

		public bool AllowDrawArrow { get; set; }

		public DevExpress.Utils.DefaultBoolean AllowHtmlText { get; set; }
	}

	public class BarCheckItem : BarBaseButtonItem
	{
		private bool isChecked;

		public BarCheckItem()
		{
		}

		public BarCheckItem(BarManager manager) : base(manager, null)
		{
		}

		public BarCheckItem(BarManager manager, bool check) : base(manager, null)
		{
			isChecked = check;
		}

		public event ItemClickEventHandler CheckedChanged;

		public CheckBoxVisibility CheckBoxVisibility { get; set; }

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				if (isChecked == value)
					return;
				isChecked = value;
				foreach (BarItemLink link in Links)
					link.Update();
				CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
			}
		}

		/// <summary>A click turns the check over, then raises ItemClick.</summary>
		protected override void OnClick(BarItemLink link)
		{
			Checked = !Checked;
			base.OnClick(link);
		}

		protected override BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
		{
			return new BarCheckItemLink(links, item, linkedObject);
		}
	}

	public class BarEditItem : BarItem
	{
		private object editValue;

		public BarEditItem()
		{
		}

		public BarEditItem(BarManager manager) : base(manager, null)
		{
		}

		public BarEditItem(BarManager manager, RepositoryItem edit) : base(manager, null)
		{
			Edit = edit;
		}

		public RepositoryItem Edit { get; set; }

		public event EventHandler EditValueChanged;

		public object EditValue
		{
			get { return editValue; }
			set
			{
				if (Equals(editValue, value))
					return;
				editValue = value;
				foreach (BarItemLink link in Links)
					link.Update();
				EditValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		protected override BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
		{
			return new BarEditItemLink(links, item, linkedObject);
		}
	}

	public class BarStaticItem : BarItem
	{
		/// <summary>
		/// Border, AllowHtmlText and Alignment are only stored here. DevExpress draws the item's
		/// border and places its links by them.
		/// </summary>
		public DevExpress.XtraEditors.Controls.BorderStyles Border { get; set; }

		public DevExpress.Utils.DefaultBoolean AllowHtmlText { get; set; }

		public BarItemLinkAlignment Alignment { get; set; }

		protected override BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
		{
			return new BarStaticItemLink(links, item, linkedObject, false);
		}
	}

	public class BarCustomContainerItem : BarItem
	{
		public BarCustomContainerItem()
		{
			ItemLinks = new BarItemLinkReadOnlyCollection(this);
		}

		public BarCustomContainerItem(BarManager manager, string caption) : base(manager, caption)
		{
			ItemLinks = new BarItemLinkReadOnlyCollection(this);
		}

		public BarItemLinkReadOnlyCollection ItemLinks { get; }

		public BarItemLink AddItem(BarItem item)
		{
			return ItemLinks.AddLink(item);
		}

		public void AddItems(BarItem[] items)
		{
			foreach (BarItem item in items)
				AddItem(item);
		}
	}

	public class BarLinkContainerItem : BarCustomContainerItem
	{
		public BarLinkContainerItem()
		{
			LinksPersistInfo = new LinksInfo(this);
		}

		public BarLinkContainerItem(BarManager manager, string caption) : base(manager, caption)
		{
			LinksPersistInfo = new LinksInfo(this);
		}

		/// <summary>The designer's list of the item's links: each added goes into ItemLinks.</summary>
		public LinksInfo LinksPersistInfo { get; }
	}

	public class BarSubItem : BarLinkContainerItem
	{
		public BarSubItem()
		{
		}

		public BarSubItem(BarManager manager, string caption) : base(manager, caption)
		{
		}

		public BarItemLinkAlignment Alignment { get; set; }

		public DevExpress.Utils.DefaultBoolean AllowDrawArrow { get; set; }

		public BarSubItem(BarManager manager, string caption, BarItem[] items) : base(manager, caption)
		{
			AddItems(items);
		}

		public BarSubItem(BarManager manager, string caption, int imageIndex) : base(manager, caption)
		{
			ImageIndex = imageIndex;
		}

		public BarSubItem(BarManager manager, string caption, int imageIndex, BarItem[] items) : this(manager, caption, items)
		{
			ImageIndex = imageIndex;
		}

		protected override BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
		{
			return new BarSubItemLink(links, item, linkedObject);
		}
	}
}
