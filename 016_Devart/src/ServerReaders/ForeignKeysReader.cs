/*
 * Reads one row per foreign key of the given schema from
 * information_schema.referential_constraints, ordered by table and constraint name. Each row
 * becomes a MySqlForeignKeyModel attached to a table model already in the context's table
 * collection. BeforeFetch resets a search position that every Read of one fetch passes by ref to
 * FindModelByName. Rows whose table is not found are dropped. The referenced table is kept only as
 * a named reference placed in the unique constraint's schema, not as a link to a model.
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
	/// Foreign keys of the database's tables with their rules and the table each refers to; their columns
	/// come from the foreign key column reader.
	/// </summary>
	internal class ForeignKeysReader : ServerReaderBase
	{
		/// <summary>
		/// Search position into the table collection, kept between Read calls of one fetch and set
		/// back to 0 by BeforeFetch.
		/// </summary>
		private int position;

		public ForeignKeysReader()
			: base("Foreign Keys")
		{
		}

		public override string GetQuery(string database)
		{
			return DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT r.table_name, r.constraint_name, r.referenced_table_name, r.unique_constraint_schema, r.delete_rule, r.update_rule
FROM information_schema.referential_constraints r
WHERE r.constraint_schema #if(collation)#COLLATE #collation# #endif#= @database
ORDER BY r.table_name, r.constraint_name", ServerInfo);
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
			MySqlForeignKeyModel foreignKey = new MySqlForeignKeyModel(new ObjectModelName(Context.NameConverter, GetValue<string>(reader, "constraint_name")), ParentLocation)
			{
				DeleteRule = GetValue<string>(reader, "delete_rule"),
				UpdateRule = GetValue<string>(reader, "update_rule")
			};
			foreignKey.RootUID = parent.RootUID;
			foreignKey.ParentUID = parent.UID;
			foreignKey.Parent = new DbObjectReference { Name = table, ObjectType = DbObjectType.Table, Object = parent };
			DbObjectReference target = new DbObjectReference { Name = GetValue<string>(reader, "referenced_table_name"), ObjectType = DbObjectType.Table, Location = ParentLocation, ReferenceType = DbObjectReferenceType.Reference };
			target.Parent = GetReference(GetValue<string>(reader, "unique_constraint_schema"), DbObjectType.Database);
			foreignKey.TargetTable = target;
			AddModel(foreignKey, DbObjectType.Table);
		}
	}
}
