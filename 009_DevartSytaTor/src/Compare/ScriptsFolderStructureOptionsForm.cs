/*
 * Wraps the folder-structure options control in a resizable dialog that edits a copy of the given
 * data model. The constructor copies the model's values into the control's entries, and only OK
 * copies them back, so Cancel leaves the model unchanged.
 */
using System;
using Devart.Shell;
using Devart.Shell.Controls;
using System.Drawing;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.Interfaces;
using Devart.ComponentModel.Data;
using Devart.Windows;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.XtraGrid.Views.Grid;


namespace Devart.SytaTor.Compare
{
  public class ScriptsFolderStructureOptionsForm : SizeableDialog
  {
    private readonly ScriptFolderEntriesDataModel dataModel;
    public ScriptsFolderStructureOptionsForm(IIocContainer container, ScriptFolderEntriesDataModel dataModel)
    {
      this.dataModel = dataModel;
      var tlpStructure = new DTableLayoutPanel
      {
        Name = "tlpStructure", 
        RowCount = 2, 
        Padding = Paddings.DefaultPadding
      };
      tlpStructure.SuspendLayout();
      // Column 0 takes all spare width, which pushes the two buttons in columns 1 and 2 to the
      // right. Row 0 holds the options control and takes all spare height.
      tlpStructure.InitColumnStyles(3, new ValueTuple<int, ColumnStyle>[] { 
        new ValueTuple<int, ColumnStyle>(0, new ColumnStyle(SizeType.Percent, 100))
      });
      tlpStructure.InitRowStyles(2, new ValueTuple<int, RowStyle>[] {
        new ValueTuple<int, RowStyle>(0, new RowStyle(SizeType.Percent, 100))
      });

      var ssfsOptionsControl = new ScriptsFolderStructureOptionsControl(container);
      ssfsOptionsControl.ViewModel.Entries.FillFrom(this.dataModel);
      tlpStructure.SetColumnSpan(ssfsOptionsControl, 3);
      tlpStructure.Controls.Add(ssfsOptionsControl, 0, 0);

      var btOk = new DSimpleButton
      {
        Name = "btOk", 
        DialogResult = DialogResult.OK, 
        Text = CompareRes.ScriptsFolderStructureOptionsForm_btOk_Text
      };
      // Runs before the dialog closes with OK, writing the edited entries into the caller's data
      // model.
      btOk.Click += (sender, e) =>
        {
          this.dataModel.FillFrom(ssfsOptionsControl.ViewModel.Entries);
        };

      var btCancel = new DSimpleButton
      {
        Name = "btCancel", 
        DialogResult = DialogResult.Cancel, 
        Text = CompareRes.ScriptsFolderStructureOptionsForm_btCancel_Text
      };
      tlpStructure.Controls.Add(btOk, 1, 1);
      tlpStructure.Controls.Add(btCancel, 2, 1);
      tlpStructure.ResumeLayout(false);

      this.Controls.Add(tlpStructure);
      this.AcceptButton = btOk;
      this.CancelButton = btCancel;
      // The minimum size is captured at a 512 by 384 client area, then the dialog opens larger at
      // 800 by 600.
      this.ClientSize = new Size(512, 384);
      this.MinimumSize = this.Size;
      this.ClientSize = new Size(800, 600);
      this.Name = "ScriptsFolderStructureOptionsForm";
      this.Text = CompareRes.ScriptsFolderStructureOptionsForm_this_Text;
    }
  }
}
