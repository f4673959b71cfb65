using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The pairing of a comparison's source objects with its target objects, kept between runs once made.
	/// </summary>
	public interface IComparisonObjectMapper
	{
		bool MappingDone { get; set; }

		IList<IComparisonObject> ComparisonObjects { get; set; }

		void CopyTo(IComparisonObjectMapper target);
	}
}
