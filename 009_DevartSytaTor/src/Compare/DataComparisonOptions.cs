using System.ComponentModel;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Which kinds of rows a data synchronization script takes and where it goes.
	/// </summary>
	[OptionGroup(Name = "DataComparison")]
	public class DataComparisonOptions : OptionGroup, IDataComparisonOptions
	{
		[DefaultValue(true)]
		public bool CheckDifferent;

		[DefaultValue(true)]
		public bool CheckOnlyInSource;

		[DefaultValue(true)]
		public bool CheckOnlyInTarget;

		[DefaultValue(true)]
		public bool DisableForeignKeys;

		[DefaultValue(true)]
		public bool DisableDmlTriggers;

		[DefaultValue(SynchronizeType.SaveToFile)]
		public SynchronizeType SynchronizeType;

		[DefaultValue("")]
		public string SynchronizationFileName;

		/// <summary>
		/// The kinds of objects whose rows are compared (this engine compares tables).
		/// </summary>
		[DefaultValue(true)]
		public bool CompareTables;

		[DefaultValue(false)]
		public bool CompareViews;

		/// <summary>
		/// Whether the equal rows are shown beside the others.
		/// </summary>
		[DefaultValue(true)]
		public bool CheckIdentical;

		/// <summary>
		/// Whether tables that appear after the document was saved are left out when it compares again.
		/// </summary>
		[DefaultValue(false)]
		public bool ExcludeNewAddedObjects;

		public DataComparisonOptions()
		{
		}

		/// <summary>
		/// The options with their defaults, as the comparison service of the container makes them.
		/// </summary>
		public DataComparisonOptions(IIocContainer container)
		{
		}

		/// <summary>
		/// The synchronization wizard's output choices: the time after the script file's name, the script opened in
		/// an editor, the comparison run again once the script ran.
		/// </summary>
		[DefaultValue(false)]
		public bool AppendTimestamp;

		[DefaultValue(false)]
		public bool OpenScriptInEditor;

		[DefaultValue("")]
		public string SynchronizationEditorFileName;

		[DefaultValue(true)]
		public bool RefreshAfterSynchronization;

		/// <summary>
		/// The user's scripts run before and after the synchronization's statements (the additional scripts page).
		/// </summary>
		[DefaultValue(ExecuteCustomScriptType.None)]
		public ExecuteCustomScriptType ExecuteCustomScriptTypeBefore;

		[DefaultValue("")]
		public string EmbeddedScriptBefore;

		[DefaultValue("")]
		public string ExternalScriptBefore;

		[DefaultValue(false)]
		public bool IncludeStatementUSEBefore;

		[DefaultValue(ExecuteCustomScriptType.None)]
		public ExecuteCustomScriptType ExecuteCustomScriptTypeAfter;

		[DefaultValue("")]
		public string EmbeddedScriptAfter;

		[DefaultValue("")]
		public string ExternalScriptAfter;

		[DefaultValue(false)]
		public bool IncludeStatementUSEAfter;
	}
}
