/*
 * Converts a MySQL index object model into an "Index" document model listing its key role, columns
 * with sort direction, uniqueness, index type and per-column key lengths. Build walks the index
 * columns once and looks up each column's MySqlIndexItemInfo by name. It fills the column list and
 * the key length list side by side, so both follow the same order. GetKeyReference reports the
 * primary or unique key the index backs, if any. BuildIndexesCollection applies Build to each
 * index of a table with a null context, which Build does not read.
 */
using System.Collections.Generic;
using System.Text;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter.Model;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.Documenter.DocModelBuilders
{
  internal class MySqlIndexModelBuilder : IModelBuilder
  {
    public IDocModel Build(IDbObjectModel dbObjectModel, IDocModel owner, BuilderContext context)
    {
      var mySqlIndexModel = (MySqlIndexModel) dbObjectModel;
      var docModel = new DocModel("Index"){Id = mySqlIndexModel.UID, Owner = owner};
      var property = (Property) docModel.GetProperty("Name");
      property.Value = (object) mySqlIndexModel.Name;
      property.Visible = true;
      docModel.InsertProperty(0, (IProperty) new IncludableProperty(
        "Key", (object) GetKeyReference(mySqlIndexModel), PresentationType.Text, DocumenterSR.PropertyNameKey));
      var stringBuilder1 = new StringBuilder();
      var stringBuilder2 = new StringBuilder();
      foreach (var column in mySqlIndexModel.Columns)
      {
        if (stringBuilder1.Length > 0)
          stringBuilder1.Append(", ");
        // Only descending columns carry their direction after the name, as the enum value's text.
        // Columns a ascending and b descending give "a, b Descending".
        var direction = mySqlIndexModel.GetIndexItemInfo<MySqlIndexItemInfo>(column.Name).Direction;
        stringBuilder1.Append(direction == SortDirection.Descending ? string.Format("{0} {1}", (object) column.Name, (object) mySqlIndexModel.GetIndexItemInfo<MySqlIndexItemInfo>(column.Name).Direction) : column.Name);
        if (stringBuilder2.Length > 0)
          stringBuilder2.Append(", ");
        // Key lengths are appended in column order with ", " between them, so the nth length
        // belongs to the nth column name.
        stringBuilder2.Append(mySqlIndexModel.GetIndexItemInfo<MySqlIndexItemInfo>(column.Name).KeyLength);
      }
      docModel.AddProperty((IProperty) new IncludableProperty(
        "Columns", (object) stringBuilder1.ToString(), PresentationType.Text, DocumenterSR.PropertyNameColumns));
      docModel.AddProperty((IProperty) new IncludableProperty(
        "Unique", (object) mySqlIndexModel.IsUnique, PresentationType.Text, DocumenterSR.PropertyNameUnique));
      // A full-text index with a parser name shows its type, then "with parser", then the parser
      // name in upper case, so a parser "ngram" appears as NGRAM. Other indexes show the type
      // alone.
      if (ContainsParser(mySqlIndexModel))
        docModel.AddProperty((IProperty) new IncludableProperty(
          "IndexType", (object) string.Format("{0} with parser {1}", (object) mySqlIndexModel.IndexType, (object) mySqlIndexModel.ParserName.ToUpperInvariant()),
          PresentationType.Text, DocumenterSR.PropertyNameType));
      else
        docModel.AddProperty((IProperty) new IncludableProperty(
          "IndexType", (object) mySqlIndexModel.IndexType, PresentationType.Text, DocumenterSR.PropertyNameType));
      // As with the foreign key columns, the StringBuilder itself is stored rather than a string.
      docModel.AddProperty((IProperty) new IncludableProperty(
        "KeyLengths", (object) stringBuilder2, PresentationType.Text,
        MySqlDocumenterSR.PropertyNameKeyLengths));
      return (IDocModel) docModel;
    }

    public void BuildDependencies(IDocModel model, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencyModels)
    {
    }

    public IncludableList<IDocModel> BuildIndexesCollection(IList<IIndexModel> members, IDocModel owner)
    {
      var includableList = new IncludableList<IDocModel>(members.Count);
      foreach (var dbObjectModel in (IEnumerable<IDbObjectModel>) members)
        ((List<IDocModel>) includableList).Add(this.Build(dbObjectModel, owner, (BuilderContext) null));
      return includableList;
    }

    /// <summary>
    /// Yields an empty array unless the model is a MySqlIndexModel whose RelatedKey resolves to a
    /// UniqueKeyModel. In that case it holds exactly one entry.
    /// </summary>
    private KeyModelReference GetKeyReference(IndexModel model)
    {
      List<KeyModelInfo> keys = new List<KeyModelInfo>(1);
      MySqlIndexModel targetIndex = model as MySqlIndexModel;
      if (targetIndex != null)
        addRelatedKeyInfo(targetIndex.RelatedKey?.Object as UniqueKeyModel);
      return new KeyModelReference(keys.ToArray());

      // Captures keys and targetIndex from the enclosing method. The description uses the related
      // key reference's name, labelled Primary when the key is primary and UniqueKey otherwise.
      void addRelatedKeyInfo(UniqueKeyModel key)
      {
        if (key == null)
          return;
        if (key.IsPrimary)
          keys.Add(new KeyModelInfo()
          {
            ObjectType = "Primary",
            Description = string.Format(DocumenterSR.KeyInfoDescriptionPrimaryKey, (object) targetIndex.RelatedKey.Name),
            KeyMember = "Indexes"
          });
        else
          keys.Add(new KeyModelInfo()
          {
            ObjectType = "UniqueKey",
            Description = string.Format(DocumenterSR.KeyInfoDescriptionUniqueKey, (object) targetIndex.RelatedKey.Name),
            KeyMember = "Indexes"
          });
      }
    }

    /// <summary>
    /// True only when the IndexType flags include Fulltext and a non-empty parser name is set.
    /// </summary>
    private static bool ContainsParser(MySqlIndexModel model)
    {
      return model.IndexType.HasFlag((System.Enum) MySqlIndexModificatorType.Fulltext) && !string.IsNullOrEmpty(model.ParserName);
    }
  }
}
