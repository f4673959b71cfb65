using System.Collections.Generic;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// The repositories the user has set up, offered when a database is linked.
	/// </summary>
	public interface IVersionControlService
	{
		IList<IRepositoryInfo> Repositories { get; }
	}
}
