/*
 * Binds the generic additional-scripts page of the synchronization wizard to data comparison
 * objects and adds nothing to the base page.
 */
namespace Devart.SytaTor.Compare.Wizards
{
	using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
	using Devart.Shell;
	public class DataSynchronizationAdditionalScriptsPage : DatabaseSynchronizationAdditionalScriptsPage<DataComparisonObject>
	{
		public DataSynchronizationAdditionalScriptsPage(IWizard wizard)
			: base(wizard)
		{
		}
	}
}
