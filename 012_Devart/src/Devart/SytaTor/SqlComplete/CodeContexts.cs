using System;

namespace Devart.SytaTor.SqlComplete
{
	/// <summary>
	/// The places in SQL text a name can stand, which say what kind of object the name is.
	/// </summary>
	[Flags]
	public enum CodeContexts : long
	{
		None = 0,
		TableName = 1L << 0,
		ViewName = 1L << 1,
		ColumnName = 1L << 2,
		RoutineIdentifier = 1L << 3,
		FunctionIdentifier = 1L << 4,
		SpParams = 1L << 5,
		TriggerName = 1L << 6,
		EventName = 1L << 7,
		SequenceName = 1L << 8,
		PackageName = 1L << 9,
		ForeignKey = 1L << 10,
		CreateOrAlter = 1L << 11,
		UsingDatabase = 1L << 12
	}
}
