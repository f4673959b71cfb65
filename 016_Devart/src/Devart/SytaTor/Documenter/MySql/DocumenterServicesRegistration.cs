using Devart.Shell;
using Devart.Shell.Core.CommandLine;
using Devart.SytaTor.Documenter.CommadLineSettingsEditor;
using Devart.SytaTor.Documenter.ConsoleMode;
using Devart.SytaTor.Documenter.ModelBuilder;
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.Documenter.MySql
{
	/// <summary>
	/// ExportModule's IocModuleRegistration as far as it builds: every service it registers but the description
	/// SaveController, whose column comments wait for the object model's columns (IDbColumnsContainer, DbColumn,
	/// IDbObject.CloneTo). Goes with ExportModule once that builds.
	/// </summary>
	[IocRegistration]
	internal class DocumenterServicesRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.Register<DocModelDirector, Devart.SytaTor.Documenter.DocModelDirector>();
			builder.Register<ServerReaders.ServerReaderProvider, IServerReaderProvider>("DocumenterReaderProvider");
			builder.Register<ViewModelFactory, IViewModelFactory>();
			builder.Register<RepositoryErrorHandler, IRepositoryErrorHandler>();
			builder.RegisterSingletone<MySqlDependenciesBuilder, Devart.SytaTor.Documenter.DependeciesBuilder>();
			builder.RegisterSingletone<ConnectionController, IConnectionController>();
			builder.RegisterSingletone<HtmlImageProvider, IHtmlImageProvider>();
			builder.RegisterSingletone<TreeBuilder, IDocumentTreeBuilder>();
			builder.RegisterSingletone<DatabaseTreeBuilder, IDatabaseTreeBuilder>();
			builder.RegisterSingletone<DocModelUtilsEx, DocModelUtils>();
			builder.RegisterSingletone<MySqlProvider, ICommandLineProvider>();
			builder.Register<DocumenterCmdEditorBuilder, DocumenterCmdEditorBuilder>();
			builder.RegisterSingletone<DocumenterCommandLineParameters, DocumenterCommandLineParameters>();
			builder.RegisterSingletone<ModelDdlScriptBuilder, IModelDdlScriptBuilder>();
		}
	}
}
