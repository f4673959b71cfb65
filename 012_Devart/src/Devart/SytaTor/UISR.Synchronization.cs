/*
 * Supplies fixed confirmation questions and the Schema Comparison caption as static string
 * properties, each returning the same literal on every call.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the synchronization wizards.
	/// </summary>
	public static partial class UISR
	{
		public static string DoYouWantToProceed
		{
			get { return "Do you want to proceed?"; }
		}

		public static string DoYouWantToReplaceExistingFile
		{
			get { return "Do you want to replace the existing file?"; }
		}

		public static string SchemaComparison
		{
			get { return "Schema Comparison"; }
		}
	}
}
