using System.ComponentModel;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What a schema comparison looks at and how its synchronization script is written.
	/// </summary>
	[OptionGroup(Name = "SchemaComparison")]
	public class SchemaComparisonOptions : OptionGroup, ISchemaComparisonOptions, IOptionGroupsContainer
	{
		[DefaultValue(true)]
		public bool IgnoreDefiner;

		[DefaultValue(true)]
		public bool IgnoreAutoIncrement;

		[DefaultValue(false)]
		public bool IgnoreObjectTypeFilter;

		[DefaultValue(true)]
		public bool CompareViews;

		[DefaultValue(true)]
		public bool CompareRoutines;

		[DefaultValue(true)]
		public bool CompareTriggers;

		[DefaultValue(true)]
		public bool CompareEvents;

		[DefaultValue(true)]
		public bool DropTargetOnlyObjects;

		[DefaultValue(SynchronizeType.SaveToFile)]
		public SynchronizeType SynchronizeType;

		[DefaultValue("")]
		public string SynchronizationFileName;

		[DefaultValue(false)]
		public bool ExcludeComments;

		[DefaultValue(true)]
		public bool IncludeUseDatabase;

		[DefaultValue(true)]
		public bool ExecuteAsSingleTransaction;

		[DefaultValue(false)]
		public bool ExcludeDependencies;

		[DefaultValue(false)]
		public bool DisableDependencyAnalysis;

		/// <summary>
		/// The script alone, without the header and settings statements around it.
		/// </summary>
		[DefaultValue(false)]
		public bool PureScript;

		[DefaultValue(false)]
		public bool UsePrecedesTrigger;

		[DefaultValue(true)]
		public bool IgnoreSqlSecurity;

		[DefaultValue(true)]
		public bool SetDelimiter;

		[DefaultValue(true)]
		public bool UseDelimiter;

		/// <summary>
		/// The DDL shown lists a table's columns and constraints by name.
		/// </summary>
		[DefaultValue(false)]
		public bool SortColumnsAndConstraints;

		/// <summary>
		/// The DDL being written is the target's.
		/// </summary>
		[DefaultValue(false)]
		public bool IsTarget;

		[DefaultValue(true)]
		public bool IgnoreAvgRowLength;

		[DefaultValue(false)]
		public bool IgnoreAppTimeColumns;

		[DefaultValue(false)]
		public bool IgnoreAppTimePeriodsName;

		[DefaultValue(false)]
		public bool IgnoreSystemVersionColumns;

		[DefaultValue(false)]
		public bool IgnoreComments;

		[DefaultValue(false)]
		public bool IgnoreWhiteSpace;

		[DefaultValue(true)]
		public bool QuoteObjectNames;

		[DefaultValue(false)]
		public bool IgnorePermissions;

		[DefaultValue(false)]
		public bool IgnorePrincipalTypeForGrantsInMaria;

		private readonly Devart.Shell.Common.OptionGroup.SimpleOptionGroup scriptsFolderStructureOptions = CreateScriptsFolderStructureOptions();

		public IOptionGroup ScriptsFolderStructureOptions
		{
			get { return scriptsFolderStructureOptions; }
		}

		private static Devart.Shell.Common.OptionGroup.SimpleOptionGroup CreateScriptsFolderStructureOptions()
		{
			var group = new Devart.Shell.Common.OptionGroup.SimpleOptionGroup();
			ScriptFolderEntriesDataModel structure = ScriptFolderEntriesDataModel.CreateDefault();
			// The layout Tools > Options keeps (its Scripts Folder Structure page), where the program registers it.
			try
			{
				structure.FillFrom(ServiceManager.Options?.GetValue<ScriptFolderEntriesDataModel>("ScriptsFolderSynchronization", "ScriptsFolderStructure"));
			}
			catch (System.Collections.Generic.KeyNotFoundException)
			{
			}
			group.AddOption("ScriptsFolderStructure", structure);
			return group;
		}

		private readonly System.Collections.Generic.Dictionary<string, IOptionGroup> registered = new System.Collections.Generic.Dictionary<string, IOptionGroup>();

		private readonly System.Collections.Generic.List<IOptionGroup> registeredGroups = new System.Collections.Generic.List<IOptionGroup>();

		public void RegisterOptionGroup(IOptionGroup group)
		{
			foreach (string name in group.OptionNames)
				registered[name] = group;
			registeredGroups.Add(group);
		}

		/// <summary>
		/// The registered group that answers for the option (by its fields, or as it says itself).
		/// </summary>
		private bool TryGetRegistered(string optionName, out IOptionGroup group)
		{
			if (registered.TryGetValue(optionName, out group))
				return true;
			group = System.Linq.Enumerable.FirstOrDefault(registeredGroups, g => g.IsOptionSupported(optionName));
			return group != null;
		}

		public override bool IsOptionSupported(string optionName)
		{
			return base.IsOptionSupported(optionName) || TryGetRegistered(optionName, out IOptionGroup group);
		}

		public override object GetValue(string optionName)
		{
			IOptionGroup group;
			return !base.IsOptionSupported(optionName) && TryGetRegistered(optionName, out group) ? group.GetValue(optionName) : base.GetValue(optionName);
		}

		public override void SetValue(string optionName, object value)
		{
			IOptionGroup group;
			if (!base.IsOptionSupported(optionName) && TryGetRegistered(optionName, out group))
				group.SetValue(optionName, value);
			else
				base.SetValue(optionName, value);
		}

		/// <summary>
		/// The target's schema as the wizard's source/target page last left it.
		/// </summary>
		[DefaultValue((string)null)]
		public string TargetSchemaName;

		/// <summary>
		/// The script's file name takes the time it is written.
		/// </summary>
		[DefaultValue(false)]
		public bool AppendTimestamp;

		[DefaultValue(false)]
		public bool OpenScriptInEditor;

		/// <summary>
		/// An update of a scripts folder target removes the read-only attribute of the files it changes; off, the
		/// synchronization wizard warns and stops.
		/// </summary>
		[DefaultValue(true)]
		public bool AffectedFileReadOnly;

		/// <summary>
		/// The name the script's editor document takes.
		/// </summary>
		[DefaultValue("")]
		public string SynchronizationEditorFileName;

		/// <summary>
		/// The comparison runs again once the target is synchronized.
		/// </summary>
		[DefaultValue(true)]
		public bool RefreshAfterSynchronization;

		/// <summary>
		/// Scripts of the user's run before and after the synchronization's statements: whether (Predefined) and which
		/// one (the text given, or the file named, whose text may start with a USE of the target's database).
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

		/// <summary>
		/// Letter case makes no difference between the texts of the objects (the details panel's text comparison reads it
		/// with IgnoreWhiteSpace and IgnoreComments).
		/// </summary>
		[DefaultValue(false)]
		public bool IgnoreCase;

		/// <summary>
		/// A copy with copies of the option groups registered with it (the details panel sets the session's server options
		/// on its copy) and with its scripts folder structure.
		/// </summary>
		public override object Clone()
		{
			SchemaComparisonOptions clone = (SchemaComparisonOptions)base.Clone();
			scriptsFolderStructureOptions.CopyTo(clone.scriptsFolderStructureOptions);
			foreach (IOptionGroup group in registeredGroups)
			{
				IOptionGroup copy = group is System.ICloneable cloneable ? (IOptionGroup)cloneable.Clone() : group;
				group.CopyTo(copy);
				clone.RegisterOptionGroup(copy);
			}
			return clone;
		}
	}
}
