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

		private DevExpress.Utils.DefaultBoolean showTabHeader = DevExpress.Utils.DefaultBoolean.Default;

		/// <summary>False hides the headers: the pages are switched by SelectedTabPage alone.</summary>
		public DevExpress.Utils.DefaultBoolean ShowTabHeader
		{
			get { return showTabHeader; }
			set
			{
				showTabHeader = value;
				bool hidden = value == DevExpress.Utils.DefaultBoolean.False;
				Appearance = hidden ? TabAppearance.FlatButtons : TabAppearance.Normal;
				SizeMode = hidden ? TabSizeMode.Fixed : TabSizeMode.Normal;
				if (hidden)
					ItemSize = new System.Drawing.Size(0, 1);
			}
		}
	}
}
