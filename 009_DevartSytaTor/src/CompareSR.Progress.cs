namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the comparison and synchronization progress.
	/// </summary>
	public static partial class CompareSR
	{
		public static string OpeningConnections
		{
			get { return "Opening connections"; }
		}

		public static string ComparisonOperation_SourceDescribing
		{
			get { return "Reading the source"; }
		}

		public static string ComparisonOperation_TargetDescribing
		{
			get { return "Reading the target"; }
		}

		public static string ComparisonOperation_Mapping
		{
			get { return "Mapping objects"; }
		}

		public static string ComparisonOperation_ComparingSchemas
		{
			get { return "Comparing schemas"; }
		}

		public static string Progress_ObjectsProcessed
		{
			get { return "{0} of {1} objects "; }
		}

		public static string SchemaSynchronization
		{
			get { return "Schema Synchronization"; }
		}

		public static string Synchronizing
		{
			get { return "Synchronizing"; }
		}

		public static string GeneratingScript
		{
			get { return "Generating the script"; }
		}
	}
}
