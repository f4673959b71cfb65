/*
 * Describes a MySQL event for the documentation in two forms that share one property layout. The
 * one-argument Build makes a blank template under a server with every value null, so the property
 * names, presentations and sections are known before any event is read. The three-argument Build
 * casts the object model to a MySqlEventModel, copies its fields into the same named properties,
 * and then passes the SQL script step to ModelBuilderUtils along with the text cache given at
 * construction.
 */
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.ModelBuilder;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.Documenter.MySql
{
    internal class EventModelBuilder : IModelBuilder, IEmptyModelBuilder
    {
        /// <summary>
        /// Passed through to ModelBuilderUtils.AddSqlScriptProperty, which is its only use in this
        /// class, so the template Build does not need it.
        /// </summary>
        private readonly ITextCache textCache;

        public EventModelBuilder(ITextCache textCache)
        {
            this.textCache = textCache;
        }

        /// <summary>
        /// Template for an event in which each property gets a null value. Its eleven properties,
        /// DbObjectModel included, are the same ones the other Build fills in. It also declares the
        /// Description, SqlScript, DependsOn and UsedBy members.
        /// </summary>
        public IDocModel Build(IDocModel server)
        {
            DocModel docModel = new DocModel("Event")
            {
                Owner = server
            };
            docModel.AddProperty(new IncludableProperty("Definer", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameDefiner));
            docModel.AddProperty(new IncludableProperty("DropOnCompletion", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameDropOnCompletion));
            docModel.AddProperty(new IncludableProperty("EndTime", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameEndTime));
            docModel.AddProperty(new IncludableProperty("EventState", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameEventState));
            docModel.AddProperty(new IncludableProperty("ExecuteAt", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameExecuteAt));
            docModel.AddProperty(new IncludableProperty("Interval", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameInterval));
            docModel.AddProperty(new IncludableProperty("IntervalQuantity", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameIntervalQuantity));
            docModel.AddProperty(new IncludableProperty("Recurrent", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameRecurrent));
            docModel.AddProperty(new IncludableProperty("SqlMode", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameSqlMode));
            docModel.AddProperty(new IncludableProperty("StartTime", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameStartTime));
            // DbObjectModel uses the overload with a false flag and no display name, unlike the
            // event fields. In the filled model it holds the source object model itself rather
            // than text.
            docModel.AddProperty(new IncludableProperty("DbObjectModel", null, PresentationType.Text, false, null));
            docModel.AddMember(new IncludableProperty("Description", null, PresentationType.Content, DocumenterSR.PropertyNameDescription));
            docModel.AddMember(new IncludableProperty("SqlScript", null, PresentationType.SqlScript, true, DocumenterSR.PropertyNameSqlScript));
            docModel.AddMember(new IncludableProperty("DependsOn", null, PresentationType.CollectionTable, true, DocumenterSR.PropertyNameDependsOn));
            docModel.AddMember(new IncludableProperty("UsedBy", null, PresentationType.CollectionTable, true, DocumenterSR.PropertyNameUsedBy));
            return docModel;
        }

        /// <summary>
        /// Builds the documentation for one event, and the object model must be a MySqlEventModel
        /// or the cast throws InvalidCastException. Description is added first as a member, then
        /// the ten event fields and DbObjectModel as properties, then the SQL script.
        /// </summary>
        public IDocModel Build(IDbObjectModel objectModel, IDocModel parent, BuilderContext context)
        {
            MySqlEventModel mySqlEventModel = (MySqlEventModel)objectModel;
            DocModel docModel = new DocModel("Event")
            {
                Id = mySqlEventModel.UID,
                ImageId = 1037,
                Name = mySqlEventModel.Name,
                Owner = parent
            };
            // A missing comment becomes an empty string so the description always has a value
            // (its text, as a procedure's).
            docModel.AddMember(new IncludableProperty("Description", mySqlEventModel.Comment ?? string.Empty, PresentationType.Content, DocumenterSR.PropertyNameDescription));
            docModel.AddProperty(new IncludableProperty("Definer", mySqlEventModel.Definer, PresentationType.Text, MySqlDocumenterSR.PropertyNameDefiner));
            // Field values, including the boolean flags and the times, are stored as the event
            // model holds them and all use Text presentation. Unlike the comment, nulls are not
            // replaced here.
            docModel.AddProperty(new IncludableProperty("DropOnCompletion", mySqlEventModel.IsDropOnCompletion, PresentationType.Text, MySqlDocumenterSR.PropertyNameDropOnCompletion));
            docModel.AddProperty(new IncludableProperty("EndTime", mySqlEventModel.EndTime, PresentationType.Text, MySqlDocumenterSR.PropertyNameEndTime));
            docModel.AddProperty(new IncludableProperty("EventState", mySqlEventModel.EventState, PresentationType.Text, MySqlDocumenterSR.PropertyNameEventState));
            docModel.AddProperty(new IncludableProperty("ExecuteAt", mySqlEventModel.ExecuteAt, PresentationType.Text, MySqlDocumenterSR.PropertyNameExecuteAt));
            docModel.AddProperty(new IncludableProperty("Interval", mySqlEventModel.Interval, PresentationType.Text, MySqlDocumenterSR.PropertyNameInterval));
            docModel.AddProperty(new IncludableProperty("IntervalQuantity", mySqlEventModel.IntervalQuantity, PresentationType.Text, MySqlDocumenterSR.PropertyNameIntervalQuantity));
            docModel.AddProperty(new IncludableProperty("Recurrent", mySqlEventModel.IsRecurrent, PresentationType.Text, MySqlDocumenterSR.PropertyNameRecurrent));
            docModel.AddProperty(new IncludableProperty("SqlMode", mySqlEventModel.SqlMode, PresentationType.Text, MySqlDocumenterSR.PropertyNameSqlMode));
            docModel.AddProperty(new IncludableProperty("StartTime", mySqlEventModel.StartTime, PresentationType.Text, MySqlDocumenterSR.PropertyNameStartTime));
            docModel.AddProperty(new IncludableProperty("DbObjectModel", objectModel, PresentationType.Text, false, null));
            // Adds the SqlScript member for the event, using the IoC container and connection
            // support carried by the builder context together with the cached text.
            ModelBuilderUtils.AddSqlScriptProperty(context.Container, context.ConnectionSupport, textCache, mySqlEventModel, docModel);
            return docModel;
        }

        /// <summary>
        /// Events add no dependency entries through this builder, because the method leaves both
        /// the element and the dictionary untouched.
        /// </summary>
        public void BuildDependencies(IDocModel element, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencies)
        {
        }
    }
}
