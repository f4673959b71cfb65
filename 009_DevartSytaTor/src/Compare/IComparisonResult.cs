using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	public interface IComparisonResult
	{
		IList<IComparisonObject> ComparisonObjects { get; }

		/// <summary>
		/// The objects compared without an error (every object the engine matched).
		/// </summary>
		int SuccessfulObjectsCount { get; }
	}
}
