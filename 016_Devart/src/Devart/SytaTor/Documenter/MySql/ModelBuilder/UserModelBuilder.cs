/*
 * Produces "User" documentation models for MySQL accounts: resource limits, authentication
 * details, permission lists from MySqlPermissionModelBuilder, default roles and the SQL script.
 * Default roles take two passes. Build stores the account's role references, and BuildDependencies
 * replaces them with the role documentation models they point to, so it must run after Build.
 * Whether DefaultRoles is enabled depends on what the server reports it supports. The one-argument
 * Build returns a template with the same keys, all null.
 */
namespace Devart.SytaTor.Documenter.MySql.ModelBuilder
{
    using Common.MySql;
    using DbObjectModels.MySql;
    using Devart.Shell;
    using System.Collections.Generic;
    using System.Linq;
    using DbObjects;
    using DbObjects.MySql;
    using Devart.SytaTor.Documenter.ModelBuilder;
    using Devart.SytaTor.MySql;

    internal class UserModelBuilder : IModelBuilder, IEmptyModelBuilder
    {
        private ITextCache cache;

        public UserModelBuilder(ITextCache cache)
        {
            this.cache = cache;
        }

        #region IModelBuilder Members

        public IDocModel Build(IDocModel source)
        {
            DocModel result = new DocModel("User") { Owner = source };
            result.AddProperty(new IncludableProperty("MaxConnections", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameMaxConnections));
            result.AddProperty(new IncludableProperty("MaxQueries", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameMaxQueries));
            result.AddProperty(new IncludableProperty("MaxUpdates", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameMaxUpdates));
            result.AddProperty(new IncludableProperty("MaxUserConnections", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameMaxUserConnections));
            result.AddProperty(new IncludableProperty("Authentication", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameAuthentication));
            result.AddProperty(new IncludableProperty("AuthenticationString", null, PresentationType.Text, MySqlDocumenterSR.PropertyNameAuthenticationString));
            result.AddMember(new IncludableProperty("DatabaseLevelPermissions", null, PresentationType.Permissions, MySqlDocumenterSR.PropertyNameGlobalPermissions));
            result.AddMember(new IncludableProperty("ObjectLevelPermissions", null, PresentationType.Permissions, true, DocumenterSR.PropertyNameObjectLevelPermissions));
            result.AddMember(new IncludableProperty("RolePrivileges", null, PresentationType.Permissions, true, MySqlDocumenterSR.MemberNameRolePrivileges));
            result.AddMember(new IncludableProperty("DefaultRoles", null, PresentationType.Role, true, MySqlDocumenterSR.MemberNameDefaultRoles));
            result.AddMember(new IncludableProperty("SqlScript", null, PresentationType.SqlScript, true, DocumenterSR.PropertyNameSqlScript));
            return result;
        }

        public IDocModel Build(IDbObjectModel dbObject, IDocModel model, BuilderContext context)
        {
            MySqlUserModel userModel = (MySqlUserModel)dbObject;
            DocModel result = new DocModel("User");
            result.Id = userModel.UID;
            result.ImageId = 1400;
            // The display name joins user and host, so user "admin" on host "localhost" becomes
            // "admin@localhost".
            result.Name = userModel.Name + "@" + userModel.Host;
            result.Owner = model;

            result.AddProperty(new IncludableProperty("MaxConnections", userModel.MaxConnections, PresentationType.Text, MySqlDocumenterSR.PropertyNameMaxConnections));
            result.AddProperty(new IncludableProperty("MaxQueries", userModel.MaxQueries, PresentationType.Text, MySqlDocumenterSR.PropertyNameMaxQueries));
            result.AddProperty(new IncludableProperty("MaxUpdates", userModel.MaxUpdates, PresentationType.Text, MySqlDocumenterSR.PropertyNameMaxUpdates));
            result.AddProperty(new IncludableProperty("MaxUserConnections", userModel.MaxUserConnections, PresentationType.Text, MySqlDocumenterSR.PropertyNameMaxUserConnections));
            result.AddProperty(new IncludableProperty("Authentication", userModel.Authentication, PresentationType.Text, MySqlDocumenterSR.PropertyNameAuthentication));
            result.AddProperty(new IncludableProperty("AuthenticationString", userModel.AuthenticationString, PresentationType.Text, MySqlDocumenterSR.PropertyNameAuthenticationString));

            // A permission builder is created per user from userModel and supplies the global,
            // object-level and role privilege lists below.
            var builderUtils = new global::MySqlDocumenter.MySqlPermissionModelBuilder(userModel);
            result.AddMember(new IncludableProperty("DatabaseLevelPermissions", builderUtils.BuildSystemPrivileges(), PresentationType.Permissions, true, MySqlDocumenterSR.PropertyNameGlobalPermissions));
            result.AddMember(new IncludableProperty("ObjectLevelPermissions", builderUtils.BuildObjectPrivileges(), PresentationType.Permissions, true, DocumenterSR.PropertyNameObjectLevelPermissions));
            result.AddMember(new IncludableProperty("RolePrivileges", builderUtils.BuildRolePrivileges(), PresentationType.Permissions, true, MySqlDocumenterSR.MemberNameRolePrivileges));
            // At this point the value holds the raw role references. Its enable flag comes from
            // the server found via model.GetServer(), so the owner chain must reach a server that
            // has ServerInformation.
            result.AddMember(new IncludableProperty("DefaultRoles", userModel.DefaultRoles, PresentationType.Role, CheckDefaultRoleEnabled(model.GetServer()), MySqlDocumenterSR.MemberNameDefaultRoles));

            // context must be non-null here, since its Container and ConnectionSupport are
            // dereferenced.
            ModelBuilderUtils.AddSqlScriptProperty(context.Container, context.ConnectionSupport, cache, userModel, result);
            return result;
        }

        public void BuildDependencies(IDocModel model, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencies)
        {
            IEnumerable<IDocModel> roles;
            // With no DatabaseRole entry, DefaultRoles keeps its raw references, unlike the
            // trigger builder's indexer lookup.
            if (dependencies.TryGetValue(DbObjectType.DatabaseRole, out roles))
            {
                IProperty defaultRoles = model.GetMember("DefaultRoles");
                if (defaultRoles != null)
                {
                    // Keeps each role model whose Id equals the UID of some referenced object, in
                    // the order of the roles collection. References with a null Object never
                    // match. ToArray runs the query before the assignment, so the lambda still
                    // reads the original references. For example, with references to UIDs 5 and 9
                    // and roles with Ids 3, 5 and 9, the result is [role 5, role 9].
                    defaultRoles.Value = roles.Where(dr => ((IEnumerable<IDbObjectReference>)defaultRoles.Value).Any(r => r.Object?.UID == dr.Id)).ToArray();
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns true if either the single or the multiple default-role feature is supported, so
        /// a server reporting only the multiple-role feature still enables DefaultRoles.
        /// </summary>
        private bool CheckDefaultRoleEnabled(IDocModel server)
        {
            var serverInfo = server.GetPropertyValue<IServerInformation>("ServerInformation");
            return serverInfo.IsPropertySupported("SupportsDefaultRole") ||
                serverInfo.IsPropertySupported("SupportsMultipleDefaultRoles");
        }
    }
}
