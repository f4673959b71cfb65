/*
 * Lookup data adapter that also acts as a row-count filter, reporting the smaller of its visible
 * row count and MaxRowCount; for example, 50 visible rows with a cap of 7 report 7.
 */
using System;
using DevExpress.XtraEditors.ListControls;
using DevExpress.XtraEditors.Repository;

namespace SqlSearchControls
{
    internal class LimitedLookUpListDataAdapter : LookUpListDataAdapter, ILookUpDataFilter
    {
        public LimitedLookUpListDataAdapter(RepositoryItemLookUpEdit editor) : base(editor)
        {
        }
        public int MaxRowCount { get => this.maxRowCount; set => this.maxRowCount = value; }
        int ILookUpDataFilter.RowCount => Math.Min(base.VisibleCount, MaxRowCount);
        private int maxRowCount;
    }
}
