using System.Collections.Generic;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// Turns a path of the repository into the matching path of the working copy and back.
	/// </summary>
	public interface IVersionControlPath
	{
		string LocalRoot { get; }

		string ServerRoot { get; }

		string TranslatePath(string path, RepositoryPathType target);

		IList<string> SplitPath(string path);

		string CombinePaths(IList<string> parts, RepositoryPathType pathType);
	}
}
