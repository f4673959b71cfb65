namespace Devart.Windows.Forms.XtraGrid.Views.BandedGrid {
  using System;
  using System.IO;
  using System.Drawing;
  using System.Linq.Expressions;
  using System.Reflection;
  
  using Devart.ComponentModel.Data;
  using Devart.Windows.Forms.Data;
  using Devart.Windows.Forms.Utils;

  using DevExpress.Utils;
  using DevExpress.XtraEditors.Controls;
  using DevExpress.XtraGrid;
  using DevExpress.XtraGrid.Views.BandedGrid;
  using DevExpress.XtraGrid.Views.BandedGrid.Drawing;
  using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;
  using DevExpress.XtraGrid.Views.Base.ViewInfo;
  using DevExpress.XtraGrid.Views.Grid;
  using DevExpress.XtraGrid.Views.Grid.ViewInfo;

  using IDataView = Devart.Windows.Forms.Data.IDataView;
  using MouseEventHandler = System.Windows.Forms.MouseEventHandler;


  /// <summary>
  /// The <b>DAdvBandedGridView</b> class is a descendant of the <see cref="AdvBandedGridView"/> class,
  /// that extends its features. I.e. the <b>DAdvBandedGridView</b> allows:
  /// <list type="bullet">
  ///   <item><description>to use Data property (see <see cref="IDataView.Data"/>);</description></item>
  ///   <item><description>to use <see cref="IEmptyViewStatusProvider">EmptyViewStatusProvider</see> property (see <see cref="IDataView.EmptyViewStatusProvider"/>);</description></item>
  ///   <item><description>to use <see cref="ISupportSelection">ISupportSelection</see> interface;</description></item>
  ///   <item><description>to set ToolTips to elements of <b>DAdvBandedGridView</b> (see <see cref="ToolTipProvider"/>).</description></item>
  /// </list>
  /// </summary>
  public class DAdvBandedGridView : AdvBandedGridView, IDataView, ISupportSelection {

    private IGridRowToolTipProvider toolTipProvider;
    private MemoryStream defaultLayoutStream;
    /// <summary>
    /// Reads the base view's non-public useClonedDataController field; resolved once on first use
    /// and shared by every later read.
    /// </summary>
    private readonly Lazy<FieldInfo> UseClonedDataControllerReflection = new Lazy<FieldInfo>(() => typeof(DevExpress.XtraGrid.Views.Base.BaseView).GetField("useClonedDataController", BindingFlags.Instance | BindingFlags.NonPublic));

    /// <summary>
    /// Turns off the advanced customization form and hides the group panel, so the empty-view
    /// status painter does not reserve group panel space by default.
    /// </summary>
    public DAdvBandedGridView() {
      OptionsCustomization.UseAdvancedCustomizationForm = DevExpress.Utils.DefaultBoolean.False;
      OptionsView.ShowGroupPanel = false;
    }

    /// <summary>
    /// Releases the unmanaged resources and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing) {
      // When a layout baseline exists, the current layout is written to the per-view file on
      // disposal; any failure while saving is swallowed so disposal still completes.
      if (disposing) {
        if (defaultLayoutStream != null) {
          try {
            this.SaveLayoutToXml(LayoutFilePath());
          } catch { }
        }
        // The handler is only attached while a tooltip provider is set, so it is detached only in
        // that case.
        DGridControl gridControl = GetGridControl();
        if (gridControl != null && toolTipProvider != null)
          gridControl.ToolTipController.GetActiveObjectInfo -= ToolTipController_GetActiveObjectInfo;
      }

      base.Dispose(disposing);
    }

    public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

    /// <summary>
    /// Gets or sets the binding object that the current object displays or provides access to.
    /// </summary>
    /// <value>
    /// The instance of the <see cref="IDataSource"/> type.
    /// </value>
    /// <seealso cref="IDataView.Data"/>
    /// <exception cref="InvalidOperationException">
    /// Thrown when trying to set the value of the property, in the case, whether the grid view
    /// has not <b>connected</b> to the grid control.
    /// </exception>
    public IDataSource Data {
      get {
        return GetGridControl()?.Data;
      }
      set {
        (GetGridControl() ?? throw new InvalidOperationException("The grid view is not connected to grid control.")).Data = value;
      }
    }

    /// <summary>
    /// Gets or sets an object providing status of the empty view.
    /// </summary>
    /// <value>
    /// The instance of the <see cref="IEmptyViewStatusProvider"/> type.
    /// </value>
    /// <seealso cref="IDataView.EmptyViewStatusProvider"/>
    /// <seealso cref="Status"/>
    /// <exception cref="InvalidOperationException">
    /// Thrown when trying to set the value of the property, in the case, whether the grid view
    /// has not <b>connected</b> to the grid control.
    /// </exception>
    public IEmptyViewStatusProvider EmptyViewStatusProvider {
      get {
        return GetGridControl()?.EmptyViewStatusProvider;
      }
      set {
        (GetGridControl() ?? throw new InvalidOperationException("The grid view is not connected to grid control.")).EmptyViewStatusProvider = value;
      }
    }

    private Devart.ComponentModel.Data.Selection selection = Devart.ComponentModel.Data.Selection.Empty;

    /// <summary>
    /// Assigning raises SelectionChanged with the new and old values; UpdateSelectionInfo assigns
    /// only when the value actually differs.
    /// </summary>
    public Devart.ComponentModel.Data.Selection Selection {
      get { return this.selection; }
      private set {
        Devart.ComponentModel.Data.Selection oldSelection = this.selection;
        this.selection = value;
        this.SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(this.selection, oldSelection));
      }
    }

    /// <summary>
    /// Rows not found (FindRow returns int.MinValue) are skipped. Explicit selection applies only
    /// in multi-select mode; the focused row is always set and scrolled into view when found.
    /// </summary>
    public void Select(IModelObject focused, params IModelObject[] selected) {
      this.BeginSelection();
      try {
        if (this.IsMultiSelect) {
          this.ClearSelection();
          foreach (IModelObject o in selected) {
            int i = FindRow(o);
            if (i != int.MinValue)
              this.SelectRow(i);
          }
        }
        FocusedRowHandle = FindRow(focused);
        if (FocusedRowHandle != int.MinValue)
          MakeRowVisible(FocusedRowHandle);
      }
      finally {
        EndSelection();
      }
    }

    /// <summary>
    /// Selection info is rebuilt once after the batch ends instead of on every intermediate change,
    /// unless the selection is still locked.
    /// </summary>
    public override void EndSelection() {
      base.EndSelection();
      if(!DataController.Selection.IsSelectionLocked)
        UpdateSelectionInfo();

    }

    /// <summary>
    /// The DCurrencyDataController can disable row handle validation, and then the requested handle
    /// is accepted unchanged.
    /// </summary>
    protected override int CheckRowHandle(int currentRowHandle, int newRowHandle) {
      if ((DataController as DCurrencyDataController)?.IsRowHandleCheckDisabled() ?? false) {
        return newRowHandle;
      }
      return base.CheckRowHandle(currentRowHandle, newRowHandle);
    }

    protected override void RaiseSelectionChanged(DevExpress.Data.SelectionChangedEventArgs e) {
      base.RaiseSelectionChanged(e);
      if (!DataController.Selection.IsSelectionLocked)
        UpdateSelectionInfo();
    }

    protected override void RaiseFocusedRowChanged(int prevFocused, int focusedRowHandle) {
      base.RaiseFocusedRowChanged(prevFocused, focusedRowHandle);
      if (!DataController.Selection.IsSelectionLocked)
        UpdateSelectionInfo();
    }

    /// <summary>
    /// After a data refresh the selection is rebuilt even if the selection is locked, because the
    /// row objects behind the handles may have changed.
    /// </summary>
    protected override void VisualClientNotifyDataRefresh() {
      base.VisualClientNotifyDataRefresh();
      UpdateSelectionInfo();
    }

    /// <summary>
    /// Builds the Selection from the focused row and the selected rows; any other data controller
    /// type yields Selection.Empty.
    /// </summary>
    private void UpdateSelectionInfo() {
      Devart.ComponentModel.Data.Selection newSelection;
      var dc = this.DataController as DCurrencyDataController;
      if (dc != null) {
        Devart.ComponentModel.Data.ISelectionElement focused;
        // The new item row, the auto filter row and invalid handles have no data object, so the
        // focused element is null for them.
        if (this.FocusedRowHandle == GridControl.NewItemRowHandle || this.FocusedRowHandle == GridControl.InvalidRowHandle || this.FocusedRowHandle == GridControl.AutoFilterRowHandle)
          focused = null;
        else
          focused = this.GetISelectionElementFromView(dc, this.FocusedRowHandle);
        Devart.ComponentModel.Data.SelectionElements selected;
        if (this.IsMultiSelect) {
          int[] selectedRows = this.GetSelectedRows();
          if (selectedRows.Length == 0)
            selected = Devart.ComponentModel.Data.SelectionElements.Empty;
          else {
            var rows = new Devart.ComponentModel.Data.ISelectionElement[selectedRows.Length];
            // Negative handles are group rows; they are ordered by descending handle and placed
            // before data rows, which are ordered ascending. Example: {2, -1, 0, -3} becomes {-1,
            // -3, 0, 2}.
            Array.Sort(selectedRows, (first, second) => first < 0 && second < 0 ? second.CompareTo(first) : first.CompareTo(second));
            for (int i = 0; i < selectedRows.Length; i++)
              rows[i] = this.GetISelectionElementFromView(dc, selectedRows[i]);
            selected = new Devart.ComponentModel.Data.SelectionElements(rows);
          }
        }
        else {
          // In single-select mode the selected set is just the focused element, or empty when
          // nothing is focused.
          if (focused == null)
            selected = Devart.ComponentModel.Data.SelectionElements.Empty;
          else
            selected = new Devart.ComponentModel.Data.SelectionElements(new Devart.ComponentModel.Data.ISelectionElement[] { focused });
        }
        newSelection = new Devart.ComponentModel.Data.Selection(focused, selected);
      }
      else
        newSelection = Devart.ComponentModel.Data.Selection.Empty;
      if (!selection.Equals(newSelection)) {
        this.Selection = newSelection;
      }
    }

    /// <summary>
    /// Group rows resolve to group info and data rows to data row info, so both kinds can appear in
    /// a Selection.
    /// </summary>
    private ISelectionElement GetISelectionElementFromView(DCurrencyDataController dc, int rowHandle) {
      if (!this.IsGroupRow(rowHandle)) {
        var res = dc.GetDataRowInfoByHandle(rowHandle);
        return res;
      }
      else
        return (ISelectionElement)dc.GroupInfo.GetGroupRowInfoByHandle(rowHandle);
    }

    /// <summary>
    /// Gets or sets the object which provides ToolTips for the items of the <see cref="DAdvBandedGridView">DAdvBandedGridView</see>.
    /// </summary>
    public IGridRowToolTipProvider ToolTipProvider {
      get { return toolTipProvider; }
      // The tooltip handler is subscribed only on the null to non-null transition and unsubscribed
      // on the reverse, so it is never attached twice. Setting a provider requires a connected
      // grid control.
      set {
        if (this.toolTipProvider == null && value != null)
          this.GetGridControl().ToolTipController.GetActiveObjectInfo += this.ToolTipController_GetActiveObjectInfo;
        else if (this.toolTipProvider != null && value == null)
          this.GetGridControl().ToolTipController.GetActiveObjectInfo -= this.ToolTipController_GetActiveObjectInfo;
        this.toolTipProvider = value;
      }
    }

    private void ToolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e) {
      // The tooltip controller is shared by the grid control, so only requests for this control
      // while this view is its main view are answered.
      if (e.SelectedControl != this.GetGridControl() || this.GetGridControl().MainView != this)
        return;
      DCurrencyDataController dataController = this.DataController as DCurrencyDataController;
      if (dataController == null)
        return;

      BandedGridHitInfo viewHitInfo = this.CalcHitInfo(e.ControlMousePosition);
      int rowHandle = viewHitInfo.RowHandle;
      if (rowHandle == GridControl.AutoFilterRowHandle || rowHandle == GridControl.InvalidRowHandle || rowHandle == GridControl.NewItemRowHandle)
        return;
      bool isRowOriented = this.toolTipProvider.IsRowOriented;

      // Row-oriented providers get one tooltip per row; otherwise the tooltip applies only when
      // the pointer is over a cell.
      if (isRowOriented ? viewHitInfo.InRow : viewHitInfo.InRowCell) {
        var row = GetISelectionElementFromView(dataController, rowHandle);
        BandedGridColumn column = viewHitInfo.Column;

        Devart.Windows.Forms.Utils.ToolTipModel toolTip = this.toolTipProvider.GetToolTip(row, this, column);
        if (toolTip != null) {
          // The Object key decides when the tooltip is replaced: the row element for row tooltips,
          // or a cell info for cell tooltips.
          e.Info = new ToolTipControlInfo() { Object = isRowOriented ? (object)row : new DevExpress.XtraGrid.Views.Base.CellToolTipInfo(rowHandle, column, this.GetRowCellValue(rowHandle, column)), ToolTipType = ToolTipType.SuperTip, SuperTip = new DSuperToolTip(toolTip) };
        }
      }
    }

    public Devart.Windows.Forms.Utils.DOptionsLayoutGrid OptionsLayout {
      get { return base.OptionsLayout as Devart.Windows.Forms.Utils.DOptionsLayoutGrid; }
    }

    private string LayoutFilePath() {
      // The file name is built from the layout Id and the view name, e.g. Id 5 gives
      // "5_DAdvBandedGridView.xml" in the layout storage folder.
      return Path.Combine(Devart.Windows.Forms.Storage.StorageSettings.LayoutStoragePath, string.Format("{0}_{1}.xml", this.OptionsLayout.Id, "DAdvBandedGridView"));
    }

    /// <summary>
    /// Requires the baseline captured when the control handle was created; the stream is rewound
    /// because it is read on every reset.
    /// </summary>
    public void ResetLayoutToDefaults() {
      if (this.defaultLayoutStream == null)
        throw new InvalidOperationException("The default layout has not been stored, it seems that the component has not been created yet.");
      defaultLayoutStream.Position = 0;
      RestoreLayoutFromStream(defaultLayoutStream);
    }

    /// <summary>
    /// The handle-created handler follows the view when it moves to another grid control, so only
    /// the current control triggers the layout load.
    /// </summary>
    protected override void OnGridControlChanged(GridControl prevControl) {
      base.OnGridControlChanged(prevControl);
      if (prevControl != null) {
        prevControl.HandleCreated -= new EventHandler(this.prevControl_HandleCreated);
      }
      var currControl = this.GetGridControl();
      if (currControl != null) {
        currControl.HandleCreated += new EventHandler(this.prevControl_HandleCreated);
      }
    }

    protected override OptionsLayoutBase CreateOptionsLayout() {
      return new Devart.Windows.Forms.Utils.DOptionsLayoutGrid();
    }

    /// <summary>
    /// Runs only for views with a layout Id, and only once. The designed layout is captured before
    /// the saved file is applied, so a file that fails to restore falls back to that baseline.
    /// </summary>
    private void prevControl_HandleCreated(object sender, EventArgs e) {
      if (this.OptionsLayout.Id.HasValue && defaultLayoutStream == null) {
        defaultLayoutStream = new MemoryStream();
        this.SaveLayoutToStream(defaultLayoutStream);
        try {
          string layoutFilePath = LayoutFilePath();
          if (File.Exists(layoutFilePath))
            this.RestoreLayoutFromXml(layoutFilePath);
        } catch {
          this.ResetLayoutToDefaults();
        }
      }
    }

    /// <summary>
    /// True whenever the base field holds any non-null value.
    /// </summary>
    protected bool UseClonedDataController {
      get {
        var value = UseClonedDataControllerReflection.Value.GetValue(this);
        return value != null;
      }
    }

    protected override string ViewName {
      get {
        return "DAdvBandedGridView";
      }
    }

    private DGridControl GetGridControl() {
      return (DGridControl)this.GridControl;
    }

    /// <summary>
    /// Calculates the best grid control height based on current data.
    /// </summary>
    /// <returns>An <see cref="int"/> value that is the height value in pixels.</returns>
    /// <remarks>
    /// The resulting value does not change the <see cref="Control.Height">grid control height</see>.
    /// <para>
    /// If the result is negative, the best height cannot be obtained.This may be due to the fact
    /// that the grid control has not been connected to the grid view yet (i.e. the grid control has not been created
    /// and is in the <b>initialization</b> phase — its properties may not assigned).
    /// </para>
    /// </remarks>
    /// <seealso cref="Control.Height"/>
    public int CalcBestHeight() {
      // Returns -1 without a grid control. With a view info the height is measured within a 10000
      // pixel tall area; otherwise the current control height is returned.
      var grid = this.GetGridControl();
      if (grid == null)
        return -1;
      else if(!ViewInfo.IsNull)
        return CalcRealViewHeight(new Rectangle(0, 0, grid.Width, 10000), false);
      else
        return grid.Height;
    }

    /// <summary>
    /// Returns an object by its RecordId.
    /// </summary>
    /// <param name="args">The ProcessCellEventArgs object. This object sent by the <see cref="Devart.Windows.Forms.Data.IDataView"/>.</param>
    /// <returns>An <see cref="object"/> value.</returns>
    public object GetRow(DevExpress.Utils.Behaviors.Common.ProcessCellEventArgs args) {
      return GetRow(base.GetRowHandle(args.RecordId));
    }


    /// <summary>
    /// DCurrencyDataController is used only for regular data controllers that are not cloned;
    /// selection, tooltips and row handle checks depend on it.
    /// </summary>
    protected override DevExpress.Data.BaseGridController CreateDataController() {
      if (requireDataControllerType != DataControllerType.Regular || this.UseClonedDataController)
        return base.CreateDataController();
      else
        return new DCurrencyDataController();
    }
  }
}
