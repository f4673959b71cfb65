using Devart.Shell;

namespace Devart.SytaTor.DbObjects
{
	/// <summary>
	/// Turns a model read from the server back into the server object it describes (to write its script), and a server
	/// object into its model.
	/// </summary>
	public interface IDbObjectTransformer
	{
		IDbObject ToDbObjectFromModel(IIocContainer container, IDbObjectModel model, IServerInformation serverInformation);

		IDbObject ToDbObjectFromModel(IDbObjectModel model, IServerInformation serverInformation);

		IDbObjectModel ToModelFromDbObject(IDbObject dbObject);
	}
}
