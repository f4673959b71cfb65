/*
 * Turns MySQL column objects into "Column" documentation models that hold the column name, data
 * type details and whether nulls are refused. ViewModelBuilder calls BuildList, which maps each
 * column through Build under one shared owner. BuildDependencies does nothing, so columns get no
 * cross-links.
 */
namespace Devart.SytaTor.Documenter.MySql.ModelBuilder
{
    using DbObjectModels.MySql;
    using Devart.Shell;
    using System.Collections.Generic;
    using DbObjects.MySql;
    using Devart.SytaTor.MySql;

    internal class ColumnModelBuilder
    {
        public IDocModel Build(IDbObjectModel dbObject, IDocModel model, BuilderContext context)
        {
            MySqlColumnModel columnModel = (MySqlColumnModel)dbObject;
            DocModel result = new DocModel("Column");
            result.Id = columnModel.UID;
            result.Owner = model;
            // Name is fetched from the new model and cast to Property instead of being added, so a
            // "Column" DocModel must already carry a Name entry.
            Property property = (Property)result.GetProperty("Name");
            property.Value = columnModel.Name;
            property.Visible = true;
            // The five type properties are added only when a data type reference exists; otherwise
            // the model holds just Name and Nulls.
            if (columnModel.DataType != null)
            {
                MySqlDataTypeModel dataType = columnModel.DataType.Object as MySqlDataTypeModel;
                result.AddProperty(new IncludableProperty("DataType", dataType.Name, PresentationType.Text, DocumenterSR.PropertyNameDataType));
                result.AddProperty(new IncludableProperty("Length", dataType.Length, PresentationType.Text, DocumenterSR.PropertyNameLength));
                result.AddProperty(new IncludableProperty("Unsigned", dataType.IsUnsigned, PresentationType.Text, MySqlDocumenterSR.PropertyNameUnsigned));
                result.AddProperty(new IncludableProperty("Zerofill", dataType.IsZerofill, PresentationType.Text, MySqlDocumenterSR.PropertyNameZerofill));
                result.AddProperty(new IncludableProperty("Binary", dataType.IsBinary, PresentationType.Text, MySqlDocumenterSR.PropertyNameBinary));
            }
            // The value is inverted, so a nullable column stores false here and a NOT NULL column
            // stores true.
            result.AddProperty(new IncludableProperty("Nulls", !columnModel.Nullable, PresentationType.Text, DocumenterSR.PropertyNameNulls));
            return result;
        }

        public void BuildDependencies(IDocModel model, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencies)
        {
        }

        /// <summary>
        /// The list capacity is preset to the input count. Each item goes through Build with a null
        /// context, which Build never reads.
        /// </summary>
        public IncludableList<IDocModel> BuildList(IList<IDbObjectModel> coll, IDocModel model)
        {
            IncludableList<IDocModel> list = new IncludableList<IDocModel>(coll.Count);
            foreach (IDbObjectModel item in coll)
            {
                list.Add(Build(item, model, null));
            }
            return list;
        }
    }
}
