/*
 * Grid view for search results that builds its filter columns from StringFilterColumnCollection,
 * so columns whose clause class is Generic are filtered with string clauses.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraGrid.Views.Grid;
using Devart.Windows.Forms.XtraGrid.Views.Grid;
using SqlSearchControls;

namespace Devart.SytaTor.SqlSearch.Controls
{
	internal class SearchResultGridView : DGridView
	{
		protected override FilterColumnCollection CreateFilterColumnCollection()
		{
			return new StringFilterColumnCollection(this);
		}
	}
}
