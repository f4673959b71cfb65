namespace Devart.SytaTor
{
	/// <summary>
	/// The values a verb's command-line builder edits; each verb's parameters derive from it.
	/// </summary>
	public abstract class BaseCommandLineParameters
	{
		/// <summary>
		/// Whether the command text starts with the program to run (true for a command line shown or saved to a batch file,
		/// false for an arguments file or a single switch).
		/// </summary>
		public bool NeedAssemblyName { get; set; } = true;

		public System.Guid ProviderId { get; set; }

		/// <summary>
		/// The window the editor of the command line is shown in.
		/// </summary>
		public System.Windows.Forms.IWin32Window Parent { get; set; }
	}
}
