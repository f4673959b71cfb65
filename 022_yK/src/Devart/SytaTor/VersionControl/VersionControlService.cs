using System.Collections.Generic;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// The repositories of this run: those the user added and those links were made to.
	/// </summary>
	internal class VersionControlService : IVersionControlService
	{
		public IList<IRepositoryInfo> Repositories { get; } = new List<IRepositoryInfo>();
	}
}
