namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the progress panels.
	/// </summary>
	public static partial class SR
	{
		public static string CancelOperationQuestion
		{
			get { return "Cancel the operation?"; }
		}
	}
}
