/*
 * A Windows Forms control that shows a source side and a target side next to each other. Each side
 * holds a table-or-view view and, unless noQueryEditor is true, a custom query editor. The
 * constructor resolves these child controls from the container, builds the designer layout, then
 * docks the children into each side's mapping panel. A side's Query choice is enabled only when
 * that side's provider is a database and the comparison is an IDataComparison. The Is*Query
 * properties report the radio state, and Dispose releases whichever child controls were created.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.Shell;
using Devart.Shell.Controls;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Control to mapping storage objects
	/// </summary>
	public class CustomQueryMappingControl : ScalableControl
	{
		private IStorageComparison _comparison;
		private IIocContainer FContainer;
		/// <summary>
		/// When true, no query editors and no "use same query" check box are created, and
		/// IsSourceQuery and IsTargetQuery always return false.
		/// </summary>
		private bool _noQueryEditor;

		public CustomQueryMappingControl(IIocContainer container, IStorageComparison comparison, IComparisonObject comparisonObject, bool noQueryEditor = false)
		{
			_comparison = comparison;
			FContainer = container;
			_noQueryEditor = noQueryEditor;
			if(!_noQueryEditor)
			{
				// The editors are created before InitializeComponent, but they are only added to
				// the panels later by AddQueryTextEditControls, once those panels exist.
				_sourceQueryEditControl = CreateCustomQueryEditControl(true, comparisonObject);
				_targetQueryEditControl = CreateCustomQueryEditControl(false, comparisonObject);
			}

			_sourceDataObjectsViewControl = CreateDataObjectsViewControl(true);
			_targetDataObjectsViewControl = CreateDataObjectsViewControl(false);

			InitializeComponent();
			// Must run after InitializeComponent, because it overwrites the hard-coded captions
			// that method sets.
			InitializeLocalization();

			// Layout is suspended while children are added, so each panel lays out once when it
			// resumes.
			this.SuspendLayout();
			this.pnSourceMappingControl.SuspendLayout();
			this.pnTargetMappingControl.SuspendLayout();

			// The view is docked to fill this panel; when query editors exist,
			// AddQueryTextEditControls adds the editor to the same panel, also docked to fill.
			this.pnSourceMappingControl.Controls.Add(_sourceDataObjectsViewControl);

			this.pnTargetMappingControl.Controls.Add(_targetDataObjectsViewControl);

			if(!_noQueryEditor)
				AddQueryTextEditControls();

			// These are default captions; SourceCaption and TargetCaption can replace them later.
			gbSource.Text = CompareSR.SourceWord;
			gbTarget.Text = CompareSR.TargetWord;
			// The query choice is enabled only for a side whose provider is a live database. Any
			// other storage type leaves that side on the table-or-view choice.
			// Only a data comparison compares a query's rows.
			this.rbSourceQuery.Enabled = comparison.SourceProvider.Type == StorageTypes.Database && comparison is IDataComparison;
			this.rbTargetQuery.Enabled = comparison.TargetProvider.Type == StorageTypes.Database && comparison is IDataComparison;

			this.pnSourceMappingControl.ResumeLayout();
			this.pnTargetMappingControl.ResumeLayout();
			this.ResumeLayout();
			this.PerformLayout();
		}

		protected override void Dispose(bool disposing)
		{
			// Child controls are disposed explicitly; the null checks cover the query editors,
			// which stay null when noQueryEditor is true.
			if (disposing)
			{
				if(_sourceQueryEditControl != null)
					_sourceQueryEditControl.Dispose();
				if(_targetQueryEditControl != null)
					_targetQueryEditControl.Dispose();

				if(_sourceDataObjectsViewControl != null)
					_sourceDataObjectsViewControl.Dispose();
				if (_targetDataObjectsViewControl != null)
					_targetDataObjectsViewControl.Dispose();
			}
			base.Dispose(disposing);
		}


		public bool MappedObjectsHiddingEnabled
		{
			// The setter writes both views, but the getter reads only the source view, so the two
			// agree only while nobody sets them separately through SourceDataObjectsView or
			// TargetDataObjectsView.
			set { this._sourceDataObjectsViewControl.MappedObjectsHiddingEnabled = this._targetDataObjectsViewControl.MappedObjectsHiddingEnabled = value; }
			get { return this._sourceDataObjectsViewControl.MappedObjectsHiddingEnabled; }
		}

		public CustomQueryEditControl SourceQueryEdit 
		{ 
			get { return _sourceQueryEditControl; }
		}

		public CustomQueryEditControl TargetQueryEdit
		{
			get { return _targetQueryEditControl; }
		}

		public DataObjectsViewControl SourceDataObjectsView
		{
			get { return _sourceDataObjectsViewControl; }
		}

		public DataObjectsViewControl TargetDataObjectsView
		{
			get { return _targetDataObjectsViewControl; }
		}

		public string SourceCaption
		{
			set { this.gbSource.Text = value; }
			get { return this.gbSource.Text; }
		}

		public string TargetCaption
		{
			set { this.gbTarget.Text = value; }
			get { return this.gbTarget.Text; }
		}

		public bool IsSourceQuery 
		{
			get
			{
				// Without a query editor the side counts as table-or-view, whatever the radio
				// button shows.
				return _noQueryEditor ? false : rbSourceQuery.Checked;
			}
			set 
			{ 
				// Both radios are set so the pair never shows the same state; the source pair uses
				// RadioGroupIndex 0 and the target pair uses 1, so the two sides toggle
				// independently.
				this.rbSourceQuery.Checked = value; 
				this.rbSourceDataObject.Checked = !value; 
			}
		}

		public bool IsTargetQuery
		{
			get 
			{
				return _noQueryEditor ? false : rbTargetQuery.Checked; 
			}
			set
			{ 
				this.rbTargetQuery.Checked = value; 
				this.rbTargetDataObject.Checked = !value; 
			}
		}

		public bool UseSameQuery
		{
			get { return chkUseSameQuery.Checked; }
			set { chkUseSameQuery.Checked = value; }
		}

		protected virtual CustomQueryEditControl CreateCustomQueryEditControl(bool isSource, IComparisonObject comparisonObject)
		{
			var control = this.FContainer.Resolve<CustomQueryEditControl>();
			ILanguageService languageService = ServiceManager.GetService<ILanguageService>();
			// The as-cast yields null for a provider that is not an IDatabaseMetadataProvider, and
			// the editor is then initialized with null connection support.
			IDatabaseMetadataProvider provider = (isSource ? _comparison.SourceProvider : _comparison.TargetProvider) as IDatabaseMetadataProvider;
			IDataConnectionSupport connectionSupport = null;
			if (provider != null)
				connectionSupport = provider.ConnectionSupport;
			control.Initialize(connectionSupport, languageService, comparisonObject, isSource);
			return control;
		}

		protected virtual DataObjectsViewControl CreateDataObjectsViewControl(bool isSource)
		{
			// Relies on _comparison already being assigned, which the constructor does before
			// calling this. Both sides share the comparison's Mapper and differ only by isSource.
			var control = this.FContainer.Resolve<DataObjectsViewControl>();

			control.AutoSize = true;
			control.Dock = DockStyle.Fill;

			control.Initialize(_comparison.Mapper, isSource);

			return control;
		}

		#region

		/// <summary>
		/// Runs only when query editors exist. It puts each editor into its mapping panel and puts
		/// the check box in row 1, column 0 of tlpLayout, the auto-sized row under the two group
		/// boxes. It then enlarges the control from 409x265 to 430x358.
		/// </summary>
		private void AddQueryTextEditControls()
		{
			this.chkUseSameQuery = new CheckEdit();
			this.SuspendLayout();
			this.tlpSource.SuspendLayout();
			this.tlpTarget.SuspendLayout();
			this.pnSourceMappingControl.SuspendLayout();
			this.pnTargetMappingControl.SuspendLayout();
			//
			// _sourceQueryEditControl
			//
			this._sourceQueryEditControl.Size = new System.Drawing.Size(200, 251);
			this._sourceQueryEditControl.Dock = DockStyle.Fill;
			this._sourceQueryEditControl.TabStop = true;
			this._sourceQueryEditControl.TabIndex = 3;
			// 
			// _targetQueryEditControl
			// 
			this._targetQueryEditControl.Size = new System.Drawing.Size(200, 251);
			this._targetQueryEditControl.Dock = DockStyle.Fill;
			this._targetQueryEditControl.TabStop = true;
			this._targetQueryEditControl.TabIndex = 3;
			// 
			// chkUseSameQuery
			//
			this.chkUseSameQuery.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
			this.chkUseSameQuery.Properties.AutoWidth = true;
			this.chkUseSameQuery.Margin = new Padding(0, 8, 0, 0);
			this.chkUseSameQuery.Size = new System.Drawing.Size(200, 24);
			// Inside a TableLayoutPanel cell the table positions the control, so this location
			// only seeds the initial bounds.
			this.chkUseSameQuery.Location = new System.Drawing.Point(5, 333);
			this.chkUseSameQuery.Name = "chkUseSameQuery";
			this.chkUseSameQuery.Text = Devart.SytaTor.CompareRes.CustomQueryMappingControl_chkUseSameQuery_Text;
			this.pnSourceMappingControl.Controls.Add(this._sourceQueryEditControl);
			this.pnTargetMappingControl.Controls.Add(this._targetQueryEditControl);
			this.tlpLayout.Controls.Add(chkUseSameQuery, 0, 1);
			this.Size = new System.Drawing.Size(430, 358);
			this.tlpSource.ResumeLayout();
			this.tlpTarget.ResumeLayout();
			this.pnSourceMappingControl.ResumeLayout();
			this.pnTargetMappingControl.ResumeLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Builds a two-column layout with 50% per column. Each group box holds a table with an
		/// auto-sized selector row above a fill row for its mapping panel. The English captions set
		/// here are replaced by InitializeLocalization.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbSource = new DevExpress.XtraEditors.GroupControl();
			this.tlpSource = new TableLayoutPanel();
			this.pnSourceMappingControl = new DevExpress.XtraEditors.PanelControl();
			this.pnSourceSelector = new DevExpress.XtraEditors.GroupControl();
			this.tlpSourceSelector = new TableLayoutPanel();
			this.rbSourceDataObject = new DevExpress.XtraEditors.CheckEdit();
			this.rbSourceQuery = new DevExpress.XtraEditors.CheckEdit();
			this.gbTarget = new DevExpress.XtraEditors.GroupControl();
			this.tlpTarget = new TableLayoutPanel();
			this.pnTargetSelector = new DevExpress.XtraEditors.GroupControl();
			this.tlpTargetSelector = new TableLayoutPanel();
			this.rbTargetDataObject = new DevExpress.XtraEditors.CheckEdit();
			this.rbTargetQuery = new DevExpress.XtraEditors.CheckEdit();
			this.pnTargetMappingControl = new DevExpress.XtraEditors.PanelControl();
			this.tlpLayout = new TableLayoutPanel();

			((System.ComponentModel.ISupportInitialize)this.gbSource).BeginInit();
			this.gbSource.SuspendLayout();
			this.tlpSource.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.pnSourceSelector).BeginInit();
			this.pnSourceSelector.SuspendLayout();
			this.tlpSourceSelector.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rbSourceDataObject.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rbSourceQuery.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.gbTarget).BeginInit();
			this.gbTarget.SuspendLayout();
			this.tlpTarget.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.pnTargetSelector).BeginInit();
			this.pnTargetSelector.SuspendLayout();
			this.tlpTargetSelector.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rbTargetDataObject.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rbTargetQuery.Properties)).BeginInit();
			this.tlpLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbSource
			// 
			this.gbSource.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
						| AnchorStyles.Left)
						| AnchorStyles.Right)));
			this.gbSource.Controls.Add(this.tlpSource);
			this.gbSource.Location = new System.Drawing.Point(0, 0);
			this.gbSource.Margin = new Padding(0, 0, 4, 0);
			this.gbSource.Name = "gbSource";
			this.gbSource.Padding = new Padding(8);
			this.gbSource.Size = new System.Drawing.Size(200, 265);
			this.gbSource.TabIndex = 0;
			this.gbSource.TabStop = true;
			// 
			// tlpSource
			// 
			this.tlpSource.ColumnCount = 1;
			this.tlpSource.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tlpSource.Controls.Add(this.pnSourceMappingControl, 0, 1);
			this.tlpSource.Controls.Add(this.pnSourceSelector, 0, 0);
			this.tlpSource.Dock = DockStyle.Fill;
			this.tlpSource.Location = new System.Drawing.Point(10, 29);
			this.tlpSource.Name = "tlpSource";
			this.tlpSource.RowCount = 2;
			this.tlpSource.RowStyles.Add(new RowStyle());
			this.tlpSource.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tlpSource.Size = new System.Drawing.Size(180, 226);
			this.tlpSource.TabIndex = 2;
			// 
			// pnSourceMappingControl
			// 
			this.pnSourceMappingControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pnSourceMappingControl.Dock = DockStyle.Fill;
			this.pnSourceMappingControl.Location = new System.Drawing.Point(0, 35);
			this.pnSourceMappingControl.Margin = new Padding(0);
			this.pnSourceMappingControl.Name = "pnSourceMappingControl";
			this.pnSourceMappingControl.Size = new System.Drawing.Size(180, 191);
			this.pnSourceMappingControl.TabIndex = 2;
			// 
			// pnSourceSelector
			// 
			this.pnSourceSelector.AutoSize = true;
			this.pnSourceSelector.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.pnSourceSelector.Controls.Add(this.tlpSourceSelector);
			this.pnSourceSelector.Dock = DockStyle.Fill;
			this.pnSourceSelector.Location = new System.Drawing.Point(0, 0);
			this.pnSourceSelector.Margin = new Padding(0, 0, 0, 8);
			this.pnSourceSelector.Name = "pnSourceSelector";
			this.pnSourceSelector.Padding = new Padding(2);
			this.pnSourceSelector.ShowCaption = false;
			this.pnSourceSelector.Size = new System.Drawing.Size(180, 27);
			this.pnSourceSelector.TabIndex = 5;
			this.pnSourceSelector.TabStop = true;
			// 
			// tlpSourceSelector
			// 
			this.tlpSourceSelector.AutoSize = true;
			this.tlpSourceSelector.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.tlpSourceSelector.ColumnCount = 2;
			this.tlpSourceSelector.ColumnStyles.Add(new ColumnStyle());
			this.tlpSourceSelector.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tlpSourceSelector.Controls.Add(this.rbSourceDataObject, 0, 0);
			this.tlpSourceSelector.Controls.Add(this.rbSourceQuery, 1, 0);
			this.tlpSourceSelector.Dock = DockStyle.Top;
			this.tlpSourceSelector.Location = new System.Drawing.Point(4, 4);
			this.tlpSourceSelector.Name = "tlpSourceSelector";
			this.tlpSourceSelector.RowCount = 1;
			this.tlpSourceSelector.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tlpSourceSelector.Size = new System.Drawing.Size(172, 19);
			this.tlpSourceSelector.TabIndex = 0;
			// 
			// rbSourceDataObject
			// 
			this.rbSourceDataObject.Anchor = ((AnchorStyles)((AnchorStyles.Top)));
			this.rbSourceDataObject.Location = new System.Drawing.Point(4, 0);
			this.rbSourceDataObject.Margin = new Padding(4, 0, 8, 0);
			this.rbSourceDataObject.Name = "rbSourceDataObject";
			this.rbSourceDataObject.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.rbSourceDataObject.Properties.AutoWidth = true;
			this.rbSourceDataObject.Properties.Caption = "&Table or View";
			this.rbSourceDataObject.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.rbSourceDataObject.Properties.RadioGroupIndex = 0;
			this.rbSourceDataObject.Size = new System.Drawing.Size(86, 19);
			this.rbSourceDataObject.TabIndex = 0;
			this.rbSourceDataObject.TabStop = false;
			// 
			// rbSourceQuery
			// 
			this.rbSourceQuery.Anchor = ((AnchorStyles)((AnchorStyles.Top)));
			this.rbSourceQuery.Location = new System.Drawing.Point(109, 0);
			this.rbSourceQuery.Margin = new Padding(0);
			this.rbSourceQuery.Name = "rbSourceQuery";
			this.rbSourceQuery.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.rbSourceQuery.Properties.AutoWidth = true;
			this.rbSourceQuery.Properties.Caption = "&Query";
			this.rbSourceQuery.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.rbSourceQuery.Properties.RadioGroupIndex = 0;
			this.rbSourceQuery.Size = new System.Drawing.Size(52, 19);
			this.rbSourceQuery.TabIndex = 1;
			this.rbSourceQuery.TabStop = false;
			// 
			// gbTarget
			// 
			this.gbTarget.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
						| AnchorStyles.Left)
						| AnchorStyles.Right)));
			this.gbTarget.Controls.Add(this.tlpTarget);
			this.gbTarget.Location = new System.Drawing.Point(208, 0);
			this.gbTarget.Margin = new Padding(4, 0, 0, 0);
			this.gbTarget.Name = "gbTarget";
			this.gbTarget.Padding = new Padding(8);
			this.gbTarget.Size = new System.Drawing.Size(201, 265);
			this.gbTarget.TabIndex = 1;
			this.gbTarget.TabStop = true;
			// 
			// tlpTarget
			// 
			this.tlpTarget.ColumnCount = 1;
			this.tlpTarget.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tlpTarget.Controls.Add(this.pnTargetSelector, 0, 0);
			this.tlpTarget.Controls.Add(this.pnTargetMappingControl, 0, 1);
			this.tlpTarget.Dock = DockStyle.Fill;
			this.tlpTarget.Location = new System.Drawing.Point(10, 29);
			this.tlpTarget.Name = "tlpTarget";
			this.tlpTarget.RowCount = 3;
			this.tlpTarget.RowStyles.Add(new RowStyle());
			this.tlpTarget.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tlpTarget.RowStyles.Add(new RowStyle());
			this.tlpTarget.Size = new System.Drawing.Size(181, 226);
			this.tlpTarget.TabIndex = 2;
			// 
			// pnTargetSelector
			// 
			this.pnTargetSelector.AutoSize = true;
			this.pnTargetSelector.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.pnTargetSelector.Controls.Add(this.tlpTargetSelector);
			this.pnTargetSelector.Dock = DockStyle.Fill;
			this.pnTargetSelector.Location = new System.Drawing.Point(0, 0);
			this.pnTargetSelector.Margin = new Padding(0, 0, 0, 8);
			this.pnTargetSelector.Name = "pnTargetSelector";
			this.pnTargetSelector.Padding = new Padding(2);
			this.pnTargetSelector.ShowCaption = false;
			this.pnTargetSelector.Size = new System.Drawing.Size(181, 27);
			this.pnTargetSelector.TabIndex = 4;
			this.pnTargetSelector.TabStop = true;
			// 
			// tlpTargetSelector
			// 
			this.tlpTargetSelector.AutoSize = true;
			this.tlpTargetSelector.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.tlpTargetSelector.ColumnCount = 2;
			this.tlpTargetSelector.ColumnStyles.Add(new ColumnStyle());
			this.tlpTargetSelector.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tlpTargetSelector.Controls.Add(this.rbTargetDataObject, 0, 0);
			this.tlpTargetSelector.Controls.Add(this.rbTargetQuery, 1, 0);
			this.tlpTargetSelector.Dock = DockStyle.Fill;
			this.tlpTargetSelector.Location = new System.Drawing.Point(4, 4);
			this.tlpTargetSelector.Margin = new Padding(0);
			this.tlpTargetSelector.Name = "tlpTargetSelector";
			this.tlpTargetSelector.RowCount = 1;
			this.tlpTargetSelector.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tlpTargetSelector.Size = new System.Drawing.Size(173, 19);
			this.tlpTargetSelector.TabIndex = 0;
			// 
			// rbTargetDataObject
			// 
			this.rbTargetDataObject.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
						| AnchorStyles.Right)));
			this.rbTargetDataObject.Location = new System.Drawing.Point(4, 0);
			this.rbTargetDataObject.Margin = new Padding(4, 0, 8, 0);
			this.rbTargetDataObject.Name = "rbTargetDataObject";
			this.rbTargetDataObject.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.rbTargetDataObject.Properties.AutoWidth = true;
			this.rbTargetDataObject.Properties.Caption = "Ta&ble or View";
			this.rbTargetDataObject.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.rbTargetDataObject.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Default;
			this.rbTargetDataObject.Properties.RadioGroupIndex = 1;
			this.rbTargetDataObject.Size = new System.Drawing.Size(86, 19);
			this.rbTargetDataObject.TabIndex = 0;
			this.rbTargetDataObject.TabStop = false;
			// 
			// rbTargetQuery
			// 
			this.rbTargetQuery.Anchor = ((AnchorStyles)((AnchorStyles.Top)));
			this.rbTargetQuery.Location = new System.Drawing.Point(109, 0);
			this.rbTargetQuery.Margin = new Padding(0);
			this.rbTargetQuery.Name = "rbTargetQuery";
			this.rbTargetQuery.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.rbTargetQuery.Properties.AutoWidth = true;
			this.rbTargetQuery.Properties.Caption = "Qu&ery";
			this.rbTargetQuery.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.rbTargetQuery.Properties.RadioGroupIndex = 1;
			this.rbTargetQuery.Size = new System.Drawing.Size(52, 19);
			this.rbTargetQuery.TabIndex = 1;
			this.rbTargetQuery.TabStop = false;
			// 
			// pnTargetMappingControl
			// 
			this.pnTargetMappingControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.pnTargetMappingControl.Dock = DockStyle.Fill;
			this.pnTargetMappingControl.Location = new System.Drawing.Point(0, 35);
			this.pnTargetMappingControl.Margin = new Padding(0);
			this.pnTargetMappingControl.Name = "pnTargetMappingControl";
			this.pnTargetMappingControl.Size = new System.Drawing.Size(181, 191);
			this.pnTargetMappingControl.TabIndex = 3;
			// 
			// tlpLayout
			// 
			this.tlpLayout.ColumnCount = 2;
			this.tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tlpLayout.Controls.Add(this.gbTarget, 1, 0);
			this.tlpLayout.Controls.Add(this.gbSource, 0, 0);
			this.tlpLayout.Dock = DockStyle.Fill;
			this.tlpLayout.Location = new System.Drawing.Point(0, 0);
			this.tlpLayout.Name = "tlpLayout";
			this.tlpLayout.RowCount = 2;
			this.tlpLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tlpLayout.RowStyles.Add(new RowStyle());
			this.tlpLayout.Size = new System.Drawing.Size(409, 265);
			this.tlpLayout.TabIndex = 1;

			// 
			// CustomQueryMappingControl
			// 
			this.Controls.Add(this.tlpLayout);
			this.Name = "CustomQueryMappingControl";
			this.Size = new System.Drawing.Size(409, 265);
			((System.ComponentModel.ISupportInitialize)(this.gbSource)).EndInit();
			this.gbSource.ResumeLayout(false);
			this.tlpSource.ResumeLayout(false);
			this.tlpSource.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pnSourceSelector)).EndInit();
			this.pnSourceSelector.ResumeLayout(false);
			this.pnSourceSelector.PerformLayout();
			this.tlpSourceSelector.ResumeLayout(false);
			this.tlpSourceSelector.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.rbSourceDataObject.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rbSourceQuery.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gbTarget)).EndInit();
			this.gbTarget.ResumeLayout(false);
			this.tlpTarget.ResumeLayout(false);
			this.tlpTarget.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pnTargetSelector)).EndInit();
			this.pnTargetSelector.ResumeLayout(false);
			this.pnTargetSelector.PerformLayout();
			this.tlpTargetSelector.ResumeLayout(false);
			this.tlpTargetSelector.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.rbTargetDataObject.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rbTargetQuery.Properties)).EndInit();
			this.tlpLayout.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		TableLayoutPanel tlpLayout;
		TableLayoutPanel tlpSource;
		TableLayoutPanel tlpTarget;

		public DevExpress.XtraEditors.GroupControl gbSource;
		public DevExpress.XtraEditors.GroupControl gbTarget;

		DevExpress.XtraEditors.PanelControl pnSourceMappingControl;
		DevExpress.XtraEditors.PanelControl pnTargetMappingControl;

		public DevExpress.XtraEditors.GroupControl pnTargetSelector;
		TableLayoutPanel tlpTargetSelector;

		public DevExpress.XtraEditors.GroupControl pnSourceSelector;
		public TableLayoutPanel tlpSourceSelector;
		public DevExpress.XtraEditors.CheckEdit rbSourceDataObject;
		public DevExpress.XtraEditors.CheckEdit rbSourceQuery;
		public CheckEdit rbTargetDataObject;
		public CheckEdit rbTargetQuery;

		/// <summary>
		/// Created only in AddQueryTextEditControls, so it stays null when noQueryEditor is true.
		/// </summary>
		public CheckEdit chkUseSameQuery;

		/// <summary>
		/// Both editor fields are null when noQueryEditor is true, and SourceQueryEdit and
		/// TargetQueryEdit then return null.
		/// </summary>
		private CustomQueryEditControl _sourceQueryEditControl;
		private CustomQueryEditControl _targetQueryEditControl;
		private DataObjectsViewControl _sourceDataObjectsViewControl;
		private DataObjectsViewControl _targetDataObjectsViewControl;

		/// <summary>
		/// Replaces the designer captions with resource strings, so the mnemonic letters come from
		/// the resources, not from InitializeComponent.
		/// </summary>
		private void InitializeLocalization()
		{
			this.rbSourceDataObject.Properties.Caption = Devart.SytaTor.CompareRes.CustomQueryMappingControl_rbSourceDataObject_Properties_Caption;
			this.rbSourceQuery.Properties.Caption = Devart.SytaTor.CompareRes.CustomQueryMappingControl_rbSourceQuery_Properties_Caption;
			this.rbTargetDataObject.Properties.Caption = Devart.SytaTor.CompareRes.CustomQueryMappingControl_rbTargetDataObject_Properties_Caption;
			this.rbTargetQuery.Properties.Caption = Devart.SytaTor.CompareRes.CustomQueryMappingControl_rbTargetQuery_Properties_Caption;
		}
		#endregion
	}
}
