/*
 * Reads the indexes of the given schema from information_schema.statistics, collapsed to one row
 * per table and index, and attaches each as a MySqlIndexModel to a table read before. A unique
 * index also gets a MySqlUniqueKeyModel, which the index refers to through RelatedKey, and the
 * index named PRIMARY becomes the table's PrimaryKey. BeforeFetch resets the table search position
 * that the Read calls of one fetch share. Indexes of unknown tables are dropped.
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
	/// Indexes of the database's tables (information_schema.statistics), each under its table and in its list of
	/// indexes; a unique index backs a unique key, the one named PRIMARY the table's primary key. Their columns
	/// come from the index column reader.
	/// </summary>
	internal class IndexesReader : ServerReaderBase
	{
		private int position;

		public IndexesReader()
			: base("Indexes")
		{
		}

		public override string GetQuery(string database)
		{
			// statistics has one row per indexed column, so the GROUP BY gives one row per index,
			// and MIN picks a single value for each per-index attribute.
			return DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT s.table_name, s.index_name, MIN(s.non_unique) AS non_unique, MIN(s.index_type) AS index_type, MIN(s.index_comment) AS index_comment
FROM information_schema.statistics s
WHERE s.table_schema #if(collation)#COLLATE #collation# #endif#= @database
GROUP BY s.table_name, s.index_name
ORDER BY s.table_name, s.index_name", ServerInfo);
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			position = 0;
		}

		public override void Read(IDataReader reader)
		{
			string table = GetValue<string>(reader, "table_name");
			IDbObjectModel parent = FindModelByName(Context.GetCollection(this, DbObjectType.Table), table, ref position);
			if (parent == null)
			{
				return;
			}
			MySqlIndexModel index = new MySqlIndexModel(new ObjectModelName(Context.NameConverter, GetValue<string>(reader, "index_name")), ParentLocation)
			{
				IsUnique = GetValue<long>(reader, "non_unique") == 0,
				Description = GetValue<string>(reader, "index_comment")
			};
			string indexType = GetValue<string>(reader, "index_type");
			// The flags combine: a unique FULLTEXT index gets Unique | Fulltext, and a non-unique
			// BTREE index gets None.
			index.IndexType = (index.IsUnique ? MySqlIndexModificatorType.Unique : MySqlIndexModificatorType.None)
				| (indexType == "FULLTEXT" ? MySqlIndexModificatorType.Fulltext : indexType == "SPATIAL" ? MySqlIndexModificatorType.Spatial : MySqlIndexModificatorType.None);
			index.RootUID = parent.RootUID;
			index.ParentUID = parent.UID;
			index.Parent = new DbObjectReference { Name = table, ObjectType = DbObjectType.Table, Object = parent };
			TableModel tableModel = parent as TableModel;
			if (index.IsUnique)
			{
				MySqlUniqueKeyModel key = new MySqlUniqueKeyModel(new ObjectModelName(Context.NameConverter, index.Name), ParentLocation) { IsPrimary = index.Name == "PRIMARY", Parent = index.Parent };
				index.RelatedKey = new DbObjectReference { Name = key.Name, ObjectType = key.Type, Object = key };
				if (key.IsPrimary && tableModel != null)
				{
					tableModel.PrimaryKey = key;
				}
			}
			// When the parent is not a TableModel, the index is still added as a model, but no
			// table lists it and no primary key is set.
			tableModel?.Indexes.Add(index);
			AddModel(index, DbObjectType.Table);
		}
	}
}
