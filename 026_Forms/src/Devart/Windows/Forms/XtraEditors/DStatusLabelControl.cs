namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// The status line of a screen: a label that shows a status text (HTML allowed).
  /// </summary>
  public class DStatusLabelControl : DLabelControl
  {
    private Data.Status status;

    /// <summary>
    /// The status shown: its description is the label's text.
    /// </summary>
    public Data.Status Status
    {
      get { return status; }
      set
      {
        status = value;
        Text = value?.Description;
      }
    }
  }
}
