/*
 * Fixed English texts, exposed as read-only static properties, for the execution warning rules,
 * their dialog buttons, the category column, the notification lines and the options pages.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the execution warnings and notifications. A warning text takes the object name ({0}) and the line of the
	/// statement ({1}).
	/// </summary>
	internal static class ExecutionWarningsSR
	{
		public static string DeleteWithoutWhere
		{
			get { return "The DELETE statement at line {1} has no WHERE clause and deletes all rows of {0}."; }
		}

		public static string UpdateWithoutWhere
		{
			get { return "The UPDATE statement at line {1} has no WHERE clause and updates all rows of {0}."; }
		}

		public static string Truncate
		{
			get { return "The TRUNCATE statement at line {1} deletes all rows of {0}."; }
		}

		/// <summary>
		/// Rule attributes name this property and the description properties by string, through
		/// DisplayNameProperty and DescriptionProperty. Renaming a property therefore leaves the
		/// attribute naming one that no longer exists.
		/// </summary>
		public static string DeleteRuleDisplayName
		{
			get { return "DELETE without WHERE"; }
		}

		public static string DeleteWithoutWhereRuleDescription
		{
			get { return "Warn before running a DELETE statement that has no WHERE clause."; }
		}

		public static string UpdateRuleDisplayName
		{
			get { return "UPDATE without WHERE"; }
		}

		public static string UpdateWithoutWhereRuleDescription
		{
			get { return "Warn before running an UPDATE statement that has no WHERE clause."; }
		}

		public static string TruncateRuleDisplayName
		{
			get { return "TRUNCATE"; }
		}

		public static string TruncateRuleDescription
		{
			get { return "Warn before running a TRUNCATE statement."; }
		}

		public static string DontExecute
		{
			get { return "Don't execute"; }
		}

		public static string ExecuteAnyway
		{
			get { return "Execute anyway"; }
		}

		public static string DontShowWarning
		{
			get { return "Don't show this warning again for this category"; }
		}

		public static string AnyCategoryDisplayName
		{
			get { return "Any category"; }
		}

		public static string CategoryColumnDisplayName
		{
			get { return "Category"; }
		}

		public static string CategoryColumnDescription
		{
			// {0} is filled with where the connection categories are set up.
			get { return "The connection category the warnings apply to. Categories are set up in {0}."; }
		}

		public static string ExecutionNotificationsTextDocument
		{
			// This line and the next two each take a single {0}, filled with the value that
			// follows the label.
			get { return "Document: {0}"; }
		}

		public static string ExecutionNotificationsTextDuration
		{
			get { return "Duration: {0}"; }
		}

		public static string ExecutionNotificationsTextTransaction
		{
			get { return "Open transactions: {0}"; }
		}

		public static string ExecutionTransactionCaption
		{
			get { return "Transaction is still open"; }
		}

		public static string ExecutionWarningsOptionsBranch
		{
			get { return "Execution Warnings"; }
		}

		public static string ExecutionWarningsOptionsDescription
		{
			get { return "Warnings shown before a script that changes all rows runs"; }
		}

		public static string NotificationsOptionsPage
		{
			get { return "Notifications"; }
		}

		public static string UserSettings_NotificationsCaption
		{
			get { return "Notifications"; }
		}

		public static string UserSettings_NotificationsDescription
		{
			get { return "Notifications shown after a query runs"; }
		}

		public static string NotificationsEnable
		{
			get { return "Notify when a query execution ends"; }
		}

		/// <summary>
		/// This label and the next one describe the two spin fields of the Notifications page,
		/// whose upper limits are 3600 and 600 seconds.
		/// </summary>
		public static string NotificationsMinTime
		{
			get { return "Only for queries running at least (seconds):"; }
		}

		public static string NotificationsDuration
		{
			get { return "Hide the notification after (seconds):"; }
		}

		public static string NotificationsTransactionReminder
		{
			get { return "Remind of transactions left open"; }
		}
	}
}
