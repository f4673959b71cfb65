using Devart.SytaTor.Compare.Wizards;

namespace Devart.SytaTor.Compare.Wizards
{
	/// <summary>
	/// Options page whose settings are stored under the MySQL data comparison id.
	/// </summary>
	public class MySqlDataComparisonOptionsPage : DataComparisonOptionsPage
	{
		public MySqlDataComparisonOptionsPage(Devart.Shell.IWizard wizard)
			: base(wizard)
		{
		}

		protected override string OptionsId => "MySqlDataComparison";
	}
}
