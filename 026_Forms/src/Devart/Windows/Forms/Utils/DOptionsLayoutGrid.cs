using DevExpress.XtraGrid;

namespace Devart.Windows.Forms.Utils
{
  /// <summary>
  /// Grid layout options with the Id that names the file a view's layout is saved to; without an Id the layout is
  /// not saved.
  /// </summary>
  public class DOptionsLayoutGrid : OptionsLayoutGrid
  {
    public int? Id { get; set; }
  }
}
