/*
 * Maps MySQL triggers to documentation models of kind "DmlTrigger". The parameterless Build yields
 * a template whose properties are all null. The IModelBuilder Build fills Name, Type, Event,
 * Security and Definer from a MySqlTriggerModel, and BuildList runs each input through that second
 * Build. No dependencies are recorded.
 */
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.Documenter.MySql
{
    internal class TriggerModelBuilder : IModelBuilder, IEmptyModelBuilder
    {
        #region IEmptyModelBuilder members

        /// <summary>
        /// Unlike the populated model, this template also gets a Description member.
        /// </summary>
        public IDocModel Build(IDocModel parentModel)
        {
            DocModel model = new DocModel("DmlTrigger");

            model.AddMember(new IncludableProperty("Description", null, PresentationType.Reference, DocumenterSR.PropertyNameDescription));
            model.AddProperty(new IncludableProperty("Type", null, PresentationType.Reference, DocumenterSR.PropertyNameType));
            model.AddProperty(new IncludableProperty("Event", null, PresentationType.Reference, MySqlDocumenterSR.PropertyNameEvent));
            model.AddProperty(new IncludableProperty("Security", null, PresentationType.Reference, MySqlDocumenterSR.PropertyNameSecurity));
            model.AddProperty(new IncludableProperty("Definer", null, PresentationType.Reference, MySqlDocumenterSR.PropertyNameDefiner));

            return model;
        }

        #endregion

        #region IModelBuilder members

        public IDocModel Build(IDbObjectModel model, IDocModel parentModel, BuilderContext buildContext)
        {
            // Throws InvalidCastException unless the model is a MySqlTriggerModel. buildContext is
            // not read, so BuildList can pass null.
            MySqlTriggerModel triggerModel = (MySqlTriggerModel)model;

            DocModel m = new DocModel("DmlTrigger")
            {
                Id = triggerModel.UID,
                Owner = parentModel
            };

            // set Name property
            Property nameProperty = (Property)m.GetProperty("Name");
            nameProperty.Value = triggerModel.Name;
            nameProperty.Visible = true;

            m.AddProperty(new IncludableProperty("Type", triggerModel.ExecutionTime, PresentationType.Reference, DocumenterSR.PropertyNameType));
            m.AddProperty(new IncludableProperty("Event", triggerModel.Event, PresentationType.Reference, MySqlDocumenterSR.PropertyNameEvent));
            // Security is "Definer" only when the trigger has an Owner and empty otherwise. For
            // example, an owner named app gives Security "Definer" and Definer "app", while no
            // owner gives an empty Security and a null Definer.
            m.AddProperty(new IncludableProperty("Security", triggerModel.Owner == null ? string.Empty : "Definer", PresentationType.Reference, MySqlDocumenterSR.PropertyNameSecurity));
            m.AddProperty(new IncludableProperty("Definer", triggerModel.Owner?.Name, PresentationType.Reference, MySqlDocumenterSR.PropertyNameDefiner));

            return m;
        }

        public void BuildDependencies(IDocModel model, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencies)
        {
        }

        public IncludableList<IDocModel> BuildList(IList<IDbObjectModel> models, IDocModel parentModel)
        {
            IncludableList<IDocModel> result = new IncludableList<IDocModel>(models.Count);

            // Every element must be a TriggerModel for the foreach cast and a MySqlTriggerModel
            // for the cast in Build. Nothing is filtered, so the result has one entry per input.
            foreach (TriggerModel model in models)
            {
                result.Add(Build(model, parentModel, null));
            }

            return result;
        }

        #endregion
    }
}
