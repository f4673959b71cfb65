/*
 * Holds the Tabs and Windows settings for binding: every setter goes through SetPropertyValue, and
 * the two derived properties, TitleToTheRight and CanSetMaxTabWidth, are announced again whenever
 * a value they read changes. The fields start at their defaults, so Load must run before the
 * values mean anything; Apply writes them back under the same keys.
 */
using Devart.ComponentModel.MVVM;
using Devart.Shell;
using DevExpress.XtraTab;

namespace Devart.SytaTor.Shell.Options
{
	/// <summary>
	/// The values of the Tabs and Windows page: loaded from the "TabsAndWindows" group and applied back to it. The
	/// insert position is the one choice the two options InsertTabsToTheRight and InsertTabsNextToActive make together.
	/// </summary>
	public class TabsAndWindowsOptionsViewModel : ViewModelBase
	{
		private bool showMainFormTitle;
		private bool titleToTheLeft;
		private bool appendActiveWindowCaption;
		private TabHeaderLocation tabLayout;
		private TabOrientation tabOrientation;
		private bool richDocTips;
		private DirtyIndicator dirtyIndicator;
		private bool boldTextOnSelectedTabs;
		private string insertTabsPosition;
		private bool multiRowTabs;
		private bool autoFillTabs;
		private decimal maxTabWidth;
		private bool closeTabsWithMiddleClick;
		private ClosePageButtonShowMode closeButtonShowMode;

		public bool ShowMainFormTitle
		{
			get => showMainFormTitle;
			set => SetPropertyValue(ref showMainFormTitle, value);
		}

		public bool TitleToTheLeft
		{
			get => titleToTheLeft;
			set
			{
				// Only when SetPropertyValue reports a change is TitleToTheRight announced too,
				// since it is computed from this field.
				if (SetPropertyValue(ref titleToTheLeft, value))
					RaisePropertyChanged(nameof(TitleToTheRight));
			}
		}

		/// <summary>
		/// The other radio of the title's side: the title stands to the right when it doesn't stand to the left.
		/// </summary>
		public bool TitleToTheRight
		{
			get => !titleToTheLeft;
			// Setting this side goes through TitleToTheLeft, so both notifications are raised:
			// true here stores false there.
			set => TitleToTheLeft = !value;
		}

		public bool AppendActiveWindowCaption
		{
			get => appendActiveWindowCaption;
			set => SetPropertyValue(ref appendActiveWindowCaption, value);
		}

		public TabHeaderLocation TabLayout
		{
			get => tabLayout;
			set => SetPropertyValue(ref tabLayout, value);
		}

		public TabOrientation TabOrientation
		{
			get => tabOrientation;
			set => SetPropertyValue(ref tabOrientation, value);
		}

		public bool RichDocTips
		{
			get => richDocTips;
			set => SetPropertyValue(ref richDocTips, value);
		}

		public DirtyIndicator DirtyIndicator
		{
			get => dirtyIndicator;
			set => SetPropertyValue(ref dirtyIndicator, value);
		}

		public bool BoldTextOnSelectedTabs
		{
			get => boldTextOnSelectedTabs;
			set => SetPropertyValue(ref boldTextOnSelectedTabs, value);
		}

		/// <summary>
		/// One of the texts FirstInActiveGroup, BeforeActiveTab, AfterActiveTab and LastInActiveGroup.
		/// </summary>
		public string InsertTabsPosition
		{
			get => insertTabsPosition;
			set => SetPropertyValue(ref insertTabsPosition, value);
		}

		public bool MultiRowTabs
		{
			get => multiRowTabs;
			set
			{
				// CanSetMaxTabWidth reads this value, so its change is announced along with it;
				// AutoFillTabs does the same.
				if (SetPropertyValue(ref multiRowTabs, value))
					RaisePropertyChanged(nameof(CanSetMaxTabWidth));
			}
		}

		public bool AutoFillTabs
		{
			get => autoFillTabs;
			set
			{
				if (SetPropertyValue(ref autoFillTabs, value))
					RaisePropertyChanged(nameof(CanSetMaxTabWidth));
			}
		}

		public decimal MaxTabWidth
		{
			get => maxTabWidth;
			set => SetPropertyValue(ref maxTabWidth, value);
		}

		/// <summary>
		/// Tabs that fill their rows take the rows' width, so a maximum width means nothing for them.
		/// </summary>
		public bool CanSetMaxTabWidth => !(multiRowTabs && autoFillTabs);

		public bool CloseTabsWithMiddleClick
		{
			get => closeTabsWithMiddleClick;
			set => SetPropertyValue(ref closeTabsWithMiddleClick, value);
		}

		public ClosePageButtonShowMode CloseButtonShowMode
		{
			get => closeButtonShowMode;
			set => SetPropertyValue(ref closeButtonShowMode, value);
		}

		public void Load(IOptionGroup group)
		{
			ShowMainFormTitle = group.GetValue<bool>("ShowMainFormTitle");
			TitleToTheLeft = group.GetValue<bool>("TitleToTheLeft");
			AppendActiveWindowCaption = group.GetValue<bool>("AppendActiveWindowCaption");
			TabLayout = group.GetValue<TabHeaderLocation>("TabLayout");
			TabOrientation = group.GetValue<TabOrientation>("TabOrientation");
			RichDocTips = group.GetValue<bool>("RichDocTips");
			// The indicator is stored as a single char and wrapped here; Apply writes its
			// Indicator back.
			DirtyIndicator = new DirtyIndicator(group.GetValue<char>("DirtyIndicator"));
			BoldTextOnSelectedTabs = group.GetValue<bool>("BoldTextOnSelectedTabs");
			bool toTheRight = group.GetValue<bool>("InsertTabsToTheRight");
			// The two flags map to four texts: next to active and right gives AfterActiveTab, next
			// to active and left gives BeforeActiveTab, not next and right gives
			// LastInActiveGroup, and not next and left gives FirstInActiveGroup.
			if (group.GetValue<bool>("InsertTabsNextToActive"))
				InsertTabsPosition = toTheRight ? Properties.Resources.AfterActiveTab : Properties.Resources.BeforeActiveTab;
			else
				InsertTabsPosition = toTheRight ? Properties.Resources.LastInActiveGroup : Properties.Resources.FirstInActiveGroup;
			MultiRowTabs = group.GetValue<bool>("MultiRowTabs");
			AutoFillTabs = group.GetValue<bool>("AutoFillTabs");
			// Stored as an int and held as a decimal; the int widens without loss.
			MaxTabWidth = group.GetValue<int>("MaxTabWidth");
			CloseTabsWithMiddleClick = group.GetValue<bool>("CloseTabsWithMiddleClick");
			CloseButtonShowMode = group.GetValue<ClosePageButtonShowMode>("CloseButtonShowMode");
		}

		public void Apply(IOptionGroup group)
		{
			group.SetValue("ShowMainFormTitle", ShowMainFormTitle);
			group.SetValue("TitleToTheLeft", TitleToTheLeft);
			group.SetValue("AppendActiveWindowCaption", AppendActiveWindowCaption);
			group.SetValue("TabLayout", TabLayout);
			group.SetValue("TabOrientation", TabOrientation);
			group.SetValue("RichDocTips", RichDocTips);
			// With no indicator the stored value is left unchanged.
			if (DirtyIndicator != null)
				group.SetValue("DirtyIndicator", DirtyIndicator.Indicator);
			group.SetValue("BoldTextOnSelectedTabs", BoldTextOnSelectedTabs);
			// The reverse of the mapping in Load, done by comparing texts: AfterActiveTab and
			// LastInActiveGroup mean to the right, and BeforeActiveTab and AfterActiveTab mean
			// next to active. Any other text, null included, gives false to both, which Load reads
			// back as FirstInActiveGroup.
			group.SetValue("InsertTabsToTheRight", InsertTabsPosition == Properties.Resources.AfterActiveTab || InsertTabsPosition == Properties.Resources.LastInActiveGroup);
			group.SetValue("InsertTabsNextToActive", InsertTabsPosition == Properties.Resources.BeforeActiveTab || InsertTabsPosition == Properties.Resources.AfterActiveTab);
			group.SetValue("MultiRowTabs", MultiRowTabs);
			group.SetValue("AutoFillTabs", AutoFillTabs);
			// decimal.ToInt32 drops the fraction toward zero, so 150.7 is stored as 150, and it
			// throws OverflowException outside the int range.
			group.SetValue("MaxTabWidth", decimal.ToInt32(MaxTabWidth));
			group.SetValue("CloseTabsWithMiddleClick", CloseTabsWithMiddleClick);
			group.SetValue("CloseButtonShowMode", CloseButtonShowMode);
		}
	}
}
