/*
 * Backs a dialog that exports a database, snapshot file or scripts folder into a scripts folder or
 * a snapshot file. The option values live in the model; property setters write to it and raise
 * change notifications for the bound form. The destination path is rebuilt from the default paths
 * and a cleaned database name until the user edits it. On OK the source and destination are
 * checked, a DataSourceExport process is resolved from the container with the model and started,
 * and its events drive the progress bar and the closing of the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Devart.ComponentModel.MVVM;
using Devart.Shell;
using Devart.Shell.Common.AsyncOperation;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using System.IO;
using System.Text.RegularExpressions;
using DevExpress.XtraEditors.Controls;
using Devart.SytaTor.DataEditor;

namespace Devart.SytaTor.Compare;

/// <summary>
/// Handlers wired in the constructor stay attached to the form; the process handlers are attached
/// per export run and removed when it reports Done.
/// </summary>
public class DataSourceExportViewModel : ViewModelBase
{
    /// <summary>
    /// The form is manipulated directly (controls, DialogResult, error text) as well as through
    /// bindings.
    /// </summary>
    protected DataSourceExportForm view;
    private readonly DataSourceExportModel _model;
    /// <summary>
    /// Built once from SupportedSources; its order matches the source combo items, so an index into
    /// this list is also a combo index.
    /// </summary>
    private readonly List<StorageTypeItem> sourceItemsCache;
    /// <summary>
    /// Rebuilt by UpdateSource because the allowed destinations depend on the current source type.
    /// </summary>
    private List<StorageTypeItem> destinationItemCache = new List<StorageTypeItem>();
    /// <summary>
    /// Set when the user types in the path box or picks a different snapshot file; while set,
    /// CheckDestinationPath stops renaming the path after the database. Cleared when the
    /// destination type changes.
    /// </summary>
    private bool isDestinationPathModified;
    /// <summary>
    /// Stays null until the Options button is first clicked; while null, BtnOkClick leaves the
    /// process's folder-structure option untouched.
    /// </summary>
    private ScriptsFolderSynchronizationOptionGroup scriptsFolderSynchronizationOptionGroup;
    private string safeDatabaseName;
    private string caption;
    private bool isDecriptionSupported;
    private string defaultSnapshotPath;
    private string defaultScriptFolderPath;
    private IIocContainer container;
    /// <summary>
    /// The last export started; null until the first OK click, which CheckHasActiveProcess relies
    /// on.
    /// </summary>
    private DataSourceExport process;
    /// <summary>
    /// Last progress phase shown; reset to None when a run ends so the next run's first phase makes
    /// the label visible again.
    /// </summary>
    private ProcessType progressType;
        
    /// <summary>
    /// Wires the form events before the items are built; SupportedSources is virtual, so a derived
    /// override is what fills the source list here.
    /// </summary>
    public DataSourceExportViewModel(DataSourceExportModel model, DataSourceExportForm view, IIocContainer container)
    {
        isDestinationPathModified = false;

        _model = model;
        this.view = view;
        Container = container;

        sourceItemsCache = new List<StorageTypeItem>(
                StorageTypeItem.GetLocalizedItems(SupportedSources));
        InitializeEvents();
        Caption = CompareSR.DataSourceExportForm_ScriptSnapshot_Text;
        // Computes the cleaned name from whatever Database the model already holds.
        UpdateSafeDatabaseName();
    }

    public DataSourceExportModel Model => _model;

    public virtual IDataConnectionSupport Connection
    {
        get { return _model.Connection; }
        // Besides storing the connection, copies its database name into Database (which may rename
        // the destination path) and starts a validation run that is not awaited.
        set
        {
            if (_model.Connection != value)
            {
                _model.Connection = value;
                Database = value?.Database;
                OnPropertyChanged(nameof(Connection));
                OnPropertyChanged(nameof(DataConnection));
                ValidateViewModelAsync();
            }
        }
    }

    [Bindable(true)]
    public IDataConnection DataConnection
    {
        get => Connection?.DataConnection;
        set => Connection = value?.ConnectionSupport;
    }

    [Bindable(true)]
    public string Database
    {
        get { return _model.Database; }
        set
        {
            if (_model.Database != value)
            {
                _model.Database = value;
                // Must come before CheckDestinationPath, which builds the new path from
                // SafeDatabaseName.
                UpdateSafeDatabaseName();
                CheckDestinationPath();
                OnPropertyChanged(nameof(Database));
            }
        }
    }

    public string SafeDatabaseName
    {
        get => safeDatabaseName;
        private set => safeDatabaseName = value;
    }

    [Bindable(true)]
    public bool DecryptObjects
    {
        get { return _model.DecryptObjects; }
        set
        {
            if (_model.DecryptObjects != value)
            {
                _model.DecryptObjects = value;
                OnPropertyChanged(nameof(DecryptObjects));
            }
        }
    }

    [Bindable(true)]
    public bool CanDecryptObjects
    {
        get { return IsDecriptionSupported && SourceType == StorageTypes.Database; }
        set { }
    }

    [Bindable(true)]
    public bool IncludeData
    {
        get { return _model.IncludeData; }
        set
        {
            if (_model.IncludeData != value)
            {
                _model.IncludeData = value;
                OnPropertyChanged(nameof(IncludeData));
            }
        }
    }

    [Bindable(true)]
    public bool CanIncludeData
    {
        get { return SourceType == StorageTypes.Database && DestinationType == StorageTypes.ScriptsFolder; }
        set { }
    }

    public virtual StorageTypes SupportedSources => StorageTypes.Database | StorageTypes.Snapshot | StorageTypes.ScriptsFolder;

    /// <summary>
    /// Snapshot-to-snapshot is not offered: a Snapshot source gives ScriptsFolder only, any other
    /// source gives ScriptsFolder | Snapshot.
    /// </summary>
    public virtual StorageTypes SupportedDestinations
    {
        get
        {
            var result = StorageTypes.ScriptsFolder;
            if (SourceType != StorageTypes.Snapshot)
                result |= StorageTypes.Snapshot;
            return result;
        }
    }

    public StorageTypes SourceType => _model.SourceType;

    [Bindable(true)]
    public int SourceTypeIndex
    {
        get { return sourceItemsCache.FindIndex(FindSourceItemPredicate); }
        set
        {
            var item = sourceItemsCache[value];
            if (_model.SourceType != item.StorageType)
            {
                _model.SourceType = item.StorageType;
                // The destination list depends on the source, so it is rebuilt after every source
                // change.
                UpdateSource();
            }
        }
    }

    public StorageTypes DestinationType
    {
        get => _model.DestinationType;
        // Goes through ChangeDestinationType, which also resets the destination path.
        private set => ChangeDestinationType(value);
    }

    [Bindable(true)]
    public int DestinationTypeIndex
    {
        get { return destinationItemCache.FindIndex(FindDestinationItemPredicate); }
        set
        {
            var item = destinationItemCache[value];
            // Re-selecting the current item does nothing, so the user's path is not wiped.
            if (_model.DestinationType != item.StorageType)
            {
                ChangeDestinationType(item.StorageType);
            }
        }
    }

    [Bindable(true)]
    public string PathLabelText => DestinationType != StorageTypes.Snapshot
        ? CompareRes.DataSourceExportForm_lbDestinationPath_Text
        : CompareSR.DataSourceExportForm_Snapshot_lbDestinationPath_Text;

    [Bindable(true)]
    public string Caption
    {
        get { return caption; }
        protected set { caption = value; }
    }

    [Bindable(true)]
    public string DestinationPath
    {
        get { return _model.DestinationPath; }
        set
        {
            if (DestinationPath != value)
            {
                _model.DestinationPath = value;
                OnPropertyChanged(nameof(DestinationPath));
            }
        }
    }

    public string SourcePath
    {
        get { return _model.SourcePath; }
    }

    [Bindable(true)]
    public string SourceSnapshotPath
    {
        get { return _model.SourcePath; }
        set
        {
            if (SourceSnapshotPath != value)
            {
                _model.SourceSnapshotPath = value;
                OnPropertyChanged(nameof(SourceSnapshotPath));
            }
        }
    }

    [Bindable(true)]
    public string SourceFolderPath
    {
        get { return _model.SourcePath; }
        set
        {
            if (SourceFolderPath != value)
            {
                _model.SourceFolderPath = value;
                OnPropertyChanged(nameof(SourceFolderPath));
            }
        }
    }

    [Bindable(true)]
    public bool CompressSnapshot
    {
        get { return _model.CompressSnapshot; }
        set
        {
            if (CompressSnapshot != value)
            {
                _model.CompressSnapshot = value;
                OnPropertyChanged(nameof(CompressSnapshot));
            }
        }
    }

    [Bindable(true)]
    public bool CanCompressSnapshot => DestinationType == StorageTypes.Snapshot;

    [Bindable(true)]
    public bool CanChangeScriptsFolderStructure => DestinationType == StorageTypes.ScriptsFolder;

    [Bindable(true)]
    public virtual bool IsDecriptionSupported
    {
        get { return isDecriptionSupported; }
        set { isDecriptionSupported = value; }
    }

    public string NullPathPrompt
    {
        get
        {
            return DestinationType != StorageTypes.Snapshot
                ? SR.ClickEllipsisToSelectFolder
                : SR.ClickEllipsisToSelectFile;
        }
        set { }
    }

    public string DefaultSnapshotPath
    {
        get { return defaultSnapshotPath; }
        set { defaultSnapshotPath = value; }
    }

    public string DefaultScriptFolderPath
    {
        get { return defaultScriptFolderPath; }
        set { defaultScriptFolderPath = value; }
    }

    protected IIocContainer Container
    {
        get { return container; }
        private set { container = value; }
    }

    /// <summary>
    /// Fills the path only when it is empty unless forced. For a snapshot with DefaultSnapshotPath
    /// "C:\Snaps" and SafeDatabaseName "Sales" it gives "C:\Snaps\Sales.snap"; if the default
    /// already has an extension it is used as is; with no database name the path becomes null.
    /// DefaultSnapshotPath must be set for the snapshot case, since Path.Combine rejects null.
    /// </summary>
    public void UpdateDestinationPath(bool force = false)
    {
        if (string.IsNullOrEmpty(DestinationPath) || force)
        {
            DestinationPath = DestinationType == StorageTypes.ScriptsFolder
                ? DefaultScriptFolderPath
                : string.IsNullOrEmpty(SafeDatabaseName) ? null : Path.Combine(DefaultSnapshotPath, !Path.HasExtension(DefaultSnapshotPath) ? SafeDatabaseName + ".snap" : string.Empty);
            // A forced rebuild is then renamed after the database by CheckDestinationPath, unless
            // the user has edited the path.
            if (force && !string.IsNullOrEmpty(DestinationPath) && !string.IsNullOrEmpty(SafeDatabaseName))
            {
                CheckDestinationPath();
            }
        }
    }

    /// <summary>
    /// Brackets the check with the form's begin/end validation calls and applies the OK state and
    /// error text afterwards. If IsValidViewModel throws, the finally block still runs with result
    /// true and an empty error before the exception propagates.
    /// </summary>
    public async Task ValidateViewModelAsync()
    {
        view.BeginValidateSource();

        bool result = true;
        string error = string.Empty;
        try
        {
            // The lambda writes the captured result and error on a thread-pool thread; they are
            // read only after the await completes.
            await Task.Factory.StartNew(() => result = IsValidViewModel(out error));
        }
        finally
        {
            view.EndValidateSource();
            view.OkButton.Enabled = result;
            view.Error = error;
        }
    }

    /// <summary>
    /// Hook for derived view models; it runs on a thread-pool thread, so an override must not touch
    /// WinForms controls.
    /// </summary>
    protected virtual bool IsValidViewModel(out string error)
    {
        error = string.Empty;
        return true;
    }

    private void InitializeEvents()
    {
        view.OkButton.Click += BtnOkClick; 
        view.CloseButton.Click += BtnCancelClick;
        view.ButtonOptions.Click += OptionsButton_Click;
        view.cbDestinationPath.ButtonClick += (o, e) => btnDestinationPath_Click();
        // Any key press counts as an edit, even one that leaves the text unchanged.
        view.cbDestinationPath.KeyPress += cbDestinationPath_KeyPress;
        view.FormClosing += View_FormClosing;
    }

    /// <summary>
    /// Fills the dialog's source and destination lists from the model and shows its source.
    /// </summary>
    public void SyncStorageObjects()
    {
        UpdateSource();
    }

    /// <summary>
    /// Notifies the source bindings, refills both combos, and makes sure the destination type is
    /// still allowed. Example: changing the source from Database to Snapshot while the destination
    /// is Snapshot leaves only ScriptsFolder supported, so the destination switches to
    /// ScriptsFolder. If both types are supported, the second assignment wins and Snapshot is
    /// chosen.
    /// </summary>
    internal void UpdateSource()
    {
        OnPropertyChanged(nameof(SourceTypeIndex));
        OnPropertyChanged(nameof(SourceType));
        OnPropertyChanged(nameof(CanCompressSnapshot));
        // The argument true refills the source combo, from sourceItemsCache.
        InitDestinationControlItems(true);
        destinationItemCache = new List<StorageTypeItem>(
            StorageTypeItem.GetLocalizedItems(SupportedDestinations));
        InitDestinationControlItems(false);

        if ((DestinationType & SupportedDestinations) == 0)
        {
            if ((SupportedDestinations & StorageTypes.ScriptsFolder) == StorageTypes.ScriptsFolder)
            {
                DestinationType = StorageTypes.ScriptsFolder;
            }
            if ((SupportedDestinations & StorageTypes.Snapshot) == StorageTypes.Snapshot)
            {
                DestinationType = StorageTypes.Snapshot;
            }
        }
    }

    /// <summary>
    /// Items are added in list order, which keeps combo positions equal to cache indexes. Each
    /// item's TypeImage.Tag must hold a boxed int, or the cast throws.
    /// </summary>
    internal void InitDestinationControlItems(bool isSourceControl)
    {
        var cb = isSourceControl ? view.cbSources : view.cbDestination;
        cb.Properties.SmallImages = ServiceManager.Images.ImageList;
        cb.Properties.Items.Clear();

        (isSourceControl ? this.sourceItemsCache : destinationItemCache).ForEach(item =>
            cb.Properties.Items.Add(
                new ImageComboBoxItem(item, ServiceManager.Images.GetImageIndex((int)item.TypeImage.Tag, SkinColors.All))));
    }

    /// <summary>
    /// Returns true when no export is running or the user agrees to cancel it (Cancel is requested
    /// but not awaited); returns false when the user keeps the export running.
    /// </summary>
    private bool CheckHasActiveProcess()
    {
        if (process != null && !process.IsDone && !process.CancelRequested)
        {
            if (ServiceManager.Messages.AskQuestion(view, SR.CancelProcessQuestion))
            {
                process.Cancel();
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    private void BeginProcess()
    {
        view.BeginProgress();
    }

    private void EndProcess()
    {
        view.EndProgress();
        this.progressType = ProcessType.None;
    }

    private void BtnCancelClick(object sender, EventArgs e)
    {
        if (CheckHasActiveProcess())
        {
            if (!view.Modal)
            {
                view.Close();
            }
        }
        else
        {
            // Resetting DialogResult to None keeps a modal form from closing while the export
            // continues.
            view.DialogResult = DialogResult.None;
        }
    }

    private void View_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Covers every way of closing the form, not just the Close button.
        e.Cancel = !CheckHasActiveProcess();
    }

    /// <summary>
    /// Runs only after all checks pass; the model is passed to the resolved process as a
    /// constructor argument.
    /// </summary>
    private void BtnOkClick(object sender, EventArgs e)
    {
        if (!CheckProperties())
            return;

        try
        {
            process = Container.Resolve<DataSourceExport>(new object[] { _model });
        }
        catch (Exception ex)
        {
            // Rethrows the inner exception of a resolution failure so the caller sees the
            // underlying error.
            if (ex.InnerException != null)
                throw ex.InnerException;
            throw;
        }

        if (_model.DestinationType == StorageTypes.ScriptsFolder)
        {
            if (scriptsFolderSynchronizationOptionGroup != null)
            {
                // Assumes the resolved process carries SchemaComparisonOptions; another options
                // type makes this cast throw.
                var options = (SchemaComparisonOptions)process.Options;
                object Value = scriptsFolderSynchronizationOptionGroup.GetValue("ScriptsFolderStructure");
                options.ScriptsFolderStructureOptions.SetValue("ScriptsFolderStructure", Value);
            }
            process.Options.SetValue("SynchronizeType", SynchronizeType.Single);
        }

        // Handlers are attached before Start so no early event is missed.
        SubscribeProcessEvents(true);
        BeginProcess();
        process.Start(false);
    }

    private void cbDestinationPath_KeyPress(object sender, KeyPressEventArgs e)
    {
        isDestinationPathModified = true;
    }

    /// <summary>
    /// Unless the user edited the path, fills an empty path with the default and renames its last
    /// part after the database, keeping the extension for snapshots. Example: "C:\Out\Old.snap"
    /// with database "Sales" becomes "C:\Out\Sales.snap"; "C:\Scripts\Old" becomes
    /// "C:\Scripts\Sales". For a root path, where GetDirectoryName returns null, the path itself is
    /// used as the parent.
    /// </summary>
    private void CheckDestinationPath()
    {
        if (!isDestinationPathModified)
        {
            if (string.IsNullOrWhiteSpace(DestinationPath))
            {
                UpdateDestinationPath(false);
            }
            if (!string.IsNullOrEmpty(DestinationPath))
            {
                DestinationPath = Path.Combine(Path.GetDirectoryName(DestinationPath) ?? DestinationPath, SafeDatabaseName + (DestinationType == StorageTypes.ScriptsFolder ? string.Empty : Path.GetExtension(DestinationPath)));
            }
        }
    }

    /// <summary>
    /// The folder branch starts at the current or default folder. The file branch opens in the
    /// path's directory, or in the path itself when it has no extension.
    /// </summary>
    private void btnDestinationPath_Click()
    {
        if (DestinationType == StorageTypes.ScriptsFolder)
        {
            var folderBrowser = new FolderBrowserDialogExtended()
            {
                DirectoryPath = !string.IsNullOrEmpty(DestinationPath) ? DestinationPath : DefaultScriptFolderPath
            };
            if (folderBrowser.ShowDialog(view) == DialogResult.OK)
            {
                DestinationPath = folderBrowser.DirectoryPath;
            }
        }
        else
        {
            var folderBrowser = new SaveFileDialog()
            {
                Filter = string.Format(CompareSR.SchemaSnapshotFiles, ".snap"),
                FilterIndex = 1,
            };
            var path = string.IsNullOrEmpty(DestinationPath) ? DefaultSnapshotPath : DestinationPath;
            folderBrowser.InitialDirectory = Path.HasExtension(path) ? Path.GetDirectoryName(path) : path;
            var name = Path.GetFileName(path);
            // An empty name means the path ended with a separator, e.g. "C:\Snaps\" gives
            // "C:\Snaps\Sales.snap".
            if (string.IsNullOrEmpty(name))
            {
                name = Path.Combine(folderBrowser.InitialDirectory, SafeDatabaseName + ".snap");
            }
            folderBrowser.FileName = name;
            if (folderBrowser.ShowDialog(view) == DialogResult.OK)
            {
                // Only the file branch marks the path as user-chosen, and only when the chosen
                // file differs.
                if (DestinationPath != folderBrowser.FileName)
                    isDestinationPathModified = true;
                DestinationPath = folderBrowser.FileName;
            }
        }
    }

    /// <summary>
    /// The cloned group is created once and reused, so later openings show the same structure value
    /// that BtnOkClick reads from this group.
    /// </summary>
    private void OptionsButton_Click(object sender, EventArgs e)
    {
        if (scriptsFolderSynchronizationOptionGroup == null)
        {
            scriptsFolderSynchronizationOptionGroup = CreateSynchronizationOption();
        }

        using (var optionForm = new ScriptsFolderStructureOptionsForm(container,
        scriptsFolderSynchronizationOptionGroup.GetValue<ScriptFolderEntriesDataModel>("ScriptsFolderStructure")))
        {
            optionForm.ShowDialog();
        }
    }
    /// <summary>
    /// Removal works with fresh delegate instances because delegates compare equal by target and
    /// method.
    /// </summary>
    private void SubscribeProcessEvents(bool subscribe)
    {
        if (subscribe)
        {
            process.Progress += new EventHandler<StorageProgressEventArgs>(File_Progress);
            process.Done += new EventHandler<AsyncOperationEventArgs>(File_Done);
            process.Completed += new EventHandler<AsyncOperationEventArgs>(File_Completed);
            process.Error += new EventHandler<MessageErrorEventArgs>(File_Error);
            process.Failed += new EventHandler<AsyncExceptionEventArgs>(File_Failed);
        }
        else
        {
            process.Progress -= new EventHandler<StorageProgressEventArgs>(File_Progress);
            process.Done -= new EventHandler<AsyncOperationEventArgs>(File_Done);
            process.Completed -= new EventHandler<AsyncOperationEventArgs>(File_Completed);
            process.Error -= new EventHandler<MessageErrorEventArgs>(File_Error);
            process.Failed -= new EventHandler<AsyncExceptionEventArgs>(File_Failed);
        }
    }

    /// <summary>
    /// Ignored after a cancel request. On a modal form, setting DialogResult closes it; a non-modal
    /// form closes only when CloseAfterCreate is set.
    /// </summary>
    private void File_Completed(object sender, AsyncOperationEventArgs e)
    {
        if (process.CancelRequested)
            return;

        ServiceManager.Messages.ShowMessage(view, DestinationType == StorageTypes.ScriptsFolder
            ? SR.ScriptsFolderCreationComplete
            : SR.SnapshotCreationComplete,
            MessageIcon.Information);
        // Checked again after the message box returns.
        if (!process.CancelRequested)
        {
            view.DialogResult = DialogResult.OK;
            if (view.CloseAfterCreate && !view.Modal)
                view.Close();
        }
    }

    /// <summary>
    /// Ends the progress display and detaches the handlers so the finished process no longer drives
    /// the form.
    /// </summary>
    private void File_Done(object sender, EventArgs e)
    {
        EndProcess();
        SubscribeProcessEvents(false);
    }

    /// <summary>
    /// Progress is truncated to int. The bar's maximum grows to fit, and the position only moves
    /// forward: 120 against a maximum of 100 sets both to 120, and a later 50 is ignored. The label
    /// is shown on the first phase after None and retitled on each phase change.
    /// </summary>
    private void File_Progress(object sender, StorageProgressEventArgs e)
    {
        if (process.CancelRequested)
            return;
        var progress = (int)e.Progress;
        if (e.Progress > view.processBar.Properties.Maximum)
        {
            view.processBar.Properties.Maximum = progress;
        }
        if (progress > view.processBar.Position)
        {
            view.processBar.Position = progress;
        }
        if (progressType != e.Type)
        {
            if (progressType == ProcessType.None)
            {
                view.lbProcessObject.Visible = true;
            }
            progressType = e.Type;
            if (e.Type != ProcessType.None)
            {
                view.lbProcessObject.Text = GetOperationDescription(e.Type);
            }
        }
    }

    /// <summary>
    /// Phases other than the two snapshot steps give an empty label text.
    /// </summary>
    protected virtual string GetOperationDescription(ProcessType type)
    {
        if (type == ProcessType.CreatingSnapshot)
            return CompareSR.SchemaSnapshotDescribingOperation;
        if (type == ProcessType.SavingSnapshot)
            return CompareSR.SchemaSnapshotStoringOperation;
        return string.Empty;
    }

    private void File_Error(object sender, MessageErrorEventArgs e)
    {
        if (process.CancelRequested)
            return;
        ServiceManager.Messages.ShowError(view, e.ErrorMessage);
    }

    private void File_Failed(object sender, AsyncExceptionEventArgs e)
    {
        if (!process.CancelRequested)
            ServiceManager.HandleException(this, e.Exception);
    }

    /// <summary>
    /// Edits go to a clone, not to the group held by ServiceManager.Options.
    /// </summary>
    protected virtual ScriptsFolderSynchronizationOptionGroup CreateSynchronizationOption()
    {
        return (ScriptsFolderSynchronizationOptionGroup)ServiceManager.Options
            .GetOptionGroup("ScriptsFolderSynchronization")
            .Clone();
    }

    /// <summary>
    /// The source is checked first, and the destination only if the source passes, so no folder
    /// creation or deletion prompt appears for a bad source. Any destination other than Snapshot is
    /// checked as a folder.
    /// </summary>
    protected virtual bool CheckProperties()
    {
        view.Error = string.Empty;
        if (!CheckSource())
            return false;
        return DestinationType != StorageTypes.Snapshot ? CheckDestinationFolder() : CheckDestinationSnapshot();
    }

    protected virtual bool CheckSource()
    {
        switch (SourceType)
        {
            case StorageTypes.Database:
                if (Connection == null)
                {
                    view.Error = DbErrorsRes.NoConnection;
                    return false;
                }
                if (string.IsNullOrEmpty(Database))
                {
                    view.Error = DbErrorsRes.DbTableEditor_EmptyDatabase;
                    return false;
                }
                break;
            case StorageTypes.ScriptsFolder:
                if (string.IsNullOrEmpty(SourcePath) || !Directory.Exists(SourcePath))
                {
                    view.Error = string.Format(ErrorsRes.FolderNotExists, SourcePath);
                    return false;
                }
                break;
            case StorageTypes.Snapshot:
                if (string.IsNullOrEmpty(SourcePath) || !File.Exists(SourcePath))
                {
                    view.Error = string.Format(ErrorsRes.FileNotExists, SourcePath);
                    return false;
                }
                break;
            // An unknown source type fails without setting an error message.
            default:
                return false;
        }
        return true;
    }

    /// <summary>
    /// Rejects an empty path, invalid characters, or a length of 259 or more. Offers to create a
    /// missing folder; creating it ends the check with success. Only IOException from the creation
    /// is caught and shown.
    /// </summary>
    protected virtual bool CheckDestinationFolder()
    {
        var path = DestinationPath;
        if (string.IsNullOrEmpty(path))
        {
            view.Error = ErrorsRes.EmptyDirectory;
            return false;
        }

        if (!FileUtils.IsFileOrFolderPathValid(path))
        {
            view.Error = string.Format(ErrorsRes.InvalidFolderName, FileUtils.GetInvalidCharsString(false));
            return false;
        }

        if (path.Length >= 259)
        {
            view.Error = SR.PathIsTooLong;
            return false;
        }

        if (!Directory.Exists(path))
        {
            if (ServiceManager.Messages.AskQuestion(view, SR.CreateNonExistDirectoryQuestion, path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                    return true;
                }
                catch (IOException ex)
                {
                    ServiceManager.Messages.ShowError(view, ex.Message);
                }
            }
            return false;
        }

        // An empty folder passes. Otherwise the user is asked, and only a result of 0 goes on to
        // delete the folder's contents, which must also succeed.
        return !Directory.EnumerateFileSystemEntries(path).Any() ||
               ServiceManager.Messages.ShowMessage(view, CompareSR.ConfirmDeleteFolderContent, ServiceManager.Messages.DefaultCaption, new[] { GlossaryRes.YesButton, GlossaryRes.NoButton }, 1, 1, MessageIcon.Question) == 0 && DeleteFolderContent(path);
    }

    /// <summary>
    /// Invalid paths, including empty ones, are rejected. A name without the .snap extension gets
    /// it appended: "C:\Out\db" becomes "C:\Out\db.snap", "C:\Out\db.txt" becomes
    /// "C:\Out\db.txt.snap", and "db.SNAP" is kept. The length limit is applied after appending.
    /// </summary>
    protected virtual bool CheckDestinationSnapshot()
    {
        string path = DestinationPath;

        if (!FileUtils.IsFileOrFolderPathValid(path))
        {
            if (string.IsNullOrEmpty(path))
                view.Error = ErrorsRes.EmptyDirectory;
            else
                view.Error = string.Format(ErrorsRes.FileNameHasInvalidCharacters, FileUtils.GetInvalidCharsString(false));

            return false;
        }

        if (Path.GetExtension(path).ToLowerInvariant() != ".snap")
        {
            path += ".snap";
        }

        var directory = Path.GetDirectoryName(path);

        if (path.Length >= 259)
        {
            view.Error = SR.PathIsTooLong;
            return false;
        }

        // An existing file needs the user's consent; its read-only flag is then cleared so it can
        // be overwritten.
        if (File.Exists(path))
        {
            if (!ServiceManager.Messages.AskQuestion(null, SR.AskFileOverwrite, Path.GetFileName(DestinationPath)))
            {
                return false;
            }

            var fileInfo = new FileInfo(path);

            if (fileInfo.IsReadOnly)
            {
                fileInfo.IsReadOnly = false;
            }
        }
        else if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
        {
            if (ServiceManager.Messages.AskQuestion(view, SR.CreateNonExistDirectoryQuestion, directory))
            {
                try
                {
                    Directory.CreateDirectory(directory);
                    return true;
                }
                catch (IOException ex)
                {
                    ServiceManager.Messages.ShowError(view, ex.Message);
                }
            }

            return false;
        }

        // Writes the normalized name back so the process receives the .snap path.
        DestinationPath = path;
        return true;
    }

    /// <summary>
    /// Only top-level entries are enumerated; subfolders are removed recursively. Items deleted
    /// before a failure stay deleted, and exceptions other than IOException and
    /// UnauthorizedAccessException propagate.
    /// </summary>
    private bool DeleteFolderContent(string path)
    {
        var dirInfo = new DirectoryInfo(path);

        // Failures to delete top-level files or subfolders are reported and stop the deletion.
        foreach (var di in dirInfo.GetFiles())
        {
            try
            {
                di.Delete();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                ServiceManager.Messages.ShowError(null, string.Format(SR.DirectoryOrFileNotDelete, di.FullName));
                return false;
            }
        }
        foreach (var di in dirInfo.GetDirectories())
        {
            try
            {
                di.Delete(true);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                ServiceManager.Messages.ShowError(null, string.Format(SR.DirectoryOrFileNotDelete, di.FullName));
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Leaves the previous name in place when Database is empty. Otherwise it strips every invalid
    /// file-name and path character, e.g. "a/b:c" becomes "abc".
    /// </summary>
    private void UpdateSafeDatabaseName()
    {
        if (string.IsNullOrEmpty(Database))
            return;
        var toRemove = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
        var invalidCharacters = new Regex($"[{Regex.Escape(toRemove)}]");
        SafeDatabaseName = invalidCharacters.Replace(Database, "");
    }

    /// <summary>
    /// Clears the path and the edit flag so the forced UpdateDestinationPath builds a fresh default
    /// for the new type; the empty-path prompt is updated first to match the new type.
    /// </summary>
    private void ChangeDestinationType(StorageTypes value)
    {
        _model.DestinationType = value;
        DestinationPath = null;
        OnPropertyChanged(nameof(DestinationTypeIndex));
        OnPropertyChanged(nameof(CanCompressSnapshot));
        OnPropertyChanged(nameof(PathLabelText));
        view.cbDestinationPath.Properties.NullValuePrompt = NullPathPrompt;
        isDestinationPathModified = false;
        UpdateDestinationPath(true);
    }

    /// <summary>
    /// Matches the combo item for the model's current source type; used by SourceTypeIndex.
    /// </summary>
    private bool FindSourceItemPredicate(StorageTypeItem item)
    {
        return item.StorageType == _model.SourceType;
    }

    /// <summary>
    /// Same match for the destination type; used by DestinationTypeIndex.
    /// </summary>
    private bool FindDestinationItemPredicate(StorageTypeItem item)
    {
        return item.StorageType == _model.DestinationType;
    }
}
