using DevExpress.XtraEditors.Repository;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The grid editor of a cell whose value is an ICheckable (its check state and whether it may change).
	/// </summary>
	public class RepositoryItemCheckableEdit : RepositoryItemCheckEdit
	{
	}
}
