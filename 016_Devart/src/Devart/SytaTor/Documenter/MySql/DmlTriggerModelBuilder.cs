/*
 * Builds documentation models for MySQL DML triggers. The one-argument Build makes an empty
 * template of the trigger's properties. The three-argument Build fills those properties from a
 * single MySqlTriggerModel. BuildList maps a list of triggers through the three-argument Build.
 * Triggers add no dependencies.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.Documenter.MySql
{
    /// <summary>
    /// MySql Trigger Builder
    /// </summary>
	internal class DmlTriggerModelBuilder : IModelBuilder, IEmptyModelBuilder
	{
        public IDocModel Build(IDocModel parent)
        {
            var model = new DocModel("DmlTrigger");

            model.AddMember(new IncludableProperty("Description", null, PresentationType.Description, DocumenterSR.PropertyNameDescription));
            model.AddProperty(new IncludableProperty("Type", null, PresentationType.Description, DocumenterSR.PropertyNameType));
            model.AddProperty(new IncludableProperty("Event", null, PresentationType.Description, MySqlDocumenterSR.PropertyNameEvent));
            model.AddProperty(new IncludableProperty("Security", null, PresentationType.Description, MySqlDocumenterSR.PropertyNameSecurity));
            model.AddProperty(new IncludableProperty("Definer", null, PresentationType.Description, MySqlDocumenterSR.PropertyNameDefiner));
            return model;
        }

        /// <summary>
        /// Every object passed in must be a MySqlTriggerModel, or the cast throws
        /// InvalidCastException. The context argument is not read.
        /// </summary>
        public IDocModel Build(Devart.SytaTor.IDbObjectModel dbObjectModel, IDocModel model, BuilderContext context)
		{
		    var dbrModel = (MySqlTriggerModel)dbObjectModel;

            var docModel = new DocModel("DmlTrigger")
			{
                Id = dbrModel.UID,
				Owner = model
			};
            
		    // The trigger's name is always made visible.
		    var name = (Property)docModel.GetProperty("Name");
		    name.Value = dbrModel.Name;
            name.Visible = true;

            // ExecutionTime fills "Type" and Event fills "Event", both as they come from the
            // trigger model.
            docModel.AddProperty(new IncludableProperty("Type", dbrModel.ExecutionTime, PresentationType.Description, DocumenterSR.PropertyNameType));
            docModel.AddProperty(new IncludableProperty("Event", dbrModel.Event, PresentationType.Description, MySqlDocumenterSR.PropertyNameEvent));
            // Security is "Definer" only when the trigger has an owner, and the Definer property
            // then holds that owner's name. For example, an owner named "root" gives Security
            // "Definer" and Definer "root". Without an owner, Security is empty and Definer is
            // null.
            docModel.AddProperty(new IncludableProperty("Security", dbrModel.Owner == null ? string.Empty : "Definer", PresentationType.Description, MySqlDocumenterSR.PropertyNameSecurity));
            docModel.AddProperty(new IncludableProperty("Definer", dbrModel.Owner?.Name, PresentationType.Description, MySqlDocumenterSR.PropertyNameDefiner));

			return docModel;
		}

        /// <summary>
        /// This is left empty because trigger documents record no dependencies.
        /// </summary>
        public void BuildDependencies(IDocModel docModel, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencies)
        {
        }

        public IncludableList<IDocModel> BuildList(IList<Devart.SytaTor.IDbObjectModel> dbObjects, IDocModel model)
		{
			// The capacity is preset to the input count, because exactly one document model is
			// added per trigger.
			var docModelList = new IncludableList<IDocModel>(dbObjects.Count);

			foreach (TriggerModel tm in dbObjects)
				docModelList.Add(Build(tm, model, null));
       
            return docModelList;
		}
	}
}
