namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the synchronization wizards.
	/// </summary>
	public static partial class DbStringsRes
	{
		public static string SqlFileFilter
		{
			get { return "SQL files (*.sql)|*.sql|All files (*.*)|*.*"; }
		}
	}
}
