using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Devart.Shell.Studio
{
	/// <summary>
	/// Stands in for the studio host's recently used files service: the files opened, the latest first, no more than the
	/// Shell group's MruItemsCount, kept in the settings directory (RecentFiles.txt, a path a line) between runs.
	/// </summary>
	public class RecentFilesService : IRecentFilesService
	{
		private List<string> files;

		private static string FileName
		{
			get
			{
				string directory = ServiceManager.Shell?.GetDirectory(ShellDirectoryType.Settings);
				return string.IsNullOrEmpty(directory) ? null : Path.Combine(directory, "RecentFiles.txt");
			}
		}

		private static int Count
		{
			get { return ServiceManager.Options.GetValue<int>("Shell", "MruItemsCount"); }
		}

		public IList<string> Files
		{
			get
			{
				if (files == null)
				{
					string fileName = FileName;
					files = fileName != null && File.Exists(fileName) ? File.ReadAllLines(fileName).Where(line => line.Length > 0).ToList() : new List<string>();
				}
				return files.Take(Count).ToList();
			}
		}

		public void Add (string fileName)
		{
			fileName = Path.GetFullPath(fileName);
			List<string> list = Files.Where(file => !string.Equals(file, fileName, StringComparison.OrdinalIgnoreCase)).ToList();
			list.Insert(0, fileName);
			files = list.Take(Count).ToList();
			string store = FileName;
			if (store == null)
				return;
			Directory.CreateDirectory(Path.GetDirectoryName(store));
			File.WriteAllLines(store, files);
		}
	}
}
