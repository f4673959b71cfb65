using Devart.Shell;
using Devart.SytaTor.DataExport;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.Repository;
using Devart.SytaTor.ScriptSupport.MySql;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The MySQL services for reading databases and scripts into models: names, server information, the database names
	/// cache, the repository with its server, built-in and script mappers, the language service, and the CSV export.
	/// </summary>
	[IocRegistration]
	public class MySqlRepositoryIocRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.RegisterSingletone<MySqlSchemaObjectNameConverter, ISchemaObjectNameConverter>();
			builder.Register<MySqlServerInformation, IServerInformation>();
			builder.RegisterSingletone<MySqlDbObjectCache, IDbObjectCache>();
			builder.RegisterSingletone<MySqlLanguageService, ILanguageService>();
			builder.RegisterSingletone<MySqlCodeFormatter, ICodeFormatter>();
			builder.Register<DbObjectRepository, IObjectRepository>();
			builder.Register<ServerSourceConnection, IDbObjectSourceConnection>("Server");
			builder.Register<ServerObjectMapper, IServerObjectMapper>();
			builder.Register<MySqlBuiltInMapper, IBuiltInMapper>();
			builder.Register<MySqlScriptMapper, IObjectMapper>("Script");
			builder.Register<ScriptSourceConnection, IScriptSourceConnection>();
			builder.Register<SqlScriptState, ISqlScriptState>();
			builder.Register<DataExportCsv, IDataExportCsv>();
		}
	}
}
