namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A source column paired with a target column of a mapped table (by name); a column that one side lacks has no
	/// pair and cannot be compared.
	/// </summary>
	public class ColumnComparisonObject
	{
		private bool includeInComparison;

		public ColumnComparisonObject(string sourceName, string targetName)
		{
			SourceName = sourceName;
			TargetName = targetName;
			includeInComparison = WarningType == ColumnWarningType.NoWarning;
		}

		public string SourceName { get; }

		public string TargetName { get; }

		/// <summary>
		/// Whether the column's values are compared; a column without a pair is never.
		/// </summary>
		public bool IncludeInComparison
		{
			get { return includeInComparison; }
			set { includeInComparison = value && WarningType == ColumnWarningType.NoWarning; }
		}

		/// <summary>
		/// Whether the synchronization writes the column's values (a compared column's); true unless the column
		/// mapping turned it off.
		/// </summary>
		public bool Synchronize { get; set; } = true;

		public ColumnWarningType WarningType
		{
			get { return SourceName == null || TargetName == null ? ColumnWarningType.ColumnAbsent : ColumnWarningType.NoWarning; }
		}

		public string WarningTypeDescription
		{
			get
			{
				if (WarningType == ColumnWarningType.NoWarning)
					return string.Empty;
				return SourceName == null ? "Column " + TargetName + " is absent in the source." : "Column " + SourceName + " is absent in the target.";
			}
		}

		public override string ToString()
		{
			return SourceName ?? TargetName;
		}
	}
}
