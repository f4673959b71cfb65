using DevExpress.XtraEditors;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The check editor of an ICheckable cell (RepositoryItemCheckableEdit).
	/// </summary>
	public class IncludeCheckableEdit : CheckEdit
	{
	}
}
