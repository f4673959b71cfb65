/*
 * Holds the texts of the schema comparison's objects filter: the filter's summary states, the file
 * and delete prompts, the rule button tool tips, and the file dialog filter for saved filters.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the schema comparison objects filter.
	/// </summary>
	public static partial class CompareSR
	{
		public static string ObjectFilterNothingExcluded
		{
			get { return "Nothing excluded"; }
		}

		public static string ObjectsFilterAllObjects
		{
			get { return "All object types"; }
		}

		public static string ObjectsFilterCustomUnsaved
		{
			get { return "Custom (unsaved)"; }
		}

		public static string ObjectsFilterFileMissing
		{
			// {0} takes the file path, as in "The filter file f.scflt does not exist."
			get { return "The filter file {0} does not exist."; }
		}

		public static string FilterReloadWarning
		{
			get { return "The filter is already loaded. Reload it from the file and lose its changes?"; }
		}

		public static string FilterDeleteWarning
		{
			get { return "Delete the filter"; }
		}

		public static string ObjectFilterEditToolTip
		{
			get { return "Edit the filter rule"; }
		}

		public static string ObjectFilterClearToolTip
		{
			get { return "Clear the filter rule"; }
		}

		public static string ScfltFileFilter
		{
			// Two description|pattern pairs, so an open or save dialog offers filter files and all
			// files as separate choices.
			get { return "Schema comparison filters (*.scflt)|*.scflt|All files (*.*)|*.*"; }
		}
	}
}
