namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// A MySQL object is the server's own when it lives in one of the server's databases (information_schema, mysql,
	/// performance_schema, sys) or is one of them.
	/// </summary>
	public class MySqlSystemObjectChecker : ISystemObjectChecker
	{
		private static readonly MySqlServerInformation ServerInformation = new MySqlServerInformation();

		public bool IsSystemObject(IDbObject dbObject)
		{
			string database = dbObject.ObjectType == "Database" ? dbObject.Name : dbObject.Owner;
			return (bool)ServerInformation.GetProperty("IsSystemDatabase", database);
		}
	}
}
