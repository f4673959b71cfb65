namespace Devart.SytaTor.VersionControl
{
	public class RepositoryInfo : IRepositoryInfo
	{
		public RepositoryInfo(VersionControlType versionControl)
		{
			VersionControl = versionControl;
		}

		public VersionControlType VersionControl { get; }

		public string Server { get; set; }

		public string RepositoryPath { get; set; }

		public string LocalFolder { get; set; }

		public string RemoteFolder { get; set; }

		private string name;

		/// <summary>
		/// The name given to the repository; without one, its path.
		/// </summary>
		public string Name
		{
			get { return string.IsNullOrEmpty(name) ? RepositoryPath : name; }
			set { name = value; }
		}

		/// <summary>
		/// A working folder: the folder is the repository and its own working copy.
		/// </summary>
		public static RepositoryInfo CreateWorkingFolder(string folder)
		{
			return new RepositoryInfo(VersionControlType.WorkingFolder) { RepositoryPath = folder, LocalFolder = folder };
		}

		public object Clone()
		{
			return MemberwiseClone();
		}

		public override string ToString()
		{
			return VersionControl + ": " + (string.IsNullOrEmpty(Server) ? RepositoryPath : Server + " " + RepositoryPath);
		}
	}
}
