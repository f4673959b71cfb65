/*
 * Popup editor that hosts a DatabasesView. Opening asks CheckPopupAllowed and, if allowed, refills
 * the view's tree. The view's OK and Cancel close or cancel the popup, and the edit value on
 * closing comes from GetDataBaseList. A marker attribute with two flags is also declared.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Devart.SytaTor.SqlSearch
{
  public class CheckDatabasesControlEdit : PopupContainerEdit
  {
    private DatabasesView databasesView;
    private EventHandler<ResultEventArgs<bool>> checkPopupAllowed;

    public event EventHandler<ResultEventArgs<bool>> CheckPopupAllowed
    {
      add { checkPopupAllowed += value; }
      remove { checkPopupAllowed -= value; }
    }

    /// <summary>
    /// The popup's own close button is hidden; the view's OK and Cancel drive closing through
    /// OnSelectedDatabasesForNext.
    /// </summary>
    public CheckDatabasesControlEdit()
    {
      this.Margin = Paddings.DefaultMargin;
      Anchor = AnchorStyles.Left | AnchorStyles.Right;
      DatabasesView currentDatabasesView = new DatabasesView();
      currentDatabasesView.Dock = DockStyle.Fill;
      DatabasesView = currentDatabasesView;
      DatabasesView.SelectedDatabasesForNext += OnSelectedDatabasesForNext;
      Properties.PopupControl = new PopupContainerControl();
      Properties.PopupControl.Controls.Add(DatabasesView);
      Properties.PopupFormMinSize = new Size(WinUtils.Scale(230), WinUtils.Scale(350));
      Properties.ShowPopupCloseButton = false;
      QueryPopUp += OnQueryPopUp;
      QueryResultValue += OnQueryResultValue;
    }

    internal DatabasesView DatabasesView
    {
      get { return databasesView; }
      private set { databasesView = value; }
    }

    /// <summary>
    /// True from OK closes with acceptance, which raises QueryResultValue; false from Cancel
    /// cancels the popup instead.
    /// </summary>
    private void OnSelectedDatabasesForNext(object sender, EventArgs<bool> e)
    {
      if (e.Value)
        ClosePopup();
      else
        CancelPopup();
    }

    private void OnQueryPopUp(object sender, CancelEventArgs e)
    {
      if (IsPopupAllowed())
        DatabasesView.FillNodeList();
      else
        e.Cancel = true;
    }

    /// <summary>
    /// If the popup closed without a confirmed OK, GetDataBaseList returns the owner's text
    /// unchanged, so the value stays as it was.
    /// </summary>
    private void OnQueryResultValue(object sender, QueryResultValueEventArgs e)
    {
      e.Value = DatabasesView.GetDataBaseList();
    }

    /// <summary>
    /// Same rule as the repository item's check: the popup is allowed without subscribers,
    /// otherwise the last Result set wins.
    /// </summary>
    protected bool IsPopupAllowed()
    {
      if (checkPopupAllowed == null)
        return true;

      ResultEventArgs<bool> args = new ResultEventArgs<bool>();

      checkPopupAllowed(this, args);

      return args.Result;
    }
  }

  [ExcludeFromCodeCoverage]
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
  internal sealed class XFileLineSizeAttr : Attribute
  {
    public bool IsDesignerCode = false;
    public bool IsMethodBody = false;
  }
}
