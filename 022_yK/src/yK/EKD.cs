using System;
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Interfaces;
using Devart.SytaTor.SourceControl;

namespace yK
{
    /// <summary>
    /// Maps source-control enum values to localized display texts. Every method throws
    /// ArgumentException for a value it has no case for, so a new enum member needs a case here.
    /// </summary>
    internal static class SourceControlTextHelper
    {
        public static string GetDataSourceTypeText(kB4N.SourceControlLocation a)
        {
            switch (a)
            {
                case kB4N.SourceControlLocation.Database:
                    return Devart.SytaTor.SourceControlSR.DataSourceTypeDatabase;
                case kB4N.SourceControlLocation.DatabaseFolder:
                    return Devart.SytaTor.SourceControlSR.DataSourceTypeDatabaseFolder;
                case kB4N.SourceControlLocation.SourceFolder:
                    return Devart.SytaTor.SourceControlSR.DataSourceTypeSourceFolder;
                default:
                    throw new ArgumentException(a.ToString());
            }
        }

        /// <summary>
        /// The text depends on the task type; a task with type None falls back to the text of its
        /// operation.
        /// </summary>
        public static string GetTaskInfoText(kB4N.ISourceControlTask a)
        {
            kB4N.SourceControlTaskType taskType = a.TaskType;
            switch (taskType)
            {
                case kB4N.SourceControlTaskType.RefreshRepository:
                    // Refresh has one text per data source type instead of a formatted one, so
                    // only the first data source (Source) matters here.
                    switch (a.Source)
                    {
                        case kB4N.SourceControlLocation.Database:
                            return Devart.SytaTor.SourceControlSR.TaskInfoRefreshDatabaseRepository;
                        case kB4N.SourceControlLocation.DatabaseFolder:
                            return Devart.SytaTor.SourceControlSR.TaskInfoRefreshDatabaseFolderRepository;
                        case kB4N.SourceControlLocation.SourceFolder:
                            return Devart.SytaTor.SourceControlSR.TaskInfoRefreshSourceFolderRepository;
                        default:
                            var dType = a.Source;
                            throw new ArgumentException(dType.ToString());
                    }
                case kB4N.SourceControlTaskType.Compare:
                    // The format string takes two arguments: the first data source type text, then
                    // the second (Target).
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoCompare, GetDataSourceTypeText(a.Source), GetDataSourceTypeText(a.Target));
                case kB4N.SourceControlTaskType.Synchronize:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoSynchronize, GetDataSourceTypeText(a.Source), GetDataSourceTypeText(a.Target));
                case kB4N.SourceControlTaskType.SynchronizeData:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoSynchronizeData, GetDataSourceTypeText(a.Source), GetDataSourceTypeText(a.Target));
                case kB4N.SourceControlTaskType.Checkout:
                    return Devart.SytaTor.SourceControlSR.TaskInfoCheckout;
                case kB4N.SourceControlTaskType.Checkin:
                    return Devart.SytaTor.SourceControlSR.TaskInfoCheckin;
                case kB4N.SourceControlTaskType.BuildDependencies:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoBuildDependencies, GetDataSourceTypeText(a.Source));
                case kB4N.SourceControlTaskType.GetAdditionalDependencies:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoGetAdditionalDependencies, GetDataSourceTypeText(a.Source));
                case kB4N.SourceControlTaskType.Revert:
                    return Devart.SytaTor.SourceControlSR.TaskInfoRevert;
                case kB4N.SourceControlTaskType.OtherOperations:
                    return Devart.SytaTor.SourceControlSR.TaskInfoOtherOperations;
                case kB4N.SourceControlTaskType.OneWayCompare:
                    return Devart.SytaTor.SourceControlSR.TaskInfoOneWayCompare;
                case kB4N.SourceControlTaskType.ThreeWayCompare:
                    return Devart.SytaTor.SourceControlSR.TaskInfoThreeWayCompare;
                case kB4N.SourceControlTaskType.ThreeWayCompareStaticData:
                    return Devart.SytaTor.SourceControlSR.TaskInfoThreeWayCompareStaticData;
                case kB4N.SourceControlTaskType.OneWayCompareStaticData:
                    return Devart.SytaTor.SourceControlSR.TaskInfoOneWayCompareStaticData;
                case kB4N.SourceControlTaskType.None:
                    return GetAlgorithmTypeText(a.Operation);
                default:
                    throw new ArgumentException(a.TaskType.ToString());
            }
        }

        public static string GetAlgorithmTypeText(kB4N.SourceControlOperation a)
        {
            switch (a)
            {
                case kB4N.SourceControlOperation.Refresh:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeRefresh;
                case kB4N.SourceControlOperation.GetLatest:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeCheckout;
                case kB4N.SourceControlOperation.Commit:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeCheckin;
                case kB4N.SourceControlOperation.Revert:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeRevert;
                case kB4N.SourceControlOperation.GetDependencies:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeDependencies;
                // UpdateDf and CleanDf share one text, so they cannot be told apart on screen.
                case kB4N.SourceControlOperation.UpdateDf:
                case kB4N.SourceControlOperation.CleanDf:
                    return Devart.SytaTor.SourceControlSR.AlgorithmItemUpdateDf;
                case kB4N.SourceControlOperation.Undo:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeUndo;
                default:
                    throw new ArgumentException(a.ToString());
            }
        }

        public static string GetAlgorithmStatusText(kB4N.SourceControlOperation a)
        {
            switch (a)
            {
                case kB4N.SourceControlOperation.Refresh:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusRefresh;
                case kB4N.SourceControlOperation.GetLatest:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusCheckout;
                case kB4N.SourceControlOperation.Commit:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusCheckin;
                case kB4N.SourceControlOperation.Revert:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusRevert;
                case kB4N.SourceControlOperation.GetDependencies:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusDependencies;
                case kB4N.SourceControlOperation.UpdateDf:
                case kB4N.SourceControlOperation.CleanDf:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusUpdateDf;
                case kB4N.SourceControlOperation.Undo:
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
    internal class ObjectTypeOrderComparer : IComparer<kB4N.IChangeItem>
    {
        ComparisonItemComparer itemComparer;
        public ObjectTypeOrderComparer(IList<string> pObjectTypeOrder)
        {
            itemComparer = new ComparisonItemComparer(pObjectTypeOrder, false);
        }

        public int Compare(kB4N.IChangeItem x, kB4N.IChangeItem y)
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
    internal class StaticDataLastComparer : IComparer<kB4N.IChangeItem>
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

        public int Compare(kB4N.IChangeItem x, kB4N.IChangeItem y)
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
