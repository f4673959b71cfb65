/*
 * Builds one trigger model per trigger in a database by fetching each trigger's source and parsing
 * it. GetQuery lists trigger names with their sql_mode. BeforeFetch stores the database root model
 * and must run before Read, which uses it to qualify names. For each row, Read fetches the
 * original statement with SHOW CREATE TRIGGER and passes it through the language service when that
 * service reports it as compiled. It then parses the result and hands the first trigger found to
 * ERG.
 */
using System.Data;
using System.Globalization;
using System.Linq;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.Shell;

namespace InvalidObjectSearchers
{
    /// <summary>
    ///     Reads trigger model.
    /// </summary>
    internal class TriggersReader : ObjectReaderBase
    {
        /// <summary>
        /// This value is also the reader name given to the base class.
        /// </summary>
        public static string ReaderName = "Trigger";

        private readonly ILanguageService languageService;

        private IDbObjectModel database;

        /// <summary>
        ///     Initializes a new instance of the <see cref="TriggersReader" /> class.
        /// </summary>
        public TriggersReader()
            : base(ReaderName)
        {
            // Resolved once per reader and reused for every row.
            this.languageService = ServiceManager.GetService<ILanguageService>();
        }

        /// <summary>
        ///     Returns the query string for the reader.
        /// </summary>
        /// <param name="databaseName">Database name.</param>
        /// <returns>Query string.</returns>
        public override string GetQuery(string databaseName)
        {
            // Only TRIGGER_NAME and sql_mode are read back; rows are limited to the quoted
            // database and to triggers with an ACTION_STATEMENT, and they are sorted by name.
            return string.Format(
                DescribingQueriesTweaker.EnsureCorrectDescribingCollation(
                    "SELECT t.TRIGGER_NAME, t.sql_mode\r\nFROM\r\n  information_schema.triggers t\r\n  LEFT JOIN information_schema.triggers p ON\r\n    t.event_object_schema #if(collation)#COLLATE #collation# #endif# = p.event_object_schema #if(collation)#COLLATE #collation# #endif# AND\r\n    t.event_object_table #if(collation)#COLLATE #collation# #endif# = p.EVENT_OBJECT_TABLE #if(collation)#COLLATE #collation# #endif# AND\r\n    t.EVENT_MANIPULATION = p.EVENT_MANIPULATION AND\r\n    t.ACTION_TIMING = p.ACTION_TIMING AND\r\n    t.action_order = p.action_order - 1\r\n  LEFT JOIN information_schema.triggers f ON\r\n    t.event_object_schema #if(collation)#COLLATE #collation# #endif# = f.event_object_schema #if(collation)#COLLATE #collation# #endif# AND\r\n    t.event_object_table #if(collation)#COLLATE #collation# #endif# = f.EVENT_OBJECT_TABLE #if(collation)#COLLATE #collation# #endif# AND\r\n    t.EVENT_MANIPULATION = f.EVENT_MANIPULATION AND\r\n    t.ACTION_TIMING = f.ACTION_TIMING AND\r\n    t.action_order = f.action_order + 1\r\n  WHERE t.event_object_schema #if(collation)#COLLATE #collation# #endif# = '{0}'\r\n  AND t.ACTION_STATEMENT IS NOT NULL\r\n  ORDER BY t.TRIGGER_NAME #if(collation)#COLLATE #collation# #endif#;",
                    this.GetServerInfo()), this.QuoteName(databaseName));
        }

        /// <summary>
        ///     Does something before fetching result from the reader.
        /// </summary>
        public override void BeforeFetch()
        {
            base.BeforeFetch();
            this.database = base.Context.GetRootModel(DbObjectType.Database);
        }

        /// <summary>
        ///     Implementation in MySql data reader. The current record must not be identified.
        /// </summary>
        /// <param name="reader">An instance of <see cref="IDataReader" /> to read data from.</param>
        public override void Read(IDataReader reader)
        {
            string triggerName = reader.GetString(reader.GetOrdinal("trigger_name"));
            // The trigger's own sql_mode, not the session's, decides below whether ANSI_QUOTES
            // applies when the source is rebuilt.
            string sqlMode = reader.GetString(reader.GetOrdinal("SQL_MODE"));
            string text = string.Format(CultureInfo.InvariantCulture, "SHOW CREATE TRIGGER {0}",
                base.Context.NameConverter.Build(0, this.database.Name, triggerName));
            // Takes the Sql Original Statement column of SHOW CREATE TRIGGER, with the database
            // name passed along.
            string source = base.ExecuteShowCreate(this.database.Name, text, "Sql Original Statement");
            string mainTriggerDefinition;
            if (this.languageService.IsSourceCompiled(source, true))
            {
                // The script state receives the ANSI_QUOTES setting derived from sql_mode, the
                // database name and an empty string, in that order.
                ISqlScriptState sqlScriptState =
                    ServiceManager.GetContainer(Constants.MySqlProviderId).Resolve<ISqlScriptState>(
                        new object[]
                        {
                            MySqlCommonUtils.IsAnsiQuotesEnabled(sqlMode, null), this.database.Name,
                            string.Empty
                        });
                mainTriggerDefinition = this.languageService.GetCompiledSource(source, sqlScriptState, false, null);
            }
            else
            {
                // Source that is not reported as compiled is parsed as it stands.
                mainTriggerDefinition = source;
            }

            // Throws with the trigger name in the message when no text was obtained, before any
            // parsing.
            Argument.VerifyNotNull<string>(mainTriggerDefinition,
                string.Format("Could not get the definition text for the trigger {0} in the {1}.", triggerName,
                    "TriggersReader"));
            // The parsed text should yield a database root holding the trigger; only the first
            // trigger of the first database is kept, so any other trigger in the text is ignored.
            IDbObjectModel dbObjectModel = Enumerable.FirstOrDefault<IDbObjectModel>(
                Enumerable.FirstOrDefault<IDbObjectModel>(
                    this.ParseModel(mainTriggerDefinition, this.database.Name, sqlMode).GetRootObjects(DbObjectType.Database))
                    .Members.GetMembersOfType(DbObjectType.Trigger));
            Argument.VerifyNotNull<IDbObjectModel>(dbObjectModel,
                string.Format("Could not get a trigger model in the {0}.", "TriggersReader"));
            // Only a trigger model that passed both checks reaches ERG.
            base.ERG(dbObjectModel, null);
        }
    }
}
