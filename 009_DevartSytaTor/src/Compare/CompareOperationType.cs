using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The steps a comparison wizard's changes call for before the document compares again: read the sides again
	/// (their objects, a data comparison's table structure), map the objects again (Map and Mapping are other names of
	/// UpdateMapping), map the data or the schemas, compare. SkipCompare and SynchronizationOnly keep the result there
	/// is.
	/// </summary>
	[Flags]
	public enum CompareOperationType
	{
		None = 0,
		Describe = 1,
		DescribeSchema = 2,
		UpdateMapping = 4,
		DataMapping = 8,
		Schemas = 16,
		Compare = 32,
		SkipCompare = 64,
		SynchronizationOnly = 128,

		Map = UpdateMapping,
		Mapping = UpdateMapping,
		All = Describe | DescribeSchema | UpdateMapping | DataMapping | Schemas | Compare
	}
}
