/*
 * Looks up a cached MySQL principal model for the data reader's current row, matching on principal
 * name and, when the row carries a host value, on host as well.
 */
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.Documenter.MySql
{
	internal abstract class MySqlPrincipalListDetailGetter : DetailGetter
	{
		public MySqlPrincipalListDetailGetter(DbObjectType type, string modelName)
			:base(type, modelName)
		{
		}

		protected MySqlPrincipalModel GetModel(IDataReader reader)
		{
			int index = 0;
			string name = reader.GetString(reader.GetOrdinal("PrincipalName"));
			// Without a "host" column the host stays null, so the predicate below matches on name
			// alone.
			string host = reader.HasColumn("host") ? reader.GetString(reader.GetOrdinal("host")) : null;
			return (MySqlPrincipalModel) DbObjectModelCache.GetModel(DocumenterConstants.DbObjectListName, null, host, name, ref index,
				model =>
				{
					MySqlPrincipalModel principal = (MySqlPrincipalModel) model;
					return principal.Name == name && (string.IsNullOrEmpty(host) || principal.Host == host);
				});
		}
	}
}
