using System.Windows.Forms;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// The picture box of the product's screens: a Windows Forms PictureBox that zooms its image.
  /// </summary>
  public class DPictureBox : PictureBox
  {
    public DPictureBox()
    {
      SizeMode = PictureBoxSizeMode.Zoom;
    }
  }
}
