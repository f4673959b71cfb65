using Devart.Shell.Controls;

namespace Devart.SytaTor.DataEditor.XtraGrid.Views.Grid
{
	/// <summary>
	/// The data editor's grid view: rows with check boxes, named for its view-info registrator.
	/// </summary>
	public class DataEditorGridView : CustomGridView
	{
		/// <summary>
		/// Columns are fitted to their content when populated, until the user sizes one by hand.
		/// </summary>
		public bool EnableBestFitColumns { get; set; } = true;

		protected override void OnPopulateColumns()
		{
			base.OnPopulateColumns();
			if (EnableBestFitColumns && Columns.Count > 0)
				BestFitColumns();
		}

		protected override string ViewName
		{
			get { return "DataEditorGridView"; }
		}
	}
}
