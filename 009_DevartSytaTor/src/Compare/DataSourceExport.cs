using System;
using Devart.Shell;
using Devart.Shell.Common.AsyncOperation;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.Snapshot;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The export dialog's run: reads its source (a connection's database, a snapshot file or a scripts folder) and
	/// writes its objects into a scripts folder, one script an object (the schema synchronization the /scriptsfolder verb
	/// runs, with Options; with IncludeData a database's rows too, as /includedata writes them), or into a snapshot file (SnapshotMetadataProvider.Save). Completed follows a run that was
	/// not cancelled.
	/// </summary>
	public class DataSourceExport : AsyncOperation
	{
		private readonly DataSourceExportModel model;
		private readonly IIocContainer container;

		public DataSourceExport(DataSourceExportModel model, IIocContainer container)
		{
			this.model = model;
			this.container = container;
			Options = (IOptionGroup)container.Resolve<ISchemaComparisonOptions>();
		}

		public event EventHandler<StorageProgressEventArgs> Progress;

		public event EventHandler<AsyncOperationEventArgs> Completed;

		public event EventHandler<MessageErrorEventArgs> Error;

		/// <summary>
		/// The schema comparison options a scripts folder is written with.
		/// </summary>
		public IOptionGroup Options { get; }

		protected override void DoWork()
		{
			RaiseEvent(Progress, this, new StorageProgressEventArgs(ProcessType.CreatingSnapshot, 0));
			IMetadataProvider source = CreateSource();
			source.Open();
			if (CancelRequested)
				return;
			RaiseEvent(Progress, this, new StorageProgressEventArgs(ProcessType.SavingSnapshot, 50));
			if (model.DestinationType == StorageTypes.Snapshot)
			{
				SnapshotInfo info = new SnapshotInfo { DatabaseName = source.SchemaName, ServerVersion = source.ServerInformation?.ServerVersion, Date = DateTime.Now };
				if (source is IDatabaseMetadataProvider database)
					info.ServerName = database.ConnectionSupport.Name;
				SnapshotMetadataProvider.Save(model.DestinationPath, info, source.GetObjects());
			}
			else
			{
				WriteScriptsFolder(source);
			}
			RaiseEvent(Progress, this, new StorageProgressEventArgs(ProcessType.SavingSnapshot, 100));
		}

		/// <summary>
		/// Completed comes once the run is over (before Done), when it wrote its destination and was not cancelled.
		/// </summary>
		protected override void OnDone(AsyncOperationEventArgs e)
		{
			if (HasCompleted && !CancelRequested)
				RaiseEvent(Completed, this, new AsyncOperationEventArgs(this));
			base.OnDone(e);
		}

		private IMetadataProvider CreateSource()
		{
			switch (model.SourceType)
			{
				case StorageTypes.Database:
					return MetadataProviderFactory.CreateDatabaseProvider(container, model.Connection, model.Database);
				case StorageTypes.Snapshot:
					return new SnapshotMetadataProvider(container, model.SourcePath);
				default:
					IScriptFolderMetadataProvider folder = container.Resolve<IScriptFolderMetadataProvider>();
					folder.FolderPath = model.SourcePath;
					return folder;
			}
		}

		private void WriteScriptsFolder(IMetadataProvider source)
		{
			IScriptFolderMetadataProvider folder = container.Resolve<IScriptFolderMetadataProvider>();
			folder.FolderPath = model.DestinationPath;
			folder.SchemaName = source.SchemaName;
			folder.SetServerInformation(source.ServerInformation);

			ISchemaComparison comparison = container.Resolve<ISchemaComparison>();
			comparison.Options = Options;
			comparison.SourceProvider = source;
			comparison.TargetProvider = folder;
			comparison.Start();
			ISchemaSynchronization synchronization = container.Resolve<ISchemaSynchronization>();
			synchronization.Initialize(comparison);
			synchronization.Synchronize();
			if (model.IncludeData && source is IDatabaseMetadataProvider database)
				ConsoleMode.ScriptsFolderCommandLineProvider.WriteData(container.Resolve<IDmlGenerator>(), database, System.IO.Path.Combine(model.DestinationPath, "Data"), message => { });
		}
	}
}
