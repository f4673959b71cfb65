/*
 * Registers MySQL implementations of the comparison UI on a child container that the parent
 * builder creates under the GUID of MySqlComparisonService. Each Register call pairs a concrete
 * class with the service type it answers for, some under a string key. Command-line, wizard,
 * control and destination services get MySQL subclasses, while shared helpers map to themselves or
 * to their interface. Nothing is resolved here; the method only fills the builder.
 */
using Devart.SytaTor.Compare.CommandLineSettingsEditor;
using Devart.SytaTor.Compare.UI.DataComparison.Controllers;
using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
using Devart.SytaTor.Compare.Wizards;
using Devart.SytaTor.Controls;
using Devart.Shell;
using Devart.SytaTor.Compare.MySql;
using Devart.SytaTor.Compare.UI.MySqlSupport;
using MySqlComparisonWizards;

namespace Devart.SytaTor.Compare.UI.MySql
{
	[IocRegistration]
	class IocModuleRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder parent)
		{
			// Every registration below is made on this child rather than on parent, which ties the
			// MySQL mappings to the comparison service's GUID.
			IIocContainerBuilder container = parent.CreateContainer(typeof(MySqlComparisonService).GUID);

			// The lines commented out register types still outside the build (the command-line editor, the data comparison,
			// the comparison controls, the synchronization wizards, the mapping pages); each comes back with its type.

			// Command line
			container.Register<DataComparisonCmdEditorBuilder, ComparisonCmdEditorBuilder>("DataCompare");
			// This line and the one above register two builders for the same service type,
			// ComparisonCmdEditorBuilder, so the "DataCompare" and "SchemaCompare" keys are what
			// tell them apart at resolution.
			container.Register<SchemaComparisonCmdEditorBuilder, ComparisonCmdEditorBuilder>("SchemaCompare");
			container.Register<ScriptsFolderCmdEditorBuilder, ScriptsFolderCmdEditorBuilder>();
			container.Register<ScriptsFolderCmdEditorModel, ScriptsFolderCmdEditorModel>();
			// The MySQL destination controls are registered under the base control types. A lookup
			// of ScriptsFolderDestinationControl or SourceControlDestinationControl therefore
			// yields the MySQL subclass, with its server version and collation handling.
			container.Register<MySqlScriptsFolderDestinationControl, ScriptsFolderDestinationControl>();
			container.Register<MySqlSourceControlDestinationControl, SourceControlDestinationControl>();

			container.Register<DataSourceExportForm, IDataSourceExportForm>();
			container.Register<MySqlDataSourceExportViewModel, DataSourceExportViewModel>();
			// Data comparison wizard
			container.Register<MySqlDataComparisonWizard, IDataComparisonWizard>();
			// Bound to the base wizard closed over DataComparisonObject; a lookup with another
			// type argument does not match this entry.
			container.Register<MySqlDataSynchronizationWizard, DatabaseSynchronizationWizard<DataComparisonObject>>();
			container.Register<MySqlDataComparisonWizardController, DataComparisonWizardController>();
			// container.Register<DataComparisonMappingPageController, DataComparisonMappingPageController>();

			container.Register<MySqlCompareController, CompareController>();
			container.Register<ConflictCompareController, ConflictCompareController>();
			container.Register<DataSerializer, IDataSerializer>();

			container.Register<DataComparisonCustomColumnMappingForm, DataComparisonCustomColumnMappingForm>();
			container.Register<FilterForm, FilterForm>();
			container.Register<DataComparisonHelper, IDataComparisonHelper>();

			// One MySQL control class is registered under both
			// ComparisonControl<DataComparisonObject> and DataComparisonControl, so either lookup
			// yields it; the schema control is registered the same way below.
			container.Register<MySqlDataComparisonControl, ComparisonControl<DataComparisonObject>>();
			container.Register<MySqlDataComparisonControl, DataComparisonControl>();

			container.Register<CustomQueryEditControl, CustomQueryEditControl>();
			container.Register<DataObjectsViewControl, DataObjectsViewControl>();

			// The keys of the option group controllers are the lookup names; renaming one leaves
			// that option page unresolved.
			// container.Register<MySqlDataComparisonOptionGroupController, IOptionGroupController>("DataComparisonOptionGroupController");
			// container.Register<MySqlDataSynchronizationOptionGroupController, IOptionGroupController>("DataSynchronizationOptionGroupController");

			// Schema comparison wizard
			container.Register<global::Wizards.MySqlDatabaseComparisonDestinationForm, DatabaseComparisonDestinationForm>();
			container.Register<CustomQueriesMappingForm, CustomQueriesMappingForm>();
			container.Register<MySqlSchemaComparisonWizardController, SchemaComparisonWizardController>();
			container.Register<MySqlSchemaComparisonWizard, ISchemaComparisonWizard>();
			container.Register<MySqlSchemaSynchronizationWizard, SchemaSynchronizationWizard>();
			container.Register<MySqlSchemaComparisonControl, ComparisonControl<SchemaComparisonObject>>();
			container.Register<MySqlSchemaComparisonControl, SchemaComparisonControl>();
			// container.Register<SchemaComparisonTableMappingPageController, SchemaComparisonTableMappingPageController>();
			container.Register<MySqlSchemaComparisonOptionGroupController, IOptionGroupController>("SchemaComparisonOptionGroupController");
			container.Register<MySqlSchemaSynchronizationOptionGroupController, IOptionGroupController>("SchemaSynchronizationOptionGroupController");
			container.Register<MySqlSchemaComparisonSettingsStorage, SchemaComparisonSettingsStorage>();

			container.Register<CompareGridValueFormatter, CompareGridValueFormatter>();
		}
	}
}
