/*
 * Turns a MySQL role into a document model and builds an empty template with the same members. The
 * filled model's name may gain a host suffix. Its user members are picked from the server model's
 * existing Users collection instead of being built anew. Its three permission members all come
 * from one MySqlPermissionModelBuilder created for the role. Both the name qualification and the
 * user lookup read the server model reached through rootItem.GetServer().
 */
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.ModelBuilder;
using Devart.SytaTor.MySql;
using Devart.Shell;
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.Documenter.MySql.ModelBuilder.Data.Role
{
    internal class RoleModelBuilder : IModelBuilder, IEmptyModelBuilder
    {
        private readonly ITextCache _textCache;

        public RoleModelBuilder(ITextCache cache)
        {
            _textCache = cache;
        }

        public IDocModel Build(IDocModel rootItem)
        {
            var listModel = new DocModel("Role") { Owner = rootItem };
            listModel.AddMember(new IncludableProperty("UserMembers", null, PresentationType.List, MySqlDocumenterSR.MemberNameUserMembers));
            listModel.AddMember(new IncludableProperty("DatabaseLevelPermissions", null, PresentationType.Permissions, MySqlDocumenterSR.PropertyNameGlobalPermissions));
            listModel.AddMember(new IncludableProperty("ObjectLevelPermissions", null, PresentationType.Permissions, true, DocumenterSR.PropertyNameObjectLevelPermissions));
            listModel.AddMember(new IncludableProperty("RolePrivileges", null, PresentationType.Permissions, true, MySqlDocumenterSR.MemberNameRolePrivileges));
            listModel.AddMember(new IncludableProperty("SqlScript", null, PresentationType.SqlScript, true, DocumenterSR.PropertyNameSqlScript));
            return listModel;
        }

        public IDocModel Build(IDbObjectModel model, IDocModel rootItem, BuilderContext context)
        {
            // Direct cast: any model other than a MySqlRoleModel throws InvalidCastException.
            var roleModel = (MySqlRoleModel)model;
            var resultModel = new DocModel("Role");
            resultModel.Id = roleModel.UID;
            resultModel.ImageId = 1403;
            resultModel.Name = roleModel.Name;

            // When the server information reports SupportsMultipleDefaultRoles, the name is
            // qualified by host: a role "admin" with Host "%" becomes "admin@%".
            if (IsMultipleDefaultRolesSupported(rootItem.GetServer()))
                resultModel.Name += "@" + roleModel.Host;

            resultModel.Owner = rootItem;

            resultModel.AddMember(new IncludableProperty("UserMembers", GetMemberUsers(rootItem.GetServer(), roleModel), PresentationType.List, MySqlDocumenterSR.MemberNameUserMembers));

            // A single permission builder for this role supplies the global, object-level and role
            // privilege members below.
            var permissionsModelBuilder = new global::MySqlDocumenter.MySqlPermissionModelBuilder(roleModel);
            resultModel.AddMember(new IncludableProperty("DatabaseLevelPermissions", permissionsModelBuilder.BuildSystemPrivileges(), PresentationType.Permissions, true, MySqlDocumenterSR.PropertyNameGlobalPermissions));
            resultModel.AddMember(new IncludableProperty("ObjectLevelPermissions", permissionsModelBuilder.BuildObjectPrivileges(), PresentationType.Permissions, true, DocumenterSR.PropertyNameObjectLevelPermissions));
            resultModel.AddMember(new IncludableProperty("RolePrivileges", permissionsModelBuilder.BuildRolePrivileges(), PresentationType.Permissions, true, MySqlDocumenterSR.MemberNameRolePrivileges));

            ModelBuilderUtils.AddSqlScriptProperty(context.Container, context.ConnectionSupport, _textCache, roleModel, resultModel);
            return resultModel;
        }

        /// <summary>
        /// Reuses the user doc models already built under the server's Users member, and returns an
        /// empty list when the server has no such member. Each role user is matched by Name only,
        /// taking the first hit, and repeats are skipped: role users a, b, a checked against server
        /// users a, c give [a].
        /// </summary>
        private IncludableList<IDocModel> GetMemberUsers(IDocModel server, MySqlRoleModel roleModel)
        {
            var serverInformation = roleModel.Location.FindConnectionSupport().ServerInformation;
            if (!server.HasMember("Users"))
                return new IncludableList<IDocModel>(0);

            var users = server.GetMemberValue<DocModelCollection>("Users");
            var memberUsers = new IncludableList<IDocModel>(users.Count());
            foreach (var item in roleModel.Users)
            {
                var u = users.FirstOrDefault(x => x.Name == item.Name);
                if (u != null && !memberUsers.Contains(u))
                    memberUsers.Add(u);
            }

            return memberUsers;
        }

        public void BuildDependencies(IDocModel rootItem, IDictionary<DbObjectType, System.Collections.Generic.IEnumerable<IDocModel>> typeIndex)
        {
        }

        /// <summary>
        /// Reads the server model's ServerInformation property and asks it, through a direct cast
        /// to IPropertyProvider, whether SupportsMultipleDefaultRoles is supported.
        /// </summary>
        private bool IsMultipleDefaultRolesSupported(IDocModel server)
        {
            var serverInfo = server.GetPropertyValue<IServerInformation>("ServerInformation");
            return ((IPropertyProvider)serverInfo).IsPropertySupported("SupportsMultipleDefaultRoles");
        }
    }
}
