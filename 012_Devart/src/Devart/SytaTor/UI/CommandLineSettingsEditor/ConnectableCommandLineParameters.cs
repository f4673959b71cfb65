namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// The values a command-line builder writes for a verb that works on a server: the connection, and what the
	/// verb's own parameters add.
	/// </summary>
	public abstract class ConnectableCommandLineParameters : BaseCommandLineParameters
	{
		private IDataConnectionSupport connection;

		/// <summary>
		/// The /connection value.
		/// </summary>
		public string ConnectionString { get; set; }

		/// <summary>
		/// The connection picked; it gives ConnectionString.
		/// </summary>
		public IDataConnectionSupport Connection
		{
			get { return connection; }
			set
			{
				connection = value;
				ConnectionString = value?.ConnectionString;
			}
		}

		/// <summary>
		/// The /password value.
		/// </summary>
		public string Password { get; set; }

		/// <summary>
		/// The /outputfile value: the file or folder the verb writes to.
		/// </summary>
		public string OutputFile { get; set; }
	}
}
