/*
 * Fixed English texts used by the search for invalid objects: stage names, progress and result
 * messages, command-line option descriptions, error texts and report column headers. Several are
 * composite format strings whose {0} and {1} placeholders are filled by string.Format, so callers
 * must supply that many arguments.
 */
namespace Devart.SytaTor.FindInvalidObjects
{
	/// <summary>
	/// The texts of Find Invalid Objects.
	/// </summary>
	public static partial class FindInvalidObjectsSR
	{
		/// <summary>
		/// Takes the view's name as {0} and the reason as {1}.
		/// </summary>
		public static string CouldNotInvestigateWarning
		{
			get { return "Could not investigate the view {0}: {1}"; }
		}

		public static string DescribeObjectModels
		{
			get { return "Reading the database objects..."; }
		}

		public static string ErrorCodesDatabaseNotSpecified
		{
			get { return "No database is specified"; }
		}

		public static string ErrorCodesInvalidObjectsFound
		{
			get { return "Invalid objects are found"; }
		}

		public static string FindInvalidObjectsArgumentCommandLineParameterDescription
		{
			get { return "Finds the objects that refer to objects that do not exist."; }
		}

		/// <summary>
		/// Takes the database as {0} and the count as {1}: with db1 and 3 it reads Database db1: 3
		/// invalid object(s) found.
		/// </summary>
		public static string FindInvalidObjectsMessageFinished
		{
			get { return "Database {0}: {1} invalid object(s) found."; }
		}

		public static string FindInvalidObjectsMessageStarted
		{
			get { return "Searching for invalid objects in {0}..."; }
		}

		public static string FindInvalidObjectsOptionAllDatabasesDescription
		{
			get { return "Search all the user databases of the server."; }
		}

		public static string FindInvalidObjectsOptionDatabaseDescription
		{
			get { return "The databases to search, separated by commas."; }
		}

		public static string FindInvalidObjectsOptionReportDescription
		{
			get { return "A CSV file to write the invalid objects to."; }
		}

		/// <summary>
		/// {0} is the missing object's name, which the format keeps inside single quotes.
		/// </summary>
		public static string SearcherMessageObjectAbsent
		{
			get { return "The object '{0}' does not exist."; }
		}

		/// <summary>
		/// The Searcher names are the stage texts, one for each kind of object searched.
		/// </summary>
		public static string SearcherNameEvent
		{
			get { return "Searching events"; }
		}

		public static string SearcherNameFunction
		{
			get { return "Searching functions"; }
		}

		public static string SearcherNameProcedure
		{
			get { return "Searching procedures"; }
		}

		public static string SearcherNameTrigger
		{
			get { return "Searching triggers"; }
		}

		public static string SearcherNameView
		{
			get { return "Searching views"; }
		}

		public static string UnknownDatabase
		{
			get { return "The database '{0}' does not exist."; }
		}

		public static string UnsupportedReportFormat
		{
			get { return "The report format is not supported: only .csv files can be written."; }
		}

		/// <summary>
		/// Column headers for the invalid-object list: type, database, schema, name and reason.
		/// </summary>
		public static string InvalidObjectsColumnType
		{
			get { return "Type"; }
		}

		public static string InvalidObjectsColumnDatabase
		{
			get { return "Database"; }
		}

		public static string InvalidObjectsColumnName
		{
			get { return "Name"; }
		}

		public static string InvalidObjectsColumnInvalidReason
		{
			get { return "Invalid Reason"; }
		}

		public static string InvalidObjectsColumnSchema
		{
			get { return "Schema"; }
		}
	}
}
