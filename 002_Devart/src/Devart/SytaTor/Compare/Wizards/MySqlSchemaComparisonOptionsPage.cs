using Devart.SytaTor.Compare.Wizards;

namespace Devart.SytaTor.Compare.Wizards
{
#region MySqlSchemaComparisonOptionsPage

	/// <summary>
	/// Represents the wizard page in which options can be selected.
	/// </summary>
	public class MySqlSchemaComparisonOptionsPage : SchemaComparisonOptionsPage
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MySqlSchemaComparisonOptionsPage"/> class with a specified wizard.
		/// </summary>
		/// <param name="wizard">The object supporting the wizard interface.</param>
		public MySqlSchemaComparisonOptionsPage(Devart.Shell.IWizard wizard)
			: base(wizard)
		{
		}
		#region Overrides

		/// <summary>
		/// Option descriptions are always shown on this page.
		/// </summary>
		protected override bool ShowDescriptions => true;

		/// <summary>
		/// Comparison options are saved under this id, kept separate from the data comparison and
		/// synchronization option sets.
		/// </summary>
		protected override string OptionsId => "MySqlSchemaComparison";
		#endregion
	}
	#endregion
}
