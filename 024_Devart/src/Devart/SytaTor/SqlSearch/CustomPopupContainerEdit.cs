/*
 * Popup editor that commits its value only on a normal close and turns every other close mode into
 * a cancel.
 */
using DevExpress.XtraEditors;

namespace Devart.SytaTor.SqlSearch
{
  internal class CustomPopupContainerEdit : PopupContainerEdit
  {
    protected override void DoClosePopup(PopupCloseMode closeMode)
    {
      if (closeMode == PopupCloseMode.Normal)
        base.DoClosePopup(closeMode);
      else
        base.DoClosePopup(PopupCloseMode.Cancel);
    }
  }
}
