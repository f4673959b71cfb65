/*
 * Hosts one database comparison as a shell document: it owns the comparison, saves and loads it as
 * an XML file, feeds an update-script preview and reports errors to the shared error list. The
 * comparison control is created lazily on the UI thread; until then the document keeps the
 * comparison in its own field, and afterwards the control's copy is the one read and written.
 * Opening a file takes two steps: Load records the path, and the file is read only when the
 * document is activated, through a callback posted to the current synchronization context. Done
 * events from comparison and synchronization operations become an "IsDone" property change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Devart.ComponentModel.Runtime;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.AsyncOperation;
using Devart.Shell.Common.Document;

namespace Devart.SytaTor.Compare
{
  public class ComparisonDocument<TComparisonObject> : global::Devart.Shell.Document, IPersistFileFormat, IErrorProvider, IScriptPreviewProvider, IComparisonDocument, IDocument, IDataConnectionUser, IPersistProjectOptions, IRestorableDocument where TComparisonObject : class, IComparisonObject
  {
    /// <summary>
    /// Created on first use of ComparisonControl; many members check IsValueCreated first so that
    /// reading them does not build the control.
    /// </summary>
    private readonly Lazy<ComparisonControl<TComparisonObject>> _lazyComparisonControl;
    /// <summary>
    /// Holds the comparison before the control exists; once the control exists this field is only
    /// written, and reads go to the control.
    /// </summary>
    private DatabaseComparison _comparison;
    /// <summary>
    /// Path saved by Load and consumed by the next OnActivate; null when nothing is waiting.
    /// </summary>
    private string _deferredLoadFile;
    private string _comparisonProvider;
    private readonly string _fileFormatName;
    private bool _dirty;
    private readonly IIocContainer _container;
    private string _fileName;
    private List<IComparisonObject> _selectedObjects;
    private TComparisonObject _focusedObject;
    /// <summary>
    /// Backs IsSuppressPreview.
    /// </summary>
    private bool _hasChanges;

    public ComparisonDocument(IIocContainer container, string moniker, string provider, IDocumentData docData)
      : base(docData)
    {
      Tracer.WriteInfoLine("ComparisonDocument: Create.");
      this._container = container;
      // Schema and data comparisons differ here only in their icon and file filter.
      if (typeof (TComparisonObject) == typeof (SchemaComparisonObject))
      {
        ImageId = 1830;
        this._fileFormatName = CompareSR.ScompFileFilter;
      }
      else
      {
        ImageId = 1831;
        this._fileFormatName = CompareSR.DcompFileFilter;
      }
      this.FileName = moniker;
      this._comparisonProvider = provider;
      this.Name = moniker;
      DocumentView docView = new DocumentView((IDocument) this, "Compare", GlossaryRes.Design, "Compare", "Comparison", -1);
      this.RegisterView((global::Devart.Shell.IDocumentView) docView);
      // The view is captured so the control, whenever it is built, is attached to this document's
      // Compare view.
      this._lazyComparisonControl = new Lazy<ComparisonControl<TComparisonObject>>((Func<ComparisonControl<TComparisonObject>>) (() => this.CreateComparisonControl(docView)));
      this.InitialView = "Compare";
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        List<IComparisonObject> selectedObjects = this.SelectedObjects;
        selectedObjects?.Clear();
        // A control that still has a parent is left for the parent to dispose; only an orphaned
        // one is disposed here.
        if (this._lazyComparisonControl.IsValueCreated && this.ComparisonControl.Parent == null)
          ((System.ComponentModel.Component) this.ComparisonControl).Dispose();
      }
      base.Dispose(disposing);
    }

    public string FileName
    {
      get
      {
        return this._fileName;
      }
      set
      {
        // Ordinal, case-sensitive check; assigning the same path raises no PropertyChanged and
        // leaves Moniker alone.
        if (string.Equals(this._fileName, value, StringComparison.Ordinal))
          return;
        this._fileName = value;
        this.Moniker = this._fileName;
        this.OnPropertyChanged(nameof (FileName));
      }
    }

    public DatabaseComparison Comparison
    {
      get
      {
        // Before the control exists the field is returned; afterwards the control's comparison,
        // which may have been replaced inside the control.
        return !this._lazyComparisonControl.IsValueCreated ? this._comparison : this._lazyComparisonControl.Value.Comparison;
      }
      set
      {
        this._comparison = value;
        if (!this._lazyComparisonControl.IsValueCreated)
          return;
        // The value is kept in the field too, so it is still there if read before the control is
        // created.
        this.ComparisonControl.Comparison = value;
      }
    }

    internal ComparisonControl<TComparisonObject> ComparisonControl
    {
      get
      {
        return this._lazyComparisonControl.Value;
      }
    }

    public DatabaseSynchronization<TComparisonObject> Synchronization
    {
      get
      {
        // Null until the control has been created.
        return this._lazyComparisonControl.IsValueCreated ? (DatabaseSynchronization<TComparisonObject>) this.ComparisonControl.Synchronization : (DatabaseSynchronization<TComparisonObject>) null;
      }
    }

    public string Provider
    {
      get
      {
        return this._comparisonProvider;
      }
    }

    public override bool Modified
    {
      get
      {
        return this._dirty;
      }
    }

    public override bool CanRedo
    {
      get
      {
        return false;
      }
    }

    public override bool CanUndo
    {
      get
      {
        return false;
      }
    }

    public List<IComparisonObject> SelectedObjects
    {
      get
      {
        return this._selectedObjects;
      }
      set
      {
        this._selectedObjects = value;
      }
    }

    public TComparisonObject FocusedObject
    {
      get
      {
        return this._focusedObject;
      }
      set
      {
        this._focusedObject = value;
      }
    }

    public override IDocumentViewControl CreateViewControl(global::Devart.Shell.IDocumentView view)
    {
      return view.Name == "Compare" ? (IDocumentViewControl) this.ComparisonControl : base.CreateViewControl(view);
    }

    public string[] GetFormatList()
    {
      return new string[1]{ this._fileFormatName };
    }

    private bool IsControlDisposed
    {
      get
      {
        // Counts a control not created yet as disposed, so members guarded by this do nothing
        // before creation.
        return !this._lazyComparisonControl.IsValueCreated || this.ComparisonControl.Disposing || this.ComparisonControl.IsDisposed;
      }
    }

    public override void OnSaving(ref SaveOptions saveOptions)
    {
      Tracer.WriteInfoLine("ComparisonDocument: Closing '{0}'", (object) this.Moniker);
      // The control can veto closing; the exception aborts the save-and-close.
      if (this._lazyComparisonControl.IsValueCreated && !this.ComparisonControl.QueryClose())
        throw new OperationCanceledException();
      base.OnSaving(ref saveOptions);
      // The user is asked only when a comparison or synchronization is still running and no cancel
      // has been requested; answering no aborts with the same exception.
      bool flag = this.Comparison != null && this.Comparison.IsRunning && !this.Comparison.IsCancelRequested;
      DatabaseSynchronization<TComparisonObject> synchronization = this.Synchronization;
      int num;
      if (synchronization != null)
      {
        AsyncOperation asyncOperation = (AsyncOperation) synchronization;
        num = asyncOperation.IsDone || asyncOperation.CancelRequested ? 0 : 1;
      }
      else
        num = 0;
      bool flag2 = num != 0;
      if ((flag || flag2) && !ServiceManager.Messages.AskQuestion((IWin32Window) null, CompareSR.ComparisonDocument_AskStopOperation))
        throw new OperationCanceledException();
    }

    public override void OnClosing()
    {
      base.OnClosing();
      if (this._lazyComparisonControl.IsValueCreated)
        this.ComparisonControl.OnDocumentClosing();
      IErrorListService service = ServiceManager.TryGetService<IErrorListService>();
      if (service == null)
        return;
      service.RemoveErrors((IErrorProvider) this);
    }

    public override void Load(string moniker)
    {
      Tracer.WriteInfoLine("ComparisonDocument: Load '{0}'", (object) this.Moniker);
      // Forces the control to exist so that OnActivate, which does nothing while
      // IsControlDisposed, will run the deferred load.
      LazyExtensions.Force<ComparisonControl<TComparisonObject>>(this._lazyComparisonControl);
      this.IsNew = false;
      this._deferredLoadFile = moniker;
      this.Name = Path.GetFileName(moniker);
      // If the document already has a window, activation runs now and posts the load; otherwise
      // the load waits for the real activation.
      if (base.Window != null)
        this.OnActivate();
      base.Load(moniker);
    }

    public override void OnActivate()
    {
      base.OnActivate();
      if (this.IsControlDisposed)
        return;
      if (this._deferredLoadFile != null)
      {
        // Posting runs the load after the current message is handled rather than inside
        // activation; clearing the field makes each path load only once.
        SynchronizationContext.Current.Post(new SendOrPostCallback(this.OnDeferredLoad), (object) this._deferredLoadFile);
        this._deferredLoadFile = (string) null;
      }
      this.ComparisonControl.OnToolWindowActivated();
    }

    public void Save(string targetFilePath, int formatIndex, bool saveCopy)
    {
      Tracer.WriteInfoLine("ComparisonDocument: Save.");
      // A null or empty path saves over the current file.
      if (targetFilePath == null || targetFilePath.Length == 0)
        targetFilePath = this.FileName;
      bool flag;
      try
      {
        // Without a control, validity comes from the metadata providers' check; a null comparison
        // counts as invalid.
        flag = this._lazyComparisonControl.IsValueCreated ? this.ComparisonControl.CheckSaveValidity() : this.Comparison != null && this.Comparison.ValidateMetadataProviders().Severity.IsOK();
      }
      catch (MessageException ex)
      {
        // A validation MessageException is reported to the user and the save is then cancelled.
        ServiceManager.HandleException((object) this, (Exception) ex);
        throw new OperationCanceledException();
      }
      // When validation fails the file is not written and the save is cancelled, so the name and
      // clean state below stay as they were.
      if (!flag)
        throw new OperationCanceledException();
      this.SaveToFile(targetFilePath);
      this.FileName = targetFilePath;
      this.Name = Path.GetFileName(targetFilePath);
      this.IsNew = false;
      this.SetModified(false);
    }

    public void StartComparison(bool needsDescribe)
    {
      this.ComparisonControl.ComparisonStart(needsDescribe);
    }

    public override void SetModified(bool modified)
    {
      // The base is notified only on a real change, but every call with true still refreshes the
      // preview.
      if (this._dirty != modified)
      {
        this._dirty = modified;
        base.SetModified(this._dirty);
      }
      if (!modified)
        return;
      this.OnUpdatePreview();
    }

    public IError AddError(ErrorCategory category, string description, string moniker, object value)
    {
      ComparisonError comparisonError;
      // A script location points the error at a script and span; any other value must be a
      // comparison object or null and ties the error to this document.
      if (value is ScriptLocation scriptLocation)
        comparisonError = new ComparisonError((IErrorProvider) this, category, description, scriptLocation.Moniker, scriptLocation.Span);
      else
        comparisonError = new ComparisonError((IErrorProvider) this, category, description, this.Moniker, (IComparisonObject) value);
      ServiceManager.ErrorList.Add((IError) comparisonError);
      return (IError) comparisonError;
    }

    public void NavigateToError(IError error)
    {
      if (this.IsControlDisposed)
        return;
      // Brings the document's window forward first when another window is active.
      if (this.Window != null && !ReferenceEquals((object) ServiceManager.Windows.ActiveWindow, (object) this.Window))
        this.Window.Show();
      this.ComparisonControl.NavigateToError(error);
    }

    public void OnRemoveError(IError error)
    {
    }

    public virtual bool CanNavigate(IError error)
    {
      return !this.IsControlDisposed && this.ComparisonControl.CanNavigateToError(error);
    }

    public string Preview
    {
      get
      {
        SchemaSynchronization schemaSynchronization;
        if (!this.GetSchemaSynchronization(out schemaSynchronization))
          return string.Empty;
        // Works on a copy so the synchronization's own options stay untouched; the preview is
        // always a script without backup, header or a single wrapping transaction, and name
        // quoting follows the comparison's setting.
        SchemaComparisonOptions options = new SchemaComparisonOptions();
        schemaSynchronization.Options?.CopyTo((IOptionGroup) options);
        if (options.IsOptionSupported("QuoteObjectNames"))
          options.SetValue("QuoteObjectNames", this.Comparison.Options.GetValue("QuoteObjectNames"));
        if (options.IsOptionSupported("BackupDatabase"))
          options.SetValue("BackupDatabase", false);
        if (options.IsOptionSupported("GenerateScriptHeader"))
          options.SetValue("GenerateScriptHeader", false);
        options.SetValue("SynchronizeType", SynchronizeType.Script);
        options.SetValue("ExecuteAsSingleTransaction", false);
        using (StringWriter stringWriter = new StringWriter((IFormatProvider) CultureInfo.InvariantCulture))
        {
          // The script covers only SelectedObjects and is written with invariant culture.
          schemaSynchronization.WriteUpdateScript((TextWriter) stringWriter, (IList<IComparisonObject>) this.SelectedObjects, (IOptionGroup) options);
          return stringWriter.ToString();
        }
      }
    }

    public string FullPreviewInfo
    {
      get
      {
        SchemaSynchronization schemaSynchronization;
        if (!this.GetSchemaSynchronization(out schemaSynchronization))
          return string.Empty;
        // The target object's name is added only when exactly one object is selected, which must
        // then be a schema comparison object.
        return this.SelectedObjects == null || this.SelectedObjects.Count != 1 ? CompareSR.SchemaComparisonPreviewWindow : CompareSR.SchemaComparisonPreviewWindow + " - " + schemaSynchronization.GetTargetObjectFullName((SchemaComparisonObject) this.SelectedObjects[0]);
      }
    }

    public string PreviewInfo
    {
      get
      {
        SchemaSynchronization schemaSynchronization;
        return !this.GetSchemaSynchronization(out schemaSynchronization) ? string.Empty : CompareSR.SchemaComparisonPreviewWindow;
      }
    }

    internal bool IsSuppressPreview
    {
      get
      {
        return this._hasChanges;
      }
      set
      {
        this._hasChanges = value;
      }
    }

    internal void OnUpdatePreview()
    {
      // Skipped while suppressed or when no handler is attached.
      if (this.IsSuppressPreview || this.UpdatePreview == null)
        return;
      this.UpdatePreview((object) this, EventArgs.Empty);
    }

    public event EventHandler UpdatePreview;

    IStorageComparison IComparisonDocument.Comparison
    {
      get
      {
        return (IStorageComparison) this.Comparison;
      }
      set
      {
        // The value must be a DatabaseComparison or null, since the explicit cast throws for any
        // other type.
        this.Comparison = (DatabaseComparison) value;
      }
    }

    public bool LoadProjectOptions(XmlTextReader reader)
    {
      // Nothing is read from the reader; the control's comparison is cleared instead.
      this.ComparisonControl.ClearComparison(false);
      return true;
    }

    public bool SaveProjectOptions(XmlTextWriter writer)
    {
      // Writes a single placeholder element; the comparison itself is saved only in its own file.
      writer.WriteStartElement("Stub");
      writer.WriteString("True");
      writer.WriteEndElement();
      return true;
    }

    public IList<IDataConnection> UsedConnections
    {
      get
      {
        IList<IDataConnection> dataConnectionList = (IList<IDataConnection>) new List<IDataConnection>();
        // Only sides backed by a database metadata provider add a connection, so the list holds
        // zero, one or two entries.
        if (this.Comparison.SourceProvider is IDatabaseMetadataProvider sourceProvider)
          dataConnectionList.Add(sourceProvider.ConnectionSupport.DataConnection);
        if (this.Comparison.TargetProvider is IDatabaseMetadataProvider targetProvider)
          dataConnectionList.Add(targetProvider.ConnectionSupport.DataConnection);
        return dataConnectionList;
      }
    }

    Task IRestorableDocument.RestoreDocument(string moniker, string cacheFile)
    {
      // The document's own file wins over the restore cache; the cache is read directly, skipping
      // the deferred activation step.
      if (File.Exists(moniker))
        this.Load(moniker);
      else if (File.Exists(cacheFile))
        this.LoadFromFile(cacheFile);
      return (Task) null;
    }

    bool IRestorableDocument.SaveForRestore(string cacheFile)
    {
      // The cache is written only for a modified document with a valid comparison, and reading
      // IsValidComparison creates the control; the return value reports Modified either way.
      if (this.Modified && this.ComparisonControl.IsValidComparison)
        this.SaveToFile(cacheFile);
      return this.Modified;
    }

    private void SaveToFile(string fileName)
    {
      using (XmlTextWriter xmlTextWriter = new XmlTextWriter(fileName, System.Text.Encoding.UTF8))
      {
        xmlTextWriter.Formatting = Formatting.Indented;
        // Synchronization warnings are saved with the comparison when a synchronization exists.
        this.Comparison.SaveToXml((XmlWriter) xmlTextWriter, this.Synchronization?.Warnings);
      }
    }

    private bool LoadFromFile(string fileName)
    {
      bool flag = true;
      XmlTextReader reader = (XmlTextReader) null;
      try
      {
        // Whitespace nodes are skipped, and the null resolver stops external references in the
        // file from being fetched.
        reader = new XmlTextReader(fileName, new StreamReader(fileName))
        {
          WhitespaceHandling = WhitespaceHandling.None,
          XmlResolver = null
        };
        // The control reads the file on the UI thread; a cancelled load returns false, and the
        // reader is closed in every case.
        ServiceManager.SyncInvoke.InvokeIfRequired((Action) (() => this.ComparisonControl.LoadFromXml(reader)), true);
      }
      catch (OperationCanceledException)
      {
        flag = false;
      }
      finally
      {
        reader?.Close();
      }
      return flag;
    }

    private ComparisonControl<TComparisonObject> CreateComparisonControl(DocumentView view)
    {
      // Resolved from the container on the UI thread; the handlers hook the Done events of each
      // new comparison and synchronization, and the current comparison is handed over.
      return ServiceManager.SyncInvoke.InvokeIfRequired<ComparisonControl<TComparisonObject>>((Func<ComparisonControl<TComparisonObject>>) (() =>
      {
        ComparisonControl<TComparisonObject> comparisonControl = this._container.Resolve<ComparisonControl<TComparisonObject>>(Array.Empty<object>());
        comparisonControl.ComparisonChanged += new EventHandler(this.ComparisonChanged);
        comparisonControl.SynchronizationChanged += new EventHandler(this.SynchronizationSettingsChanged);
        comparisonControl.DocumentView = view;
        comparisonControl.Comparison = this.Comparison;
        return comparisonControl;
      }));
    }

    private void OnDeferredLoad(object state)
    {
      string filePath = (string) state;
      // The document is marked clean and takes the path only when the control is alive, the load
      // succeeded and the result is a valid comparison.
      if (this.IsControlDisposed || !this.LoadFromFile(filePath) || !this.ComparisonControl.IsValidComparison)
        return;
      this.SetModified(false);
      this.FileName = filePath;
    }

    /// <summary>
    /// Each new synchronization gets its Done event routed to OnOperationDone.
    /// </summary>
    private void SynchronizationSettingsChanged(object sender, EventArgs e)
    {
      ((AsyncOperation) this.ComparisonControl.Synchronization).Done += new EventHandler<AsyncOperationEventArgs>(this.OnOperationDone);
    }

    private bool GetSchemaSynchronization(out SchemaSynchronization sync)
    {
      // Null when the control is missing or disposed, there is no comparison, or the
      // synchronization is not a schema one, as in a data comparison.
      sync = !this.IsControlDisposed && this.Comparison != null ? this.ComparisonControl.Synchronization as SchemaSynchronization : (SchemaSynchronization) null;
      return sync != null;
    }

    private void ComparisonChanged(object sender, EventArgs e)
    {
      if (this.Comparison == null)
        return;
      this.Comparison.Done += new EventHandler<AsyncOperationEventArgs>(this.OnOperationDone);
    }

    private void OnOperationDone(object sender, AsyncOperationEventArgs e)
    {
      // Lets bindings read completion state again after a comparison or synchronization finishes.
      this.OnPropertyChanged("IsDone");
    }

    /// <summary>
    /// While set, marking the document modified does not refresh the script preview (a check
    /// toggled in the grid changes no script the preview shows yet).
    /// </summary>
    internal void SetModified_internal(bool value)
    {
      this.IsSuppressPreview = value;
    }

    /// <summary>
    /// The objects the document shows for its selection changed: the preview and the windows
    /// that show them read them again.
    /// </summary>
    internal void UpdateResourceObjects()
    {
      this.OnPropertyChanged("SelectedObjects");
      this.OnUpdatePreview();
    }

    /// <summary>
    /// The factory the document was made by.
    /// </summary>
    public Guid DocumentFactoryId
    {
      get
      {
        return this.EditorFactoryId;
      }
    }
  }
}
