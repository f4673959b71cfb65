/*
 * Provides the captions, hints and empty-list messages of the mapping pages in the comparison
 * wizards. These cover the data page's custom query, filter and key column items, the database
 * page's choices for which mappings to show, and the buttons that map, unmap, restore and refresh
 * objects. Many properties pair with a Caption or Hint sibling for the same bar item. Every getter
 * returns a constant literal with no shared state.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the comparison wizards' mapping pages.
	/// </summary>
	public static partial class CompareRes
	{
		/// <summary>
		/// Both ampersand captions here put the mnemonic letter inside a word: Q in Custom Query
		/// and l in Filter. The trailing ellipsis stays part of the text.
		/// </summary>
		public static string DataComparisonMappingPage_biCustomQuery_Caption
		{
			get { return "Custom &Query..."; }
		}

		public static string DataComparisonMappingPage_biCustomQuery_Hint
		{
			get { return "Show Custom Query Dialog"; }
		}

		public static string DataComparisonMappingPage_biWhereFilter_Caption
		{
			get { return "Fi&lter..."; }
		}

		public static string DataComparisonMappingPage_biWhereFilter_Hint
		{
			get { return "Set a WHERE clause to filter rows being compared"; }
		}

		public static string DataComparisonMappingPage_colKey_Caption
		{
			get { return "Comparison Key"; }
		}

		/// <summary>
		/// The nine biFilter captions that follow name the choices of one filter list. Each returns
		/// its own literal, and their order in this class sets no order anywhere else.
		/// </summary>
		public static string DatabaseComparisonMappingPage_biFilterAll_Caption
		{
			get { return "All"; }
		}

		public static string DatabaseComparisonMappingPage_biFilterAutoMapped_Caption
		{
			get { return "Mapped Automatically"; }
		}

		public static string DatabaseComparisonMappingPage_biFilterExcluded_Caption
		{
			get { return "Excluded"; }
		}

		public static string DatabaseComparisonMappingPage_biFilterFullyMapped_Caption
		{
			get { return "Fully Mapped"; }
		}

		public static string DatabaseComparisonMappingPage_biFilterIncluded_Caption
		{
			get { return "Included"; }
		}

		public static string DatabaseComparisonMappingPage_biFilterInvalid_Caption
		{
			get { return "Invalid Mappings"; }
		}

		public static string DatabaseComparisonMappingPage_biFilterPartiallyMapped_Caption
		{
			get { return "Partially Mapped"; }
		}

		public static string DatabaseComparisonMappingPage_biFilterUserMapped_Caption
		{
			get { return "Mapped by User"; }
		}

		public static string DatabaseComparisonMappingPage_biFilterValid_Caption
		{
			get { return "Valid Mappings"; }
		}

		public static string DatabaseComparisonMappingPage_biMapTables_Caption
		{
			get { return "Map Objects"; }
		}

		public static string DatabaseComparisonMappingPage_biMapTables_Hint
		{
			get { return "Map a source object to a target object"; }
		}

		public static string DatabaseComparisonMappingPage_biRefresh_Caption
		{
			get { return "Refresh"; }
		}

		public static string DatabaseComparisonMappingPage_biRefresh_Hint
		{
			get { return "Read the objects of both sides again"; }
		}

		public static string DatabaseComparisonMappingPage_biRestore_Caption
		{
			get { return "Restore"; }
		}

		public static string DatabaseComparisonMappingPage_biRestore_Hint
		{
			get { return "Restore the mapping by name"; }
		}

		public static string DatabaseComparisonMappingPage_biUnmapTables_Caption
		{
			get { return "Unmap"; }
		}

		public static string DatabaseComparisonMappingPage_biUnmapTables_Hint
		{
			get { return "Unmap the selected objects"; }
		}

		public static string DatabaseComparisonMappingPage_edFilter_ToolTip
		{
			get { return "Show the objects whose names contain the text"; }
		}

		/// <summary>
		/// Despite the lbLoading name, the text says that no objects were found, which describes an
		/// empty result rather than a load in progress.
		/// </summary>
		public static string DatabaseComparisonMappingPage_lbLoading_Text
		{
			get { return "No objects to compare were found."; }
		}

		public static string SchemaComparisonTableMappingPage_lbLoading_Text
		{
			get { return "Could not find any pair of tables matching mapping criteria."; }
		}
	}
}
