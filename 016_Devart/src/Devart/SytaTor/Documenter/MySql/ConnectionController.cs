using Devart.Shell;

namespace Devart.SytaTor.Documenter.MySql
{
	/// <summary>
	/// The MySQL connections a documentation can take.
	/// </summary>
	internal class ConnectionController : IConnectionController
	{
		/// <summary>
		/// The program has no connection dialog: the connection service's default MySQL connection, or null.
		/// </summary>
		public IDataConnection NewConnection()
		{
			return ServiceManager.GetService<IDataConnectionService>().GetDefaultConnection(Constants.MySqlProviderId);
		}

		/// <summary>
		/// A connection of the MySQL provider.
		/// </summary>
		public bool IsSupported(IDataConnection connection)
		{
			return connection != null && connection.ConnectionSupport.Provider == Constants.MySqlProviderId;
		}
	}
}
