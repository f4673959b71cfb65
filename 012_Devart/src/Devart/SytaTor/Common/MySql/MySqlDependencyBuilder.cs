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
	/// where they are among the given objects.
	/// </summary>
	public class MySqlDependencyBuilder : IDependencyBuilder
	{
		private static readonly HashSet<string> SourceKinds = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "View", "Procedure", "Function", "Trigger", "Event" };

		private IDictionary<string, IList<IDbObject>> objects;

		private IServerInformation serverInformation;

		public bool UpdateStatusBar { get; set; }

		public IList<Devart.Shell.IError> Warnings { get; } = new List<Devart.Shell.IError>();

		public void Initialize(string[] databases, IDictionary<string, IList<IDbObject>> objects, IDataConnectionSupport connectionSupport, IServerInformation serverInformation, object sourceObjects, object targetObjects)
		{
			this.objects = objects;
			this.serverInformation = serverInformation;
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
			return result;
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
