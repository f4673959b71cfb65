/*
 * Converts a MySQL foreign key object model into a "ForeignKey" document model with its name,
 * referencing column list, and delete and update rules. BuildForeignKeysCollection runs Build over
 * each foreign key of a table with a shared owner and a null context, which Build does not read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter.ModelBuilder;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.Documenter.DocModelBuilders
{
  internal class MySqlForeignKeyModelBuilder : IModelBuilder
  {
    public IDocModel Build(IDbObjectModel dbObjectModel, IDocModel owner, BuilderContext context)
    {
      var mySqlForeignKeyModel = (MySqlForeignKeyModel) dbObjectModel;
      var docModel = new DocModel("ForeignKey");
      docModel.Id = mySqlForeignKeyModel.UID;
      docModel.Owner = owner;
      var property = (Property) docModel.GetProperty("Name");
      property.Value = (object) mySqlForeignKeyModel.Name;
      property.Visible = true;
      var stringBuilder = new StringBuilder();
      // Only references of type ForeignKeyReferencingColumn are joined, in stored order and
      // separated by ", ". For example, columns a and b give "a, b", and no such references leave
      // the text empty.
      foreach (var reference in mySqlForeignKeyModel.References.Where<IDbObjectReference>(
        (Func<IDbObjectReference, bool>) (reference => object.Equals((object) reference.ReferenceType,
                                                                     (object) DbObjectReferenceType.ForeignKeyReferencingColumn))))
      {
        if (stringBuilder.Length > 0)
          stringBuilder.Append(", ");
        stringBuilder.Append(reference.Name);
      }
      // The StringBuilder object itself is stored as the value, not a string made from it.
      docModel.AddProperty((IProperty) new IncludableProperty("Columns",
                                                              (object) stringBuilder, PresentationType.Text, DocumenterSR.PropertyNameColumns));
      // Both rules pass through GetValueOrNotSupported before being stored.
      docModel.AddProperty((IProperty) new IncludableProperty(
        nameof(MySqlForeignKeyModel.DeleteRule), (object) mySqlForeignKeyModel.DeleteRule.GetValueOrNotSupported(), PresentationType.Text,
        MySqlDocumenterSR.PropertyNameDeleteRule));
      docModel.AddProperty((IProperty) new IncludableProperty(
        nameof(MySqlForeignKeyModel.UpdateRule), (object) mySqlForeignKeyModel.UpdateRule.GetValueOrNotSupported(), PresentationType.Text,
        MySqlDocumenterSR.PropertyNameUpdateRule));
      return (IDocModel) docModel;
    }

    public void BuildDependencies(IDocModel model, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencyModels)
    {
    }

    /// <summary>
    /// Builds one model per member in input order. An empty list gives an empty collection.
    /// </summary>
    public IncludableList<IDocModel> BuildForeignKeysCollection(IList<IDbObjectModel> members, IDocModel owner)
    {
      var includableList = new IncludableList<IDocModel>(members.Count);
      foreach (var dbObjectModel in (IEnumerable<IDbObjectModel>) members)
        ((List<IDocModel>) includableList).Add(this.Build(dbObjectModel, owner, (BuilderContext) null));
      return includableList;
    }
  }
}
