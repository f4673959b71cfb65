/*
 * Check editor for an include column whose edit value may be a comparison object; checking then
 * toggles that object's IncludeInScript instead of the editor's own state.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using Devart.SytaTor.Compare;

namespace ComparisonUI
{
	internal class CheckEditInclude : CheckEdit
	{
		public override object EditValue
		{
			get
			{
				return base.EditValue;
			}
			set
			{
				base.EditValue = value;
			}
		}

		public override CheckState CheckState
		{
			set
			{
				// Plain values use the base check state. For a comparison object the change is
				// dropped when read-only or not toggleable. Otherwise Checked means included and
				// any other state means excluded. The EditValue reference is unchanged, so the
				// display is refreshed and EditValueChanged is raised by hand.
				SchemaComparisonObject schemaComparisonObject = base.EditValue as SchemaComparisonObject;
				if (schemaComparisonObject == null)
				{
					base.CheckState = value;
				}
				else if (!base.Properties.ReadOnly && schemaComparisonObject.AllowToggleOperation)
				{
					schemaComparisonObject.IncludeInScript = value == CheckState.Checked;
					base.ViewInfo.RefreshDisplayText = true;
					base.ViewInfo.UpdateEditValue();
					OnEditValueChanged();
				}
			}
		}

		protected override EditorClassInfo EditorClassInfo => RepositoryItemCheckEditInclude.EditorInfo;
	}
}
