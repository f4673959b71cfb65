/*
 * Repository item whose data adapter is the limited adapter, created with the current DropDownRows
 * as its cap; MaxRowCount reads and writes that cap on the adapter.
 */
using DevExpress.XtraEditors.ListControls;
using DevExpress.XtraEditors.Repository;

namespace SqlSearchControls
{
    internal class LimitedRepositoryItemLookUpEdit : RepositoryItemLookUpEdit
    {
        public int MaxRowCount
        {
            get => (this.DataAdapter as LimitedLookUpListDataAdapter).MaxRowCount;
            set => (this.DataAdapter as LimitedLookUpListDataAdapter).MaxRowCount = value;
        }
        protected override LookUpListDataAdapter CreateDataAdapter()
        {
            return new LimitedLookUpListDataAdapter(this)
            {
                MaxRowCount = this.DropDownRows
            };
        }
    }
}
