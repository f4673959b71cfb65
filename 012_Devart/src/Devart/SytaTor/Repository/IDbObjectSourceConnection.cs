using System.Collections.Generic;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Where a repository's models come from (a server database, a script), and the owners unqualified names belong to.
	/// </summary>
	public interface IDbObjectSourceConnection
	{
		/// <summary>
		/// The owner of each kind a name without one belongs to: the database for DbObjectType.Database.
		/// </summary>
		IDictionary<DbObjectType, string> DefaultOwners { get; }

		IServerInformation ServerInformation { get; set; }
	}
}
