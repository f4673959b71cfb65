using System.Runtime.InteropServices;
using Devart.Shell;

namespace Devart.SytaTor.Compare.MySql
{
	/// <summary>
	/// The MySQL comparison engine. Its container is the shell's container for this type's GUID, where
	/// the MySQL comparison registrations (the engine here, the screens in IocModuleRegistration) go.
	/// </summary>
	[Guid("9CB5027C-8972-4873-B063-6B48D452AC77")]
	public class MySqlComparisonService : IComparisonService
	{
		public MySqlComparisonService()
		{
			Container = ServiceManager.GetContainer(typeof(MySqlComparisonService).GUID);
			Container.RegisterInstance<IIocContainer>(Container);
			Container.RegisterInstance<IComparisonService>(this);
			Container.Register<MySqlDmlGenerator, IDmlGenerator>();
			Container.Register<MySqlDatabaseMetadataProvider, IDatabaseMetadataProvider>();
			Container.Register<SchemaComparison, ISchemaComparison>();
			Container.Register<DataComparison, IDataComparison>();
			Container.Register<SchemaSynchronization, ISchemaSynchronization>();
			Container.Register<DataSynchronization, IDataSynchronization>();
			Container.Register<SchemaComparisonOptions, ISchemaComparisonOptions>();
			Container.Register<DataComparisonOptions, IDataComparisonOptions>();
			Container.Register<SchemaCompareSerializer, SchemaCompareSerializer>();
			Container.Register<DataCompareSerializer, DataCompareSerializer>();
		}

		public IIocContainer Container { get; }

		/// <summary>
		/// With no target, the script of the source: its create script, the server's SHOW CREATE text.
		/// </summary>
		public string GetAlterScript(IDbObject source, IDbObject target, ISchemaComparisonOptions options)
		{
			if (target != null)
			{
				throw new System.NotSupportedException("Scripts between two single objects are written by a schema comparison.");
			}
			return source.GetDdlText(options);
		}

		public string GetAlterScript(IDbObject source, IDbObject target, ISchemaComparisonOptions options, bool includeDependent, bool useTransaction, bool includeComments)
		{
			return GetAlterScript(source, target, options);
		}
	}
}
