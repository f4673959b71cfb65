/*
 * Supplies the captions, column headers, context menu items and hints of the data and schema
 * comparison wizards' mapping pages. The data and schema pages each have their own caption and
 * description members, so one can be changed without the other.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the comparison wizards' mapping pages.
	/// </summary>
	public static partial class CompareSR
	{
		public static string ColumnsInComparisonFormat
		{
			// Takes two counts: 3 and 10 give "3 of 10". Nothing here keeps the first no larger
			// than the second.
			get { return "{0} of {1}"; }
		}

		public static string DataComparisonMappingPage_Caption
		{
			get { return "Mapping"; }
		}

		public static string DataComparisonMappingPage_Description
		{
			get { return "Map the source tables to the target tables and choose the keys their rows are compared by"; }
		}

		public static string DataComparisonMappingPage__UnmappedObjects
		{
			// Takes only {0}: with 4 it reads "4 object(s) have no pair on the other side", and
			// the "(s)" covers both one and many.
			get { return "{0} object(s) have no pair on the other side"; }
		}

		public static string DatabaseComparisonMappingPage_ColumnObjectName
		{
			get { return "Table/View"; }
		}

		public static string DatabaseComparisonMappingPage_ColumnsInComparison
		{
			get { return "Columns in comparison"; }
		}

		public static string Menu_ClearWhereFilter
		{
			get { return "Clear Filter"; }
		}

		public static string Menu_EditColumnMapping
		{
			get { return "Edit Column Mapping..."; }
		}

		public static string Menu_EditObjectsMapping
		{
			get { return "Edit Objects Mapping..."; }
		}

		public static string Menu_ExcludeAllButThis
		{
			get { return "Exclude All but This"; }
		}

		public static string Menu_UnMapAllButThis
		{
			get { return "Unmap All but This"; }
		}

		public static string Menu_UnMapAllInvalid
		{
			get { return "Unmap All Invalid"; }
		}

		public static string SchemaComparisonMappingPage_Caption
		{
			// Same text as DataComparisonMappingPage_Caption.
			get { return "Mapping"; }
		}

		public static string SchemaComparisonMappingPage_Description
		{
			get { return "Review how the source tables are mapped to the target tables"; }
		}

		public static string SchemaComparisonYouCanMapManually
		{
			get { return "Tables are paired by name."; }
		}

		public static string YouCanMapManually
		{
			get { return "Objects are paired by name."; }
		}
	}
}
