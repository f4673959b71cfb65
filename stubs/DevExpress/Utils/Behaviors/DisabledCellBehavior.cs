// Stand-in for DevExpress.Utils.Behaviors.Common.DisabledCellBehavior (DevExpress WinForms is not served): asks, as a
// grid view's cell editor is about to open, whether the cell is disabled (ProcessingCell), and keeps it closed if so.
using System;
using System.ComponentModel;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.Utils.Behaviors.Common
{
	public class DisabledCellBehavior : Behavior
	{
		public event EventHandler<ProcessCellEventArgs> ProcessingCell;

		/// <summary>Whether the cell of the record (the data source's row index) and field is disabled.</summary>
		public bool IsDisabled(int recordId, string fieldName)
		{
			ProcessCellEventArgs e = new ProcessCellEventArgs(recordId) { FieldName = fieldName };
			ProcessingCell?.Invoke(this, e);
			return e.Disabled;
		}

		protected override void OnAttach()
		{
			if (Target is GridView view)
				view.ShowingEditor += OnShowingEditor;
		}

		protected override void OnDetach()
		{
			if (Target is GridView view)
				view.ShowingEditor -= OnShowingEditor;
		}

		private void OnShowingEditor(object sender, CancelEventArgs e)
		{
			GridView view = (GridView)sender;
			if (view.FocusedColumn != null && IsDisabled(view.GetFocusedDataSourceRowIndex(), view.FocusedColumn.FieldName))
				e.Cancel = true;
		}
	}
}
