using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Devart.Shell;
using Devart.Shell.Common.AsyncOperation;
using Devart.Shell.Common.Utils;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The synchronization of one comparison's result: the objects marked IncludeInScript go into a
	/// script through the server type's generator; the options' SynchronizeType runs it on the target
	/// (ExecuteAgainstServer), writes it to SynchronizationFileName (SaveToFile) or to a file the editor opens
	/// (OpenScriptInEditor). As an operation, Start or Invoke
	/// runs Synchronize; Progress follows the statements run on the target.
	/// </summary>
	public abstract class DatabaseSynchronization<TComparisonObject> : AsyncOperation, IStorageSynchronization where TComparisonObject : class, IComparisonObject
	{
		public event EventHandler<ProgressEventArgs> Progress;

		public event EventHandler<OutputMessageEventArgs> Output;

		public event EventHandler<ComparisonProgressEventArgs> OperationProgress;

		public event EventHandler<ComparisonErrorEventArgs> Error;

		protected DatabaseSynchronization(IDmlGenerator generator)
		{
			Generator = generator;
		}

		public IDmlGenerator Generator { get; }

		public IMetadataProvider SourceProvider { get; set; }

		public IMetadataProvider TargetProvider { get; set; }

		public IOptionGroup Options { get; set; }

		public IErrorProvider ErrorProvider { get; set; }

		public bool UpdateStatusBar { get; set; } = true;

		public IComparisonResult ComparisonResult { get; private set; }

		public IEnumerable<TComparisonObject> ComparisonObjects
		{
			get { return ComparisonResult?.ComparisonObjects.OfType<TComparisonObject>() ?? Enumerable.Empty<TComparisonObject>(); }
		}

		public SynchronizationWarnings Warnings { get; } = new SynchronizationWarnings();

		/// <summary>
		/// A run on the target starts its step (OperationProgress) before it reports the step's Progress.
		/// </summary>
		public virtual bool SupportsDetailedProgress
		{
			get { return true; }
		}

		/// <summary>
		/// The errors of the last run (0 or 1: the first failing statement ends the run).
		/// </summary>
		public int ErrorCount { get; private set; }

		/// <summary>
		/// True while the target is made like the source; false when the document swapped the sides' roles.
		/// </summary>
		public bool SourceToTargetDirection { get; set; } = true;

		/// <summary>
		/// The name a new script file takes: the target's schema, "_sync", and the time with appendTimestamp.
		/// </summary>
		public string GetSynchronizationDefaultFileName(bool appendTimestamp)
		{
			string name = (string.IsNullOrEmpty(WrittenProvider?.SchemaName) ? "script" : WrittenProvider.SchemaName) + "_sync";
			return appendTimestamp ? name + DateTime.Now.ToString("_yyyyMMdd_HHmmss", System.Globalization.CultureInfo.InvariantCulture) : name;
		}

		/// <summary>
		/// The file the script is saved to; empty when none is named. With AppendTimestamp the name takes the current
		/// time before its extension, as the wizard's output page shows it. A script for the editor goes to a file of the
		/// temporary folder, which the editor reads and deletes.
		/// </summary>
		public string GetSynchronizationFileName()
		{
			if (GetOption("SynchronizeType", SynchronizeType.SaveToFile) == SynchronizeType.OpenScriptInEditor)
				return Path.Combine(Path.GetTempPath(), GetSynchronizationDefaultFileName(false) + ".sql");
			string fileName = GetOption("SynchronizationFileName", string.Empty);
			if (string.IsNullOrEmpty(fileName) || !GetOption("AppendTimestamp", false))
				return fileName;
			return FileUtils.AppendTimestamp(Path.ChangeExtension(fileName, null), true, "yyyyMMddHHmm") + Path.GetExtension(fileName);
		}

		public void Initialize(IStorageComparison comparison)
		{
			if (comparison.Result == null)
				throw new InvalidOperationException("The comparison has not run.");
			Initialize(comparison.Result, (IOptionGroup)comparison.Options?.Clone(), comparison.SourceProvider, comparison.TargetProvider);
		}

		public void Initialize(IComparisonResult comparisonResult, IOptionGroup options, IMetadataProvider sourceProvider, IMetadataProvider targetProvider)
		{
			ComparisonResult = comparisonResult;
			Options = PrepareOptions(options ?? CreateDefaultOptions());
			SourceProvider = sourceProvider;
			TargetProvider = targetProvider;
			ErrorCount = 0;
			Warnings.Clear();
		}

		protected abstract IOptionGroup CreateDefaultOptions();

		/// <summary>
		/// The statements for the marked objects, without the script's header and footer.
		/// </summary>
		protected abstract IList<string> GetStatements();

		protected T GetOption<T>(string name, T defaultValue)
		{
			if (Options == null || !Options.IsOptionSupported(name))
				return defaultValue;
			object value = Options.GetValue(name);
			return value is T typed ? typed : defaultValue;
		}

		public SynchronizationScript GenerateScript()
		{
			if (ComparisonResult == null)
				throw new InvalidOperationException("The synchronization has not been initialized.");
			bool disableForeignKeys = GetOption("DisableForeignKeys", true);
			IList<string> body = GetStatements();
			List<string> statements = new List<string>();
			// The script names the database it changes, so a client runs it with none chosen.
			if (GetOption("IncludeUseDatabase", false) && WrittenProvider is IDatabaseMetadataProvider && !string.IsNullOrEmpty(WrittenProvider.SchemaName))
				statements.Add("USE " + Generator.QuoteIdentifier(WrittenProvider.SchemaName));
			statements.AddRange(Generator.GetScriptHeader(disableForeignKeys));
			statements.AddRange(GetCustomScript("Before"));
			statements.AddRange(body);
			statements.AddRange(GetCustomScript("After"));
			statements.AddRange(Generator.GetScriptFooter(disableForeignKeys));
			return new SynchronizationScript(statements, Generator.FormatScript(statements)) { IsEmpty = body.Count == 0 };
		}

		/// <summary>
		/// Writes the script and sends it where the options say; returns it.
		/// </summary>
		public SynchronizationScript Synchronize()
		{
			SynchronizationScript script = GenerateScript();
			SynchronizeType type = GetOption("SynchronizeType", SynchronizeType.SaveToFile);
			string fileName = GetSynchronizationFileName();
			switch (type)
			{
				case SynchronizeType.ExecuteAgainstServer when TargetProvider is IScriptFolderMetadataProvider folder:
					UpdateFolder(folder);
					break;
				case SynchronizeType.ExecuteAgainstServer:
					IDatabaseMetadataProvider target = WrittenProvider as IDatabaseMetadataProvider;
					if (target == null)
						throw new InvalidOperationException("Only a database target can run the synchronization script.");
					int executed = 0;
					RaiseEvent(OperationProgress, this, new ComparisonProgressEventArgs(0) { ObjectsCount = script.Statements.Count });
					foreach (string statement in script.Statements)
					{
						if (CancelRequested)
							return script;
						try
						{
							target.Execute(new[] { statement });
						}
						catch (Exception exception)
						{
							ErrorCount++;
							RaiseEvent(Error, this, new ComparisonErrorEventArgs(exception));
							throw;
						}
						RaiseEvent(Progress, this, new ProgressEventArgs(100.0 * ++executed / script.Statements.Count));
					}
					break;
				case SynchronizeType.SaveToFile:
				case SynchronizeType.OpenScriptInEditor:
					if (string.IsNullOrEmpty(fileName))
						throw new InvalidOperationException("No file is named for the synchronization script.");
					File.WriteAllText(fileName, script.Text, new UTF8Encoding(false));
					break;
			}
			RaiseEvent(Output, this, new OutputMessageEventArgs(OutputMessageType.Message, type == SynchronizeType.ExecuteAgainstServer ? "Script executed on the target" : "Script saved to " + fileName));
			return script;
		}

		/// <summary>
		/// Makes a scripts folder target like the source.
		/// </summary>
		protected virtual void UpdateFolder(IScriptFolderMetadataProvider folder)
		{
			throw new NotSupportedException("A scripts folder cannot be the target of this synchronization.");
		}

		protected override void DoWork()
		{
			if (syncPlan != null)
				FillSyncPlan();
			else
				Synchronize();
		}

		public override void Dispose()
		{
			ComparisonResult = null;
		}

		/// <summary>
		/// The name of the document the synchronization runs for, without its extension.
		/// </summary>
		public string DocumentBaseName { get; set; }

		/// <summary>
		/// The file the script goes to when the options name none (the output page shows it).
		/// </summary>
		public string DefaultSynchronizationFilePath { get; set; }

		/// <summary>
		/// Works the warnings out again for the objects and options as they are now: each taken object that cannot go
		/// into a script is one.
		/// </summary>
		public void RefreshWarnings()
		{
			Warnings.Clear();
			if (ComparisonResult == null)
				return;
			foreach (TComparisonObject obj in ComparisonObjects.Where(o => o.IncludeInScript && !o.CanIncludeInScript))
				Warnings.Add(obj.GetObjectFullName() + ": " + CompareUtils.GetComparisonStateName(obj.State));
		}

		private IList<Tuple<string, int, IList<string>>> syncPlan;

		/// <summary>
		/// The next run writes its actions into the plan (a group a kind of statement: its name, its image index and its
		/// statements) instead of sending the script anywhere.
		/// </summary>
		public void InitializeSyncPlan(IList<Tuple<string, int, IList<string>>> plan)
		{
			syncPlan = plan;
		}

		private void FillSyncPlan()
		{
			IList<Tuple<string, int, IList<string>>> plan = syncPlan;
			syncPlan = null;
			foreach (IGrouping<string, string> group in GetStatements().GroupBy(s => s.TrimStart().Split(' ', '\n', '\t')[0].ToUpperInvariant()))
			{
				if (CancelRequested)
					return;
				string name = System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(group.Key.ToLowerInvariant());
				plan.Add(Tuple.Create(name, plan.Count, (IList<string>)group.ToList()));
			}
		}

		/// <summary>
		/// The options the synchronization keeps, made from those it is given.
		/// </summary>
		protected virtual IOptionGroup PrepareOptions(IOptionGroup options)
		{
			return options;
		}

		/// <summary>
		/// The user's script to run before or after (when) the synchronization's statements, as the options name it
		/// (ExecuteCustomScriptType{when}: the text given in EmbeddedScript{when} or the file ExternalScript{when} names,
		/// after a USE of the target's database with IncludeStatementUSE{when}); none when the options hold none.
		/// </summary>
		private IEnumerable<string> GetCustomScript(string when)
		{
			ExecuteCustomScriptType type = GetOption("ExecuteCustomScriptType" + when, ExecuteCustomScriptType.None);
			if ((type & ExecuteCustomScriptType.Predefined) == 0)
				yield break;
			string text;
			if ((type & ExecuteCustomScriptType.UseExternalScript) != 0)
			{
				string file = GetOption("ExternalScript" + when, string.Empty);
				text = string.IsNullOrEmpty(file) ? null : File.ReadAllText(file);
				if (!string.IsNullOrWhiteSpace(text) && GetOption("IncludeStatementUSE" + when, false) && !string.IsNullOrEmpty(WrittenProvider?.SchemaName))
					yield return "USE " + Generator.QuoteIdentifier(WrittenProvider.SchemaName);
			}
			else
			{
				text = GetOption("EmbeddedScript" + when, string.Empty);
			}
			if (!string.IsNullOrWhiteSpace(text))
				yield return text.Trim();
		}

		/// <summary>
		/// The side the script changes: the target, or the source when the document swapped the sides' roles.
		/// </summary>
		protected IMetadataProvider WrittenProvider
		{
			get { return SourceToTargetDirection ? TargetProvider : SourceProvider; }
		}
	}
}
