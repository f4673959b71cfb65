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
        public static string GetDataSourceTypeText(v7U a)
        {
            switch (a)
            {
                case v7U.Database:
                    return Devart.SytaTor.SourceControlSR.DataSourceTypeDatabase;
                case v7U.DatabaseFolder:
                    return Devart.SytaTor.SourceControlSR.DataSourceTypeDatabaseFolder;
                case v7U.SourceFolder:
                    return Devart.SytaTor.SourceControlSR.DataSourceTypeSourceFolder;
                default:
                    throw new ArgumentException(a.ToString());
            }
        }

        /// <summary>
        /// The text depends on the task type; a task with type None falls back to the text of its
        /// algorithm type from Ahv().
        /// </summary>
        public static string GetTaskInfoText(y7c a)
        {
            P7d taskType = a.yhG();
            switch (taskType)
            {
                case P7d.RefreshRepository:
                    // Refresh has one text per data source type instead of a formatted one, so
                    // only the first data source (whs()) matters here.
                    switch (a.whs())
                    {
                        case v7U.Database:
                            return Devart.SytaTor.SourceControlSR.TaskInfoRefreshDatabaseRepository;
                        case v7U.DatabaseFolder:
                            return Devart.SytaTor.SourceControlSR.TaskInfoRefreshDatabaseFolderRepository;
                        case v7U.SourceFolder:
                            return Devart.SytaTor.SourceControlSR.TaskInfoRefreshSourceFolderRepository;
                        default:
                            var dType = a.whs();
                            throw new ArgumentException(dType.ToString());
                    }
                case P7d.Compare:
                    // The format string takes two arguments: the first data source type text, then
                    // the second (Vhh()).
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoCompare, GetDataSourceTypeText(a.whs()), GetDataSourceTypeText(a.Vhh()));
                case P7d.Synchronize:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoSynchronize, GetDataSourceTypeText(a.whs()), GetDataSourceTypeText(a.Vhh()));
                case P7d.SynchronizeData:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoSynchronizeData, GetDataSourceTypeText(a.whs()), GetDataSourceTypeText(a.Vhh()));
                case P7d.Checkout:
                    return Devart.SytaTor.SourceControlSR.TaskInfoCheckout;
                case P7d.Checkin:
                    return Devart.SytaTor.SourceControlSR.TaskInfoCheckin;
                case P7d.BuildDependencies:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoBuildDependencies, GetDataSourceTypeText(a.whs()));
                case P7d.GetAdditionalDependencies:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoGetAdditionalDependencies, GetDataSourceTypeText(a.whs()));
                case P7d.Revert:
                    return Devart.SytaTor.SourceControlSR.TaskInfoRevert;
                case P7d.OtherOperations:
                    return Devart.SytaTor.SourceControlSR.TaskInfoOtherOperations;
                case P7d.OneWayCompare:
                    return Devart.SytaTor.SourceControlSR.TaskInfoOneWayCompare;
                case P7d.ThreeWayCompare:
                    return Devart.SytaTor.SourceControlSR.TaskInfoThreeWayCompare;
                case P7d.ThreeWayCompareStaticData:
                    return Devart.SytaTor.SourceControlSR.TaskInfoThreeWayCompareStaticData;
                case P7d.OneWayCompareStaticData:
                    return Devart.SytaTor.SourceControlSR.TaskInfoOneWayCompareStaticData;
                case P7d.None:
                    return GetAlgorithmTypeText(a.Ahv());
                default:
                    throw new ArgumentException(a.yhG().ToString());
            }
        }

        public static string GetAlgorithmTypeText(k7X a)
        {
            switch (a)
            {
                case k7X.Refresh:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeRefresh;
                case k7X.GetLatest:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeCheckout;
                case k7X.Commit:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeCheckin;
                case k7X.Revert:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeRevert;
                case k7X.GetDependencies:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeDependencies;
                // UpdateDf and CleanDf share one text, so they cannot be told apart on screen.
                case k7X.UpdateDf:
                case k7X.CleanDf:
                    return Devart.SytaTor.SourceControlSR.AlgorithmItemUpdateDf;
                case k7X.Undo:
                    return Devart.SytaTor.SourceControlSR.AlgorithmTypeUndo;
                default:
                    throw new ArgumentException(a.ToString());
            }
        }

        public static string GetAlgorithmStatusText(k7X a)
        {
            switch (a)
            {
                case k7X.Refresh:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusRefresh;
                case k7X.GetLatest:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusCheckout;
                case k7X.Commit:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusCheckin;
                case k7X.Revert:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusRevert;
                case k7X.GetDependencies:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusDependencies;
                case k7X.UpdateDf:
                case k7X.CleanDf:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusUpdateDf;
                case k7X.Undo:
                    return Devart.SytaTor.SourceControlSR.AlgorithmStatusUndo;
                default:
                    throw new ArgumentException(a.ToString());
            }
        }

        /// <summary>
        /// For two-way comparisons the change type comes from which sides are present: both gives
        /// Modify, only AP() gives Add, otherwise Remove. That includes the case where both sides
        /// are null.
        /// </summary>
        public static string GetChangeTypeText(km a)
        {
            if (a.Qs5() == yhP.TwoWay)
            {
                if (a.AP() != null && a.Ah() != null)
                    return Devart.SytaTor.SourceControlSR.ChangeTypeModifyDisplayText;
                if (a.AP() != null)
                    return Devart.SytaTor.SourceControlSR.ChangeTypeAddDisplayText;
                return Devart.SytaTor.SourceControlSR.ChangeTypeRemoveDisplayText;
            }
            // Other comparison kinds use the comparison state; any state other than InSource or
            // InTarget counts as Modify.
            switch (a.zM())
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
    internal class ComparisonItemComparer : IComparer<km>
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
        public int Compare(km x, km y)
        {
            string a = xKB.nKU(x).ObjectType;
            string b = xKB.nKU(y).ObjectType;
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
                string Name = xKB.nKU(x).Name;
                string value = xKB.nKU(y).Name;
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
    internal class ObjectTypeOrderComparer : IComparer<eyX>
    {
        ComparisonItemComparer itemComparer;
        public ObjectTypeOrderComparer(IList<string> pObjectTypeOrder)
        {
            itemComparer = new ComparisonItemComparer(pObjectTypeOrder, false);
        }

        public int Compare(eyX x, eyX y)
        {
            // When y is x's H8V() entry, x goes before y unless x is StaticData. Only x's link is
            // checked, so the result depends on argument order.
            if (x.H8V() != null && x.H8V() == y)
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
            return itemComparer.Compare(x.s84(), y.s84());
        }
    }

    /// <summary>
    /// Sorts all StaticData entries after every other entry. Within the StaticData group they sort
    /// by name in the requested direction; everything else sorts by type and then name.
    /// </summary>
    internal class StaticDataLastComparer : IComparer<eyX>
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

        public int Compare(eyX x, eyX y)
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
            return itemComparer.Compare(x.s84(), y.s84());
        }
    }
}
