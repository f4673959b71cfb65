namespace Devart.SytaTor.SqlComplete
{
	public static class SqlCompleteUtils
	{
		/// <summary>
		/// The moniker the declaration repository keeps a connection's server scope under: the connection's id where it
		/// has a model, else its connection string.
		/// </summary>
		public static string GetConnectionScopeMoniker(IDataConnectionSupport connection)
		{
			return "Server:" + (connection.DataConnectionModel != null ? connection.DataConnectionModel.Id.ToString() : connection.ConnectionString);
		}
	}
}
