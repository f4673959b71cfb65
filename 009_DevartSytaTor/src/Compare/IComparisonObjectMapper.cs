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

		/// <summary>
		/// The source's objects that have no pair.
		/// </summary>
		IEnumerable<IDbObject> SourceUnmappedObjects { get; }

		/// <summary>
		/// The target's objects that have no pair.
		/// </summary>
		IEnumerable<IDbObject> TargetUnmappedObjects { get; }

		void CopyTo(IComparisonObjectMapper target);

		/// <summary>
		/// Pairs a source object with a target object for the next run (custom: the user chose the pair).
		/// </summary>
		void MapComparisonObject(IDbObject source, IDbObject target, bool custom);
	}
}
