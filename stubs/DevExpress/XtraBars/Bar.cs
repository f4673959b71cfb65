// Stand-in for DevExpress.XtraBars.Bar (DevExpress WinForms is not served): a ToolStrip showing the links of its items.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
	public class Bar
	{
		private StandaloneBarDockControl standaloneBarDockControl;

		/// <summary>A bar the designer makes; it goes into its manager's Bars and shows in its StandaloneBarDockControl.</summary>
		public Bar()
		{
			ToolStrip = new ToolStrip();
			ItemLinks = new BarItemLinkReadOnlyCollection(this);
			LinksPersistInfo = new LinksInfo(this);
		}

		public Bar(BarManager manager, string name)
		{
			Manager = manager;
			BarName = name;
			ToolStrip = new ToolStrip { Name = name };
			ItemLinks = new BarItemLinkReadOnlyCollection(this);
			LinksPersistInfo = new LinksInfo(this);
			manager.Bars.Add(this);
			if (manager.Form != null)
				AttachTo(manager.Form);
		}

		public BarManager Manager { get; }

		public string BarName { get; set; }

		public string Text { get; set; }

		public ToolStrip ToolStrip { get; }

		public BarItemLinkReadOnlyCollection ItemLinks { get; }

		/// <summary>The links the designer lists; each added one is put on the bar.</summary>
		public LinksInfo LinksPersistInfo { get; }

		public BarItemLink AddItem(BarItem item)
		{
			BarItemLink link = ItemLinks.AddLink(item);
			ToolStrip.Items.Add(link.ToolStripItem);
			return link;
		}

		public System.Drawing.Point FloatLocation { get; set; }

		public int DockCol { get; set; }

		public int DockRow { get; set; }

		public BarDockStyle DockStyle { get; set; }

		/// <summary>Where the user may dock the bar.</summary>
		public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;

		public OptionsBar OptionsBar { get; } = new OptionsBar();

		/// <summary>The control the bar shows in when DockStyle is Standalone.</summary>
		public StandaloneBarDockControl StandaloneBarDockControl
		{
			get { return standaloneBarDockControl; }
			set
			{
				standaloneBarDockControl = value;
				if (value != null && ToolStrip.Parent != value)
				{
					ToolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
					ToolStrip.GripStyle = OptionsBar.DrawDragBorder ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
					value.Controls.Add(ToolStrip);
				}
			}
		}

		/// <summary>
		/// The bar docks outside the form's other controls, as DevExpress's bar dock controls do: it stays last in their
		/// order (docking goes from the last), also when controls are added after it.
		/// </summary>
		internal void AttachTo(Control form)
		{
			if (form == null || ToolStrip.Parent == form || standaloneBarDockControl != null)
				return;
			form.Controls.Add(ToolStrip);
			form.ControlAdded += (sender, e) =>
			{
				if (e.Control != ToolStrip && ToolStrip.Parent == form)
					ToolStrip.SendToBack();
			};
		}
	}
}
