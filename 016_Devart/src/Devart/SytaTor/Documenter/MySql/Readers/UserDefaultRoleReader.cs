/*
 * Links each non-role account in mysql.user to the single role named in its default_role column,
 * adding a DefaultRole reference to that user's model.
 */
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.Documenter.MySql.Readers
{
	internal class UserDefaultRoleReader:MySqlPrincipalReader
	{
		public UserDefaultRoleReader()
			: base(Devart.SytaTor.DbObjectType.User, "UserRolePrivileges")
		{
		}

		public override string GetQuery(string databaseName)
		{
			// BINARY on both sides makes the filter an exact byte match on 'N', so only rows
			// flagged as non-roles are read.
			return
@"SELECT
  u.USER as PrincipalName,
  u.HOST,
  u.default_role
FROM mysql.user u
WHERE BINARY u.is_role = BINARY 'N'
ORDER BY PrincipalName, HOST;";
		}

		public override void Read(IDataReader reader)
		{
			var userModel = GetPrincipalModel(reader);
			// No reference is added when the principal model is null, when the column is absent,
			// or when default_role is empty.
			if (userModel != null && reader.HasColumn("default_role"))
			{
				var defaultRole = reader.GetString(reader.GetOrdinal("default_role"));
				if (!string.IsNullOrEmpty(defaultRole))
				{
					// The role name is used as stored, with no host appended.
					AddReference(userModel, defaultRole, Devart.SytaTor.DbObjectType.DatabaseRole,
						DbObjectReferenceType.Defined | DbObjectReferenceType.Store | DbObjectReferenceType.DefaultRole);
				}
			}
		}
	}
}
