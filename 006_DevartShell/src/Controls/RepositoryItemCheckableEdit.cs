using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The grid editor of a cell whose value is an ICheckable (its check state and whether it may change).
	/// </summary>
	public class RepositoryItemCheckableEdit : RepositoryItemCheckEdit
	{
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
