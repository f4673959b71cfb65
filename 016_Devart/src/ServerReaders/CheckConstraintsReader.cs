/*
 * Reads the check constraints of one database and attaches each to its table model. The query is
 * chosen by server type, and rows whose table is not among the read tables are skipped.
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
	/// Check constraints of the database's tables with the expression each checks. MariaDB names a constraint
	/// within its table (information_schema.check_constraints has the table); MySQL within the database (the
	/// table comes from table_constraints).
	/// </summary>
	internal class CheckConstraintsReader : ServerReaderBase
	{
		/// <summary>
		/// Search position in the table collection; it is passed by reference to FindModelByName
		/// for each row and reset at the start of every fetch.
		/// </summary>
		private int position;

		public CheckConstraintsReader()
			: base("Check Constraints")
		{
		}

		public override string GetQuery(string database)
		{
			// Server info that is null, or that is not MySqlServerInformation, gets the MySQL
			// query below.
			if ((ServerInfo as MySqlServerInformation)?.ServerType == MySqlServerType.MariaDB)
			{
				// The #if(collation)# markers form a template that
				// EnsureCorrectDescribingCollation resolves against ServerInfo before the query
				// runs.
				return DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT c.table_name, c.constraint_name, c.check_clause
FROM information_schema.check_constraints c
WHERE c.constraint_schema #if(collation)#COLLATE #collation# #endif#= @database
ORDER BY c.table_name, c.constraint_name", ServerInfo);
			}
			// Joining on both schema and constraint name pairs each check clause with the table
			// that table_constraints gives it.
			return DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT t.table_name, c.constraint_name, c.check_clause
FROM information_schema.table_constraints t
JOIN information_schema.check_constraints c ON c.constraint_schema = t.constraint_schema AND c.constraint_name = t.constraint_name
WHERE t.constraint_type = 'CHECK' AND t.constraint_schema #if(collation)#COLLATE #collation# #endif#= @database
ORDER BY t.table_name, c.constraint_name", ServerInfo);
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			// Both queries sort rows by table name, and this reset keeps one fetch's position from
			// carrying into the next.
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
			MySqlCheckConstraintModel constraint = new MySqlCheckConstraintModel(new ObjectModelName(Context.NameConverter, GetValue<string>(reader, "constraint_name")), ParentLocation)
			{
				LogicalExpression = GetValue<string>(reader, "check_clause")
			};
			constraint.RootUID = parent.RootUID;
			constraint.ParentUID = parent.UID;
			constraint.Parent = new DbObjectReference { Name = table, ObjectType = DbObjectType.Table, Object = parent };
			AddModel(constraint, DbObjectType.Table);
		}
	}
}
