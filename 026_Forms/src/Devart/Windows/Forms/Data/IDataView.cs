using Devart.ComponentModel.Data;

namespace Devart.Windows.Forms.Data
{
  /// <summary>
  /// A view showing rows of a data source, with a status to show while it has none.
  /// </summary>
  public interface IDataView
  {
    IDataSource Data { get; set; }

    IEmptyViewStatusProvider EmptyViewStatusProvider { get; set; }
  }
}
