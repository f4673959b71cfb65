/*
 * Registers the MySQL implementations of the shared service interfaces with the container. Each
 * line maps a concrete class to the interface that callers resolve.
 */
using Devart.Shell;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.LanguageService.MySql;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The MySQL services of the object model: names, objects, their scripts, the SQL lexer with its syntax and colours,
	/// the template engine, and the objects models describe.
	/// </summary>
	[IocRegistration]
	public class MySqlIocRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.RegisterSingletone<MySqlSchemaObjectNameConverter, ISchemaObjectNameConverter>();
			builder.RegisterSingletone<MySqlDbObjectCache, IDbObjectCache>();
			builder.RegisterSingletone<MySqlDbObjectDescriberFactory, IDbObjectDescriberFactory>();
			builder.RegisterSingletone<MySqlScriptGenerationHelper, IDbObjectScriptGenerationHelper>();
			builder.RegisterSingletone<MySqlCodeFormatter, ICodeFormatter>();
			builder.RegisterSingletone<MySqlLexer, ITokenSourceProvider>();
			builder.RegisterSingletone<MySqlSyntaxSchema, ISyntaxSchema>();
			builder.RegisterSingletone<SqlLexerStyleColorer, ISqlLexerStyleColorer>();
			builder.RegisterSingletone<MySqlDbObjectTransformer, IDbObjectTransformer>();
			builder.RegisterSingletone<StringTemplate.StringTemplateFormatter, StringTemplate.IStringTemplate>();
			// Only the connection support and the dependency builder use Register instead of
			// RegisterSingletone, and the dependency builder also carries the name "Database".
			builder.Register<MySqlDataConnectionSupport, IDataConnectionSupport>();
			builder.Register<MySqlDependencyBuilder, IDependencyBuilder>("Database");
			builder.RegisterSingletone<MySqlExceptionHandler, IMySqlExceptionHandler>();
			builder.RegisterSingletone<MySqlSystemObjectChecker, ISystemObjectChecker>();
		}
	}
}
