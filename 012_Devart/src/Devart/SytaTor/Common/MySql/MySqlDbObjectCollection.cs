using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The children of one type under a MySQL table or view: columns (information_schema.columns), indexes (SHOW INDEX)
	/// or triggers (information_schema.triggers), read by CreateChildren.
	/// </summary>
	public class MySqlDbObjectCollection : IDbObjectCollection
	{
		private readonly MySqlDbObject owner;
		private readonly string objectType;
		private readonly List<string> names = new List<string>();

		public MySqlDbObjectCollection(MySqlDbObject owner, string objectType)
		{
			this.owner = owner;
			this.objectType = objectType;
		}

		/// <summary>
		/// The child of that name (names compare as the server shows them, ignoring case); null where there is none.
		/// </summary>
		public IDbObject this[string name]
		{
			get
			{
				string found = names.Find(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
				return found == null ? null : new MySqlDbObject(owner.ConnectionSupport, owner.Owner, found, objectType, owner);
			}
		}

		public void CreateChildren(object criteria, object restrictions, bool forceRefresh, SchemaType schemaType, CancellationToken cancellationToken)
		{
			names.Clear();
			string query;
			int nameColumn = 0;
			switch (objectType)
			{
				case "Column":
					query = "SELECT column_name FROM information_schema.columns WHERE table_schema = @schema AND table_name = @name ORDER BY ordinal_position";
					break;
				case "Trigger":
					query = "SELECT trigger_name FROM information_schema.triggers WHERE event_object_schema = @schema AND event_object_table = @name";
					break;
				case "Index":
				case "Primary":
					// An identifier: SHOW INDEX takes no parameters; FullName is back-quoted.
					query = "SHOW INDEX FROM " + owner.FullName;
					nameColumn = 2;
					break;
				default:
					return;
			}
			IDataConnectionSupport connectionSupport = owner.ConnectionSupport;
			if (!connectionSupport.IsOpen)
				connectionSupport.Open();
			using (IDbCommand command = connectionSupport.CreateCommand())
			{
				command.CommandText = query;
				if (nameColumn == 0)
				{
					AddParameter(command, "@schema", owner.Owner);
					AddParameter(command, "@name", owner.Name);
				}
				using (IDataReader reader = command.ExecuteReader())
				{
					while (reader.Read() && !cancellationToken.IsCancellationRequested)
					{
						string name = MySqlDbObjectUtils.GetStringFromReader(reader, nameColumn, connectionSupport);
						if (name != null && !names.Contains(name))
							names.Add(name);
					}
				}
			}
		}

		private static void AddParameter(IDbCommand command, string name, string value)
		{
			IDbDataParameter parameter = command.CreateParameter();
			parameter.ParameterName = name;
			parameter.Value = value;
			command.Parameters.Add(parameter);
		}
	}
}
