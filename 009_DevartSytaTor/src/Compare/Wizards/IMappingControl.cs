/*
 * Declares the custom table-mapping callback and bit flags for filtering mappings; flags combine
 * by bitwise OR, as IncludedExcluded does.
 */
using System;

using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Controls;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Compare.Wizards
{
	public delegate void CustomMappingHandler(IDbTable source, IDbTable target,
		bool navigate, IComparisonObject comparisonObjectToRemove);

	[Flags]
	public enum MappingFilterState
	{
		None = 0,
		ValidMappings = 1,
		InvalidMappings = 2,
		AutoMapped = 4,
		UserMapped = 8,
		FullyMapped = 16,
		PartiallyMapped = 32,
		Included = 64,
		Excluded = 128,
		IncludedExcluded = Included | Excluded,
		/// <summary>
		/// 255 sets all eight bits, ValidMappings through Excluded.
		/// </summary>
		All = 255
	}
}
