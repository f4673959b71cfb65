using DevExpress.XtraGrid.Columns;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The check box of a check column's header: it checks or clears every row.
	/// </summary>
	public class HeaderCheckController : BaseCheckController
	{
		public HeaderCheckController(CheckColumnGridView view, GridColumn column)
			: base(view, column)
		{
		}
	}
}
