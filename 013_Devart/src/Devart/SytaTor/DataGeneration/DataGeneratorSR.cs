/*
 * Supplies fixed English texts for data generation as expression-bodied static properties:
 * generator names and descriptions, validation messages, and captions for commands, grid columns,
 * wizards and buttons. Each getter returns the same literal every time, and a few are format
 * strings that take a value.
 */
namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// Texts of the data generator; generators name their display name and description here by property name (DgInfo).
	/// </summary>
	public static class DataGeneratorSR
	{
		/// <summary>
		/// Each generator name property has a description property with the same suffix, such as
		/// Int, and the suffixes must match for the pair to be found by name.
		/// </summary>
		public static string GeneratorNameInt => "int";
		public static string GeneratorDescriptionInt => "Fills INT columns with random integers from the given range.";
		public static string GeneratorNameSmallInt => "smallint";
		public static string GeneratorDescriptionSmallInt => "Fills SMALLINT columns with random integers from the given range.";
		public static string GeneratorNameTinyint => "tinyint";
		public static string GeneratorDescriptionTinyint => "Fills TINYINT columns with random integers from the given range.";
		public static string GeneratorNameBigint => "bigint";
		public static string GeneratorDescriptionBigint => "Fills BIGINT columns with random integers from the given range.";
		/// <summary>
		/// The Char generator's display name is String rather than a column type name like the
		/// others.
		/// </summary>
		public static string GeneratorNameChar => "String";
		public static string GeneratorDescriptionChar => "Fills character columns with random text of the given length.";
		/// <summary>
		/// Texts holding {0} are format strings: formatting this one with -128 gives The minimum
		/// value cannot be less than -128.
		/// </summary>
		public static string ValidationMinCannotBeLessThanMinAllowed => "The minimum value cannot be less than {0}.";
		public static string ValidationMinDateMustBeLessOrEqualToTheMaxDate => "The minimum date must be less than or equal to the maximum date.";
		public static string ValidationMinTimeMustBeLessOrEqualToTheMaxTime => "The minimum time must be less than or equal to the maximum time.";
		public static string ValidationMinXCannotBeLessThan => "The minimum X cannot be less than {0}.";
		public static string ValidationMaxXCannotBeMoreThan => "The maximum X cannot be greater than {0}.";
		public static string ValidationMinYCannotBeLessThan => "The minimum Y cannot be less than {0}.";
		public static string ValidationMaxYCannotBeMoreThan => "The maximum Y cannot be greater than {0}.";
		public static string ValidationMinXMustBeLessOrEqualToTheMaxX => "The minimum X must be less than or equal to the maximum X.";
		public static string ValidationMinYMustBeLessOrEqualToTheMaxY => "The minimum Y must be less than or equal to the maximum Y.";
		public static string ValidationMaxCannotBeMoreThanMaxAllowed => "The maximum value cannot be greater than {0}.";
		/// <summary>
		/// The filter uses the file-dialog format, a description and a pattern separated by a bar,
		/// so the dialog lists only .dgen files.
		/// </summary>
		public static string DocumentDataGeneratorFileFilter => "Data Generator Documents (*.dgen)|*.dgen";
		public static string DataGenerationCommandGroup => "Data Generation";
		public static string NewDataGenerationCmdText => "New Data Generation...";
		public static string NewDataGenerationCmdToolTip => "Creates a data generation project";
		/// <summary>
		/// Formatting with 1 gives Data Generation1.dgen.
		/// </summary>
		public static string NewDocumentName => "Data Generation{0}.dgen";
		public static string DesignViewCaption => "Design";
		public static string ColumnTable => "Table";
		public static string ColumnRowCount => "Rows";
		public static string ColumnGenerate => "Generate";
		public static string ColumnColumn => "Column";
		public static string ColumnDataType => "Data type";
		public static string ColumnGenerator => "Generator";
		/// <summary>
		/// There are separate forms for one table and for several: formatted with 3, the plural
		/// reads 3 tables to populate.
		/// </summary>
		public static string TableToPopulate => "{0} table to populate";
		public static string TablesToPopulate => "{0} tables to populate";
		public static string DataPopulationWizardCaption => "Populate Data";
		public static string PopulateButton => "Populate";
		public static string CloseButton => "Close";
		public static string PropertiesWizardCaption => "New Data Generation";
		/// <summary>
		/// The ampersand marks the access key, so C becomes the label's mnemonic.
		/// </summary>
		public static string ConnectionLabel => "&Connection:";
		public static string DatabaseLabel => "&Database:";
		public static string CancelButton => "Cancel";
		public static string TableMissing => "The database has no table of this name.";
	}
}
