/*
 * Names the stages a comparison reports while it runs: opening connections, reading the source and
 * the target, mapping objects and comparing schemas. None takes an argument, and none ends with a
 * period.
 */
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
	}
}
