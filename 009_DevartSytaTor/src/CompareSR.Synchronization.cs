/*
 * Holds the texts of the synchronization wizards: page captions and descriptions, backup and
 * read-only file checks, output choices, progress, issue counts, and the phrases that describe why
 * one object depends on another. Most are fixed. IssueGroupFormat, IssuesGroupFormat and
 * Progress_ObjectsProcessed take counts through string.Format placeholders.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the synchronization wizards.
	/// </summary>
	public static partial class CompareSR
	{
		public static string Action
		{
			get { return "Action"; }
		}

		public static string BackupDirectoryEmpty
		{
			// Kept apart from BackupFolderInvalid: this one is for a folder setting left empty,
			// the other for one that is set but not valid.
			get { return "The backup folder is not specified."; }
		}

		public static string BackupFolderInvalid
		{
			get { return "The backup folder is not valid."; }
		}

		public static string DataSynchronizationOptions_AffectedFileReadOnly
		{
			// This is the option label, naming the action. The paired ...Warning text only states
			// that read-only files exist.
			get { return "Remove the read-only attribute of the files to change"; }
		}

		public static string DataSynchronizationOptions_AffectedFileReadOnlyWarning
		{
			get { return "Some of the files to change are read-only."; }
		}

		public static string DatabaseSyncOutputPage_OverwriteSnapshot
		{
			get { return "Update the snapshot"; }
		}

		public static string DatabaseSynchronizationOptionsPage_Description
		{
			get { return "Set the options of the synchronization."; }
		}

		public static string DatabaseSynchronizationOutputPage_Description
		{
			get { return "Choose where the synchronization script goes."; }
		}

		public static string DatabaseSynchronizationSummaryPage_Caption
		{
			get { return "Summary"; }
		}

		public static string DatabaseSynchronizationSummaryPage_Description
		{
			get { return "Review the actions and warnings of the synchronization."; }
		}

		public static string DatabaseSynchronizationWizardActionText
		{
			get { return "Synchronize"; }
		}

		/// <summary>
		/// Says what turning dependency analysis off means for the script: the objects that the
		/// synchronized ones depend on are left out.
		/// </summary>
		public static string DisabledDependencyAnalisys
		{
			get { return "Dependency analysis is turned off: objects the synchronized ones depend on are not included."; }
		}

		/// <summary>
		/// ExecuteToDatabaseText, ExecuteToProjectText and ExecuteToScriptFolder name three output
		/// choices, one for each kind of target: a live database, a project, or a scripts folder.
		/// </summary>
		public static string ExecuteToDatabaseText
		{
			get { return "Execute the script directly against the target database"; }
		}

		public static string ExecuteToProjectText
		{
			get { return "Update the target project"; }
		}

		public static string ExecuteToScriptFolder
		{
			get { return "Update the target scripts folder"; }
		}

		public static string GeneratingScript
		{
			get { return "Generating the script..."; }
		}

		public static string IncludeUseDatabase
		{
			get { return "Include USE database"; }
		}

		public static string IssueGroupFormat
		{
			// The singular form: 1 gives "(1 issue)". IssuesGroupFormat gives "(3 issues)" for 3,
			// so choosing between the two by count is left to the caller.
			get { return "({0} issue)"; }
		}

		public static string IssuesGroupFormat
		{
			get { return "({0} issues)"; }
		}

		public static string NoDependencies
		{
			get { return "There are no dependent objects."; }
		}

		public static string NotAvailableShort
		{
			// Same text as NotAvailable, kept as its own member.
			get { return "N/A"; }
		}

		public static string Progress_ObjectsProcessed
		{
			// Takes the processed count first, then the total: 12 and 40 give "12 of 40 objects
			// processed".
			get { return "{0} of {1} objects processed"; }
		}

		public static string SchemaComparison_DependencyInfoDescription_Authorization
		{
			// The DependencyInfoDescription texts from here on are sentence starts with no
			// placeholder and no closing period. The name of the related object therefore has to
			// be appended after them.
			get { return "The object is owned by"; }
		}

		public static string SchemaComparison_DependencyInfoDescription_ChangeTracking
		{
			get { return "Change tracking of"; }
		}

		public static string SchemaComparison_DependencyInfoDescription_Column
		{
			get { return "A column refers to"; }
		}

		public static string SchemaComparison_DependencyInfoDescription_ExecutionContext
		{
			get { return "Runs in the context of"; }
		}

		public static string SchemaComparison_DependencyInfoDescription_ObjectPrivilege
		{
			get { return "A privilege is granted on"; }
		}

		public static string SchemaComparison_DependencyInfoDescription_Parameter
		{
			get { return "A parameter refers to"; }
		}

		public static string SchemaComparison_DependencyInfoDescription_RoleMember
		{
			get { return "A member of the role"; }
		}

		public static string SchemaComparison_DependencyInfoDescription_SchemaBinding
		{
			get { return "Bound to the schema of"; }
		}

		public static string SchemaComparison_DependencyInfoDescription_Signature
		{
			get { return "Signed by"; }
		}

		/// <summary>
		/// StrongReference and WeakReference differ only in certainty: "Refers to" against "May
		/// refer to".
		/// </summary>
		public static string SchemaComparison_DependencyInfoDescription_StrongReference
		{
			get { return "Refers to"; }
		}

		public static string SchemaComparison_DependencyInfoDescription_Trigger
		{
			get { return "A trigger of"; }
		}

		public static string SchemaComparison_DependencyInfoDescription_WeakReference
		{
			get { return "May refer to"; }
		}

		public static string SchemaSynchronization
		{
			get { return "Schema Synchronization"; }
		}

		public static string SchemaSynchronizationAddtionalScriptsPage_Caption
		{
			get { return "Additional Scripts"; }
		}

		public static string SchemaSynchronizationAddtionalScriptsPage_Description
		{
			get { return "Choose the scripts to execute before and after the synchronization."; }
		}

		public static string SchemaSynchronizationDependenciesPage_Caption
		{
			get { return "Dependencies"; }
		}

		public static string SchemaSynchronizationDependenciesPage_ColAffectedObject
		{
			get { return "Affected Object"; }
		}

		public static string SchemaSynchronizationDependenciesPage_ColDetails
		{
			get { return "Details"; }
		}

		public static string SchemaSynchronizationDependenciesPage_ColReferencedObject
		{
			get { return "Referenced Object"; }
		}

		public static string SchemaSynchronizationDependenciesPage_Description
		{
			get { return "Choose the dependent objects to synchronize."; }
		}

		public static string SchemaSynchronizationOptionsPageCaption
		{
			get { return "Options"; }
		}

		public static string SchemaSynchronizationWizardCaption
		{
			get { return "Schema Synchronization Wizard"; }
		}

		public static string SynchorizationWizardCancelButtonText
		{
			get { return "Cancel"; }
		}

		public static string SynchronizationIssuesPage_Caption
		{
			get { return "Issues"; }
		}

		public static string SynchronizationIssuesPage_Description
		{
			get { return "Choose how the issues of the synchronization are resolved."; }
		}

		public static string Synchronizing
		{
			// Ends with an ellipsis like GeneratingScript, marking a state that is still in
			// progress.
			get { return "Synchronizing..."; }
		}

		public static string WarningNoSelectedObjects
		{
			// A plain sentence with a period, unlike the ellipsis progress texts above it.
			get { return "No objects are selected for synchronization."; }
		}
	}
}
