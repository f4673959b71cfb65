// Stand-in for DevExpress.XtraBars.Navigation.Accessible.NavigationFrameAccessible, NavigationPageHeaderAccessible and
// DevExpress.Accessibility.NavigationPaneCaptionAccessible (DevExpress WinForms is not served): the accessible tree of a
// navigation frame, its page headers and the selected page's caption.
using DevExpress.Accessibility;

namespace DevExpress.XtraBars.Navigation.Accessible
{
	public class NavigationFrameAccessible : BaseAccessible
	{
		public NavigationFrameAccessible(NavigationFrame frame)
		{
			NavigationFrame = frame;
		}

		public NavigationFrame NavigationFrame { get; }

		public override string Name => NavigationFrame.AccessibleName ?? NavigationFrame.Name;

		protected override void OnChildrenCountChanged()
		{
			foreach (NavigationPageBase page in NavigationFrame.Pages)
				AddChild(new NavigationPageAccessible(page));
		}
	}

	public class NavigationPageAccessible : BaseAccessible
	{
		public NavigationPageAccessible(NavigationPageBase page)
		{
			Page = page;
		}

		public NavigationPageBase Page { get; }

		public override string Name => Page.Caption ?? Page.Name;
	}

	public class NavigationPageHeaderAccessible : BaseAccessible
	{
		public NavigationPageHeaderAccessible(NavigationPane pane, NavigationPageBase page)
		{
			Pane = pane;
			Page = page;
		}

		public NavigationPane Pane { get; }

		public NavigationPageBase Page { get; }

		public override string Name => Page.Caption ?? Page.Name;
	}
}

namespace DevExpress.Accessibility
{
	using DevExpress.XtraBars.Navigation;

	public class NavigationPaneCaptionAccessible : BaseAccessible
	{
		public NavigationPaneCaptionAccessible(NavigationPane pane, INavigationPage page)
		{
			Pane = pane;
			Page = page;
		}

		public NavigationPane Pane { get; }

		public INavigationPage Page { get; }

		public override string Name => Page.Caption;
	}
}
