namespace SourceControlOperations
{
	/// <summary>
	/// Kinds of tasks; None is the last member and marks no type.
	/// </summary>
	internal enum SourceControlTaskType
	{
		RefreshRepository,
		Compare,
		BuildDependencies,
		GetAdditionalDependencies,
		Synchronize,
		SynchronizeData,
		Checkout,
		Checkin,
		Revert,
		/// <summary>
		/// Dummy and OtherOperations are members like the rest; no code here treats them specially.
		/// </summary>
		Dummy,
		OtherOperations,
		OneWayCompare,
		OneWayCompareStaticData,
		ThreeWayCompare,
		ThreeWayCompareStaticData,
		None
	}
}
