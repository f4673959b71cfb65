/*
 * Turns one MySQL foreign key object model into a documentation model by copying its UID, owner
 * and name, then adding three inline properties: the joined column-reference names, the delete
 * rule and the update rule. BuildForeignKeyList runs Build over a list of object models that share
 * one owner. BuildDependencies is empty, so foreign keys add nothing in the dependency pass.
 */
namespace MySqlDocumenter;

using System.Collections.Generic;
using System.Linq;
using System.Text;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.ModelBuilder;
using Devart.SytaTor.MySql;

// Builder for the foreign key object.
internal class MySqlForeignKeyModelBuilder : IModelBuilder
{
    public IDocModel Build(IDbObjectModel model, IDocModel owner, BuilderContext context)
    {
        // The cast throws InvalidCastException for any model that is not a MySqlForeignKeyModel.
        var mySqlForeignKeyModel = (MySqlForeignKeyModel)model;
        var result = new DocModel(DbObjectType.ForeignKey.ToString());
        result.Id = mySqlForeignKeyModel.UID;
        result.Owner = owner;

        // The Name property is fetched from the new DocModel rather than added, then given the
        // key's name and made visible.
        var nameProperty = (Property)result.GetProperty("Name");
        nameProperty.Value = mySqlForeignKeyModel.Name;
        nameProperty.Visible = true;

        var fkColumns = new StringBuilder();
        // Only references of type ColumnReference count, joined with ", " in reference order;
        // references to columns a and b give "a, b", and no column references leave the builder
        // empty.
        foreach(var i in mySqlForeignKeyModel.References.Where(reference => Equals(reference.ReferenceType, DbObjectReferenceType.ColumnReference))) {
            if (fkColumns.Length > 0)
                fkColumns.Append(", ");

            fkColumns.Append(i.Name);
        }
        
        result.AddProperty(new IncludableProperty("Columns", fkColumns, PresentationType.InlineText,
            DocumenterSR.PropertyNameColumns));
        result.AddProperty(new IncludableProperty("DeleteRule", mySqlForeignKeyModel.DeleteRule.GetValueOrNotSupported(), PresentationType.InlineText,
            MySqlDocumenterSR.PropertyNameDeleteRule));

        result.AddProperty(new IncludableProperty("UpdateRule", mySqlForeignKeyModel.UpdateRule.GetValueOrNotSupported(), PresentationType.InlineText,
            MySqlDocumenterSR.PropertyNameUpdateRule));
        return result;
    }

    public void BuildDependencies(IDocModel result, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencyData)
    {
    }

    public IncludableList<IDocModel> BuildForeignKeyList(IList<IDbObjectModel> objectModels, IDocModel owner)
    {
        var foreignKeyList = new IncludableList<IDocModel>(objectModels.Count);
        foreach(var i in objectModels) {
            // The null context is harmless because Build never reads its context argument.
            foreignKeyList.Add(this.Build(i, owner, null));
        }

        return foreignKeyList;
    }
}
