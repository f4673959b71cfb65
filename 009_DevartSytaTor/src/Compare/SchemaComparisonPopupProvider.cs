using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The schema comparison document's tool bar and context menu: the comparison's commands
	/// (grouping, filter, include and exclude, report, change, refresh, synchronize) and those of
	/// the schema grid (groups expanded or collapsed, operations reset, the script preview).
	/// </summary>
	internal class SchemaComparisonPopupProvider : PopupProvider
	{
		public SchemaComparisonPopupProvider()
		{
			CommandGroup = "DocumentCompare";
		}

		protected override void Initialize(string toolBarName, string contentMenuName)
		{
			RegisterCommandInfo("ComparisonGroupBy", toolBarName, 520, CommandBarControlType.Menu);
			RegisterCommandInfo("ObjectsFilter", toolBarName, 530, CommandBarControlType.Button);
			RegisterCommandInfo("ExpandAll", toolBarName, 540, CommandBarControlType.Button);
			RegisterCommandInfo("CollapseAll", toolBarName, 550, CommandBarControlType.Button);
			RegisterCommandInfo("ExcludeSelected", toolBarName, 1010, CommandBarControlType.Button);
			RegisterCommandInfo("IncludeSelected", toolBarName, 1020, CommandBarControlType.Button);
			RegisterCommandInfo("ResetOperationToDefault", toolBarName, 1030, CommandBarControlType.Button);
			RegisterCommandInfo("GenerateComparisonReport", toolBarName, 1620, CommandBarControlType.Button);
			RegisterCommandInfo("ScriptPreview", toolBarName, 1630, CommandBarControlType.Button);
			RegisterCommandInfo("ChangeComparison", toolBarName, 2010, CommandBarControlType.Button);
			RegisterCommandInfo("Refresh", toolBarName, 2020, CommandBarControlType.Button);
			RegisterCommandInfo("Synchronize", toolBarName, 2030, CommandBarControlType.Button);
			base.Initialize(toolBarName, contentMenuName);
		}
	}
}
