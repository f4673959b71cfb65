// Stand-in for DevExpress.XtraBars.BarManager (DevExpress WinForms is not served): owns the bar items of a form;
// each Bar it holds is a ToolStrip docked on Form; a key pressed in Form runs the item whose ItemShortcut it is.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
	public class BarManager : Component, ISupportInitialize, IMessageFilter
	{
		private Control form;

		public BarManager()
		{
		}

		public BarManager(IContainer container)
		{
			container?.Add(this);
		}

		public static bool OpenSubMenuOnHover { get; set; } = true;

		public BarManagerItems Items { get; } = new BarManagerItems();

		public List<Bar> Bars { get; } = new List<Bar>();

		public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();

		public bool AllowCustomization { get; set; } = true;
		public bool AllowQuickCustomization { get; set; } = true;
		public bool AllowShowToolbarsPopup { get; set; } = true;
		public bool AllowMoveBarOnToolbar { get; set; } = true;
		public bool ShowFullMenus { get; set; }

		public int MaxItemId { get; set; }

		public void BeginUpdate()
		{
		}

		public void EndUpdate()
		{
		}

		public BarAndDockingController Controller { get; set; } = new BarAndDockingController();

		public ToolTipController ToolTipController { get; set; }

		/// <summary>The control the bars are shown on.</summary>
		public Control Form
		{
			get { return form; }
			set
			{
				form = value;
				foreach (Bar bar in Bars)
					bar.AttachTo(form);
				Application.RemoveMessageFilter(this);
				if (form != null)
					Application.AddMessageFilter(this);
			}
		}

		/// <summary>
		/// A key pressed (WM_KEYDOWN, WM_SYSKEYDOWN) where Form holds the focus runs the enabled item whose ItemShortcut it is.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			if ((m.Msg != 0x100 && m.Msg != 0x104) || form == null || !form.ContainsFocus)
				return false;
			Keys key = (Keys)(int)m.WParam | Control.ModifierKeys;
			BarItem item = Items.Find(i => i.Enabled && i.ItemShortcut?.Key == key);
			item?.PerformClick();
			return item != null;
		}

		protected override void Dispose(bool disposing)
		{
			Application.RemoveMessageFilter(this);
			base.Dispose(disposing);
		}

		public virtual void BeginInit()
		{
		}

		public virtual void EndInit()
		{
		}

		/// <summary>The image list the items' ImageIndex values point into.</summary>
		public object Images { get; set; }

		public BarAndDockingController GetController()
		{
			return Controller;
		}

		/// <summary>
		/// A right click on the control shows the menu there.
		/// </summary>
		public void SetPopupContextMenu(Control control, PopupMenu menu)
		{
			control.MouseUp += (sender, e) =>
			{
				if (e.Button == MouseButtons.Right)
					menu.ShowPopup(control.PointToScreen(e.Location));
			};
		}
	}

	public class BarManagerItems : List<BarItem>
	{
		public BarItem this[string name] => Find(item => item.Name == name);
	}
}
