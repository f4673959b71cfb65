using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// The comparison sides and runs of a linked database, as the actions build them. A static-data table is named by
    /// its name in the linked database (MySQL has no schemas inside one).
    /// </summary>
    internal static class CompareExtentions
    {
        /// <summary>
        /// The container the comparison engine of the server type resolves from.
        /// </summary>
        public static IIocContainer GetComparisonContainer(IIocContainer providerContainer)
        {
            return providerContainer.IsRegistered<IComparisonService>() ? providerContainer.Resolve<IComparisonService>().Container : providerContainer;
        }

        public static IDatabaseMetadataProvider CreateCurrentSchemaMetadataProvider(IIocContainer providerContainer, IDataConnectionSupport connection, string database)
        {
            IDatabaseMetadataProvider provider = MetadataProviderFactory.CreateDatabaseProvider(providerContainer, connection, database);
            provider.Open();
            return provider;
        }

        public static IMetadataProvider CreateWorkingSchemaMetadataProviderFromFileSystem(IIocContainer providerContainer, string folder, IServerInformation serverInformation, string database)
        {
            return new WorkingFolderMetadataProvider(folder, database, serverInformation);
        }

        /// <summary>
        /// A data comparison of the two sides with the link's data options; its errors go to the error provider given.
        /// </summary>
        public static IDataComparison CreateDataCompare(IMetadataProvider source, IMetadataProvider target, WorkingSchemaMetadataProvider sides, IDataComparisonOptions options, IErrorProvider errorProvider)
        {
            IDataComparison comparison = GetComparisonContainer(sides.VersionControlDatabase).Resolve<IDataComparison>();
            comparison.SourceProvider = source;
            comparison.TargetProvider = target;
            if (options is IOptionGroup group)
                comparison.Options = group;
            comparison.ErrorProvider = errorProvider;
            return comparison;
        }

        /// <summary>
        /// Whether two sides hold a table of one shape: the same columns (a data script may name them in
        /// another order), the same key.
        /// </summary>
        public static bool IsEqual(TableRecords first, TableRecords second)
        {
            return first.Columns.Count == second.Columns.Count && first.Columns.All(c => second.Columns.Contains(c, StringComparer.OrdinalIgnoreCase))
                && SameNames(first.KeyColumns, second.KeyColumns);
        }

        public static string GetFullName(DataRevisionItem item, string database)
        {
            return item.ComparedData.Name;
        }

        public static string GetComparisonObjectFullName(IComparisonObject item, string database)
        {
            return item.Name;
        }

        /// <summary>
        /// Marks for synchronization the objects of the result that are among the chosen rows of objects (rows of
        /// static data are synchronized apart), and no others.
        /// </summary>
        public static void Analyse(IComparisonResult result, IEnumerable<SourceControlRevisionItem> revisions)
        {
            HashSet<string> chosen = new HashSet<string>(revisions.Where(r => !(r is DataRevisionItem)).Select(r => r.ObjectTypeName + "\u0001" + r.Name), StringComparer.OrdinalIgnoreCase);
            foreach (IComparisonObject obj in result.ComparisonObjects)
                obj.IncludeInScript = chosen.Contains(obj.ObjectType + "\u0001" + obj.Name);
        }

        private static bool SameNames(IList<string> first, IList<string> second)
        {
            return first.Count == second.Count && first.Zip(second, (a, b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase)).All(same => same);
        }
    }
}
