namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// The values a command-line builder writes for a verb that works on a server: the connection, and what the
	/// verb's own parameters add.
	/// </summary>
	public abstract class ConnectableCommandLineParameters
	{
		/// <summary>
		/// The /connection value.
		/// </summary>
		public string ConnectionString { get; set; }
	}
}
