using Devart.Shell;
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.Documenter.MySql
{
	/// <summary>
	/// The describer's services of ExportModule's IocModuleRegistration (the director, the reader provider, the
	/// dependencies builder, the HTML pictures), which the /document verb needs, registered while ExportModule waits for
	/// the designer's services it also registers (SaveController, ViewModelFactory, ConnectionController...).
	/// </summary>
	[IocRegistration]
	internal class DescriberRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.Register<DocModelDirector, Devart.SytaTor.Documenter.DocModelDirector>();
			builder.Register<ServerReaders.ServerReaderProvider, IServerReaderProvider>("DocumenterReaderProvider");
			builder.RegisterSingletone<MySqlDependenciesBuilder, Devart.SytaTor.Documenter.DependeciesBuilder>();
			builder.RegisterSingletone<HtmlImageProvider, IHtmlImageProvider>();
		}
	}
}
