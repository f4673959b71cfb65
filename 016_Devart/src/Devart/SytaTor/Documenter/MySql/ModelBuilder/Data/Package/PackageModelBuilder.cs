/*
 * Turns a MySQL package object into a document model for the documenter, and also builds an empty
 * template model with the same keys. The two Build overloads register matching property and member
 * names, so a template and a filled model line up by key. The filled model takes its values from
 * the package and, when one is present, from its body. Routines come from a separate
 * MySqlPackageModelBuilder, and the SQL script is added last through ModelBuilderUtils, using the
 * text cache held by this instance.
 */
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.ModelBuilder;
using Devart.SytaTor.Documenter.MySql;
using Devart.SytaTor.Documenter.MySql.ModelBuilder;
using Devart.SytaTor.MySql;
using System.Collections.Generic;

namespace Devart.SytaTor.Documenter.MySql.ModelBuilder.Data.Package
{
    internal class PackageModelBuilder : IModelBuilder, IEmptyModelBuilder
    {
        /// <summary>
        /// Text cache passed on to ModelBuilderUtils.AddSqlScriptProperty; nothing else in this
        /// class reads it.
        /// </summary>
        private readonly ITextCache _textCache;

        public PackageModelBuilder(ITextCache cache)
        {
            _textCache = cache;
        }

        /// <summary>
        /// Builds the template: every entry has a null value, and the keys cover those the object
        /// overload adds, including Body Id and the three body entries nested in
        /// PackageBodyProperties.
        /// </summary>
        public IDocModel Build(IDocModel rootItem)
        {
            var listModel = new DocModel("Package")
            {
                Owner = rootItem
            };

            listModel.AddMember(new IncludableProperty("Description", null, PresentationType.Text, DocumenterSR.PropertyNameDescription));
            listModel.AddProperty(new IncludableProperty("SqlMode", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameSqlMode));
            listModel.AddProperty(new IncludableProperty("SqlAccess", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameSqlAccess));
            listModel.AddProperty(new IncludableProperty("Created", null, PresentationType.Text, DocumenterSR.PropertyNameCreated));
            listModel.AddProperty(new IncludableProperty("LastModified", null, PresentationType.Text, DocumenterSR.PropertyNameLastModified));
            // Body Id is listed with an empty display name, matching the populated model, where it
            // carries the body's UID.
            listModel.AddProperty(new IncludableProperty("Body Id", null, PresentationType.Text, string.Empty));

            // Body entries go into their own list, which is nested under a Header member instead
            // of being top-level properties; 10 is only the list's initial capacity.
            var packageBodyProperties = new IncludableList<IProperty>(10);
            packageBodyProperties.Add(new IncludableProperty("Body Name", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameBodyName));
            packageBodyProperties.Add(new IncludableProperty("BodyCreated", null, PresentationType.Text, DocumenterSR.PropertyNameCreated));
            packageBodyProperties.Add(new IncludableProperty("BodyLastModified", null, PresentationType.Text, DocumenterSR.PropertyNameLastModified));
            listModel.AddMember(new IncludableProperty("PackageBodyProperties", packageBodyProperties, PresentationType.Header, true, MySqlDocumenterSR.MemberNamePackageBodyProperties));
            listModel.AddMember(new IncludableProperty("RoutinesList", null, PresentationType.Header, true, MySqlDocumenterSR.MemberNamePackageRoutinesList));

            listModel.AddMember(new IncludableProperty("SqlScript", null, PresentationType.SqlScript, true, DocumenterSR.PropertyNameSqlScript));
            listModel.AddMember(new IncludableProperty("DependsOn", null, PresentationType.DependencyList, true, DocumenterSR.PropertyNameDependsOn));
            listModel.AddMember(new IncludableProperty("UsedBy", null, PresentationType.DependencyList, true, DocumenterSR.PropertyNameUsedBy));
            return listModel;
        }

        public IDocModel Build(IDbObjectModel model, IDocModel rootItem, BuilderContext context)
        {
            // Direct cast: passing any model other than a MySqlPackageModel throws
            // InvalidCastException.
            var packageModel = (MySqlPackageModel)model;
            var resultModel = new DocModel("Package");
            resultModel.Id = packageModel.UID;
            resultModel.ImageId = 1022;
            resultModel.Name = packageModel.Name;
            resultModel.Owner = rootItem;

            resultModel.AddMember(new IncludableProperty("Description", packageModel.Description, PresentationType.Description, false, DocumenterSR.PropertyNameDescription));
            resultModel.AddProperty(new IncludableProperty("SqlAccess", packageModel.SqlAccess, PresentationType.Text, MySqlDocumenterSR.PropertyNameSqlAccess));
            resultModel.AddProperty(new IncludableProperty("SqlMode", packageModel.SqlMode, PresentationType.Text, MySqlDocumenterSR.PropertyNameSqlMode));
            resultModel.AddProperty(new IncludableProperty("Created", packageModel.CreateDate, PresentationType.Text, DocumenterSR.PropertyNameCreated));
            resultModel.AddProperty(new IncludableProperty("LastModified", packageModel.ModifyDate, PresentationType.Text, DocumenterSR.PropertyNameLastModified));

            var packageBodyProperties = new IncludableList<IProperty>(10);
            // This is null when the package has no Body reference or the referenced object is not
            // a MySqlPackageBodyModel. In that case Body Id is never added, and
            // PackageBodyProperties is still added, but with an empty list.
            var packageBodyModel = packageModel.Body?.Object as MySqlPackageBodyModel;
            if (packageBodyModel != null)
            {
                resultModel.AddProperty(new IncludableProperty("Body Id", packageBodyModel.UID, PresentationType.Text, false, string.Empty));
                packageBodyProperties.Add(new IncludableProperty("Body Name", packageBodyModel.Name, PresentationType.Text, MySqlDocumenterSR.PropertyNameBodyName));
                packageBodyProperties.Add(new IncludableProperty("BodyCreated", packageBodyModel.CreateDate, PresentationType.Text, DocumenterSR.PropertyNameCreated));
                packageBodyProperties.Add(new IncludableProperty("BodyLastModified", packageBodyModel.ModifyDate, PresentationType.Text, DocumenterSR.PropertyNameLastModified));
            }
            resultModel.AddMember(new IncludableProperty("PackageBodyProperties", packageBodyProperties, PresentationType.Header, true, MySqlDocumenterSR.MemberNamePackageBodyProperties));

            // Routine entries are built by a new MySqlPackageModelBuilder from the package, with
            // resultModel passed in as well. In the template, RoutinesList is a valueless Header;
            // here it is a Collection.
            var routinesModelBuilder = new MySqlPackageModelBuilder();
            var routines = routinesModelBuilder.BuildRoutines(packageModel, resultModel);
            resultModel.AddMember(new IncludableProperty("RoutinesList", routines, PresentationType.Collection, true, MySqlDocumenterSR.MemberNamePackageRoutinesList));

            // Adds the SqlScript member from the context's container and connection support,
            // together with the cached text source.
            ModelBuilderUtils.AddSqlScriptProperty(context.Container, context.ConnectionSupport, _textCache, packageModel, resultModel);
            return resultModel;

        }

        public void BuildDependencies(IDocModel rootItem, IDictionary<DbObjectType, System.Collections.Generic.IEnumerable<IDocModel>> typeIndex)
        {
        }
    }
}
