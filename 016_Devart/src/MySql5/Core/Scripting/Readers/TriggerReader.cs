/*
 * Completes trigger models for the schema, including the triggers each one precedes and follows.
 * GetQuery lists the triggers with their sql_mode, creation time and neighbours in firing order.
 * Read fetches each model through GetSchemaMember, links the neighbours by name, copies the
 * creation time and sql_mode, and adds the model to the current collection.
 */
namespace MySql5.Core.Scripting.Readers {
    using MySql5.Core.Scripting;
    using System.Data;
    using Devart.ComponentModel;
    using Devart.SytaTor;
    using Devart.SytaTor.Common.MySql;
    using Devart.SytaTor.DbObjectModels;
    using Devart.SytaTor.DbObjectModels.MySql;
    using Devart.Shell;
    
    internal class TriggerReader : ObjectFetcher {
        /// <summary>
        /// Serves as the fetcher's name through the base constructor.
        /// </summary>
        public static string TypeName = "Trigger";
        
        public TriggerReader() : 
                base(TypeName) {
        }
        
        
        /// <summary>
        /// The two self-joins match triggers on the same schema, table, event and timing: p has the
        /// next action_order and f the previous one. For BEFORE INSERT triggers A, B and C with
        /// orders 1, 2 and 3, the row for B carries C as precedes_trigger_name and A as
        /// follows_trigger_name, while A's follows and C's precedes are NULL.
        /// </summary>
        public override string GetQuery(string schemaName) {
            return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT t.TRIGGER_NAME\r\n, t.sql_mode as sql_mode\r\n, p.trigger_name AS precedes_trigger_name\r\n, f.trigger_name AS follows_trigger_name\r\n, t.created\r\nFROM\r\n  information_schema.triggers t\r\n  LEFT JOIN information_schema.triggers p ON\r\n    t.event_object_schema #if(collation)#COLLATE #collation# #endif# = p.event_object_schema #if(collation)#COLLATE #collation# #endif# AND\r\n    t.event_object_table #if(collation)#COLLATE #collation# #endif# = p.EVENT_OBJECT_TABLE #if(collation)#COLLATE #collation# #endif# AND\r\n    t.EVENT_MANIPULATION = p.EVENT_MANIPULATION AND\r\n    t.ACTION_TIMING = p.ACTION_TIMING AND\r\n    t.action_order = p.action_order - 1\r\n  LEFT JOIN information_schema.triggers f ON\r\n    t.event_object_schema #if(collation)#COLLATE #collation# #endif# = f.event_object_schema #if(collation)#COLLATE #collation# #endif# AND\r\n    t.event_object_table #if(collation)#COLLATE #collation# #endif# = f.EVENT_OBJECT_TABLE #if(collation)#COLLATE #collation# #endif# AND\r\n    t.EVENT_MANIPULATION = f.EVENT_MANIPULATION AND\r\n    t.ACTION_TIMING = f.ACTION_TIMING AND\r\n    t.action_order = f.action_order + 1\r\n  WHERE\r\n    t.event_object_schema #if(collation)#COLLATE #collation# #endif# = \u0027{0}\u0027\r\n    AND t.ACTION_STATEMENT IS NOT NULL\r\n  ORDER BY t.TRIGGER_NAME #if(collation)#COLLATE #collation# #endif#;", this.GetServerProperties()), this.SchemaNameLiteral(schemaName));
        }
        
        public override void Read(IDataReader reader) {
            string triggerName = reader.GetString(reader.GetOrdinal("trigger_name"));
            string sqlMode = reader.GetString(reader.GetOrdinal("SQL_MODE"));
            MySqlTriggerModel trigger = ((MySqlTriggerModel)(this.GetSchemaMember(DbObjectType.Trigger, this.Context.NameConverter.Build(SchemaObjectNameFormat.WithoutQuotes, this.m_catalogModel.Name, triggerName), sqlMode)));
            Argument.VerifyNotNull(trigger, string.Format("Could not get a trigger model in the {0}.", "TriggersReader"));
            // NULL or empty neighbour names leave Precedes and Follows unset, so the first and
            // last trigger of a group each get only one link.
            string precedesTriggerName = reader.IsDBNull(reader.GetOrdinal("precedes_trigger_name")) ? null : reader.GetString(reader.GetOrdinal("precedes_trigger_name"));
            if (!string.IsNullOrEmpty(precedesTriggerName)) {
                trigger.Precedes = this.GatherReference(precedesTriggerName, DbObjectType.Trigger, DbObjectReferenceType.SimpleReferenced);
            }
            string followsTriggerName = reader.IsDBNull(reader.GetOrdinal("follows_trigger_name")) ? null : reader.GetString(reader.GetOrdinal("follows_trigger_name"));
            if (!string.IsNullOrEmpty(followsTriggerName)) {
                trigger.Follows = this.GatherReference(followsTriggerName, DbObjectType.Trigger, DbObjectReferenceType.SimpleReferenced);
            }
            trigger.CreateDate = reader.GetDateTime(reader.GetOrdinal("created"));
            // The row's sql_mode is both passed to GetSchemaMember and stored on the model.
            trigger.SqlMode = sqlMode;
            this.AddModelToCurrentCollection(trigger, null);
        }
    }
}
