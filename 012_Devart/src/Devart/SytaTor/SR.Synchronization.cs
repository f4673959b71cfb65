namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the synchronization wizards.
	/// </summary>
	public static partial class SR
	{
		public static string CancelOperationQuestion
		{
			get { return "Do you want to cancel the operation?"; }
		}
	}
}
