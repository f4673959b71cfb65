namespace Devart.SytaTor
{
	/// <summary>
	/// The schema comparison grid's column captions, hints and group row texts.
	/// </summary>
	public static partial class CompareSR
	{
		public static string Status
		{
			get { return "Status"; }
		}

		public static string SchemaComparison_ColumnIncludeToolTip
		{
			get { return "Include the object in the synchronization"; }
		}

		public static string SchemaComparison_ColumnOperationToolTip
		{
			get { return "The operation the synchronization performs on the object"; }
		}

		/// <summary>
		/// A group of identical objects: its name and how many objects it holds.
		/// </summary>
		public static string ComparisonViewIdenticalColumnTextFormat
		{
			get { return "{0} ({1})"; }
		}

		/// <summary>
		/// A group of objects: its name, how many of them are included in the synchronization, and how many it holds.
		/// </summary>
		public static string ComparisonViewColumnTextFormat
		{
			get { return "{0} ({1} of {2} included)"; }
		}
	}
}
