/*
 * Turns one MySQL index object model into a documentation model. A Key property, inserted at the
 * front, describes any related primary or unique key, and Columns, Unique, IndexType and
 * KeyLengths properties follow. Per-column sort direction and key length come from
 * GetIndexItemInfo, looked up by column name in a single walk over Columns, so both lists share
 * one order. BuildIndexList applies Build to each index for a shared owner, and BuildDependencies
 * does nothing.
 */
namespace MySqlDocumenter;

using System.Collections.Generic;
using System.Text;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Model;
using Devart.SytaTor.MySql;

// Builder for the index object.
internal class MySqlIndexModelBuilder : IModelBuilder
{
    public IDocModel Build(IDbObjectModel model, IDocModel owner, BuilderContext context)
    {
        // The cast throws InvalidCastException for any model that is not a MySqlIndexModel, so
        // CreateKeyDescription's later 'as' test always succeeds when reached from here.
        var indexModel = (MySqlIndexModel)model;
        var indexDocModel = new DocModel(DbObjectType.Index.ToString()) {
            Id = indexModel.UID,
            Owner = owner
        };

        var nameProperty = (Property)indexDocModel.GetProperty("Name");
        nameProperty.Value = indexModel.Name;
        nameProperty.Visible = true;

        // Insert the Key property in the first position.
        indexDocModel.InsertProperty(0,
            new IncludableProperty("Key", CreateKeyDescription(indexModel),
                PresentationType.InlineText, DocumenterSR.PropertyNameKey));

        var indexColumns = new StringBuilder();
        var description = new StringBuilder();
        foreach (var column in indexModel.Columns)
        {
            if (indexColumns.Length > 0)
                indexColumns.Append(", ");

            var indexItemInfo = indexModel.GetIndexItemInfo<MySqlIndexItemInfo>(column.Name);
            var direction = indexItemInfo.Direction;
            // Only descending columns get a suffix, the enum name of the direction; columns id
            // ascending and created descending give "id, created Descending".
            indexColumns.Append(direction == SortDirection.Descending
                ? string.Format("{0} {1}", column.Name, indexModel.GetIndexItemInfo<MySqlIndexItemInfo>(column.Name).Direction)
                : column.Name);

            if (description.Length > 0)
                description.Append(", ");

            // Exactly one key length is appended per column, comma-separated, so the nth key
            // length belongs to the nth entry of Columns.
            description.Append(indexModel.GetIndexItemInfo<MySqlIndexItemInfo>(column.Name).KeyLength);
        }

        indexDocModel.AddProperty(new IncludableProperty("Columns", indexColumns.ToString(),
            PresentationType.InlineText, DocumenterSR.PropertyNameColumns));
        indexDocModel.AddProperty(new IncludableProperty("Unique", indexModel.IsUnique,
            PresentationType.InlineText, DocumenterSR.PropertyNameUnique));

        // A full-text index with a parser name shows its type followed by "with parser" and the
        // parser name in upper case; any other index, including full-text without a parser, shows
        // only IndexType.
        if (IsFullText(indexModel))
            indexDocModel.AddProperty(new IncludableProperty("IndexType",
                string.Format("{0} with parser {1}", indexModel.IndexType, indexModel.ParserName.ToUpperInvariant()),
                PresentationType.InlineText, DocumenterSR.PropertyNameType));
        else
            indexDocModel.AddProperty(new IncludableProperty("IndexType", indexModel.IndexType,
                PresentationType.InlineText, DocumenterSR.PropertyNameType));

        indexDocModel.AddProperty(new IncludableProperty("KeyLengths", description,
            PresentationType.InlineText, MySqlDocumenterSR.PropertyNameKeyLengths));

        return indexDocModel;
    }

    public void BuildDependencies(IDocModel result, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencyData)
    {
    }

    public IncludableList<IDocModel> BuildIndexList(IList<IIndexModel> objectModels, IDocModel owner)
    {
        var docModelList = new IncludableList<IDocModel>(objectModels.Count);
        // Create DocModel for each index model.
        foreach (var model in objectModels)
        {
            // The null context is harmless because Build never reads its context argument.
            docModelList.Add(Build(model, owner, null));
        }

        return docModelList;
    }

    /// <summary>
    /// Returns a KeyModelReference holding zero or one KeyModelInfo. The array is empty unless the
    /// index is a MySqlIndexModel whose RelatedKey object is a UniqueKeyModel; in that case the
    /// entry is typed Primary or UniqueKey according to IsPrimary, and its description is formatted
    /// with the related key's name.
    /// </summary>
    private KeyModelReference CreateKeyDescription(IndexModel indexModel)
    {
        var modelKeyDescriptionList = new List<KeyModelInfo>(1);

        var mySqlIndexModel = indexModel as MySqlIndexModel;
        if (mySqlIndexModel != null)
        {
            // The null-conditional covers an index with no related key, and a related object of
            // another type also yields null here, so both cases leave the list empty.
            var uniqueKeyModel = mySqlIndexModel.RelatedKey?.Object  as UniqueKeyModel;

            if (uniqueKeyModel != null)
            {
                if (uniqueKeyModel.IsPrimary)
                    modelKeyDescriptionList.Add(new KeyModelInfo
                    {
                        ObjectType = "Primary",
                        Description = string.Format(DocumenterSR.KeyInfoDescriptionPrimaryKey, mySqlIndexModel.RelatedKey.Name),
                        KeyMember = "Indexes"
                    });
                else
                    modelKeyDescriptionList.Add(new KeyModelInfo
                    {
                        ObjectType = "UniqueKey",
                        Description = string.Format(DocumenterSR.KeyInfoDescriptionUniqueKey, mySqlIndexModel.RelatedKey.Name),
                        KeyMember = "Indexes"
                    });
            }
        }

        return new KeyModelReference(modelKeyDescriptionList.ToArray());
    }

    /// <summary>
    /// Both tests are needed: the flag alone would let a null parser name reach ToUpperInvariant in
    /// Build, which throws on null.
    /// </summary>
    private static bool IsFullText(MySqlIndexModel indexModel)
    {
        return indexModel.IndexType.HasFlag(MySqlIndexModificatorType.FullText) &&
               !string.IsNullOrEmpty(indexModel.ParserName);
    }
}
