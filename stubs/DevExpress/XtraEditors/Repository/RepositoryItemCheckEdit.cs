// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit and CheckStyles (DevExpress WinForms is not
// served): the settings of a check editor; a radio style's group index names the editors that exclude each other.
// GetCheckState tells the state an edit value shows (a bool: checked or not; null: grayed, the editor's default NullStyle).
using System.Windows.Forms;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemCheckEdit : BaseRepositoryItemCheckEdit
	{
		public bool AutoHeight { get; set; } = true;

		/// <summary>The check state of the editor changed (before the value is posted).</summary>
		public event System.EventHandler CheckedChanged;

		/// <summary>An editor of these settings was clicked.</summary>
		public event System.EventHandler Click;

		public void RaiseClick(object editor)
		{
			Click?.Invoke(editor, System.EventArgs.Empty);
		}

		/// <summary>Radio makes the box a radio button of the group RadioGroupIndex names.</summary>
		public DevExpress.XtraEditors.Controls.CheckStyles CheckStyle { get; set; }

		public int RadioGroupIndex { get; set; } = -1;

		/// <summary>The edit value that shows the grayed state, where it is allowed.</summary>
		public object ValueGrayed { get; set; }

		/// <summary>Where the check box sits beside the caption.</summary>
		public DevExpress.Utils.HorzAlignment GlyphAlignment { get; set; }

		protected virtual EditorClassInfo EditorClassInfo
		{
			get { return null; }
		}

		public CheckState GetCheckState(object editValue)
		{
			return GetStateByValue(editValue, false);
		}

		protected virtual CheckState GetStateByValue(object editValue, bool checkedAsActive)
		{
			if (editValue is bool value)
				return value ? CheckState.Checked : CheckState.Unchecked;
			return editValue == null ? CheckState.Indeterminate : CheckState.Unchecked;
		}

		/// <summary>An editor of these settings: the editor type its registration names, else a CheckEdit.</summary>
		public BaseEdit CreateEditor()
		{
			return (BaseEdit)System.Activator.CreateInstance(EditorClassInfo?.EditorType ?? typeof(CheckEdit), true);
		}
	}
}
