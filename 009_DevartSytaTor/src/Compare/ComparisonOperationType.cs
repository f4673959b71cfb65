namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What a comparison run does: Describe reads both sides anew before matching them, Compare (Comparison, Comparer)
	/// matches them; the refresh and mapping kinds name the steps the progress views show.
	/// </summary>
	public enum ComparisonOperationType
	{
		Describe,
		Compare,
		Refresh,
		RefreshSelected,
		Remap,
		HomogeneousMapping,
		HeterogeneousMapping,
		ActualHeterogeneousMapping,
		Comparison = Compare,
		Comparer = Compare
	}
}
