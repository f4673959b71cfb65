using DevExpress.Data.Helpers;

namespace Devart.Windows.Forms.Data.Helpers
{
  /// <summary>
  /// Keeps the selected rows of a DCurrencyDataController across a refresh, by their row objects.
  /// </summary>
  public class DSelectionAndCurrentKeeper : SelectionAndCurrentKeeper
  {
    public DSelectionAndCurrentKeeper(DCurrencyDataController controller)
      : base(controller)
    {
    }
  }
}
