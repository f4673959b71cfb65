using System;
using System.Collections.Generic;
using System.IO;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// A repository path with '/' separators under ServerRoot matched to a local path under LocalRoot.
	/// A path already of the asked kind is returned as it is.
	/// </summary>
	internal class VersionControlPath : IVersionControlPath
	{
		public VersionControlPath(string serverRoot, string localRoot)
		{
			ServerRoot = (serverRoot ?? string.Empty).Replace('\\', '/').TrimEnd('/');
			LocalRoot = localRoot;
		}

		public string LocalRoot { get; }

		public string ServerRoot { get; }

		public string TranslatePath(string path, RepositoryPathType target)
		{
			// The network form of a folder is its local path: no share is mapped here.
			if (target == RepositoryPathType.Unc)
				target = RepositoryPathType.Local;
			if (string.IsNullOrEmpty(path))
				return target == RepositoryPathType.Local ? LocalRoot : ServerRoot;
			if (target == RepositoryPathType.Local)
			{
				if (IsUnder(path, LocalRoot, System.IO.Path.DirectorySeparatorChar))
					return path;
				string relative = path.Replace('\\', '/');
				if (ServerRoot.Length > 0 && IsUnder(relative, ServerRoot, '/'))
					relative = relative.Substring(ServerRoot.Length);
				return System.IO.Path.Combine(LocalRoot, relative.TrimStart('/').Replace('/', System.IO.Path.DirectorySeparatorChar));
			}
			if (!IsUnder(path, LocalRoot, System.IO.Path.DirectorySeparatorChar))
				return path;
			string tail = path.Substring(LocalRoot.TrimEnd(System.IO.Path.DirectorySeparatorChar).Length).Replace(System.IO.Path.DirectorySeparatorChar, '/');
			return ServerRoot + "/" + tail.TrimStart('/');
		}

		/// <summary>
		/// The names of a repository ('/') or local path, from its root down.
		/// </summary>
		public IList<string> SplitPath(string path)
		{
			return new List<string>((path ?? string.Empty).Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries));
		}

		public string CombinePaths(IList<string> parts, RepositoryPathType pathType)
		{
			return pathType == RepositoryPathType.Local ? System.IO.Path.Combine(new List<string>(parts).ToArray()) : string.Join("/", parts);
		}

		private static bool IsUnder(string path, string root, char separator)
		{
			if (string.IsNullOrEmpty(root))
				return false;
			string trimmed = root.TrimEnd(separator);
			return string.Equals(path, trimmed, StringComparison.OrdinalIgnoreCase)
				|| path.StartsWith(trimmed + separator, StringComparison.OrdinalIgnoreCase);
		}
	}
}
