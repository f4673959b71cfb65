namespace Devart.SytaTor.Events.SqlSearchEvents
{
	/// <summary>
	/// Where a search opened by an event looks: the connection and the database; null for either keeps the search
	/// window's own.
	/// </summary>
	public class FindEventArgs
	{
		public FindEventArgs(IDataConnectionSupport connection, string database)
		{
			Connection = connection;
			Database = database;
		}

		public IDataConnectionSupport Connection { get; }

		public string Database { get; }
	}
}
