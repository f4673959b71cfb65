/*
 * Adds to SR the messages of a database list. They cover hints for when nothing can be listed and
 * errors for when opening the connection or retrieving the databases fails or is cancelled.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// The texts of the database lists (Find Invalid Objects).
	/// </summary>
	public static partial class SR
	{
		public static string InformationChooseConnectionToSelectDatabases
		{
			get { return "Choose a connection to select databases."; }
		}

		public static string ErrorNotOpenConnection
		{
			// Both error texts hold one {0} placeholder for String.Format.
			get { return "Could not open the connection: {0}"; }
		}

		public static string ErrorNotRetrieveDatabases
		{
			get { return "Could not retrieve the databases: {0}"; }
		}

		public static string InformationNoDatabasesOnServer
		{
			get { return "The server has no databases."; }
		}

		public static string InformationNoDatabasesMatchingFilter
		{
			get { return "No databases match the filter."; }
		}

		public static string ErrorRetrievingDatabasesCancelled
		{
			get { return "Retrieving the databases was cancelled."; }
		}
	}
}
