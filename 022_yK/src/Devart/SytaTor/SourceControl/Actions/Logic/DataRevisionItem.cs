using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// A row of the changes list for a static-data table: its rows in the database (the comparison's source) against
    /// its data script in the working copy (the target). The state is the table's as the data comparison placed it:
    /// on one side only, or changed.
    /// </summary>
    internal class DataRevisionItem : SourceControlRevisionItem
    {
        private readonly SourceControlComparisonState state;

        /// <param name="sourceDataSource">The database's rows the item was compared with; null: read afresh when synchronized.</param>
        /// <param name="targetDataSource">The working copy's rows; null: read afresh.</param>
        public DataRevisionItem(IComparisonObject comparisonObject, SourceControlComparisonState state, TableRecords sourceDataSource, TableRecords targetDataSource)
            : base(comparisonObject)
        {
            this.state = state;
            SourceDataSource = sourceDataSource;
            TargetDataSource = targetDataSource;
        }

        public DataComparisonObject ComparedData
        {
            get { return (DataComparisonObject)ComparisonObject; }
        }

        public override SourceControlComparisonState State
        {
            get { return state; }
        }

        public TableRecords SourceDataSource { get; set; }

        public TableRecords TargetDataSource { get; set; }

        /// <summary>
        /// The database's rows; null when the database holds the table as no static data.
        /// </summary>
        public TableRecords DatabaseRecords
        {
            get { return ComparedData.Source is NullDataDbTable ? null : ComparedData.Source; }
        }

        /// <summary>
        /// The working copy's rows; null when it has no data script of the table.
        /// </summary>
        public TableRecords WorkingCopyRecords
        {
            get { return ComparedData.Target is NullDataDbTable ? null : ComparedData.Target; }
        }
    }
}
