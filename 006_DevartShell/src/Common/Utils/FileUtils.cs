using System;
using System.IO;
using System.Linq;
using System.Text;
using Devart.Shell.Core.Exceptions;

namespace Devart.Shell.Common.Utils
{
	/// <summary>
	/// Facts about files on disk.
	/// </summary>
	public static class FileUtils
	{
		/// <summary>
		/// The file's length in megabytes, rounded up (0 for an empty or missing file).
		/// </summary>
		public static int GetFileLength (string fileName)
		{
			FileInfo file = new FileInfo(fileName);
			if (!file.Exists)
				return 0;
			return (int)((file.Length + 1048575) / 1048576);
		}

		/// <summary>
		/// The encoding the file's byte order mark names; Encoding.Default where it has none.
		/// </summary>
		public static Encoding GetFileEncoding (string fileName)
		{
			byte[] bom = new byte[4];
			int count;
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				count = stream.Read(bom, 0, 4);
			if (count >= 3 && bom[0] == 0xEF && bom[1] == 0xBB && bom[2] == 0xBF)
				return Encoding.UTF8;
			if (count >= 4 && bom[0] == 0xFF && bom[1] == 0xFE && bom[2] == 0 && bom[3] == 0)
				return Encoding.UTF32;
			if (count >= 2 && bom[0] == 0xFF && bom[1] == 0xFE)
				return Encoding.Unicode;
			if (count >= 2 && bom[0] == 0xFE && bom[1] == 0xFF)
				return Encoding.BigEndianUnicode;
			return Encoding.Default;
		}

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
		/// The characters a path (forPath) or a file name may not hold, printable ones only, for messages.
		/// </summary>
		public static string GetInvalidCharsString (bool forPath)
		{
			return forPath ? new string(Path.GetInvalidPathChars().Where(c => !char.IsControl(c)).ToArray()) : GetInvalidCharsString();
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

		/// <summary>
		/// Deletes the folder with all it holds, read-only files too.
		/// </summary>
		public static void ForceDeleteDirectory (string path)
		{
			DirectoryInfo directory = new DirectoryInfo(path);
			if (!directory.Exists)
				return;
			foreach (FileSystemInfo entry in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
				entry.Attributes = FileAttributes.Normal;
			directory.Attributes = FileAttributes.Normal;
			directory.Delete(true);
		}

		/// <summary>
		/// The name with the current time appended ("_" and the time in format), e.g. InvalidObjects_202612131250; local
		/// time unless utc.
		/// </summary>
		public static string AppendTimestamp (string name, bool local, string format)
		{
			System.DateTime now = local ? System.DateTime.Now : System.DateTime.UtcNow;
			return name + "_" + now.ToString(format, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The name with the characters a file name cannot hold replaced by "_".
		/// </summary>
		public static string ValidateDocumentName (string name)
		{
			return new string((name ?? string.Empty).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
		}
	
		/// <summary>
		/// The characters a file name may not hold.
		/// </summary>
		public static char[] GetInvalidFileChars ()
		{
			return Path.GetInvalidFileNameChars();
		}

		/// <summary>
		/// The text with each of the characters replaced by the replacement.
		/// </summary>
		public static string ReplaceInvalidCharacters (string text, char[] invalidChars, string replacement)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			StringBuilder result = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (invalidChars.Contains(c))
					result.Append(replacement);
				else
					result.Append(c);
			}
			return result.ToString();
		}

		/// <summary>
		/// Checks a file name about to be written: unless allowWithoutExtension, a name without an extension throws
		/// FileWithoutExtensionException; with checkExists, an existing file throws FileAlreadyExistsException; an invalid
		/// path throws ArgumentException.
		/// </summary>
		public static void ValidateFileName (string fileName, bool allowWithoutExtension, bool checkExists)
		{
			if (string.IsNullOrEmpty(fileName))
				throw new ArgumentNullException(nameof(fileName));
			if (!IsFileOrFolderPathValid(fileName))
				throw new ArgumentException(string.Format("The path {0} has invalid characters.", fileName), nameof(fileName));
			if (checkExists && File.Exists(fileName))
				throw new FileAlreadyExistsException(fileName);
			if (!allowWithoutExtension && string.IsNullOrEmpty(Path.GetExtension(fileName)))
				throw new FileWithoutExtensionException(fileName);
		}

		/// <summary>
		/// Splits a path into its folder and its file name; a path with invalid characters throws MessageException.
		/// </summary>
		public static void DecomposePath (string fullPath, out string path, out string fileName)
		{
			path = string.Empty;
			fileName = string.Empty;
			if (string.IsNullOrEmpty(fullPath))
				return;
			if (!IsFileOrFolderPathValid(fullPath))
				throw new MessageException(string.Format("The path {0} has invalid characters.", fullPath));
			path = Path.GetDirectoryName(fullPath) ?? string.Empty;
			fileName = Path.GetFileName(fullPath);
		}

		/// <summary>
		/// Checks a path typed by the user: trimmed, it must not be empty (with CheckPathNotEmpty), its folder and file name
		/// must hold no invalid character; a file name without an extension gets defaultExtension (when given).
		/// </summary>
		public static ValidatePathResult ValidatePath (ref string path, string defaultExtension, ValidatePathOptions options)
		{
			path = (path ?? string.Empty).Trim();
			if (path.Length == 0)
				return (options & ValidatePathOptions.CheckPathNotEmpty) != 0 ? ValidatePathResult.PathIsEmpty : ValidatePathResult.Valid;
			int separator = path.LastIndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
			string folder = separator < 0 ? string.Empty : path.Substring(0, separator);
			string name = path.Substring(separator + 1);
			if (folder.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
				return ValidatePathResult.InvalidCharactersInDirectory;
			if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				return ValidatePathResult.InvalidFileNameChars;
			if (!string.IsNullOrEmpty(defaultExtension) && string.IsNullOrEmpty(Path.GetExtension(name)))
				path += defaultExtension.StartsWith(".") ? defaultExtension : "." + defaultExtension;
			return ValidatePathResult.Valid;
		}
	}
}
