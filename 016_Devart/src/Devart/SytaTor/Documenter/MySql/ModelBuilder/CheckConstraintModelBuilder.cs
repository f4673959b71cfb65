/*
 * Turns MySQL check constraints into "CheckConstraint" documentation models. Build copies the
 * constraint's UID into Id, shows its name through the model's Name property, and adds its logical
 * expression as a custom-content property. BuildList filters a mixed object list down to check
 * constraints and builds each one with a null context, which Build never reads. BuildDependencies
 * adds nothing.
 */
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.Documenter.MySql.ModelBuilder
{
	internal class CheckConstraintModelBuilder : IModelBuilder
	{
		public IDocModel Build(IDbObjectModel dbObject, IDocModel owner, BuilderContext context)
		{
			MySqlCheckConstraintModel constraint = (MySqlCheckConstraintModel)(object)dbObject;
			DocModel model = new DocModel("CheckConstraint")
			{
				Owner = owner,
				Id = ((DbObjectModel)constraint).UID
			};
			// Name is read back from the new model and filled in rather than added, and it is made
			// visible so the constraint's name is displayed.
			Property nameProperty = (Property)(object)model.GetProperty("Name");
			nameProperty.Value = (object)((DbObjectModel)constraint).Name;
			nameProperty.Visible = true;
			model.AddProperty(new IncludableProperty("Constraint", (object)((CheckConstraintModel)constraint).LogicalExpression, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameCheckConstraints));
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
				// Objects of any other type are skipped, so the result can hold fewer entries than
				// the capacity reserved from dbObjects.Count.
				if ((object)item is MySqlCheckConstraintModel)
				{
					list.Add(Build(item, owner, null));
				}
			}
			return list;
		}
	}
}
