/*
 * Shows the options of a MySQL geometry-collection generator: two spin editors for the minimum and
 * maximum number of geometry objects, and a tab control with one child generator view per geometry
 * kind. The host sets ViewModel and then calls OnReady, which rebinds the spin editors to the view
 * model's counts. OnReady builds the six tabs and child views only on its first call. On every
 * call it gives each child its sub-view-model and calls that child's OnReady. Label texts set by
 * the designer are replaced from resources right after construction.
 */
namespace Devart.SytaTor.DataGeneration.MySql.Views
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.Layout;
	using Devart.SytaTor.DataGeneration.Interfaces;
	using Devart.SytaTor.DataGeneration.Options;
	using Devart.SytaTor.DataGeneration.Views;
	using Devart.SytaTor.MySql;
	using Devart.Shell.Controls;
	using DevExpress.Utils;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraTab;

	public class MySqlGeometryCollectionGeneratorView : ScalableControl, IGeneratorOptionsView
	{
		/// <summary>
		/// The child views stay null until the first OnReady builds the tabs; later calls reuse
		/// them.
		/// </summary>
		private MySqlPointGeneratorView _pointView;
		private MySqlLineStringGeneratorView _lineStringView;
		private MySqlPolygonGeneratorView _polygonView;
		private MySqlMultiPointGeneratorView _multiPointView;
		private MySqlMultiLineStringGeneratorView _multiLineStringView;
		private MySqlMultiPolygonGeneratorView _multiPolygonView;
		private GeneratorOptionsViewModel _viewModel;
		private new IContainer components;
		private TableLayoutPanel tlpLayoutPanel;
		private LabelControl lbMin;
		private LabelControl lbMax;
		private SpinEdit seMinGeometryObjects;
		private SpinEdit seMaxGeometryObjects;
		private LabelControl lbGeometryObjects;
		private XtraTabControl xtraTabControl;

		/// <summary>
		/// FillTexts must run after InitializeComponent, because it writes to labels that
		/// InitializeComponent creates.
		/// </summary>
		public MySqlGeometryCollectionGeneratorView()
		{
			this.InitializeComponent();
			this.FillTexts();
		}

		public GeneratorOptionsViewModel ViewModel
		{
			get
			{
				return this._viewModel;
			}
			set
			{
				this._viewModel = value;
			}
		}

		/// <summary>
		/// ViewModel must already be set to a MySqlGeometryCollectionGeneratorViewModel, or the
		/// cast throws.
		/// </summary>
		public void OnReady()
		{
			var viewModel = (MySqlGeometryCollectionGeneratorViewModel)this.ViewModel;
			// The old bindings are cleared so that a repeated call does not add a second binding
			// to Value, which the WinForms bindings collection rejects.
			this.seMinGeometryObjects.DataBindings.Clear();
			this.seMaxGeometryObjects.DataBindings.Clear();
			// Both editors share one allowed range, taken from the view model, which replaces the
			// designer's 2..10.
			this.seMinGeometryObjects.Properties.MinValue = this.seMaxGeometryObjects.Properties.MinValue = (decimal)viewModel.MinAllowedSpatialObjectsCount;
			this.seMinGeometryObjects.Properties.MaxValue = this.seMaxGeometryObjects.Properties.MaxValue = (decimal)viewModel.MaxAllowedSpatialObjectsCount;
			// OnPropertyChanged writes each edit into the view model as soon as the value changes,
			// instead of waiting for validation.
			this.seMinGeometryObjects.DataBindings.Add("Value", viewModel, "MinSpatialObjectsCount", false, DataSourceUpdateMode.OnPropertyChanged);
			this.seMaxGeometryObjects.DataBindings.Add("Value", viewModel, "MaxSpatialObjectsCount", false, DataSourceUpdateMode.OnPropertyChanged);

			// The tab count acts as a built-once flag, so the pages and child views are created
			// only on the first call.
			if (this.xtraTabControl.TabPages.Count == 0)
			{
				// Layout is suspended on this control, the tab control, each page and each child
				// view, so the six pages are laid out together when resumed.
				this.SuspendLayout();
				this.xtraTabControl.SuspendLayout();
				Control pointParent = this.xtraTabControl.TabPages.Add("Point");
				pointParent.SuspendLayout();
				pointParent.Padding = new Padding(8);
				this._pointView = new MySqlPointGeneratorView();
				this._pointView.SuspendLayout();
				this._pointView.Dock = DockStyle.Fill;
				this._pointView.Margin = new Padding(0);
				pointParent.Controls.Add(this._pointView);
				Control lineStringParent = this.xtraTabControl.TabPages.Add("Linestring");
				lineStringParent.SuspendLayout();
				lineStringParent.Padding = new Padding(8);
				this._lineStringView = new MySqlLineStringGeneratorView();
				this._lineStringView.SuspendLayout();
				this._lineStringView.Dock = DockStyle.Fill;
				this._lineStringView.Margin = new Padding(0);
				lineStringParent.Controls.Add(this._lineStringView);
				Control polygonParent = this.xtraTabControl.TabPages.Add("Polygon");
				polygonParent.SuspendLayout();
				polygonParent.Padding = new Padding(8);
				this._polygonView = new MySqlPolygonGeneratorView();
				this._polygonView.SuspendLayout();
				this._polygonView.Dock = DockStyle.Fill;
				this._polygonView.Margin = new Padding(0);
				polygonParent.Controls.Add(this._polygonView);
				Control multiPointParent = this.xtraTabControl.TabPages.Add("MultiPoint");
				multiPointParent.SuspendLayout();
				multiPointParent.Padding = new Padding(8);
				this._multiPointView = new MySqlMultiPointGeneratorView();
				this._multiPointView.SuspendLayout();
				this._multiPointView.Dock = DockStyle.Fill;
				this._multiPointView.Margin = new Padding(0);
				multiPointParent.Controls.Add(this._multiPointView);
				Control multiLineStringParent = this.xtraTabControl.TabPages.Add("MultiLinestring");
				multiLineStringParent.SuspendLayout();
				multiLineStringParent.Padding = new Padding(8);
				this._multiLineStringView = new MySqlMultiLineStringGeneratorView();
				this._multiLineStringView.SuspendLayout();
				this._multiLineStringView.Dock = DockStyle.Fill;
				this._multiLineStringView.Margin = new Padding(0);
				multiLineStringParent.Controls.Add(this._multiLineStringView);
				Control multiPolygonParent = this.xtraTabControl.TabPages.Add("MultiPolygon");
				multiPolygonParent.SuspendLayout();
				multiPolygonParent.Padding = new Padding(8);
				this._multiPolygonView = new MySqlMultiPolygonGeneratorView();
				this._multiPolygonView.SuspendLayout();
				this._multiPolygonView.Dock = DockStyle.Fill;
				this._multiPolygonView.Margin = new Padding(0);
				multiPolygonParent.Controls.Add(this._multiPolygonView);
				// Each page holds one control, its child view, so Controls[0] resumes the child
				// before its page, working from inner to outer.
				foreach (XtraTabPage tabPage in this.xtraTabControl.TabPages)
				{
					var page = (tabPage as Control);
					page.Controls[0].ResumeLayout();
					page.ResumeLayout();
				}

				this.xtraTabControl.ResumeLayout();
				this.ResumeLayout(true);
			}

			// This runs on every call, so a new view model reaches children that were built
			// earlier.
			_pointView.ViewModel = viewModel.PointGeneratorViewModel;
			_pointView.OnReady();
			_lineStringView.ViewModel = viewModel.LineStringGeneratorViewModel;
			_lineStringView.OnReady();
			_polygonView.ViewModel = viewModel.PolygonGeneratorViewModel;
			_polygonView.OnReady();
			_multiPointView.ViewModel = viewModel.MultiPointGeneratorViewModel;
			_multiPointView.OnReady();
			_multiLineStringView.ViewModel = viewModel.MultiLineStringGeneratorViewModel;
			_multiLineStringView.OnReady();
			_multiPolygonView.ViewModel = viewModel.MultiPolygonGeneratorViewModel;
			_multiPolygonView.OnReady();
			// Selects the first tab, Point.
			this.xtraTabControl.SelectedTabPageIndex = 0;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds a three-column table: labels in column 0, the spin editors under the header label
		/// in column 1, and the tab control in column 2 across all four rows. OnReady and FillTexts
		/// later replace the 2..10 range and the label texts set here.
		/// </summary>
		private void InitializeComponent()
		{
			this.tlpLayoutPanel = new TableLayoutPanel();
			this.lbMin = new LabelControl();
			this.seMinGeometryObjects = new SpinEdit();
			this.lbMax = new LabelControl();
			this.seMaxGeometryObjects = new SpinEdit();
			this.lbGeometryObjects = new LabelControl();
			this.xtraTabControl = new XtraTabControl();
			this.tlpLayoutPanel.SuspendLayout();
			((ISupportInitialize)(this.seMinGeometryObjects.Properties)).BeginInit();
			((ISupportInitialize)(this.seMaxGeometryObjects.Properties)).BeginInit();
			((ISupportInitialize)(this.xtraTabControl)).BeginInit();
			this.SuspendLayout();
			// 
			// tlpLayoutPanel
			// 
			this.tlpLayoutPanel.AutoSize = true;
			this.tlpLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.tlpLayoutPanel.ColumnCount = 3;
			this.tlpLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			this.tlpLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			this.tlpLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tlpLayoutPanel.Controls.Add(this.lbMin, 0, 1);
			this.tlpLayoutPanel.Controls.Add(this.seMinGeometryObjects, 1, 1);
			this.tlpLayoutPanel.Controls.Add(this.lbMax, 0, 2);
			this.tlpLayoutPanel.Controls.Add(this.seMaxGeometryObjects, 1, 2);
			this.tlpLayoutPanel.Controls.Add(this.lbGeometryObjects, 1, 0);
			this.tlpLayoutPanel.Controls.Add(this.xtraTabControl, 2, 0);
			this.tlpLayoutPanel.Dock = DockStyle.Fill;
			this.tlpLayoutPanel.Location = new Point(0, 0);
			this.tlpLayoutPanel.Margin = new Padding(0);
			this.tlpLayoutPanel.Name = "tlpLayoutPanel";
			this.tlpLayoutPanel.Padding = new Padding(0, 0, 8, 0);
			this.tlpLayoutPanel.RowCount = 4;
			this.tlpLayoutPanel.RowStyles.Add(new RowStyle());
			this.tlpLayoutPanel.RowStyles.Add(new RowStyle());
			this.tlpLayoutPanel.RowStyles.Add(new RowStyle());
			this.tlpLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tlpLayoutPanel.Size = new Size(703, 307);
			this.tlpLayoutPanel.TabIndex = 9;
			// 
			// lbMin
			// 
			this.lbMin.AllowHtmlString = true;
			this.lbMin.Anchor = AnchorStyles.Left;
			this.lbMin.AutoSizeMode = LabelAutoSizeMode.Vertical;
			this.lbMin.Location = new Point(4, 24);
			this.lbMin.Margin = new Padding(4, 0, 0, 8);
			this.lbMin.Name = "lbMin";
			this.lbMin.Size = new Size(24, 13);
			this.lbMin.TabIndex = 0;
			this.lbMin.Text = "<b>&Min</b>:";
			// 
			// seMinGeometryObjects
			// 
			this.seMinGeometryObjects.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right);
			this.seMinGeometryObjects.EditValue = new decimal(new int[] {2, 0, 0, 0});
			this.seMinGeometryObjects.Location = new Point(36, 21);
			this.seMinGeometryObjects.Margin = new Padding(4, 0, 4, 8);
			this.seMinGeometryObjects.Name = "seMinGeometryObjects";
			this.seMinGeometryObjects.Properties.Buttons.AddRange(new EditorButton[] {new EditorButton(ButtonPredefines.Combo)});
			this.seMinGeometryObjects.Properties.IsFloatValue = false;
			this.seMinGeometryObjects.Properties.Mask.EditMask = "N00";
			this.seMinGeometryObjects.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMinGeometryObjects.Properties.MaxLength = 2;
			this.seMinGeometryObjects.Properties.MaxValue = new decimal(new int[] {10, 0, 0, 0});
			this.seMinGeometryObjects.Properties.MinValue = new decimal(new int[] {2, 0, 0, 0});
			this.seMinGeometryObjects.Properties.ValidateOnEnterKey = true;
			this.seMinGeometryObjects.Size = new Size(86, 20);
			this.seMinGeometryObjects.TabIndex = 1;
			// 
			// lbMax
			// 
			this.lbMax.AllowHtmlString = true;
			this.lbMax.Anchor = AnchorStyles.Left;
			this.lbMax.AutoSizeMode = LabelAutoSizeMode.Vertical;
			this.lbMax.Location = new Point(4, 52);
			this.lbMax.Margin = new Padding(4, 0, 0, 0);
			this.lbMax.Name = "lbMax";
			this.lbMax.Size = new Size(28, 13);
			this.lbMax.TabIndex = 2;
			this.lbMax.Text = "<b>Ma&x</b>:";
			// 
			// seMaxGeometryObjects
			// 
			this.seMaxGeometryObjects.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right);
			this.seMaxGeometryObjects.EditValue = new decimal(new int[] {10, 0, 0, 0});
			this.seMaxGeometryObjects.Location = new Point(36, 49);
			this.seMaxGeometryObjects.Margin = new Padding(4, 0, 4, 0);
			this.seMaxGeometryObjects.Name = "seMaxGeometryObjects";
			this.seMaxGeometryObjects.Properties.Buttons.AddRange(new EditorButton[] {new EditorButton(ButtonPredefines.Combo)});
			this.seMaxGeometryObjects.Properties.IsFloatValue = false;
			this.seMaxGeometryObjects.Properties.Mask.EditMask = "N00";
			this.seMaxGeometryObjects.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMaxGeometryObjects.Properties.MaxLength = 2;
			this.seMaxGeometryObjects.Properties.MaxValue = new decimal(new int[] {10, 0, 0, 0});
			this.seMaxGeometryObjects.Properties.MinValue = new decimal(new int[] {2, 0, 0, 0});
			this.seMaxGeometryObjects.Properties.ValidateOnEnterKey = true;
			this.seMaxGeometryObjects.Size = new Size(86, 20);
			this.seMaxGeometryObjects.TabIndex = 3;
			// 
			// lbGeometryObjects
			// 
			this.lbGeometryObjects.AllowHtmlString = true;
			this.lbGeometryObjects.Anchor = AnchorStyles.Left;
			this.lbGeometryObjects.AutoSizeMode = LabelAutoSizeMode.Vertical;
			this.lbGeometryObjects.Location = new Point(36, 4);
			this.lbGeometryObjects.Margin = new Padding(4);
			this.lbGeometryObjects.Name = "lbGeometryObjects";
			this.lbGeometryObjects.Size = new Size(85, 13);
			this.lbGeometryObjects.TabIndex = 4;
			this.lbGeometryObjects.Text = "Geometry objects";
			// 
			// xtraTabControl
			// 
			this.xtraTabControl.Dock = DockStyle.Fill;
			this.xtraTabControl.Location = new Point(130, 4);
			this.xtraTabControl.Margin = new Padding(4);
			this.xtraTabControl.Name = "xtraTabControl";
			this.tlpLayoutPanel.SetRowSpan(this.xtraTabControl, 4);
			this.xtraTabControl.Size = new Size(561, 299);
			this.xtraTabControl.TabIndex = 0;
			// 
			// MySqlGeometryCollectionGeneratorView
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.tlpLayoutPanel);
			this.Margin = new Padding(0);
			this.Name = "MySqlGeometryCollectionGeneratorView";
			this.Size = new Size(703, 307);
			this.tlpLayoutPanel.ResumeLayout(false);
			this.tlpLayoutPanel.PerformLayout();
			((ISupportInitialize)(this.seMinGeometryObjects.Properties)).EndInit();
			((ISupportInitialize)(this.seMaxGeometryObjects.Properties)).EndInit();
			((ISupportInitialize)(this.xtraTabControl)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Loads the label texts from resources, overwriting the designer's literal texts.
		/// </summary>
		private void FillTexts()
		{
			this.lbMin.Text = MySqlDataGeneratorRes.MySqlGeometryCollectionGeneratorView_lbMin_Text;
			this.lbMax.Text = MySqlDataGeneratorRes.MySqlGeometryCollectionGeneratorView_lbMax_Text;
			this.lbGeometryObjects.Text = MySqlDataGeneratorRes.MySqlGeometryCollectionGeneratorView_lbGeometryObjects_Text;
		}
	}
}
