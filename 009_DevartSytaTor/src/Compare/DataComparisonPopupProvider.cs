using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The data comparison document's tool bar: the filter, the synchronization direction, the object mapping, the
	/// report, change, refresh and synchronize commands of the data comparison.
	/// </summary>
	internal class DataComparisonPopupProvider : PopupProvider
	{
		public DataComparisonPopupProvider()
		{
			CommandGroup = "DocumentCompare";
		}

		protected override void Initialize(string toolBarName, string contentMenuName)
		{
			RegisterCommandInfo("ComparisonFilter", toolBarName, 520, CommandBarControlType.Menu);
			RegisterCommandInfo("ChangeSyncDirection", toolBarName, 1010, CommandBarControlType.Button);
			RegisterCommandInfo("ShowObjectMapping", toolBarName, 1020, CommandBarControlType.Button);
			RegisterCommandInfo("GenerateComparisonReport", toolBarName, 1620, CommandBarControlType.Button);
			RegisterCommandInfo("ChangeComparison", toolBarName, 2010, CommandBarControlType.Button);
			RegisterCommandInfo("Refresh", toolBarName, 2020, CommandBarControlType.Button);
			RegisterCommandInfo("Synchronize", toolBarName, 2030, CommandBarControlType.Button);
			base.Initialize(toolBarName, contentMenuName);
		}
	}
}
