/*
 * Reads one row per named partition of the given schema's tables. The first row seen for a table
 * builds that table's MySqlPartitionClauseModel, and every row adds a MySqlPartitionModel to that
 * clause. Rows come ordered by table and partition position. The table is found through a position
 * kept across the Read calls of one fetch and reset by BeforeFetch. Subpartitions are only counted
 * here, not built as models.
 */
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;

namespace ServerReaders
{
	/// <summary>
	/// Partitions of the database's partitioned tables (information_schema.partitions): the table gets its
	/// partition clause (method, expression, and the subpartition clause when there is one), each
	/// partition is listed in it by name with its VALUES criteria and the table's engine (the clause's Number
	/// stays 0: it counts the partitions of a PARTITIONS n clause, which the documentation lists unnamed).
	/// </summary>
	internal class PartitionsReader : ServerReaderBase
	{
		private int position;

		public PartitionsReader()
			: base("Partitions")
		{
		}

		public override string GetQuery(string database)
		{
			// partitions has one row per subpartition, so grouping by partition gives one row per
			// partition, and COUNT(subpartition_name) gives its subpartitions. For a partition
			// with no subpartitions the count is 0, because COUNT skips NULLs. The partition_name
			// filter drops the single NULL row that a non-partitioned table has.
			return DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT p.table_name, p.partition_name, p.partition_method, p.partition_expression, p.partition_description, p.partition_comment,
  MIN(p.subpartition_method) AS subpartition_method, MIN(p.subpartition_expression) AS subpartition_expression, COUNT(p.subpartition_name) AS subpartitions
FROM information_schema.partitions p
WHERE p.table_schema #if(collation)#COLLATE #collation# #endif#= @database AND p.partition_name IS NOT NULL
GROUP BY p.table_name, p.partition_name, p.partition_method, p.partition_expression, p.partition_description, p.partition_comment, p.partition_ordinal_position
ORDER BY p.table_name, p.partition_ordinal_position", ServerInfo);
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			position = 0;
		}

		public override void Read(IDataReader reader)
		{
			string tableName = GetValue<string>(reader, "table_name");
			// The as cast gives null for a table model that is not a MySqlTableModel, and such
			// rows are dropped like unknown tables.
			MySqlTableModel table = FindModelByName(Context.GetCollection(this, DbObjectType.Table), tableName, ref position) as MySqlTableModel;
			if (table == null)
			{
				return;
			}
			// Only a table's first row creates the clause, so the subpartition Number is the count
			// of that first partition. For example, 2 partitions with 3 subpartitions each give
			// Number 3.
			if (table.PartitionClause == null)
			{
				table.PartitionClause = new MySqlPartitionClauseModel { PartitionType = GetValue<string>(reader, "partition_method") };
				AddExpression(table.PartitionClause, GetValue<string>(reader, "partition_expression"));
				string subpartitionType = GetValue<string>(reader, "subpartition_method");
				if (!string.IsNullOrEmpty(subpartitionType))
				{
					table.PartitionClause.SubPartition = new MySqlPartitionClauseModel { PartitionType = subpartitionType, Number = (int)GetValue<long>(reader, "subpartitions") };
					AddExpression(table.PartitionClause.SubPartition, GetValue<string>(reader, "subpartition_expression"));
				}
			}
			MySqlPartitionModel partition = new MySqlPartitionModel(new ObjectModelName(Context.NameConverter, GetValue<string>(reader, "partition_name")), ParentLocation);
			string criteria = GetValue<string>(reader, "partition_description");
			if (!string.IsNullOrEmpty(criteria))
			{
				partition.Criteria.Add(criteria);
			}
			partition.Description = GetValue<string>(reader, "partition_comment");
			partition.PartitionEngine = table.Engine;
			partition.RootUID = table.RootUID;
			partition.ParentUID = table.UID;
			partition.Parent = new DbObjectReference { Name = tableName, ObjectType = DbObjectType.Table, Object = table };
			table.PartitionClause.Partitions.Add(partition);
			AddModel(partition, DbObjectType.Table);
		}

		private static void AddExpression(MySqlPartitionClauseModel clause, string expression)
		{
			if (!string.IsNullOrEmpty(expression))
			{
				clause.Expression.Add(expression);
			}
		}
	}
}
