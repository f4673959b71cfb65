namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the shared UI pieces.
	/// </summary>
	public static partial class UISR
	{
		public static string SelectDatabases
		{
			get { return "Select databases"; }
		}
	}
}
