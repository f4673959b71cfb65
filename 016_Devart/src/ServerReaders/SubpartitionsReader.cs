/*
 * Reads the subpartition names of the given schema's tables and adds each one as a member of the
 * partition model with the same table and partition names. The lookup uses FindModelByParent over
 * the combined Partition | Table collection. It passes a position kept across the Read calls and
 * reset by BeforeFetch. The ORDER BY by table, partition position and subpartition position keeps
 * the rows in that order.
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
	/// Subpartitions of the partitions read before, each a member of its partition.
	/// </summary>
	internal class SubpartitionsReader : ServerReaderBase
	{
		private int position;

		public SubpartitionsReader()
			: base("Subpartitions")
		{
		}

		public override string GetQuery(string database)
		{
			return DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT p.table_name, p.partition_name, p.subpartition_name
FROM information_schema.partitions p
WHERE p.table_schema #if(collation)#COLLATE #collation# #endif#= @database AND p.subpartition_name IS NOT NULL
ORDER BY p.table_name, p.partition_ordinal_position, p.subpartition_ordinal_position", ServerInfo);
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			position = 0;
		}

		public override void Read(IDataReader reader)
		{
			IDbObjectModel partition = FindModelByParent(Context.GetCollection(this, DbObjectType.Partition | DbObjectType.Table), GetValue<string>(reader, "table_name"), GetValue<string>(reader, "partition_name"), ref position);
			if (partition == null)
			{
				return;
			}
			MySqlPartitionModel subpartition = new MySqlPartitionModel(new ObjectModelName(Context.NameConverter, GetValue<string>(reader, "subpartition_name")), ParentLocation);
			subpartition.RootUID = partition.RootUID;
			subpartition.ParentUID = partition.UID;
			subpartition.Parent = new DbObjectReference { Name = partition.Name, ObjectType = DbObjectType.Partition, Object = partition };
			// The subpartition is added through the partition's AddMember rather than through
			// AddModel, so it exists only inside its partition.
			partition.AddMember(subpartition);
		}
	}
}
