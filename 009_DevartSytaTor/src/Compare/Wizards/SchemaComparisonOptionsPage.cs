/*
 * Schema-comparison options page that reads the comparison, loads options and saves the arguments
 * file through the owning wizard, cast each time to SchemaComparisonWizard. It uses the inner
 * comparison options when the options object is a container, and the options object itself
 * otherwise.
 */
using Devart.Shell;
namespace Devart.SytaTor.Compare.Wizards
{
	public class SchemaComparisonOptionsPage : DatabaseComparisonOptionsPage
	{
		public SchemaComparisonOptionsPage(IWizard wizard) : base(wizard)
		{
		}
		/// <summary>
		/// False by default; InitializeComparisonOptions copies this value to the editor control,
		/// and a subclass can override it.
		/// </summary>
		protected virtual bool ShowDescriptions
		{
			get
			{
				return false;
			}
		}
		protected override string ArgsFileName
		{
			get
			{
				return "SchemaCompareArgs.txt";
			}
		}
		protected override object Comparison
		{
			get
			{
				return ((SchemaComparisonWizard)Wizard).SchemaComparison;
			}
		}
		protected override void InitializeComparisonOptions()
		{
			SchemaComparison comparison = ((SchemaComparisonWizard)Wizard).SchemaComparison;
			ComparisonOptions = (comparison.Options as ComparisonOptionsContainer)?.ComparisonOptions ?? comparison.Options;
			this.OptionsEditControl.ShowDescription = ShowDescriptions;
		}
		protected override void SaveArgumentsFile(string fileName)
		{
			((SchemaComparisonWizard)Wizard).SaveArgumentsFile(fileName);
		}
	}
}
