/*
 * Ties the include check editor, its view info and its painter into one repository item, and
 * derives the check state from a comparison object.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using Devart.SytaTor.Compare;

namespace ComparisonUI
{
	internal class RepositoryItemCheckEditInclude : RepositoryItemCheckEdit
	{
		/// <summary>
		/// A single painter instance, created once here, serves every editor of this kind.
		/// </summary>
		public static readonly EditorClassInfo EditorInfo = new EditorClassInfo("RepositoryItemCheckEditInclude", typeof(CheckEditInclude), typeof(RepositoryItemCheckEditInclude), typeof(CheckEditViewInfo), new CheckEditIncludePainter(), false);

		protected override EditorClassInfo EditorClassInfo
		{
			get
			{
				return EditorInfo;
			}
		}

		/// <summary>
		/// For comparison objects the state is only Checked or Unchecked, taken from
		/// IncludeInScript, so the box is never indeterminate; any other value uses the base rules.
		/// </summary>
		protected override CheckState GetStateByValue(object editValue, bool checkedAsActive)
		{
			SchemaComparisonObject schemaComparisonObject = editValue as SchemaComparisonObject;
			if (schemaComparisonObject == null)
			{
				return base.GetStateByValue(editValue, checkedAsActive);
			}
			if (!schemaComparisonObject.IncludeInScript)
			{
				return CheckState.Unchecked;
			}
			return CheckState.Checked;
		}
	}
}
