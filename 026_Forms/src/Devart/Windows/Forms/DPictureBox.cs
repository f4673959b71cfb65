using System.Windows.Forms;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// The picture box of the product's screens: a Windows Forms PictureBox that zooms its image; ImageOptions names the
  /// image as the DevExpress editors do (SVG images are blank placeholders, not drawn).
  /// </summary>
  public class DPictureBox : PictureBox
  {
    public DPictureBox()
    {
      SizeMode = PictureBoxSizeMode.Zoom;
    }

    public DevExpress.Utils.ImageOptions ImageOptions { get; } = new DevExpress.Utils.ImageOptions();
  }
}
