namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// One matched pair of a comparison: the source's object or table, the target's, or both, and how
	/// they stand to each other.
	/// </summary>
	public interface IComparisonObject
	{
		string ObjectType { get; }

		string Name { get; }

		IDbObject Source { get; }

		IDbObject Target { get; }

		ComparisonState State { get; }

		/// <summary>
		/// Whether the synchronization script takes this object; only objects that differ can be taken.
		/// </summary>
		bool IncludeInScript { get; set; }

		bool CanIncludeInScript { get; }

		string GetObjectFullName();

		/// <summary>
		/// Whether the object takes part in the comparison (a wizard's mapping may leave one out).
		/// </summary>
		bool IncludeInComparison { get; }

		/// <summary>
		/// Whether the object has no pair on the other side (the mapping lists only pairs).
		/// </summary>
		bool Unmapped { get; }

		/// <summary>
		/// The object's name as the comparison's pages show it.
		/// </summary>
		string ResultObjectName { get; }
	}
}
