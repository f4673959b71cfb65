using System.Collections.Generic;

using DevExpress.XtraBars;

using Devart.ComponentModel.Data;
using Devart.Windows;
using Devart.Windows.Forms;
using Devart.Windows.Forms.Drawing;

namespace Devart.Windows.Forms.XtraBars
{
  /// <summary>
  ///  Represents the item that allows to select period time.
  /// </summary>
  public class DPeriodBarButtonEditItem : DBarButtonEditItem
  {
    /// <summary>
    ///  Initializes a new instance of the <see cref="DPeriodBarButtonEditItem"/> class.
    /// </summary>
    /// <param name="manager"> The object that manages visual elements.</param>
    /// <param name="periodGroups">A <see cref="IEnumerable{IEnumerable{Period}}" /> that determines what intervals can be chosen by user.</param>
    public DPeriodBarButtonEditItem(BarManager manager, params IEnumerable<Period>[] periodGroups)
      : base(manager)
    {
      ImageOptions.SvgImage = new EmbeddedSvgImageResource(Windows.Forms.Properties.Resources.Period).GetSvg();
      PaintStyle = BarItemPaintStyle.CaptionGlyph;

      // With at least one group, a drop-down lists the predefined periods; with none, a click goes
      // straight to the custom range dialog.
      if (periodGroups.Length > 0)
      {
        ActAsDropDown = true;
        ButtonStyle = BarButtonStyle.DropDown;
        this.DropDownControl = new PeriodPopupMenu(manager, this, periodGroups);
      }
      else
      {
        // Manager.Form.FindForm() is called on every click, so the manager must be attached to a
        // control by that time.
        ItemClick += delegate { PeriodSelectorForm.SelectPeriod(this, Manager.Form.FindForm()); };
      }
    }
  }
}
