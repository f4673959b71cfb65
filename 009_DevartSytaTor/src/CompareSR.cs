/*
 * Supplies the command texts and tool tips for the comparison documents' menus and toolbars. These
 * cover editing the comparison and its mapping, grouping, filtering, expanding, navigating
 * differences, column display, refresh, stop and synchronize. Most commands come as a pair: a
 * ...CmdText caption and a ...CmdToolTip hint. Every member is a getter that returns a literal, so
 * reading one is cheap and has no side effects. The CompareSR parts are joined into one static
 * class at compile time, so a member name can't be reused in any of them.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// The schema and data comparison texts.
	/// </summary>
	public static partial class CompareSR
	{
		public static string ChangeComparisonCmdText
		{
			// The trailing ellipsis follows the Windows convention for commands that ask for more
			// input before they act.
			get { return "Edit Comparison..."; }
		}

		public static string ChangeComparisonCmdToolTip
		{
			get { return "Change the comparison settings"; }
		}

		public static string ChangeObjectMapping
		{
			// ChangeObjectMapping and ChangeTableMapping are separate captions for the same kind
			// of command, one worded for objects and one for tables.
			get { return "Object Mapping..."; }
		}

		public static string ChangeObjectMappingToolTip
		{
			get { return "Change the object mapping"; }
		}

		public static string ChangeSyncDirectionCmdText
		{
			get { return "Change Direction"; }
		}

		public static string ChangeSyncDirectionCmdToolTip
		{
			// Same wording as SchemaCompareArrowButtonHint.
			get { return "Swap the source and the target"; }
		}

		public static string ChangeTableMapping
		{
			get { return "Table Mapping..."; }
		}

		public static string ChangeTableMappingToolTip
		{
			get { return "Change the table mapping"; }
		}

		public static string CollapseAllCmdText
		{
			get { return "Collapse All"; }
		}

		public static string CollapseAllCmdToolTip
		{
			get { return "Collapse all groups"; }
		}

		public static string ComparisonEditProjectSourceItemCmdText
		{
			// The Edit Source/Target Project Item and Edit Source/Target Object commands form four
			// pairs. They differ only in the side and in project item versus object.
			get { return "Edit Source Project Item"; }
		}

		public static string ComparisonEditProjectSourceItemCmdToolTip
		{
			get { return "Open the source project item"; }
		}

		public static string ComparisonEditProjectTargetItemCmdText
		{
			get { return "Edit Target Project Item"; }
		}

		public static string ComparisonEditProjectTargetItemCmdToolTip
		{
			get { return "Open the target project item"; }
		}

		public static string ComparisonEditSourceObjectCmdText
		{
			get { return "Edit Source Object"; }
		}

		public static string ComparisonEditSourceObjectCmdToolTip
		{
			get { return "Open the source object in its editor"; }
		}

		public static string ComparisonEditTargetObjectCmdText
		{
			get { return "Edit Target Object"; }
		}

		public static string ComparisonEditTargetObjectCmdToolTip
		{
			get { return "Open the target object in its editor"; }
		}

		public static string ComparisonGroupByCmdText
		{
			get { return "Group By"; }
		}

		public static string ComparisonGroupByCmdToolTip
		{
			// ComparisonGroupByCmdText and SchemaComparisonGroupByCmdText share the caption Group
			// By but have their own tool tips.
			get { return "Group the comparison results"; }
		}

		public static string DataComparisonNewCmdText
		{
			get { return "New Data Comparison..."; }
		}

		public static string DataComparisonNewCmdTooltip
		{
			get { return "Compare the data of two databases"; }
		}

		public static string DcompFileFilter
		{
			// A description|pattern filter for saved data comparisons. ScompFileFilter is the
			// schema comparison counterpart.
			get { return "Data Comparison Files (*.dcomp)|*.dcomp"; }
		}

		public static string ExcludeSelectedCmdText
		{
			get { return "Exclude Selected"; }
		}

		public static string ExcludeSelectedCmdToolTip
		{
			// ExcludeSelected and IncludeSelected are opposites. Both toggle whether the chosen
			// objects are part of synchronization, which is the same state FilterSelected and
			// FilterUnSelected show.
			get { return "Exclude the selected objects from synchronization"; }
		}

		public static string ExpandAllCmdText
		{
			get { return "Expand All"; }
		}

		public static string ExpandAllCmdToolTip
		{
			get { return "Expand all groups"; }
		}

		public static string FilterAllCmdText
		{
			// The filter captions are All, Conflicts, Invalid, Selected, Unselected, Valid,
			// Different and Equal. Different and Equal keep their captions under FilterWith...
			// names but their tool tips under FilterDifferent... and FilterEqual... names.
			get { return "All"; }
		}

		public static string FilterAllCmdToolTip
		{
			get { return "Show all objects"; }
		}

		public static string FilterCmdText
		{
			get { return "Filter"; }
		}

		public static string FilterCmdToolTip
		{
			get { return "Filter the comparison results"; }
		}

		public static string FilterConflictCmdText
		{
			get { return "Conflicts"; }
		}

		public static string FilterConflictCmdToolTip
		{
			get { return "Show conflicting objects"; }
		}

		public static string FilterDifferentCmdToolTip
		{
			get { return "Show different objects"; }
		}

		public static string FilterEqualCmdToolTip
		{
			get { return "Show equal objects"; }
		}

		public static string FilterInvalidCmdText
		{
			get { return "Invalid"; }
		}

		public static string FilterInvalidCmdToolTip
		{
			get { return "Show invalid objects"; }
		}

		public static string FilterSelectedCmdText
		{
			get { return "Selected"; }
		}

		public static string FilterSelectedCmdToolTip
		{
			get { return "Show objects included in synchronization"; }
		}

		public static string FilterUnSelectedCmdText
		{
			get { return "Unselected"; }
		}

		public static string FilterUnSelectedCmdToolTip
		{
			get { return "Show objects excluded from synchronization"; }
		}

		public static string FilterValidCmdText
		{
			get { return "Valid"; }
		}

		public static string FilterValidCmdToolTip
		{
			get { return "Show valid objects"; }
		}

		public static string FilterWithDifferentCmdText
		{
			get { return "Different"; }
		}

		public static string FilterWithEqualCmdText
		{
			get { return "Equal"; }
		}

		public static string GenerateComparisonReportCmdText
		{
			get { return "Generate Comparison Report..."; }
		}

		public static string GenerateComparisonReportCmdTooltip
		{
			// The message for a finished report is ComparisonReportGenerateSuccess, in the schema
			// document texts.
			get { return "Write a report of the comparison"; }
		}

		public static string GroupByNoGroupsCmdText
		{
			get { return "No Grouping"; }
		}

		public static string GroupByNoGroupsCmdToolTip
		{
			// The four Group By choices are No Grouping, Object Type, Operation and Status, each
			// with its own tool tip.
			get { return "Show the results without groups"; }
		}

		public static string GroupByObjectTypeCmdText
		{
			// Same text as GroupByObjectType.
			get { return "Object Type"; }
		}

		public static string GroupByObjectTypeCmdToolTip
		{
			get { return "Group the results by object type"; }
		}

		public static string GroupByOperationCmdText
		{
			get { return "Operation"; }
		}

		public static string GroupByOperationCmdToolTip
		{
			get { return "Group the results by synchronization operation"; }
		}

		public static string GroupByStatusCmdText
		{
			get { return "Status"; }
		}

		public static string GroupByStatusCmdToolTip
		{
			get { return "Group the results by comparison status"; }
		}

		public static string HideEmptyColumns
		{
			// HideEmptyColumns and HideUnmodifiedColumns have no Cmd in their names but still pair
			// with a ...ToolTip member.
			get { return "Hide Empty Columns"; }
		}

		public static string HideEmptyColumnsToolTip
		{
			get { return "Hide the columns that hold no values"; }
		}

		public static string HideUnmodifiedColumns
		{
			get { return "Hide Unmodified Columns"; }
		}

		public static string HideUnmodifiedColumnsToolTip
		{
			get { return "Hide the columns that hold no differences"; }
		}

		public static string IncludeSelectedCmdText
		{
			get { return "Include Selected"; }
		}

		public static string IncludeSelectedCmdToolTip
		{
			get { return "Include the selected objects in synchronization"; }
		}

		public static string LockKeyColumns
		{
			get { return "Lock Key Columns"; }
		}

		public static string LockKeyColumnsToolTip
		{
			get { return "Keep the key columns in view while scrolling"; }
		}

		public static string NavigateNextDifferenceInColumnToolTip
		{
			// The four navigation tool tips pair with the NextDifference, NextDifferenceInColumn,
			// PreviousDifference and PreviousDifferenceInColumn captions, which drop the Navigate
			// prefix and the ToolTip suffix.
			get { return "Go to the next difference in the column"; }
		}

		public static string NavigateNextDifferenceToolTip
		{
			get { return "Go to the next difference"; }
		}

		public static string NavigatePreviousDifferenceInColumnToolTip
		{
			get { return "Go to the previous difference in the column"; }
		}

		public static string NavigatePreviousDifferenceToolTip
		{
			get { return "Go to the previous difference"; }
		}

		public static string NextDifference
		{
			get { return "Next Difference"; }
		}

		public static string NextDifferenceInColumn
		{
			get { return "Next Difference in Column"; }
		}

		public static string ObjectsFilterCmdText
		{
			get { return "Objects Filter"; }
		}

		public static string ObjectsFilterToolTip
		{
			// Filters which objects are compared, whereas FilterCmdToolTip filters the results
			// already shown.
			get { return "Filter the compared objects"; }
		}

		public static string PreviousDifference
		{
			get { return "Previous Difference"; }
		}

		public static string PreviousDifferenceInColumn
		{
			get { return "Previous Difference in Column"; }
		}

		public static string RefreshCmdText
		{
			get { return "Refresh"; }
		}

		public static string RefreshCmdToolTip
		{
			get { return "Compare again"; }
		}

		public static string ResetOperationToDefaultCmdText
		{
			get { return "Reset Operation to Default"; }
		}

		public static string ResetOperationToDefaultToolTip
		{
			// Describes the reset in terms of the synchronization operation each result carries,
			// which is what GroupByOperation groups by.
			get { return "Reset the synchronization operation to its default"; }
		}

		public static string SchemaComparisonGroupByCmdText
		{
			get { return "Group By"; }
		}

		public static string SchemaComparisonGroupByCmdToolTip
		{
			get { return "Group the schema comparison results"; }
		}

		public static string SchemaComparisonNewCmdText
		{
			get { return "New Schema Comparison..."; }
		}

		public static string SchemaComparisonNewCmdToolTip
		{
			get { return "Compare the schemas of two databases"; }
		}

		public static string SchemaComparisonPreviewCmdToolText
		{
			get { return "Script Preview"; }
		}

		public static string SchemaComparisonPreviewCmdToolTip
		{
			get { return "Show the synchronization script of the selected objects"; }
		}

		public static string ScompFileFilter
		{
			// Schema comparison files use .scomp, data comparisons use .dcomp, and objects filters
			// use .scflt.
			get { return "Schema Comparison Files (*.scomp)|*.scomp"; }
		}

		public static string ScriptsFolderStructureOptionsPage
		{
			// A page title rather than a command, placed among the commands; it has no tool tip
			// member.
			get { return "Scripts Folder Structure"; }
		}

		public static string ShowHideDetailsPanelCmdText
		{
			// One caption covers both directions, so the text stays the same whether the panel is
			// shown or hidden.
			get { return "Show/Hide Details Panel"; }
		}

		public static string StopExecutionCmdText
		{
			get { return "Stop"; }
		}

		public static string StopExecutionCmdToolTip
		{
			get { return "Stop the comparison"; }
		}

		public static string SynchronizeCmdText
		{
			get { return "Synchronize..."; }
		}

		public static string SynchronizeCmdToolTip
		{
			// The direction is source into target; ChangeSyncDirectionCmdText swaps the two.
			get { return "Synchronize the target with the source"; }
		}
	}
}
