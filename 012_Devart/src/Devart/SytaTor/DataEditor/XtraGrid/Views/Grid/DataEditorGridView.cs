using Devart.Shell.Controls;

namespace Devart.SytaTor.DataEditor.XtraGrid.Views.Grid
{
	/// <summary>
	/// The data editor's grid view: rows with check boxes, named for its view-info registrator.
	/// </summary>
	public class DataEditorGridView : CheckColumnGridView
	{
		protected override string ViewName
		{
			get { return "DataEditorGridView"; }
		}
	}
}
