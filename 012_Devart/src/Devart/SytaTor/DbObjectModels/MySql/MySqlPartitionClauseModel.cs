using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The PARTITION BY clause of a MySQL table: its kind and expression, the number of partitions when only counted (PARTITIONS n), the partitions it names, and its SUBPARTITION BY clause.
	/// </summary>
	public class MySqlPartitionClauseModel : object
	{
		public string PartitionType { get; set; }

		public IList<string> Expression { get; } = new List<string>();

		public int Number { get; set; }

		public IList<MySqlPartitionModel> Partitions { get; } = new List<MySqlPartitionModel>();

		public MySqlPartitionClauseModel SubPartition { get; set; }
	}
}
