namespace Devart.SytaTor
{
	/// <summary>
	/// Titles of the comparison windows.
	/// </summary>
	public static partial class UISR
	{
		public static string SchemaComparison
		{
			get { return "Schema Comparison"; }
		}
	}
}
