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
	}
}
