using System;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The active item of an ImageComboBoxWithActiveItem was picked.
  /// </summary>
  public class ActiveItemPressedEventArgs : EventArgs
  {
  }
}
