namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// The kinds of repository a database can be linked to. WorkingFolder is a plain folder that needs
	/// no server; the other names are the spellings the callers use for the same kinds.
	/// </summary>
	public enum VersionControlType
	{
		NotVersionControl = 0,
		WorkingFolder = 1,
		TFS = 2,
		TFSVC = 3,
		TFSOnline = 4,
		Vault = 5,
		DBVC = 6,

		Tfs = TFS,
	}
}
