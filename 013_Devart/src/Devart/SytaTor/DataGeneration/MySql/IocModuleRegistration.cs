/*
 * Registers the MySQL data generation services with the IoC container builder. Each call maps a
 * concrete type to the interface or base type that other code resolves. The first group uses
 * RegisterSingletone and the rest use Register. Several entries map a MySQL subclass onto a shared
 * base class, so code that resolves the base type receives the MySQL variant. The reader provider
 * is registered under a name, so it is only found when that key is asked for.
 */
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.Repository;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql
{
    [IocRegistration]
    internal class IocModuleRegistration : IIocModuleRegistration
    {
        public void Register(IIocContainerBuilder builder)
        {
            builder.RegisterSingletone<MySqlDocumentConverter, IDgDocumentConverter>();
            builder.RegisterSingletone<MySqlDataGeneratorRegistrator, IDgRegistrator>();
            builder.RegisterSingletone<MySqlDgColumnTypeHelper, IDgColumnTypeHelper>();
            builder.RegisterSingletone<DgFactory, IDgFactory>();
            builder.RegisterSingletone<MySqlDgDatabaseValueConverter, IDgDatabaseValueConverter>();
            builder.RegisterSingletone<MySqlDgPreviewValueConverter, IDgPreviewValueConverter>();
            builder.RegisterSingletone<MySqlDgUiHelper, IDgUiHelper>();
            builder.Register<MySqlDgColumnTypeSupportErrors, IDgColumnTypeSupportErrors>();
            // Keyed registration: a resolve call without "DataGenerationReaderProvider" does not
            // reach this provider.
            builder.Register<DatabaseReaderProvider, IServerReaderProvider>("DataGenerationReaderProvider");
            builder.Register<MySqlDgObjectRepositoryWrapper, IDgObjectRepositoryWrapper>();
            builder.Register<DataSyncOptionGroup, DgDataSynchronizationOptions>();

            builder.Register<MySqlDgHelper, IDgHelper>();
            // The interface comes from the Compare namespace, not from the DataGeneration
            // interfaces.
            builder.Register<MySqlDataDirectSynchronizationStrategy, Compare.IDataDirectSynchronizationStrategy>();
            builder.Register<MySqlDataSynchronizationStrategyDecorator, DataSynchronizationStrategyDecorator>();
            
            builder.Register<MySqlWeightedListOptionsViewModel, WeightedListOptionsViewModel>();
            builder.Register<MySqlWeightedListGeneratorSingleValuesOptions, WeightedListGeneratorSingleValuesOptions>();

            // The type is registered as itself, so the container builds the wizard and supplies
            // its dependencies when the class itself is requested.
            builder.Register<Views.PropertiesWizard.PropertiesWizard, Views.PropertiesWizard.PropertiesWizard>();
            builder.Register<DataPopulationWizard, DataPopulationWizard>();

            // Code that asks for the general CacheDataSource base class gets the MySQL cache data
            // source.
            builder.Register<MySqlCacheDataSource, GeneralGenerator.CacheDataSource>();
            builder.Register<MySqlRowIndicesCache, IRowIndicesCache>();
            builder.Register<GeneralGenerator.MySqlDatabaseCacheRepository, IDatabaseCacheRepository>();
            builder.Register<MySqlDatabaseTableValuesGeneratorOptions, DatabaseTableValuesGeneratorOptions>();
            builder.Register<DgControlProvider, IDgControlProvider>();
        }
    }
}
