using System;
using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The mapping a wizard's mapping page edits before the comparison runs.
	/// </summary>
	public abstract partial class DatabaseComparison
	{
		IComparisonObjectMapper IStorageComparison.Mapper
		{
			get { return Mapper; }
		}

		/// <summary>
		/// Splits a mapped pair into its two sides, each without a pair: the comparison then takes the source's as
		/// only in the source and the target's as only in the target.
		/// </summary>
		public void Unmap(IComparisonObject pair)
		{
			IList<IComparisonObject> mapping = Mapper.ComparisonObjects;
			int index = mapping == null ? -1 : mapping.IndexOf(pair);
			if (index < 0 || pair.Unmapped)
				return;
			mapping[index] = CreateMappingObject(pair.Source, null);
			mapping.Insert(index + 1, CreateMappingObject(null, pair.Target));
		}

		/// <summary>
		/// The pair of the same sides as the mapping makes it by itself (its columns paired by name), for a column
		/// mapping dialog's Reset.
		/// </summary>
		public IComparisonObject MapComparisonObject(IComparisonObject pair)
		{
			return CreateMappingObject(pair.Source, pair.Target);
		}

		/// <summary>
		/// Pairs a source object with a target object by hand (a custom query with a query or a table): the entries
		/// each had without a pair leave the mapping, and the pair takes the place of the first of them.
		/// </summary>
		public IComparisonObject Map(IDbObject source, IDbObject target)
		{
			IList<IComparisonObject> mapping = Mapper.ComparisonObjects;
			int index = mapping.Count;
			for (int i = mapping.Count - 1; i >= 0; i--)
			{
				if (mapping[i].Unmapped && ((mapping[i].Source != null && mapping[i].Source == source) || (mapping[i].Target != null && mapping[i].Target == target)))
				{
					mapping.RemoveAt(i);
					index = i;
				}
			}
			IComparisonObject pair = CreateMappingObject(source, target);
			mapping.Insert(index, pair);
			return pair;
		}

		/// <summary>
		/// A mapping's object of the given sides (either may be null).
		/// </summary>
		protected virtual IComparisonObject CreateMappingObject(object source, object target)
		{
			throw new NotSupportedException("The comparison keeps no mapping.");
		}
	}
}
