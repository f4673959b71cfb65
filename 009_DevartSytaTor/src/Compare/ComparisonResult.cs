/*
 * Holds a fixed list, copied from the given objects at construction, and counts its objects by
 * state.
 */
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The matched pairs of one comparison run.
	/// </summary>
	public class ComparisonResult : IComparisonResult
	{
		public ComparisonResult(IEnumerable<IComparisonObject> comparisonObjects)
		{
			ComparisonObjects = comparisonObjects.ToList();
		}

		public IList<IComparisonObject> ComparisonObjects { get; }

		public int SuccessfulObjectsCount
		{
			get { return ComparisonObjects.Count; }
		}

		public int GetCount(ComparisonState state)
		{
			// Matches by bit overlap, so a state value that combines flags counts the objects that
			// have any of its bits.
			return ComparisonObjects.Count(o => (o.State & state) != 0);
		}
	}
}
