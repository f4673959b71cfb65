/*
 * Reads a database's views as parsed object models. GetQuery lists view names. For each row, Read
 * runs SHOW CREATE VIEW, formats the text with the code formatter, parses it and hands the view
 * model on. BeforeFetch must run first to cache the database root model. A MySqlException with
 * code 1176 skips the view; any other MySqlException propagates.
 */
using System;
using System.Globalization;
using System.Linq;
using Devart.ComponentModel;
using Devart.Data.MySql;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor;
using Devart.Shell;
using Devart.SytaTor.FindInvalidObjects;
using Devart.SytaTor.LanguageService;

using Constants = Devart.SytaTor.Constants;

namespace InvalidObjectReaders
{
  internal class ViewReader : ObjectReaderBase
  {
    public static string ViewTypeName = "Views";

    #pragma warning disable S4487
    private IDbObjectModel rootModel;
    #pragma warning restore S4487
    private readonly ICodeFormatter _codeFormatter;
    private readonly IServerInformation _serverInformation;
    private readonly IIocContainer _container;

    public ViewReader(IServerInformation serverInformation) : base(ViewTypeName)
    {
      _container = ServiceManager.GetContainer(Constants.MySqlProviderId);
      
      _serverInformation = serverInformation;
      _codeFormatter = IocContainerExtentions.Resolve<ICodeFormatter>(_container);
    }

    public override string GetQuery(string connectionDatabase)
    {
      // @@sql_mode is the server variable of the querying session, so every row gets the same
      // value, not a per-view mode.
      string parametrized_query =
        # region Query
        DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT v.table_name, @@sql_mode AS sql_mode
FROM information_schema.views AS v 
WHERE
  table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND v.VIEW_DEFINITION IS NOT NULL
ORDER BY
  v.table_name #if(collation)#COLLATE #collation# #endif#;", ServerInfo);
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
      string viewName = reader.GetString(reader.GetOrdinal("table_name"));
      string sqlMode = reader.GetString(reader.GetOrdinal("sql_mode"));

      try
      {
        // The view name is back-quoted as given, without the database; the statement runs against
        // rootModel.Name.
        string query = String.Format(CultureInfo.InvariantCulture, "SHOW CREATE VIEW {0}", this.Context.NameConverter.Validate(viewName, ValidateOptions.WithBackQuotes));
        string viewText = ExecuteShowCreate(this.rootModel.Name, query, "Create View");

        Argument.VerifyNotNull(viewText, String.Format("Could not get the definition text for the view {0} in the {1}.", viewName, "ViewsReader"));

        // The text is formatted before parsing, using settings built from the MySQL container and
        // the server information.
        var modelFormattedSql = _codeFormatter.FormatText(viewText, null, 
          new CodeFormatterSettings(_container, _serverInformation));
        IDbObjectModel dbObjectModel = ParseModel(modelFormattedSql, rootModel.Name, sqlMode).GetRootObjects(DbObjectType.Database).FirstOrDefault().Members.GetMembersOfType(DbObjectType.View).FirstOrDefault();
        Argument.VerifyNotNull(dbObjectModel, String.Format("Could not get a view model in the {0}.", "ViewsReader"));

        FetchSingleObjectResult(dbObjectModel, null);
      }
      catch (MySqlException exception)
      {
        // Only code 1176 is caught. The warning appears only outside SSMS, and only when the error
        // list window exists and hosts a control; otherwise the view is skipped with no report.
        if (exception.Code == 1176)
        {
          if (ServiceManager.Shell.IdeType != IdeType.SSMS
              && ServiceManager.ErrorList.Window != null
              && (ServiceManager.ErrorList.Window as IToolWindow)?.HostedControl != null)
          {
            string format = FindInvalidObjectsSR.CouldNotInvestigateWarning;
            // The format takes the view name and the server's message.
            string message = string.Format(format, viewName, exception.Message);
            ServiceManager.ErrorList.Add(
              new Devart.Shell.Error(
                null,
                ErrorCategory.Warning,
                message,
                string.Empty,
                new TextSpan()));
            ServiceManager.ErrorList.Window.Show();
          }
        }
        else
        {
          throw;
        }
      }
    }
  }
}
