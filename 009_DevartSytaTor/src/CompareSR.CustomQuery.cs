/*
 * Provides the column headings, validation messages and button texts of the dialog that maps
 * objects or custom queries between source and target. The singular and plural headings of each
 * side are separate properties, and the messages with {0} take one argument. All getters return
 * fixed literals.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Captions and messages of the objects and custom queries mapping dialog.
	/// </summary>
	public static partial class CompareSR
	{
		public static string CustomObjectMappingForm_SourceObject
		{
			get { return "Source Object"; }
		}

		public static string CustomObjectMappingForm_SourceObjects
		{
			get { return "Source Objects"; }
		}

		public static string CustomObjectMappingForm_TargetObject
		{
			get { return "Target Object"; }
		}

		public static string CustomObjectMappingForm_TargetObjects
		{
			get { return "Target Objects"; }
		}

		public static string CustomQuery_Validated
		{
			get { return "The query is valid."; }
		}

		public static string CustomQuery_BothValidated
		{
			get { return "The source and target queries are valid."; }
		}

		/// <summary>
		/// {0} takes the reason the source query failed: an argument of "syntax error" yields "The
		/// source query is invalid: syntax error".
		/// </summary>
		public static string CustomQuery_QuerySourceInvalid
		{
			get { return "The source query is invalid: {0}"; }
		}

		public static string CustomQuery_QueryTargetInvalid
		{
			get { return "The target query is invalid: {0}"; }
		}

		public static string CustomQuery_UniqueColumnsWarning
		{
			get { return "The query's columns must have unique names."; }
		}

		public static string CustomQuery_NameInUse
		{
			get { return "A query or table named {0} is mapped already."; }
		}

		public static string CustomQuery_EmptyQuery
		{
			get { return "The query text is empty."; }
		}

		public static string FilterForm_Validate
		{
			get { return "&Validate"; }
		}

		/// <summary>
		/// Gives Close, a wording of the cancel button distinct from the Cancel text of
		/// Form_btCancel_Text.
		/// </summary>
		public static string Form_btCancel_CloseText
		{
			get { return "Close"; }
		}

		public static string SourceWord
		{
			get { return "Source"; }
		}

		public static string TargetWord
		{
			get { return "Target"; }
		}
	}
}
