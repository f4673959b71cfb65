/*
 * Loads database objects from the live database, the linked source folder and, for the
 * database-folder SCM type, a separate database folder into repositories stored on the shared
 * Context. For each one it also builds a table dictionary and a static-data list. When objects are
 * located in a repository, it instead builds a single database object and hands it to whoever
 * awaits GetRepositoryDatabaseAsync, which must therefore be called before RunAsync. Each scan
 * step follows the same pattern: reset its own error target, dispose the previous repository,
 * create and fill a new one, then throw if errors or cancellation were recorded. On any failure
 * the step disposes and nulls its repository before rethrowing. The work runs on a thread-pool
 * thread through Task.Run, and the scans run one after another, so an exception in one stops the
 * later ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.Repository;
using Devart.SytaTor.Data.Interfaces;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.SourceControl;
using Devart.Shell;
using Devart.Shell.Core.Extensions;
using Devart.Shell.UI.Status;

namespace Devart.SytaTor.SourceControl
{
  internal class ScanTask : SourceControlTask
  {
    /// <summary>
    /// Progress sinks that discard all messages; each one exists only to carry the cancellation
    /// token into its repository's Fill call.
    /// </summary>
    private readonly ScanTask.NullProgress RepositoryProgress;
    private readonly ScanTask.NullProgress LinkRepositoryProgress;
    private readonly ScanTask.NullProgress StaticDataRepositoryProgress;
    /// <summary>
    /// Each source has its own error target, so errors collected while scanning one source never
    /// count against another. Only this one has UseErrorMoniker turned off.
    /// </summary>
    private readonly SourceControlErrorTarget RepositoryErrorTarget;
    private readonly SourceControlErrorTarget LinkRepositoryErrorTarget;
    private readonly SourceControlErrorTarget StaticDataRepositoryErrorTarget;
    /// <summary>
    /// Created by GetRepositoryDatabaseAsync, then completed and cleared by RequestDatabase, so
    /// each request is answered at most once.
    /// </summary>
    private TaskCompletionSource<IDatabase> _taskCompletionSource;
    private SCMType _scmType;

    public ScanTask(ILoggerTarget logger, IProgressBar progressBar) : base(logger, progressBar)
    {
      this.RepositoryProgress = new ScanTask.NullProgress();
      this.LinkRepositoryProgress = new ScanTask.NullProgress();
      this.StaticDataRepositoryProgress = new ScanTask.NullProgress();
      this.RepositoryErrorTarget = this.Context.Container.Resolve<SourceControlErrorTarget>();
      this.RepositoryErrorTarget.UseErrorMoniker = false;
      this.LinkRepositoryErrorTarget = this.Context.Container.Resolve<SourceControlErrorTarget>();
      this.StaticDataRepositoryErrorTarget = this.Context.Container.Resolve<SourceControlErrorTarget>();
    }

    public SCMType ScmType
    {
      get => this._scmType;
      set => this._scmType = value;
    }

    /// <summary>
    /// Each call replaces any earlier source, and only the task returned by the most recent call
    /// receives the database.
    /// </summary>
    internal Task<IDatabase> GetRepositoryDatabaseAsync()
    {
      this._taskCompletionSource = new TaskCompletionSource<IDatabase>();
      return this._taskCompletionSource.Task;
    }

    protected override Task RunAsync(CancellationToken cancellationToken)
    {
      return Task.Run((Action) (() =>
      {
        IDataConnectionSupport database = this.DatabaseConnectivityProvider.Database;
        if (this.SourceControlModel.ObjectsLocationType == ConnectionType.Repository)
          this.RequestDatabase(database);
        else
        {
          // Scanning the database also rewrites Link.LinkedData, keeping only tables that still
          // exist in the database.
          this.ScanDatabase(database, cancellationToken);
          this.ScanRepository(database, this.Context.Database.CollationName, cancellationToken);
          if (this.ScmType == SCMType.DatabaseFolder)
            this.ScanDatabaseFolder(database, this.Context.Database.CollationName, cancellationToken);
        }
      }));
    }

    private void RequestDatabase(IDataConnectionSupport conn)
    {
      try
      {
        IDbObjectManager manager = this.Context.Container.Resolve<IDbObjectCache>().GetManager(conn);
        string input = this.Context.ObjectIdentityProvider.Validate(this.SourceControlModel.Link.Database, ValidateOptions.Database, (IServerInformation) null);
        // The created object is cast to IDatabase and delivered to the awaiting caller instead of
        // being returned.
        this._taskCompletionSource.SetResult((IDatabase) manager.CreateObjectByType(input, false, true, true, "Database"));
      }
      catch (Exception ex)
      {
        // The real error reaches the awaiter of GetRepositoryDatabaseAsync, while the task itself
        // ends as cancelled instead of reporting the error a second time.
        this._taskCompletionSource.SetException(ex);
        throw new OperationCanceledException();
      }
      finally
      {
        // Clearing the source means a later run in repository mode needs a new
        // GetRepositoryDatabaseAsync call.
        this._taskCompletionSource = (TaskCompletionSource<IDatabase>) null;
      }
    }

    private void ScanRepository(
      IDataConnectionSupport conn,
      string collation,
      CancellationToken cancellationToken)
    {
      try
      {
        this.StaticDataRepositoryProgress.CancellationToken = cancellationToken;
        this.ResetError((SourceControlErrorTarget) this.StaticDataRepositoryErrorTarget, cancellationToken);
        this.Context.SourceFolderRepository?.TryDispose();
        // The folder read here is chosen by CreateSourceFolderRepository from ScmType, while
        // StaticData.xml is always read from the link's source folder.
        this.Context.SourceFolderRepository = this.CreateSourceFolderRepository(this.Context.Container, conn, collation, this.ScmType, (SourceControlErrorTarget) this.StaticDataRepositoryErrorTarget);
        this.Context.SourceFolderRepository.Fill(this.StaticDataRepositoryProgress);
        // Fill reports problems through the error target, so this check is what turns collected
        // errors into an OperationErrorException.
        this.ThrowIfHasErrors((SourceControlErrorTarget) this.StaticDataRepositoryErrorTarget, cancellationToken);
        this.Context.ObjectsSourceFolderDictionary = this.CreateDictionary((IEnumerable<IDbObject>) this.Context.SourceFolderRepository.DbObjects);
        IEnumerable<string> objects = StaticDataListSerializationModel.DeserializeLinkList(System.IO.Path.Combine(this.SourceControlModel.Link.SourceFolderPath, "StaticData.xml"), this.Context.ObjectIdentityProvider, false);
        // Keeps only the entries listed in StaticData.xml that name a table actually found in the
        // folder.
        this.Context.StaticDataObjectsSourceFolder = this.GetFilteredStaticData((IEnumerable<string>) objects, this.Context.SourceFolderRepository.DbObjects);
        SourceControlModel.LinkedData = null;
        cancellationToken.ThrowIfCancellationRequested();
        this.ThrowIfHasErrors((SourceControlErrorTarget) this.StaticDataRepositoryErrorTarget, cancellationToken);
      }
      catch (Exception ex)
      {
        // This runs for any exception, including cancellation, so Context never keeps a partly
        // filled repository.
        this.Context.SourceFolderRepository?.TryDispose();
        this.Context.SourceFolderRepository = (ISourceControlRepository) null;
        throw;
      }
    }

    private void ScanDatabaseFolder(
      IDataConnectionSupport conn,
      string collation,
      CancellationToken cancellationToken)
    {
      try
      {
        this.LinkRepositoryProgress.CancellationToken = cancellationToken;
        this.ResetError((SourceControlErrorTarget) this.LinkRepositoryErrorTarget, cancellationToken);
        this.Context.DatabaseFolderRepository?.TryDispose();
        this.Context.DatabaseFolderRepository = this.CreateSourceFolderRepository(this.Context.Container, conn, collation, this.ScmType, (SourceControlErrorTarget) this.LinkRepositoryErrorTarget);
        this.Context.DatabaseFolderRepository.Fill(this.LinkRepositoryProgress);
        this.ThrowIfHasErrors((SourceControlErrorTarget) this.LinkRepositoryErrorTarget, cancellationToken);
        this.Context.ObjectsDatabaseFolderDictionary = this.CreateDictionary((IEnumerable<IDbObject>) this.Context.DatabaseFolderRepository.DbObjects);
        // Unlike ScanRepository, this step reads StaticData.xml from the options' database-folder
        // path.
        IEnumerable<string> objects = StaticDataListSerializationModel.DeserializeLinkList(System.IO.Path.Combine(this.SourceControlModel.Options.DatabaseFolderPath, "StaticData.xml"), this.Context.ObjectIdentityProvider, false);
        this.Context.StaticDataObjectsDatabaseFolder = this.GetFilteredStaticData((IEnumerable<string>) objects, this.Context.DatabaseFolderRepository.DbObjects);
        SourceControlModel.DatabaseFolderData = null;
        cancellationToken.ThrowIfCancellationRequested();
        this.ThrowIfHasErrors((SourceControlErrorTarget) this.LinkRepositoryErrorTarget, cancellationToken);
      }
      catch (Exception ex)
      {
        this.Context.DatabaseFolderRepository?.TryDispose();
        this.Context.DatabaseFolderRepository = (ISourceControlRepository) null;
        throw;
      }
    }

    private void ScanDatabase(IDataConnectionSupport conn, CancellationToken cancellationToken)
    {
      try
      {
        this.RepositoryProgress.CancellationToken = cancellationToken;
        this.ResetError((SourceControlErrorTarget) this.RepositoryErrorTarget, cancellationToken);
        this.Context.DatabaseRepository?.TryDispose();
        this.Context.DatabaseRepository = this.CreateDatabaseRepository(this.Context.Container, conn, (SourceControlErrorTarget) this.RepositoryErrorTarget);
        this.Context.DatabaseRepository.Fill(this.RepositoryProgress);
        this.ThrowIfHasErrors((SourceControlErrorTarget) this.RepositoryErrorTarget, cancellationToken);
        // Filters the link's static-data list against tables present in the database and writes
        // the result back. For example, linked {A, B} against tables {A, C} leaves {A}.
        this.Context.StaticDataObjectsDatabase = this.GetFilteredStaticData((IEnumerable<string>) SourceControlModel.Link.LinkedData, this.Context.DatabaseRepository.DbObjects);
        SourceControlModel.Link.LinkedData = this.Context.StaticDataObjectsDatabase;
        ((SourceControlService) ServiceManager.Container.Resolve<ISourceControlService>()).ClearCache();
        this.ThrowIfHasErrors((SourceControlErrorTarget) this.RepositoryErrorTarget, cancellationToken);
        this.Context.ObjectsDatabaseDictionary = this.CreateDictionary((IEnumerable<IDbObject>) this.Context.DatabaseRepository.DbObjects);
        SourceControlModel.DatabaseData = null;
        cancellationToken.ThrowIfCancellationRequested();
        this.ThrowIfHasErrors((SourceControlErrorTarget) this.RepositoryErrorTarget, cancellationToken);
      }
      catch (Exception ex)
      {
        this.Context.DatabaseRepository?.TryDispose();
        this.Context.DatabaseRepository = (ISourceControlRepository) null;
        throw;
      }
    }

    /// <summary>
    /// Keys tables by identity and skips user table types. ToDictionary throws ArgumentException on
    /// a duplicate key, which the catch turns into a more descriptive error.
    /// </summary>
    private Dictionary<string, IDbTable> CreateDictionary(IEnumerable<IDbObject> source)
    {
      try
      {
        return source.OfType<IDbTable>().Where<IDbTable>((Func<IDbTable, bool>) (o => o.ObjectType != "UserTableType")).ToDictionary<IDbTable, string>(new Func<IDbTable, string>(this.GetObjectIdentity));
      }
      catch (ArgumentException ex)
      {
        // Regroups every object whose ObjectType is "Table" by the same identity, keeping only
        // groups with more than one member.
        IEnumerable<IGrouping<string, IDbObject>> source1 = source.Where<IDbObject>((Func<IDbObject, bool>) (o => o.ObjectType == "Table")).GroupBy<IDbObject, string>(new Func<IDbObject, string>(this.GetObjectIdentity)).Where<IGrouping<string, IDbObject>>((Func<IGrouping<string, IDbObject>, bool>) (g => g.Count<IDbObject>() > 1));
        // If the clash is not among "Table" objects, for example a null key or a duplicate of
        // another table kind, the original exception is rethrown unchanged.
        if (source1.Count<IGrouping<string, IDbObject>>() < 1)
          throw;
        else
        {
          StringBuilder stringBuilder = new StringBuilder("Found duplicates: ").AppendLine();
          // Only the first duplicate group is described, with each object's type, schema, name,
          // identity and location moniker.
          foreach (IDbObject o in source1.First<IGrouping<string, IDbObject>>())
            stringBuilder.Append("object: " + o.GetType().Name + ", Schema: " + o.SchemaName + ", Name: " + o.Name).Append(", identity: " + o.GetIdentity(this.Context.ObjectIdentityProvider)).Append(", location: " + o.ModelInfo?.Location?.Moniker).AppendLine();
          throw new ArgumentException(stringBuilder.ToString(), (Exception) ex);
        }
      }
    }

    private IList<string> GetFilteredStaticData(
      IEnumerable<string> linkedData,
      IEnumerable<IDbObject> sourceScanned)
    {
      // Table names are produced by the schema-object-name converter rather than the identity
      // provider used for the dictionaries.
      IEnumerable<string> second = sourceScanned.Where<IDbObject>((Func<IDbObject, bool>) (o => o.ObjectType == "Table")).Select<IDbObject, string>(new Func<IDbObject, string>(this.GetSchemaObjectName));
      // Intersect yields distinct entries in the order they appear in linkedData. For example,
      // linked {B, A, B} against tables {A, B} gives {B, A}.
      return (IList<string>) linkedData.Intersect<string>(second).ToList<string>();
    }

    /// <summary>
    /// Each error target is reused across runs, so the error provider and token are reattached and
    /// old errors cleared before every scan.
    /// </summary>
    private void ResetError(SourceControlErrorTarget errorTarget, CancellationToken cancellationToken)
    {
      errorTarget.ErrorProvider = this.Context.ErrorProvider;
      errorTarget.CancellationToken = cancellationToken;
      errorTarget.ResetErrors();
    }

    private void ThrowIfHasErrors(SourceControlErrorTarget errorTarget, CancellationToken cancellationToken)
    {
      // Checking cancellation first means a cancelled scan surfaces as OperationCanceledException
      // even when errors were also recorded.
      cancellationToken.ThrowIfCancellationRequested();
      if (errorTarget.HasErrors)
        throw new OperationErrorException();
    }

    /// <summary>
    /// Builds a repository that reads the linked database over the server connection with
    /// dependency detection off. Errors go to the given target, and the server mapper uses the
    /// reader provider named "SourceControlServerReaderProvider".
    /// </summary>
    private ISourceControlRepository CreateDatabaseRepository(
      IIocContainer iocContainer,
      IDataConnectionSupport connectivity,
      SourceControlErrorTarget errorTarget)
    {
      IDbObjectSourceConnection requiredService = this.Context.Container.Resolve<IDbObjectSourceConnection>("Server", (object) connectivity, (object) this.SourceControlModel.Link.Database);
      RepositoryOptions repositoryOptions = new RepositoryOptions(requiredService)
      {
        DetectDependencies = false,
        ErrorHandler = (ICategorizedErrorHandler) errorTarget
      };
      IObjectRepository requiredService1 = iocContainer.Resolve<IObjectRepository>((object) repositoryOptions);
      IServerObjectMapper requiredService2 = iocContainer.Resolve<IServerObjectMapper>((object) requiredService);
      requiredService2.ReaderProvider = iocContainer.Resolve<IServerReaderProvider>("SourceControlServerReaderProvider");
      requiredService1.AddMapper((IObjectMapper) requiredService2);
      return iocContainer.Resolve<ISourceControlRepository>((object) requiredService1, (object) connectivity, (object) connectivity.ServerInformation, (object) this.Context.Database);
    }

    private ISourceControlRepository CreateSourceFolderRepository(
      IIocContainer iocContainer,
      IDataConnectionSupport connectivity,
      string collation,
      SCMType scmType,
      SourceControlErrorTarget errorTarget)
    {
      // With the database-folder SCM type, both folder scans read the options' database-folder
      // path; otherwise the link's source folder is used.
      string path2 = scmType == SCMType.DatabaseFolder ? this.SourceControlModel.Options.DatabaseFolderPath : this.SourceControlModel.Link.SourceFolderPath;
      // Script files in the folder are selected with the shared script-folder filter.
      IDbObjectSourceConnection requiredService = this.Context.Container.Resolve<IDbObjectSourceConnection>("Folder", (object) new DirectoryInfo(path2), (object) Devart.SytaTor.Compare.ScriptFolderUtils.ScriptFolderFilter);
      this.SetConnectionOptions(iocContainer, (IDbObjectSourceConnection) requiredService, connectivity, this.SourceControlModel.Link.Database);
      RepositoryOptions repositoryOptions = new RepositoryOptions(requiredService)
      {
        DetectDependencies = false,
        ErrorHandler = (ICategorizedErrorHandler) errorTarget,
        DatabaseCollation = collation
      };
      IObjectRepository requiredService1 = iocContainer.Resolve<IObjectRepository>((object) repositoryOptions);
      requiredService1.AddMapper(iocContainer.Resolve<IObjectMapper>("Folder", (object) requiredService));
      return iocContainer.Resolve<ISourceControlRepository>((object) requiredService1, (object) connectivity, (object) connectivity.ServerInformation, (object) this.Context.Database);
    }

    /// <summary>
    /// Makes folder scripts parse as if run against the linked database on the connected server. It
    /// sets default owners for database and, when supported, schema; an initial server model
    /// carrying the context collation; and a script state whose ANSI-quotes setting is true only
    /// when the server supports the property and it is set.
    /// </summary>
    private void SetConnectionOptions(
      IIocContainer container,
      IDbObjectSourceConnection folderConnection,
      IDataConnectionSupport connectivity,
      string database)
    {
      folderConnection.ServerInformation = connectivity.ServerInformation;
      folderConnection.DefaultOwners.Add(DbObjectType.Database, database);
      if (connectivity.ServerInformation.IsPropertySupported("DefaultSchema"))
        folderConnection.DefaultOwners.Add(DbObjectType.Schema, (string) connectivity.ServerInformation.GetProperty("DefaultSchema"));
      ServerModel serverModel = (ServerModel) container.Resolve<IServerReaderProvider>("ServerReaderProvider").GetServerModel((ILocation) null);
      // The server model takes the collation of the context database, not the collation passed to
      // the caller.
      serverModel.CollationName = this.Context.Database.CollationName;
      folderConnection.InitialServer = (IDbObjectModel) serverModel;
      bool ansiQuotes = connectivity.ServerInformation.IsPropertySupported("AnsiQuotes") && connectivity.ServerInformation.GetProperty<bool>("AnsiQuotes");
      ((IScriptSourceConnection) folderConnection).ScriptState = container.Resolve<ISqlScriptState>((object) ansiQuotes, (object) database, (object) string.Empty).AssignServerInformation(connectivity.ServerInformation);
    }

    /// <summary>
    /// Used as the ToDictionary key and yields the same identity as the IDbObject overload below,
    /// so the duplicate search groups by the same key that clashed.
    /// </summary>
    private string GetObjectIdentity(IDbTable o)
    {
      return o.GetIdentity(this.Context.ObjectIdentityProvider);
    }

    private string GetObjectIdentity(IDbObject o)
    {
      return o.GetIdentity(this.Context.ObjectIdentityProvider);
    }

    private string GetSchemaObjectName(IDbObject o)
    {
      return o.GetIdentity(this.Context.Container.Resolve<ISchemaObjectNameConverter>());
    }

    /// <summary>
    /// Satisfies IProgress without reporting anything; its values are stored but never read in the
    /// code shown.
    /// </summary>
    private class NullProgress : IProgress
    {
      public int CurrentValue { get; set; }
      public int MaxValue { get; set; }
      public int StartValue { get; set; }
      public CancellationToken CancellationToken { get; set; }

      public void FinishProgress()
      {
      }
      public void SetMessage(string message)
      {
      }
      public void SetMessage(Exception exception)
      {
      }
      public void StartProgress(string message)
      {
      }
    }
  }
}
