using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml;
using Devart.Shell;
using Devart.Shell.Common.AsyncOperation;
using Devart.ComponentModel.Runtime;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A comparison of two storages. Start reads both sides and matches them into the Result; Done
	/// follows every run (its sender the ComparisonOperation that ran), Error and Failed one that failed.
	/// Start(type, wait) runs it as a ComparisonOperation: on a worker thread, or on the caller's with wait.
	/// </summary>
	public abstract partial class DatabaseComparison : IStorageComparison
	{
		private volatile bool cancelRequested;
		private volatile bool isRunning;

		protected DatabaseComparison(IIocContainer container)
		{
			Container = container;
			// A new comparison has its default options, which the wizards show and change.
			Options = CreateDefaultOptions();
		}

		public event EventHandler<AsyncOperationEventArgs> Done;

		public event EventHandler<AsyncExceptionEventArgs> Failed;

		public event EventHandler<ComparisonErrorEventArgs> Error;

		public event EventHandler<ProgressEventArgs> Progress;

		public event EventHandler<OutputMessageEventArgs> Output;

		public event EventHandler<ComparisonProgressEventArgs> OperationProgress;

		public event EventHandler SourceStorageChanged;

		public event EventHandler TargetStorageChanged;

		/// <summary>
		/// The comparison service's container this comparison came from; it makes the metadata
		/// providers of a loaded document.
		/// </summary>
		public IIocContainer Container { get; }

		private IMetadataProvider sourceProvider;
		private IMetadataProvider targetProvider;

		public IMetadataProvider SourceProvider
		{
			get { return sourceProvider; }
			set
			{
				sourceProvider = value;
				SourceStorageChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public IMetadataProvider TargetProvider
		{
			get { return targetProvider; }
			set
			{
				targetProvider = value;
				TargetStorageChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public IOptionGroup Options { get; set; }

		public IErrorProvider ErrorProvider { get; set; }

		public bool UpdateStatusBar { get; set; } = true;

		public IComparisonResult Result { get; protected set; }

		/// <summary>
		/// False keeps the events of the runs (Done, Failed, Progress, Output) silent.
		/// </summary>
		public bool RaiseEvents { get; set; } = true;

		/// <summary>
		/// The document the comparison belongs to, named in its output.
		/// </summary>
		public string Moniker { get; set; }

		/// <summary>
		/// The report of the last run the document started; null until one starts.
		/// </summary>
		public Devart.SytaTor.Utils.Report.ReportBuilder ReportBuilder { get; set; }

		/// <summary>
		/// True while the source is compared into the target; false when the document swapped the sides' roles.
		/// </summary>
		public bool SourceToTargetDirection { get; set; } = true;

		public ComparisonProviderSpecifics ProviderSpecifics { get; set; } = new ComparisonProviderSpecifics();

		public ComparisonStatusBarProvider StatusBarProvider { get; set; }

		public ComparisonMapper Mapper { get; } = new ComparisonMapper();

		/// <summary>
		/// Whether the comparison can run: both sides named, and a scripts folder side names its folder. The description
		/// of an error says what is missing.
		/// </summary>
		public Devart.ComponentModel.Runtime.Result ValidateMetadataProviders()
		{
			if (SourceProvider == null || TargetProvider == null)
				return new Devart.ComponentModel.Runtime.Result(Devart.ComponentModel.Runtime.Severity.Error, "The comparison needs a source and a target.");
			foreach (IMetadataProvider provider in new[] { SourceProvider, TargetProvider })
			{
				if (provider is IScriptFolderMetadataProvider folder && string.IsNullOrEmpty(folder.FolderPath))
					return new Devart.ComponentModel.Runtime.Result(Devart.ComponentModel.Runtime.Severity.Error, "The scripts folder is not named.");
			}
			return new Devart.ComponentModel.Runtime.Result(Devart.ComponentModel.Runtime.Severity.Success, string.Empty);
		}

		/// <summary>
		/// Whether the comparison's settings let it run (the sides valid); the options it lacked take their defaults.
		/// </summary>
		public bool CheckProperties()
		{
			if (Options == null)
				Options = CreateDefaultOptions();
			return ValidateMetadataProviders().Severity.IsOK();
		}

		/// <summary>
		/// The operation of the last run started; null before the first.
		/// </summary>
		public ComparisonOperation CurrentOperation { get; private set; }

		public bool IsRunning
		{
			get { return isRunning; }
		}

		public bool IsCancelRequested
		{
			get { return cancelRequested; }
		}

		public virtual string[] SupportedObjectTypes
		{
			get { return new[] { "Table", "View", "Procedure", "Function", "Trigger", "Event" }; }
		}

		/// <summary>
		/// Runs the comparison on the calling thread. A failure is raised through Error and Failed and thrown.
		/// </summary>
		public void Start()
		{
			ComparisonOperation operation = Start(ComparisonOperationType.Compare, true);
			if (operation.Exception != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(operation.Exception).Throw();
		}

		/// <summary>
		/// Starts a run of the given kind as an operation: with wait on the calling thread (returning once it is over),
		/// else on a worker thread. The events come from the operation.
		/// </summary>
		public ComparisonOperation Start(ComparisonOperationType operationType, bool wait)
		{
			if (SourceProvider == null || TargetProvider == null)
				throw new InvalidOperationException("The comparison needs a source and a target.");
			if (isRunning)
				throw new InvalidOperationException("The comparison is already running.");
			if (Options == null)
				Options = CreateDefaultOptions();
			cancelRequested = false;
			isRunning = true;
			ComparisonOperation operation = new ComparisonOperation(this, operationType) { RaiseEvents = RaiseEvents };
			CurrentOperation = operation;
			if (wait)
				operation.Invoke();
			else
				operation.Start(false);
			return operation;
		}

		public Task StartAsync()
		{
			return Task.Run(new Action(Start));
		}

		/// <summary>
		/// The work of a run (on the operation's thread): both sides are opened and matched into the Result.
		/// </summary>
		internal void Run(ComparisonOperation operation)
		{
			try
			{
				OnOperationProgress(operation, new ComparisonProgressEventArgs(-1));
				OnProgress(operation, new ProgressEventArgs(0));
				SourceProvider.Open();
				TargetProvider.Open();
				IList<IComparisonObject> objects = Compare();
				if (cancelRequested)
					return;
				Result = new ComparisonResult(objects);
				OnProgress(operation, new ProgressEventArgs(100));
			}
			catch (Exception exception)
			{
				if (Error != null && RaiseEvents)
					ServiceManager.SyncInvoke.Invoke(Error, new object[] { this, new ComparisonErrorEventArgs(exception) });
				throw;
			}
			finally
			{
				isRunning = false;
			}
		}

		internal void OnFailed(ComparisonOperation operation, AsyncExceptionEventArgs e)
		{
			Raise(Failed, operation, e);
		}

		internal void OnDone(ComparisonOperation operation, AsyncOperationEventArgs e)
		{
			isRunning = false;
			Raise(Done, operation, e);
		}

		protected void OnProgress(object sender, ProgressEventArgs e)
		{
			Raise(Progress, sender, e);
		}

		protected void OnOutput(object sender, OutputMessageEventArgs e)
		{
			Raise(Output, sender, e);
		}

		protected void OnOperationProgress(object sender, ComparisonProgressEventArgs e)
		{
			Raise(OperationProgress, sender, e);
		}

		private void Raise<TArgs>(EventHandler<TArgs> handler, object sender, TArgs args)
		{
			if (handler != null && RaiseEvents)
				ServiceManager.SyncInvoke.Invoke(handler, new object[] { sender, args });
		}

		public void Cancel()
		{
			cancelRequested = true;
			CurrentOperation?.Cancel();
		}

		protected abstract IList<IComparisonObject> Compare();

		protected abstract IOptionGroup CreateDefaultOptions();

		public abstract CompareSerializer CreateSerializer();

		public void SaveToXml(XmlWriter writer)
		{
			CreateSerializer().Serialize(writer, this);
		}

		/// <summary>
		/// Saves the comparison with the synchronization issues to keep (none when null).
		/// </summary>
		public void SaveToXml(XmlWriter writer, IEnumerable<string> issues)
		{
			CreateSerializer().Serialize(writer, this, issues);
		}

		public void LoadFromXml(XmlReader reader)
		{
			CreateSerializer().Deserialize(reader, new CompareSerializationSettings(this));
		}

		/// <summary>
		/// After a document is loaded: the states of the objects the saved document left out of the
		/// script (by full name), to apply to the next result.
		/// </summary>
		public ICollection<string> ExcludedObjects { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		protected void ApplyExcludedObjects(IEnumerable<IComparisonObject> objects)
		{
			foreach (IComparisonObject obj in objects)
			{
				if (ExcludedObjects.Contains(obj.GetObjectFullName()))
					obj.IncludeInScript = false;
			}
			ExcludedObjects.Clear();
		}

		public void Dispose()
		{
			Result = null;
			Done = null;
			Failed = null;
			Error = null;
			Progress = null;
			Output = null;
			OperationProgress = null;
		}
	}
}
