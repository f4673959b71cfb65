/*
 * Supplies the operation names, progress statuses, change-type labels, data-source names and task
 * descriptions for a source-control run; some of them are format strings.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the source-control document: its operations, steps and change types.
	/// </summary>
	internal static partial class SourceControlSR
	{
		/// <summary>
		/// Each AlgorithmType name has an AlgorithmStatus counterpart in the progressive form, such
		/// as Refresh and Refreshing.
		/// </summary>
		public static string AlgorithmTypeRefresh
		{
			get { return "Refresh"; }
		}

		/// <summary>
		/// Checkout is shown as Get Latest and Checkin as Commit, the same names the commands use.
		/// </summary>
		public static string AlgorithmTypeCheckout
		{
			get { return "Get Latest"; }
		}

		public static string AlgorithmTypeCheckin
		{
			get { return "Commit"; }
		}

		public static string AlgorithmTypeRevert
		{
			get { return "Revert"; }
		}

		public static string AlgorithmTypeDependencies
		{
			get { return "Get Dependencies"; }
		}

		/// <summary>
		/// Unlike its neighbours, this one is an item name, Update Database Folder, yet it still
		/// pairs with AlgorithmStatusUpdateDf.
		/// </summary>
		public static string AlgorithmItemUpdateDf
		{
			get { return "Update Database Folder"; }
		}

		public static string AlgorithmTypeUndo
		{
			get { return "Undo"; }
		}

		public static string AlgorithmStatusRefresh
		{
			get { return "Refreshing"; }
		}

		public static string AlgorithmStatusCheckout
		{
			get { return "Getting latest"; }
		}

		public static string AlgorithmStatusCheckin
		{
			get { return "Committing"; }
		}

		public static string AlgorithmStatusRevert
		{
			get { return "Reverting"; }
		}

		public static string AlgorithmStatusDependencies
		{
			get { return "Getting dependencies"; }
		}

		public static string AlgorithmStatusUpdateDf
		{
			get { return "Updating database folder"; }
		}

		public static string AlgorithmStatusUndo
		{
			get { return "Undoing"; }
		}

		/// <summary>
		/// Display texts for the kinds of change an object can show in the lists, conflict
		/// included.
		/// </summary>
		public static string ChangeTypeAddDisplayText
		{
			get { return "Add"; }
		}

		public static string ChangeTypeModifyDisplayText
		{
			get { return "Modify"; }
		}

		public static string ChangeTypeRemoveDisplayText
		{
			get { return "Remove"; }
		}

		public static string ChangeTypeConflictDisplayText
		{
			get { return "Conflict"; }
		}

		/// <summary>
		/// Data-source names are lowercase so that they fit mid-sentence after the word "the" in
		/// the task texts below.
		/// </summary>
		public static string DataSourceTypeDatabase
		{
			get { return "database"; }
		}

		public static string DataSourceTypeDatabaseFolder
		{
			get { return "database folder"; }
		}

		public static string DataSourceTypeSourceFolder
		{
			get { return "source folder"; }
		}

		public static string TaskInfoRefreshDatabaseRepository
		{
			get { return "Reading the database"; }
		}

		public static string TaskInfoRefreshDatabaseFolderRepository
		{
			get { return "Reading the database folder"; }
		}

		public static string TaskInfoRefreshSourceFolderRepository
		{
			get { return "Reading the source folder"; }
		}

		/// <summary>
		/// Takes two source names by position: database and database folder give Comparing the
		/// database with the database folder.
		/// </summary>
		public static string TaskInfoCompare
		{
			get { return "Comparing the {0} with the {1}"; }
		}

		public static string TaskInfoSynchronize
		{
			get { return "Synchronizing the {0} with the {1}"; }
		}

		public static string TaskInfoSynchronizeData
		{
			get { return "Synchronizing the data of the {0} with the {1}"; }
		}

		/// <summary>
		/// The checkout and checkin task texts describe files moved from and to source control, and
		/// they take no arguments.
		/// </summary>
		public static string TaskInfoCheckout
		{
			get { return "Getting the files from source control"; }
		}

		public static string TaskInfoCheckin
		{
			get { return "Committing the files to source control"; }
		}

		/// <summary>
		/// Takes one name: source folder gives Building the dependencies of the source folder.
		/// </summary>
		public static string TaskInfoBuildDependencies
		{
			get { return "Building the dependencies of the {0}"; }
		}

		public static string TaskInfoGetAdditionalDependencies
		{
			get { return "Looking for the dependencies in the {0}"; }
		}

		public static string TaskInfoRevert
		{
			get { return "Reverting the files"; }
		}

		public static string TaskInfoOtherOperations
		{
			get { return "Other operations"; }
		}

		/// <summary>
		/// One-way and three-way compare texts come in schema and static-data pairs, and none of
		/// them take placeholders.
		/// </summary>
		public static string TaskInfoOneWayCompare
		{
			get { return "Comparing"; }
		}

		public static string TaskInfoThreeWayCompare
		{
			get { return "Comparing the three sides"; }
		}

		public static string TaskInfoThreeWayCompareStaticData
		{
			get { return "Comparing the static data of the three sides"; }
		}

		public static string TaskInfoOneWayCompareStaticData
		{
			get { return "Comparing the static data"; }
		}
	}
}
