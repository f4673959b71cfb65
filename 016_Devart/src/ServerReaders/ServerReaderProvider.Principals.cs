using Devart.SytaTor;
using Devart.SytaTor.Repository;

namespace ServerReaders
{
    /// <summary>
    /// The user and role readers of the server and the readers of the permissions granted to them.
    /// </summary>
    internal partial class ServerReaderProvider
    {
        partial void AddPrincipalReaders(IServerReaderContext context, MySql5.Core.Scripting.Readers.ServerReader serverReader)
        {
            this.AddUserReaders(context, serverReader);
            // Role readers are added only when the server reports DatabaseRole support.
            if (this.serverInformation.IsPropertySupported("DatabaseRole"))
            {
                this.AddRoleReaders(context, serverReader);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddUserReaders(IServerReaderContext context, MySql5.Core.Scripting.Readers.ServerReader serverReader)
        {
            MySqlDocumenterReaders.UsersReader userReader = new MySqlDocumenterReaders.UsersReader();
            userReader.AddDependency(serverReader.Name);
            context.AddReader(userReader);
            // When both default-role flags are set, only the multiple-default-roles reader is
            // added, never both.
            if (this.serverInformation.IsPropertySupported("SupportsMultipleDefaultRoles"))
            {
                Devart.SytaTor.Documenter.MySql.Readers.DefaultRolesReader multipleDefaultRolesReader = new Devart.SytaTor.Documenter.MySql.Readers.DefaultRolesReader();
                multipleDefaultRolesReader.AddDependency(userReader.Name);
                context.AddReader(multipleDefaultRolesReader);
            }
            else if (this.serverInformation.IsPropertySupported("SupportsDefaultRole"))
            {
                Devart.SytaTor.Documenter.MySql.Readers.UserDefaultRoleReader defaultRoleReader = new Devart.SytaTor.Documenter.MySql.Readers.UserDefaultRoleReader();
                defaultRoleReader.AddDependency(userReader.Name);
                context.AddReader(defaultRoleReader);
            }
            MySql5.Core.Scripting.Readers.DatabasePermissionReader databasePermissionReader = new MySql5.Core.Scripting.Readers.DatabasePermissionReader();
            databasePermissionReader.AddDependency(serverReader.Name);
            context.AddReader(databasePermissionReader);
            MySqlDocumenterReaders.TableObjectPermissionsReader tablePermissionReader = new MySqlDocumenterReaders.TableObjectPermissionsReader();
            tablePermissionReader.AddDependency(serverReader.Name);
            context.AddReader(tablePermissionReader);
            MySql5.Core.Scripting.Readers.ColumnPermissionReader columnPermissionReader = new MySql5.Core.Scripting.Readers.ColumnPermissionReader();
            columnPermissionReader.AddDependency(userReader.Name);
            context.AddReader(columnPermissionReader);
            // Per-user function and procedure readers follow the same capability flags as the
            // database-level routine readers.
            if (this.serverInformation.IsPropertySupported("Function"))
            {
                Devart.SytaTor.Documenter.MySql.Readers.FunctionPermissionsReader functionPermissionReader = new Devart.SytaTor.Documenter.MySql.Readers.FunctionPermissionsReader();
                functionPermissionReader.AddDependency(userReader.Name);
                context.AddReader(functionPermissionReader);
            }
            if (this.serverInformation.IsPropertySupported("Procedure"))
            {
                Devart.SytaTor.Documenter.MySql.Readers.ProcedurePermissionsReader procedurePermissionReader = new Devart.SytaTor.Documenter.MySql.Readers.ProcedurePermissionsReader();
                procedurePermissionReader.AddDependency(userReader.Name);
                context.AddReader(procedurePermissionReader);
            }
            if (this.serverInformation.IsPropertySupported("DatabaseRole"))
            {
                Devart.SytaTor.Documenter.MySql.Readers.RoleGrantsReader roleGrantsReader = new Devart.SytaTor.Documenter.MySql.Readers.RoleGrantsReader();
                roleGrantsReader.AddDependency(serverReader.Name);
                context.AddReader(roleGrantsReader);
            }
            // MySQL after 8.0.0 had a further reader of users and of roles here (UaKaoW3xxVcsWQqdIt.wil7h6YXxNK7H93qc0),
            // defined nowhere; it is left out (README).
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddRoleReaders(IServerReaderContext context, MySql5.Core.Scripting.Readers.ServerReader serverReader)
        {
            MySqlDocumenter.RolesReader roleReader = new MySqlDocumenter.RolesReader();
            roleReader.AddDependency(serverReader.Name);
            context.AddReader(roleReader);
            // The mapping reader hangs off the server reader, not the role reader, so it does not
            // depend on the role list being loaded first.
            Devart.SytaTor.Documenter.MySql.RoleRolesReader roleMappingReader = new Devart.SytaTor.Documenter.MySql.RoleRolesReader();
            roleMappingReader.AddDependency(serverReader.Name);
            context.AddReader(roleMappingReader);
            MySqlDocumenter.RoleUserPrivilegesReader roleUserPrivilegesReader = new MySqlDocumenter.RoleUserPrivilegesReader();
            roleUserPrivilegesReader.AddDependency(roleReader.Name);
            context.AddReader(roleUserPrivilegesReader);
        }
    }
}
