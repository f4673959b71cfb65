// Stand-in for DevExpress.XtraBars.BarAndDockingController (DevExpress WinForms is not served): fonts and options the
// bars of a manager share.
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.XtraBars
{
	public class BarAndDockingController : Component, ISupportInitialize
	{
		public BarAndDockingController()
		{
		}

		public BarAndDockingController(IContainer container)
		{
			container?.Add(this);
		}

		/// <summary>
		/// The fonts and options set here are only stored and never reach any bar, whereas a
		/// DevExpress controller applies them to the bars and dock panels it serves.
		/// </summary>
		public BarAppearances AppearancesBar { get; } = new BarAppearances();

		public DockingAppearances AppearancesDocking { get; } = new DockingAppearances();

		public BarProperties PropertiesBar { get; } = new BarProperties();

		public virtual void BeginInit()
		{
		}

		public virtual void EndInit()
		{
		}
	}

	public class BarAppearances
	{
		public Font ItemsFont { get; set; }
	}

	public class DockingAppearances
	{
		public FontAppearance Tabs { get; } = new FontAppearance();
		public FontAppearance ActiveTab { get; } = new FontAppearance();
		public FontAppearance FloatFormCaption { get; } = new FontAppearance();
		public FontAppearance FloatFormCaptionActive { get; } = new FontAppearance();
		public FontAppearance HidePanelButton { get; } = new FontAppearance();
		public FontAppearance HidePanelButtonActive { get; } = new FontAppearance();
		public FontAppearance PanelCaption { get; } = new FontAppearance();
		public FontAppearance PanelCaptionActive { get; } = new FontAppearance();
	}

	public class FontAppearance
	{
		public Font Font { get; set; }
	}

	public class BarProperties
	{
		public bool AllowLinkLighting { get; set; } = true;
		public int MostRecentItemsPercent { get; set; }
		public bool ScaleIcons { get; set; } = true;
	}
}
