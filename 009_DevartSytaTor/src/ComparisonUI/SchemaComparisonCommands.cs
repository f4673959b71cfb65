/*
 * Registers five button commands for the schema comparison popup in the given module after the
 * base provider's own setup; the numbers are passed to RegisterCommandInfo unchanged.
 */
using Devart.Shell;
using Devart.SytaTor.DataEditor;
using Devart.SytaTor.Compare;

namespace ComparisonUI
{
	internal class SchemaComparisonCommands : Devart.Shell.Common.PopupProvider
	{
		protected override void Initialize(string moduleName, string groupName)
		{
			base.Initialize(moduleName, groupName);
			RegisterCommandInfo("ScriptPreview", moduleName, 1610, CommandBarControlType.Button);
			RegisterCommandInfo("ShowTableMapping", moduleName, 2015, CommandBarControlType.Button);
			RegisterCommandInfo("ResetOperationToDefault", moduleName, 3020, CommandBarControlType.Button);
			RegisterCommandInfo("ExpandAll", moduleName, 4020, CommandBarControlType.Button);
			RegisterCommandInfo("CollapseAll", moduleName, 4030, CommandBarControlType.Button);
		}
	}
}
