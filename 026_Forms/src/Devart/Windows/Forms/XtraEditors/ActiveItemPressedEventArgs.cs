using System;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The user chose a combo box's active item (the entry that opens a chooser rather than being a value).
  /// </summary>
  public class ActiveItemPressedEventArgs : EventArgs
  {
  }
}
