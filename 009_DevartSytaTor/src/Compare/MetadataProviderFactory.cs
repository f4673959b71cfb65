using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Makes a comparison side through the comparison service of a container (a provider's
	/// container, which holds IComparisonService, or the service's own container).
	/// </summary>
	public static class MetadataProviderFactory
	{
		public static IDatabaseMetadataProvider CreateDatabaseProvider(IIocContainer container, IDataConnection dataConnection, string databaseName)
		{
			return CreateDatabaseProvider(container, dataConnection.ConnectionSupport, databaseName ?? dataConnection.Database);
		}

		public static IDatabaseMetadataProvider CreateDatabaseProvider(IIocContainer container, IDataConnectionSupport connectionSupport, string databaseName)
		{
			IIocContainer comparisonContainer = container.IsRegistered<IComparisonService>() ? container.Resolve<IComparisonService>().Container : container;
			IDatabaseMetadataProvider provider = comparisonContainer.Resolve<IDatabaseMetadataProvider>();
			provider.ConnectionSupport = connectionSupport;
			provider.SchemaName = string.IsNullOrEmpty(databaseName) ? connectionSupport?.Database : databaseName;
			return provider;
		}
	}
}
