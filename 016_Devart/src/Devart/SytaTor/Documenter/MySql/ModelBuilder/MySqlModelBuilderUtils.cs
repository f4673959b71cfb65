/*
 * Shared helpers that attach and resolve the permission lists of MySQL documentation models.
 * AddPermissionProperties stores a "Permissions" member whose value is a document-model list.
 * BuildPermissionDependencies later reads that same member, so it needs AddPermissionProperties to
 * have run on the model first.
 */
using System.Collections.Generic;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.Documenter.MySql.ModelBuilder;
using Devart.SytaTor.Documenter.MySql;

namespace Devart.SytaTor.Documenter.MySql.ModelBuilder
{
    public static class MySqlModelBuilderUtils
    {
        /// <summary>
        /// The permissions come from dbModel's Permission members, and the server comes from the
        /// model's nearest "Server" owner.
        /// </summary>
        public static void AddPermissionProperties(Devart.SytaTor.IDbObjectModel dbObjectModel, Devart.SytaTor.IDbObjectModel dbModel, IDocModel model)
        {
            var permissionBuilder = new global::MySqlDocumenter.MySqlPermissionModelBuilder(dbObjectModel);

            model.AddMember(new IncludableProperty("Permissions",
                permissionBuilder.BuildObjectPermissions(dbModel.Members.GetMembersOfType(DbObjectType.Permission), model.GetOwnerOfType("Server")),
                PresentationType.DocModelList, true,
                DocumenterSR.PropertyNamePermissions));
        }

        public static void BuildPermissionDependencies(IDocModel docModel)
        {
            // No source object is given here, because only BuildDependencies is called on each
            // permission entry.
            var permissionBuilder = new global::MySqlDocumenter.MySqlPermissionModelBuilder(null);

            foreach (var citem in (IEnumerable<IDocModel>)docModel.GetMember("Permissions").Value)
                permissionBuilder.BuildDependencies(citem, null);
        }
    }
}
