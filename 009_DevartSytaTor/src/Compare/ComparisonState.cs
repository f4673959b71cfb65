using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// How an object or a record of the source stands to its match in the target. The four main
	/// states are bits, so a grid can show several at once (All); the other names are the spellings
	/// the callers use for the same states.
	/// </summary>
	[Flags]
	public enum ComparisonState
	{
		Unknown = 0,
		Equal = 1,
		Different = 2,
		Source = 4,
		Target = 8,
		Conflict = 16,
		Skipped = 32,
		NotComparable = 64,
		All = Equal | Different | Source | Target,

		Identical = Equal,
		NotDifferent = Equal,
		Mapped = Equal,
		Changed = Different,
		NotEqual = Different,
		Mismatch = Different,
		UnequalData = Different,
		Updated = Different,
		Inconsistent = Different,
		SourceOnly = Source,
		OnlyInSource = Source,
		MissingInTarget = Source,
		AbsentInTarget = Source,
		ExistsInSource = Source,
		Missing = Source,
		Deleted = Source,
		Left = Source,
		TargetOnly = Target,
		OnlyInTarget = Target,
		MissingInSource = Target,
		AbsentInSource = Target,
		ExistsInTarget = Target,
		SourceMissing = Target,
		Inserted = Target,
		Orphan = Target,
		Right = Target,
		SourceDifferent = Source,
		TargetDifferent = Target,
		Older = Different,
		SourceConflicted = Conflict,
		TargetConflicted = Conflict,
		Both = All,
		Error = NotComparable,
		MappingConflict = Conflict,
	}
}
