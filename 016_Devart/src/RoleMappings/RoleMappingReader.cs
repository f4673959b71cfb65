/*
 * Reads role grants from MySQL system tables and turns each grant into a MySqlPermissionModel
 * under the server model. GetQuery returns one of two queries, or none, depending on k5K2y06Y9i
 * and HId2pak2Kk. BeforeFetch caches the server root model. Read builds one permission per row,
 * picks its column names by OuR2TuFTUO, and passes the permission to Q5TIIDmNV. BeforeFetch must
 * run before Read, because Read uses the cached server UID.
 */
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using System.Data;

namespace RoleMappings
{
    internal class RoleMappingReader : es7T9yhuaorJTuJQJo.mP4B0lu2K0xKPrsLkB
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RoleMappingReader() : base("Role Object Permissions")
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string GetQuery(string mydb)
        {
            if (!this.k5K2y06Y9i())
            {
                // When k5K2y06Y9i() is false, no query text is produced.
                return string.Empty;
            }
            if (this.HId2pak2Kk())
            {
                // This text has no placeholders, so string.Format with an empty argument array
                // returns it unchanged.
                return string.Format("SELECT User, Role, Admin_option\r\n  FROM mysql.roles_mapping t \r\n  WHERE t.host = '' \r\nORDER BY t.User", new object[0]);
            }
            // Keeps only grant edges whose source account is both locked and password-expired.
            // Rows are ordered by grantee user, then grantee host.
            return string.Format("SELECT FROM_HOST, FROM_USER, TO_HOST, TO_USER, WITH_ADMIN_OPTION as Admin_option\r\n  FROM mysql.role_edges re \r\nINNER JOIN mysql.user u ON u.Host = re.FROM_HOST AND u.User = re.FROM_USER\r\nWHERE account_locked = 'Y' AND password_expired = 'Y' \r\n  ORDER BY re.TO_USER, re.TO_HOST", new object[0]);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void BeforeFetch()
        {
            base.BeforeFetch();
            this.serverModel = this.Context.GetRootModel(DbObjectType.Server);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Read(IDataReader reader)
        {
            MySqlPermissionModel mySqlPermissionModel = new MySqlPermissionModel(new ObjectModelName(base.Context.NameConverter), this.qsnPNqyXS());
            // The two branches read different columns: FROM_/TO_ names in one, Role/User in the
            // other. This test therefore has to agree with the query GetQuery returned, or
            // GetOrdinal fails on a missing column.
            if (this.OuR2TuFTUO())
            {
                // Accounts are named user@host, so FROM_USER "reader" with FROM_HOST "%" becomes
                // "reader@%". Owner is built the same way from the TO_ columns.
                mySqlPermissionModel.Target = this.kaW55npIN(reader.GetString(reader.GetOrdinal("FROM_USER")) + "@" + reader.GetString(reader.GetOrdinal("FROM_HOST")), DbObjectType.DatabaseRole, null);
                mySqlPermissionModel.Owner = this.kaW55npIN(string.Format("{0}@{1}", reader.GetString(reader.GetOrdinal("TO_USER")), reader.GetString(reader.GetOrdinal("TO_HOST"))), DbObjectType.DatabaseRole, "Parent");
            }
            else
            {
                mySqlPermissionModel.Target = this.kaW55npIN(reader.GetString(reader.GetOrdinal("Role")), DbObjectType.DatabaseRole, null);
                mySqlPermissionModel.Owner = this.kaW55npIN(reader.GetString(reader.GetOrdinal("User")), DbObjectType.DatabaseRole, "Parent");
            }
            mySqlPermissionModel.WithAdminOption = reader.GetBoolean(reader.GetOrdinal("Admin_option"));
            // Both UIDs come from the server model cached in BeforeFetch. Every permission
            // therefore hangs directly under the server rather than under a database.
            mySqlPermissionModel.RootUID = (mySqlPermissionModel.ParentUID = this.serverModel.UID);
            mySqlPermissionModel.Parent = new DbObjectReference
            {
                Type = DbObjectType.Server
            };
            // The permission is handed on only after its target, owner, admin flag and parent are
            // all set.
            this.Q5TIIDmNV(mySqlPermissionModel, null);
        }

        private IDbObjectModel serverModel;
    }
}
