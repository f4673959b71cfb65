/*
 * After the base updates the compare operations, adds Mapping and Schemas when a stored schema
 * mapping exists and no longer matches the comparison's current mapping; with no stored mapping,
 * nothing is added.
 */
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Wizards;
using Devart.Shell;

namespace MySqlComparisonWizards
{
	class MySqlSchemaComparisonWizardController : SchemaComparisonWizardController
	{
		public MySqlSchemaComparisonWizardController(IIocContainer container)
			: base(container)
		{
		}

		public override void UpdateCompareChanges(SchemaComparison comparison)
		{
			base.UpdateCompareChanges(comparison);
			MySqlSchemaComparisonSettingsStorage settings = (MySqlSchemaComparisonSettingsStorage)ComparisonSettingsStorage;
			if (settings.SchemaMappings != null && !settings.IsSchemaMappingEqual(((MySqlSchemaComparison)comparison).SchemaMapping.MappingData.SchemasMap))
				CompareOperations |= CompareOperationType.Mapping | CompareOperationType.Schemas;
		}
	}
}
