namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The status line of a screen: a label that shows a status text (HTML allowed).
  /// </summary>
  public class DStatusLabelControl : DLabelControl
  {
  }
}
