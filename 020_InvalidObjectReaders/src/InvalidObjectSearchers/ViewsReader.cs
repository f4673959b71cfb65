using System.Data;
using System.Globalization;
using System.Linq;
using Devart.ComponentModel;
using Devart.Data.MySql;
using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.Common;

namespace InvalidObjectSearchers
{
    /// <summary>
    ///     Reads view model.
    /// </summary>
    internal class ViewsReader : ObjectReaderBase
    {
        /// <summary>
        /// Also the base reader name.
        /// </summary>
        public static string ReaderName = "Views";
        private IDbObjectModel database;
        private readonly ICodeFormatter codeFormatter;
        private readonly IServerInformation serverInformation;
        private readonly IIocContainer container;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ViewsReader" /> class.
        /// </summary>
        public ViewsReader(IServerInformation serverInformation)
            : base(ReaderName)
        {
            this.container = ServiceManager.GetContainer(Constants.MySqlProviderId);
            this.serverInformation = serverInformation;
            this.codeFormatter = this.container.Resolve<ICodeFormatter>();
        }

        /// <summary>
        ///     Returns the query string for the reader.
        /// </summary>
        /// <param name="databaseName">Database name.</param>
        /// <returns>Query string.</returns>
        public override string GetQuery(string databaseName)
        {
            // Unlike the triggers query, sql_mode here is the session's @@sql_mode, not a value
            // stored per view.
            return string.Format(
                DescribingQueriesTweaker.EnsureCorrectDescribingCollation(
                    "SELECT v.table_name, @@sql_mode AS sql_mode\r\nFROM information_schema.views AS v \r\nWHERE\r\n  table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'\r\n  AND v.VIEW_DEFINITION IS NOT NULL\r\nORDER BY\r\n  v.table_name #if(collation)#COLLATE #collation# #endif#;",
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
            string viewName = reader.GetString(reader.GetOrdinal("table_name"));
            string sqlMode = reader.GetString(reader.GetOrdinal("sql_mode"));
            try
            {
                // Here the name is only validated and not qualified by the database, so SHOW
                // CREATE VIEW depends on the connection's current database, which ExecuteShowCreate receives.
                string text = string.Format(CultureInfo.InvariantCulture, "SHOW CREATE VIEW {0}",
                    base.Context.NameConverter.Validate(viewName));
                string viewDefinition = base.ExecuteShowCreate(this.database.Name, text, "Create View");
                Argument.VerifyNotNull<string>(viewDefinition, string.Format("Could not get the definition text for the view {0} in the {1}.", viewName, "ViewsReader"));
                // The CREATE VIEW text is formatted first and then parsed; the first view under
                // the first database root is taken.
                IDbObjectModel dbObjectModel = Enumerable.FirstOrDefault<IDbObjectModel>(Enumerable.FirstOrDefault<IDbObjectModel>(this.ParseModel(this.codeFormatter.FormatText(viewDefinition, null, new CodeFormatterSettings(this.container, this.serverInformation)), this.database.Name, sqlMode).GetRootObjects(DbObjectType.Database)).Members.GetMembersOfType(DbObjectType.View));
                Argument.VerifyNotNull<IDbObjectModel>(dbObjectModel, string.Format("Could not get a view model in the {0}.", "ViewsReader"));
                base.ERG(dbObjectModel, null);
            }
            catch (MySqlException exception)
            {
                // Error 1176 is turned into a warning in the error list, and this view is skipped;
                // every other MySqlException is rethrown.
                if (exception.Code == 1176)
                {
                    // The warning is posted only when an error list window with a hosted control
                    // exists, and never in the Eclipse shell; otherwise the view is skipped with
                    // no message.
                    if (ServiceManager.Shell.IdeType != IdeType.EclipseShell &&
                        ServiceManager.ErrorList.Window != null &&
                        ((IToolWindow) ServiceManager.ErrorList.Window).HostedControl != null)
                    {
                        string warningText = string.Format(FindInvalidObjectsSR.CouldNotInvestigateWarning, viewName,
                            exception.Message);
                        ServiceManager.ErrorList.Add(new Error(null, ErrorCategory.Warning, warningText, string.Empty, new TextSpan()));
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
