/*
 * Holds the grid's texts for source and target columns, schemas, record kinds and the bulk include
 * or exclude action. Each getter returns one constant literal.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// The data comparison grid's texts.
	/// </summary>
	public static partial class CompareSR
	{
		/// <summary>
		/// The spaces around "with" let two names be joined by plain concatenation: "A" + With +
		/// "B" gives "A with B".
		/// </summary>
		public static string With
		{
			get { return " with "; }
		}

		/// <summary>
		/// The trailing space leaves room for a word appended after it, such as a record kind,
		/// without adding a separator.
		/// </summary>
		public static string ExcludeIncludeAll
		{
			get { return "Exclude or include all "; }
		}

		public static string ComparisonSource
		{
			get { return "Source"; }
		}

		public static string SourceOwner
		{
			get { return "Source Schema"; }
		}

		public static string ComparisonTarget
		{
			get { return "Target"; }
		}

		public static string TargetOwner
		{
			get { return "Target Schema"; }
		}

		public static string OnlySource
		{
			get { return "Only in source"; }
		}

		public static string OnlyInSourceRecords
		{
			get { return "records only in source"; }
		}

		public static string DifferentRecords
		{
			get { return "different records"; }
		}

		public static string OnlyTarget
		{
			get { return "Only in target"; }
		}

		public static string OnlyInTargetRecords
		{
			get { return "records only in target"; }
		}

		public static string IdenticalRecords
		{
			get { return "Identical"; }
		}

		public static string ConflictRecords
		{
			get { return "Conflict"; }
		}
	}
}
