using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The rows a data comparison document shows: one category (tables with rows to synchronize, without, or in
	/// conflict), and which of the included/excluded and valid/invalid tables; None shows all.
	/// </summary>
	[Flags]
	public enum FilterState
	{
		None = 0,
		FilterUnselected = 1,
		FilterSelected = 2,
		FilterConflict = 4,
		FilterEditableStatus = 8,
		FilterNotEditableStatus = 16,
		FilterValidObjects = 32,
		FilterInvalidObjects = 64
	}
}
