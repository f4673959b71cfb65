/*
 * Holds the fixed texts shown when choosing a comparison's source and target: a file dialog
 * filter, button captions, option labels and validation messages. Each property returns the same
 * string literal on every read.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the comparison's source and target choice.
	/// </summary>
	public static partial class CompareSR
	{
		public static string SchemaSnapshotFiles
		{
			// This is a file dialog filter in description|pattern form. The single argument fills
			// both {0}, so ".ext" gives "Schema Snapshot Files (*.ext)|*.ext".
			get { return "Schema Snapshot Files (*{0})|*{0}"; }
		}

		public static string NotAvailable
		{
			get { return "N/A"; }
		}

		public static string DestinationControlComboBox_btNew_Text
		{
			get { return "New"; }
		}

		public static string DestinationControlComboBox_btBrowse_Text
		{
			get { return "Browse"; }
		}

		public static string CompareWorkingFolderNotAllowed
		{
			get { return "A working folder can't be compared: choose a repository under version control."; }
		}

		public static string UseTargetDatabaseProperties
		{
			get { return "Use the Target database properties"; }
		}

		public static string UseSourceDatabaseProperties
		{
			get { return "Use the Source database properties"; }
		}

		public static string ComparisonSourceInvalid
		{
			get { return "The Source is not specified or is not valid."; }
		}

		public static string ComparisonTargetInvalid
		{
			get { return "The Target is not specified or is not valid."; }
		}
	}
}
