using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The synchronization of one comparison's result: the objects marked IncludeInScript go into a
	/// script through the server type's generator; the options' SynchronizeType runs it on the target
	/// (ExecuteAgainstServer) or writes it to SynchronizationFileName (SaveToFile).
	/// </summary>
	public abstract class DatabaseSynchronization<TComparisonObject> : IStorageSynchronization where TComparisonObject : class, IComparisonObject
	{
		private volatile bool cancelRequested;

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

		public List<string> Warnings { get; } = new List<string>();

		public bool IsDone { get; private set; }

		public bool CancelRequested
		{
			get { return cancelRequested; }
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
			Options = options ?? CreateDefaultOptions();
			SourceProvider = sourceProvider;
			TargetProvider = targetProvider;
			IsDone = false;
			cancelRequested = false;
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
			statements.AddRange(Generator.GetScriptHeader(disableForeignKeys));
			statements.AddRange(body);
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
			switch (type)
			{
				case SynchronizeType.ExecuteAgainstServer when TargetProvider is IScriptFolderMetadataProvider folder:
					UpdateFolder(folder);
					break;
				case SynchronizeType.ExecuteAgainstServer:
					IDatabaseMetadataProvider target = TargetProvider as IDatabaseMetadataProvider;
					if (target == null)
						throw new InvalidOperationException("Only a database target can run the synchronization script.");
					foreach (string statement in script.Statements)
					{
						if (cancelRequested)
							return script;
						target.Execute(new[] { statement });
					}
					break;
				case SynchronizeType.SaveToFile:
					string fileName = GetOption("SynchronizationFileName", string.Empty);
					if (string.IsNullOrEmpty(fileName))
						throw new InvalidOperationException("No file is named for the synchronization script.");
					File.WriteAllText(fileName, script.Text, new UTF8Encoding(false));
					break;
			}
			IsDone = true;
			return script;
		}

		/// <summary>
		/// Makes a scripts folder target like the source.
		/// </summary>
		protected virtual void UpdateFolder(IScriptFolderMetadataProvider folder)
		{
			throw new NotSupportedException("A scripts folder cannot be the target of this synchronization.");
		}

		public void Cancel()
		{
			cancelRequested = true;
		}

		public void Dispose()
		{
			ComparisonResult = null;
		}
	}
}
