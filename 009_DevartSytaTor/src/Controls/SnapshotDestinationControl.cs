/*
 * Lets the user pick a schema snapshot file as a comparison destination and shows details read
 * from that file. Choosing a list entry, browsing for a file or creating one through the export
 * dialog all change the combo box's edit value. cbSnapshots_EditValueChanged then loads the file
 * through a SnapshotMetadataProvider, fills the detail labels and sets the validity flag. A path
 * that is not a list item is loaded only after a 500 ms timer fires. Paths that load are kept in a
 * recent-files list in the current user's registry, and callers read the result through
 * GetProperty and the property-changed notifications.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.SytaTor.Snapshot;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;

namespace Devart.SytaTor.Controls
{
    public class SnapshotDestinationControl: DestinationControl
	{
		private readonly IIocContainer _container;
		/// <summary>
		/// Set to true only after a snapshot opens, and cleared when an invalid snapshot is
		/// reported or the edit value is not a list item; other load failures leave it unchanged.
		/// </summary>
		private bool _isValid;
		/// <summary>
		/// Holds at most 10 recent paths and is saved under the "Recent Snapshots" name whenever a
		/// path is added or removed.
		/// </summary>
		private readonly MruList _cmbMRUList;
    	private SnapshotMetadataProvider _provider;
		/// <summary>
		/// Copied from the combo's edit value at the start of every load attempt, so it can hold an
		/// empty or failed path.
		/// </summary>
		private string _snapshotPath;
		protected ISnapshotInfo snapshotInfo;
		/// <summary>
		/// Set by the editor's CloseUp event and cleared on Closed and after every edit-value
		/// change; it becomes the saveMru argument, so an invalid file picked this way is removed
		/// from the lists.
		/// </summary>
		private bool _dropDown;
		private bool _isSchemaMapping;
		private bool _isPartial;

		#region UI Components

        private System.ComponentModel.IContainer components;
        TableLayoutPanel tlpLayout;
        LabelControl lbSnapshot;
        LabelControl lbServer;
        protected LabelControl lbDatabase;
        LabelControl lbServerVersion;
        LabelControl lbServerName;
        LabelControl lbServerVersionText;
        LabelControl lbDatabaseName;
        LabelControl lbCreated;
        LabelControl lbCreatedDate;
        LabelControl lbCategory;
        LabelControl lbCategoryName;
	    DComboBoxEdit cbSnapshots;
	    LabelControl lbSnapshotDetails;
        private Timer timer;

	    #endregion

		/// <summary>
		/// InitializeComponent must run before TranslateComponent, which writes into the labels it
		/// creates. The recent list is created before InitializeSnapshotFromSettings fills the
		/// combo from it, and the detail labels start as "not available".
		/// </summary>
		public SnapshotDestinationControl(IIocContainer container)
		{
			InitializeComponent();
			TranslateComponent();
			_container = container;
            DoubleBuffered = true;
			_cmbMRUList = new MruList { ItemName = "Snapshot", MaxCount = 10 };
			SetSnapshotInfo(null);
			InitializeSnapshotFromSettings();
		}

    	/// <summary>
    	/// Text for the Database row; a derived class can override it to show something other than
    	/// the plain database name.
    	/// </summary>
    	protected virtual string GetDatabaseFieldContent(ISnapshotInfo si)
    	{
    		return si.DatabaseName;
    	}

        protected override void OnVisualStyleChanged(IVisualStyleService styleService)
        {
            base.OnVisualStyleChanged(styleService);
            lbDatabaseName.BackColor = styleService.GetColor(SkinColors.Default);
        }

		private void ClearSnapshots()
		{
			cbSnapshots.Properties.Items.Clear();
		}

		/// <summary>
		/// CreateSubKey opens the key or creates it when missing. Stored paths are appended only
		/// when the combo does not already contain them, so no entry appears twice.
		/// </summary>
		private void InitMRU()
		{
			RegistryKey mruKey = Registry.CurrentUser.CreateSubKey(ServiceManager.Shell.GetRegistryRoot() + @"MRU Lists\");
			if (mruKey == null)
				return;

			this._cmbMRUList.LoadFromRegistry(mruKey, "Recent Snapshots");
			if (this._cmbMRUList.ItemList.Count > 0)
			{
				foreach (string item in this._cmbMRUList.ItemList)
					if (!cbSnapshots.Properties.Items.Contains(item))
						cbSnapshots.Properties.Items.Add(item);
			}

			mruKey.Close();
    	}

        private void combobox_DropDown(object sender, CloseUpEventArgs e)
    	{
    		_dropDown = true;
    	}

        private void combobox_CloseUp(object sender, ClosedEventArgs e)
    	{
    		_dropDown = false;
		}

        /// <summary>
        /// If the user cancels, the edit value is set back to the last loaded path, so no new load
        /// starts.
        /// </summary>
        private void OpenFileDialog()
		{
			var of = new System.Windows.Forms.OpenFileDialog
			{
				Filter = String.Format(CompareSR.SchemaSnapshotFiles, ".snap"),
				FilterIndex = 1,
				CheckFileExists = true,
				CheckPathExists = true
			};
			cbSnapshots.EditValue = of.ShowDialog() == DialogResult.OK ? of.FileName : _snapshotPath;
		}

		private void OpenExportSnapshotDialog()
		{
			IDataSourceExportForm form = _container.Resolve<IDataSourceExportForm>();
			form.CloseAfterCreate = true;

			var dataConnectionService = ServiceManager.GetService<IDataConnectionService>();
			var connection = dataConnectionService.GetDefaultConnection(_container.Resolve<IDatabaseProvider>().Guid);
			// The database name is passed only when server information exists and the current
			// database is not a system database; a null connection short-circuits to null.
			var dbname = connection?.ConnectionSupport?.ServerInformation == null || (bool)connection.ConnectionSupport.ServerInformation.GetProperty("IsSystemDatabase", connection.ConnectionSupport.Database)
				? null
				: connection.ConnectionSupport.Database;

			form.InitFromDb(connection, dbname, StorageTypes.Snapshot);

			using (form)
			{
				if (form.ShowDialog() == DialogResult.OK)
				{
					// Setting EditValue to the path it already holds raises no change. The file is
					// reloaded and IsValid is raised by hand so listeners still re-read the panel.
					if ((string)cbSnapshots.EditValue != form.DestinationPath)
						cbSnapshots.EditValue = form.DestinationPath;
					else
					{
						SetSnapshotInfo(false, false);
						RaiseBindablePropertyChanged(DestinationProperty.IsValid);
					}
				}
			}
		}

        private void InitializeSnapshotFromSettings()
		{
			ClearSnapshots();
			InitMRU();
		}

        private void SaveMRU()
		{
			RegistryKey mruKey = Registry.CurrentUser.CreateSubKey(ServiceManager.Shell.GetRegistryRoot() + @"MRU Lists\");
			if (mruKey == null)
				return;

			_cmbMRUList.SaveToRegistry(mruKey, "Recent Snapshots");
			mruKey.Close();
		}

		/// <summary>
		/// Fires once, 500 ms after EnableTimer, and loads the current path without pruning the
		/// list or rethrowing errors.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
		    DisableTimer();
			SetSnapshotInfo(false, false);
		}

		#region UI Methods
        /// <summary>
        /// An empty id hides the category row. When the category service or the category itself is
        /// missing, the labels keep their previous text and visibility.
        /// </summary>
        private void UpdateSnapshotCategory(Guid categoryId)
		{
			if (categoryId == Guid.Empty)
			{
				lbCategoryName.Visible = lbCategory.Visible = false;
				return;
			}

			ICategoryService categoryService = ServiceManager.TryGetService<ICategoryService>();
			if (categoryService == null)
				return;

			ICategory category = _container.Resolve<ICategoryProvider>().GetCategory(categoryId);
			if (category == null)
				return;

			lbCategoryName.Visible = lbCategory.Visible = true;

			var cip = categoryService.GetCategoryImageProviderByCategory(category.Id);
			lbCategoryName.Text = category.Name;
			lbCategoryName.Appearance.Image = cip.GetImage(category);
			lbCategoryName.Appearance.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            lbCategoryName.ImageAlignToText = ImageAlignToText.LeftTop;
		}

		/// <summary>
		/// Null resets the detail labels to "not available" but leaves the category row's
		/// visibility as it was.
		/// </summary>
		private void SetSnapshotInfo(ISnapshotInfo si)
		{
			snapshotInfo = si;
			if(si == null)
			{
				lbDatabaseName.Text = CompareSR.NotAvailable;
				lbCreatedDate.Text = CompareSR.NotAvailable;
				lbServerName.Text = CompareSR.NotAvailable;
				lbServerVersionText.Text = CompareSR.NotAvailable;
				lbCategoryName.Text = CompareSR.NotAvailable;
				return;
			}

            lbDatabaseName.Text = GetDatabaseFieldContent(si);
		    lbCreatedDate.Text = si.Date.ToString();
			lbServerName.Text = si.ServerName;
			lbServerVersionText.Text = si.ServerVersion;
			UpdateSnapshotCategory(si.CategoryId);
		}

		/// <summary>
		/// An empty path returns before any event is raised. On success the path goes to the top of
		/// the combo and into the saved recent list.
		/// </summary>
		private void SetSnapshotInfo(bool saveMru, bool rethrow)
		{
			_snapshotPath = cbSnapshots.EditValue as string;
			if (String.IsNullOrEmpty(_snapshotPath))
			{
				Tracer.WriteInfoLine("LoadSnapshot: snapshotPath empty or file not exists");
				return;
			}
			Tracer.WriteInfoLine("UpdateSnapshotInformation: snapshotPath = {0}", _snapshotPath);
			try
			{
                _provider = _container.Resolve<SnapshotMetadataProvider>(_container, _snapshotPath);
                _provider.Open();
				if (!cbSnapshots.Properties.Items.Contains(_snapshotPath))
				{
					cbSnapshots.Properties.Items.Insert(0, _snapshotPath);
				}

				if (!_cmbMRUList.ItemList.Contains(_snapshotPath))
				{
					_cmbMRUList.AddItem(_snapshotPath);
					this.SaveMRU();
				}

				SetSnapshotInfo(_provider.SnapshotInfo);
				_isValid = true;
			}
			catch (Exception e)
			{

				// The InvalidSnapshotException may arrive directly or wrapped as the inner
				// exception, and the message shown comes from whichever one it is.
				if (e is InvalidSnapshotException || e.InnerException != null && e.InnerException is InvalidSnapshotException)
				{
					_isValid = false;
				    string message = (e.InnerException != null && e.InnerException is InvalidSnapshotException)
				        ? e.InnerException.Message
				        : e.Message;
					ServiceManager.Messages.ShowError((IWin32Window)null, SR.InvalidSnapshotFile, _snapshotPath, message);
					SetSnapshotInfo(null);
					// When removal is requested, the selection moves to the same index, clamped to
					// 0: with three items and index 2 failing, two remain and index 0 is selected.
					// Selecting it triggers a new load, so this branch returns before raising the
					// event.
					if (saveMru)
					{
						var index = cbSnapshots.SelectedIndex;
						var itemIndex = cbSnapshots.Properties.Items.IndexOf(_snapshotPath);
						if (itemIndex >= 0)
						{
							cbSnapshots.Properties.Items.RemoveAt(itemIndex);
						}
						_cmbMRUList.RemoveItem(_snapshotPath);
						SaveMRU();

						if(cbSnapshots.Properties.Items.Count > 0)
						{
							if (index < 0 || index >= cbSnapshots.Properties.Items.Count)
							{
								index = 0;
							}

							cbSnapshots.SelectedIndex = index;
							return;
						}
						else
							cbSnapshots.EditValue = string.Empty;
					}
				}
				else
				{
					if (rethrow)
					{
						// A MessageException wrapped inside another exception is thrown on its own
						// so the caller gets that message; other exceptions are rethrown
						// unchanged. Without rethrow they are ignored and the path event is still
						// raised.
						if (e.InnerException is MessageException)
							throw e.InnerException;

						throw;
					}
				}
			}
		    RaiseBindablePropertyChanged(DestinationProperty.SnapshotPath);
		}

		/// <summary>
		/// A list item loads at once; any other value marks the control invalid and starts the
		/// timer, so the value is loaded once 500 ms pass with no further change.
		/// </summary>
		private void cbSnapshots_EditValueChanged(object sender, EventArgs e)
		{
			if (cbSnapshots.SelectedIndex >= 0)
			{
                DisableTimer();
				SetSnapshotInfo(_dropDown, true);
			}
			else
			{
				_isValid = false;
                EnableTimer();
				SetSnapshotInfo(null);
			}
			_dropDown = false;
		}

        private void cbSnapshots_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if(e.Button.Kind == ButtonPredefines.OpenFile)
                OpenFileDialog();

            if(e.Button.Kind == ButtonPredefines.Plus)
                OpenExportSnapshotDialog();
        }
        #endregion

        #region Timer methods
        /// <summary>
        /// Stopping before starting restarts the countdown, so quick successive changes lead to a
        /// single load.
        /// </summary>
        private void EnableTimer()
        {
            timer.Stop();
            timer.Start();
        }

        private void DisableTimer()
        {
            timer.Stop();
        }
	    #endregion

        #region Overrides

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
            this.components = new System.ComponentModel.Container();
            this.tlpLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lbSnapshot = new DevExpress.XtraEditors.LabelControl();
            this.cbSnapshots = new Devart.Windows.Forms.XtraEditors.DComboBoxEdit();
            this.lbServer = new DevExpress.XtraEditors.LabelControl();
            this.lbServerName = new DevExpress.XtraEditors.LabelControl();
            this.lbServerVersion = new DevExpress.XtraEditors.LabelControl();
            this.lbServerVersionText = new DevExpress.XtraEditors.LabelControl();
            this.lbDatabase = new DevExpress.XtraEditors.LabelControl();
            this.lbDatabaseName = new DevExpress.XtraEditors.LabelControl();
            this.lbCreated = new DevExpress.XtraEditors.LabelControl();
            this.lbCreatedDate = new DevExpress.XtraEditors.LabelControl();
            this.lbCategory = new DevExpress.XtraEditors.LabelControl();
            this.lbCategoryName = new DevExpress.XtraEditors.LabelControl();
            this.lbSnapshotDetails = new DevExpress.XtraEditors.LabelControl();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.tlpLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbSnapshots.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpLayout
            // 
            this.tlpLayout.AutoSize = true;
            this.tlpLayout.ColumnCount = 2;
            this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLayout.Controls.Add(this.lbSnapshot, 0, 0);
            this.tlpLayout.Controls.Add(this.cbSnapshots, 0, 1);
            this.tlpLayout.Controls.Add(this.lbServer, 0, 4);
            this.tlpLayout.Controls.Add(this.lbServerName, 1, 4);
            this.tlpLayout.Controls.Add(this.lbServerVersion, 0, 5);
            this.tlpLayout.Controls.Add(this.lbServerVersionText, 1, 5);
            this.tlpLayout.Controls.Add(this.lbDatabase, 0, 6);
            this.tlpLayout.Controls.Add(this.lbDatabaseName, 1, 6);
            this.tlpLayout.Controls.Add(this.lbCreated, 0, 7);
            this.tlpLayout.Controls.Add(this.lbCreatedDate, 1, 7);
            this.tlpLayout.Controls.Add(this.lbCategory, 0, 8);
            this.tlpLayout.Controls.Add(this.lbCategoryName, 1, 8);
            this.tlpLayout.Controls.Add(this.lbSnapshotDetails, 0, 3);
            this.tlpLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpLayout.Location = new System.Drawing.Point(0, 0);
            this.tlpLayout.Margin = new System.Windows.Forms.Padding(0);
            this.tlpLayout.Name = "tlpLayout";
            this.tlpLayout.RowCount = 9;
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.Size = new System.Drawing.Size(398, 294);
            this.tlpLayout.TabIndex = 0;
            // 
            // lbSnapshot
            // 
            this.lbSnapshot.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.tlpLayout.SetColumnSpan(this.lbSnapshot, 2);
            this.lbSnapshot.Location = new System.Drawing.Point(0, 0);
            this.lbSnapshot.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.lbSnapshot.Name = "lbSnapshot";
            this.lbSnapshot.Size = new System.Drawing.Size(49, 13);
            this.lbSnapshot.TabIndex = 0;
            this.lbSnapshot.Text = "S&napshot:";
            // 
            // cbSnapshots
            // 
            this.tlpLayout.SetColumnSpan(this.cbSnapshots, 2);
            this.cbSnapshots.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbSnapshots.Location = new System.Drawing.Point(0, 17);
            this.cbSnapshots.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.cbSnapshots.Name = "cbSnapshots";
            this.cbSnapshots.Properties.AutoComplete = false;
            this.cbSnapshots.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus, (string)null, 0, true, true, false, (DevExpress.XtraEditors.Controls.EditorButtonImageOptions)null, new DevExpress.Utils.KeyShortcut(Keys.N), Devart.SytaTor.CompareSR.DestinationControlComboBox_btNew_Text + " (" + DevExpress.Utils.KeyShortcut.GetKeyDisplayText(Keys.N) + ")"),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.OpenFile, (string)null, 0, true, true, false, (DevExpress.XtraEditors.Controls.EditorButtonImageOptions)null, new DevExpress.Utils.KeyShortcut(Keys.B), Devart.SytaTor.CompareSR.DestinationControlComboBox_btBrowse_Text + " (" + DevExpress.Utils.KeyShortcut.GetKeyDisplayText(Keys.B) + ")")});
            this.cbSnapshots.Properties.ButtonClick += cbSnapshots_ButtonClick;
            this.cbSnapshots.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cbSnapshots.Size = new System.Drawing.Size(398, 20);
            this.cbSnapshots.TabIndex = 1;
            this.cbSnapshots.CloseUp += combobox_DropDown;
            this.cbSnapshots.Closed += combobox_CloseUp;
            this.cbSnapshots.EditValueChanged += cbSnapshots_EditValueChanged;
            // 
            // lbServer
            // 
            this.lbServer.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbServer.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lbServer.Location = new System.Drawing.Point(8, 106);
            this.lbServer.Margin = new System.Windows.Forms.Padding(8, 0, 16, 8);
            this.lbServer.Name = "lbServer";
            this.lbServer.Size = new System.Drawing.Size(36, 13);
            this.lbServer.TabIndex = 3;
            this.lbServer.Text = "Server:";
            // 
            // lbServerName
            // 
            this.lbServerName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbServerName.AutoEllipsis = true;
            this.lbServerName.Location = new System.Drawing.Point(101, 106);
            this.lbServerName.Margin = new System.Windows.Forms.Padding(3, 0, 0, 8);
            this.lbServerName.Name = "lbServerName";
            this.lbServerName.Size = new System.Drawing.Size(0, 13);
            this.lbServerName.TabIndex = 6;
            // 
            // lbServerVersion
            // 
            this.lbServerVersion.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lbServerVersion.Location = new System.Drawing.Point(8, 127);
            this.lbServerVersion.Margin = new System.Windows.Forms.Padding(8, 0, 16, 8);
            this.lbServerVersion.Name = "lbServerVersion";
            this.lbServerVersion.Size = new System.Drawing.Size(74, 13);
            this.lbServerVersion.TabIndex = 5;
            this.lbServerVersion.Text = "Server Version:";
            // 
            // lbServerVersionText
            // 
            this.lbServerVersionText.AutoEllipsis = true;
            this.lbServerVersionText.Location = new System.Drawing.Point(101, 127);
            this.lbServerVersionText.Margin = new System.Windows.Forms.Padding(3, 0, 0, 8);
            this.lbServerVersionText.Name = "lbServerVersionText";
            this.lbServerVersionText.Size = new System.Drawing.Size(0, 13);
            this.lbServerVersionText.TabIndex = 7;
            // 
            // lbDatabase
            // 
            this.lbDatabase.Location = new System.Drawing.Point(8, 148);
            this.lbDatabase.Margin = new System.Windows.Forms.Padding(8, 0, 16, 8);
            this.lbDatabase.Name = "lbDatabase";
            this.lbDatabase.Size = new System.Drawing.Size(50, 13);
            this.lbDatabase.TabIndex = 7;
            this.lbDatabase.Text = "Database:";
            // 
            // lbDatabaseName
            // 
            this.lbDatabaseName.AutoEllipsis = true;
            this.lbDatabaseName.Location = new System.Drawing.Point(101, 148);
            this.lbDatabaseName.Margin = new System.Windows.Forms.Padding(3, 0, 0, 8);
            this.lbDatabaseName.Name = "lbDatabaseName";
            this.lbDatabaseName.Size = new System.Drawing.Size(0, 13);
            this.lbDatabaseName.TabIndex = 8;
            // 
            // lbCreated
            // 
            this.lbCreated.Location = new System.Drawing.Point(8, 169);
            this.lbCreated.Margin = new System.Windows.Forms.Padding(8, 0, 16, 8);
            this.lbCreated.Name = "lbCreated";
            this.lbCreated.Size = new System.Drawing.Size(43, 13);
            this.lbCreated.TabIndex = 9;
            this.lbCreated.Text = "Created:";
            // 
            // lbCreatedDate
            // 
            this.lbCreatedDate.AutoEllipsis = true;
            this.lbCreatedDate.Location = new System.Drawing.Point(101, 169);
            this.lbCreatedDate.Margin = new System.Windows.Forms.Padding(3, 0, 0, 8);
            this.lbCreatedDate.Name = "lbCreatedDate";
            this.lbCreatedDate.Size = new System.Drawing.Size(0, 13);
            this.lbCreatedDate.TabIndex = 10;
            // 
            // lbCategory
            // 
            this.lbCategory.Location = new System.Drawing.Point(8, 190);
            this.lbCategory.Margin = new System.Windows.Forms.Padding(8, 0, 16, 8);
            this.lbCategory.Name = "lbCategory";
            this.lbCategory.Size = new System.Drawing.Size(49, 13);
            this.lbCategory.TabIndex = 11;
            this.lbCategory.Text = "Category:";
            // 
            // lbCategoryName
            // 
            this.lbCategoryName.Appearance.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lbCategoryName.Appearance.Options.UseImageAlign = true;
            this.lbCategoryName.AutoEllipsis = true;
            this.lbCategoryName.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftTop;
            this.lbCategoryName.Location = new System.Drawing.Point(101, 190);
            this.lbCategoryName.Margin = new System.Windows.Forms.Padding(3, 0, 0, 8);
            this.lbCategoryName.Name = "lbCategoryName";
            this.lbCategoryName.Size = new System.Drawing.Size(0, 13);
            this.lbCategoryName.TabIndex = 12;
            // 
            // lbSnapshotDetails
            // 
            this.lbSnapshotDetails.AllowHtmlString = true;
            this.lbSnapshotDetails.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.tlpLayout.SetColumnSpan(this.lbSnapshotDetails, 2);
            this.lbSnapshotDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbSnapshotDetails.LineVisible = true;
            this.lbSnapshotDetails.Location = new System.Drawing.Point(0, 85);
            this.lbSnapshotDetails.Margin = new System.Windows.Forms.Padding(0, 8, 0, 8);
            this.lbSnapshotDetails.Name = "lbSnapshotDetails";
            this.lbSnapshotDetails.Size = new System.Drawing.Size(398, 13);
            this.lbSnapshotDetails.TabIndex = 3;
            this.lbSnapshotDetails.Text = "<b>Snapshot Details</b>";
            // 
            // timer
            // 
            this.timer.Interval = 500;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // SnapshotDestinationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.Controls.Add(this.tlpLayout);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Padding = Devart.Windows.Forms.Paddings.DefaultPadding;
            this.Name = "SnapshotDestinationControl";
            this.Size = new System.Drawing.Size(398, 294);
            this.tlpLayout.ResumeLayout(false);
            this.tlpLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbSnapshots.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void TranslateComponent()
        {
            this.lbSnapshot.Text = CompareRes.SnapshotDestinationControl_lbSnapshot_Text;
            this.lbServer.Text = CompareRes.SnapshotDestinationControl_lbServer_Text;
            this.lbDatabase.Text = CompareRes.SnapshotDestinationControl_lbDatabase_Text;
            this.lbCreated.Text = CompareRes.SnapshotDestinationControl_lbCreated_Text;
            this.lbServerVersion.Text = CompareRes.SnapshotDestinationControl_lbServerVersion_Text;
            this.lbCategory.Text = CompareRes.SnapshotDestinationControl_lbCategory_Text;
            this.lbSnapshotDetails.Text = CompareRes.SnapshotDestinationControl_lbSnapshotDetails_Text;
        }

        #endregion

        public override bool IsValid	{ get { return _isValid; } }
		public override bool CanCopy	{ get { return true; } }
		public override bool IsBusy     { get { return false; } }
		public override StorageTypes Type{ get { return StorageTypes.Snapshot; } }

		/// <summary>
		/// Only these four properties are reported as supported.
		/// </summary>
		public override bool IsPropertySupported(DestinationProperty property)
		{
            return new[]
                {
                    DestinationProperty.SnapshotPath,
                    DestinationProperty.IsSchemaMapping,
                    DestinationProperty.Partial,
                    DestinationProperty.Snapshot,
                }.Contains(property);
        }

        public override object GetProperty(DestinationProperty property)
		{
			switch (property)
			{
                case DestinationProperty.SnapshotPath: return _snapshotPath;
                case DestinationProperty.IsSchemaMapping: return _isSchemaMapping;
                case DestinationProperty.Partial: return _isPartial;
				// Returns values from the last snapshot loaded; snapshotInfo is null after a
				// failed load or before any load.
				case DestinationProperty.ServerVersion: return snapshotInfo.ServerVersion;
			    case DestinationProperty.Snapshot: return snapshotInfo;

                default: throw new NotSupportedException();
			}
		}

		public override void UpdateProperty(DestinationProperty property)
		{
		}

		/// <summary>
		/// The cast is reached only after the type check confirms a snapshot provider, and a
		/// different path requires a new provider.
		/// </summary>
		public override bool NeedChangeProvider(IMetadataProvider provider)
		{
			return provider == null || provider.Type != StorageTypes.Snapshot ||
					((SnapshotMetadataProvider)provider).SnapshotPath != _snapshotPath;
		}

		/// <summary>
		/// Two destinations are equal when their snapshot paths match by ordinal string comparison;
		/// a target whose path is not a string counts as null.
		/// </summary>
		public override bool Equals(IDestination target)
		{
			return (this._snapshotPath == target.GetProperty(DestinationProperty.SnapshotPath) as string);
		}

		public override void CopyFrom(IDestination source)
		{
			SetProperty(DestinationProperty.SnapshotPath, source.GetProperty(DestinationProperty.SnapshotPath));
		}

		#endregion
	}
}
