using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;

namespace ServerReaders
{
	/// <summary>
	/// The columns of the indexes read before, in their order in each index (and of the keys they back), as
	/// references to the columns of the index's table.
	/// </summary>
	internal class IndexColumnsReader : ServerReaderBase
	{
		private readonly DbObjectType parentType;

		private int position;

		public IndexColumnsReader(DbObjectType parentType)
			: base(string.Format("Index Columns of {0}", parentType))
		{
			this.parentType = parentType;
		}

		public override string GetQuery(string database)
		{
			return DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT s.table_name, s.index_name, s.column_name
FROM information_schema.statistics s
WHERE s.table_schema #if(collation)#COLLATE #collation# #endif#= @database
ORDER BY s.table_name, s.index_name, s.seq_in_index", ServerInfo);
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			position = 0;
		}

		public override void Read(IDataReader reader)
		{
			string table = GetValue<string>(reader, "table_name");
			MySqlIndexModel index = FindModelByParent(Context.GetCollection(this, DbObjectType.Index | parentType), table, GetValue<string>(reader, "index_name"), ref position) as MySqlIndexModel;
			if (index != null)
			{
				string column = GetValue<string>(reader, "column_name");
				index.Columns.Add(new DbObjectReference { Name = column, ObjectType = DbObjectType.Column, Location = ParentLocation, Parent = index.Parent });
				// The key the index backs has the same columns.
				(index.RelatedKey?.Object as UniqueKeyModel)?.Columns.Add(new DbObjectReference { Name = column, ObjectType = DbObjectType.Column, Location = ParentLocation, Parent = index.Parent });
			}
		}
	}
}
