/*
 * Lists the events of the described database that have a definition. For each row it fetches the
 * CREATE text with SHOW CREATE EVENT, parses that text under the row's sql_mode, and adds the
 * resulting event model under the database. BeforeFetch has to run before Read, because Read
 * relies on the database model that BeforeFetch stores.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.Repository;

namespace InvalidObjectReaders
{
	/// <summary>
	/// MySQL events reader for use with server reader.
	/// </summary>
	internal class EventsReader : ObjectReaderBase
	{
		#region Private Fields

		
		/// <summary>
		/// Root database model taken in BeforeFetch; its name qualifies the SHOW CREATE statement
		/// and is the default owner when parsing.
		/// </summary>
		private IDbObjectModel databaseModel;

		#endregion

		public static string EventTypeName = "Event";

		#region Public Methods

		public EventsReader()
			: base(EventTypeName)
		{
		}

		public override string GetQuery(string databaseName)
		{
			return string.Format(
				DescribingQueriesTweaker.EnsureCorrectDescribingCollation(
@"SELECT e.event_name, e.sql_mode
FROM information_schema.events e
WHERE
  e.event_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND e.EVENT_DEFINITION IS NOT NULL
ORDER BY
  e.event_name;", ServerInfo), QuoteName(databaseName));
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			databaseModel = Context.GetRootModel(DbObjectType.Database);
		}
		
		public override void Read(IDataReader reader)
		{
			string eventName = reader.GetString(reader.GetOrdinal("event_name"));
			string sqlMode = reader.GetString(reader.GetOrdinal("SQL_MODE"));
			string query = string.Format(CultureInfo.InvariantCulture, "SHOW CREATE EVENT {0}", Context.NameConverter.Build(SchemaObjectNameFormat.Normal, databaseModel.Name, eventName));
			// When the statement returns no row, the text stays null, and the check below turns
			// that into an error naming the event.
			string eventSource = ExecuteShowCreate(databaseModel.Name, query, "Create Event");
			Argument.VerifyNotNull(eventSource, string.Format("Could not get the definition text for the event {0} in the {1}.", eventName, "EventsReader"));

#pragma warning disable CS0612 // Type or member is obsolete
			// The parsed repository has the database as its root, and the event is taken as the
			// first Event member under it.
			SourceObjectModel eventModel = (SourceObjectModel)ParseSource(eventSource, databaseModel.Name, sqlMode).GetRootObjects(DbObjectType.Database).FirstOrDefault().Members.GetMembersOfType(DbObjectType.Event).FirstOrDefault();
#pragma warning restore CS0612 // Type or member is obsolete
			Argument.VerifyNotNull(eventModel, string.Format("Could not get a event model in the {0}.", "EventsReader"));
			FetchSingleObjectResult(eventModel, null);
		}
		#endregion
	}
}
