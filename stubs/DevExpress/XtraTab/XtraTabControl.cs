// Stand-in for DevExpress.XtraTab.XtraTabControl (DevExpress WinForms is not served): a TabControl of XtraTabPages.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
	public class XtraTabControl : TabControl, ISupportInitialize, IXtraTab
	{
		public XtraTabControl()
		{
			XtraTabPages = new XtraTabPageCollection(this);
		}

		private XtraTabPageCollection XtraTabPages { get; }

		public new XtraTabPageCollection TabPages
		{
			get { return XtraTabPages; }
		}

		public int SelectedTabPageIndex
		{
			get { return SelectedIndex; }
			set { SelectedIndex = value; }
		}

		public XtraTabPage SelectedTabPage
		{
			get { return (XtraTabPage)SelectedTab; }
			set { SelectedTab = value; }
		}

		public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();

		protected DevExpress.XtraTab.ViewInfo.BaseTabControlViewInfo ViewInfo
		{
			get { return new DevExpress.XtraTab.ViewInfo.BaseTabControlViewInfo(this); }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		/// <summary>Raised before another page is shown; a handler may cancel.</summary>
		public event TabPageChangingEventHandler SelectedPageChanging;

		protected override void OnSelecting(TabControlCancelEventArgs e)
		{
			base.OnSelecting(e);
			if (e.Cancel)
				return;
			TabPageChangingEventArgs changing = new TabPageChangingEventArgs(SelectedTab as XtraTabPage, e.TabPage as XtraTabPage);
			SelectedPageChanging?.Invoke(this, changing);
			e.Cancel = changing.Cancel;
		}

		private XtraTabPage previousPage;

		/// <summary>Another page was selected.</summary>
		public event TabPageChangedEventHandler SelectedPageChanged;

		protected override void OnSelectedIndexChanged(System.EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			XtraTabPage page = SelectedTab as XtraTabPage;
			XtraTabPage previous = previousPage;
			previousPage = page;
			SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(previous, page));
		}

		/// <summary>The looks of the pages (kept; the pages draw as Windows Forms tab pages).</summary>
		public PageAppearance AppearancePage { get; } = new PageAppearance();

		/// <summary>Where the tab headers stand.</summary>
		public TabHeaderLocation HeaderLocation
		{
			get { return Alignment == TabAlignment.Bottom ? TabHeaderLocation.Bottom : Alignment == TabAlignment.Left ? TabHeaderLocation.Left : Alignment == TabAlignment.Right ? TabHeaderLocation.Right : TabHeaderLocation.Top; }
			set { Alignment = value == TabHeaderLocation.Bottom ? TabAlignment.Bottom : value == TabHeaderLocation.Left ? TabAlignment.Left : value == TabHeaderLocation.Right ? TabAlignment.Right : TabAlignment.Top; }
		}

		/// <summary>Whether the headers wrap to more rows (Default: no).</summary>
		public DevExpress.Utils.DefaultBoolean MultiLine
		{
			get { return Multiline ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False; }
			set { Multiline = value == DevExpress.Utils.DefaultBoolean.True; }
		}

		/// <summary>Whether the page tabs show; the stand-in always shows them.</summary>
		public DevExpress.Utils.DefaultBoolean ShowTabHeader { get; set; } = DevExpress.Utils.DefaultBoolean.Default;

		/// <summary>The name of the registered view (its painter) that draws the tabs.</summary>
		public string PaintStyleName { get; set; }

		/// <summary>The pictures the pages' ImageIndex picks from.</summary>
		public object Images { get; set; }

		public new DevExpress.Utils.DefaultBoolean ShowToolTips
		{
			get { return base.ShowToolTips ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False; }
			set { base.ShowToolTips = value == DevExpress.Utils.DefaultBoolean.True; }
		}
	}
}
