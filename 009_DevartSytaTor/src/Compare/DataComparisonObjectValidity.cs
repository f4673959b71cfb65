using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What keeps a mapped table from being compared in full: no key to match its rows by, columns that only one side
	/// has, a table that one side lacks, a key the two sides do not share.
	/// </summary>
	[Flags]
	public enum DataComparisonObjectValidity
	{
		Valid = 0,
		NoKey = 1,
		UnmatchedColumns = 2,
		TableAbsent = 4,
		KeyMismatch = 8,

		NoKeyColumnsSelected = NoKey,
		TableOrViewAbsent = TableAbsent,
		InvalidMapping = NoKey | TableAbsent | KeyMismatch,
	}
}
