/*
 * Generic MySQL schema synchronization options page that keeps its settings under the options id
 * MySqlSchemaSynchronization; the type argument must be a class implementing IComparisonObject.
 */
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.UI;
using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
using Devart.SytaTor.Compare.Wizards;
using Devart.Shell;

namespace MySqlComparisonWizards
{
	class MySqlSchemaSynchronizationOptionsPage<TComparisonObject> : DatabaseSynchronizationOptionsPage<TComparisonObject>
		where TComparisonObject : class, IComparisonObject
	{
		public MySqlSchemaSynchronizationOptionsPage(IWizard wizard) : base(wizard)
		{
		}

		protected override string OptionsId => "MySqlSchemaSynchronization";
	}
}
