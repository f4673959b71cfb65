using Devart.Windows.Forms.Data;

namespace Devart.Windows.Forms.XtraEditors
{
  /// <summary>
  /// A label that shows a status: its description, or nothing (hidden) when there is none.
  /// </summary>
  public class DStatusLabelControl : DLabelControl
  {
    private Status status;

    public Status Status
    {
      get { return status; }
      set
      {
        status = value;
        Text = value?.Description ?? string.Empty;
        Visible = value != null;
      }
    }
  }
}
