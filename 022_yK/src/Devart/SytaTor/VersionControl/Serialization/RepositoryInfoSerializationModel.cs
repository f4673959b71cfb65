/*
 * Serializable copy of a repository's settings. One constructor snapshots an IRepositoryInfo, and
 * ToRepositoryInfo builds a new RepositoryInfo of the same kind from the stored values.
 */
using System;

namespace Devart.SytaTor.VersionControl.Serialization
{
	/// <summary>
	/// The XML form of a repository: its kind, name, server, path and working copy folder.
	/// </summary>
	[Serializable]
	public class RepositoryInfoSerializationModel
	{
		/// <summary>
		/// Leaves every property at its default, for serializers that create the object before
		/// setting its properties.
		/// </summary>
		public RepositoryInfoSerializationModel()
		{
		}

		public RepositoryInfoSerializationModel(IRepositoryInfo repositoryInfo)
		{
			VersionControl = repositoryInfo.VersionControl;
			Name = repositoryInfo.Name;
			Server = repositoryInfo.Server;
			RepositoryPath = repositoryInfo.RepositoryPath;
			LocalFolder = repositoryInfo.LocalFolder;
		}

		public VersionControlType VersionControl { get; set; }

		public string Name { get; set; }

		public string Server { get; set; }

		public string RepositoryPath { get; set; }

		public string LocalFolder { get; set; }

		public virtual IRepositoryInfo ToRepositoryInfo()
		{
			return new RepositoryInfo(VersionControl) { Name = Name, Server = Server, RepositoryPath = RepositoryPath, LocalFolder = LocalFolder };
		}
	}
}
