/*
 * Reads a database's triggers as parsed object models. GetQuery lists trigger names with their
 * sql_mode. For each row, Read fetches the text with SHOW CREATE TRIGGER, compiles it through the
 * language service when that service reports compiled source, parses the result and hands the
 * trigger model on. BeforeFetch must run before Read, because Read qualifies names and parses
 * against the database root model it caches.
 */
using System;
using System.Globalization;
using System.Linq;
using Devart.ComponentModel;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor;
using Devart.Shell;

using Constants = Devart.SytaTor.Constants;

namespace InvalidObjectReaders
{
  internal class TriggerReader : ObjectReaderBase
  {
    public static string TriggerTypeName = "Trigger";

    #pragma warning disable S4487
    private readonly ILanguageService _languageService;
    #pragma warning restore S4487

    public TriggerReader() : base(TriggerTypeName)
    {
      // The language service is fetched once per reader and reused for every row.
      _languageService = ServiceManager.GetService<ILanguageService>();
    }

    #pragma warning disable S4487
    private IDbObjectModel rootModel;
    #pragma warning restore S4487

    public override string GetQuery(string connectionDatabase)
    {
      // DescribingQueriesTweaker resolves the #if(collation)# markers for this server. The p and f
      // joins add no selected columns. GetQuery fills {0} with the quoted database name, inside
      // the quotes.
      string parametrized_query =
        # region Query
        DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT t.TRIGGER_NAME, t.sql_mode
FROM
  information_schema.triggers t
  LEFT JOIN information_schema.triggers p ON
    t.event_object_schema #if(collation)#COLLATE #collation# #endif# = p.event_object_schema #if(collation)#COLLATE #collation# #endif# AND
    t.event_object_table #if(collation)#COLLATE #collation# #endif# = p.EVENT_OBJECT_TABLE #if(collation)#COLLATE #collation# #endif# AND
    t.EVENT_MANIPULATION = p.EVENT_MANIPULATION AND
    t.ACTION_TIMING = p.ACTION_TIMING AND
    t.action_order = p.action_order - 1
  LEFT JOIN information_schema.triggers f ON
    t.event_object_schema #if(collation)#COLLATE #collation# #endif# = f.event_object_schema #if(collation)#COLLATE #collation# #endif# AND
    t.event_object_table #if(collation)#COLLATE #collation# #endif# = f.EVENT_OBJECT_TABLE #if(collation)#COLLATE #collation# #endif# AND
    t.EVENT_MANIPULATION = f.EVENT_MANIPULATION AND
    t.ACTION_TIMING = f.ACTION_TIMING AND
    t.action_order = f.action_order + 1
  WHERE t.event_object_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND t.ACTION_STATEMENT IS NOT NULL
  ORDER BY t.TRIGGER_NAME #if(collation)#COLLATE #collation# #endif#;", ServerInfo);
      #endregion

      return String.Format(parametrized_query, QuoteName(connectionDatabase));
    }

    public override void BeforeFetch()
    {
      base.BeforeFetch();
      this.rootModel = this.Context.GetRootModel(DbObjectType.Database);
    }

    public override void Read(System.Data.IDataReader reader)
    {
      string triggerName = reader.GetString(reader.GetOrdinal("trigger_name"));
      string sqlMode = reader.GetString(reader.GetOrdinal("SQL_MODE"));

      // The trigger name is qualified with the database name, and the text is taken from the "Sql
      // Original Statement" column of the result.
      string query = String.Format(CultureInfo.InvariantCulture, @"SHOW CREATE TRIGGER {0}", this.Context.NameConverter.Build(default(SchemaObjectNameFormat), this.rootModel.Name, triggerName));
      string sqlTriggerText = ExecuteShowCreate(this.rootModel.Name, query, "Sql Original Statement");
      
      string executableTriggerText;
      bool isSourceCompiled = _languageService.IsSourceCompiled(sqlTriggerText, true);
      if (isSourceCompiled)
      {
        // The script state carries whether the trigger's own sql_mode enables ANSI quotes, so
        // compilation follows the trigger's quoting mode.
        ISqlScriptState scriptState = IocContainerExtentions.Resolve<ISqlScriptState>(ServiceManager.GetContainer(Constants.MySqlProviderId), MySqlCommonUtils.IsAnsiQuotesEnabled(sqlMode), rootModel.Name, string.Empty);
        executableTriggerText = _languageService.GetCompiledSource(sqlTriggerText, scriptState);
      }
      else
      {
        executableTriggerText = sqlTriggerText;
      }

      Argument.VerifyNotNull(executableTriggerText, String.Format("Could not get the definition text for the trigger {0} in the {1}.", triggerName, "TriggersReader"));

      // Parsing uses the trigger's sql_mode; from the parsed text, only the first trigger under
      // the first database root is kept.
      IDbObjectModel dbObjectModel = ParseModel(executableTriggerText, rootModel.Name, sqlMode).GetRootObjects(DbObjectType.Database).FirstOrDefault().Members.GetMembersOfType(DbObjectType.Trigger).FirstOrDefault();
      Argument.VerifyNotNull(dbObjectModel, String.Format("Could not get a trigger model in the {0}.", "TriggersReader"));
      this.FetchSingleObjectResult(dbObjectModel, null);
    }
  }
}
