using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.UI;
using Devart.Shell;
using Devart.Shell.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using UserRes = Devart.SytaTor.CompareRes;

namespace Devart.SytaTor.Controls
{
    public class ScriptsFolderDestinationControl : DestinationControl
    {
        private bool _allowChangeScriptsFolder;
        private bool _allowExportAsPackage;
        private ScriptFolderMetadataProvider _scriptsFolderDatabaseProvider;
        private readonly IIocContainer _container;
        private IContainer components;
        protected TableLayoutPanel tlpLayout;
        private FlowLayoutPanel pnButtons;
        private LabelControl lbScriptsFolder;
        protected ScriptsFolderComboBox cbScriptsFolder;
        private LabelControl lbServerVersion;
        protected Devart.Windows.Forms.XtraEditors.DComboBoxEdit cbServerVersion;
        private LabelControl lbDefaultCollation;
        protected ComboBoxWithActiveItem cbDefaultCollation;
        protected CheckEdit chkUseAnotherProps;
        private bool allowBrowseScriptsFolder = true;

        /// <summary>
        /// LoadServerVersionsItems is virtual and runs here, so an override runs before the derived
        /// constructor body.
        /// </summary>
        public ScriptsFolderDestinationControl(Devart.Shell.IIocContainer container)
        {
            InitializeComponent();
            InitializeLocalization();
            _container = container;
            DoubleBuffered = true;
            InitializeServerVersions();
        }

        protected IIocContainer IocContainer => _container;

        /// <summary>
        /// Resolved once, on first use, and cached. If the container returns another
        /// IScriptFolderMetadataProvider implementation, the cast yields null.
        /// </summary>
        protected Devart.SytaTor.Compare.MetadataProviders.ScriptFolderMetadataProvider ScriptsFolderMetadataProvider
        {
            get
            {
                if (_scriptsFolderDatabaseProvider == null)
                {
                    var provider = IocContainer.Resolve<IScriptFolderMetadataProvider>() as Devart.SytaTor.Compare.MetadataProviders.ScriptFolderMetadataProvider;
                    _scriptsFolderDatabaseProvider = provider;
                }
                return _scriptsFolderDatabaseProvider;
            }
        }

        /// <summary>
        /// Hook for derived controls to fill cbServerVersion; the list is cleared just before it is
        /// called.
        /// </summary>
        protected virtual void LoadServerVersionsItems()
        {
        }

        protected virtual void SetServerVersion()
        {
            SetProperty(DestinationProperty.ServerVersion, ScriptsFolderMetadataProvider.ServerVersion);
        }

        protected virtual void UpdateControlsVisibility()
        {
            chkUseAnotherProps.Visible = _allowExportAsPackage;
            // Version and collation can be edited only when a folder is chosen, browsing is
            // allowed, and the database-properties box is unchecked or hidden.
            cbDefaultCollation.Enabled = cbServerVersion.Enabled = !string.IsNullOrEmpty(cbScriptsFolder.ScriptsFolderPath) && allowBrowseScriptsFolder && (!chkUseAnotherProps.Checked || !chkUseAnotherProps.Visible);
        }
        
        private void ClearServerVersionItems()
        {
            cbServerVersion.Properties.Items.Clear();
        }

        private void InitializeServerVersions()
        {
            ClearServerVersionItems();
            LoadServerVersionsItems();
        }

        private void BrowseScriptsFolder()
        {
            // The form is resolved from the comparison service's container and disposed when the
            // dialog closes.
            using (IDataSourceExportForm form = IocContainer.Resolve<IComparisonService>().Container.Resolve<IDataSourceExportForm>())
            {
                IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().GetDefaultConnection(IocContainer.Resolve<IDatabaseProvider>().Guid);
                // The current database becomes the initial catalog only when it is not a system
                // database; otherwise null is passed. The cast assumes "IsSystemDatabase" always
                // yields a bool.
                string initialCatalog = connection?.ConnectionSupport?.ServerInformation != null && !(bool)connection.ConnectionSupport.ServerInformation.GetProperty("IsSystemDatabase", connection.ConnectionSupport.Database) ? connection.ConnectionSupport.Database : null;
                form.InitFromDb(connection, initialCatalog, StorageTypes.Scripts);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    string path = form.DestinationPath;
                    // Assigning the same path would not raise EditValueChanged, so the change is
                    // announced by hand so listeners still reload after the dialog confirms the
                    // unchanged folder.
                    bool fireEvent = string.Equals(cbScriptsFolder.ScriptsFolderPath, path);
                    cbScriptsFolder.EditValue = path;
                    if (fireEvent)
                        RaiseBindablePropertyChanged(DestinationProperty.ScriptsFolder);
                }
            }

            // Keeps the chosen path in the drop-down history, once only.
            if (!string.IsNullOrEmpty(cbScriptsFolder.ScriptsFolderPath) && !cbScriptsFolder.Properties.Items.Contains(cbScriptsFolder.ScriptsFolderPath))
            {
                cbScriptsFolder.Properties.Items.Add(cbScriptsFolder.ScriptsFolderPath);
            }
        }

        public override bool IsValid
        {
            get
            {
                // Valid only if the folder exists on disk, a version is chosen and the collation
                // is a non-empty string.
                return !string.IsNullOrEmpty(cbScriptsFolder.ScriptsFolderPath) &&
                       Directory.Exists(cbScriptsFolder.ScriptsFolderPath) &&
                       cbServerVersion.EditValue != null && !string.IsNullOrEmpty(cbDefaultCollation.EditValue as string);
            }
        }

        public override bool CanCopy
        {
            get
            {
                return true;
            }
        }

        public override bool IsBusy
        {
            get { return false; }
        }

        public override StorageTypes Type
        {
            get { return StorageTypes.Scripts; }
        }

        public override bool IsPropertySupported(DestinationProperty property)
        {
            return property == DestinationProperty.ScriptsFolder ||
                   property == DestinationProperty.FolderPath ||
                   property == DestinationProperty.ServerVersion ||
                   property == DestinationProperty.DefaultCollation ||
                   property == DestinationProperty.AllowBrowseScriptsFolder ||
                   property == DestinationProperty.AllowCreateScriptsFolder ||
                   property == DestinationProperty.UseScriptsAsPackage ||
                   property == DestinationProperty.MetadataProvider;
        }

        public override object GetProperty(DestinationProperty property)
        {
            switch (property)
            {
                // The comparison page reads the folder as FolderPath, the collation as ConnectionCharacterSet, and a
                // side's database (a scripts folder has none) as Database.
                case DestinationProperty.ScriptsFolder:
                case DestinationProperty.FolderPath:
                    return cbScriptsFolder.ScriptsFolderPath;
                case DestinationProperty.ServerVersion:
                    return cbServerVersion.EditValue;
                case DestinationProperty.DefaultCollation:
                case DestinationProperty.ConnectionCharacterSet:
                    return cbDefaultCollation.EditValue;
                case DestinationProperty.Database:
                    return null;
                case DestinationProperty.SchemaName:
                    return ScriptsFolderMetadataProvider.SchemaName;
                case DestinationProperty.AllowBrowseScriptsFolder:
                    return allowBrowseScriptsFolder;
                case DestinationProperty.AllowCreateScriptsFolder:
                    return _allowChangeScriptsFolder;
                case DestinationProperty.AllowExportAsPackage:
                    return _allowExportAsPackage;
                case DestinationProperty.UseScriptsAsPackage:
                    return chkUseAnotherProps.Checked;
                case DestinationProperty.MetadataProvider:
                    return ScriptsFolderMetadataProvider;
                default:
                    // Properties outside GetProperty's cases, including ones IsPropertySupported
                    // accepts, throw here.
                    throw new NotSupportedException();
            }
        }

        public override void SetProperty(DestinationProperty property, object value)
        {
            string stringValue = value as string;
            switch (property)
            {
                case DestinationProperty.ScriptsFolder:
                case DestinationProperty.FolderPath:
                    cbScriptsFolder.Initialize(stringValue);
                    RaiseBindablePropertyChanged(DestinationProperty.ScriptsFolder);
                    break;
                case DestinationProperty.ServerVersion:
                    // A null or empty version is ignored: the combo keeps its value and no change
                    // is raised.
                    if (!string.IsNullOrEmpty(stringValue))
                    {
                        cbServerVersion.EditValue = stringValue;
                        RaiseBindablePropertyChanged(property);
                    }
                    break;
                case DestinationProperty.DefaultCollation:
                case DestinationProperty.ConnectionCharacterSet:
                    // Same rule as the version: an empty collation never clears the selection.
                    if (!string.IsNullOrEmpty(stringValue))
                    {
                        cbDefaultCollation.EditValue = stringValue;
                        RaiseBindablePropertyChanged(property);
                    }
                    break;
                case DestinationProperty.AllowBrowseScriptsFolder:
                    // value must be a bool; a null or other type throws on the cast.
                    allowBrowseScriptsFolder = (bool)value;
                    // Index 1 is taken to be the browse button and index 2 the create button, in
                    // the order ScriptsFolderComboBox adds them.
                    cbScriptsFolder.Properties.Buttons[1].Visible = allowBrowseScriptsFolder;
                    UpdateControlsVisibility();
                    break;
                case DestinationProperty.AllowCreateScriptsFolder:
                    _allowChangeScriptsFolder = (bool)value;
                    cbScriptsFolder.Properties.Buttons[2].Visible = _allowChangeScriptsFolder;
                    // The prompt invites the ellipsis only when the folder may be created;
                    // otherwise the empty field shows nothing.
                    cbScriptsFolder.Properties.NullValuePrompt = _allowChangeScriptsFolder ? SR.ClickEllipsisToSelectFolder : null;
                    cbScriptsFolder.Properties.NullValuePromptShowForEmptyValue = true;
                    break;
                case DestinationProperty.AllowExportAsPackage:
                    _allowExportAsPackage = (bool)value;
                    UpdateControlsVisibility();
                    break;
                case DestinationProperty.UseScriptsAsPackage:
                    chkUseAnotherProps.Checked = (bool)value;
                    break;
                case DestinationProperty.UseScriptsAsPackageCaption:
                    chkUseAnotherProps.Text = (string)value;
                    break;
                // Setting MetadataProvider, SchemaName or any other unlisted property throws.
                default:
                    throw new NotSupportedException();
            }
        }

        public override void UpdateProperty(DestinationProperty property)
        {
            switch (property)
            {
                case DestinationProperty.ServerVersion:
                    // Throws if no version is selected, because EditValue is null.
                    ScriptsFolderMetadataProvider.ServerVersion = GetProperty(property).ToString();
                    break;
                case DestinationProperty.DefaultCollation:
                    ScriptsFolderMetadataProvider.Collation = (string)GetProperty(DestinationProperty.DefaultCollation);
                    break;
            }
        }

        public override bool NeedChangeProvider(IMetadataProvider provider)
        {
            // A missing provider or one of another storage type always has to be replaced.
            if (provider == null ||
                provider.Type != StorageTypes.Scripts)
            {
                return true;
            }

            var scriptsProvider = provider as ScriptFolderMetadataProvider;

            // Rebuild when folder, collation or version differ from this control's provider.
            return scriptsProvider.FolderPath != cbScriptsFolder.ScriptsFolderPath || scriptsProvider.Collation != ScriptsFolderMetadataProvider.Collation || scriptsProvider.ServerVersion != ScriptsFolderMetadataProvider.ServerVersion;
        }

        public override bool Equals(IDestination target)
        {
            // The target's values are cast to string, so a target returning another type throws. A
            // null on both sides counts as equal.
            return cbScriptsFolder.ScriptsFolderPath == (string)target.GetProperty(DestinationProperty.ScriptsFolder) &&
                (cbServerVersion.EditValue as string) == (string)target.GetProperty(DestinationProperty.ServerVersion) &&
                (cbDefaultCollation.EditValue as string) == (string)target.GetProperty(DestinationProperty.DefaultCollation);
        }

        public override void CopyFrom(IDestination source)
        {
            // Order matters. The package flag goes first so the enabled state is right. The folder
            // goes before collation and version because a folder change loads the provider and
            // overwrites both combos; the source's values must be applied after that.
            SetProperty(DestinationProperty.UseScriptsAsPackage, source.GetProperty(DestinationProperty.UseScriptsAsPackage));
            SetProperty(DestinationProperty.ScriptsFolder, source.GetProperty(DestinationProperty.ScriptsFolder));
            SetProperty(DestinationProperty.DefaultCollation, source.GetProperty(DestinationProperty.DefaultCollation));
            SetProperty(DestinationProperty.ServerVersion, source.GetProperty(DestinationProperty.ServerVersion));
        }

        private void cbScriptsFolder_EditValueChanged(object sender, EventArgs e)
        {
            UpdateControlsVisibility();
            if (string.IsNullOrEmpty(cbScriptsFolder.ScriptsFolderPath))
            {
                return;
            }
            try
            {
                // FolderPath must be set before Load so the provider reads the newly chosen
                // folder.
                ScriptsFolderMetadataProvider.FolderPath = cbScriptsFolder.ScriptsFolderPath;
                ScriptsFolderMetadataProvider.Load();
                // The version read from the folder is used directly only when the list offers it.
                // Otherwise SetServerVersion sends it through SetProperty, which ignores a null or
                // empty version.
                if (cbServerVersion.Properties.Items.Contains(_scriptsFolderDatabaseProvider.ServerVersion))
                    cbServerVersion.EditValue = _scriptsFolderDatabaseProvider.ServerVersion;
                else
                    SetServerVersion();
                // A collation missing from the list leaves the current selection untouched.
                if (cbDefaultCollation.Properties.Items.Contains(_scriptsFolderDatabaseProvider.Collation))
                    cbDefaultCollation.EditValue = _scriptsFolderDatabaseProvider.Collation;
            }
            catch (Exception ex)
            {
                // Only a MessageException wrapped as the inner exception reaches the user. Any
                // other load failure leaves the combos as they were, and the folder change is
                // still announced below.
                if (ex.InnerException is MessageException)
                    throw ex.InnerException;
            }
            RaiseBindablePropertyChanged(DestinationProperty.ScriptsFolder);
        }

        private void cbServerVersion_EditValueChanged(object sender, EventArgs e)
        {
            RaiseBindablePropertyChanged(DestinationProperty.ServerVersion);
        }

        private void cbDefaultCollation_EditValueChanged(object sender, EventArgs e)
        {
            RaiseBindablePropertyChanged(DestinationProperty.DefaultCollation);
        }

        private void chkUseAnotherProps_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControlsVisibility();
        }

        private void cbScriptsFolder_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Only the ellipsis button opens the folder dialog; the other buttons are handled by
            // the combo itself.
            if (e.Button.Kind == ButtonPredefines.Ellipsis)
            {
                BrowseScriptsFolder();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tlpLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lbScriptsFolder = new DevExpress.XtraEditors.LabelControl();
            this.cbScriptsFolder = new Devart.SytaTor.UI.ScriptsFolderComboBox();
            this.pnButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.lbServerVersion = new DevExpress.XtraEditors.LabelControl();
            this.cbServerVersion = new Devart.Windows.Forms.XtraEditors.DComboBoxEdit();
            this.lbDefaultCollation = new DevExpress.XtraEditors.LabelControl();
            this.cbDefaultCollation = new Devart.Shell.Controls.ComboBoxWithActiveItem();
            this.chkUseAnotherProps = new DevExpress.XtraEditors.CheckEdit();
            this.tlpLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbScriptsFolder.Properties)).BeginInit();
            this.pnButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbServerVersion.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDefaultCollation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseAnotherProps.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpLayout
            // 
            this.tlpLayout.AutoSize = true;
            this.tlpLayout.ColumnCount = 1;
            this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpLayout.Controls.Add(this.lbScriptsFolder, 0, 0);
            this.tlpLayout.Controls.Add(this.cbScriptsFolder, 0, 1);
            this.tlpLayout.Controls.Add(this.pnButtons, 0, 2);
            this.tlpLayout.Controls.Add(this.lbServerVersion, 0, 3);
            this.tlpLayout.Controls.Add(this.cbServerVersion, 0, 4);
            this.tlpLayout.Controls.Add(this.lbDefaultCollation, 0, 5);
            this.tlpLayout.Controls.Add(this.cbDefaultCollation, 0, 6);
            this.tlpLayout.Controls.Add(this.chkUseAnotherProps, 0, 7);
            this.tlpLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpLayout.Location = new System.Drawing.Point(0, 0);
            this.tlpLayout.Margin = new System.Windows.Forms.Padding(0);
            this.tlpLayout.Name = "tlpLayout";
            this.tlpLayout.RowCount = 8;
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.Size = new System.Drawing.Size(100, 274);
            this.tlpLayout.TabIndex = 0;
            // 
            // lbScriptsFolder
            // 
            this.lbScriptsFolder.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lbScriptsFolder.Location = new System.Drawing.Point(0, 0);
            this.lbScriptsFolder.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.lbScriptsFolder.Name = "lbScriptsFolder";
            this.lbScriptsFolder.Size = new System.Drawing.Size(115, 13);
            this.lbScriptsFolder.TabIndex = 0;
            this.lbScriptsFolder.Text = "Database &scripts folder:";
            // 
            // cbScriptsFolder
            // 
            this.cbScriptsFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cbScriptsFolder.ForceRefresh = true;
            this.cbScriptsFolder.Location = new System.Drawing.Point(0, 17);
            this.cbScriptsFolder.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.cbScriptsFolder.Name = "cbScriptsFolder";
            this.cbScriptsFolder.Size = new System.Drawing.Size(100, 20);
            this.cbScriptsFolder.TabIndex = 1;
            this.cbScriptsFolder.InplaceNewButtonVisible = true;
            this.cbScriptsFolder.Properties.DynamicPopupWidth = true;
            this.cbScriptsFolder.EditValueChanged += new System.EventHandler(this.cbScriptsFolder_EditValueChanged);
            this.cbScriptsFolder.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbScriptsFolder_ButtonClick);
            // 
            // pnButtons
            // 
            this.pnButtons.AutoSize = true;
            this.pnButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnButtons.Location = new System.Drawing.Point(0, 45);
            this.pnButtons.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.pnButtons.Name = "pnButtons";
            this.pnButtons.Size = new System.Drawing.Size(144, 32);
            this.pnButtons.TabIndex = 3;
            // 
            // lbServerVersion
            // 
            this.lbServerVersion.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lbServerVersion.Location = new System.Drawing.Point(0, 85);
            this.lbServerVersion.Margin = new System.Windows.Forms.Padding(0, 8, 8, 4);
            this.lbServerVersion.Name = "lbServerVersion";
            this.lbServerVersion.Size = new System.Drawing.Size(74, 13);
            this.lbServerVersion.TabIndex = 5;
            this.lbServerVersion.Text = "Server &Version:";
            // 
            // cbServerVersion
            // 
            this.cbServerVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cbServerVersion.Enabled = false;
            this.cbServerVersion.Location = new System.Drawing.Point(0, 102);
            this.cbServerVersion.Margin = new System.Windows.Forms.Padding(0);
            this.cbServerVersion.Name = "cbServerVersion";
            this.cbServerVersion.Properties.AutoComplete = false;
            this.cbServerVersion.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.cbServerVersion.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbServerVersion.Size = new System.Drawing.Size(100, 20);
            this.cbServerVersion.TabIndex = 1;
            this.cbServerVersion.EditValueChanged += new System.EventHandler(this.cbServerVersion_EditValueChanged);
            // 
            // lbDefaultCollation
            // 
            this.lbDefaultCollation.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lbDefaultCollation.Location = new System.Drawing.Point(0, 130);
            this.lbDefaultCollation.Margin = new System.Windows.Forms.Padding(0, 8, 8, 4);
            this.lbDefaultCollation.Name = "lbDefaultCollation";
            this.lbDefaultCollation.Size = new System.Drawing.Size(83, 13);
            this.lbDefaultCollation.TabIndex = 7;
            this.lbDefaultCollation.Text = "De&fault Collation:";
            // 
            // cbDefaultCollation
            // 
            this.cbDefaultCollation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cbDefaultCollation.CanBeEmpty = false;
            this.cbDefaultCollation.Enabled = false;
            this.cbDefaultCollation.ForceRefresh = true;
            this.cbDefaultCollation.Initialized = false;
            this.cbDefaultCollation.Location = new System.Drawing.Point(0, 147);
            this.cbDefaultCollation.Margin = new System.Windows.Forms.Padding(0);
            this.cbDefaultCollation.Name = "cbDefaultCollation";
            this.cbDefaultCollation.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.cbDefaultCollation.Properties.PopupSizeable = true;
            this.cbDefaultCollation.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbDefaultCollation.Size = new System.Drawing.Size(100, 20);
            this.cbDefaultCollation.TabIndex = 2;
            this.cbDefaultCollation.EditValueChanged += new System.EventHandler(this.cbDefaultCollation_EditValueChanged);
            // 
            // chkUseAnotherProps
            // 
            this.chkUseAnotherProps.Location = new System.Drawing.Point(0, 175);
            this.chkUseAnotherProps.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.chkUseAnotherProps.Name = "chkUseAnotherProps";
            this.chkUseAnotherProps.Properties.AutoWidth = true;
            this.chkUseAnotherProps.Properties.Caption = "Use database properties";
            this.chkUseAnotherProps.Size = new System.Drawing.Size(140, 19);
            this.chkUseAnotherProps.TabIndex = 8;
            this.chkUseAnotherProps.CheckedChanged += new System.EventHandler(this.chkUseAnotherProps_CheckedChanged);
            // 
            // ScriptsFolderDestinationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tlpLayout);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ScriptsFolderDestinationControl";
            this.Padding = Devart.Windows.Forms.Paddings.DefaultPadding;
            this.Size = new System.Drawing.Size(100, 274);
            this.tlpLayout.ResumeLayout(false);
            this.tlpLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbScriptsFolder.Properties)).EndInit();
            this.pnButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbServerVersion.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDefaultCollation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseAnotherProps.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Localization

        private void InitializeLocalization()
        {
            this.lbScriptsFolder.Text = UserRes.ScriptsFolderDestinationControl_lbScriptsFolder_Text;
            this.lbServerVersion.Text = UserRes.ScriptsFolderDestinationControl_lbServerVersion_Text;
            this.lbDefaultCollation.Text = UserRes.ScriptsFolderDestinationControl_lbDefaultCollation_Text;
            this.chkUseAnotherProps.Properties.Caption = UserRes.ScriptsFolderDestinationControl_chkUseAnotherProps_Properties_Caption;
        }
        #endregion
    }
}
