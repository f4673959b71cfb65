using System.Data.Common;
using System.Linq;

namespace Devart.SytaTor
{
	public static class DataConnectionServiceExtensions
	{
		/// <summary>
		/// The connection of this run made for the model's server and login. A model's id stands for
		/// the server and login alone, so the properties named in ignoredProperties (such as
		/// "Database") never part two connections here.
		/// </summary>
		public static IDataConnection FindConnection(this IDataConnectionService service, IDataConnectionModel model, string[] ignoredProperties)
		{
			return service.GetConnections().FirstOrDefault(c => c.ConnectionSupport?.DataConnectionModel != null && c.ConnectionSupport.DataConnectionModel.Id == model.Id);
		}

		/// <summary>
		/// The connection of this run of the provider with that connection string and, when one is given, that name; null
		/// when there is none. The strings are compared by their settings (a kept connection comes back with its keys in
		/// lower case and without an empty Database). Connections have no category here.
		/// </summary>
		public static IDataConnection FindConnection(this IDataConnectionService service, string providerId, string connectionString, string connectionName, System.Guid categoryId)
		{
			DbConnectionStringBuilder settings = new DbConnectionStringBuilder { ConnectionString = connectionString };
			return service.GetConnections(providerId).FirstOrDefault(c => settings.EquivalentTo(new DbConnectionStringBuilder { ConnectionString = c.ConnectionSupport.ConnectionString })
				&& (string.IsNullOrEmpty(connectionName) || c.Name == connectionName));
		}

		/// <summary>
		/// The default connection of the provider its GUID names.
		/// </summary>
		public static IDataConnection GetDefaultConnection(this IDataConnectionService service, System.Guid providerId)
		{
			return service.GetDefaultConnection(providerId.ToString("D"));
		}
	}
}
