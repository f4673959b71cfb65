/*
 * Reads the events of one database and adds each one as an event model whose parent is the
 * database root model.
 */
using System;
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;

namespace ServerReaders
{
	/// <summary>
	/// The database's events (information_schema.events): definer, state, schedule (once at a time, or
	/// every interval between start and end), completion, comment and dates.
	/// </summary>
	internal class EventsReader : ServerReaderBase
	{
		public EventsReader()
			: base("Events")
		{
		}

		public override string GetQuery(string database)
		{
			return DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT e.event_name, e.definer, e.status, e.event_type, e.execute_at, e.interval_value, e.interval_field, e.starts, e.ends,
  e.on_completion, e.event_comment, e.sql_mode, e.created, e.last_altered
FROM information_schema.events e
WHERE e.event_schema #if(collation)#COLLATE #collation# #endif#= @database
ORDER BY e.event_name", ServerInfo);
		}

		public override void Read(IDataReader reader)
		{
			// Every event hangs off the database root, which supplies both the RootUID and the
			// ParentUID set below.
			IDbObjectModel database = Context.GetRootModel(DbObjectType.Database);
			MySqlEventModel model = new MySqlEventModel(new ObjectModelName(Context.NameConverter, GetValue<string>(reader, "event_name")), ParentLocation)
			{
				// The flags are derived from exact text: IsRecurrent is set only for event_type
				// RECURRING, and IsDropOnCompletion only for on_completion NOT PRESERVE; any other
				// value leaves them false. execute_at, starts and ends are read as nullable dates,
				// unlike created and last_altered. interval_value stays text, next to its unit
				// from interval_field.
				Definer = GetValue<string>(reader, "definer"),
				EventState = GetValue<string>(reader, "status"),
				IsRecurrent = GetValue<string>(reader, "event_type") == "RECURRING",
				ExecuteAt = GetValue<DateTime?>(reader, "execute_at"),
				IntervalQuantity = GetValue<string>(reader, "interval_value"),
				Interval = GetValue<string>(reader, "interval_field"),
				StartTime = GetValue<DateTime?>(reader, "starts"),
				EndTime = GetValue<DateTime?>(reader, "ends"),
				IsDropOnCompletion = GetValue<string>(reader, "on_completion") == "NOT PRESERVE",
				Comment = GetValue<string>(reader, "event_comment"),
				SqlMode = GetValue<string>(reader, "sql_mode"),
				CreateDate = GetValue<DateTime>(reader, "created"),
				ModifyDate = GetValue<DateTime>(reader, "last_altered")
			};
			model.RootUID = database.UID;
			model.ParentUID = database.UID;
			// The parent is given as a reference built from the database name with the default
			// reference type.
			model.Parent = GetReference(database.Name, DbObjectType.Database, DbObjectReferenceType.Default);
			AddModel(model);
		}
	}
}
