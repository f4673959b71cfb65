namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the export dialog (a scripts folder or a snapshot made from a database, a snapshot or a scripts folder).
	/// </summary>
	public static partial class DbErrorsRes
	{
		public static string NoConnection
		{
			get { return "No connection is chosen."; }
		}

		public static string DbTableEditor_EmptyDatabase
		{
			get { return "No database is chosen."; }
		}
	}
}
