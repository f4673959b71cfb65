using System;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// Where a linked repository is: its kind, its server and path there, and the local folder that
	/// holds its working copy.
	/// </summary>
	public interface IRepositoryInfo : ICloneable
	{
		VersionControlType VersionControl { get; }

		string Server { get; set; }

		string RepositoryPath { get; set; }

		string LocalFolder { get; set; }

		/// <summary>
		/// The name the repository is listed by.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// The repository folder the database's scripts go to.
		/// </summary>
		string RemoteFolder { get; set; }
	}
}
