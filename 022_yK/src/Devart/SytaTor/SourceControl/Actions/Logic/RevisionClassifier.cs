using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// The three-way rule: an object that differs between the database and the working copy was
    /// changed in the database when the working copy still holds it as it was last synchronized
    /// (the base), in the working copy when the database does, and on both sides otherwise. An
    /// object absent from a side counts as equal to an object absent from the base.
    /// </summary>
    internal static class RevisionClassifier
    {
        public static void Classify(IEnumerable<SourceControlRevisionItem> items, IList<SchemaObjectDefinition> baseObjects, IServerInformation namingContext, bool databaseIsSource)
        {
            StringComparer names = namingContext != null && namingContext.IsDatabaseNameCaseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
            Dictionary<string, SchemaObjectDefinition> byKey = new Dictionary<string, SchemaObjectDefinition>(names);
            foreach (SchemaObjectDefinition obj in baseObjects)
                byKey[obj.ObjectType + "\u0001" + obj.Name] = obj;
            foreach (SourceControlRevisionItem item in items)
            {
                SchemaComparisonObject obj = item.ComparisonObject as SchemaComparisonObject;
                if (obj == null)
                    continue;
                byKey.TryGetValue(obj.ObjectType + "\u0001" + obj.Name, out SchemaObjectDefinition baseObject);
                item.ChangeState = Classify(databaseIsSource ? obj.Source : obj.Target, databaseIsSource ? obj.Target : obj.Source, baseObject);
            }
        }

        public static SourceControlComparisonState Classify(SchemaObjectDefinition database, SchemaObjectDefinition workingCopy, SchemaObjectDefinition baseObject)
        {
            return Classify(AreEqual(database, baseObject), AreEqual(workingCopy, baseObject));
        }

        private static SourceControlComparisonState Classify(bool databaseAsBase, bool workingCopyAsBase)
        {
            if (databaseAsBase)
                return SourceControlComparisonState.RemoteChangedLocalUnlinked;
            if (workingCopyAsBase)
                return SourceControlComparisonState.LocalChangedRemoteUnlinked;
            return SourceControlComparisonState.BothChanged;
        }

        /// <summary>
        /// The same rule for rows of static data: each side's rows as the sides hold them now (a table that is not
        /// static data on a side counts as absent there).
        /// </summary>
        public static void ClassifyData(IEnumerable<DataRevisionItem> items, WorkingSchemaMetadataProvider sides)
        {
            foreach (DataRevisionItem item in items)
            {
                item.ChangeState = Classify(DictionaryExtensions.GetValueOrDefault(sides.SourceDataTables, item.Name, null),
                    DictionaryExtensions.GetValueOrDefault(sides.TargetDataTables, item.Name, null), DictionaryExtensions.GetValueOrDefault(sides.BaseDataTables, item.Name, null));
            }
        }

        public static SourceControlComparisonState Classify(TableRecords database, TableRecords workingCopy, TableRecords baseTable)
        {
            return Classify(AreEqual(database, baseTable), AreEqual(workingCopy, baseTable));
        }

        /// <summary>
        /// Tables of one shape whose rows match one by one.
        /// </summary>
        internal static bool AreEqual(TableRecords first, TableRecords second)
        {
            if (first == null || second == null)
                return first == second;
            return CompareExtentions.IsEqual(first, second) && new DataComparisonObject(first, second).State == ComparisonState.Equal;
        }

        private static bool AreEqual(SchemaObjectDefinition first, SchemaObjectDefinition second)
        {
            if (first == null || second == null)
                return first == second;
            return first.Definition == second.Definition;
        }
    }
}
