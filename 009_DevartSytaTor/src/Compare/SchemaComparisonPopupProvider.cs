using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The schema comparison document's tool bar and context menu: the comparison's commands
	/// (ShowChangesPopupProvider's: grouping, filter, the source and target objects, include and
	/// exclude, report, change, refresh, synchronize) and those of the schema grid (groups expanded
	/// or collapsed, operations reset, the script preview).
	/// </summary>
	internal class SchemaComparisonPopupProvider : ShowChangesPopupProvider
	{
		protected override void Initialize(string toolBarName, string contentMenuName)
		{
			RegisterCommandInfo("ExpandAll", toolBarName, 540, CommandBarControlType.Button);
			RegisterCommandInfo("CollapseAll", toolBarName, 550, CommandBarControlType.Button);
			RegisterCommandInfo("ResetOperationToDefault", toolBarName, 1030, CommandBarControlType.Button);
			RegisterCommandInfo("ScriptPreview", toolBarName, 1630, CommandBarControlType.Button);
			base.Initialize(toolBarName, contentMenuName);
		}
	}
}
