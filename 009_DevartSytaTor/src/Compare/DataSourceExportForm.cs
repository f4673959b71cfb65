/*
 * Shows a dialog that exports a database schema, snapshot or scripts folder to a snapshot or
 * scripts folder, or opens a command-line settings editor for the same export. Each public Init
 * method builds a DataSourceExportModel and passes it to Init. Init resolves a
 * DataSourceExportViewModel from the container for that model and this form, binds the controls to
 * it, and starts asynchronous validation. When the view model reports a SourceType change, a
 * source editor control is created once per storage type, cached, and swapped into the source
 * panel. Outside callers drive the progress page and the wait overlay through the Begin/End
 * methods, which also mirror progress to the Windows taskbar. The registry hooks remember the last
 * confirmed destination for each destination kind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Compare.CommandLineSettingsEditor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.UI;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.Interfaces;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraBars.Navigation;
using Devart.Windows.Forms.XtraEditors;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Taskbar;

namespace Devart.SytaTor.Compare
{
    /// <summary>
    /// Provides a form for exporting a data source to a snapshot or a scripts folder.
    /// </summary>
    public class DataSourceExportForm : SizeableDialog, IDataSourceExportForm, IStandaloneWindow, IWindow, IDialog
    {
        /// <summary>
        /// Holds one source editor control per storage type, created on first use in
        /// UpdateOnTypeChanged. Switching back to a type reuses the same control and whatever it
        /// still holds.
        /// </summary>
        readonly Dictionary<StorageTypes, Control> _contols = new Dictionary<StorageTypes, Control>();
        /// <summary>
        /// Set only by Init. Every member that reads it, such as DestinationType, DestinationPath,
        /// the registry loader and IWindow.Caption, needs one of the Init methods to have run
        /// first.
        /// </summary>
        DataSourceExportViewModel _model;
        StorageTypes _source;
        /// <summary>
        /// Comes from the constructor and resolves the view model, database provider, destination
        /// presenter and command-line editor builders.
        /// </summary>
        IIocContainer _container;
        /// <summary>
        /// Handle returned by WaitOverlayControl.Show in OnWaitTimerTick. EndValidateSource closes
        /// it by reference.
        /// </summary>
        WaitOverlayControlHandle _waitHandle;
        NavigationFrame nfMain;
        NavigationPage npCreateScriptsFolder;
        NavigationPage npProgressBar;
        DLabelControl lbDestinationPath;
        DLabelControl lbError;
        DLabelControl lbOperationType;
        DImageComboBoxEdit cbDestinationType;
        DImageComboBoxEdit cbSourceType;
        DButtonEdit edPath;
        DCheckEdit chkCompress;
        DCheckEdit chkIncludeData;
        DCheckEdit chkDecrypt;
        DSimpleButton btScriptsFolderStructure;
        PanelControl pnSourceContainer;
        DSimpleButton btOk;
        DSimpleButton btCancel;
        DSimpleButton btSaveCmdLine;
        DProgressBarControl pbProgress;
        /// <summary>
        /// Delays the wait overlay by its 300 ms interval, so a validation that ends sooner never
        /// shows the overlay.
        /// </summary>
        Timer _waitTimer;
        
        /// <summary>
        /// Creates an instance of the <see cref="DataSourceExportForm"/> class.
        /// </summary>
        public DataSourceExportForm(IIocContainer container)
        {
            _container = container;
            InitializeComponent();
        }

        /// <summary>
        /// These internal accessors each return a designer field unchanged. OkButton is the only
        /// one that reaches btOk.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        internal DSimpleButton OkButton
        {
            get
            {
                return btOk;
            }
        }

        // The view model's names of the dialog's controls.
        internal DSimpleButton CloseButton => btCancel;

        internal DSimpleButton ButtonOptions => btScriptsFolderStructure;

        internal DButtonEdit cbDestinationPath => edPath;

        internal DImageComboBoxEdit cbSources => cbSourceType;

        internal DImageComboBoxEdit cbDestination => cbDestinationType;

        internal DProgressBarControl processBar => pbProgress;

        internal DLabelControl lbProcessObject => lbOperationType;

        /// <summary>
        /// Returns the same control as CloseButton.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        internal DSimpleButton CancelDialogButton
        {
            get
            {
                return btCancel;
            }
        }

        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        internal DSimpleButton ScriptsFolderStructureButton
        {
            get
            {
                return btScriptsFolderStructure;
            }
        }

        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        internal DButtonEdit PathEdit
        {
            get
            {
                return edPath;
            }
        }

        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        internal DImageComboBoxEdit SourceTypeEdit
        {
            get
            {
                return cbSourceType;
            }
        }

        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        internal DImageComboBoxEdit DestinationTypeEdit
        {
            get
            {
                return cbDestinationType;
            }
        }

        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        internal DLabelControl OperationTypeLabel
        {
            get
            {
                return lbOperationType;
            }
        }

        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        internal DProgressBarControl ProgressIndicator
        {
            get
            {
                return pbProgress;
            }
        }

        /// <summary>
        /// Specifies the export file type.
        /// </summary>
        public StorageTypes DestinationType => _model.DestinationType;

        /// <summary>
        /// Returns the export file path.
        /// </summary>
        public string DestinationPath => _model.DestinationPath;

        /// <summary>
        /// Provides HelpKeyword.
        /// </summary>
        protected override string HelpKeyword
        {
            get
            {
                return DbHelpKeywords.DataSourceExportForm;
            }
        }

        /// <summary>
        /// Initializes the form from database source.
        /// </summary>
        public void InitFromDb(IDataConnection dataConnection, string dbName, StorageTypes defaultDestination = StorageTypes.Folder)
        {
            // With no connection given, falls back to the default connection for the provider's
            // Guid. That lookup may also give null, and the model then gets a null Connection.
            if (dataConnection == null)
            {
                var connectionProvider = ServiceManager.GetService<IDataConnectionService>();
                var dbProvider = _container.Resolve<IDatabaseProvider>();
                dataConnection = connectionProvider.GetDefaultConnection(dbProvider.Guid);
            }
            // Takes the database name from the connection only when it is open and the caller gave
            // no name. A non-empty dbName argument always wins.
            if (dataConnection != null && dataConnection.ConnectionSupport.IsOpen && string.IsNullOrEmpty(dbName))
            {
                dbName = dataConnection.ConnectionSupport.Database;
            }
            var model = new DataSourceExportModel
            {
                SourceType = StorageTypes.DatabaseSchema,
                Connection = dataConnection?.ConnectionSupport,
                Database = dbName,
                DestinationType = defaultDestination
            };
            // Init is async void, so this call returns as soon as Init reaches its await, before
            // validation has finished.
            Init(model);
        }

        /// <summary>
        /// Initializes the form from snapshot.
        /// </summary>
        public void InitFromSnapshot(string path)
        {
            // A snapshot source starts with a scripts-folder destination.
            var model = new DataSourceExportModel
            {
                SourceType = StorageTypes.Snapshot,
                SourceSnapshotPath = path,
                DestinationType = StorageTypes.Folder,
            };
            Init(model);
        }

        /// <summary>
        /// Initializes the form as the command line utility generator dialog,
        /// with scripts folder as source.
        /// </summary>
        public void InitFromScriptsFolder(string path)
        {
            // A scripts-folder source starts with a snapshot destination.
            var model = new DataSourceExportModel
            {
                SourceType = StorageTypes.Folder,
                SourceFolderPath = path,
                DestinationType = StorageTypes.Snapshot,
            };
            Init(model);
        }

        /// <summary>
        /// Switches form to the progress bar page.
        /// </summary>
        public void BeginProgress()
        {
            // Shows the progress page and disables OK and the command-line button, so neither can
            // be used while an export runs. Cancel stays enabled.
            nfMain.SelectedPage = npProgressBar;
            btOk.Enabled = false;
            btSaveCmdLine.Enabled = false;

            // The taskbar calls run only where the platform supports them. Progress starts at 0 of
            // 100 in the Normal state, and OnProgressPositionChanged advances it.
            if (TaskbarManager.IsPlatformSupported)
            {
                TaskbarManager.Instance.SetProgressValue(0, 100, Handle);
                TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Normal, Handle);
            }
        }

        /// <summary>
        /// Switches form to the create script folder page.
        /// </summary>
        public void EndProgress()
        {
            // Returns early when the form is already disposed, so a late call does not touch
            // disposed controls or Handle.
            if (this.IsDisposed)
                return;

            nfMain.SelectedPage = npCreateScriptsFolder;
            btSaveCmdLine.Enabled = true;
            btOk.Enabled = true;

            if (TaskbarManager.IsPlatformSupported)
            {
                // Clears the taskbar indicator and resets its value to 0 of 100, undoing what
                // BeginProgress set.
                TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress, Handle);
                TaskbarManager.Instance.SetProgressValue(0, 100, Handle);
            }
        }

        /// <summary>
        /// Starts displaying a wait overlay control on the form.
        /// </summary>
        public void BeginValidateSource()
        {
            // Only starts the timer. The overlay appears when the timer ticks, unless
            // EndValidateSource stops the timer first.
            _waitTimer.Enabled = true;
        }

        /// <summary>
        /// Stops displaying a wait overlay control and enables the OK button.
        /// </summary>
        public void EndValidateSource()
        {
            // Closes any overlay the tick opened, stops a pending tick, and re-enables the OK
            // button that the tick disabled. OK is enabled whatever the validation found.
            WaitOverlayControl.Close(ref _waitHandle);
            _waitTimer.Enabled = false;
            btOk.Enabled = true;
        }

        /// <summary>
        /// The view model is resolved with both the model and this form, so it can call back into
        /// the form. The steps run in order: bindings, model-change handlers, default paths,
        /// destination path, source sync, and then the awaited validation.
        /// </summary>
        async void Init(DataSourceExportModel model)
        {
            _model = _container.Resolve<DataSourceExportViewModel>(model, this);
            SuspendLayout();

            // Caption
            DataBindings.Add(nameof(Text), _model, nameof(_model.Caption));

            // Source selection
            edPath.DataBindings.Add(nameof(edPath.Text), _model, nameof(_model.DestinationPath), false, DataSourceUpdateMode.OnPropertyChanged);
            // An empty destination path shows the model's prompt text instead of a blank box.
            edPath.Properties.NullValuePromptShowForEmptyValue = true;
            edPath.Properties.NullValuePrompt = _model.NullPathPrompt;
            // Each check box gets two bindings: Visible to the model's Can… flag and Checked to
            // its value. With OnPropertyChanged, a click writes back to the model at once.
            chkCompress.DataBindings.Add(nameof(chkCompress.Visible), _model, nameof(_model.CanCompressSnapshot), false, DataSourceUpdateMode.OnPropertyChanged);
            chkCompress.DataBindings.Add(nameof(chkCompress.Checked), _model, nameof(_model.CompressSnapshot), false, DataSourceUpdateMode.OnPropertyChanged);
            chkDecrypt.DataBindings.Add(nameof(chkDecrypt.Visible), _model, nameof(_model.CanDecryptObjects), false, DataSourceUpdateMode.OnPropertyChanged);
            chkDecrypt.DataBindings.Add(nameof(chkDecrypt.Checked), _model, nameof(_model.DecryptObjects), false, DataSourceUpdateMode.OnPropertyChanged);
            chkIncludeData.DataBindings.Add(nameof(chkIncludeData.Visible), _model, nameof(_model.CanIncludeData), false, DataSourceUpdateMode.OnPropertyChanged);
            chkIncludeData.DataBindings.Add(nameof(chkIncludeData.Checked), _model, nameof(_model.IncludeData), false, DataSourceUpdateMode.OnPropertyChanged);
            lbDestinationPath.DataBindings.Add(nameof(lbDestinationPath.Text), _model, nameof(_model.PathLabelText), false, DataSourceUpdateMode.OnPropertyChanged);
            btScriptsFolderStructure.DataBindings.Add(nameof(btScriptsFolderStructure.Visible), _model, nameof(_model.CanChangeScriptsFolderStructure), false, DataSourceUpdateMode.OnPropertyChanged);

            // View elements
            cbSourceType.DataBindings.Add(nameof(cbSourceType.SelectedIndex), _model, nameof(_model.SourceTypeIndex), false, DataSourceUpdateMode.OnPropertyChanged);
            // Both combo boxes bind SelectedIndex to the index properties of the view model, not
            // to the StorageTypes values themselves.
            cbDestinationType.DataBindings.Add(nameof(cbDestinationType.SelectedIndex), _model, nameof(_model.DestinationTypeIndex), false, DataSourceUpdateMode.OnPropertyChanged);
            // Mono's Windows Forms binding takes a value once and does not follow INotifyPropertyChanged: the bindings of a
            // changed property read it again (the folder named after the chosen database, a browsed folder).
            _model.PropertyChanged += (sender, e) =>
            {
                // The form itself is listed because it carries the caption binding. A control
                // bound above but left out of this array would not have its binding re-read. For
                // example, a DestinationPath change calls ReadValue only on edPath's Text binding.
                foreach (Control bound in new Control[] { this, edPath, chkCompress, chkDecrypt, chkIncludeData, lbDestinationPath, btScriptsFolderStructure, cbSourceType, cbDestinationType })
                    foreach (Binding binding in bound.DataBindings)
                        if (binding.BindingMemberInfo.BindingField == e.PropertyName)
                            binding.ReadValue();
            };

            // Sync View model
            _model.DefaultScriptFolderPath = Path.Combine(GetDefaultDirPath(), string.IsNullOrEmpty(_model.SafeDatabaseName) ? "scriptFolder" : _model.SafeDatabaseName);
            // Given a Documents folder D, a configured folder name Cfg and a database name Sales,
            // the scripts default is D\Cfg\Sales and the snapshot default is D\Cfg. With no
            // database name, the scripts default is D\Cfg\scriptFolder.
            _model.DefaultSnapshotPath = GetDefaultDirPath();
            // Subscribed before SyncStorageObjects and validation, so any SourceType change raised
            // from here on swaps the source control.
            _model.PropertyChanged += OnModelPropertyChanged;
            // Called with false here. LoadRegistryAdditionalInfo calls it again with true after it
            // replaces the defaults with saved folders.
            _model.UpdateDestinationPath(false);

            _model.SyncStorageObjects();
            // Ends the SuspendLayout begun at the start of Init without forcing an immediate
            // layout.
            ResumeLayout(false);

            // Code after this await, and any exception from it, runs after the calling Init method
            // has already returned.
            await _model.ValidateViewModelAsync();
        }

        /// <summary>
        /// Joins the user's Documents folder (SpecialFolder.Personal) with the configuration folder
        /// name from the shell's init parameters.
        /// </summary>
        private string GetDefaultDirPath()
        {
            var productDir = ServiceManager.Shell.InitParameters.ConfigFolderName;
            var directory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            return Path.Combine(directory, productDir);
        }

        /// <summary>
        /// Runs on pnSourceContainer.SizeChanged, after an auto-sized source control is swapped in.
        /// For example, with a client height of 512, an nfMain height of 440 and a preferred height
        /// of 470, the new client height is 512 - 440 + 470 = 542.
        /// </summary>
        private void OnSizeChange(object sender, EventArgs e)
        {
            // Keeps the width and fits the height to the navigation frame's preferred height, the
            // buttons below it kept.
            ClientSize = new Size(ClientSize.Width, ClientSize.Height - nfMain.Height + nfMain.PreferredSize.Height);
        }

        /// <summary>
        /// Any destination other than Snapshot takes the scripts-folder branch. Both branches copy
        /// the connection, database and decrypt flag from the model. The snapshot branch adds the
        /// compress flag and the folder branch adds the include-data flag. Each resolves an editor
        /// builder for the parameters and shows its editor model in a modal CmdSettingsEditorForm.
        /// </summary>
        private void OnCreateCmdLine(object sender, EventArgs e)
        {
            if (_model.DestinationType == StorageTypes.Snapshot)
            {
                var parameters = new SnapshotCommandLineParameters
                {
                    ProviderId = _container.Resolve<IDatabaseProvider>().Guid,
                    Connection = this._model.Connection,
                    DatabaseName = this._model.Database,
                    File = this._model.DestinationPath,
                    NeedCompress = this._model.CompressSnapshot,
                    NeedDecrypt = this._model.DecryptObjects
                };

                using (var form = new CmdSettingsEditorForm(
                    this._container
                        .Resolve<SnapshotCmdEditorBuilder>(this._container, parameters)
                        .EditorModel, 1307, UISR.CreateSnapshot))
                {
                    // Parent can only be set once the editor form exists, and it is set before the
                    // form is shown. The using block disposes the editor when the modal dialog
                    // closes.
                    parameters.Parent = form;
                    form.ShowDialog(this);
                }
            }
            else
            {
                var parameters = new ScriptsFolderCommandLineParameters
                {
                    ProviderId = _container.Resolve<IDatabaseProvider>().Guid,
                    Connection = this._model.Connection,
                    DatabaseName = this._model.Database,
                    Path = this._model.DestinationPath,
                    NeedDecrypt = this._model.DecryptObjects,
                    IncludeData = this._model.IncludeData
                };

                using (var form = new CmdSettingsEditorForm(
                    _container
                        .Resolve<ScriptsFolderCmdEditorBuilder>(this._container, parameters)
                        .EditorModel, 1311, UISR.CreateScriptsFolder))
                {
                    // Same order as the snapshot branch: the form is created, Parent is assigned,
                    // and only then is the dialog shown.
                    parameters.Parent = form;
                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Only SourceType is handled here. Every other property reaches the controls through the
        /// bindings set up in Init.
        /// </summary>
        void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DataSourceExportViewModel.SourceType))
            {
                UpdateOnTypeChanged();
            }
        }

        /// <summary>
        /// Controls.Clear only detaches the current source control, and the cache keeps it. Coming
        /// back to a type puts the same instance back with the values bound to it.
        /// </summary>
        private void UpdateOnTypeChanged()
        {
            pnSourceContainer.Controls.Clear();
            if (!_contols.ContainsKey(_model.SourceType))
            {
                var control = CreateControl(_model.SourceType);
                // Registered in Components as well, so the control has an owner while it is
                // detached from the panel.
                Components.Add(control);
                _contols[_model.SourceType] = control;
            }
            SuspendLayout();
            pnSourceContainer.Controls.Add(_contols[_model.SourceType]);
            ResumeLayout(false);
        }

        /// <summary>
        /// Binds each editor control two ways through a getter and setter pair. The snapshot and
        /// folder editors both read SourcePath but write SourceSnapshotPath and SourceFolderPath
        /// respectively. Only these three storage types get a control.
        /// </summary>
        private Control CreateControl(StorageTypes type)
        {
            var cmpService = _container.Resolve<IComparisonService>();
            // The scripts-folder editor is resolved from the comparison service's container, while
            // the other editors use this form's container.
            IIocContainer container = cmpService.Container;
            Control control = null;
            switch (type)
            {
                case StorageTypes.DatabaseSchema:
                    var dbDestination = new DestinationDatabaseControl
                    {
                        DestinationPresenter = _container.Resolve<IDatabaseDestinationPresenter>()
                    };
                    dbDestination.Bind(DestinationProperty.ConnectionSupport, _model, x => x.Connection, (m, v) => { m.Connection = v; });
                    dbDestination.Bind(DestinationProperty.SchemaName, _model, x => x.Database, (m, v) => { m.Database = v; });
                    control = dbDestination;

                    break;
                case StorageTypes.Snapshot:
                    var snapshotControl = new SnapshotDestinationControl(_container);
                    // Configures the editor as a source, with server information hidden.
                    snapshotControl.SetProperty(DestinationProperty.DisplayServerInformation, false);
                    snapshotControl.SetProperty(DestinationProperty.IsSource, true);
                    snapshotControl.Bind(DestinationProperty.SnapshotPath, _model, x => x.SourcePath, (m, v) => { m.SourceSnapshotPath = v; });
                    control = snapshotControl;
                    break;
                case StorageTypes.Folder:
                    var folderControl = container.Resolve<ScriptsFolderDestinationControl>();
                    folderControl.SetProperty(DestinationProperty.DisplayServerInformation, false);
                    folderControl.SetProperty(DestinationProperty.IsSource, true);
                    folderControl.Bind(DestinationProperty.ScriptsFolder, _model, x => x.SourcePath, (m, v) => { m.SourceFolderPath = v; });
                    control = folderControl;
                    break;
            }
            control.Dock = DockStyle.Top;

            return control;
        }

        /// <summary>
        /// Saves the last selected values to the system registry.
        /// </summary>
        protected override void SaveRegistryAdditionalInfo(RegistryKey key)
        {
            // Writes only when the dialog closed with OK and the destination path is not empty. A
            // Folder destination is stored under ScriptsFoldersFolder and any other destination
            // under Snapshots, so each kind keeps its own last path.
            base.SaveRegistryAdditionalInfo(key);

            if (!string.IsNullOrEmpty(this.DestinationPath)
                && this.DialogResult == DialogResult.OK)
            {                
                if (this.DestinationType == StorageTypes.Folder)
                {
                    key.SetValue("ScriptsFoldersFolder", this.DestinationPath);
                }
                else
                {
                    key.SetValue("Snapshots", this.DestinationPath);
                }
            }
        }

        /// <summary>
        /// Loads the default values from the system registry.
        /// </summary>
        protected override void LoadRegistryAdditionalInfo(RegistryKey key)
        {
            // Needs _model to be set. A missing value, or one that is not a string, becomes null
            // through the as cast and leaves the computed default in place. The destination path
            // is then recalculated from the defaults.
            base.LoadRegistryAdditionalInfo(key);

            var path = key.GetValue("ScriptsFoldersFolder") as string;

            if (!string.IsNullOrEmpty(path))
            {
                _model.DefaultScriptFolderPath = path;
            }

            var snapshotspath = key.GetValue("Snapshots") as string;

            if (!string.IsNullOrEmpty(snapshotspath))
            {
                _model.DefaultSnapshotPath = snapshotspath;
            }

            _model.UpdateDestinationPath(true);
        }

        #region IStandaloneWindow Members

        /// <summary>
        /// Gets or sets a value indicating whether to control closing of window after creation of the snapshot/script folder.
        /// </summary> 
        public bool CloseAfterCreate { get; set; }

        /// <summary>
        /// Gets whether window has been modified.
        /// </summary>
        public bool Modified
        {
            get
            {
                // Always false, so the window never reports unsaved changes.
                return false;
            }
        }

        /// <summary>
        /// Gets the wrapped window.
        /// </summary>
        public IWin32Window Window
        {
            get
            {
                return this;
            }
        }

        #endregion

        #region IWindow Members

        string IWindow.Caption
        {
            get
            {
                return _model.Caption;
            }
        }

        void IWindow.Close()
        {
            Close();
        }

        /// <summary>
        /// Makes the form visible and activates it, rather than calling Form.Show.
        /// </summary>
        void IWindow.Show()
        {
            Visible = true;
            Activate();
        }

        bool IWindow.Visible
        {
            get
            {
                return Visible;
            }
        }

        #endregion

        #region IDialog Members

        DialogResult IDialog.ShowDialog()
        {
            return ShowDialog();
        }

        DialogResult IDialog.ShowDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }

        #endregion

        #region IHelpContext Members

        /// <summary>
        /// Only stored. Nothing in this form reads it except the getter.
        /// </summary>
        IHelpContext _helpContext = null;

        /// <summary>
        /// Gets or sets the context of the Help topic to be sent when Help for a control is requested.
        /// </summary>
        public IHelpContext HelpContext
        {
            get { return _helpContext; }
            set
            {
                _helpContext = value;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the error text related to current export.
        /// </summary>
        public string Error
        {
            // The getter returns the label's current text, so it reflects what was last set.
            get { return lbError.Text; }
            internal set
            {
                // The tooltip carries the full text whenever there is an error, so the message
                // stays readable when AutoEllipsis cuts the label short. An empty error clears
                // both the tooltip and the icon, since image index -1 shows none.
                lbError.Text = value;
                lbError.ToolTip = string.Empty;

                if (!string.IsNullOrEmpty(lbError.Text))
                {
                    lbError.ToolTip = lbError.Text;
                }

                lbError.Appearance.ImageIndex = string.IsNullOrEmpty(lbError.Text) ? -1 : ServiceManager.Images.GetImageIndex(20);
            }
        }

        /// <summary>
        /// The form was shown, but was not active
        /// </summary>
        public void ShowNoActivate()
        {
            // Sets Visible only. Unlike IWindow.Show, it does not call Activate.
            this.Visible = true;
        }

        /// <summary>
        /// Reports the bar's Position against a fixed maximum of 100 on the taskbar.
        /// </summary>
        void OnProgressPositionChanged(object sender, EventArgs e)
        {
            if (TaskbarManager.IsPlatformSupported)
            {
                TaskbarManager.Instance.SetProgressValue(pbProgress.Position, 100, Handle);
            }
        }

        /// <summary>
        /// Fires at most once per BeginValidateSource, because it disables the timer. It places the
        /// overlay over the source and destination page and blocks OK until EndValidateSource runs.
        /// </summary>
        void OnWaitTimerTick(object sender, EventArgs e)
        {
            _waitHandle = WaitOverlayControl.Show(npCreateScriptsFolder, 300);
            _waitTimer.Enabled = false;
            btOk.Enabled = false;
        }

        /// <summary>
        /// CancelButton can only be assigned after InitializeComponentBase has created btCancel.
        /// useRegistrySaving is set first.
        /// </summary>
        void InitializeComponent()
        {
            this.useRegistrySaving = true;
            this.Name = nameof(DataSourceExportForm);
            this.CloseAfterCreate = true;
            InitializeComponentBase();
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(384, 512);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            base.Icon = Devart.SytaTor.Resources.Resources.SnapshotFormIcon;
            base.ShowIcon = true;
        }

        /// <summary>
        /// Builds the whole layout in code. The navigation frame holds the source and destination
        /// page and the progress page, and a button row sits below it under a separator.
        /// </summary>
        void InitializeComponentBase()
        {
            // Checks for the image service up front, because lbError and btSaveCmdLine take their
            // image list and indexes from it.
            Argument.VerifyNotNull(ServiceManager.Images, "Images");

            var lnSource = new DSeparator(CompareRes.DataSourceExportForm_lnSource_Text, HorzAlignment.Default) { Name = "lnSource" };

            var lbSourceType = new DLabelControl() { Name = "lbSourceType", Text = CompareRes.DataSourceExportForm_lbSourceType_Text };
            this.cbSourceType = new DImageComboBoxEdit() { Name = nameof(cbSourceType), Margin = new Padding(4, 0, 4, 4) };
            this.chkDecrypt = new DCheckEdit() { Name = nameof(chkDecrypt) };
            this.chkDecrypt.Properties.AutoWidth = true;
            this.chkDecrypt.Properties.Caption = CompareRes.DataSourceExportForm_chkDecrypt_Properties_Caption;
            this.pnSourceContainer = new PanelControl() { Name = "pnSourceContainer", Dock = DockStyle.Fill, Margin = Paddings.DefaultMargin, AutoSize = true, BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder };
            this.pnSourceContainer.SizeChanged += this.OnSizeChange;
            var tlpSource = new DTableLayoutPanel() { Name = "tlpSource", Margin = new Padding(8, 0, 0, 12) };
            tlpSource.InitColumnStyles(1);
            tlpSource.InitRowStyles(4);
            tlpSource.SuspendLayout();
            tlpSource.Controls.Add(lbSourceType, 0, 0);
            tlpSource.Controls.Add(cbSourceType, 0, 1);
            tlpSource.Controls.Add(pnSourceContainer, 0, 2);
            tlpSource.Controls.Add(chkDecrypt, 0, 3);
            tlpSource.ResumeLayout(false);

            var lnDestination = new DSeparator(CompareRes.DataSourceExportForm_lnDestination_Text, HorzAlignment.Default) { Name = "lnDestination" };

            var lbDestinationType = new DLabelControl() { Name = "lbDestinationType", Text = CompareRes.DataSourceExportForm_lbDestinationType_Text };
            this.cbDestinationType = new DImageComboBoxEdit() { Name = nameof(cbDestinationType), Margin = new Padding(4, 0, 4, 4) };
            this.lbDestinationPath = new DLabelControl() { Name = nameof(lbDestinationPath), Text = CompareRes.DataSourceExportForm_lbDestinationPath_Text };
            this.edPath = new DButtonEdit() { Name = nameof(edPath), Margin = new Padding(4, 0, 4, 4) };
            this.chkCompress = new DCheckEdit() { Name = nameof(chkCompress) };
            this.chkCompress.Properties.Caption = CompareRes.DataSourceExportForm_chkCompress_Properties_Caption;
            this.chkIncludeData = new DCheckEdit() { Name = nameof(chkIncludeData) };
            this.chkIncludeData.Properties.Caption = CompareRes.DataSourceExportForm_chkIncludeData_Properties_Caption;
            // This feature-based visibility is only the starting value. Init later binds Visible
            // to CanIncludeData.
            this.chkIncludeData.Visible = ServiceManager.Features.IsAvailable("DataComparer");
            this.btScriptsFolderStructure = new DSimpleButton() { Anchor = AnchorStyles.Top | AnchorStyles.Left, Name = nameof(btScriptsFolderStructure), Text = CompareRes.DataSourceExportForm_btScriptsFolderStructure_Text, Size = new Size(150, 23) };
            this.lbError = new DLabelControl() { Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, AutoEllipsis = true, AutoSizeMode = LabelAutoSizeMode.None, ImageAlignToText = ImageAlignToText.LeftTop, Name = "lbError" };
            this.lbError.Appearance.Options.UseBackColor = true;
            this.lbError.Appearance.Options.UseTextOptions = true;
            this.lbError.Appearance.TextOptions.WordWrap = WordWrap.NoWrap;
            this.lbError.Appearance.ImageList = ServiceManager.Images.ImageList;
            var tlpDestination = new DTableLayoutPanel() { Name = "tlpDestination", Margin = new Padding(8, 0, 0, 0) };
            tlpDestination.InitColumnStyles(1);
            // The last of the nine rows takes all remaining height, so rows 0 to 7 stay packed at
            // the top.
            tlpDestination.InitRowStyles(9, (8, new RowStyle(SizeType.Percent, 100)));
            tlpDestination.SuspendLayout();
            tlpDestination.Controls.Add(lbDestinationType, 0, 0);
            tlpDestination.Controls.Add(cbDestinationType, 0, 1);
            tlpDestination.Controls.Add(lbDestinationPath, 0, 2);
            tlpDestination.Controls.Add(edPath, 0, 3);
            tlpDestination.Controls.Add(chkCompress, 0, 4);
            tlpDestination.Controls.Add(chkIncludeData, 0, 4);
            tlpDestination.Controls.Add(btScriptsFolderStructure, 0, 5);
            // lbError sits in row 7, just above the filler row, and is anchored to the bottom of
            // its cell.
            tlpDestination.Controls.Add(lbError, 0, 7);
            tlpDestination.ResumeLayout(false);

            var tlpCreate = new DTableLayoutPanel() { Name = "tlpCreate", Padding = new Padding(8) };
            tlpCreate.InitColumnStyles(1);
            tlpCreate.InitRowStyles(4);
            tlpCreate.SuspendLayout();
            tlpCreate.Controls.Add(lnSource, 0, 0);
            tlpCreate.Controls.Add(tlpSource, 0, 1);
            tlpCreate.Controls.Add(lnDestination, 0, 2);
            tlpCreate.Controls.Add(tlpDestination, 0, 3);
            tlpCreate.ResumeLayout(false);
            this.npCreateScriptsFolder = new NavigationPage() { Name = nameof(npCreateScriptsFolder), Margin = Padding.Empty, Padding = Padding.Empty };
            this.npCreateScriptsFolder.Controls.Add(tlpCreate);
            this.npCreateScriptsFolder.Enabled = true;

            this.lbOperationType = new DLabelControl() { Name = nameof(lbOperationType) };
            this.pbProgress = new DProgressBarControl() { Name = "pbProgress", Dock = DockStyle.Fill };
            this.pbProgress.PositionChanged += this.OnProgressPositionChanged;
            var tlpProgress = new DTableLayoutPanel() { Name = "tlpProgress" };
            // Rows 0 and 3 share the leftover height 40 to 60, so the label and progress bar sit
            // about 40% of the way down the page.
            tlpProgress.InitColumnStyles(1, (0, new ColumnStyle(SizeType.Percent, 100)));
            tlpProgress.InitRowStyles(4, 
                (0, new RowStyle(SizeType.Percent, 40)), 
                (3, new RowStyle(SizeType.Percent, 60)));
            tlpProgress.SuspendLayout();
            tlpProgress.Controls.Add(lbOperationType, 0, 1);
            tlpProgress.Controls.Add(pbProgress, 0, 2);
            tlpProgress.ResumeLayout(false);
            this.npProgressBar = new NavigationPage() { Enabled = true, Name = "npProgressBar", Margin = Padding.Empty, Padding = new Padding(8) };
            this.npProgressBar.Controls.Add(tlpProgress);

            // Transition animation is off, so BeginProgress and EndProgress switch pages
            // immediately.
            this.nfMain = new DNavigationFrame() { Dock = DockStyle.Fill, Margin = Padding.Empty, Name = "nfMain", Padding = Padding.Empty };
            this.nfMain.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
            this.nfMain.SuspendLayout();
            this.nfMain.Pages.AddRange(new NavigationPageBase[] { npCreateScriptsFolder, npProgressBar });
            this.nfMain.ResumeLayout(false);
            // The dialog opens on the source and destination page. BeginProgress and EndProgress
            // are the only code here that switches pages.
            this.nfMain.SelectedPage = npCreateScriptsFolder;
            this.btSaveCmdLine = new DSimpleButton() { Anchor = AnchorStyles.Left, Name = nameof(btSaveCmdLine), Text = CompareRes.DataSourceExportForm_btSaveCmdLine_Text, Size = new Size(150, 23) };
            this.btSaveCmdLine.Click += this.OnCreateCmdLine;
            this.btSaveCmdLine.ImageList = ServiceManager.Images.ImageList;
            this.btSaveCmdLine.ImageIndex = ServiceManager.Images.GetImageIndex(ImageName.SaveCommandLine);
            // The command-line button appears only when either command-line feature is available.
            this.btSaveCmdLine.Visible = ServiceManager.Features.IsAvailable("SchemaComparerCmd")
                               || ServiceManager.Features.IsAvailable("DataComparerCommandLine");
            this.btOk = new DSimpleButton() { Name = nameof(btOk), Text = CompareRes.DataSourceExportForm_btOk_Text };
            this.btCancel = new DSimpleButton() { Name = nameof(btCancel), Text = CompareRes.DataSourceExportForm_btCancel_Text };
            // Cancel closes the dialog with DialogResult.Cancel, so SaveRegistryAdditionalInfo
            // stores nothing after a cancel.
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            var tlpButtons = new DTableLayoutPanel() { Name = "tlpButtons", Padding = new Padding(8) };
            // The first column takes all spare width. OK and Cancel stay at the right, and the
            // left-anchored command-line button stays at the left.
            tlpButtons.InitColumnStyles(3, (0, new ColumnStyle(SizeType.Percent, 100)));
            tlpButtons.InitRowStyles(1);
            tlpButtons.SuspendLayout();
            tlpButtons.Controls.Add(btSaveCmdLine, 0, 1);
            tlpButtons.Controls.Add(btOk, 1, 1);
            tlpButtons.Controls.Add(btCancel, 2, 1);
            tlpButtons.ResumeLayout(false);
            var lnButtons = new DSeparator(LabelLineOrientation.Horizontal) { Name = "lnButtons", Margin = Padding.Empty };
            var tlpMain = new DTableLayoutPanel { Name = "tlpMain" };
            tlpMain.InitColumnStyles(1, (0, new ColumnStyle(SizeType.Percent, 100)));
            // Row 0 takes all height left over after the separator and the button row, and nfMain
            // fills it.
            tlpMain.InitRowStyles(3, (0, new RowStyle(SizeType.Percent, 100)));
            tlpMain.SuspendLayout();
            tlpMain.Controls.Add(this.nfMain, 0, 0);
            tlpMain.Controls.Add(lnButtons, 0, 1);
            tlpMain.Controls.Add(tlpButtons, 0, 2);
            tlpMain.ResumeLayout(false);
            this.Controls.Add(tlpMain);

            // The timer is created in Components with a 300 ms interval, which is the delay before
            // the wait overlay can appear.
            this._waitTimer = new Timer(this.Components) { Interval = 300 };
            this._waitTimer.Tick += this.OnWaitTimerTick;
        }
    }
}
