namespace Devart.SytaTor
{
	/// <summary>
	/// The console texts of the Documenter.
	/// </summary>
	public static partial class ConsoleSR
	{
		public static string ErrorCodesNoObject
		{
			get { return "No database to document was found."; }
		}

		public static string CommandLineProvider_DocumenterOperationDescription
		{
			get { return "Generates the documentation of databases."; }
		}
	}
}
