using System.IO;

namespace Devart.Windows.Forms.Storage
{
  /// <summary>
  /// Where controls keep their saved layouts: by default a Layouts folder in the user's application data; the
  /// folder is made when first asked for.
  /// </summary>
  public static class StorageSettings
  {
    private static string layoutStoragePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Devart", "Layouts");

    public static string LayoutStoragePath
    {
      get
      {
        Directory.CreateDirectory(layoutStoragePath);
        return layoutStoragePath;
      }
      set { layoutStoragePath = value; }
    }
  }
}
