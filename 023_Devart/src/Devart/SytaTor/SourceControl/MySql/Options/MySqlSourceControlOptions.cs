/*
 * Builds MySQL source-control options by resolving schema and data comparison option objects from
 * the comparison service's container, resetting schema options to defaults, then overwriting
 * selected settings with MySQL-specific values. SetDefaults repeats the base reset followed by the
 * same overrides.
 */
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.SourceControl;
using Devart.Shell;
using Devart.Shell.Common.OptionGroup;

namespace Devart.SytaTor.SourceControl.MySql.Options
{
	internal class MySqlSourceControlOptions : SourceControlOptionsBase
	{
		public MySqlSourceControlOptions(IIocContainer c)
		{
			base.SchemaComparisonOptions = c.Resolve<IComparisonService>().Container.Resolve<ISchemaComparisonOptions>();
			base.DataComparisonOptions = c.Resolve<IComparisonService>().Container.Resolve<IDataComparisonOptions>();
			((IOptionGroup)base.SchemaComparisonOptions).SetDefaults();
			// Runs after the schema defaults are set, so its values are the last ones written.
			ApplyMySqlDefaults();
		}

		public override void SetDefaults()
		{
			// The base reset comes first, so the MySQL values written next take precedence.
			base.SetDefaults();
			ApplyMySqlDefaults();
		}

		void ApplyMySqlDefaults()
		{
			// default(SynchronizeType) is the enum's zero value.
			base.SchemaComparisonOptions.SetValue("SynchronizeType", default(SynchronizeType));
			base.SchemaComparisonOptions.SetValue("IgnoreComments", false);
			base.SchemaComparisonOptions.SetValue("QuoteObjectNames", true);
			base.SchemaComparisonOptions.SetValue("IgnorePrincipalTypeForGrantsInMaria", true);
			base.SchemaComparisonOptions.SetValue("IgnoreAppTimeColumns", false);
			base.SchemaComparisonOptions.SetValue("IgnoreAppTimePeriodsName", false);
			base.SchemaComparisonOptions.SetValue("IgnoreSystemVersionColumns", false);
			base.SchemaComparisonOptions.SetValue("IgnoreWhiteSpace", false);
			base.SchemaComparisonOptions.SetValue("IgnorePermissions", false);

			// Every call creates and registers another group holding IncludePermissions set to
			// true.
			var permissionsGroup = new SimpleOptionGroup();
			base.SchemaComparisonOptions.RegisterOptionGroup(permissionsGroup);

			permissionsGroup.AddOption("IncludePermissions", true);

			base.SchemaComparisonOptions.ScriptsFolderStructureOptions.SetDefaults();

			base.DataComparisonOptions.SetValue("DisableForeignKeys", true);
			base.DataComparisonOptions.SetValue("DisableDmlTriggers", true);
		}

	}
}
