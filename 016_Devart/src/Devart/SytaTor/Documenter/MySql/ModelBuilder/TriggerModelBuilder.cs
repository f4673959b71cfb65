/*
 * Produces "Trigger" documentation models for MySQL triggers in two passes. Build fills the
 * definer, SQL mode, event, timing, ordering and creation details plus the SQL script, and stores
 * the Follows and Precedes neighbours as plain trigger names. BuildDependencies later swaps those
 * names for the matching trigger models. The one-argument Build returns a template with the same
 * property keys, all null. The text cache given at construction is handed to the SQL script
 * helper.
 */
namespace Devart.SytaTor.Documenter.MySql.ModelBuilder
{
    using System.Collections.Generic;
    using Devart.SytaTor.DbObjectModels.MySql;
    using Devart.SytaTor.DbObjects.MySql;
    using Devart.SytaTor.Documenter.ModelBuilder;
    using Devart.SytaTor.MySql;

    internal class TriggerModelBuilder : IModelBuilder, IEmptyModelBuilder
    {
        private ITextCache cache;

        public TriggerModelBuilder(ITextCache cache)
        {
            this.cache = cache;
        }

        #region IModelBuilder Members

        public IDocModel Build(IDocModel source)
        {
            DocModel result = new DocModel("Trigger") { Owner = source };
            result.AddProperty(new IncludableProperty("Definer", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameDefiner));
            result.AddProperty(new IncludableProperty("SqlMode", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameSqlMode));
            result.AddProperty(new IncludableProperty("Event", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameEvent));
            result.AddProperty(new IncludableProperty("Timing", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameTiming));
            result.AddProperty(new IncludableProperty("Follows", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameFollows));
            result.AddProperty(new IncludableProperty("Precedes", null, PresentationType.Text, MySqlDocumenterSR.PropertyNamePrecedes));
            result.AddProperty(new IncludableProperty("Created", null, PresentationType.Text, DocumenterSR.PropertyNameCreated));
            result.AddMember(new IncludableProperty("SqlScript", null, PresentationType.SqlScript, true, DocumenterSR.PropertyNameSqlScript));
            result.AddMember(new IncludableProperty("DependsOn", null, PresentationType.Dependencies, true, DocumenterSR.PropertyNameDependsOn));
            result.AddMember(new IncludableProperty("UsedBy", null, PresentationType.Dependencies, true, DocumenterSR.PropertyNameUsedBy));
            return result;
        }

        public IDocModel Build(IDbObjectModel dbObject, IDocModel model, BuilderContext context)
        {
            // The cast throws InvalidCastException if a non-trigger model is passed in.
            MySqlTriggerModel mySqlTrigger = (MySqlTriggerModel)dbObject;
            DocModel result = new DocModel("Trigger");
            result.Id = mySqlTrigger.UID;
            result.ImageId = 1029;
            result.Name = mySqlTrigger.Name;
            result.Owner = model;

            // A trigger without an owner gives a null definer instead of throwing.
            result.AddProperty(new IncludableProperty("Definer", mySqlTrigger.Owner?.Name, PresentationType.Text, MySqlDocumenterSR.PropertyNameDefiner));
            result.AddProperty(new IncludableProperty("SqlMode", mySqlTrigger.SqlMode, PresentationType.Text, MySqlDocumenterSR.PropertyNameSqlMode));
            result.AddProperty(new IncludableProperty("Event", mySqlTrigger.Event, PresentationType.Text, MySqlDocumenterSR.PropertyNameEvent));
            result.AddProperty(new IncludableProperty("Timing", mySqlTrigger.ExecutionTime, PresentationType.Text, MySqlDocumenterSR.PropertyNameTiming));
            // Follows and Precedes both pass through ModelBuilderUtils.GetPropertyValue with the
            // "SupportsTriggerFollowsClause" key and the context. BuildDependencies later reads
            // whatever that call returns as a trigger name.
            result.AddProperty(new IncludableProperty("Follows", ModelBuilderUtils.GetPropertyValue("SupportsTriggerFollowsClause", context, mySqlTrigger.Follows?.Name), PresentationType.Text, MySqlDocumenterSR.PropertyNameFollows));
            result.AddProperty(new IncludableProperty("Precedes", ModelBuilderUtils.GetPropertyValue("SupportsTriggerFollowsClause", context, mySqlTrigger.Precedes?.Name), PresentationType.Text, MySqlDocumenterSR.PropertyNamePrecedes));
            result.AddProperty(new IncludableProperty("Created", mySqlTrigger.CreateDate, PresentationType.Text, DocumenterSR.PropertyNameCreated));
            // context must be non-null here, since its Container and ConnectionSupport are
            // dereferenced.
            ModelBuilderUtils.AddSqlScriptProperty(context.Container, context.ConnectionSupport, this.cache, mySqlTrigger, result);
            return result;
        }

        /// <summary>
        /// Must run after Build, because it reads the trigger names that Build stored. Both lookups
        /// go through the indexer, so the dictionary must hold a Trigger entry whenever a name is
        /// present.
        /// </summary>
        public void BuildDependencies(IDocModel model, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencies)
        {
            IProperty followsProperty = model.GetProperty("Follows");
            // The as-cast skips values that are null or already replaced by a DocModel, so a
            // second call changes nothing.
            string followsTriggerName = followsProperty.Value as string;
            if (!string.IsNullOrEmpty(followsTriggerName))
            {
                // Matching is ordinal and case-sensitive, and the first hit wins. For example,
                // "trg_a" does not match a trigger named "TRG_A", and the property keeps the plain
                // string.
                foreach (DocModel trigger in dependencies[DbObjectType.Trigger])
                {
                    if (string.Equals(trigger.Name, followsTriggerName))
                    {
                        followsProperty.Value = trigger;
                        break;
                    }
                }
            }

            // Precedes is resolved the same way as Follows, by its own scan over the same trigger
            // list.
            IProperty precedesProperty = model.GetProperty("Precedes");
            string precedesTriggerName = precedesProperty.Value as string;

            if (!string.IsNullOrEmpty(precedesTriggerName))
            {
                foreach (DocModel trigger in dependencies[DbObjectType.Trigger])
                {
                    if (string.Equals(trigger.Name, precedesTriggerName))
                    {
                        precedesProperty.Value = trigger;
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
