/*
 * Registers the commands used by the data and schema comparison documents with an
 * ICommandsIntegration service. Each public method first ensures the shared DocumentCompare
 * command set exists. It then ensures the caller's uiConsts.CommandGroup exists and adds its own
 * comparison command there. Depending on two flags, it may add that command again under the shared
 * DatabaseCompare group, plus a separate menu entry. Every group is created, after a ContainsGroup
 * check, before any command is added to it, so either method can run first and both can run in the
 * same session.
 */
using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.Integration.Interfaces;
using static Devart.SytaTor.CompareSR;

namespace Devart.SytaTor.Compare;
public static class CompareUI
{
    /// <summary>
    /// Registers the data comparison entry points: always in the caller's group, and in
    /// DatabaseCompare when canAddBaseCommands or isIdeTypeStudio is set. With both flags false,
    /// only the shared document commands and one DataComparison command are added.
    /// </summary>
    public static void AddDataCompareCommands(CompareUIConsts uiConsts, bool isIdeTypeStudio, ICommandsIntegration commands, bool canAddBaseCommands)
    {
        // Runs first so the shared document commands exist whichever public method the host calls
        // first. The guard inside that method makes the second caller skip the whole set.
        CompareUI.AddDocumentCompareCommands(commands);
        // Checking before adding lets the data and schema methods share one uiConsts.CommandGroup
        // without creating it twice. The group has to exist before Add places a command in it.
        if (!commands.ContainsGroup(uiConsts.CommandGroup))
        {
            commands.AddGroup(uiConsts.CommandGroup);
        }
        // Added unconditionally, so this is the one data comparison command present in every flag
        // combination.
        commands.Add("DataComparison", uiConsts.CommandGroup, "Database", DataComparisonNewCmdText, DataComparisonNewCmdTooltip, 1831, CommandBehaviour.None);
        // Either branch below needs DatabaseCompare, so the group is created when at least one
        // flag is true. Example: canAddBaseCommands false and isIdeTypeStudio true creates the
        // group, then skips the next block and adds only DataComparisonMenu.
        if (canAddBaseCommands | isIdeTypeStudio)
        {
            if (!commands.ContainsGroup("DatabaseCompare"))
            {
                commands.AddGroup("DatabaseCompare");
            }
        }
        // The same DataComparison id is registered a second time, this time under DatabaseCompare,
        // with identical text, tooltip and numeric value.
        if (canAddBaseCommands)
        {
            commands.Add("DataComparison", "DatabaseCompare", "Database", DataComparisonNewCmdText, DataComparisonNewCmdTooltip, 1831, CommandBehaviour.None);
        }
        // The studio variant gets its own id, DataComparisonMenu, but reuses the text, tooltip,
        // numeric value and behaviour of DataComparison.
        if (isIdeTypeStudio)
        {
            commands.Add("DataComparisonMenu", "DatabaseCompare", "Database", DataComparisonNewCmdText, DataComparisonNewCmdTooltip, 1831, CommandBehaviour.None);
        }
    }
    /// <summary>
    /// Schema counterpart of AddDataCompareCommands with the same flag logic. The difference is
    /// that both SchemaComparison registrations use Toggle behaviour.
    /// </summary>
    public static void AddSchemaCompareCommands(CompareUIConsts uiConsts, bool isIdeTypeStudio, ICommandsIntegration commands, bool canAddBaseCommands)
    {
        CompareUI.AddDocumentCompareCommands(commands);
        if (!commands.ContainsGroup(uiConsts.CommandGroup))
        {
            commands.AddGroup(uiConsts.CommandGroup);
        }
        // Unlike DataComparison, this command is registered with Toggle, and the same flag is used
        // again for the DatabaseCompare copy below.
        commands.Add("SchemaComparison", uiConsts.CommandGroup, "Database", SchemaComparisonNewCmdText, SchemaComparisonNewCmdToolTip, 1830, CommandBehaviour.Toggle);
        if (canAddBaseCommands | isIdeTypeStudio)
        {
            if (!commands.ContainsGroup("DatabaseCompare"))
            {
                commands.AddGroup("DatabaseCompare");
            }
        }
        if (canAddBaseCommands)
        {
            commands.Add("SchemaComparison", "DatabaseCompare", "Database", SchemaComparisonNewCmdText, SchemaComparisonNewCmdToolTip, 1830, CommandBehaviour.Toggle);
        }
        if (isIdeTypeStudio)
        {
            // The menu variant uses None, so it is not a toggle, unlike the two SchemaComparison
            // entries above.
            commands.Add("SchemaComparisonMenu", "DatabaseCompare", "Database", SchemaComparisonNewCmdText, SchemaComparisonNewCmdToolTip, 1830, CommandBehaviour.None);
        }
    }
    /// <summary>
    /// Adds the commands common to both comparison documents, all with category argument Compare,
    /// under DocumentCompare. The presence of that group is the only marker that this has already
    /// run.
    /// </summary>
    private static void AddDocumentCompareCommands(ICommandsIntegration commands)
    {
        if (commands.ContainsGroup("DocumentCompare"))
        {
            // Returning here prevents the second public method from registering every shared
            // command a second time.
            return;
        }
        // The group is created before the first Add so every command below has a group to join.
        commands.AddGroup("DocumentCompare");
        commands.Add("Refresh", "DocumentCompare", "Compare", RefreshCmdText, RefreshCmdToolTip, 43, CommandBehaviour.Document);
        commands.Add("ChangeComparison", "DocumentCompare", "Compare", ChangeComparisonCmdText, ChangeComparisonCmdToolTip, 1802, CommandBehaviour.Document);
        commands.Add("Synchronize", "DocumentCompare", "Compare", SynchronizeCmdText, SynchronizeCmdToolTip, 1807, CommandBehaviour.Document);
        commands.Add("StopComparison", "DocumentCompare", "Compare", StopExecutionCmdText, StopExecutionCmdToolTip, 44, CommandBehaviour.Document);
        commands.Add("ExcludeSelected", "DocumentCompare", "Compare", ExcludeSelectedCmdText, ExcludeSelectedCmdToolTip, 1809, CommandBehaviour.Document);
        commands.Add("IncludeSelected", "DocumentCompare", "Compare", IncludeSelectedCmdText, IncludeSelectedCmdToolTip, 1808, CommandBehaviour.Document);
        // This entry precedes four group-by choices. Of those, only ComparisonGroupByType is
        // registered with Checked as well as Document.
        commands.Add("ComparisonGroupBy", "DocumentCompare", "Compare", ComparisonGroupByCmdText, ComparisonGroupByCmdToolTip, 1810, CommandBehaviour.ShowText);
        commands.Add("ComparisonGroupByType", "DocumentCompare", "Compare", GroupByObjectTypeCmdText, GroupByObjectTypeCmdToolTip, -1, CommandBehaviour.Document | CommandBehaviour.Checked);
        commands.Add("ComparisonGroupByOperation", "DocumentCompare", "Compare", GroupByOperationCmdText, GroupByOperationCmdToolTip, -1, CommandBehaviour.Document);
        commands.Add("ComparisonGroupByStatus", "DocumentCompare", "Compare", GroupByStatusCmdText, GroupByStatusCmdToolTip, -1, CommandBehaviour.Document);
        commands.Add("ComparisonGroupByNoGroup", "DocumentCompare", "Compare", GroupByNoGroupsCmdText, GroupByNoGroupsCmdToolTip, -1, CommandBehaviour.Document);
        // This is the only entry that passes null as its text. The details-panel string goes in
        // the tooltip position, and Toggle is combined with Document.
        commands.Add("ShowHideDetailsPanel", "DocumentCompare", "Compare", null, ShowHideDetailsPanelCmdText, -1, CommandBehaviour.Document | CommandBehaviour.Toggle);
        commands.Add("GenerateComparisonReport", "DocumentCompare", "Compare", GenerateComparisonReportCmdText, GenerateComparisonReportCmdTooltip, 1824, CommandBehaviour.ShowText);
        commands.Add("ObjectsFilter", "DocumentCompare", "Compare", ObjectsFilterCmdText, ObjectsFilterToolTip, 62, CommandBehaviour.ShowText);
        commands.Add("ResetOperationToDefault", "DocumentCompare", "Compare", ResetOperationToDefaultCmdText, ResetOperationToDefaultToolTip, -1, CommandBehaviour.ShowText);
        commands.Add("SchemaComparisonGroupBy", "DocumentCompare", "Compare", SchemaComparisonGroupByCmdText, SchemaComparisonGroupByCmdToolTip, -1, CommandBehaviour.Document | CommandBehaviour.DropDown);
        commands.Add("ExpandAll", "DocumentCompare", "Compare", ExpandAllCmdText, ExpandAllCmdToolTip, 66, CommandBehaviour.ShowText);
        commands.Add("CollapseAll", "DocumentCompare", "Compare", CollapseAllCmdText, CollapseAllCmdToolTip, 67, CommandBehaviour.ShowText);
        commands.Add("ShowTableMapping", "DocumentCompare", "Compare", ChangeTableMapping, ChangeTableMappingToolTip, 1811, CommandBehaviour.ShowText);
        // Registered with empty text and empty tooltip, as is DataCompareResultVisibleColumns
        // below.
        commands.Add("DetailsSeparateLayout", "DocumentCompare", "Compare", string.Empty, string.Empty, -1, CommandBehaviour.None);
        // These three take their strings from TextCompareSR rather than CompareSR. HexView passes
        // the same tooltip string as both text and tooltip.
        commands.Add("HexView", "DocumentCompare", "Compare", TextCompareSR.ViewHexTooltip, TextCompareSR.ViewHexTooltip, 2206, CommandBehaviour.ShowText);
        commands.Add("SortColumnsAlphabetical", "DocumentCompare", "Compare", Devart.SytaTor.TextCompareSR.SortColumnsAndConstraintsText, Devart.SytaTor.TextCompareSR.SortColumnsAndConstraintsTooltip, 100, CommandBehaviour.Document | CommandBehaviour.ShowText);
        commands.Add("ComparisonFormatDdl", "DocumentCompare", "Compare", Devart.SytaTor.TextCompareSR.FormatDdlCmdText, Devart.SytaTor.TextCompareSR.FormatDdlCmdTooltip, 1837, CommandBehaviour.Document | CommandBehaviour.ShowText);
        commands.Add("ComparisonFilter", "DocumentCompare", "Compare", FilterCmdText, FilterCmdToolTip, 1700, CommandBehaviour.Document);
        // ComparisonFilterAll is flagged Checked, while the Different and Equal filters that
        // follow are Toggle. Each is combined with Document.
        commands.Add("ComparisonFilterAll", "DocumentCompare", "Compare", FilterAllCmdText, FilterAllCmdToolTip, 1701, CommandBehaviour.Document | CommandBehaviour.Checked);
        commands.Add("ComparisonFilterDifferent", "DocumentCompare", "Compare", FilterWithDifferentCmdText, FilterDifferentCmdToolTip, 1702, CommandBehaviour.Document | CommandBehaviour.Toggle);
        commands.Add("ComparisonFilterEqual", "DocumentCompare", "Compare", FilterWithEqualCmdText, FilterEqualCmdToolTip, 1703, CommandBehaviour.Document | CommandBehaviour.Toggle);
        commands.Add("ComparisonFilterConflict", "DocumentCompare", "Compare", FilterConflictCmdText, FilterConflictCmdToolTip, 1706, CommandBehaviour.ShowText);
        commands.Add("ComparisonFilterValid", "DocumentCompare", "Compare", FilterValidCmdText, FilterValidCmdToolTip, -1, CommandBehaviour.Document | CommandBehaviour.ShowText);
        commands.Add("ComparisonFilterInValid", "DocumentCompare", "Compare", FilterInvalidCmdText, FilterInvalidCmdToolTip, -1, CommandBehaviour.Document | CommandBehaviour.ShowText);
        commands.Add("ChangeSyncDirection", "DocumentCompare", "Compare", ChangeSyncDirectionCmdText, ChangeSyncDirectionCmdToolTip, 819, CommandBehaviour.Document | CommandBehaviour.ShowText);
        // The four difference-navigation commands are registered with no behaviour flags.
        commands.Add("NavigateNextDifference", "DocumentCompare", "Compare", NextDifference, NavigateNextDifferenceToolTip, 53, CommandBehaviour.None);
        commands.Add("NavigatePreviousDifference", "DocumentCompare", "Compare", PreviousDifference, NavigatePreviousDifferenceToolTip, 52, CommandBehaviour.None);
        commands.Add("NavigateNextDifferenceInColumn", "DocumentCompare", "Compare", NextDifferenceInColumn, NavigateNextDifferenceInColumnToolTip, 54, CommandBehaviour.None);
        commands.Add("NavigatePreviousDifferenceInColumn", "DocumentCompare", "Compare", PreviousDifferenceInColumn, NavigatePreviousDifferenceInColumnToolTip, 55, CommandBehaviour.None);
        // Passes the same numeric value, 1811, as ShowTableMapping above.
        commands.Add("ShowObjectMapping", "DocumentCompare", "Compare", ChangeObjectMapping, ChangeObjectMappingToolTip, 1811, CommandBehaviour.None);
        commands.Add("LockKeyColumns", "DocumentCompare", "Compare", LockKeyColumns, LockKeyColumnsToolTip, 1825, CommandBehaviour.None);
        commands.Add("HideUnmodifiedColumns", "DocumentCompare", "Compare", HideUnmodifiedColumns, HideUnmodifiedColumnsToolTip, 1827, CommandBehaviour.None);
        commands.Add("DataCompareResultVisibleColumns", "DocumentCompare", "Compare", string.Empty, string.Empty, 2216, CommandBehaviour.None);
        commands.Add("DataCompareHideEmptyColumns", "DocumentCompare", "Compare", HideEmptyColumns, HideEmptyColumnsToolTip, 1842, CommandBehaviour.None);
        commands.Add("ComparisonFilterSelected", "DocumentCompare", "Compare", FilterSelectedCmdText, FilterSelectedCmdToolTip, 1709, CommandBehaviour.Document | CommandBehaviour.Toggle);
        commands.Add("ComparisonFilterUnSelected", "DocumentCompare", "Compare", FilterUnSelectedCmdText, FilterUnSelectedCmdToolTip, 1710, CommandBehaviour.Document | CommandBehaviour.Toggle);
        commands.Add("ComparisonSourceObject", "DocumentCompare", "Compare", ComparisonEditSourceObjectCmdText, ComparisonEditSourceObjectCmdToolTip, -1, CommandBehaviour.Document | CommandBehaviour.ShowText);
        commands.Add("ComparisonTargetObject", "DocumentCompare", "Compare", ComparisonEditTargetObjectCmdText, ComparisonEditTargetObjectCmdToolTip, -1, CommandBehaviour.Document | CommandBehaviour.ShowText);
        commands.Add("ComparisonEditProjectSourceItem", "DocumentCompare", "Compare", ComparisonEditProjectSourceItemCmdText, ComparisonEditProjectSourceItemCmdToolTip, -1, CommandBehaviour.ShowText);
        commands.Add("ComparisonEditProjectTargetItem", "DocumentCompare", "Compare", ComparisonEditProjectTargetItemCmdText, ComparisonEditProjectTargetItemCmdToolTip, -1, CommandBehaviour.ShowText);
        // This is the last shared command. Any new command common to both documents belongs inside
        // this guarded block so it is registered once with the rest.
        commands.Add("ScriptPreview", "DocumentCompare", "Compare", SchemaComparisonPreviewCmdToolText, SchemaComparisonPreviewCmdToolTip, 902, CommandBehaviour.Document | CommandBehaviour.ShowText);
    }
}
