using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	public interface IComparisonResult
	{
		IList<IComparisonObject> ComparisonObjects { get; }
	}
}
