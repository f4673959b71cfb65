/*
 * Supplies the fixed entries for an attached database: a Refresh item followed by a Detach item,
 * each pairing a caption with an image. Both are created once in the constructor and exposed
 * through Items in that order.
 */
using System.Collections.Generic;
using System.Drawing;
using Devart.SytaTor.Copilot.ViewModel.Attach;
using Devart.Shell;

namespace Devart.SytaTor.Copilot.ViewModel.Attach
{
  public class DetachDatabaseViewModel
  {
    private readonly List<AttachDatabaseConnectionSelectorViewModel.IAttachDatabaseItem> m_items;

    public DetachDatabaseViewModel()
    {
      m_items = new List<AttachDatabaseConnectionSelectorViewModel.IAttachDatabaseItem>
      {
        new Refresh(),
        new Detach()
      };
    }

    public IEnumerable<AttachDatabaseConnectionSelectorViewModel.IAttachDatabaseItem> Items => m_items;

    internal class Detach : AttachDatabaseConnectionSelectorViewModel.IAttachDatabaseItem
    {
      /// <summary>
      /// The image is fetched from the shared repository on each read.
      /// </summary>
      public string Name => CopilotSR.DetachCommandText;
      public Image Image => ServiceManager.Images.GetImage(44);
    }

    internal class Refresh : AttachDatabaseConnectionSelectorViewModel.IAttachDatabaseItem
    {
      public string Name => ShellSR.RefreshCmdText;
      public Image Image => ServiceManager.Images.GetImage(43);
    }
  }
}
