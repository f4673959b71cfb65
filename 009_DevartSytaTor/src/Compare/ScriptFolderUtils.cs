using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The layout of a scripts folder: one file per object, "&lt;kind folder&gt;\&lt;name&gt;.sql" (Tables\orders.sql,
	/// Views\totals.sql...), holding the statement that creates the object. Characters a file name
	/// can't hold are written as %XX.
	/// </summary>
	public static class ScriptFolderUtils
	{
		public const string ScriptFolderFilter = "*.sql";

		private static readonly string[][] Folders =
		{
			new[] { "Table", "Tables" },
			new[] { "View", "Views" },
			new[] { "Procedure", "Procedures" },
			new[] { "Function", "Functions" },
			new[] { "Trigger", "Triggers" },
			new[] { "Event", "Events" },
		};

		public static IEnumerable<string> ObjectTypes
		{
			get { return Folders.Select(f => f[0]); }
		}

		public static string GetObjectFolderName(string objectType)
		{
			string[] folder = Folders.FirstOrDefault(f => f[0] == objectType);
			if (folder == null)
				throw new NotSupportedException("A scripts folder holds no objects of kind '" + objectType + "'.");
			return folder[1];
		}

		public static string GetObjectFilePath(string root, string objectType, string name)
		{
			return Path.Combine(root, GetObjectFolderName(objectType), EscapeFileName(name) + ".sql");
		}

		/// <summary>
		/// The object a file of the layout holds, as (kind, name); null for a file outside it.
		/// </summary>
		public static Tuple<string, string> GetObjectByFilePath(string root, string filePath)
		{
			string folder = Path.GetFileName(Path.GetDirectoryName(filePath));
			string parent = Path.GetDirectoryName(Path.GetDirectoryName(filePath));
			string[] kind = Folders.FirstOrDefault(f => string.Equals(f[1], folder, StringComparison.OrdinalIgnoreCase));
			if (kind == null || !string.Equals(Path.GetFullPath(parent).TrimEnd(Path.DirectorySeparatorChar), Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
				return null;
			return Tuple.Create(kind[0], UnescapeFileName(Path.GetFileNameWithoutExtension(filePath)));
		}

		/// <summary>
		/// The file's text: the definition ended by a semicolon and a line break.
		/// </summary>
		public static string GetScriptText(string definition)
		{
			return definition.TrimEnd() + ";" + Environment.NewLine;
		}

		/// <summary>
		/// The statement a file holds: line breaks as \n, without the surrounding blanks and the last
		/// semicolon.
		/// </summary>
		public static string ReadScriptStatement(string scriptText)
		{
			string text = scriptText.Replace("\r\n", "\n").Trim();
			if (text.EndsWith(";"))
				text = text.Substring(0, text.Length - 1).TrimEnd();
			return text;
		}

		public static string EscapeFileName(string name)
		{
			char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '%', '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
			StringBuilder builder = new StringBuilder();
			foreach (char c in name)
			{
				if (Array.IndexOf(invalid, c) >= 0 || c < ' ')
					builder.Append('%').Append(((int)c).ToString("X2"));
				else
					builder.Append(c);
			}
			return builder.ToString();
		}

		public static string UnescapeFileName(string fileName)
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < fileName.Length; i++)
			{
				if (fileName[i] == '%' && i + 2 < fileName.Length && int.TryParse(fileName.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, null, out int code))
				{
					builder.Append((char)code);
					i += 2;
				}
				else
					builder.Append(fileName[i]);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Deletes the listed folders under root that are left empty, then their emptied parents up
		/// to root (root itself stays); returns the deleted folders.
		/// </summary>
		public static IList<string> CleanupScriptFolder(string root, IEnumerable<string> directories)
		{
			List<string> deleted = new List<string>();
			string fullRoot = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar);
			foreach (string directory in directories.Distinct(StringComparer.OrdinalIgnoreCase))
			{
				string current = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar);
				while (current.Length > fullRoot.Length && current.StartsWith(fullRoot + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)
					&& Directory.Exists(current) && !Directory.EnumerateFileSystemEntries(current).Any())
				{
					Directory.Delete(current);
					deleted.Add(current);
					current = Path.GetDirectoryName(current);
				}
			}
			return deleted;
		}
	}
}
