using Devart.SytaTor.UI.CommandLineSettingsEditor;

namespace Devart.SytaTor.Compare.CommandLineSettingsEditor
{
	/// <summary>
	/// What the /snapshot command line writes: the connection (and password), the database, the file and whether it is
	/// compressed.
	/// </summary>
	public class SnapshotCommandLineParameters : ConnectableCommandLineParameters
	{
		public string DatabaseName { get; set; }

		public bool NeedDecrypt { get; set; }

		public string File { get; set; }

		public bool NeedCompress { get; set; }
	}
}
