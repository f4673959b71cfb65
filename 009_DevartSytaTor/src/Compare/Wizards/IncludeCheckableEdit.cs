/*
 * Lets a grid check-box cell show and paint a row value that implements ICheckable.
 * IncludeCheckableItem holds a check state, an enabled flag and the state it was created with.
 * IncludeCheckableEdit reads the box state straight from that item instead of converting the cell
 * value. IncludeCheckableDependencyEditPainter draws the box greyed out when the item is not
 * enabled. The starting state is kept apart from the live one so that a changed but disabled box
 * can be set back later.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using Devart.Shell.Controls;

namespace Devart.SytaTor.Compare.Wizards { 
  internal class IncludeCheckableItem : ICheckable {
    public IncludeCheckableItem(bool include, bool enabled) {
      // A true include gives Checked and false gives Unchecked. This constructor never produces
      // Indeterminate.
      CheckState state = (CheckState)(include ? (int)CheckState.Checked : (int)CheckState.Unchecked);
      CheckState = state;
      // OldState starts equal to CheckState and nothing in this class changes it afterwards.
      OldState = state;
      Enabled = enabled;
    }

    #region ICheckable Members

    private CheckState objectState;
    public CheckState CheckState {
      get { return objectState; }
      set { objectState = value; }
    }

    private bool enabled;
    public bool Enabled {
      get { return enabled; }
      set { enabled = value; }
    }

    #endregion

    private CheckState oldState;
    public CheckState OldState
    {
    	get { return oldState; }
    	set { oldState = value; }
    }

  }
  
  internal class IncludeCheckableEdit : RepositoryItemCheckEdit {
    public static readonly EditorClassInfo IncludeCheckableDependencyEditInfo = new EditorClassInfo("RepositoryItemCheckableDependencyEdit", typeof(Devart.Shell.Controls.IncludeCheckableEdit),
      typeof(Devart.Shell.Controls.RepositoryItemCheckableEdit), typeof(CheckEditViewInfo), new IncludeCheckableDependencyEditPainter(), false);

    /// <summary>
    /// An ICheckable value supplies its own state and allowIndeterminate is ignored. Any other
    /// value, such as a plain bool, falls back to the base conversion.
    /// </summary>
    protected override CheckState GetStateByValue(object value, bool allowIndeterminate) {
      ICheckable item = value as ICheckable;
      if (item != null)
        return item.CheckState;

      return base.GetStateByValue(value, allowIndeterminate);
    }

    protected override EditorClassInfo EditorClassInfo {
      get { return IncludeCheckableDependencyEditInfo; }
    }
  }
  
  internal class IncludeCheckableDependencyEditPainter : CheckEditPainter
  {
    protected override void DrawCheck(ControlGraphicsInfoArgs info)
    {
      CheckEditViewInfo vi = ((CheckEditViewInfo)info.ViewInfo);
      ICheckable item = vi.EditValue as ICheckable;

      if (item != null && ! item.Enabled)
      {
        // Only the drawn object state changes to Disabled. The item's CheckState is left as it is,
        // so a ticked box is still drawn ticked but greyed out.
        vi.CheckInfo.State = ObjectState.Disabled;
      }

      base.DrawCheck(info);
    }
  }
}
