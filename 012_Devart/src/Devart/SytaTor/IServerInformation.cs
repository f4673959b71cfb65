namespace Devart.SytaTor
{
	/// <summary>
	/// What a connected server is and supports: its version, MySQL or MariaDB, and the feature flags
	/// the readers test with IsPropertySupported ("SupportsInformationSchema", "Event", "Sequence"…).
	/// </summary>
	public interface IServerInformation : Devart.Shell.IPropertyProvider
	{
		/// <summary>
		/// The version text as the server gives it, e.g. "10.11.6-MariaDB".
		/// </summary>
		string ServerVersion { get; }

		/// <summary>
		/// major * 10000 + minor * 100 + patch: 5.6.0 is 50600, 10.11.6 is 101106.
		/// </summary>
		int ServerVersionNumber { get; }

		bool IsDatabaseNameCaseSensitive { get; }

		/// <summary>
		/// A property computed from an argument: "Utf8Collation", "CharsetByCollation", "IsSystemDatabase".
		/// </summary>
		object GetProperty(string name, object argument);
	}
}
