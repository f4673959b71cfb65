/*
 * MySQL schema synchronization wizard that fixes its Name, allows saving to a command line when
 * the SchemaComparerCmd feature is available, and uses the MySQL options page.
 */
using Devart.Shell;
using System;
using MySqlComparisonWizards;

namespace Devart.SytaTor.Compare.Wizards
{
	public class MySqlSchemaSynchronizationWizard : SchemaSynchronizationWizard
	{
		public MySqlSchemaSynchronizationWizard(IIocContainer container)
			: base(container)
		{
			Name = "SchemaSynchronizationWizard";
		}

		protected override bool AllowSaveToCommandLine => ServiceManager.Features.IsAvailable("SchemaComparerCmd");

		protected override Type OptionsPageType => typeof(MySqlSchemaSynchronizationOptionsPage<SchemaComparisonObject>);
	}
}
