using System;
using System.Windows.Forms;
using Devart.Shell.Controls;

namespace Devart.Windows.Forms.XtraWaitForm
{
  /// <summary>
  /// Puts a "please wait" layer over a control until the handle returned is disposed.
  /// </summary>
  public static class LoadingOverlay
  {
    public static IDisposable ShowLoadingOverlay(Control owner)
    {
      return WaitOverlayControl.Show(owner);
    }
  }
}
