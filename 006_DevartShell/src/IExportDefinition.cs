namespace Devart.Shell
{
	/// <summary>
	/// One export found by the MEF service: the exporting type's assembly-qualified name and its metadata.
	/// </summary>
	public interface IExportDefinition
	{
		string Type { get; }

		/// <summary>
		/// A metadata value; a Type value read as a string is its assembly-qualified name. Default when absent.
		/// </summary>
		T GetProperty<T>(string name);
	}
}
