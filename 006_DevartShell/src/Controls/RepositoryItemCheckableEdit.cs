using System.Windows.Forms;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The grid editor of a cell whose value is an ICheckable (its check state and whether it may change).
	/// </summary>
	public class RepositoryItemCheckableEdit : RepositoryItemCheckEdit
	{
		/// <summary>
		/// Its editor is IncludeCheckableEdit, which checks the cell's ICheckable itself.
		/// </summary>
		public static readonly EditorClassInfo Info = new EditorClassInfo("RepositoryItemCheckableEdit", typeof(IncludeCheckableEdit), typeof(RepositoryItemCheckableEdit), typeof(CheckEditViewInfo), new CheckEditPainter(), false);

		protected override EditorClassInfo EditorClassInfo
		{
			get { return Info; }
		}

		/// <summary>
		/// A cell's ICheckable shows its own state.
		/// </summary>
		protected override CheckState GetStateByValue(object editValue, bool checkedAsActive)
		{
			ICheckable checkable = editValue as ICheckable;
			return checkable != null ? checkable.CheckState : base.GetStateByValue(editValue, checkedAsActive);
		}
	}
}
