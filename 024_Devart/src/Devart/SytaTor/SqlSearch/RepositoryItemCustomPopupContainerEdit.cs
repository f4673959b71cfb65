/*
 * Repository item that registers CustomPopupContainerEdit as its editor, drawn with the
 * button-edit view info and painter. Subscribers can veto opening the popup through
 * CheckPopupAllowed.
 */
using System;
using Devart.Shell;
using Devart.Shell.Controls;
using DevExpress.XtraEditors.Repository;

namespace Devart.SytaTor.SqlSearch
{
  internal class RepositoryItemCustomPopupContainerEdit : RepositoryItemPopupContainerEdit
  {
    #region Fields
    private EventHandler<ResultEventArgs<bool>> checkPopupAllowed;
    #endregion

    protected override DevExpress.XtraEditors.Registrator.EditorClassInfo EditorClassInfo
    {
      get
      {
        return editorClassInfo;
      }
    }

    /// <summary>
    /// With no subscriber the popup is allowed. Otherwise every handler gets the same args object,
    /// so the Result left by the last one that sets it decides.
    /// </summary>
    protected bool IsPopupAllowed()
    {
      if (checkPopupAllowed == null)
        return true;

      ResultEventArgs<bool> args = new ResultEventArgs<bool>();

      checkPopupAllowed(this, args);

      return args.Result;
    }

    #region EventArgs handling

    /// <summary>
    /// Determines whether the popup can be opened.
    /// </summary>
    public event EventHandler<ResultEventArgs<bool>> CheckPopupAllowed
    {
      add { checkPopupAllowed += value; }
      remove { checkPopupAllowed -= value; }
    }
    #endregion


    /// <summary>
    /// Static, so one registration is shared by every instance and returned by EditorClassInfo.
    /// </summary>
    private static readonly DevExpress.XtraEditors.Registrator.EditorClassInfo editorClassInfo = new DevExpress.XtraEditors.Registrator.EditorClassInfo("CustomPopupContainerEdit", typeof(CustomPopupContainerEdit), typeof(RepositoryItemCustomPopupContainerEdit), typeof(DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo), new DevExpress.XtraEditors.Drawing.ButtonEditPainter(), false);
  }

}
