/*
 * Reads the triggers of one schema from information_schema.triggers and finds the neighbouring
 * trigger in firing order on each side. It passes each completed trigger model to ET. The query
 * joins the triggers table to itself twice, so Read can set Precedes and Follows from plain
 * columns. The row's sql_mode is both handed to om8 and stored on the model.
 */
using System.Data;
using System.Text;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Common.MySql;
namespace MySqlDocumenter
{
    internal class TriggersReader : ImD
    {
        /// <summary>
        /// Public mutable static used as this reader's name in the base constructor.
        /// </summary>
        public static string ReaderName = "Trigger";

        public TriggersReader() : base(ReaderName)
        {
        }

        public override string GetQuery(string databaseName)
        {
            // p is the trigger one action_order later and f the one earlier, matched on schema,
            // table, event and timing. Example: for INSERT BEFORE triggers a (order 1) and b
            // (order 2) on one table, a's row has precedes_trigger_name b and no follows name. b's
            // row has follows_trigger_name a. Rows with a NULL ACTION_STATEMENT are dropped.
            return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT t.TRIGGER_NAME\r\n, t.sql_mode as sql_mode\r\n, p.trigger_name AS precedes_trigger_name\r\n, f.trigger_name AS follows_trigger_name\r\n, t.created\r\nFROM\r\n  information_schema.triggers t\r\n  LEFT JOIN information_schema.triggers p ON\r\n    t.event_object_schema #if(collation)#COLLATE #collation# #endif# = p.event_object_schema #if(collation)#COLLATE #collation# #endif# AND\r\n    t.event_object_table #if(collation)#COLLATE #collation# #endif# = p.EVENT_OBJECT_TABLE #if(collation)#COLLATE #collation# #endif# AND\r\n    t.EVENT_MANIPULATION = p.EVENT_MANIPULATION AND\r\n    t.ACTION_TIMING = p.ACTION_TIMING AND\r\n    t.action_order = p.action_order - 1\r\n  LEFT JOIN information_schema.triggers f ON\r\n    t.event_object_schema #if(collation)#COLLATE #collation# #endif# = f.event_object_schema #if(collation)#COLLATE #collation# #endif# AND\r\n    t.event_object_table #if(collation)#COLLATE #collation# #endif# = f.EVENT_OBJECT_TABLE #if(collation)#COLLATE #collation# #endif# AND\r\n    t.EVENT_MANIPULATION = f.EVENT_MANIPULATION AND\r\n    t.ACTION_TIMING = f.ACTION_TIMING AND\r\n    t.action_order = f.action_order + 1\r\n  WHERE\r\n    t.event_object_schema #if(collation)#COLLATE #collation# #endif# = '{0}'\r\n    AND t.ACTION_STATEMENT IS NOT NULL\r\n  ORDER BY t.TRIGGER_NAME #if(collation)#COLLATE #collation# #endif#;", gH()), PmS(databaseName));
        }

        public override void Read(IDataReader reader)
        {
            string triggerName = reader.GetString(reader.GetOrdinal("trigger_name"));
            string sqlMode = reader.GetString(reader.GetOrdinal("SQL_MODE"));
            MySqlTriggerModel trigger = (MySqlTriggerModel)om8(DbObjectType.Trigger, Context.NameConverter.Build(0, new string[2]
            {
                nmz.Name,
                triggerName
            }), sqlMode);
            Argument.VerifyNotNull(trigger, string.Format("Could not get a trigger model in the {0}.", (object)"TriggersReader"));
            // The LEFT JOINs give NULL where no neighbour exists; a null or empty name leaves
            // Precedes unset, and the same holds for Follows below.
            string precedesName = reader.IsDBNull(reader.GetOrdinal("precedes_trigger_name")) ? null : reader.GetString(reader.GetOrdinal("precedes_trigger_name"));
            if (!string.IsNullOrEmpty(precedesName))
            {
                trigger.Precedes = Kt(precedesName, DbObjectType.Trigger, DbObjectReferenceType.Unknown);
            }

            string followsName = reader.IsDBNull(reader.GetOrdinal("follows_trigger_name")) ? null : reader.GetString(reader.GetOrdinal("follows_trigger_name"));
            if (!string.IsNullOrEmpty(followsName))
            {
                trigger.Follows = Kt(followsName, DbObjectType.Trigger, DbObjectReferenceType.Unknown);
            }

            trigger.CreateDate = reader.GetDateTime(reader.GetOrdinal("created"));
            ((MySqlSchemaObjectModel)(object)trigger).SqlMode = sqlMode;
            ET(trigger, null);
        }
    }
}
