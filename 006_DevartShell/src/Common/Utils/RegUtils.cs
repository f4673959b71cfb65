using System;
using System.IO;

namespace Devart.Shell.Common.Utils
{
	/// <summary>
	/// The folders the product keeps the user's files in.
	/// </summary>
	public static class RegUtils
	{
		/// <summary>
		/// The shell's user-data folder (the user's documents without a shell); made when create and missing.
		/// </summary>
		public static string GetApplicationDocumentsDirectory (bool create)
		{
			string folder = ServiceManager.Shell?.GetDirectory(ShellDirectoryType.UserData) ?? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			if (create && !Directory.Exists(folder))
				Directory.CreateDirectory(folder);
			return folder;
		}
	}
}
