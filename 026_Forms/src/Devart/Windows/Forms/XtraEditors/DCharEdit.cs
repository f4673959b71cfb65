namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// A combo box that picks one character from the characters its Properties.Items offer.
  /// </summary>
  public class DCharEdit : DComboBoxEdit
  {
  }
}
