using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.SourceControl;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// The repositories of this run: those the kept links use (one of each name), those the user added and those links
	/// were made to.
	/// </summary>
	internal class VersionControlService : IVersionControlService
	{
		public IList<IRepositoryInfo> Repositories { get; } = ServiceManager.Container.Resolve<ISourceControlService>().GetLinks(Constants.MySqlProviderId).Select(link => link.RepositoryInfo).GroupBy(repository => repository.Name).Select(named => named.First()).ToList();
	}
}
