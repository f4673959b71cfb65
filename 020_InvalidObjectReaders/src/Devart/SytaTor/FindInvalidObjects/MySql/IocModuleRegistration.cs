/*
 * Registers the MySQL implementations of the invalid-object search services in the IoC container,
 * each under the interface the shared search code resolves, tagged with the FindInvalidObjects
 * feature.
 */
using Devart.Shell;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.SytaTor.FindInvalidObjects.MySql.Strategies.RepositoryStrategy;
using Devart.SytaTor.FindInvalidObjects.MySql.ViewModel;
using Devart.SytaTor.Repository;
using InvalidObjectReaders;

namespace Devart.SytaTor.FindInvalidObjects.MySql
{
  [IocRegistration(Feature = "FindInvalidObjects")]
  internal class IocModuleRegistration : IIocModuleRegistration
  {
    public void Register(IIocContainerBuilder builder)
    {
      // The name works as a key: MySqlInvalidObjectsRepositoryProvider resolves
      // IServerReaderProvider with this same string, so both must change together.
      builder.Register<ServerReaderProvider, IServerReaderProvider>("FindInvalidObjectsReaderProvider");
      builder.Register<MySqlInvalidObjectsSearcher, IInvalidObjectsSearcher>();
      builder.Register<MySqlInvalidObjectsRepositoryProvider, IInvalidObjectsRepositoryProvider>();
      builder.Register<MySqlFindInvalidObjectRepositoryStrategy, IFindInvalidObjectStrategy>();
      builder.Register<MySqlFindInvalidObjectConnectionProvider, IFindInvalidObjectConnectionProvider>();
      builder.Register<MySqlInvalidObjectResultViewModel, IInvalidObjectResultViewModel>();
      builder.Register<FixScriptGenerator, IFixScriptGenerator>();
    }
  }
}
