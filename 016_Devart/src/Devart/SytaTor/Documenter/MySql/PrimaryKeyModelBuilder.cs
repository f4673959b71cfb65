/*
 * Turns MySQL unique-key object models into documentation models for primary keys. Build converts
 * one key without checking IsPrimary, while BuildList keeps only MySqlUniqueKeyModel entries with
 * IsPrimary set. Both go through BuildPrimaryKey, which fills a "Primary" DocModel owned by the
 * given parent, and no dependencies are recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Model;

namespace Devart.SytaTor.Documenter.MySql
{
    internal class PrimaryKeyModelBuilder : IModelBuilder
    {
        #region IModelBuilder Members

        public IDocModel Build(IDbObjectModel model, IDocModel parentModel, BuilderContext buildContext)
        {
            // The cast throws InvalidCastException for any model that is not a
            // MySqlUniqueKeyModel.
            return BuildPrimaryKey((MySqlUniqueKeyModel)model, parentModel);
        }

        public void BuildDependencies(IDocModel model, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencies)
        {
        }

        public IncludableList<IDocModel> BuildList(IList<IDbObjectModel> models, IDocModel parentModel)
        {
            // Capacity is the input count, so the list can end up shorter after filtering.
            IncludableList<IDocModel> result = new IncludableList<IDocModel>(models.Count);

            foreach (IDbObjectModel model in models)
            {
                MySqlUniqueKeyModel uniqueKeyModel = model as MySqlUniqueKeyModel;
                // Other object types and non-primary unique keys are skipped silently, and an
                // empty input yields an empty list.
                if (uniqueKeyModel != null && uniqueKeyModel.IsPrimary)
                {
                    result.Add(BuildPrimaryKey(uniqueKeyModel, parentModel));
                }
            }

            return result;
        }

        #endregion

        private IDocModel BuildPrimaryKey(MySqlUniqueKeyModel model, IDocModel parentModel)
        {
            DocModel docModel = new DocModel("Primary")
            {
                Owner = parentModel,
                Id = model.UID,
                ImageId = 1014
            };

            // set 'Name' property
            Property nameProperty = (Property)docModel.GetProperty("Name");
            nameProperty.Value = model.Name;
            nameProperty.Visible = true;

            //insert reference to PrimaryKey
            docModel.InsertProperty(0, new IncludableProperty("Key", new KeyModelReference(new[] { new KeyModelInfo
            {
                // The key reference is inserted at index 0, ahead of the properties already on the
                // model, and KeyMember points it at the UniqueKeys member.
                ObjectType = "Primary",
                Description = string.Format(DocumenterSR.KeyInfoDescriptionPrimaryKey, model.Name),
                KeyMember = "UniqueKeys"
            } }), PresentationType.Reference, DocumenterSR.PropertyNameKey));

            // set 'Columns' property
            docModel.AddProperty(new IncludableProperty("Columns",
               string.Join(", ", model.Columns.Select(s => s.Name)), PresentationType.Reference, DocumenterSR.PropertyNameColumns));

            // set 'Description' property
            docModel.AddMember(new IncludableProperty("Description",
               model.Description ?? string.Empty,
               PresentationType.Text, DocumenterSR.PropertyNameDescription));

            // current dbObject model
            docModel.AddProperty(new IncludableProperty("DbObjectModel", model, PresentationType.Reference, false));

            // The result carries Name, Key, Columns, Description and the source model under
            // DbObjectModel. Columns id and code join to "id, code", and a missing description
            // becomes an empty string.
            return docModel;
        }
    }
}
