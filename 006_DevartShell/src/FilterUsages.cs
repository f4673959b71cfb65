using System;

namespace Devart.Shell
{
	/// <summary>
	/// Where a document factory's file filter is offered: the Open dialog, export and import.
	/// </summary>
	[Flags]
	public enum FilterUsages
	{
		None = 0,
		Open = 1,
		OpenDialog = Open,
		Export = 2,
		Import = 4,
		ExportImport = Export | Import,
		All = Open | ExportImport,
		/// <summary>
		/// Offered in the Save dialog's file types.
		/// </summary>
		AsSaveLookInFilter = 8,
		Save = AsSaveLookInFilter
	}
}
