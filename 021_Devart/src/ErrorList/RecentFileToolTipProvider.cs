/*
 * Builds grid row tooltips for recent files: each row object is cast to RecentFile, its name
 * becomes the title and its full path the text.
 */
using Devart.ComponentModel.Data;
using Devart.SytaTor.Shell.RecentFiles.Model;
using Devart.Windows.Forms.Utils;

namespace ErrorList
{
  internal class RecentFileToolTipProvider : DataObjectToolTipProvider
  {
    protected override ToolTipModel GetToolTip(IModelObject obj)
    {
      RecentFile file = (RecentFile)obj;

      return new ToolTipModel
      {
        Title = file.Name,
        Text = file.Path,
      };
    }
  }
}
