/*
 * Turns routine parameters into "Parameter" documentation models. Build shows the parameter's name
 * and copies its data type's name, length, precision and scale as custom-content properties.
 * BuildList keeps only named, non-system parameters and builds each with a null context, which
 * Build does not read. BuildDependencies adds nothing.
 */
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.Documenter;

namespace Devart.SytaTor.Documenter.MySql.ModelBuilder
{
	internal class ParameterModelBuilder : IModelBuilder
	{
		public IDocModel Build(IDbObjectModel dbObject, IDocModel owner, BuilderContext context)
		{
			ParameterModel parameter = (ParameterModel)(object)dbObject;
			DocModel model = new DocModel("Parameter");
			Property nameProperty = (Property)(object)model.GetProperty("Name");
			nameProperty.Value = (object)((DbObjectModel)parameter).Name;
			nameProperty.Visible = true;
			model.Owner = owner;
			// DataType must point at a resolved object that implements IDataTypeModel, or the cast
			// throws.
			IDataTypeModel dataType = (IDataTypeModel)(object)parameter.DataType.Object;
			// Length, precision and scale below are copied exactly as the type reports them, with
			// no formatting or checks for unused values.
			model.AddProperty(new IncludableProperty("DataType", (object)((IDbObjectModel)dataType).Name, PresentationType.CustomContent, DocumenterSR.PropertyNameDataType));
			model.AddProperty(new IncludableProperty("Length", (object)dataType.Length, PresentationType.CustomContent, DocumenterSR.PropertyNameLength));
			model.AddProperty(new IncludableProperty("Precision", (object)dataType.Precision, PresentationType.CustomContent, DocumenterSR.PropertyNamePrecision));
			model.AddProperty(new IncludableProperty("Scale", (object)dataType.Scale, PresentationType.CustomContent, DocumenterSR.PropertyNameScale));
			return model;
		}

		public void BuildDependencies(IDocModel docModel, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencies)
		{
		}

		public IncludableList<IDocModel> BuildList(IList<IDbObjectModel> dbObjects, IDocModel owner)
		{
			IncludableList<IDocModel> list = new IncludableList<IDocModel>(dbObjects.Count);
			foreach (IDbObjectModel item in dbObjects)
			{
				// Both checks must pass. For example, given three parameters where one is system
				// and one has a null name, the list gets one entry, although its capacity was set
				// to three.
				if (!item.IsSystem && item.Name != null)
				{
					list.Add(Build(item, owner, null));
				}
			}
			return list;
		}
	}
}
