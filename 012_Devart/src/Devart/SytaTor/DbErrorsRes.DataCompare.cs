namespace Devart.SytaTor
{
	/// <summary>
	/// The data comparison wizard's errors.
	/// </summary>
	public static partial class DbErrorsRes
	{
		public static string Comparison_SelectDatabases
		{
			get { return "Select the source and the target databases."; }
		}

		public static string Comparison_SelectObjectTypes
		{
			get { return "Select the kinds of objects to compare: tables, views or both."; }
		}

		public static string Comparison_BackupViewsComparisonNotSupported
		{
			get { return "Only tables can be compared with a backup or a data file: turn on the comparison of tables."; }
		}

		public static string Comparison_SelectKindsOfRecords
		{
			get { return "Select at least one kind of records to show: identical, different, only in source or only in target."; }
		}
	}
}
