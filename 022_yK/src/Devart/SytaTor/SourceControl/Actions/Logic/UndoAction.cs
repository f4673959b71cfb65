/*
 * Reverts the chosen objects and static-data rows of the database to the base folder's state.
 * ExecuteInternal compares the base's objects with the database's and marks for the script only
 * those whose type and name match a chosen non-data item. It builds a synchronization script from
 * that result only when at least one matched. Data items then go, all together, to a data
 * synchronization whose source is the base folder and whose target is the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// Undoes the database's changes to the chosen objects: makes them in the database as the
    /// base (DF) holds them, as last committed or got; an object the base lacks is dropped.
    /// </summary>
    internal class UndoAction : SourceControlAction
    {
        private readonly IList<SourceControlRevisionItem> items;

        public UndoAction(ISourceControlModel model, SourceControlPanelModel visualModel, IEnumerable<SourceControlRevisionItem> items)
            : base(model, visualModel)
        {
            // The caller's sequence is copied once, so it must not be null.
            this.items = items.ToList();
        }

        /// <summary>
        /// Stays null when no chosen schema object matched a comparison object.
        /// </summary>
        public SynchronizationScript Script { get; private set; }

        protected override async Task ExecuteInternal(CancellationToken cancellationToken)
        {
            BaseSchemaAndDataComparisonAction compareAction = new BaseSchemaAndDataComparisonAction(Operations.Compare, ReferencePropertyName.DatabaseFolder, ReferencePropertyName.Database, CreateProgressSink());
            BaseSchemaAndDataComparisonAction syncAction = new BaseSchemaAndDataComparisonAction(Operations.Synchronize, ReferencePropertyName.DatabaseFolder, ReferencePropertyName.Database, CreateProgressSink());
            IComparisonResult result = await LogicsProvider.CompareAndGetResultAsync(WorkingSchemaMetadataProvider.BaseSchemaMetadata.DbObjects,
                WorkingSchemaMetadataProvider.CurrentSchemaMetadata.DbObjects, WorkingSchemaMetadataProvider.NamingContext, cancellationToken, compareAction);
            HashSet<string> chosen = new HashSet<string>(items.Where(i => !(i is DataRevisionItem)).Select(i => i.ObjectTypeName + "\u0001" + i.Name), StringComparer.OrdinalIgnoreCase);
            bool any = false;
            foreach (IComparisonObject obj in result.ComparisonObjects)
            {
                // Every object's flag is set, so any object not chosen is left out of the script.
                obj.IncludeInScript = chosen.Contains(obj.ObjectType + "\u0001" + obj.Name);
                any |= obj.IncludeInScript;
            }
            // With no match, only data rows are undone.
            if (any)
                Script = await LogicsProvider.SynchronizeAsync(result, WorkingSchemaMetadataProvider.BaseSchemaMetadata.DbObjects, WorkingSchemaMetadataProvider.DatabaseProvider, cancellationToken, syncAction);
            // Rows of static data go back to the base's data scripts (a table the base has none of loses its rows).
            List<DataRevisionItem> data = items.OfType<DataRevisionItem>().ToList();
            if (data.Count > 0)
                await LogicsProvider.UpdateRevisionsStateAsync(data, ReferencePropertyName.Database, ReferencePropertyName.DatabaseFolder, false, WorkingSchemaMetadataProvider.NamingContext, cancellationToken,
                    new BaseSchemaAndDataComparisonAction(Operations.SynchronizeData, ReferencePropertyName.DatabaseFolder, ReferencePropertyName.Database, CreateProgressSink()));
        }
    }
}
