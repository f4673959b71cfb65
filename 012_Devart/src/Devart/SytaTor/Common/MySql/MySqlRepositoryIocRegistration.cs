using Devart.Shell;
using Devart.SytaTor.DataExport;
using Devart.SytaTor.Repository;
using Devart.SytaTor.ScriptSupport.MySql;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The MySQL services for reading databases and scripts into models (beside MySqlIocRegistration's names, objects and
	/// formatter): server information, the provider, the repository with its server, built-in and script mappers, the language
	/// service, the CSV export, and the opening of SQL text in a SQL document.
	/// </summary>
	[IocRegistration]
	public class MySqlRepositoryIocRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.Register<MySqlServerInformation, IServerInformation>();
			builder.Register<MySqlDatabaseProvider, IDatabaseProvider>();
			builder.RegisterSingletone<MySqlLanguageService, ILanguageService>();
			builder.Register<DbObjectRepository, IObjectRepository>();
			builder.Register<ServerSourceConnection, IDbObjectSourceConnection>("Server");
			builder.Register<ServerObjectMapper, IServerObjectMapper>();
			builder.Register<MySqlBuiltInMapper, IBuiltInMapper>();
			builder.Register<SqlScriptState, ISqlScriptState>();
			builder.Register<DataExportCsv, IDataExportCsv>();
			builder.Register<OpenDocumentProvider, IOpenDocumentProvider>();
		}
	}
}
