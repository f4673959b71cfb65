/*
 * Links each role to the user accounts it is granted to, adding one UserRoleAssociation reference
 * per row. GetQuery reads roles_mapping under IsMariaDbRoles and otherwise joins mysql.user to
 * role_edges. Read relies on both queries exposing PrincipalName, TO_USER and TO_HOST.
 */
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;
namespace MySqlDocumenter
{
    internal class RoleUserPrivilegesReader : Devart.SytaTor.Documenter.MySql.MySqlPrincipalReader
    {
        public RoleUserPrivilegesReader() : base(DbObjectType.DatabaseRole, "Role User Privileges")
        {
        }

        public override string GetQuery(string databaseName)
        {
            // When IsMariaDbRoles holds, grants come from mysql.roles_mapping; the format call has no
            // placeholders, so the text passes through unchanged.
            if (IsMariaDbRoles)
            return string.Format("SELECT\r\n  rm.User as TO_USER,\r\n  rm.Host as TO_HOST,\r\n  rm.Role as PrincipalName\r\nFROM mysql.roles_mapping rm\r\nORDER BY PrincipalName, Host;", new object[0]);
            // Here a role is an account that is locked, has an expired password and an empty
            // authentication_string. The join matches role_edges.FROM_USER/FROM_HOST to that
            // account.
            return "SELECT\r\n  u.USER as PrincipalName,\r\n  u.HOST,\r\n  re.TO_USER,\r\n  re.TO_HOST\r\nFROM mysql.user u\r\n  JOIN mysql.role_edges re ON u.USER = re.FROM_USER AND u.HOST = re.FROM_HOST\r\nWHERE account_locked = 'Y' AND password_expired = 'Y' AND authentication_string = ''\r\nORDER BY PrincipalName;";
        }

        public override void Read(IDataReader reader)
        {
            MySqlPrincipalModel principal = GetPrincipalModel(reader);
            // Rows for which GetPrincipalModel returns null add nothing. Otherwise the user is
            // named TO_USER@TO_HOST, such as "app@localhost".
            if (principal != null)
            {
                AddReference(principal, reader.GetString(reader.GetOrdinal("TO_USER")) + "@" + reader.GetString(reader.GetOrdinal("TO_HOST")), DbObjectType.User, DbObjectReferenceType.UserRoleAssociation);
            }
        }
    }
}
