/*
 * Reads the scheduled events of one MySQL database into event models. GetQuery builds a query over
 * information_schema.events for the schema named by location, keeping only events that have a
 * definition and ordering them by name. Read then runs once for each returned row: it parses the
 * event definition through the inherited ParseModel and adds the schedule columns. Naming uses the
 * database model that the base BeforeFetch captures, so BeforeFetch must run before Read, and
 * GetIntervalValue turns the interval_field text into an enum value.
 */
using System;
using System.Data;
using Devart.ComponentModel;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.Documenter.MySql
{
	// Class: EventsReader
	internal class EventsReader : ModelReader
	{
		/// <summary>
		/// Name handed to the base constructor. It is a mutable static field read as each reader is
		/// constructed, so changing it affects only readers created afterward.
		/// </summary>
		public static string ClassName = "Event";

		// Constructor: EventsReader()
		public EventsReader()
			: base(EventsReader.ClassName)
		{
		}

		// Function: GetQuery
		public override string GetQuery(string location)
		{
			// DescribingQueriesTweaker first resolves the collation markers against
			// this.Connection. string.Format then places the location, passed through
			// PrepareLocation, inside the quoted literal at {0}. Any literal brace added to this
			// SQL would need doubling for string.Format.
			return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT e.event_name
, e.execute_at
, e.interval_value
, e.interval_field
, e.sql_mode
  FROM information_schema.events e
  WHERE e.event_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND e.EVENT_DEFINITION IS NOT NULL
  ORDER BY e.event_name #if(collation)#COLLATE #collation# #endif#", this.Connection), this.PrepareLocation(location));
		}

		// Procedure: Read
		public override void Read(IDataReader reader)
		{
			string eventName = reader.GetString(reader.GetOrdinal("event_name"));
			string sqlMode = reader.GetString(reader.GetOrdinal("sql_mode"));

			// The definition is looked up under a short name built from the database name and the
			// event name. The sqlMode from this row is passed along so parsing uses the mode the
			// event was stored with.
			MySqlEventModel model = (MySqlEventModel)base.ParseModel(DbObjectType.Event, this.Context.NameConverter.Build(SchemaObjectNameFormat.ShortName, new string[] { this.parentModel.Name, eventName }), sqlMode);
			Argument.VerifyNotNull(model, string.Format("Could not get a event model in the {0}.", "EventsReader"));

			// GetString and GetDateTime throw on a database NULL, so the interval and the
			// one-time execution time are read only when present.
			int intervalValueOrdinal = reader.GetOrdinal("interval_value");
			if (!reader.IsDBNull(intervalValueOrdinal))
			{
				model.IntervalQuantity = reader.GetString(intervalValueOrdinal);
				// interval_field is mapped to the enum and stored by its member name: for example
				// "day" matches DAY case-insensitively, so Interval becomes "DAY". A value not in
				// the list throws ArgumentException from GetIntervalValue.
				model.Interval = this.GetIntervalValue(reader.GetString(reader.GetOrdinal("interval_field"))).ToString();
			}
			int executeAtOrdinal = reader.GetOrdinal("execute_at");
			if (!reader.IsDBNull(executeAtOrdinal))
				model.ExecuteAt = reader.GetDateTime(executeAtOrdinal);
			model.SqlMode = reader.GetString(reader.GetOrdinal("sql_mode"));


			this.SetModel(model);
		}

		// Function: GetIntervalValue
		private MySqlDateTimeEventFormats GetIntervalValue(string s)
		{
			// Each test is an exact, case-insensitive ordinal match against one of 20 unit names,
			// so "DAY" never matches "DAY_HOUR". A null s compares unequal to every name and also
			// ends in the ArgumentException below, whose message is the input text.
			if (string.Compare(s, "MICROSECOND", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.MICROSECOND;
			else if (string.Compare(s, "SECOND", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.SECOND;
			else if (string.Compare(s, "MINUTE", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.MINUTE;
			else if (string.Compare(s, "HOUR", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.HOUR;
			else if (string.Compare(s, "DAY", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.DAY;
			else if (string.Compare(s, "WEEK", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.WEEK;
			else if (string.Compare(s, "MONTH", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.MONTH;
			else if (string.Compare(s, "QUARTER", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.QUARTER;
			else if (string.Compare(s, "YEAR", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.YEAR;
			else if (string.Compare(s, "SECOND_MICROSECOND", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.SECOND_MICROSECOND;
			else if (string.Compare(s, "MINUTE_MICROSECOND", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.MINUTE_MICROSECOND;
			else if (string.Compare(s, "MINUTE_SECOND", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.MINUTE_SECOND;
			else if (string.Compare(s, "HOUR_MICROSECOND", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.HOUR_MICROSECOND;
			else if (string.Compare(s, "HOUR_SECOND", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.HOUR_SECOND;
			else if (string.Compare(s, "HOUR_MINUTE", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.HOUR_MINUTE;
			else if (string.Compare(s, "DAY_MICROSECOND", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.DAY_MICROSECOND;
			else if (string.Compare(s, "DAY_SECOND", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.DAY_SECOND;
			else if (string.Compare(s, "DAY_MINUTE", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.DAY_MINUTE;
			else if (string.Compare(s, "DAY_HOUR", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.DAY_HOUR;
			else if (string.Compare(s, "YEAR_MONTH", StringComparison.OrdinalIgnoreCase) == 0)
				return MySqlDateTimeEventFormats.YEAR_MONTH;
			else
				throw new ArgumentException(s);
		}
	}
}
