/*
 * Filter column collection for a grid view that wraps each grid column in a StringFilterColumn, so
 * columns with a Generic clause class are filtered as strings.
 */
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.FilterEditor;
using DevExpress.XtraGrid.Views.Grid;

namespace SqlSearchControls
{
    internal class StringFilterColumnCollection : ViewFilterColumnCollection
    {
        public StringFilterColumnCollection(GridView view) : base(view)
        {
        }
        protected override FilterColumn CreateFilterColumn(GridColumn column)
        {
            return new StringFilterColumn(column);
        }
    }
}
