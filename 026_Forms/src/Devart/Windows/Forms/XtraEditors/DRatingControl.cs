using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The rating editor of the product's screens.
  /// </summary>
  public class DRatingControl : RatingControl
  {
  }
}
