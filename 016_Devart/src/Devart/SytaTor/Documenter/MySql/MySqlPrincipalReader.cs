using System.Data;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.Documenter.MySql
{
	/// <summary>
	/// Base of the readers that add to the users or roles read before them: a row names its principal in PrincipalName
	/// (and host, where the row has one).
	/// </summary>
	internal abstract class MySqlPrincipalReader : ModelReader
	{
		private readonly DbObjectType principalType;

		protected MySqlPrincipalReader(DbObjectType principalType, string name)
			: base(name)
		{
			this.principalType = principalType;
		}

		/// <summary>
		/// The principal of the row's kind with its name; a row with no host, or an empty one, takes the first of that name.
		/// Null when none was read.
		/// </summary>
		protected MySqlPrincipalModel GetPrincipalModel(IDataReader reader)
		{
			string name = reader.GetString(reader.GetOrdinal("PrincipalName"));
			string host = reader.HasColumn("host") ? reader.GetString(reader.GetOrdinal("host")) : null;
			int position = 0;
			return (MySqlPrincipalModel)FindModel(Context.GetCollection(this, principalType), ref position,
				model => model.Name == name && (string.IsNullOrEmpty(host) || ((MySqlPrincipalModel)model).Host == host));
		}
	}
}
