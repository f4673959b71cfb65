/*
 * Data-comparison options page of the synchronization wizard, which validates the wizard's options
 * each time it saves its state.
 */
using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
using Devart.Shell;
namespace Devart.SytaTor.Compare.Wizards
{
	public class DataSynchronizationOptionsPage : DatabaseSynchronizationOptionsPage<DataComparisonObject>
	{
		public DataSynchronizationOptionsPage(IWizard wizard)
			: base(wizard)
		{
		}
		protected override string OptionsId
		{
			get
			{
				return string.Empty;
			}
		}
		public override void SaveState()
		{
			// Validation runs before the base page stores its state, so the base save works on
			// options that have already been checked.
			ComparisonOptionValidator.Validate(SynchronizationWizard.Options);
			base.SaveState();
		}
	}
}
