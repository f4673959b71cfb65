using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// The side of a static-data pair that has no data: the other side's table (its columns and key) without rows,
    /// so the pair is still compared row by row (every row on one side only).
    /// </summary>
    internal class NullDataDbTable : TableRecords
    {
        public NullDataDbTable(TableRecords table)
            : base(table.TableName, table.Columns, table.KeyColumns)
        {
        }

        public override string ObjectType
        {
            get { return "NullDataDbTable"; }
        }
    }
}
