using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The check box of a column header or a group row of a CheckColumnGridView: the counts of its rows by check and the
	/// state they give it; a toggle hands it to the view.
	/// </summary>
	public class BaseCheckController
	{
		public BaseCheckController(CheckColumnGridView view, GridColumn column)
		{
			View = view;
			Column = column;
		}

		public CheckColumnGridView View { get; }

		public GridColumn Column { get; }

		public CheckState State { get; set; }

		public ObjectState ObjectState { get; set; }

		public long TotalCount { get; set; }

		public long CheckedCount { get; set; }

		public long UncheckedCount { get; set; }

		public void Reset()
		{
			TotalCount = CheckedCount = UncheckedCount = 0;
		}

		/// <summary>
		/// All rows checked is Checked, none is Unchecked, some is Indeterminate; with no rows it is disabled.
		/// </summary>
		public void UpdateState()
		{
			ObjectState = TotalCount == 0 ? ObjectState.Disabled : ObjectState.Normal;
			if (TotalCount > 0 && CheckedCount == TotalCount)
				State = CheckState.Checked;
			else if (CheckedCount == 0)
				State = CheckState.Unchecked;
			else
				State = CheckState.Indeterminate;
		}

		public void Toggle()
		{
			View.ToggleCheckController(this);
		}
	}
}
