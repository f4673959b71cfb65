using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The MySQL "Database" dependency builder: a view, routine, trigger or event depends on the tables, views and routines
	/// its CREATE text names (MySqlDefinitionParser's references, an unqualified name taken in the object's own database),
	/// where they are among the given objects; a table depends on the tables its foreign keys reference.
	/// </summary>
	public class MySqlDependencyBuilder : IDependencyBuilder
	{
		private static readonly HashSet<string> SourceKinds = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "View", "Procedure", "Function", "Trigger", "Event" };

		private IDictionary<string, IList<IDbObject>> objects;

		private IServerInformation serverInformation;

		private string[] databases;

		private IDataConnectionSupport connectionSupport;

		public bool UpdateStatusBar { get; set; }

		public IList<Devart.Shell.IError> Warnings { get; } = new List<Devart.Shell.IError>();

		public void Initialize(string[] databases, IDictionary<string, IList<IDbObject>> objects, IDataConnectionSupport connectionSupport, IServerInformation serverInformation, object sourceObjects, object targetObjects)
		{
			this.objects = objects;
			this.serverInformation = serverInformation;
			this.databases = databases;
			this.connectionSupport = connectionSupport;
		}

		public IDictionary<IDbObject, IList<DependencyInfo>> BuildDependencies()
		{
			List<IDbObject> all = objects.Values.SelectMany(list => list).ToList();
			Dictionary<IDbObject, IList<DependencyInfo>> result = new Dictionary<IDbObject, IList<DependencyInfo>>();
			foreach (IDbObject dbObject in all.Where(o => SourceKinds.Contains(o.ObjectType)))
			{
				ScriptSourceConnection connection = new ScriptSourceConnection(dbObject.GetDdlText(null), null) { StartRule = StartParseRule.Script, ServerInformation = serverInformation };
				connection.DefaultOwners[DbObjectType.Database] = dbObject.Owner;
				List<DependencyInfo> dependencies = new List<DependencyInfo>();
				foreach (IDbObjectModel model in new ScriptSupport.MySql.MySqlDefinitionParser(connection).Parse().SelectMany(database => database.Members))
				{
					foreach (IDbObjectReference reference in model.References)
					{
						string database = reference.Parent?.Name ?? dbObject.Owner;
						IDbObject target = all.FirstOrDefault(o => o != dbObject && IsKind(o.ObjectType, reference.ObjectType)
							&& string.Equals(o.Name, reference.Name, StringComparison.OrdinalIgnoreCase) && string.Equals(o.Owner, database, StringComparison.OrdinalIgnoreCase));
						if (target != null && !dependencies.Any(d => d.DependsOn == target))
							dependencies.Add(new DependencyInfo(target) { DbObject = dbObject });
					}
				}
				if (dependencies.Count > 0)
					result[dbObject] = dependencies;
			}
			AddForeignKeyDependencies(all, result);
			return result;
		}

		/// <summary>
		/// Each table of the given databases depends on the tables its foreign keys reference, where they are among the
		/// given objects.
		/// </summary>
		private void AddForeignKeyDependencies(List<IDbObject> all, Dictionary<IDbObject, IList<DependencyInfo>> result)
		{
			if (connectionSupport == null || databases == null)
				return;
			foreach (string database in databases)
			{
				using (System.Data.IDbCommand command = connectionSupport.CreateCommand())
				{
					command.CommandText = "SELECT TABLE_NAME, UNIQUE_CONSTRAINT_SCHEMA, REFERENCED_TABLE_NAME FROM information_schema.REFERENTIAL_CONSTRAINTS WHERE CONSTRAINT_SCHEMA = @schema";
					System.Data.IDbDataParameter parameter = command.CreateParameter();
					parameter.ParameterName = "@schema";
					parameter.Value = database;
					command.Parameters.Add(parameter);
					using (System.Data.IDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							IDbObject table = FindTable(all, database, reader.GetString(0));
							IDbObject target = FindTable(all, reader.GetString(1), reader.GetString(2));
							if (table == null || target == null || table == target)
								continue;
							IList<DependencyInfo> dependencies;
							if (!result.TryGetValue(table, out dependencies))
								result[table] = dependencies = new List<DependencyInfo>();
							if (!dependencies.Any(d => d.DependsOn == target))
								dependencies.Add(new DependencyInfo(target) { DbObject = table });
						}
					}
				}
			}
		}

		private static IDbObject FindTable(List<IDbObject> all, string database, string name)
		{
			return all.FirstOrDefault(o => string.Equals(o.ObjectType, "Table", StringComparison.OrdinalIgnoreCase)
				&& string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase) && string.Equals(o.Owner, database, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// A table reference (or a table source) is a table or a view; a routine reference is a routine of that kind.
		/// </summary>
		private static bool IsKind(string objectType, DbObjectType kind)
		{
			if (kind == DbObjectType.Table || kind == DbObjectType.TableSource)
				return string.Equals(objectType, "Table", StringComparison.OrdinalIgnoreCase) || string.Equals(objectType, "View", StringComparison.OrdinalIgnoreCase);
			return string.Equals(objectType, kind.ToString(), StringComparison.OrdinalIgnoreCase);
		}
	}
}
