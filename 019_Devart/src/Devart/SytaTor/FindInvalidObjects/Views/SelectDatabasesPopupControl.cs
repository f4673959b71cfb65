/*
 * Builds a popup for choosing databases. It holds a filter box, a separator line, Refresh, Check
 * all and Uncheck all links, and a grid with a check column, all laid out in a four-column table.
 * A DevExpress MVVMContext creates a SelectDatabaseViewModel from the given Parameters. It binds
 * the grid data, the empty-view status and the link commands to that view model. CanOperate
 * controls whether the links are enabled. Focus sends keyboard focus to the filter box.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Devart.SytaTor.FindInvalidObjects.Model;
using Devart.SytaTor.FindInvalidObjects.ViewModel;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;

namespace Devart.SytaTor.FindInvalidObjects.Views
{
	internal class SelectDatabasesPopupControl : ScalableControl
	{
		/// <summary>
		/// Kept as a field only so that Focus can reach it after construction.
		/// </summary>
		private readonly FilterEdit edFilter;

		public SelectDatabasesPopupControl(Parameters dataModel)
		{
			Name = "SelectDatabasesPopupControl";
			Padding = Paddings.DefaultPadding;

			DSeparator lnControl = new DSeparator(LabelLineOrientation.Horizontal) { Name = "lnControl" };

			CheckColumnGridView gvDatabases = new CheckColumnGridView
			{
				AlwaysShowHint = true,
				BorderStyle = BorderStyles.NoBorder,
				FocusRectStyle = DrawFocusRectStyle.CellFocus,
				Name = "gvDatabases"
			};
			gvDatabases.OptionsSelection.EnableAppearanceFocusedCell = false;
			gvDatabases.OptionsView.ShowColumnHeaders = false;
			gvDatabases.OptionsView.ShowGroupPanel = false;
			gvDatabases.OptionsView.ShowHorizontalLines = DefaultBoolean.False;
			gvDatabases.OptionsView.ShowIndicator = false;
			gvDatabases.OptionsView.ShowVerticalLines = DefaultBoolean.False;
			// The grid's find filtering looks only at the Name column.
			gvDatabases.OptionsFind.FindFilterColumns = "Name";
			gvDatabases.OptionsNavigation.UseTabKey = false;

			CustomGridControl gcDatabases = new CustomGridControl
			{
				MainView = gvDatabases,
				Name = "gcDatabases"
			};

			// "Selected" and "Name" are row property names. AddCheckColumn makes Selected the
			// checkbox column, and its width is fixed at 24 pixels scaled for the current DPI.
			GridColumn colSelected = gvDatabases.Columns.AddVisible("Selected");
			colSelected.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
			colSelected.OptionsColumn.FixedWidth = true;
			colSelected.Width = WinUtils.Scale(24);
			gvDatabases.AddCheckColumn(colSelected);

			GridColumn colName = gvDatabases.Columns.AddVisible("Name");
			// The name cells can't be edited or focused, so keyboard focus stays on the check
			// cells.
			colName.OptionsColumn.AllowEdit = false;
			colName.OptionsColumn.AllowFocus = false;

			edFilter = new FilterEdit
			{
				BorderStyle = BorderStyles.NoBorder,
				Name = "edFilter",
				ToolTip = FindInvalidObjectsRes.SelectDatabasesPopupControl_filterControl_ToolTip
			};
			// Text typed into the filter box is applied to the database grid through
			// FilterControlUtils.
			edFilter.ApplyFilter += (sender, e) => FilterControlUtils.ApplyGridFilter(gvDatabases, e, false);

			DHyperLinkEdit lbRefresh = new DHyperLinkEdit
			{
				Cursor = Cursors.Hand,
				Text = FindInvalidObjectsSR.SelectDatabasesPopupControl_lbRefresh_Text,
				Name = "lbRefresh"
			};
			// Pressing Return activates a focused link, just as a click would, and the same holds
			// for the other two links.
			lbRefresh.Properties.StartKey = new KeyShortcut(Keys.Return);

			DHyperLinkEdit lbCheckAll = new DHyperLinkEdit
			{
				Cursor = Cursors.Hand,
				Text = FindInvalidObjectsSR.SelectDatabasesPopupControl_lbCheckAll_Text,
				Name = "lbCheckAll"
			};
			lbCheckAll.Properties.StartKey = new KeyShortcut(Keys.Return);

			DHyperLinkEdit lbUncheckAll = new DHyperLinkEdit
			{
				Cursor = Cursors.Hand,
				Text = FindInvalidObjectsSR.SelectDatabasesPopupControl_lbUncheckAll_Text,
				Name = "lbUncheckAll"
			};
			lbUncheckAll.Properties.StartKey = new KeyShortcut(Keys.Return);

			DTableLayoutPanel tlpMain = new DTableLayoutPanel { Name = "tlpMain" };
			// Layout is suspended while the table is filled, so it is computed once when
			// ResumeLayout runs.
			tlpMain.SuspendLayout();
			// Column 1 is sized at 100 percent and holds no control. It takes the spare width and
			// pushes Check all and Uncheck all away from Refresh. Row 3, which holds the grid,
			// likewise takes the spare height.
			tlpMain.InitColumnStyles(4, new[] { (1, new ColumnStyle(SizeType.Percent, 100f)) });
			tlpMain.InitRowStyles(4, new[] { (3, new RowStyle(SizeType.Percent, 100f)) });
			tlpMain.Controls.Add(edFilter, 0, 0);
			tlpMain.Controls.Add(lnControl, 0, 1);
			tlpMain.Controls.Add(lbRefresh, 0, 2);
			tlpMain.Controls.Add(lbCheckAll, 2, 2);
			tlpMain.Controls.Add(lbUncheckAll, 3, 2);
			tlpMain.Controls.Add(gcDatabases, 0, 3);
			tlpMain.SetColumnSpan(edFilter, 4);
			tlpMain.SetColumnSpan(lnControl, 4);
			tlpMain.SetColumnSpan(gcDatabases, 4);
			tlpMain.ResumeLayout();
			Controls.Add(tlpMain);

			// The context builds the view model itself and passes dataModel to its constructor.
			MVVMContext mvvmContext = new MVVMContext(Components)
			{
				ContainerControl = this,
				ViewModelType = typeof(SelectDatabaseViewModel),
				ViewModelConstructorParameter = dataModel,
			};

			var fluent = mvvmContext.OfType<SelectDatabaseViewModel>();
			fluent.SetBinding(gcDatabases, gc => gc.Data, viewModel => viewModel.Databases);
			fluent.SetBinding(gcDatabases, gc => gc.EmptyViewStatusProvider, viewModel => viewModel.EmptyViewStatusProvider);
			fluent.BindCommand(lbCheckAll, viewModel => viewModel.SelectAll());
			fluent.BindCommand(lbUncheckAll, viewModel => viewModel.UnselectAll());
			fluent.BindCommand(lbRefresh, viewModel => viewModel.Refresh());
			// All three links are enabled or disabled together by CanOperate.
			fluent.SetBinding(lbCheckAll, lb => lb.Enabled, viewModel => viewModel.CanOperate);
			fluent.SetBinding(lbRefresh, lb => lb.Enabled, viewModel => viewModel.CanOperate);
			fluent.SetBinding(lbUncheckAll, lb => lb.Enabled, viewModel => viewModel.CanOperate);
		}

		/// <summary>
		/// Control.Focus is not virtual, so this method hides it. Only calls made through a
		/// SelectDatabasesPopupControl reference reach the filter box.
		/// </summary>
		public void Focus()
		{
			edFilter.Focus();
		}
	}
}
