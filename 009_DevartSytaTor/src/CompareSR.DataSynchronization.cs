/*
 * Provides the caption, confirmation and page texts of the data synchronization wizard, from the
 * options and output pages to the additional scripts and summary pages. It also supplies the
 * message asking for at least one kind of records. Each getter returns a fixed literal.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the data synchronization wizard.
	/// </summary>
	public static partial class CompareSR
	{
		public static string DataSynchronizationWizardCaption
		{
			get { return "Data Synchronization Wizard"; }
		}

		/// <summary>
		/// One argument fills {0}: "Sales" gives "The data of Sales will be changed. Do you want to
		/// continue?"
		/// </summary>
		public static string DataSynchronizationWizardConfirmation
		{
			get { return "The data of {0} will be changed. Do you want to continue?"; }
		}

		/// <summary>
		/// Puts one argument after on: "srv1" gives "on srv1".
		/// </summary>
		public static string SynchorizationDirectionDatabaseServerFormat
		{
			get { return "on {0}"; }
		}

		public static string DataSynchronizationOutputPage_Description
		{
			get { return "Choose whether to run the synchronization script on the target database or save it to a file."; }
		}

		public static string DataSynchronizationOptionsPage_Description
		{
			get { return "Choose which kinds of records to synchronize and how the script is written."; }
		}

		public static string DatabaseSynchronizationAdditionalScriptsPage_Caption
		{
			get { return "Additional Scripts"; }
		}

		public static string DatabaseSynchronizationAdditionalScriptsPage_Description
		{
			get { return "Specify scripts to run before and after the synchronization."; }
		}

		public static string DataSynchronizationSummaryPage_Caption
		{
			get { return "Summary"; }
		}

		public static string DataSynchronizationSummaryPage_Description
		{
			get { return "Review the synchronization actions and warnings."; }
		}

		public static string DataSynchronizationSelectKindsOfRecords
		{
			get { return "Select at least one kind of records to synchronize: different, only in source or only in target."; }
		}
	}
}
