namespace Devart.Windows.Forms.Data
{
  /// <summary>
  /// Tells what an empty view shows instead of rows.
  /// </summary>
  public interface IEmptyViewStatusProvider
  {
    Status GetEmptyViewStatus(IDataView view);
  }
}
