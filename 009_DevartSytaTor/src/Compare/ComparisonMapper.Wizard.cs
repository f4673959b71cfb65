using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The engine pairs the objects while it compares and keeps no pairing between runs: MappingDone stays false unless
	/// a pairing is given to the mapper, so a wizard has the sides read and paired anew.
	/// </summary>
	public partial class ComparisonMapper : IComparisonObjectMapper
	{
		public bool MappingDone { get; set; }

		public IList<IComparisonObject> ComparisonObjects { get; set; }

		public IEnumerable<IDbObject> SourceUnmappedObjects
		{
			get { return (ComparisonObjects ?? new IComparisonObject[0]).Where(o => o.Unmapped && o.Source != null).Select(o => o.Source).ToList(); }
		}

		public IEnumerable<IDbObject> TargetUnmappedObjects
		{
			get { return (ComparisonObjects ?? new IComparisonObject[0]).Where(o => o.Unmapped && o.Target != null).Select(o => o.Target).ToList(); }
		}

		public void CopyTo(IComparisonObjectMapper target)
		{
			target.MappingDone = MappingDone;
			target.ComparisonObjects = ComparisonObjects == null ? null : new List<IComparisonObject>(ComparisonObjects);
			if (target is ComparisonMapper mapper)
				mapper.ResetMapType = ResetMapType;
		}

		/// <summary>
		/// The pairs given by MapComparisonObject, in the order given.
		/// </summary>
		public IList<KeyValuePair<IDbObject, IDbObject>> MappedObjects { get; } = new List<KeyValuePair<IDbObject, IDbObject>>();

		public void MapComparisonObject(IDbObject source, IDbObject target, bool custom)
		{
			MappedObjects.Add(new KeyValuePair<IDbObject, IDbObject>(source, target));
			MappingDone = true;
		}
	}
}
