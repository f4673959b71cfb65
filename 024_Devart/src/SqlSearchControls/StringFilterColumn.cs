/*
 * Grid filter column that reports the String clause class wherever the base reports Generic, so
 * such columns get string clauses; every other clause class passes through unchanged.
 */
using DevExpress.Data.Filtering.Helpers;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.FilterEditor;

namespace SqlSearchControls
{
    internal class StringFilterColumn : GridFilterColumn
    {
        public StringFilterColumn(GridColumn column) : base(column)
        {
        }
        public override FilterColumnClauseClass ClauseClass
        {
            get
            {
                FilterColumnClauseClass clauseClass = base.ClauseClass;
                if (clauseClass == FilterColumnClauseClass.Generic)
                {
                    return FilterColumnClauseClass.String;
                }
                return clauseClass;
            }
        }
    }
}
