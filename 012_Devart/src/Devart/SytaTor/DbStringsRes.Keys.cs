namespace Devart.SytaTor
{
	/// <summary>
	/// Abbreviations of the keys a column belongs to.
	/// </summary>
	public static partial class DbStringsRes
	{
		public static string PrimaryKeyAbbr
		{
			get { return "PK"; }
		}

		public static string UniqueKeyAbbr
		{
			get { return "UK"; }
		}
	}
}
