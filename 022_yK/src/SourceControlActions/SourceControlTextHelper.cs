using System;
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Interfaces;
using Devart.SytaTor.SourceControl;

namespace SourceControlActions
{
    /// <summary>
    /// Maps source-control enum values to localized display texts. Every method throws
    /// ArgumentException for a value it has no case for, so a new enum member needs a case here.
    /// </summary>
    internal static class SourceControlTextHelper
    {
        public static string GetDataSourceTypeText(SourceControlOperations.SourceControlLocation a)
        {
            switch (a)
            {
                case SourceControlOperations.SourceControlLocation.Database:
                    return Devart.SytaTor.SourceControlSR.DataSourceTypeDatabase;
                case SourceControlOperations.SourceControlLocation.DatabaseFolder:
                    return Devart.SytaTor.SourceControlSR.DataSourceTypeDatabaseFolder;
                case SourceControlOperations.SourceControlLocation.SourceFolder:
                    return Devart.SytaTor.SourceControlSR.DataSourceTypeSourceFolder;
                default:
                    throw new ArgumentException(a.ToString());
            }
        }

        /// <summary>
        /// The text depends on the task type; a task with type None falls back to the text of its
        /// operation.
        /// </summary>
        public static string GetTaskInfoText(SourceControlOperations.ISourceControlTask a)
        {
            SourceControlOperations.SourceControlTaskType taskType = a.TaskType;
            switch (taskType)
            {
                case SourceControlOperations.SourceControlTaskType.RefreshRepository:
                    // Refresh has one text per data source type instead of a formatted one, so
                    // only the first data source (Source) matters here.
                    switch (a.Source)
                    {
                        case SourceControlOperations.SourceControlLocation.Database:
                            return Devart.SytaTor.SourceControlSR.TaskInfoRefreshDatabaseRepository;
                        case SourceControlOperations.SourceControlLocation.DatabaseFolder:
                            return Devart.SytaTor.SourceControlSR.TaskInfoRefreshDatabaseFolderRepository;
                        case SourceControlOperations.SourceControlLocation.SourceFolder:
                            return Devart.SytaTor.SourceControlSR.TaskInfoRefreshSourceFolderRepository;
                        default:
                            var dType = a.Source;
                            throw new ArgumentException(dType.ToString());
                    }
                case SourceControlOperations.SourceControlTaskType.Compare:
                    // The format string takes two arguments: the first data source type text, then
                    // the second (Target).
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoCompare, GetDataSourceTypeText(a.Source), GetDataSourceTypeText(a.Target));
                case SourceControlOperations.SourceControlTaskType.Synchronize:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoSynchronize, GetDataSourceTypeText(a.Source), GetDataSourceTypeText(a.Target));
                case SourceControlOperations.SourceControlTaskType.SynchronizeData:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoSynchronizeData, GetDataSourceTypeText(a.Source), GetDataSourceTypeText(a.Target));
                case SourceControlOperations.SourceControlTaskType.Checkout:
                    return Devart.SytaTor.SourceControlSR.TaskInfoCheckout;
                case SourceControlOperations.SourceControlTaskType.Checkin:
                    return Devart.SytaTor.SourceControlSR.TaskInfoCheckin;
                case SourceControlOperations.SourceControlTaskType.BuildDependencies:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoBuildDependencies, GetDataSourceTypeText(a.Source));
                case SourceControlOperations.SourceControlTaskType.GetAdditionalDependencies:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoGetAdditionalDependencies, GetDataSourceTypeText(a.Source));
                case SourceControlOperations.SourceControlTaskType.Revert:
                    return Devart.SytaTor.SourceControlSR.TaskInfoRevert;
                case SourceControlOperations.SourceControlTaskType.OtherOperations:
                    return Devart.SytaTor.SourceControlSR.TaskInfoOtherOperations;
                case SourceControlOperations.SourceControlTaskType.OneWayCompare:
                    return Devart.SytaTor.SourceControlSR.TaskInfoOneWayCompare;
                case SourceControlOperations.SourceControlTaskType.ThreeWayCompare:
                    return Devart.SytaTor.SourceControlSR.TaskInfoThreeWayCompare;
                case SourceControlOperations.SourceControlTaskType.ThreeWayCompareStaticData:
                    return Devart.SytaTor.SourceControlSR.TaskInfoThreeWayCompareStaticData;
                case SourceControlOperations.SourceControlTaskType.OneWayCompareStaticData:
                    return Devart.SytaTor.SourceControlSR.TaskInfoOneWayCompareStaticData;
                case SourceControlOperations.SourceControlTaskType.None:
                    return GetAlgorithmTypeText(a.Operation);
                default:
                    throw new ArgumentException(a.TaskType.ToString());
            }
        }

        public static string GetAlgorithmTypeText(SourceControlOperations.SourceControlOperation a)
        {
            switch (a)
            {
                case SourceControlOperations.SourceControlOperation.Refresh:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeRefresh;
                case SourceControlOperations.SourceControlOperation.GetLatest:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeCheckout;
                case SourceControlOperations.SourceControlOperation.Commit:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeCheckin;
                case SourceControlOperations.SourceControlOperation.Revert:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeRevert;
                case SourceControlOperations.SourceControlOperation.GetDependencies:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeDependencies;
                // UpdateDf and CleanDf share one text, so they cannot be told apart on screen.
                case SourceControlOperations.SourceControlOperation.UpdateDf:
                case SourceControlOperations.SourceControlOperation.CleanDf:
                    return Devart.SytaTor.SourceControlSR.AlgorithmItemUpdateDf;
                case SourceControlOperations.SourceControlOperation.Undo:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeUndo;
                default:
                    throw new ArgumentException(a.ToString());
            }
        }

        public static string GetAlgorithmStatusText(SourceControlOperations.SourceControlOperation a)
        {
            switch (a)
            {
                case SourceControlOperations.SourceControlOperation.Refresh:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusRefresh;
                case SourceControlOperations.SourceControlOperation.GetLatest:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusCheckout;
                case SourceControlOperations.SourceControlOperation.Commit:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusCheckin;
                case SourceControlOperations.SourceControlOperation.Revert:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusRevert;
                case SourceControlOperations.SourceControlOperation.GetDependencies:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusDependencies;
                case SourceControlOperations.SourceControlOperation.UpdateDf:
                case SourceControlOperations.SourceControlOperation.CleanDf:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusUpdateDf;
                case SourceControlOperations.SourceControlOperation.Undo:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusUndo;
                default:
                    throw new ArgumentException(a.ToString());
            }
        }

        /// <summary>
        /// For schema comparisons the change type comes from which sides are present: both gives
        /// Modify, only Source gives Add, otherwise Remove. That includes the case where both sides
        /// are null.
        /// </summary>
        public static string GetChangeTypeText(ComparisonObjectTreeNode a)
        {
            if (a.GetComparisonObjectType() == ComparisonObjectType.Schema)
            {
                if (a.Source != null && a.Target != null)
                    return Devart.SytaTor.SourceControlSR.ChangeTypeModifyDisplayText;
                if (a.Source != null)
                    return Devart.SytaTor.SourceControlSR.ChangeTypeAddDisplayText;
                return Devart.SytaTor.SourceControlSR.ChangeTypeRemoveDisplayText;
            }
            // Data comparisons use the comparison state; any state other than InSource or
            // InTarget counts as Modify.
            switch (a.State)
            {
                case SourceControlComparisonState.InSource:
                    return Devart.SytaTor.SourceControlSR.ChangeTypeAddDisplayText;
                case SourceControlComparisonState.InTarget:
                    return Devart.SytaTor.SourceControlSR.ChangeTypeRemoveDisplayText;
                default:
                    return Devart.SytaTor.SourceControlSR.ChangeTypeModifyDisplayText;
            }
        }
    }

    /// <summary>
    /// Orders comparison items by object type, then by name. With an order list, types sort by
    /// their position in that list. A type missing from the list gets index -1 and so sorts before
    /// every listed type. Without a list, types sort by their localized names.
    /// </summary>
    internal class ComparisonItemComparer : IComparer<ComparisonObjectTreeNode>
    {
        IList<string> objectTypeOrder;
        bool ascending;
        public ComparisonItemComparer(IList<string> pObjectTypeOrder, bool pAscending)
        {
            objectTypeOrder = pObjectTypeOrder;
            ascending = pAscending;
        }

        /// <summary>
        /// The ascending flag flips only the name comparison; the type order is never reversed.
        /// </summary>
        public int Compare(ComparisonObjectTreeNode x, ComparisonObjectTreeNode y)
        {
            string a = (x.Source ?? x.Target).ObjectType;
            string b = (y.Source ?? y.Target).ObjectType;
            if (objectTypeOrder == null)
            {
                // Localized names are only needed for alphabetical sorting, so the raw type
                // strings are kept when matching against the order list.
                a = SytaTorUtils.GetStringResourceByType(a, false);
                b = SytaTorUtils.GetStringResourceByType(b, false);
            }
            var compare = objectTypeOrder != null ? objectTypeOrder.IndexOf(a).CompareTo(objectTypeOrder.IndexOf(b)) : string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
            if (compare == 0)
            {
                string Name = (x.Source ?? x.Target).Name;
                string value = (y.Source ?? y.Target).Name;
                compare = string.Compare(Name, value, StringComparison.CurrentCultureIgnoreCase);
                // When ascending is true the name order is inverted. With "A" and "B", compare is
                // -1 and becomes 1, so B sorts first. Callers pass the opposite of the order they
                // want, as StaticDataLastComparer does.
                if (ascending)
                {
                    compare = -compare;
                }
            }

            return compare;
        }
    }

    /// <summary>
    /// Orders comparison entries by the given type order. A StaticData entry and its parent are
    /// kept together.
    /// </summary>
    internal class ObjectTypeOrderComparer : IComparer<SourceControlOperations.IChangeItem>
    {
        ComparisonItemComparer itemComparer;
        public ObjectTypeOrderComparer(IList<string> pObjectTypeOrder)
        {
            itemComparer = new ComparisonItemComparer(pObjectTypeOrder, false);
        }

        public int Compare(SourceControlOperations.IChangeItem x, SourceControlOperations.IChangeItem y)
        {
            // When y is x's Parent entry, x goes before y unless x is StaticData. Only x's link is
            // checked, so the result depends on argument order.
            if (x.Parent != null && x.Parent == y)
            {
                if (x.Type != "StaticData")
                    return -1;
                return 1;
            }
            // A Table and a StaticData entry compare by object name alone, so a table and its data
            // end up next to each other.
            if (x.Type == "StaticData" && y.Type == "Table" ||
                x.Type == "Table" && y.Type == "StaticData")
                return string.Compare(x.ObjectName, y.ObjectName, StringComparison.CurrentCultureIgnoreCase);
            return itemComparer.Compare(x.Item, y.Item);
        }
    }

    /// <summary>
    /// Sorts all StaticData entries after every other entry. Within the StaticData group they sort
    /// by name in the requested direction; everything else sorts by type and then name.
    /// </summary>
    internal class StaticDataLastComparer : IComparer<SourceControlOperations.IChangeItem>
    {
        bool ascending;
        ComparisonItemComparer itemComparer;

        public StaticDataLastComparer(bool pAscending)
        {
            ascending = pAscending;
            // ComparisonItemComparer inverts names when its flag is true, so the flag is negated
            // here to keep the requested direction.
            itemComparer = new ComparisonItemComparer(null, !pAscending);
        }

        public int Compare(SourceControlOperations.IChangeItem x, SourceControlOperations.IChangeItem y)
        {
            if (x.Type == "StaticData" && y.Type == "StaticData")
            {
                var compare = string.Compare(x.ObjectName, y.ObjectName, StringComparison.CurrentCultureIgnoreCase);
                if (!this.ascending)
                {
                    compare = -compare;
                }
                return compare;
            }

            if (x.Type == "StaticData")
                return 1;
            if (y.Type == "StaticData")
                return -1;
            return itemComparer.Compare(x.Item, y.Item);
        }
    }
}
