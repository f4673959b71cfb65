using System;
using System.Drawing;
using System.Windows.Forms;
using Devart.ComponentModel.Data;

namespace Devart.Windows.Forms
{
  /// <summary>
  /// Dialog for a custom period: two dates; OK writes the period to the editor's EditValue.
  /// </summary>
  public class PeriodSelectorForm : Form
  {
    private readonly DateTimePicker startPicker = new DateTimePicker { Dock = DockStyle.Top };
    private readonly DateTimePicker endPicker = new DateTimePicker { Dock = DockStyle.Top };

    public PeriodSelectorForm()
    {
      Text = Properties.Resources.CustomRangePopupItem;
      FormBorderStyle = FormBorderStyle.FixedDialog;
      StartPosition = FormStartPosition.CenterParent;
      MinimizeBox = false;
      MaximizeBox = false;
      ClientSize = new Size(260, 100);
      Padding = Paddings.DefaultPadding;
      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
      var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      Controls.Add(ok);
      Controls.Add(endPicker);
      Controls.Add(startPicker);
      AcceptButton = ok;
      CancelButton = cancel;
    }

    public Period Period
    {
      get { return new Period(null, startPicker.Value.Date, endPicker.Value.Date); }
      set
      {
        if (value == null)
          return;
        startPicker.Value = value.Start;
        endPicker.Value = value.End;
      }
    }

    /// <summary>
    /// Shows the dialog over the owner, starting from the editor's period; OK sets the editor's value.
    /// </summary>
    public static void SelectPeriod(IEditor editor, IWin32Window owner)
    {
      using (var form = new PeriodSelectorForm())
      {
        form.Period = editor.EditValue as Period ?? new Period(null, DateTime.Today.AddDays(-7), DateTime.Today);
        if (form.ShowDialog(owner) == DialogResult.OK)
          editor.EditValue = form.Period;
      }
    }
  }
}
