using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What a document load fills and how it finds its connections.
	/// </summary>
	public class CompareSerializationSettings
	{
		public CompareSerializationSettings(IStorageComparison comparison)
		{
			Comparison = comparison;
		}

		public IStorageComparison Comparison { get; }

		public string Moniker { get; set; }

		public string SorceFolderPath { get; set; }

		public string TargetFolderPath { get; set; }

		/// <summary>
		/// Makes the connection of a saved side from its connection string (saved without the
		/// password); when unset, an open connection of the shell to the same server and login is
		/// used, else a new one.
		/// </summary>
		public Func<string, IDataConnectionSupport> CreateConnection { get; set; }
	}
}
