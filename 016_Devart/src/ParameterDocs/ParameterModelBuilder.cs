/*
 * Turns parameter models into documentation models. BuildDocModels drops system and unnamed
 * parameters and calls Build for each of the rest. Build copies the parameter name and the data
 * type's name, length, precision and scale into a "Parameter" doc model owned by the given parent.
 */
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using System;
using System.Collections.Generic;

namespace ParameterDocs
{
    internal class ParameterModelBuilder : Devart.SytaTor.Documenter.IModelBuilder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IDocModel Build(IDbObjectModel model, IDocModel parent, BuilderContext context)
        {
            // These are direct casts. A model that is not a ParameterModel, or a DataType whose
            // Object is not an IDataTypeModel, throws InvalidCastException rather than being
            // skipped.
            var parameterModel = (ParameterModel)model;
            var docModel = new DocModel("Parameter");
            // Name is a property the new DocModel already has, so it is fetched and filled in
            // place. The data type values below are added as new includable properties with
            // appendable presentation.
            var property = (Property)docModel.GetProperty("Name");
            property.Value = parameterModel.Name;
            property.Visible = true;
            docModel.Owner = parent;
            IDataTypeModel dataType = (IDataTypeModel)parameterModel.DataType.Object;
            docModel.AddProperty(new IncludableProperty("DataType", dataType.Name, PresentationType.Appendable, DocumenterSR.PropertyNameDataType));
            docModel.AddProperty(new IncludableProperty("Length", dataType.Length, PresentationType.Appendable, DocumenterSR.PropertyNameLength));
            docModel.AddProperty(new IncludableProperty("Precision", dataType.Precision, PresentationType.Appendable, DocumenterSR.PropertyNamePrecision));
            docModel.AddProperty(new IncludableProperty("Scale", dataType.Scale, PresentationType.Appendable, DocumenterSR.PropertyNameScale));
            return docModel;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BuildDependencies(IDocModel docModel, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencies)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IncludableList<IDocModel> BuildDocModels(IList<IDbObjectModel> models, IDocModel parent)
        {
            // The list is sized for every input model, even though filtered models are left out.
            // For example, three models with one system parameter give two doc models, in input
            // order.
            var includableList = new IncludableList<IDocModel>(models.Count);
            foreach (IDbObjectModel dbObjectModel in models)
            {
                if (!dbObjectModel.IsSystem && dbObjectModel.Name != null)
                {
                    includableList.Add(this.Build(dbObjectModel, parent, null));
                }
            }
            return includableList;
        }
    }
}
