/*
 * Plugs the MySQL documenter into the shell in two steps. GetExports lists the types the host
 * loads, and IocModuleRegistration, one of those types, binds MySQL implementations to the
 * documenter's shared interfaces and base classes in the IoC container. Components resolved
 * through those abstractions then get the MySQL versions, such as the director with its per-type
 * builders and the SQL option tuning from DocModelUtilsEx.
 */
using System.Collections.Generic;
using Devart.SytaTor.Documenter.CommadLineSettingsEditor;
using Devart.SytaTor.Documenter.ConsoleMode;
using Devart.SytaTor.Documenter.Interfaces;
using Devart.SytaTor.Documenter.ModelBuilder;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.Shell.Integration.Interfaces;
using Devart.Shell.Core.CommandLine;
using ServerReaders;
using Devart.SytaTor.Documenter;

namespace Devart.SytaTor.Documenter.MySql
{
	/// <summary>
	/// Class for exporting modules.
	/// </summary>
	public class ExportModule : IExportModule
	{
		#region IExportModule members

		/// <summary>
		/// Each call returns a new array holding the same five types.
		/// </summary>
		public IEnumerable<System.Type> GetExports()
		{
			return new[]
		   {
			   typeof(MySqlProvider),
			   typeof(DocumentVerifier),
			   typeof(SytaTor.Documenter.MySql.DocumentFactory),
			   typeof(IocModuleRegistration),
			   typeof(Module),
		   };
		}

		#endregion IExportModule members
	}

	/// <summary>
	/// Class for IoC container registration.
	/// </summary>
	[IocRegistration]
	internal class IocModuleRegistration : IIocModuleRegistration
	{
		#region IIocModuleRegistration Members

		/// <summary>
		/// Registers classes and interfaces in shell IoC container.
		/// </summary>
		public void Register(IIocContainerBuilder builder)
		{
			// Binding the MySQL director to the base DocModelDirector type means anything asking
			// for the base director gets the per-type builder table set up in its constructor.
			builder.Register<DocModelDirector, Devart.SytaTor.Documenter.DocModelDirector>();
			// The reader provider is the only binding here given a name, DocumenterReaderProvider,
			// which is the key it is stored under.
			builder.Register<ServerReaderProvider, IServerReaderProvider>("DocumenterReaderProvider");
			builder.Register<ViewModelFactory, IViewModelFactory>();
			builder.Register<RepositoryErrorHandler, IRepositoryErrorHandler>();
			builder.RegisterSingletone<MySqlDependenciesBuilder, Devart.SytaTor.Documenter.DependeciesBuilder>();
			builder.RegisterSingletone<SaveController, IDescriptionSaveController>();
			builder.RegisterSingletone<ConnectionController, IConnectionController>();
			builder.RegisterSingletone<HtmlImageProvider, IHtmlImageProvider>();
			builder.RegisterSingletone<TreeBuilder, IDocumentTreeBuilder>();
			builder.RegisterSingletone<DatabaseTreeBuilder, IDatabaseTreeBuilder>();
			// Binding DocModelUtilsEx to DocModelUtils means script options are tuned with the
			// MySQL settings, such as formatted DDL and grants, wherever DocModelUtils is
			// resolved.
			builder.RegisterSingletone<DocModelUtilsEx, DocModelUtils>();

			// MySqlProvider appears both among the exported types and here as the
			// ICommandLineProvider implementation.
			builder.RegisterSingletone<MySqlProvider, ICommandLineProvider>();
			// The command-line editor builder and parameters are registered as their own concrete
			// types, so they are resolved by class rather than by interface.
			builder.Register<DocumenterCmdEditorBuilder, DocumenterCmdEditorBuilder>();
			builder.RegisterSingletone<DocumenterCommandLineParameters, DocumenterCommandLineParameters>();
			builder.RegisterSingletone<ModelDdlScriptBuilder, IModelDdlScriptBuilder>();
		}

		#endregion IIocModuleRegistration Members
	}
}
