using Devart.SytaTor.SourceControl;

namespace Devart.SytaTor
{
  /// <summary>
  /// Represents a type of action performed on the file.
  /// </summary>
  public static class FileAction
  {
    /// <summary>
    /// The file is created.
    /// </summary>
    public const int Create = 1;

    /// <summary>
    /// The file is modified.
    /// </summary>
    public const int Modify = 2;

    /// <summary>
    /// The file is deleted.
    /// </summary>
    public const int Delete = 3;

    /// <summary>
    /// The folder is deleted.
    /// </summary>
    public const int DeleteFolder = 4;
  }
}
