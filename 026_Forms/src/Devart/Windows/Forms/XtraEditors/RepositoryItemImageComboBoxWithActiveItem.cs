using DevExpress.XtraEditors.Repository;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The settings of an image combo box with an active item: the entry, listed last, that opens a chooser.
  /// </summary>
  public class RepositoryItemImageComboBoxWithActiveItem : RepositoryItemImageComboBox
  {
    public object ActiveItem { get; set; }
  }
}
