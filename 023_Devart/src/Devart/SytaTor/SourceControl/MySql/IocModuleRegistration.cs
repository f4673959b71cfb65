using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Repository;
using Devart.SytaTor.StringTemplate;
using Devart.Shell;

namespace Devart.SytaTor.SourceControl.MySql
{
  /// <summary>
  /// Service registration class (IoC)
  /// </summary>
  [IocRegistration(Feature = "SourceControl")]
  public class IocModuleRegistration : IIocModuleRegistration
  {
    /// <summary>
    /// Register required services within IoC container.
    /// </summary>
    /// <param name="builder">IocContainerBuilder instance.</param>
    public void Register(IIocContainerBuilder builder)
    {
      builder.Register<SourceControlOptions, ISourceControlOptions>();
      // The same provider is registered under two names so it resolves both by its own name and by
      // the generic "ServerReaderProvider" key.
      builder.Register<MySqlObjectReaders.DatabaseServerReaderProvider, IServerReaderProvider>("SourceControlServerReaderProvider");
      builder.Register<MySqlObjectReaders.DatabaseServerReaderProvider, IServerReaderProvider>("ServerReaderProvider");
      builder.Register<MySqlStaticDataViewModel, LinkStaticDataViewModel>();
      builder.Register<SourceControlRepository, ISourceControlRepository>();
      builder.Register<MySqlLinksFileNameProvider, ILinksFileNameProvider>();
      // Replaces the shared error target with the MySQL one, which downgrades access-denied errors
      // from the user reader.
      builder.Register<SourceControlErrorTarget, global::Devart.SytaTor.SourceControl.SourceControlErrorTarget>();
      // The scripts folders' objects depend on each other as their CREATE texts name them, as the database's do.
      builder.Register<global::Devart.SytaTor.Common.MySql.MySqlDependencyBuilder, global::Devart.SytaTor.Compare.IDependencyBuilder>("Folder");
    }
  }
}
