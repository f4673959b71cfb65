namespace Devart.SytaTor
{
	/// <summary>
	/// Titles of the comparison windows.
	/// </summary>
	public static partial class UISR
	{
		public static string DataComparison
		{
			get { return "Data Comparison"; }
		}
	}
}
