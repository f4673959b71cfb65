namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// The connection a server scope reads and its current database.
	/// </summary>
	public class ServerScopeSettings
	{
		public ServerScopeSettings(IDataConnectionSupport connection, string database)
		{
			Connection = connection;
			Database = database;
		}

		public IDataConnectionSupport Connection { get; }

		public string Database { get; }
	}
}
