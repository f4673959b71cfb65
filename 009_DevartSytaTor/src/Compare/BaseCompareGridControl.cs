/*
 * Builds the large-value (LOB) object for the focused grid cell so a value viewer can show it.
 * CurrentLobValue finds the focused column, and GetLobDataAndContent reads the focused row's cell
 * and picks text or binary from the column's editor, its type, its converters or the value itself.
 * CreateLob then makes the object, which a CustomCreateLob handler may supply, and GetLobData
 * loads the content into it, reading streams directly. The control also registers one more grid
 * view type on top of the base ones.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using Devart.SytaTor.DataEditor.XtraGrid;
using Devart.SytaTor.Utils;

namespace Devart.SytaTor.Compare
{
  public class BaseCompareGridControl : DataEditorGridControl
  {
    public BaseCompareGridControl()
    {
    }

    /// <summary>
    /// Raised by CreateLob before the default object is built; a handler that sets LobData on the
    /// arguments replaces the default, and leaving it null keeps the default.
    /// </summary>
    public event EventHandler<CreateLobEventArgs> CustomCreateLob;

    public override ILobData CurrentLobValue
    {
      get
      {
        GridColumn focusedColumn = this.GetFocusedColumn();
        return focusedColumn == null ? null : this.GetLobData(focusedColumn);
      }
    }

    /// <summary>
    /// Returns null until the window handle exists and a data source is bound, and also when the
    /// focused view is not a column view.
    /// </summary>
    protected GridColumn GetFocusedColumn()
    {
      if (!this.IsHandleCreated || this.DataSource == null)
        return null;
      return !(this.FocusedView is ColumnView focusedView) ? null : focusedView.FocusedColumn;
    }

    protected ILobData GetLobData(GridColumn column)
    {
      object obj;
      // The result is cast to the concrete Lob type, so any object a CustomCreateLob handler
      // returns must be one.
      Devart.SytaTor.Lob lobData = (Devart.SytaTor.Lob) this.GetLobDataAndContent(column, out obj);
      // Plain values (strings, byte arrays, formatted text) go straight to Initialize; a null LOB,
      // which means the cell was empty, is returned as null.
      if (!(obj is LobStream lobStream))
      {
        lobData?.Initialize(obj);
        return lobData;
      }
      lobData.IsTextStream = !lobStream.IsBinary;
      if (lobData.IsTextStream)
        lobData.Encoding = Encoding.Unicode;
      // The stream is disposed as soon as Initialize returns, so Initialize must read everything
      // it needs during the call.
      using (Stream stream = lobStream.OpenStream())
      {
        lobData.Initialize(stream);
        return lobData;
      }
    }

    protected virtual ILobData CreateLob(bool isBin, GridColumn column)
    {
      ILobData lobData = null;
      if (this.CustomCreateLob != null)
      {
        CreateLobEventArgs e = new CreateLobEventArgs()
        {
          IsBinary = isBin,
          GridColumn = column
        };
        this.CustomCreateLob(this, e);
        lobData = e.LobData;
      }
      return lobData ?? new Devart.SytaTor.Lob(isBin);
    }

    protected override void RegisterAvailableViewsCore(InfoCollection collection)
    {
      base.RegisterAvailableViewsCore(collection);
      collection.Add(new DataGridViewInfoRegistrator());
    }

    /// <summary>
    /// Picks text or binary in a fixed order and stops at the first match: a LOB editor column uses
    /// its editor's default, then string and byte[] column types, then a converter to string, then
    /// one to byte[], then a Variant holding bytes. Any other non-null value becomes text and
    /// content is replaced by a string; a null cell yields null for both outputs.
    /// </summary>
    private ILobData GetLobDataAndContent(GridColumn column, out object content)
    {
      content = column.View.GetRowCellValue(column.View.FocusedRowHandle, column);
      if (column.ColumnEdit is RepositoryItemBaseLobEdit columnEdit)
        return this.CreateLob((columnEdit.DefaultLobData as ILobData).Binary, column);
      if (column.ColumnType == typeof (string) || column.ColumnType == typeof (byte[]))
        return this.CreateLob(column.ColumnType == typeof (byte[]), column);
      if (TypeConvertersTable.GetConverter(column.ColumnType, typeof (string)) != null)
        return this.CreateLob(false, column);
      if (TypeConvertersTable.GetConverter(column.ColumnType, typeof (byte[])) != null)
        return this.CreateLob(true, column);
      if (content is Variant && ((Variant) content).Value is byte[])
        return this.CreateLob(true, column);
      if (content != null)
      {
        ILobData lobData = this.CreateLob(false, column);
        switch (content)
        {
          case DateTime dateTime:
            // The invariant format has no fractional seconds, so the milliseconds are appended; a
            // value with 123 ms ends in ".123".
            content = dateTime.ToString(CultureInfo.InvariantCulture) + dateTime.ToString(".fff");
            break;
          case DateTimeOffset dateTimeOffset:
            content = dateTimeOffset.ToString(CultureInfo.InvariantCulture);
            break;
          default:
            // Other types use the text the grid displays for the cell.
            content = column.View.GetRowCellDisplayText(column.View.FocusedRowHandle, column);
            break;
        }
        return lobData;
      }
      content = null;
      return null;
    }
  }
}
