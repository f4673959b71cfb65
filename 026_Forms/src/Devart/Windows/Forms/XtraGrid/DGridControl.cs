/*
 * Binds a DevExpress grid to an IDataSource. The Data setter moves the StructureChanged and
 * StateChanged handlers from the old source to the new one, seeds IsDataLoading from the source
 * and hands the source to DataSource. Both handlers go through OnUiThread, which posts the work to
 * the control's thread when it is called from another thread. From there they reload the rows or
 * reset the loading flag, which repaints the grid. The control also registers the custom grid,
 * banded and WinExplorer views, and disposing it detaches the source.
 */
using System;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Registrator;
using Devart.ComponentModel.Data;
using Devart.Windows.Forms.Data;
using Devart.Windows.Forms.XtraGrid.Registrator;

namespace Devart.Windows.Forms.XtraGrid
{
  /// <summary>
  /// Grid control showing an IDataSource: it shows the rows again when the source's structure changes, and while
  /// the source loads it counts as loading (an empty view then shows no status).
  /// </summary>
  public class DGridControl : GridControl, IDataView
  {
    private IDataSource data;
    private bool isDataLoading;

    public IDataSource Data
    {
      get { return data; }
      set
      {
        // Setting the same source again returns early, so handlers are never subscribed twice.
        if (data == value)
          return;
        if (data != null)
        {
          data.StructureChanged -= Data_StructureChanged;
          data.StateChanged -= Data_StateChanged;
        }
        data = value;
        if (data != null)
        {
          data.StructureChanged += Data_StructureChanged;
          data.StateChanged += Data_StateChanged;
        }
        // A null source counts as not loading.
        isDataLoading = data?.IsLoading ?? false;
        DataSource = data;
      }
    }

    public IEmptyViewStatusProvider EmptyViewStatusProvider { get; set; }

    public bool IsDataLoading
    {
      get { return isDataLoading; }
      set
      {
        isDataLoading = value;
        // The repaint lets the painter show or hide the empty view status as soon as loading
        // changes.
        Invalidate();
      }
    }

    protected override void RegisterAvailableViewsCore(InfoCollection collection)
    {
      base.RegisterAvailableViewsCore(collection);
      collection.Add(new DGridInfoRegistrator());
      collection.Add(new DAdvBandedGridInfoRegistrator());
      collection.Add(new DWinExplorerViewInfoRegistrator());
    }

    private void Data_StructureChanged(object sender, EventArgs e)
    {
      OnUiThread(RefreshDataSource);
    }

    private void Data_StateChanged(object sender, EventArgs e)
    {
      OnUiThread(() => IsDataLoading = data?.IsLoading ?? false);
    }

    private void OnUiThread(Action action)
    {
      // Before the handle exists BeginInvoke cannot be used, so the action runs at once on the
      // calling thread.
      if (IsHandleCreated && InvokeRequired)
        BeginInvoke(action);
      else
        action();
    }

    protected override void Dispose(bool disposing)
    {
      // Setting Data to null unsubscribes from the source, so its events no longer hold the
      // disposed grid.
      if (disposing)
        Data = null;
      base.Dispose(disposing);
    }
  }
}
