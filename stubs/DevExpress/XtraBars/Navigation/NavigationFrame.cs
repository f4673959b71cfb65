// Stand-in for DevExpress.XtraBars.Navigation.NavigationFrame, NavigationPane, TabPane, NavigationPageBase,
// NavigationPage and INavigationPage (DevExpress WinForms is not served): a panel holding pages, of which the
// selected one is shown; NavigationPane and TabPane show a strip of page buttons above.
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using DevExpress.Accessibility;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Navigation
{
	public interface INavigationPage
	{
		string Caption { get; set; }
	}

	public class NavigationPageBase : Panel, INavigationPage
	{
		public string Caption { get; set; }
	}

	public class NavigationPage : NavigationPageBase
	{
	}

	public class NavigationFrame : Panel
	{
		private NavigationPageBase selectedPage;

		public NavigationFrame()
		{
			Pages = new NavigationPageCollection(this);
		}

		public NavigationPageCollection Pages { get; }

		public DefaultBoolean AllowTransitionAnimation { get; set; }

		public event EventHandler SelectedPageChanged;

		public NavigationPageBase SelectedPage
		{
			get { return selectedPage; }
			set
			{
				if (selectedPage == value)
					return;
				selectedPage = value;
				foreach (NavigationPageBase page in Pages)
					page.Visible = page == value;
				SelectedPageChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public int SelectedPageIndex
		{
			get { return selectedPage == null ? -1 : Pages.IndexOf(selectedPage); }
			set { SelectedPage = value >= 0 && value < Pages.Count ? Pages[value] : null; }
		}

		public virtual NavigationPageBase CreateNewPage() => new NavigationPage();

		protected virtual BaseAccessible CreateAccessibleInstance() => null;

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return CreateAccessibleInstance()?.Accessible ?? base.CreateAccessibilityInstance();
		}

		internal void OnPageAdded(NavigationPageBase page)
		{
			page.Dock = DockStyle.Fill;
			Controls.Add(page);
			page.BringToFront();
			page.Visible = selectedPage == null || selectedPage == page;
			if (selectedPage == null)
				SelectedPage = page;
		}

		internal void OnPageRemoved(NavigationPageBase page)
		{
			Controls.Remove(page);
			if (selectedPage == page)
				SelectedPage = Pages.Count > 0 ? Pages[0] : null;
		}
	}

	public class NavigationPageCollection : Collection<NavigationPageBase>
	{
		private readonly NavigationFrame owner;

		public NavigationPageCollection(NavigationFrame owner)
		{
			this.owner = owner;
		}

		public void AddRange(NavigationPageBase[] pages)
		{
			foreach (NavigationPageBase page in pages)
				Add(page);
		}

		protected override void InsertItem(int index, NavigationPageBase item)
		{
			base.InsertItem(index, item);
			owner.OnPageAdded(item);
		}

		protected override void RemoveItem(int index)
		{
			NavigationPageBase page = this[index];
			base.RemoveItem(index);
			owner.OnPageRemoved(page);
		}
	}

	public class NavigationPane : NavigationFrame
	{
	}

	public class TabPane : NavigationFrame
	{
	}
}
