// Stand-in for DevExpress.XtraBars.PopupMenu (DevExpress WinForms is not served): shows the links of its items in a
// ContextMenuStrip (the PopupMenuBarControl).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraBars.Forms;

namespace DevExpress.XtraBars
{
	public class PopupMenu : Component, ISupportInitialize
	{
		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		private PopupMenuBarControl popupControl;

		public PopupMenu()
		{
			ItemLinks = new BarItemLinkReadOnlyCollection(this);
			LinksPersistInfo = new LinksInfo(this);
		}

		/// <summary>The links the designer lists; each added one is put in the menu.</summary>
		public LinksInfo LinksPersistInfo { get; }

		public PopupMenu(IContainer container) : this()
		{
			container?.Add(this);
		}

		public PopupMenu(BarManager manager) : this()
		{
			Manager = manager;
		}

		public BarManager Manager { get; set; }

		public string Name { get; set; }

		public BarItemLinkReadOnlyCollection ItemLinks { get; }

		public bool Opened => popupControl != null && popupControl.Visible;

		/// <summary>Puts the item in the menu; the designer's list of links has it too, in the order added.</summary>
		public BarItemLink AddItem(BarItem item)
		{
			if (!LinksPersistInfo.Exists(info => info.Item == item))
				LinksPersistInfo.Record(new LinkPersistInfo(item));
			return ItemLinks.AddLink(item);
		}

		public void AddItems(params BarItem[] items)
		{
			foreach (BarItem item in items)
				AddItem(item);
		}

		/// <summary>Raises BeforePopup, then builds the menu from the links (a separator before each BeginGroup link) and shows it at the screen point.</summary>
		public void ShowPopup(Point point)
		{
			HidePopup();
			// One menu control serves each showing: the links' items moved into a new one each time were drawn blank.
			if (popupControl == null)
			{
				popupControl = CreatePopupControl(Manager);
				CreateForm(Manager, popupControl);
				// The menu closes before the clicked item's Click is raised: CloseUp then waits for the click, so the item's
				// handler still finds what a CloseUp handler clears (the editor the menu was opened for).
				popupControl.Closed += (sender, e) =>
				{
					if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked && popupControl.IsHandleCreated)
						popupControl.BeginInvoke((System.Action)(() => OnCloseUp(popupControl)));
					else
						OnCloseUp(popupControl);
				};
			}
			// BeforePopup comes first: the links as its handlers leave them (a sub-menu's items added or cleared) are shown.
			OnPopup();
			popupControl.Items.Clear();
			foreach (BarItemLink link in ItemLinks)
			{
				if (link.BeginGroup && popupControl.Items.Count > 0)
					popupControl.Items.Add(new ToolStripSeparator());
				link.Update();
				popupControl.Items.Add(link.ToolStripItem);
			}
			popupControl.Show(CalcLocationInfo(point).Location);
		}

		/// <summary>The menu control being shown (null before the first ShowPopup).</summary>
		protected Control SubControl => popupControl;

		/// <summary>Where the menu opens for the point asked: the point itself.</summary>
		protected virtual ViewInfo.LocationInfo CalcLocationInfo(Point location)
		{
			return new ViewInfo.LocationInfo(location);
		}

		public void HidePopup()
		{
			popupControl?.Close();
		}

		protected virtual PopupMenuBarControl CreatePopupControl(BarManager manager)
		{
			return new PopupMenuBarControl();
		}

		protected virtual SubMenuControlForm CreateForm(BarManager manager, PopupMenuBarControl pc)
		{
			return pc.Form = new SubMenuControlForm(pc);
		}

		public event CancelEventHandler BeforePopup;

		public event System.EventHandler CloseUp;

		protected virtual void OnPopup()
		{
			BeforePopup?.Invoke(this, new CancelEventArgs());
		}

		protected virtual void OnCloseUp(CustomPopupBarControl prevControl)
		{
			CloseUp?.Invoke(this, System.EventArgs.Empty);
		}
	}
}
