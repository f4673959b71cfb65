/*
 * Reads the triggers of the given schema and adds each under the database root. Each trigger gets
 * references to its table, its owner, and the triggers just before and after it in firing order.
 * When the table model is found, the table reference points at it and the table's Triggers list
 * gets the trigger. Rows are ordered by trigger name, not by table, so each lookup starts from
 * position 0 rather than from a cursor kept between rows.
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
	/// The database's triggers (information_schema.triggers) with their timing, event, definer and neighbours in the
	/// firing order; each refers to its table, and a table read before lists it among its triggers.
	/// </summary>
	internal class TriggersReader : ServerReaderBase
	{
		public TriggersReader()
			: base("Triggers")
		{
		}

		public override string GetQuery(string database)
		{
			// Each self-join matches triggers with the same table, event and timing whose
			// action_order differs by one: p is the next trigger and f is the previous one. For
			// orders 1, 2 and 3, the trigger at 2 gets precedes = the trigger at 3 and follows =
			// the trigger at 1. The first trigger has no follows and the last has no precedes,
			// because the LEFT JOINs give NULL there.
			return DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT t.trigger_name, t.event_object_table, t.action_timing, t.event_manipulation, t.sql_mode, t.created, t.definer,
  p.trigger_name AS precedes_trigger_name, f.trigger_name AS follows_trigger_name
FROM information_schema.triggers t
  LEFT JOIN information_schema.triggers p ON t.event_object_schema = p.event_object_schema AND t.event_object_table = p.event_object_table
    AND t.event_manipulation = p.event_manipulation AND t.action_timing = p.action_timing AND t.action_order = p.action_order - 1
  LEFT JOIN information_schema.triggers f ON t.event_object_schema = f.event_object_schema AND t.event_object_table = f.event_object_table
    AND t.event_manipulation = f.event_manipulation AND t.action_timing = f.action_timing AND t.action_order = f.action_order + 1
WHERE t.event_object_schema #if(collation)#COLLATE #collation# #endif#= @database
ORDER BY t.trigger_name", ServerInfo);
		}

		public override void Read(IDataReader reader)
		{
			IDbObjectModel database = Context.GetRootModel(DbObjectType.Database);
			MySqlTriggerModel trigger = new MySqlTriggerModel(new ObjectModelName(Context.NameConverter, GetValue<string>(reader, "trigger_name")), ParentLocation)
			{
				ExecutionTime = GetValue<string>(reader, "action_timing"),
				Event = GetValue<string>(reader, "event_manipulation"),
				SqlMode = GetValue<string>(reader, "sql_mode"),
				CreateDate = GetValue<System.DateTime>(reader, "created")
			};
			trigger.Precedes = ReadReference(DbObjectType.Trigger, DbObjectReferenceType.SimpleReferenced, reader, "precedes_trigger_name");
			trigger.Follows = ReadReference(DbObjectType.Trigger, DbObjectReferenceType.SimpleReferenced, reader, "follows_trigger_name");
			trigger.Owner = ReadReference(DbObjectType.User, DbObjectReferenceType.Default, reader, "definer");
			trigger.RootUID = database.UID;
			trigger.ParentUID = database.UID;
			trigger.Parent = GetReference(database.Name, DbObjectType.Database, DbObjectReferenceType.Default);
			string tableName = GetValue<string>(reader, "event_object_table");
			// The table reference is added whether or not the table model exists; its Object is
			// filled only when the model is found.
			IDbObjectReference table = AddReference(trigger, tableName, DbObjectType.Table, DbObjectReferenceType.Default);
			int position = 0;
			MySqlTableModel tableModel = FindModelByName(Context.GetCollection(this, DbObjectType.Table), tableName, ref position) as MySqlTableModel;
			if (tableModel != null)
			{
				table.Object = tableModel;
				tableModel.Triggers.Add(trigger);
			}
			AddModel(trigger);
		}
	}
}
