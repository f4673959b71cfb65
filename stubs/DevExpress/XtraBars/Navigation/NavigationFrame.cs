// Stand-in for DevExpress.XtraBars.Navigation.NavigationFrame, NavigationPane, TabPane, NavigationPageBase,
// NavigationPage and INavigationPage (DevExpress WinForms is not served): a panel holding pages, of which the
// selected one is shown; NavigationPane and TabPane show a strip of page buttons above. A page added by control name
// asks QueryControl for its control when it is first shown.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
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

		/// <summary>The name QueryControl is asked with for the page's control.</summary>
		public string ControlName { get; set; }

		public bool IsControlLoaded
		{
			get { return Controls.Count > 0; }
		}
	}

	public class QueryControlEventArgs : EventArgs
	{
		public QueryControlEventArgs (NavigationPageBase page, string controlName)
		{
			Page = page;
			ControlName = controlName;
		}

		public NavigationPageBase Page { get; }

		public string ControlName { get; }

		public Control Control { get; set; }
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

		/// <summary>The frame measures as its selected page, with its own padding.</summary>
		public override Size GetPreferredSize (Size proposedSize)
		{
			if (selectedPage == null)
				return base.GetPreferredSize(proposedSize);
			Size page = selectedPage.GetPreferredSize(proposedSize);
			return new Size(page.Width + Padding.Horizontal, page.Height + Padding.Vertical);
		}

		public DefaultBoolean AllowTransitionAnimation { get; set; }

		public event EventHandler SelectedPageChanged;

		public event EventHandler<QueryControlEventArgs> QueryControl;

		public NavigationPageBase AddPage (Control control)
		{
			NavigationPageBase page = CreateNewPage();
			control.Dock = DockStyle.Fill;
			page.Controls.Add(control);
			Pages.Add(page);
			return page;
		}

		public NavigationPageBase AddPage (string caption, string controlName)
		{
			NavigationPageBase page = CreateNewPage();
			page.Caption = caption;
			page.ControlName = controlName;
			Pages.Add(page);
			return page;
		}

		/// <summary>The control of the selected page, asked from QueryControl when it is first needed.</summary>
		public Control GetCurrentControl ()
		{
			if (selectedPage == null)
				return null;
			if (!selectedPage.IsControlLoaded && selectedPage.ControlName != null)
			{
				QueryControlEventArgs args = new QueryControlEventArgs(selectedPage, selectedPage.ControlName);
				QueryControl?.Invoke(this, args);
				if (args.Control != null)
				{
					args.Control.Dock = DockStyle.Fill;
					selectedPage.Controls.Add(args.Control);
				}
			}
			return selectedPage.IsControlLoaded ? selectedPage.Controls[0] : null;
		}

		public NavigationPageBase SelectedPage
		{
			get { return selectedPage; }
			set
			{
				if (selectedPage == value)
				{
					GetCurrentControl();
					return;
				}
				selectedPage = value;
				// The page's control comes while its page is hidden, so it hears VisibleChanged when the page shows.
				GetCurrentControl();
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
