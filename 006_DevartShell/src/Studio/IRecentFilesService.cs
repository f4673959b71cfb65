using System.Collections.Generic;

namespace Devart.Shell.Studio
{
	/// <summary>
	/// The studio's recently used files.
	/// </summary>
	public interface IRecentFilesService
	{
		/// <summary>
		/// The files opened, the latest first; the position of a file is its RecentFile command's number.
		/// </summary>
		IList<string> Files { get; }

		/// <summary>
		/// Puts an opened file first in the list.
		/// </summary>
		void Add (string fileName);
	}
}
