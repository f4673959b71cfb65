/*
 * Produces "View" documentation models for MySQL views: check option, security, definer, an
 * ANSI_QUOTES flag derived from the view's SQL mode, a column list, permissions and the SQL
 * script. Columns go to ColumnModelBuilder with the view model as owner. Permissions go to
 * MySqlModelBuilderUtils both at build time and in BuildDependencies. The script goes to
 * ModelBuilderUtils with the shared text cache. The one-argument Build returns a template whose
 * entries all start null.
 */
namespace Devart.SytaTor.Documenter.MySql.ModelBuilder
{
    using Devart.SytaTor.Common.MySql;
    using DbObjectModels.MySql;
    using Devart.SytaTor.MySql;
    using Devart.SytaTor.Documenter.ModelBuilder;
    using Devart.Shell;
    using System.Collections.Generic;
    using DbObjects.MySql;

    internal class ViewModelBuilder : IModelBuilder, IEmptyModelBuilder
    {
        private readonly ITextCache cache;

        public ViewModelBuilder(ITextCache cache)
        {
            this.cache = cache;
        }

        #region IModelBuilder Members

        public IDocModel Build(IDocModel source)
        {
            DocModel result = new DocModel("View") { Owner = source };
            result.AddProperty(new IncludableProperty("WithCheckOption", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameWithCheckOption));
            result.AddProperty(new IncludableProperty("Security", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameSecurity));
            result.AddProperty(new IncludableProperty("Definer", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameDefiner));
            result.AddProperty(new IncludableProperty("AnsiQuotes", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameAnsiQuotes));
            result.AddMember(new IncludableProperty("Columns", null, PresentationType.Permissions, true, DocumenterSR.PropertyNameColumns));
            result.AddMember(new IncludableProperty("Permissions", null, PresentationType.Permissions, true, DocumenterSR.PropertyNamePermissions));
            result.AddMember(new IncludableProperty("SqlScript", null, PresentationType.SqlScript, true, DocumenterSR.PropertyNameSqlScript));
            result.AddMember(new IncludableProperty("DependsOn", null, PresentationType.Role, true, DocumenterSR.PropertyNameDependsOn));
            result.AddMember(new IncludableProperty("UsedBy", null, PresentationType.Role, true, DocumenterSR.PropertyNameUsedBy));
            return result;
        }

        public IDocModel Build(IDbObjectModel dbObject, IDocModel model, BuilderContext context)
        {
            MySqlViewModel mySqlView = (MySqlViewModel)dbObject;
            DocModel result = new DocModel("View")
            { Id = mySqlView.UID, Name = mySqlView.Name, ImageId = 1019, Owner = model };

            result.AddProperty(new IncludableProperty("WithCheckOption", mySqlView.CheckOptionValue, PresentationType.Text, MySqlDocumenterSR.PropertyNameWithCheckOption));
            result.AddProperty(new IncludableProperty("Security", mySqlView.Security, PresentationType.Text, MySqlDocumenterSR.PropertyNameSecurity));
            // A view without an owner gives a null definer instead of throwing.
            result.AddProperty(new IncludableProperty("Definer", mySqlView.Owner?.Name, PresentationType.Text, MySqlDocumenterSR.PropertyNameDefiner));
            // AnsiQuotes stores a computed boolean from the SQL mode, not the raw mode string.
            result.AddProperty(new IncludableProperty("AnsiQuotes", IsAnsiQuotesEnabled(mySqlView.SqlMode, context), PresentationType.Text, MySqlDocumenterSR.PropertyNameAnsiQuotes));

            // ColumnModelBuilder holds no fields, so a fresh instance per view shares nothing
            // between views.
            ColumnModelBuilder columnBuilder = new ColumnModelBuilder();
            // Passing result as owner makes each column model's Owner this view model.
            result.AddMember(new IncludableProperty("Columns", columnBuilder.BuildList(mySqlView.Columns, result), PresentationType.Permissions, true, DocumenterSR.PropertyNameColumns));
            // Permissions are taken relative to the object two Parent levels above the view, so
            // both parent references must be set.
            MySqlModelBuilderUtils.AddPermissionProperties(mySqlView, mySqlView.Parent.Object.Parent.Object, result);
            // context must be non-null here, since its Container and ConnectionSupport are
            // dereferenced.
            ModelBuilderUtils.AddSqlScriptProperty(context.Container, context.ConnectionSupport, cache, mySqlView, result);
            return result;
        }

        public void BuildDependencies(IDocModel model, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencies)
        {
            // Only permission links are resolved here, and the dependencies dictionary is not
            // read.
            MySqlModelBuilderUtils.BuildPermissionDependencies(model);
        }

        #endregion

        /// <summary>
        /// Resolves the schema name converter from the container on every call and leaves the
        /// decision to MySqlCommonUtils.IsAnsiQuotesEnabled.
        /// </summary>
        private bool IsAnsiQuotesEnabled(string sqlMode, BuilderContext context)
        {
            var converter = context.Container.Resolve<ISchemaObjectNameConverter>();

            return MySqlCommonUtils.IsAnsiQuotesEnabled(sqlMode, converter);
        }
    }
}
