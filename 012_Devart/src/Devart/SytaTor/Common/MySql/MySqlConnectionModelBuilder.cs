using Devart.Shell;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// A MySQL connection model from a connection string: the model of this run's connection made
	/// from it.
	/// </summary>
	public class MySqlConnectionModelBuilder : IConnectionModelBuilder
	{
		private string connectionString;

		public IConnectionModelBuilder SetConnectionString(string connectionString)
		{
			this.connectionString = connectionString;
			return this;
		}

		public IDataConnectionModel Build()
		{
			return ServiceManager.GetService<IDataConnectionService>().CreateConnection(Constants.MySqlProviderId, connectionString).ConnectionSupport.DataConnectionModel;
		}
	}
}
