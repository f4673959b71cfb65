namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the studio's New Query command.
	/// </summary>
	public static partial class SR
	{
		public static string NewQueryBuilderNewCmdText
		{
			get { return "&Query"; }
		}
	}
}
