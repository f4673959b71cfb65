/*
 * Attaches each user's default roles from mysql.default_roles to the principal that vml resolves
 * from the row, one DefaultRoleAssociation per row.
 */
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;

namespace MySqlDocumenter
{
    internal class UserRolePrivilegesReader : nmj
    {
        public UserRolePrivilegesReader() : base(DbObjectType.User, "UserRolePrivileges")
        {
        }

        public override string GetQuery(string databaseName)
        {
            return "SELECT\r\n  r.USER as PrincipalName,\r\n  r.Host,\r\n  r.DEFAULT_ROLE_USER,\r\n  r.DEFAULT_ROLE_HOST\r\nFROM mysql.default_roles r\r\nORDER BY PrincipalName, HOST;";
        }

        public override void Read(IDataReader reader)
        {
            MySqlPrincipalModel principal = vml(reader);
            // Nothing is added when vml returns null or the result has no DEFAULT_ROLE_USER
            // column, and an empty role name also adds nothing.
            if (principal != null && Devart.SytaTor.DataReaderExtensions.HasColumn(reader, "DEFAULT_ROLE_USER"))
            {
                string defaultRole = reader.GetString(reader.GetOrdinal("DEFAULT_ROLE_USER"));
                if (!string.IsNullOrEmpty(defaultRole))
                {
                    // The role reference is named user@host, such as "admin@%" for
                    // DEFAULT_ROLE_USER "admin" and DEFAULT_ROLE_HOST "%".
                    defaultRole = defaultRole + "@" + reader.GetString(reader.GetOrdinal("DEFAULT_ROLE_HOST"));
                    aG(principal, defaultRole, DbObjectType.DatabaseRole, DbObjectReferenceType.DefaultRoleAssociation);
                }
            }
        }
    }
}
