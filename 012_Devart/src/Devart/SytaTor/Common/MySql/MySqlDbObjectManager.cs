/*
 * Builds MySqlDbObject instances for one connection from names. CreateObjectByType splits a
 * possibly back-quoted "database.name" with SplitName and uses the connection's current database
 * when no database part is given. GetObject turns a "Type:rest" id back into a CreateObjectByType
 * call.
 */
namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Makes the objects of one MySQL connection by name.
	/// </summary>
	public class MySqlDbObjectManager : IDbObjectManager
	{
		private readonly IDataConnectionSupport connectionSupport;

		public MySqlDbObjectManager(IDataConnectionSupport connectionSupport)
		{
			this.connectionSupport = connectionSupport;
		}

		public IDbObject FindDatabase(string name)
		{
			// The name must match an entry of the list exactly, by default string equality; the
			// database object's owner and name are both that name.
			return connectionSupport.GetDatabaseNames(true).Contains(name) ? new MySqlDbObject(connectionSupport, name, name, "Database") : null;
		}

		/// <summary>
		/// fullName is "database.name" (parts may be back-quoted); with describe the definition is read at
		/// once, and a missing object gives NotExistedException.
		/// </summary>
		public IDbObject CreateObjectByType(string fullName, bool validate, bool describe, bool useCache, string objectType)
		{
			string[] parts = SplitName(fullName);
			// With three or more parts, the first is the database and the last is the name, so
			// "a.b.c" gives database a and name c.
			MySqlDbObject result = parts.Length >= 2
				? new MySqlDbObject(connectionSupport, parts[0], parts[parts.Length - 1], objectType)
				: new MySqlDbObject(connectionSupport, connectionSupport.Database, parts[0], objectType);
			if (describe)
			{
				result.Describe(true);
			}
			return result;
		}

		public string GetObjectId(IDbObject dbObject)
		{
			return dbObject.GetObjectId();
		}

		/// <summary>
		/// The key is an object's GetObjectId: "Type:database.name".
		/// </summary>
		public IDbObject GetObject(object objectId)
		{
			string id = objectId as string;
			int colon = id == null ? -1 : id.IndexOf(':');
			// A missing, leading or trailing colon gives null; "Table:db.t" gives type "Table" and
			// name "db.t".
			if (colon <= 0 || colon == id.Length - 1)
				return null;
			return CreateObjectByType(id.Substring(colon + 1), false, false, true, id.Substring(0, colon));
		}

		private static string[] SplitName(string fullName)
		{
			var parts = new System.Collections.Generic.List<string>();
			var current = new System.Text.StringBuilder();
			bool quoted = false;
			for (int i = 0; i < fullName.Length; i++)
			{
				char ch = fullName[i];
				if (ch == '`')
				{
					// Inside quotes, a doubled back-quote is one literal back-quote, so `a``b`.c
					// gives "a`b" and "c".
					if (quoted && i + 1 < fullName.Length && fullName[i + 1] == '`')
					{
						current.Append('`');
						i++;
						continue;
					}
					quoted = !quoted;
					continue;
				}
				if (ch == '.' && !quoted)
				{
					parts.Add(current.ToString());
					current.Clear();
					continue;
				}
				current.Append(ch);
			}
			// The last part is added after the loop, so a trailing dot yields an empty last part.
			parts.Add(current.ToString());
			return parts.ToArray();
		}
	}
}
