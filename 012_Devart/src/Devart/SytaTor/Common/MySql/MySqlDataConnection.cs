namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// A connection of this run, named after its server identity unless given a name.
	/// </summary>
	public class MySqlDataConnection : IDataConnection
	{
		private readonly string name;

		public MySqlDataConnection(string id, string name, MySqlDataConnectionSupport connectionSupport)
		{
			Id = id;
			this.name = name;
			ConnectionSupport = connectionSupport;
			connectionSupport.DataConnection = this;
		}

		public string Id { get; }

		public string Name
		{
			get { return string.IsNullOrEmpty(name) ? GetDefaultName() : name; }
		}

		public string Database
		{
			get { return ConnectionSupport.Database; }
		}

		public IDataConnectionSupport ConnectionSupport { get; }

		public string GetDefaultName()
		{
			return ConnectionSupport.ServerIdentity;
		}

		/// <summary>
		/// Connections of this program have no category.
		/// </summary>
		public System.Guid CategoryId
		{
			get { return System.Guid.Empty; }
		}

		public string Provider
		{
			get { return ConnectionSupport.Provider; }
		}
	}
}
