/*
 * Shows the version-control revision history of a database, or of chosen database objects, as a
 * shell document, and lets the user compare revisions. HistoryDocument registers one view, builds
 * a HistoryViewControl for it, and Initialize passes the link and objects down to
 * DatabaseHistoryView, so the view control must exist before Initialize runs. DatabaseHistoryView
 * reads the database name and collation, then fills an object repository from the linked source
 * folder on a background task and maps each object to its relative file before loading revisions
 * on the UI thread. Its grid context menu opens schema comparison documents, and errors raised
 * while loading reach the shell error list through the document.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Interfaces.Documents;
using Devart.SytaTor.Repository;
using Devart.SytaTor.SourceControl.Internal;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Document;
using Devart.Shell.Controls;
using Devart.Shell.UI.XtraBars;
using Devart.Windows.Forms.XtraBars;
using DevExpress.XtraGrid.Views.Grid;

namespace Devart.SytaTor.SourceControl
{
  /// <summary>
  /// A read-only document: it holds no savable data and acts as the error provider for the history
  /// view it hosts.
  /// </summary>
  public class HistoryDocument : Document, Devart.Shell.IErrorProvider, IIntegratedDocument
  {
    /// <summary>
    /// Set by CreateViewControl; Initialize dereferences it, so the shell must have created the
    /// view control first.
    /// </summary>
    private HistoryViewControl viewControl;
    private IDatabaseToVersionControlLink link;

    public HistoryDocument(string moniker, IDocumentData docData) : base(docData)
    {
      base.Moniker = moniker;
      base.ImageId = 2705;
      // The single "Design" view; the shell asks CreateViewControl to build its control.
      DocumentView documentView = new DocumentView((IDocument) this, "Design", string.Empty, "SourceControl", "SourceControl", -1);
      base.RegisterView((IDocumentView) documentView);
    }

    /// <summary>
    /// Reports no unsaved changes at any time, since history is only viewed.
    /// </summary>
    public override bool Modified => false;

    public IDatabaseToVersionControlLink Link
    {
      get => this.link;
      private set => this.link = value;
    }

    public override void OnClosing()
    {
      base.OnClosing();
      // Drops the errors this document added through AddError so they do not remain listed after
      // it closes.
      ServiceManager.ErrorList.RemoveErrors((IErrorProvider) this);
    }

    /// <summary>
    /// Stores the link and forwards it, with the optional object filter, to the view control.
    /// </summary>
    public void Initialize(IDatabaseToVersionControlLink link, IEnumerable<IDbObject> historyObjects)
    {
      this.Link = link;
      this.viewControl.LoadHistory(link, historyObjects);
    }

    public override IDocumentViewControl CreateViewControl(IDocumentView view)
    {
      DocumentView documentView = (DocumentView) view;
      this.viewControl = new HistoryViewControl(view) { Padding = new Padding(8) };
      documentView.Control = (IDocumentViewControl) this.viewControl;
      return this.viewControl;
    }

    public Devart.Shell.IError AddError(
      ErrorCategory category,
      string description,
      string moniker,
      object value)
    {
      // The error is tied to this document's moniker, and value must be a TextSpan, because the
      // cast throws for any other type.
      Devart.Shell.Common.Error e = new Devart.Shell.Common.Error((IErrorProvider) this, category, description, this.Moniker, (TextSpan) value);
      ServiceManager.ErrorList.Add((Devart.Shell.IError) e);
      System.ComponentModel.ISynchronizeInvoke syncInvoke = ServiceManager.SyncInvoke;
      Action action = (Action) (() => ServiceManager.ErrorList.Window.Show());
      // The error list window must be shown on the UI thread; BeginInvoke followed at once by
      // EndInvoke makes a background caller wait until the window has been shown.
      if (syncInvoke.InvokeRequired)
      {
        IAsyncResult result = syncInvoke.BeginInvoke((Delegate) action, (object[]) null);
        syncInvoke.EndInvoke(result);
      }
      else
        action();
      return (Devart.Shell.IError) e;
    }

    /// <summary>
    /// History errors have no source location, so navigation is turned off and the navigation and
    /// removal hooks do nothing.
    /// </summary>
    public bool CanNavigate(Devart.Shell.IError error) => false;

    public void NavigateToError(Devart.Shell.IError error)
    {
    }

    public void OnRemoveError(Devart.Shell.IError error)
    {
    }

    /// <summary>
    /// Fills the document area with a DatabaseHistoryView and forwards shortcut context, command
    /// status and command calls to it.
    /// </summary>
    private class HistoryViewControl : ToolWindowControl, IDocumentViewControl, IDisposable
    {
      private readonly IDocumentView documentView;
      private readonly DatabaseHistoryView historyView = new DatabaseHistoryView();

      public HistoryViewControl(IDocumentView documentView)
      {
        this.documentView = documentView;
        ((Control) this.historyView).Dock = DockStyle.Fill;
        this.Controls.Add((Control) this.historyView);
        this.HelpKeyword = HelpKeywords.History;
      }

      public void LoadHistory(IDatabaseToVersionControlLink link, IEnumerable<IDbObject> historyObjects)
      {
        this.historyView.LoadHistory(link, historyObjects);
        // Passing the owning document as error provider routes errors from the history view into
        // AddError.
        this.historyView.SetErrorProvider((IErrorProvider) this.DocumentView.Document);
      }

      protected override void OnVisualStyleChanged(IVisualStyleService service)
      {
        // The child view restyles before the base control handles the change.
        this.historyView.OnDefaultStyleChanged(service);
        base.OnVisualStyleChanged(service);
      }

      public IDocumentView DocumentView => this.documentView;

      /// <summary>
      /// Nothing is persisted, which matches the empty LoadFromXml and SaveToXml.
      /// </summary>
      public bool HasDataToSerialize => false;

      public bool Modified
      {
        get => false;
        set
        {
        }
      }

      public event EventHandler ModifiedChanged;

      public void LoadFromXml(XmlReader reader)
      {
      }

      public void SaveToXml(XmlWriter writer, bool selectedOnly = false)
      {
      }

      public override string ShortcutContext => this.historyView.ShortcutContext;

      public override CommandStatus UpdateCommand(ICommand command, object arg) => this.historyView.UpdateCommand(command, arg);

      public override CommandStatus InvokeCommand(ICommand command, object arg) => this.historyView.InvokeCommand(command, arg);

      private void OnModifiedChanged() => this.ModifiedChanged?.Invoke((object) this, EventArgs.Empty);
    }

    /// <summary>
    /// Adds a right-click menu to the inherited revision grid and keeps the connection, repository
    /// and database details that comparisons need.
    /// </summary>
    private class DatabaseHistoryView : HistoryView
    {
      private readonly BitmapBarManager barManager;
      private readonly DBarButtonItem miCompareRevisions;
      private readonly DBarButtonItem miCompareWithDatabase;
      private readonly DPopupMenu popupMenu;
      private IIocContainer container;
      private IDataConnectionSupport dataConnection;
      private IRepositoryInfo repositoryInfo;
      private IObjectRepository repository;
      /// <summary>
      /// Created inside the background task in LoadHistory so that Dispose can cancel a repository
      /// fill still in progress.
      /// </summary>
      private CancellationTokenSource cancellationTokenSource;
      /// <summary>
      /// Name and collation come from the loaded database object and feed every metadata provider
      /// built for a comparison.
      /// </summary>
      private string databaseName;
      private string collationName;

      public DatabaseHistoryView()
      {
        // The bar manager is bound to this control and supplies the grid's menu manager and the
        // popup menu's items.
        this.barManager = new BitmapBarManager((IContainer) this.Components)
        {
          Form = (Control) this,
          MaxItemId = 1,
          Images = ServiceManager.Images.ImageList
        };
        this.gcRevisions.MenuManager = (DevExpress.Utils.Menu.IDXMenuManager) this.barManager;
        this.popupMenu = new DPopupMenu((DevExpress.XtraBars.BarManager) this.barManager)
        {
          Name = "popupMenu"
        };
        DBarButtonItem dbarButtonItem1 = new DBarButtonItem((DevExpress.XtraBars.BarManager) this.barManager, SourceControlSR.CompareRevisions, ServiceManager.Images.GetImageIndex(1830))
        {
          Name = "miCompareRevisions",
          Id = 0
        };
        this.miCompareRevisions = dbarButtonItem1;
        ((DevExpress.XtraBars.PopupMenuBase) this.popupMenu).AddItem((DevExpress.XtraBars.BarItem) this.miCompareRevisions);
        DBarButtonItem dbarButtonItem2 = new DBarButtonItem((DevExpress.XtraBars.BarManager) this.barManager, SourceControlSR.CompareWithDatabase, ServiceManager.Images.GetImageIndex(1830))
        {
          Name = "miCompareWithDatabase",
          Id = 1
        };
        this.miCompareWithDatabase = dbarButtonItem2;
        ((DevExpress.XtraBars.PopupMenuBase) this.popupMenu).AddItem((DevExpress.XtraBars.BarItem) this.miCompareWithDatabase);
        // The menu is shown by hand from the grid's popup event instead of being attached to the
        // grid directly.
        this.gvRevisions.PopupMenuShowing += new PopupMenuShowingEventHandler(this.OnRevisionsPopupMenuShowing);
        ((DevExpress.XtraBars.BarItem) this.miCompareRevisions).ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnCompareRevisionsClick);
        ((DevExpress.XtraBars.BarItem) this.miCompareWithDatabase).ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnCompareWithDatabaseClick);
      }

      protected override void Dispose(bool disposing)
      {
        // Cancels and releases the token source only on an explicit dispose of a live view that
        // has started a load.
        if (!base.IsDisposed & disposing && this.cancellationTokenSource != null)
        {
          this.cancellationTokenSource.Cancel();
          this.cancellationTokenSource.Dispose();
        }
        base.Dispose(disposing);
      }

      /// <summary>
      /// Validates the link, resolves the database, then either shows the whole history at once or
      /// first finds the files behind the given objects on a background task.
      /// </summary>
      public void LoadHistory(IDatabaseToVersionControlLink link, IEnumerable<IDbObject> historyObjects)
      {
        Argument.VerifyNotNull<IDatabaseToVersionControlLink>(link, nameof (link));
        Argument.VerifyNotNull<IRepositoryInfo>(link.RepositoryInfo, "link.RepositoryInfo");
        // A repeat call releases the repository built by an earlier load before a new one is
        // created.
        if (this.repository != null)
        {
          ((IDisposable) this.repository).Dispose();
          this.repository = (IObjectRepository) null;
        }
        this.container = ServiceManager.GetContainer(link.ConnectionModel.Provider);
        this.repositoryInfo = link.RepositoryInfo;
        // The cast requires the link to be a VersionControlLink and throws for any other
        // implementation.
        this.dataConnection = ((VersionControlLink) (object) link).GetConnection();
        ISchemaObjectNameConverter objectNameConverter = this.container.Resolve<ISchemaObjectNameConverter>();
        // The database name is trimmed and unquoted, then loaded as a Database object, so the
        // stored name is the server's form rather than the text in the link.
        IDatabase manager = (IDatabase) this.container.Resolve<IDbObjectCache>().GetManager(this.dataConnection).CreateObjectByType(objectNameConverter.Validate(link.Database, ValidateOptions.RemoveQuotes | ValidateOptions.Trim, (IServerInformation) null), true, true, true, "Database");
        this.databaseName = ((IDbObject) manager).Name;
        this.collationName = manager.CollationName;
        // With no objects, or with a Database object among them, the full history is shown,
        // signalled by a null file list, and no repository is built.
        if (historyObjects == null || historyObjects.Count<IDbObject>() == 0 || historyObjects.FirstOrDefault<IDbObject>(o => o.ObjectType == "Database") != null)
        {
          this.Initialize(this.container, this.repositoryInfo, (IEnumerable<string>) null);
          return;
        }
        // The overlay covers the view while the task runs and is closed in the continuation.
        this.wcGetRevisions = WaitOverlayControl.Show((Control) this, 0);
        List<string> files = new List<string>();
        Task task = new Task((Action) (() =>
        {
          // Default owners let scripts in the folder without a database or schema qualifier
          // resolve to the linked database and, when the server reports one, its default schema.
          IDbObjectSourceConnection sourceConnection = this.container.Resolve<IDbObjectSourceConnection>("Folder", new object[] { new DirectoryInfo(link.SourceFolderPath) });
          sourceConnection.DefaultOwners.Add(DbObjectType.Database, link.Database);
          IServerInformation serverInformation = this.dataConnection.ServerInformation;
          if (((IPropertyProvider) serverInformation).IsPropertySupported("DefaultSchema"))
            sourceConnection.DefaultOwners.Add(DbObjectType.Schema, (string) ((IPropertyProvider) serverInformation).GetProperty("DefaultSchema"));
          this.cancellationTokenSource = new CancellationTokenSource();
          RepositoryOptions options = new RepositoryOptions(sourceConnection)
          {
            ErrorHandler = (ICategorizedErrorHandler) this.container.Resolve<SourceControlErrorTarget>()
          };
          EmptyProgress progress = new EmptyProgress()
          {
            CancellationToken = this.cancellationTokenSource.Token
          };
          this.repository = this.container.Resolve<IObjectRepository>(new object[] { options });
          this.repository.AddMapper(this.container.Resolve<IObjectMapper>("Folder", new object[] { sourceConnection }));
          // Fill reads the whole folder through the mapper; the progress object carries the
          // cancellation token that Dispose triggers.
          this.repository.Fill((IProgress) progress);
          IDbObjectTransformer transformer = this.container.Resolve<IDbObjectTransformer>();
          IVersionControlPath path = VersionControlFactory.CreatePath(this.repositoryInfo, link.SourceFolderPath);
          foreach (IDbObject dbObject in historyObjects)
          {
            // Each object is looked up by the UID the transformer builds; objects with no script
            // in the folder are skipped.
            IDbObjectModel model = this.repository.GetObject(transformer.GenerateUid(dbObject));
            if (model != null)
            {
              string file = path.TranslatePath(model.Location.Moniker, RepositoryPathType.Relative);
              // Paths are deduplicated ignoring case, so two objects scripted in one file, such as
              // "Tables\dbo.T.sql", add it once.
              if (files.FirstOrDefault<string>(f => string.Equals(f, file, StringComparison.OrdinalIgnoreCase)) == null)
                files.Add(file);
            }
          }
        }));
        // Runs on the synchronization context captured here, so LoadHistory must be called from
        // the UI thread for Initialize to touch controls safely.
        task.ContinueWith((Action<Task>) (t =>
        {
          if (!((Control) this).IsDisposed)
            WaitOverlayControl.Close(ref this.wcGetRevisions);
          // After a cancel from Dispose this throws inside the continuation task, so Initialize is
          // not called on a view being torn down.
          this.cancellationTokenSource.Token.ThrowIfCancellationRequested();
          this.Initialize(this.container, this.repositoryInfo, (IEnumerable<string>) files);
        }), TaskScheduler.FromCurrentSynchronizationContext());
        task.Start();
      }

      private void OnRevisionsPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
      {
        // Only row menus are handled, and none in the plain Shell IDE.
        if (e.Menu == null || ServiceManager.Shell.IdeType == IdeType.Shell || e.MenuType != GridMenuType.Row)
          return;
        List<IRevision> list = base.GetSelectedRevisions(false).ToList<IRevision>();
        // One selected revision offers comparison with the database, two offer comparison with
        // each other; with any other count both items are hidden and no menu appears.
        this.miCompareWithDatabase.Visibility = list.Count == 1 ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
        this.miCompareRevisions.Visibility = list.Count == 2 ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
        if (this.miCompareWithDatabase.Visibility != DevExpress.XtraBars.BarItemVisibility.Always && this.miCompareRevisions.Visibility != DevExpress.XtraBars.BarItemVisibility.Always)
          return;
        ((DevExpress.XtraBars.PopupMenuBase) this.popupMenu).ShowPopup((DevExpress.XtraBars.BarManager) this.barManager, this.gcRevisions.PointToScreen(e.Point));
      }

      private void OnCompareRevisionsClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
        // Indexing the first two entries relies on the menu item being shown only when exactly two
        // revisions are selected.
        IRevision[] array = base.GetSelectedRevisions(false).ToArray<IRevision>();
        string revisionId1 = array[0].RevisionId;
        string revisionId2 = array[1].RevisionId;
        ISourceControlMetadataProvider provider1 = MetadataProviderFactory.CreateRevisionProvider(this.container, this.repositoryInfo, revisionId1, this.collationName, this.dataConnection.ServerInformation);
        ISourceControlMetadataProvider provider2 = MetadataProviderFactory.CreateRevisionProvider(this.container, this.repositoryInfo, revisionId2, this.collationName, this.dataConnection.ServerInformation);
        this.CompareSchemas((IMetadataProvider) provider1, (IMetadataProvider) provider2, revisionId1, revisionId2);
      }

      private void OnCompareWithDatabaseClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
        // The menu item is shown only for a single selection, so First finds the revision.
        string revisionId = base.GetSelectedRevisions(false).First<IRevision>().RevisionId;
        ISourceControlMetadataProvider provider = MetadataProviderFactory.CreateRevisionProvider(this.container, this.repositoryInfo, revisionId, this.collationName, this.dataConnection.ServerInformation);
        // The live database side uses the name read in LoadHistory rather than the name in the
        // link.
        IDatabaseMetadataProvider databaseProvider = MetadataProviderFactory.CreateDatabaseProvider(this.container, this.dataConnection, this.databaseName);
        this.CompareSchemas((IMetadataProvider) provider, (IMetadataProvider) databaseProvider, revisionId, this.databaseName);
      }

      private void CompareSchemas(
        IMetadataProvider sourceProvider,
        IMetadataProvider targetProvider,
        string sourceName,
        string targetName)
      {
        // The comparison object is resolved from the comparison service's own container, not from
        // the provider container.
        ISchemaComparison comparison = this.container.Resolve<IComparisonService>().Container.Resolve<ISchemaComparison>();
        ((IStorageRoutine) comparison).SourceProvider = sourceProvider;
        ((IStorageRoutine) comparison).TargetProvider = targetProvider;
        // The document title joins both side names with the comparison format, and
        // GenerateNextMoniker gives a unique name ending in ".scomp".
        string name1 = string.Format((IFormatProvider) CultureInfo.CurrentCulture, CompareSR.ComparisonDocumentFormat, (object) sourceName, (object) targetName);
        IComparisonDocument document = (IComparisonDocument) ServiceManager.Documents.CreateDocument(DocumentUtils.GenerateNextMoniker(name1, ".scomp"), (IDocumentData) new Devart.Shell.Common.Document.DocumentData(), new Guid());
        document.Comparison = (IStorageComparison) comparison;
        ((Document) document).SetModified(true);
        ServiceManager.Windows.CreateDocumentWindow((IDocument) document);
        // The window is created before the comparison starts so progress and results show in it.
        document.StartComparison(true);
      }
    }

    /// <summary>
    /// A progress sink that only stores the values it is given and discards messages; it serves to
    /// pass a cancellation token to the repository fill.
    /// </summary>
    private class EmptyProgress : IProgress
    {
      private CancellationToken cancellationToken;
      private int currentValue;
      private int maxValue;
      private int startValue;

      public CancellationToken CancellationToken
      {
        get => this.cancellationToken;
        set => this.cancellationToken = value;
      }

      public int CurrentValue
      {
        get => this.currentValue;
        set => this.currentValue = value;
      }

      public int MaxValue
      {
        get => this.maxValue;
        set => this.maxValue = value;
      }

      public int StartValue
      {
        get => this.startValue;
        set => this.startValue = value;
      }

      public void FinishProgress()
      {
      }

      public void SetMessage(string status)
      {
      }

      public void SetMessage(Exception ex)
      {
      }

      public void StartProgress(string operationName)
      {
      }
    }
  }
}
