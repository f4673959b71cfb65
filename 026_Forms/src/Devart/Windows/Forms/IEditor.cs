namespace Devart.Windows.Forms
{
  /// <summary>
  /// Something holding a value a user edits.
  /// </summary>
  public interface IEditor
  {
    object EditValue { get; set; }
  }
}
