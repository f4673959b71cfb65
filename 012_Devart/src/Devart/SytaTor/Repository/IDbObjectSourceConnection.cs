using System.Collections.Generic;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// A source object models are loaded from (a server database, a script), with the server whose dialect its text
	/// follows and the owners unqualified names belong to.
	/// </summary>
	public interface IDbObjectSourceConnection
	{
		IServerInformation ServerInformation { get; set; }

		/// <summary>
		/// The owner of each kind a name without one belongs to: the database for DbObjectType.Database.
		/// </summary>
		IDictionary<DbObjectType, string> DefaultOwners { get; }
	}
}
