using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a partition (or, under a partition, a subpartition) of a MySQL table: its VALUES criteria and its engine.
	/// </summary>
	public class MySqlPartitionModel : DbObjectModel
	{
		public MySqlPartitionModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Partition; }
		}

		public IList<string> Criteria { get; } = new List<string>();

		public string PartitionEngine { get; set; }
	}
}
