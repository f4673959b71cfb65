/*
 * Data-comparison output page of the synchronization wizard, with a vertical offset of 80, the
 * synchronization direction shown, and no way to change the scripts folder structure.
 */
using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
using Devart.Shell;
namespace Devart.SytaTor.Compare.Wizards
{
	public class DataSynchronizationOutputPage : DatabaseSynchronizationOutputPage<DataComparisonObject>
	{
		public DataSynchronizationOutputPage(IWizard wizard)
			: base(wizard)
		{
		}
		protected override int VerticalOffset
		{
			get
			{
				return 80;
			}
		}
		protected override bool ShowSynchronizationDirection
		{
			get
			{
				return true;
			}
		}
		protected override bool CanChangeScriptsFolderStructure
		{
			get
			{
				return false;
			}
		}
	}
}
