using System.Collections.Generic;
using Devart.ComponentModel.Data;

namespace Devart.SytaTor.Shell.RecentFiles.Model
{
  /// <summary>
  /// The recent files the panel lists; a file's position in the list is its RecentFile slot (the
  /// RecentFile0–29 commands).
  /// </summary>
  public class RecentFilesDataModel : DataModel<RecentFile>
  {
    public RecentFilesDataModel(IEnumerable<string> paths)
    {
      BeginUpdate();
      int index = 0;
      foreach (string path in paths)
        Add(new RecentFile(index++, path));
      EndUpdate();
    }
  }
}
