/*
 * Popup menu that lists period choices in groups. Clicking a choice stores its Period in the
 * editor's EditValue, and a final item opens the custom period selector.
 */
using System.Collections.Generic;

using DevExpress.XtraBars;

using Devart.ComponentModel;
using Devart.ComponentModel.Data;
using Devart.Windows;
using Devart.Windows.Forms;
using Devart.Windows.Forms.Properties;
using Devart.Windows.Forms.XtraBars;

internal class PeriodPopupMenu : DPopupMenu
{
  public PeriodPopupMenu(BarManager barManager, IEditor editor, IEnumerable<IEnumerable<Period>> periodGroups)
    : base(barManager)
  {
    // The manager and its Container are both checked before the menu is added to that container.
    Argument.VerifyNotNull(Argument.VerifyNotNull(barManager, "barManager").Container, "Container").Add(this);

    foreach (var group in periodGroups)
    {
      // Only the first item of each group begins a group. For example, groups {A,B} and {C} put
      // separators before A and before C.
      bool beginGroup = true;
      foreach (var period in group)
      {
        var popupItem = new DBarButtonItem(barManager, period.GetName())
        {
          Tag = period
        };
        popupItem.ItemClick += (sender, e) => editor.EditValue = e.Item.Tag;
        this.AddItem(popupItem).BeginGroup = beginGroup;
        beginGroup = false;
      }
    }

    var customPeriodItem = new DBarButtonItem(barManager, Resources.CustomRangePopupItem);
    customPeriodItem.ItemClick += (sender, e) => PeriodSelectorForm.SelectPeriod(editor, barManager.Form.FindForm());

    // The custom range item always starts its own group.
    AddItem(customPeriodItem).BeginGroup = true;
  }
}
