using System.IO;
using System.Linq;

namespace Devart.Shell.Common.Utils
{
	/// <summary>
	/// Checks of file and folder paths, and the program's temporary folder.
	/// </summary>
	public static class FileUtils
	{
		/// <summary>
		/// True when the path has no character a path may not hold, and its file name none a file name may not hold.
		/// </summary>
		public static bool IsFileOrFolderPathValid (string path)
		{
			if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
				return false;
			string name = Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
			return name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
		}

		/// <summary>
		/// The characters a file name may not hold, printable ones only, for messages.
		/// </summary>
		public static string GetInvalidCharsString ()
		{
			return new string(Path.GetInvalidFileNameChars().Where(c => !char.IsControl(c)).ToArray());
		}

		/// <summary>
		/// The user's temporary folder; with create, a new empty folder of the program's inside it.
		/// </summary>
		public static string GetTempFolderPath (bool create)
		{
			string path = Path.GetTempPath();
			if (!create)
				return path;
			path = Path.Combine(path, Path.GetRandomFileName());
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
