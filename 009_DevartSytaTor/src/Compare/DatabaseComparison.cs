using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A comparison of two storages. Start reads both sides and matches them into the Result; Done
	/// follows a run that ended, Error one that failed.
	/// </summary>
	public abstract class DatabaseComparison : IStorageComparison
	{
		private volatile bool cancelRequested;
		private volatile bool isRunning;

		protected DatabaseComparison(IIocContainer container)
		{
			Container = container;
		}

		public event EventHandler Done;

		public event EventHandler<ComparisonErrorEventArgs> Error;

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
		/// Runs the comparison on the calling thread. A failure is raised through Error and thrown.
		/// </summary>
		public void Start()
		{
			if (SourceProvider == null || TargetProvider == null)
				throw new InvalidOperationException("The comparison needs a source and a target.");
			if (Options == null)
				Options = CreateDefaultOptions();
			cancelRequested = false;
			isRunning = true;
			try
			{
				SourceProvider.Open();
				TargetProvider.Open();
				IList<IComparisonObject> objects = Compare();
				if (cancelRequested)
					return;
				Result = new ComparisonResult(objects);
			}
			catch (Exception exception)
			{
				Error?.Invoke(this, new ComparisonErrorEventArgs(exception));
				throw;
			}
			finally
			{
				isRunning = false;
			}
			Done?.Invoke(this, EventArgs.Empty);
		}

		public Task StartAsync()
		{
			return Task.Run(new Action(Start));
		}

		public void Cancel()
		{
			cancelRequested = true;
		}

		protected abstract IList<IComparisonObject> Compare();

		protected abstract IOptionGroup CreateDefaultOptions();

		public abstract CompareSerializer CreateSerializer();

		public void SaveToXml(XmlWriter writer)
		{
			CreateSerializer().Serialize(writer, this);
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
		}

		public void Dispose()
		{
			Result = null;
			Done = null;
			Error = null;
		}
	}
}
