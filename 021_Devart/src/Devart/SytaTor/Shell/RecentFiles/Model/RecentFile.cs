/*
 * Represents one recent-file entry: its position in the list, the file name taken from the full
 * path, and an image that starts as a shared default and raises a change notification when
 * replaced.
 */
using Devart.Shell;
using Devart.Shell.Drawing;
using Devart.Windows.Forms.Drawing;
using Devart.ComponentModel.Data;


namespace Devart.SytaTor.Shell.RecentFiles.Model
{
  public class RecentFile : ModelObject
  {
    public RecentFile(int idx, string path)
    {
      Index = idx;
      image = DefaultImage;
      // Name keeps only the last path segment; for example, a path ending in "\docs\a.sql" gives
      // "a.sql".
      Name = System.IO.Path.GetFileName(path);
      Path = path;
    }

    public int Index { get; }
    public ImageResource Image { get => image; internal set => SetPropertyValue(ref image, value); }
    public string Name { get; }
    public string Path { get; }

    ImageResource image;

    /// <summary>
    /// One shared descriptor serves as the starting image for every entry until code in this
    /// assembly assigns another.
    /// </summary>
    internal static readonly ImageResource DefaultImage = new ImageDescriptor(34, ImageResource.Size_32x32, SkinColors.ControlBackground);
  }
}
