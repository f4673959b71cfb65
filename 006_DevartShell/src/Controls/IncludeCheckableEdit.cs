using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The check editor of an ICheckable cell (RepositoryItemCheckableEdit): checking it sets the ICheckable's own state
	/// (one that is not enabled keeps it), and the value changed is told, the value being the same object.
	/// </summary>
	public class IncludeCheckableEdit : CheckEdit
	{
		protected override EditorClassInfo EditorClassInfo
		{
			get { return RepositoryItemCheckableEdit.Info; }
		}

		public override CheckState CheckState
		{
			get { return base.CheckState; }
			set
			{
				ICheckable checkable = EditValue as ICheckable;
				if (checkable == null)
				{
					base.CheckState = value;
					return;
				}
				if (!checkable.Enabled)
					return;
				checkable.CheckState = value;
				ViewInfo.UpdateEditValue();
				OnEditValueChanged();
			}
		}
	}
}
