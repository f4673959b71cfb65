using System;
using Devart.SytaTor.Resources;
using Devart.SytaTor.Compare.UI.DataComparison.Controllers;
using Devart.Shell;
using Devart.SytaTor.Interfaces.Data.Controls;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration;
using DevExpress.Utils;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart.SytaTor.Compare.UI.DataComparison;
using Devart.SytaTor.DataEditor.XtraGrid.Views.Grid;

namespace Devart.SytaTor.Compare
{
  /// <summary>
  /// Controller to handle CompareGridControl.
  /// </summary>
  public class ConflictCompareController : IDisposable
  {
    /// <summary>
    /// Uses to reserve a place for the rows with '...' text and display button.
    /// </summary>
    public const string StubConst = "stub";

    /// <summary>IoC container</summary>
    private readonly IIocContainer container;

    /// <summary>repository item for check edit displayed in Records column</summary>
    private RepositoryItemCheckEdit rieCheckEdit;

    /// <summary>Comparison results control</summary>
    protected DataComparisonResultsControl comparisonResultsControl;

    /// <summary>Grid</summary>
    protected BaseCompareGridControl grid;

    /// <summary>View for grid control</summary>
    protected BaseCompareGridView view;


    protected CompareGridValueFormatter compareGridValueFormatter;

    /// <summary>
    /// Occurs when grid was checked.
    /// </summary>
    public event EventHandler GridCheckChanged;

    /// <summary>
    /// Occurs when data was changed.
    /// </summary>
    public event EventHandler LobDataChanged;


    /// <summary>
    /// Initializes a new instance of the <see cref="ConflictCompareController" /> class.
    /// </summary>
    /// <param name="container">The container.</param>
    /// <param name="comparisonResultsControl">The comparison results control.</param>
    /// <param name="grid">The grid.</param>
    /// <param name="view">The view.</param>
    public ConflictCompareController(IIocContainer container, DataComparisonResultsControl comparisonResultsControl, BaseCompareGridControl grid, BaseCompareGridView view)
    {
      // Initialize runs last because it subscribes handlers and resolves the formatter through the
      // fields assigned here.
      this.container = container;
      this.comparisonResultsControl = comparisonResultsControl;
      this.grid = grid;
      this.view = view;
      Initialize();
    }

    /// <summary>
    /// Получает объект с результатами сравнения.
    /// </summary>
    public DataComparisonObject ComparisonObject
    {
      get { return comparisonResultsControl.SelectedComparisonObject; }
    }

    #region IDisposable Members

    /// <summary>Disposes the controller instance.</summary>
    public virtual void Dispose()
    {
      // Detaches the same view and grid handlers that Initialize attached, so a disposed
      // controller stops reacting to grid events.
      this.view.CustomDrawCell -= grid_CustomDrawCell;
      this.view.DoubleClick -= view_DoubleClick;
      this.view.FocusedRowChanged -= new FocusedRowChangedEventHandler(view_FocusedRowChanged);
      this.view.GotFocus -= new EventHandler(view_GotFocus);
      this.view.FocusedColumnChanged -= new FocusedColumnChangedEventHandler(view_FocusedColumnChanged);
      this.view.CheckChanged -= view_CheckChanged;
      this.view.GroupCheckToggled -= view_GroupCheckToggled;
      this.view.CustomColumnDisplayText -= CustomColumnDisplayText;
      this.grid.CustomCreateLob -= new EventHandler<CreateLobEventArgs>(grid_CustomCreateLob);
      this.grid.DataSourceChanged -= this.comparisonResultsControl_DataSourceChanged;
      compareGridValueFormatter?.Dispose();

      // Nulling the field after disposal lets Dispose run more than once without disposing the
      // check edit twice.
      if (rieCheckEdit != null)
      {
        rieCheckEdit.Dispose();
        rieCheckEdit = null;
      }
    }

    #endregion

    #region Protected members

    /// <summary>
    /// Create LOB object on request.
    /// </summary>
    /// <param name="isBin">True to create BLOB, otherwise CLOB.</param>
    protected virtual ILobData CustomCreateLob(bool isBin)
    {
      // The base controller supplies no LOB object, so the CustomCreateLob event gets null unless
      // a subclass overrides this.
      return null;
    }

    /// <summary>
    /// Get error from current value
    /// </summary>
    /// <param name="value">Value for error.</param>
    /// <returns>Error.</returns>
    protected virtual string GetError(object value)
    {
      // An empty or null result means the cell has no error, and grid_CustomDrawCell then draws no
      // error icon.
      return string.Empty;
    }

    /// <summary>
    /// Обработчик события, на которое реагирует контроллер
    /// </summary>
    protected virtual void OnDataSourceChanged()
    {
      // With no data source there are no columns to set up, so the settings pass is skipped.
      if (grid.DataSource == null)
      {
        return;
      }
      UpdateGridColumnsSettings();
    }

    /// <summary>
    /// Registers external command handlers.
    /// </summary>
    /// <param name="commandName">The name of the command to be registered.</param>
    /// <param name="commandGroup">Name of the command group.</param>
    /// <param name="invoke">Invoke handler.</param>
    /// <param name="update">Update handler.</param>
    protected void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke,
                                           CommandHandler update)
    {
      this.comparisonResultsControl.RegisterCommandHandlers(commandName, commandGroup, invoke, update);
    }

    /// <summary>
    /// Updates grid column settings.
    /// </summary>
    /// <param name="gridColumn">The grid column.</param>
    protected virtual void UpdateGridColumnSettings(GridColumn gridColumn)
    {
    }

    /// <summary>
    /// Updates grid columns settings.
    /// </summary>
    protected virtual void UpdateGridColumnsSettings()
    {
      DataComparisonObject comparisonObject = this.comparisonResultsControl.SelectedComparisonObject;
      var dataEditorView = grid.MainView as DataEditorGridView;

      // Batches all column changes into one layout update. EndUpdate sits in finally so an
      // exception cannot leave the view locked.
      dataEditorView.BeginUpdate();

      try
      {
        //get checkbox column
        GridColumn checkColumn = dataEditorView.Columns["{5A187EF9-D2FB-4B56-863A-C23A24D086AA}"];

        if (checkColumn != null)
        {
          //define column settings
          checkColumn = dataEditorView.Columns["{5A187EF9-D2FB-4B56-863A-C23A24D086AA}"];
          checkColumn.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
          checkColumn.ToolTip = CompareSR.ExcludeIncludeAll + GlossaryRes.Records.ToLower();
          checkColumn.OptionsColumn.AllowSize = false;
          checkColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
          checkColumn.Caption = string.Empty;
          checkColumn.Width = 25;
          checkColumn.ColumnEdit = rieCheckEdit;
          // The checkbox column is shown only when the selected object can be included in a
          // script.
          checkColumn.Visible = comparisonObject.CanIncludeInScript;
          checkColumn.OptionsColumn.ShowInCustomizationForm = false;
          checkColumn.Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
        }

        int columnsCount = dataEditorView.Columns.Count;

        // The checkbox column is counted as one of the leading columns to pin. With 2 key columns
        // and a checkbox column, indices 0 to 2 are pinned. This assumes key columns follow the
        // checkbox column at the start of the column list.
        int keyColumnsCount = comparisonObject.KeyColumns.Count;
        if (checkColumn != null)
        {
          keyColumnsCount++;
        }

        for (var i = 0; i < columnsCount; i++)
        {
          //define columns settings
          if (columnsCount > keyColumnsCount && i < keyColumnsCount)
          {
            dataEditorView.Columns[i].Fixed = this.comparisonResultsControl.KeyColumnsLocked ?
              DevExpress.XtraGrid.Columns.FixedStyle.Left : DevExpress.XtraGrid.Columns.FixedStyle.None;
            dataEditorView.Columns[i].OptionsColumn.ShowInCustomizationForm = false;
          }

          // Only the checkbox column stays editable, and all data cells are read-only.
          if (dataEditorView.Columns[i].FieldName != "{5A187EF9-D2FB-4B56-863A-C23A24D086AA}")
          {
            dataEditorView.Columns[i].OptionsColumn.AllowEdit = false;
          }
        }
        if (checkColumn != null)
        {
          //build check column
          dataEditorView.AddCheckColumn(checkColumn);
        }
        // This runs after the base settings and the check column setup, so an override sees the
        // final state of each column and can change it.
        for (var i = 0; i < dataEditorView.Columns.Count; i++)
        {
          UpdateGridColumnSettings(dataEditorView.Columns[i]);
        }
      }
      finally
      {
        dataEditorView.EndUpdate();
      }
    }

    #endregion

    #region Grid event handlers

    private void view_GotFocus(object sender, EventArgs e)
    {
      this.RaiseLobDataChanged();
    }

    private void grid_CustomCreateLob(object sender, CreateLobEventArgs e)
    {
      // The handler fills the event's LobData with whatever the overridable factory returns, null
      // included.
      e.LobData = this.CustomCreateLob(e.IsBinary);
    }

    private void comparisonResultsControl_DataSourceChanged(object sender,EventArgs e)
    {
      this.OnDataSourceChanged();
    }

    #endregion        


    private void Initialize()
    {
      this.rieCheckEdit = new RepositoryItemCheckEdit();

      this.grid.DataSourceChanged += this.comparisonResultsControl_DataSourceChanged;

      // The formatter comes from the IoC container and is disposed together with the controller.
      this.compareGridValueFormatter = this.container.Resolve<CompareGridValueFormatter>();

      this.view.FocusedRowChanged += new FocusedRowChangedEventHandler(view_FocusedRowChanged);
      this.view.GotFocus += new EventHandler(view_GotFocus);
      this.view.FocusedColumnChanged += new FocusedColumnChangedEventHandler(view_FocusedColumnChanged);
      this.view.CheckChanged += view_CheckChanged;
      this.view.GroupCheckToggled += view_GroupCheckToggled;
      this.view.CustomColumnDisplayText += CustomColumnDisplayText;

      this.view.CustomDrawCell += grid_CustomDrawCell;
      this.view.DoubleClick += view_DoubleClick;

      this.grid.CustomCreateLob += new EventHandler<CreateLobEventArgs>(grid_CustomCreateLob);
    }

    private void view_CheckChanged(object sender, CheckChangedEventArgs e)
    {
      RaiseGridCheckChanged(sender, e);
    }

    private void view_GroupCheckToggled(object sender, GroupCheckToggledEventArgs e)
    {
      RaiseGridCheckChanged(sender, e);
    }

    private void CustomColumnDisplayText(object _, CustomColumnDisplayTextEventArgs e)
    {
      // A null result keeps the grid's default display text.
      var title = compareGridValueFormatter.FormatCellValue(e.Value);
      if (title != null)
        e.DisplayText = title;
    }

    /// <summary>Raises LobDataChanged event.</summary>
    private void RaiseLobDataChanged()
    {
      // Always raised with null event arguments, so subscribers must not read them.
      LobDataChanged?.Invoke(this, null);
    }

    /// <summary>Invokes <see cref="GridCheckChanged"/> event</summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments</param>
    private void RaiseGridCheckChanged(object sender, EventArgs e)
    {
      // The view's own sender and arguments are forwarded, not the controller.
      GridCheckChanged?.Invoke(sender, e);
    }

    /// <summary>
    /// Configures the cell's edit view info to display a critical error icon.
    /// </summary>
    /// <param name="editView">the Edit View Meta</param>
    /// <param name="error">the Error String</param>
    private void ConfigureErrorEditInfo(BaseEditViewInfo editView, string error)
    {
      editView.ErrorIconText = error;
      editView.ShowErrorIcon = true;
      editView.FillBackground = true;
      editView.ErrorIcon = DXErrorProvider.GetErrorIconInternal(ErrorType.Critical);
    }

    /// <summary>
    /// Handles the DrawCell control event.
    /// If the cell's value has an error, shows an error icon.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">EventArgs holder.</param>
    private void grid_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
      // The cell is cast to GridCellInfo, so this handler expects grid cells only.
      BaseEditViewInfo viewInfo = ((GridCellInfo)e.Cell).ViewInfo;
      string error = GetError(e.CellValue);
      if (!string.IsNullOrEmpty(error))
      {
        ConfigureErrorEditInfo(viewInfo, error);
      }
      // The view info is recalculated after the error settings so the icon and background are part
      // of the drawn layout.
      viewInfo.CalcViewInfo(e.Graphics);
    }

    private void view_DoubleClick(object sender, EventArgs e)
    {
      // The hit test uses the current mouse position, converted to grid coordinates, because
      // DoubleClick carries no location.
      GridHitInfo gridHitInfo = this.view.CalcHitInfo(this.view.GridControl.PointToClient(System.Windows.Forms.Control.MousePosition));

      // The viewer opens only for a data cell. Stub columns and the checkbox column are excluded.
      bool flag = gridHitInfo.InRowCell &&
                  !(gridHitInfo.Column == null ||
                    gridHitInfo.Column.Caption == StubConst ||
                    gridHitInfo.Column.FieldName == "{5A187EF9-D2FB-4B56-863A-C23A24D086AA}");

      if (flag)
      {
        var dataViewService = ServiceManager.GetService<IDataViewService>();

        dataViewService.ShowDataViewer();

        // Focus returns to the grid after the viewer opens.
        this.view.Focus();
      }
    }

    #region Column view event handlers

    /// <summary>
    /// Handles the FocusedColumnChanged event of the view control.
    /// Raises the LobDataChanged event.
    /// </summary> 
    private void view_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
    {
      this.RaiseLobDataChanged();
    }

    /// <summary>
    /// Handles the FocusedRowChanged event of the view control.
    /// Raises the LobDataChanged event.
    /// </summary>
    private void view_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
    {
      this.RaiseLobDataChanged();
    }    


    #endregion
  }

}
