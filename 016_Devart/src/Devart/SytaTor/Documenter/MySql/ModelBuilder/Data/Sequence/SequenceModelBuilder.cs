/*
 * Turns a MySQL sequence into a document model and builds an empty template with the same keys.
 * The filled model copies the sequence's start, increment, bounds, cache, cycle and temporary
 * settings and its dates as text properties. It then adds permission properties and the SQL script
 * through shared helper classes. BuildDependencies only delegates to
 * MySqlModelBuilderUtils.BuildPermissionDependencies on the root item.
 */
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.ModelBuilder;
using Devart.SytaTor.Documenter.MySql.ModelBuilder;
using Devart.SytaTor.MySql;
using System.Collections.Generic;

namespace Devart.SytaTor.Documenter.MySql.ModelBuilder.Data.Sequence
{
    internal class SequenceModelBuilder : IModelBuilder, IEmptyModelBuilder
    {
        /// <summary>
        /// Text cache used only when adding the SQL script property.
        /// </summary>
        private readonly ITextCache _textCache;

        public SequenceModelBuilder(ITextCache cache)
        {
            _textCache = cache;
        }

        /// <summary>
        /// Template: null values under the keys the object overload fills, plus a Permissions
        /// collection and a UsedBy dependency list.
        /// </summary>
        public IDocModel Build(IDocModel rootItem)
        {
            var listModel = new DocModel("Sequence")
            {
                Owner = rootItem
            };

            listModel.AddMember(new IncludableProperty("Description", null, PresentationType.Text, DocumenterSR.PropertyNameDescription));
            listModel.AddProperty(new IncludableProperty("StartWith", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameStartWith));
            listModel.AddProperty(new IncludableProperty("IncrementBy", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameIncrement));
            listModel.AddProperty(new IncludableProperty("MinValue", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameMinValue));
            listModel.AddProperty(new IncludableProperty("MaxValue", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameMaxValue));
            listModel.AddProperty(new IncludableProperty("Cache", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameCache));
            listModel.AddProperty(new IncludableProperty("Cycle", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameCycle));
            listModel.AddProperty(new IncludableProperty("IsTemporary", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameIsTemporary));
            listModel.AddProperty(new IncludableProperty("Created", null, PresentationType.Text, DocumenterSR.PropertyNameCreated));
            listModel.AddProperty(new IncludableProperty("LastModified", null, PresentationType.Text, DocumenterSR.PropertyNameLastModified));
            listModel.AddMember(new IncludableProperty("Permissions", null, PresentationType.Collection, true, DocumenterSR.PropertyNamePermissions));

            listModel.AddMember(new IncludableProperty("SqlScript", null, PresentationType.SqlScript, true, DocumenterSR.PropertyNameSqlScript));
            listModel.AddMember(new IncludableProperty("UsedBy", null, PresentationType.DependencyList, true, DocumenterSR.PropertyNameUsedBy));
            return listModel;
        }

        public IDocModel Build(IDbObjectModel model, IDocModel rootItem, BuilderContext context)
        {
            // Direct cast: any model other than a MySqlSequenceModel throws InvalidCastException.
            var mySqlSequenceModel = (MySqlSequenceModel)model;
            var resultModel = new DocModel("Sequence");
            resultModel.Id = mySqlSequenceModel.UID;
            resultModel.ImageId = 1032;
            resultModel.Name = mySqlSequenceModel.Name;
            resultModel.Owner = rootItem;

            resultModel.AddMember(new IncludableProperty("Description", mySqlSequenceModel.Description, PresentationType.Description, false, DocumenterSR.PropertyNameDescription));
            resultModel.AddProperty(new IncludableProperty("StartWith", mySqlSequenceModel.StartWith, PresentationType.Text, MySqlDocumenterSR.PropertyNameStartWith));
            resultModel.AddProperty(new IncludableProperty("IncrementBy", mySqlSequenceModel.IncrementBy, PresentationType.Text, MySqlDocumenterSR.PropertyNameIncrement));
            resultModel.AddProperty(new IncludableProperty("MinValue", mySqlSequenceModel.MinValue, PresentationType.Text, MySqlDocumenterSR.PropertyNameMinValue));
            resultModel.AddProperty(new IncludableProperty("MaxValue", mySqlSequenceModel.MaxValue, PresentationType.Text, MySqlDocumenterSR.PropertyNameMaxValue));
            resultModel.AddProperty(new IncludableProperty("Cache", mySqlSequenceModel.Cache, PresentationType.Text, MySqlDocumenterSR.PropertyNameCache));
            // The value comes from IsCycle, although the key and the display name say Cycle.
            resultModel.AddProperty(new IncludableProperty("Cycle", mySqlSequenceModel.IsCycle, PresentationType.Text, MySqlDocumenterSR.PropertyNameCycle));
            resultModel.AddProperty(new IncludableProperty("IsTemporary", mySqlSequenceModel.IsTemporary, PresentationType.Text, MySqlDocumenterSR.PropertyNameIsTemporary));
            resultModel.AddProperty(new IncludableProperty("Created", mySqlSequenceModel.CreateDate, PresentationType.Text, DocumenterSR.PropertyNameCreated));
            resultModel.AddProperty(new IncludableProperty("LastModified", mySqlSequenceModel.ModifyDate, PresentationType.Text, DocumenterSR.PropertyNameLastModified));

            // Permissions are resolved against the object two Parent levels above the sequence
            // (its parent's parent), so both Parent references must be set before this line runs.
            MySqlModelBuilderUtils.AddPermissionProperties(mySqlSequenceModel, mySqlSequenceModel.Parent.Object.Parent.Object, resultModel);
            ModelBuilderUtils.AddSqlScriptProperty(context.Container, context.ConnectionSupport, _textCache, mySqlSequenceModel, resultModel);
            return resultModel;
        }

        public void BuildDependencies(IDocModel rootItem, IDictionary<DbObjectType, System.Collections.Generic.IEnumerable<IDocModel>> typeIndex)
        {
            // Only permission dependencies are built here, starting from the root item.
            MySqlModelBuilderUtils.BuildPermissionDependencies(rootItem);
        }
    }
}
