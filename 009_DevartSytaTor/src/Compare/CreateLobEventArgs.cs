using System;
using Devart.SytaTor.Compare.UI.DataComparison.Controllers;
using Devart.SytaTor.DataEditor.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace Devart.SytaTor.Compare
{
  /// <summary>
  /// Contains event information for event 'CreateLob'.
  /// </summary>
  public class CreateLobEventArgs : EventArgs
  {
    /// <summary>
    /// This is a mutable holder. The grid sets IsBinary and GridColumn, and the handler writes
    /// LobData back for the grid to read.
    /// </summary>
    private ILobData lobData;
    private bool isBinary;
    private GridColumn gridColumn;

    /// <summary>
    /// Gets lob data.
    /// </summary>
    public ILobData LobData
    {
      get { return lobData; }
      set { lobData = value; }
    }

    /// <summary>
    /// Determines whether this LOB is binary.
    /// </summary>
    public bool IsBinary
    {
      // True asks CustomCreateLob for a BLOB and false for a CLOB.
      get { return isBinary; }
      set { isBinary = value; }
    }

    /// <summary>
    /// Gets the grid column.
    /// </summary>
    public GridColumn GridColumn
    {
      get { return gridColumn; }
      set { gridColumn = value; }
    }
  }
}
