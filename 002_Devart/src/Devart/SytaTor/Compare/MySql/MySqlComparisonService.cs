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
			Container.Register<MySqlScriptsFolderMetadataProvider, IScriptFolderMetadataProvider>();
			Container.Register<MySqlSourceControlMetadataProvider, ISourceControlMetadataProvider>();
			Container.Register<MySqlSchemaComparison, ISchemaComparison>();
			Container.Register<DataComparison, IDataComparison>();
			Container.Register<SchemaSynchronization, ISchemaSynchronization>();
			Container.Register<SynchronizationStrategyFactory, ISynchronizationStrategyFactory>();
			Container.Register<DataSynchronization, IDataSynchronization>();
			Container.Register<SchemaComparisonOptions, ISchemaComparisonOptions>();
			Container.Register<DataComparisonOptions, IDataComparisonOptions>();
			Container.Register<SchemaCompareSerializer, SchemaCompareSerializer>();
			Container.Register<DataCompareSerializer, DataCompareSerializer>();
			Container.Register<Devart.SytaTor.Controls.MySqlDatabaseDestinationPresenter, Devart.SytaTor.Controls.IDatabaseDestinationPresenter>();
		}

		public IIocContainer Container { get; }

		/// <summary>
		/// With no target, the script of the source: its create script, the server's SHOW CREATE text.
		/// With a target, the statements that turn the target into the source as a schema
		/// synchronization writes them (an ALTER TABLE for a table); empty when the two are equal.
		/// </summary>
		public string GetAlterScript(IDbObject source, IDbObject target, ISchemaComparisonOptions options)
		{
			if (target == null)
			{
				return source.GetDdlText(options);
			}
			string objectType = System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase((source.ObjectType ?? string.Empty).ToLowerInvariant());
			SchemaObjectDefinition from = MySqlDatabaseMetadataProvider.CreateDefinition(objectType, target.Name, target.GetDdlText(options), target.SchemaName);
			SchemaObjectDefinition to = MySqlDatabaseMetadataProvider.CreateDefinition(objectType, source.Name, source.GetDdlText(options), source.SchemaName);
			if (from.Definition == to.Definition)
			{
				return string.Empty;
			}
			MySqlDmlGenerator generator = new MySqlDmlGenerator();
			return generator.FormatScript(generator.GetAlterStatements(to, from));
		}

		public string GetAlterScript(IDbObject source, IDbObject target, ISchemaComparisonOptions options, bool includeDependent, bool useTransaction, bool includeComments)
		{
			return GetAlterScript(source, target, options);
		}
	}
}
