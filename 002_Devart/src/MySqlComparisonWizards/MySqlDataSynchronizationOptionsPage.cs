/*
 * Data synchronization options page for MySQL that stores its settings under the options id
 * MySqlDataSynchronization.
 */
using Devart.SytaTor.Compare.Wizards;
using Devart.Shell;

namespace MySqlComparisonWizards
{
	class MySqlDataSynchronizationOptionsPage : DataSynchronizationOptionsPage
	{
		public MySqlDataSynchronizationOptionsPage(IWizard wizard) : base(wizard)
		{
		}

		protected override string OptionsId => "MySqlDataSynchronization";
	}
}
