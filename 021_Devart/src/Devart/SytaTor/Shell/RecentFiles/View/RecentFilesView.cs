/*
 * Builds the recent-files panel and binds it to a RecentFilesViewModel created through an
 * MVVMContext. The panel holds a title, two mutually exclusive mode buttons, a filter box and one
 * grid control. The grid switches between a plain and a banded view: the view model's Mode picks
 * which view is the grid's MainView. Both views share the filter, tooltip and loading bindings and
 * the same click and key handlers, so they behave the same whichever one is shown. Colors follow
 * the visual style service for as long as this control holds its subscription.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Devart.SytaTor.Shell.RecentFiles.Model;
using Devart.SytaTor.Shell.RecentFiles.ViewModel;
using Devart.SytaTor.Shell.Properties;
using Devart.Windows.Forms;
using Devart.Windows.Forms.Drawing;
using Devart.Windows.Forms.Utils;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.XtraGrid;
using Devart.Shell;
using Devart.ComponentModel.Data;
using Devart.ComponentModel.MVVM;
using Devart.Shell.Controls;
using Devart.Windows.Forms.Data;

using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.MVVM;

namespace Devart.SytaTor.Shell.RecentFiles.View
{
  public class RecentFilesView : DXtraUserControl
  {
    public RecentFilesView(ViewModelInfo<RecentFilesViewModel> viewModelInfo)
    {
      AutoSize = false;
      Width = 320;

      var tlpRecentFiles = new DTableLayoutPanel
      {
        Name = "tlpRecentFiles",
        Padding = new Padding(12),
      };

      var lbTitle = new DLabelControl { Name = "lbTitle" };
      lbTitle.Appearance.FontSizeDelta = 4;
      tlpRecentFiles.Controls.Add(lbTitle, 0, 0);

      var btBrief = new DCheckButton
      {
        AccessibleName = Properties.Resources.BriefViewTitle,
        GroupIndex = 0,
        Image = new EmbeddedSvgImageResource(Devart.Windows.Forms.Properties.Resources.GridView),
        ImageOptions = { Location = DevExpress.XtraEditors.ImageLocation.TopLeft },
        Name = "btBrief",
        PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light,
        ToolTip = new ToolTipModel
        {
          Title = Properties.Resources.BriefViewTitle,
          Text = Properties.Resources.BriefViewText
        },
      };

      var btDetailed = new DCheckButton
      {
        AccessibleName = Properties.Resources.DetailedViewTitle,
        GroupIndex = 0,
        Image = new EmbeddedSvgImageResource(Devart.Windows.Forms.Properties.Resources.BandedGridView),
        ImageOptions = { Location = DevExpress.XtraEditors.ImageLocation.TopLeft },
        Name = "btDetailed",
        PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light,
        ToolTip = new ToolTipModel
        {
          Title = Properties.Resources.DetailedViewTitle,
          Text = Properties.Resources.DetailedViewText
        },
      };

      var edFilter = new FilterEdit { Name = "edFilter" };

      var GridControl = new DGridControl
      {
        Name = "gcRecentFiles",
      };
      // Both views are attached to the same grid control, and only the one set as MainView is
      // displayed at a time.
      var BandedGridView = new RecentFilesBandedGridView(GridControl) { Name = "bgvRecentFiles" };
      var GridView = new RecentFilesGridView(GridControl) { Name = "gvRecentFiles" };

      // The title takes the spare width next to the two buttons, and the grid row takes the spare
      // height; the filter and grid each span all three columns.
      tlpRecentFiles.BeginLayout()
        .Add(lbTitle, 0, 0).FillHorizontally(100f)
        .Add(btBrief, 1, 0)
        .Add(btDetailed, 2, 0)
        .Add(Paddings.IndentTop(edFilter, 1), 0, 1).ColSpan(3)
        .Add(GridControl, 0, 2).ColSpan(3).FillVertically(100f)
      .EndLayout();

      Controls.Add(tlpRecentFiles);

      Scaling.AutoScale(this, AutoScaleMode.Font);

      // The created callback applies colors and starts listening for style changes, and the
      // removing callback stops listening; the returned handle is released in Dispose.
      subscription = ServiceManager.DoWhenServiceCreated<IVisualStyleService>(OnVisualStyleServiceCreated, OnVisualStyleServiceRemoving);

      // The view model is built by the context from the type and constructor arguments in
      // viewModelInfo, so it is available only after this point.
      var context = new MVVMContext(Components)
      {
        ContainerControl = this,
        ViewModelType = viewModelInfo.ModelType,
        ViewModelConstructorParameters = viewModelInfo.ModelConstructorParameters,
      };

      var ViewModelBinder = context.OfType<RecentFilesViewModel>();

      // Swaps the displayed view and copies the current filter into it, so the view becoming
      // visible shows the same filtered rows.
      void ApplyViewMode(RecentFilesViewMode mode)
      {
        GridControl.MainView = mode == RecentFilesViewMode.Detailed ? BandedGridView : (BaseView)GridView;
        ((ColumnView)GridControl.MainView).FindFilterText = ViewModelBinder.ViewModel.Filter;
      }

      // Runs once here so the grid starts in the saved mode; the trigger below handles later
      // changes.
      ApplyViewMode(ViewModelBinder.ViewModel.Mode);

      // Main DataBindings
      ViewModelBinder.SetBinding(lbTitle, x => x.Text, vm => vm.Title);
      ViewModelBinder.SetBinding(GridControl, x => x.Data, vm => vm.Data);

      ViewModelBinder.SetBinding(GridView, x => x.FindFilterText, vm => vm.Filter);
      ViewModelBinder.SetBinding(BandedGridView, x => x.FindFilterText, vm => vm.Filter);

      ViewModelBinder.SetBinding(GridView, x => x.ToolTipProvider, vm => vm.ToolTipProvider);
      ViewModelBinder.SetBinding(BandedGridView, x => x.ToolTipProvider, vm => vm.ToolTipProvider);

      ViewModelBinder.SetBinding(btBrief, x => x.Checked, vm => vm.IsInBriefMode);
      ViewModelBinder.SetBinding(btDetailed, x => x.Checked, vm => vm.IsInDetailedMode);

      // Each change of Mode in the view model swaps the grid's main view again.
      ViewModelBinder.SetTrigger(vm => vm.Mode, ApplyViewMode);

      // The filter box pushes its value into the view model when it raises ApplyFilter, and the
      // view model's Filter then reaches both views through the bindings above.
      ViewModelBinder.WithEvent<ApplyFilterEventArgs>(edFilter, "ApplyFilter").SetBinding(vm => vm.Filter, args => args.FilterValue);

      ViewModelBinder.SetBinding(GridView, x => x.IsDataLoading, vm => vm.Data.IsLoading);
      ViewModelBinder.SetBinding(BandedGridView, x => x.IsDataLoading, vm => vm.Data.IsLoading);

      // Opens the clicked entry only for data rows, so clicks on any other row kind do nothing;
      // Handled marks the click as processed.
      void OnRowClick(object sender, RowClickEventArgs args)
      {
        ColumnView view = (ColumnView)sender;

        if (view.IsDataRow(args.RowHandle))
        {
          ViewModelBinder.ViewModel.Open((RecentFile)view.GetRow(args.RowHandle));
          args.Handled = true;
        }
      }

      void OnKeyDown(object sender, KeyEventArgs args)
      {
        ColumnView view = (ColumnView)sender;

        // KeyData matches Space only with no modifier keys held, while KeyCode matches Return even
        // with modifiers held.
        if (args.KeyData == Keys.Space || args.KeyCode == Keys.Return)
        {
          if (view.IsDataRow(view.FocusedRowHandle))
          {
            ViewModelBinder.ViewModel.Open((RecentFile)view.GetRow(view.FocusedRowHandle));
          }
        }
      }

      // The same handlers go on both views so opening works after a mode switch without re-wiring.
      GridView.RowClick += OnRowClick;
      BandedGridView.RowClick += OnRowClick;

      GridView.KeyDown += OnKeyDown;
      BandedGridView.KeyDown += OnKeyDown;
    }

    /// <summary>
    /// Ends the visual style subscription, which also lets the removing callback detach from
    /// StyleChanged.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        subscription?.Dispose();
      }

      base.Dispose(disposing);
    }

    void OnStyleChanged(object sender, EventArgs e)
    {
      UpdateStyle((IVisualStyleService)sender);
    }

    /// <summary>
    /// Reads the control background and text colors from the current skin.
    /// </summary>
    void UpdateStyle(IVisualStyleService service)
    {
      BackColor = service.GetColor(SkinColors.ControlBackground);
      ForeColor = service.GetColor(SkinColors.ControlText);
    }

    void OnVisualStyleServiceCreated(IVisualStyleService service)
    {
      UpdateStyle(service);
      service.StyleChanged += OnStyleChanged;
    }

    void OnVisualStyleServiceRemoving(IVisualStyleService service)
    {
      service.StyleChanged -= OnStyleChanged;
    }

    private readonly IDisposable subscription;
  }
}
