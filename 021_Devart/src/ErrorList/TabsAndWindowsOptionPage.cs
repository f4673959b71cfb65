/*
 * Builds the Tabs and Windows options page: a two-level table layout of editors for window title,
 * tab placement, dirty marker, tab insertion, tab width and close buttons, each bound through a
 * DevExpress MVVMContext to a TabsAndWindowsOptionsViewModel. The host drives the edit cycle:
 * LoadToControls opens an edit session on the option group and fills the view model from it.
 * ApplyChanges then writes the view model back into that same group and commits the session, while
 * DiscardChanges closes it without applying. UpdateFromGroup reloads the view model from a group
 * the caller supplies.
 */
using Devart.SytaTor.Shell.Options;
using Devart.SytaTor.Shell.Properties;
using Devart.Shell;
using Devart.Shell.UI.Forms.Options;
using DevExpress.Utils;
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using System.Collections.Generic;
using System.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms;

// ReSharper disable once CheckNamespace
namespace ErrorList
{

	[OptionPage(Id = "TabsAndWindows", Order = 35, Category = "Environment", Name = "TabsAndWindows",
	Resource = typeof(Resources))]
	[EnvironmentOptionPageCategory()]
	internal class TabsAndWindowsOptionPage : OptionPage
	{
		/// <summary>
		/// Created once in the constructor; every lifecycle method reaches the view model only
		/// through this context, so the bindings stay attached to a single instance.
		/// </summary>
		private readonly MVVMContext mvvmContext;
		/// <summary>
		/// Set by LoadToControls and read by ApplyChanges, so ApplyChanges passes null to Apply
		/// unless LoadToControls ran first; UpdateFromGroup does not replace it.
		/// </summary>
		private IOptionGroup editedGroup;

		public TabsAndWindowsOptionPage()
		{
			Name = "TabsAndWindowsOptionPage";

			var chkShowTitle = new DCheckEdit { Name = "chkShowTitle", Text = Resources.ShowTitle };
			var chkShowTitleToTheRight = new DCheckEdit { Name = "chkShowTitleToTheRight", Text = Resources.ShowTitleToTheRight };
			// RadioGroupIndex 0 on both title-side editors puts them in one radio group, so
			// checking one clears the other.
			chkShowTitleToTheRight.Properties.CheckStyle = CheckStyles.Radio;
			chkShowTitleToTheRight.Properties.RadioGroupIndex = 0;
			var chkShowTitleToTheLeft = new DCheckEdit { Name = "chkShowTitleToTheLeft", Text = Resources.ShowTitleToTheLeft };
			chkShowTitleToTheLeft.Properties.CheckStyle = CheckStyles.Radio;
			chkShowTitleToTheLeft.Properties.RadioGroupIndex = 0;

			// The title block is shown only when the local operating system reports no emulation;
			// its bindings stay active even when it is hidden.
			var tlpMainWindowTitle = new DTableLayoutPanel
			{
				Name = "tlpMainWindowTitle",
				Visible = Devart.Windows.Environment.OperatingSystem.Local.Emulation == Devart.Windows.Environment.Emulation.None
			};
			tlpMainWindowTitle.BeginLayout()
				.Add(chkShowTitle, 0, 0)
				.Add(chkShowTitleToTheRight, 0, 1).IndentLeft(2)
				.Add(chkShowTitleToTheLeft, 0, 2).IndentLeft(2)
				.StickTop()
				.EndLayout();

			var chkAppendActiveWindowCaption = new DCheckEdit { Name = "chkShowTitle", Text = Resources.AppendActiveWindowCaption };

			// Each item pairs a localized caption with a TabHeaderLocation value, so EditValue
			// carries the enum value that the binding exchanges with TabLayout.
			var cbTabLayout = new DImageComboBoxEdit { Name = "cbTabLayout", Anchor = AnchorStyles.Left, PreferredWidth = 116 };
			cbTabLayout.Properties.Items.Add(new ImageComboBoxItem(Resources.Top, TabHeaderLocation.Top));
			cbTabLayout.Properties.Items.Add(new ImageComboBoxItem(Resources.Bottom, TabHeaderLocation.Bottom));
			cbTabLayout.Properties.Items.Add(new ImageComboBoxItem(Resources.Left, TabHeaderLocation.Left));
			cbTabLayout.Properties.Items.Add(new ImageComboBoxItem(Resources.Right, TabHeaderLocation.Right));

			var cbTabOrientation = new DImageComboBoxEdit { Name = "cbTabOrientation", Anchor = AnchorStyles.Left, PreferredWidth = 116 };
			cbTabOrientation.Properties.Items.Add(new ImageComboBoxItem(Resources.Horizontal, TabOrientation.Horizontal));
			cbTabOrientation.Properties.Items.Add(new ImageComboBoxItem(Resources.Vertical, TabOrientation.Vertical));

			var chkRichDocTips = new DCheckEdit { Name = "chkRichDocTips", Text = Resources.DisplayRichTips };

			// The two items offer an asterisk or a bullet as the marker; the selected
			// DirtyIndicator object is what binds to the view model's DirtyIndicator.
			var cbDirtyIndicator = new DCharEdit { Name = "cbDirtyIndicator", Anchor = AnchorStyles.Left, PreferredWidth = 116 };
			cbDirtyIndicator.Properties.Items.Add(new DirtyIndicator('*'));
			cbDirtyIndicator.Properties.Items.Add(new DirtyIndicator('•'));

			var chkBoldTextOnSelectedTabs = new DCheckEdit { Name = "chkBoldTextOnSelectedTabs", Text = Resources.BoldTextOnSelectedTabs };

			var cbInsertTabsPosition = new DComboBoxEdit { Name = "cbInsertTabsPosition", Anchor = AnchorStyles.Left, PreferredWidth = 160 };
			// HideTextEditor stops free typing, so the value can only be one of the four listed
			// positions.
			cbInsertTabsPosition.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
			cbInsertTabsPosition.Properties.Items.Add(new ComboBoxItem(Resources.FirstInActiveGroup));
			cbInsertTabsPosition.Properties.Items.Add(new ComboBoxItem(Resources.BeforeActiveTab));
			cbInsertTabsPosition.Properties.Items.Add(new ComboBoxItem(Resources.AfterActiveTab));
			cbInsertTabsPosition.Properties.Items.Add(new ComboBoxItem(Resources.LastInActiveGroup));

			var chkMultiRowTabs = new DCheckEdit { Name = "chkMultiRowTabs", Text = Resources.TabsInMultipleRows };
			var chkAutoFillTabs = new DCheckEdit { Name = "chkAutoFillTabs", Text = Resources.TabsAutoFill };

			// Whole numbers only, from 60 to 600 in steps of 10: one spin up from 590 gives 600,
			// and the range stops it there.
			var edMaxTabWidth = new DSpinEdit
			{
				Name = "edMaxTabWidth",
				Anchor = AnchorStyles.Left,
				PreferredWidth = 64,
				Properties = { IsFloatValue = false, MinValue = 60, MaxValue = 600, Increment = 10 }
			};
			var tlpMaxTabWidth = new DTableLayoutPanel { Name = "tlpMaxTabWidth" };
			tlpMaxTabWidth.BeginLayout()
				.Add(new DLabelControl { Name = "lbMaxTabWidth", Text = Resources.MaxTabWidth }, 0, 0)
				.Add(edMaxTabWidth, 1, 0).StickLeft()
				.FillHorizontally(100f)
				.EndLayout();

			var chkCloseTabsWithMiddleClick = new DCheckEdit { Name = "chkCloseTabsWithMiddleCLick", Text = Resources.CloseTabsWithMiddleClick };

			// The six items map each localized caption onto a ClosePageButtonShowMode value, which
			// becomes EditValue and binds to CloseButtonShowMode.
			var cbCloseButtonMode = new DImageComboBoxEdit { Name = "cbCloseButtonMode" };
			cbCloseButtonMode.Properties.Items.Add(new ImageComboBoxItem(Resources.OnSelectedAndHotTrackedTabs, ClosePageButtonShowMode.InActiveTabPageHeaderAndOnMouseHover));
			cbCloseButtonMode.Properties.Items.Add(new ImageComboBoxItem(Resources.OnAllTabsAndInWell, ClosePageButtonShowMode.InAllTabPagesAndTabControlHeader));
			cbCloseButtonMode.Properties.Items.Add(new ImageComboBoxItem(Resources.OnSelectedTabAndInWell, ClosePageButtonShowMode.InActiveTabPageAndTabControlHeader));
			cbCloseButtonMode.Properties.Items.Add(new ImageComboBoxItem(Resources.OnAllTabs, ClosePageButtonShowMode.InAllTabPageHeaders));
			cbCloseButtonMode.Properties.Items.Add(new ImageComboBoxItem(Resources.OnSelectedTab, ClosePageButtonShowMode.InActiveTabPageHeader));
			cbCloseButtonMode.Properties.Items.Add(new ImageComboBoxItem(Resources.InWell, ClosePageButtonShowMode.InTabControlHeader));

			var tlpCloseButtonMode = new DTableLayoutPanel { Name = "tlpCloseButtonMode" };
			tlpCloseButtonMode.BeginLayout()
				.Add(new DLabelControl { Name = "lbCloseButtonMode", Text = Resources.ShowCloseButton }, 0, 0)
				.Add(cbCloseButtonMode, 1, 0).StickLeft()
				.FillHorizontally(100f)
				.EndLayout();

			// The 4-pixel left padding insets the whole page; sub-panels get further indents
			// through IndentLeft.
			var tlpPage = new DTableLayoutPanel { Name = "tlpPage", Padding = new System.Windows.Forms.Padding(4, 0, 0, 0) };

			// Row content: the tab-location combo, then the orientation label and combo; column 3
			// is left empty and is the one passed to FillHorizontally.
			var tlpTabsLayout = new DTableLayoutPanel { Name = "tlpTabsLayout" };
			tlpTabsLayout.BeginLayout()
				.Add(cbTabLayout, 0, 0).StickLeft()
				.Add(new DLabelControl { Name = "lbTabOrientation", Text = Resources.TabOrientation }, 1, 0).IndentLeft(1)
				.Add(cbTabOrientation, 2, 0).StickLeft()
				.FillHorizontally(3, 100f)
				.EndLayout();

			// Rows are placed by the index in each Add, not by call order, so the rich-tips check
			// box ends up below the insert-tabs row even though it is added first. Row 14 holds no
			// control and is the row handed to FillVertically.
			tlpPage.BeginLayout()
				.Add(new DSeparator(Resources.MainWindow, HorzAlignment.Default) { Name = "lbMainWindow" }, 0, 0).ColSpan(2)
				.Add(tlpMainWindowTitle, 0, 1).IndentLeft(1).ColSpan(2)
				.Add(chkAppendActiveWindowCaption, 0, 2).IndentLeft(1).ColSpan(2)
				.Add(new DSeparator(Resources.DocumentTabs, HorzAlignment.Default) { Name = "lbDocumentTabs" }, 0, 3).IndentTop(1).ColSpan(2)
				.Add(new DLabelControl { Name = "lbTabLayout", Text = Resources.TabLayout }, 0, 4).IndentLeft(1)
				.Add(tlpTabsLayout, 1, 4)
				.Add(new DLabelControl { Name = "lbDirtyIndicator", Text = Resources.DirtyIndicator }, 0, 5).IndentLeft(1)
				.Add(cbDirtyIndicator, 1, 5).StickLeft()
				.Add(chkRichDocTips, 0, 7).IndentLeft(1).ColSpan(2)
				.Add(new DLabelControl { Name = "lbInsertTabsPosition", Text = Resources.InsertTabs }, 0, 6).IndentLeft(1)
				.Add(cbInsertTabsPosition, 1, 6).StickLeft()
				.Add(chkBoldTextOnSelectedTabs, 0, 8).IndentLeft(1).ColSpan(2)
				.Add(chkMultiRowTabs, 0, 9).IndentLeft(1).ColSpan(2)
				.Add(chkAutoFillTabs, 0, 10).IndentLeft(3).ColSpan(2)
				.Add(tlpMaxTabWidth, 0, 11).IndentLeft(1).ColSpan(2)
				.Add(chkCloseTabsWithMiddleClick, 0, 12).IndentLeft(1).ColSpan(2)
				.Add(tlpCloseButtonMode, 0, 13).IndentLeft(1).ColSpan(2)
				.FillHorizontally(1, 100f)
				.FillVertically(14, 100f)
				.EndLayout();

			Controls.Add(tlpPage);

			// Passing Components registers the context with the page's component container, so it
			// is disposed together with the page.
			mvvmContext = new MVVMContext(Components)
			{
				ContainerControl = this,
				ViewModelType = typeof(TabsAndWindowsOptionsViewModel)
			};
			var fluent = mvvmContext.OfType<TabsAndWindowsOptionsViewModel>();
			// Each SetBinding links one control property to one view-model property; the
			// view-model type is fixed by ViewModelType above.
			fluent.SetBinding(chkShowTitle, chk => chk.Checked, vm => vm.ShowMainFormTitle);
			fluent.SetBinding(chkShowTitleToTheLeft, chk => chk.Checked, vm => vm.TitleToTheLeft);
			fluent.SetBinding(chkShowTitleToTheRight, chk => chk.Checked, vm => vm.TitleToTheRight);
			// Enabled on both side choices follows ShowMainFormTitle, so clearing the title check
			// box greys out the left and right options.
			fluent.SetBinding(chkShowTitleToTheLeft, chk => chk.Enabled, vm => vm.ShowMainFormTitle);
			fluent.SetBinding(chkShowTitleToTheRight, chk => chk.Enabled, vm => vm.ShowMainFormTitle);
			fluent.SetBinding(chkAppendActiveWindowCaption, chk => chk.Checked, vm => vm.AppendActiveWindowCaption);
			fluent.SetBinding(cbTabLayout, cb => cb.EditValue, vm => vm.TabLayout);
			fluent.SetBinding(cbTabOrientation, cb => cb.EditValue, vm => vm.TabOrientation);
			fluent.SetBinding(chkRichDocTips, chk => chk.Checked, vm => vm.RichDocTips);
			fluent.SetBinding(cbDirtyIndicator, cb => cb.EditValue, vm => vm.DirtyIndicator);
			fluent.SetBinding(chkBoldTextOnSelectedTabs, chk => chk.Checked, vm => vm.BoldTextOnSelectedTabs);
			fluent.SetBinding(cbInsertTabsPosition, cb => cb.EditValue, vm => vm.InsertTabsPosition);
			fluent.SetBinding(chkMultiRowTabs, chk => chk.Checked, vm => vm.MultiRowTabs);
			fluent.SetBinding(chkAutoFillTabs, chk => chk.Checked, vm => vm.AutoFillTabs);
			// Auto-fill can only be changed while multi-row tabs are on.
			fluent.SetBinding(chkAutoFillTabs, chk => chk.Enabled, vm => vm.MultiRowTabs);
			fluent.SetBinding(edMaxTabWidth, ed => ed.Value, vm => vm.MaxTabWidth);
			// Enabling binds on the panel holding the label and the spin edit, so both follow
			// CanSetMaxTabWidth together.
			fluent.SetBinding(tlpMaxTabWidth, tlp => tlp.Enabled, vm => vm.CanSetMaxTabWidth);
			fluent.SetBinding(chkCloseTabsWithMiddleClick, chk => chk.Checked, vm => vm.CloseTabsWithMiddleClick);
			fluent.SetBinding(cbCloseButtonMode, cb => cb.EditValue, vm => vm.CloseButtonShowMode);
		}

		/// <summary>
		/// Reports that this page supports resetting its options to defaults.
		/// </summary>
		public override bool CanResetPageDefaults => true;

		/// <summary>
		/// This id is used both to open and to close the edit session in ServiceManager.Options.
		/// </summary>
		public override string OptionGroupId => "TabsAndWindows";

		/// <summary>
		/// Lists the option names this page covers. Only TitleToTheLeft stands for the radio pair,
		/// and two literal names take the place of InsertTabsPosition, which the combo binds to.
		/// </summary>
		public override IEnumerable<string> PageOptions
		{
			get
			{
				yield return nameof(TabsAndWindowsOptionsViewModel.ShowMainFormTitle);
				yield return nameof(TabsAndWindowsOptionsViewModel.TitleToTheLeft);
				yield return nameof(TabsAndWindowsOptionsViewModel.AppendActiveWindowCaption);
				yield return nameof(TabsAndWindowsOptionsViewModel.TabLayout);
				yield return nameof(TabsAndWindowsOptionsViewModel.TabOrientation);
				yield return nameof(TabsAndWindowsOptionsViewModel.DirtyIndicator);
				yield return nameof(TabsAndWindowsOptionsViewModel.BoldTextOnSelectedTabs);
				yield return "InsertTabsToTheRight";
				yield return "InsertTabsNextToActive";
				yield return nameof(TabsAndWindowsOptionsViewModel.MultiRowTabs);
				yield return nameof(TabsAndWindowsOptionsViewModel.AutoFillTabs);
				yield return nameof(TabsAndWindowsOptionsViewModel.MaxTabWidth);
				yield return nameof(TabsAndWindowsOptionsViewModel.CloseTabsWithMiddleClick);
				yield return nameof(TabsAndWindowsOptionsViewModel.CloseButtonShowMode);
				yield return nameof(TabsAndWindowsOptionsViewModel.RichDocTips);
			}
		}

		public override void LoadToControls()
		{
			// StartEditGroup begins an edit session; the returned group is kept so ApplyChanges
			// writes into the same object the view model was loaded from.
			editedGroup = ServiceManager.Options.StartEditGroup(OptionGroupId);
			mvvmContext.GetViewModel<TabsAndWindowsOptionsViewModel>().Load(editedGroup);
		}

		public override void ApplyChanges()
		{
			// The view model has to write its values into the group before FinishEditGroup commits
			// it with apply set to true; reversing these two calls would commit the group before
			// the page's values reach it.
			mvvmContext.GetViewModel<TabsAndWindowsOptionsViewModel>().Apply(editedGroup);
			ServiceManager.Options.FinishEditGroup(OptionGroupId, apply: true);
		}

		/// <summary>
		/// Ends the session opened by LoadToControls with apply false; editedGroup is left as it
		/// was.
		/// </summary>
		public override void DiscardChanges() => ServiceManager.Options.FinishEditGroup(OptionGroupId, apply: false);

		/// <summary>
		/// Refreshes the editors from the given group through the view model without starting or
		/// ending an edit session.
		/// </summary>
		public override void UpdateFromGroup(IOptionGroup group) => mvvmContext.GetViewModel<TabsAndWindowsOptionsViewModel>().Load(group);
	}
	
}
