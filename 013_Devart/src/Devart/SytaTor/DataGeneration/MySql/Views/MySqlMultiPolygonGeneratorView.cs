/*
 * Shows a DevExpress options panel of eight spin editors in Min and Max rows, one column each for
 * the X range, Y range, vertex count and polygon count. The constructor builds the controls, then
 * replaces the label texts with resource strings. The host sets ViewModel and then calls OnReady,
 * which casts it to MySqlMultiPolygonGeneratorViewModel, copies its allowed limits into the
 * editors and two-way binds each editor's Value to a view model property. ViewModel must be set
 * before OnReady runs.
 */
using Devart.SytaTor.DataGeneration.Views;
using DevExpress.XtraEditors;
using Devart.Shell.Controls;
using Devart.SytaTor.DataGeneration.Generators.MySql;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.MySql;
using System.Windows.Forms;

using Devart.Shell.Core;

namespace Devart.SytaTor.DataGeneration.MySql.Views
{
	public class MySqlMultiPolygonGeneratorView : ScalableControl, IGeneratorOptionsView
	{
		private GeneratorOptionsViewModel viewModel;

		private System.ComponentModel.IContainer components;

		private TableLayoutPanel tlpLayoutPanel;
		private LabelControl lbMin;
		private LabelControl lbMax;
		private SpinEdit seMinX;
		private SpinEdit seMaxX;
		private LabelControl lbX;
		private LabelControl lbY;
		private SpinEdit seMinY;
		private SpinEdit seMaxY;
		private LabelControl lbVertex;
		private SpinEdit seMinVertex;
		private SpinEdit seMaxVertex;
		private LabelControl lbPolygon;
		private SpinEdit seMinPolygon;
		private SpinEdit seMaxPolygon;

		public MySqlMultiPolygonGeneratorView()
		{
			InitializeComponent();

			// Runs after InitializeComponent so the resource texts overwrite the designer's
			// literal label texts.
			SetTextsForControls();
		}

		public GeneratorOptionsViewModel ViewModel
		{
			get { return viewModel; }
			set { viewModel = value; }
		}

		/// <summary>
		/// Bindings are cleared first because adding a second binding to the same "Value" property
		/// of a control throws. This also lets OnReady run again after ViewModel is replaced.
		/// </summary>
		public void OnReady()
		{
			// The local shadows the field. A view model of any other type makes this cast throw
			// InvalidCastException.
			var viewModel = (MySqlMultiPolygonGeneratorViewModel)ViewModel;

			UnbindControls();

			// Each Min/Max pair shares one allowed range. Nothing here stops a Min value from
			// exceeding its Max. Limits are set before binding so the view model's values are
			// applied against its own limits, not the designer defaults.
			seMinX.Properties.MinValue = seMaxX.Properties.MinValue = (decimal)viewModel.MinAllowedX;
			seMinX.Properties.MaxValue = seMaxX.Properties.MaxValue = (decimal)viewModel.MaxAllowedX;
			seMinY.Properties.MinValue = seMaxY.Properties.MinValue = (decimal)viewModel.MinAllowedY;
			seMinY.Properties.MaxValue = seMaxY.Properties.MaxValue = (decimal)viewModel.MaxAllowedY;
			seMinVertex.Properties.MinValue = seMaxVertex.Properties.MinValue = (decimal)viewModel.MinAllowedVertexCount;
			seMinVertex.Properties.MaxValue = seMaxVertex.Properties.MaxValue = (decimal)viewModel.MaxAllowedVertexCount;
			seMinPolygon.Properties.MinValue = seMaxPolygon.Properties.MinValue = (decimal)viewModel.MinAllowedPolygonCount;
			seMinPolygon.Properties.MaxValue = seMaxPolygon.Properties.MaxValue = (decimal)viewModel.MaxAllowedPolygonCount;

			// OnPropertyChanged writes each edit back to the view model as soon as Value changes,
			// not only on validation. The false argument turns off formatting.
			seMinX.DataBindings.Add("Value", viewModel, "MinX", false, DataSourceUpdateMode.OnPropertyChanged);
			seMaxX.DataBindings.Add("Value", viewModel, "MaxX", false, DataSourceUpdateMode.OnPropertyChanged);
			seMinY.DataBindings.Add("Value", viewModel, "MinY", false, DataSourceUpdateMode.OnPropertyChanged);
			seMaxY.DataBindings.Add("Value", viewModel, "MaxY", false, DataSourceUpdateMode.OnPropertyChanged);
			seMinVertex.DataBindings.Add("Value", viewModel, "MinVertexCount", false, DataSourceUpdateMode.OnPropertyChanged);
			seMaxVertex.DataBindings.Add("Value", viewModel, "MaxVertexCount", false, DataSourceUpdateMode.OnPropertyChanged);
			seMinPolygon.DataBindings.Add("Value", viewModel, "MinPolygonCount", false, DataSourceUpdateMode.OnPropertyChanged);
			seMaxPolygon.DataBindings.Add("Value", viewModel, "MaxPolygonCount", false, DataSourceUpdateMode.OnPropertyChanged);
		}

		private void UnbindControls()
		{
			seMinX.DataBindings.Clear();
			seMaxX.DataBindings.Clear();
			seMinY.DataBindings.Clear();
			seMaxY.DataBindings.Clear();
			seMinVertex.DataBindings.Clear();
			seMaxVertex.DataBindings.Clear();
			seMinPolygon.DataBindings.Clear();
			seMaxPolygon.DataBindings.Clear();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on an explicit Dispose, not from a finalizer.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tlpLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.lbMin = new DevExpress.XtraEditors.LabelControl();
			this.seMinX = new DevExpress.XtraEditors.SpinEdit();
			this.lbMax = new DevExpress.XtraEditors.LabelControl();
			this.seMaxX = new DevExpress.XtraEditors.SpinEdit();
			this.seMinY = new DevExpress.XtraEditors.SpinEdit();
			this.seMaxY = new DevExpress.XtraEditors.SpinEdit();
			this.lbX = new DevExpress.XtraEditors.LabelControl();
			this.lbY = new DevExpress.XtraEditors.LabelControl();
			this.lbVertex = new DevExpress.XtraEditors.LabelControl();
			this.seMinVertex = new DevExpress.XtraEditors.SpinEdit();
			this.seMaxVertex = new DevExpress.XtraEditors.SpinEdit();
			this.lbPolygon = new DevExpress.XtraEditors.LabelControl();
			this.seMinPolygon = new DevExpress.XtraEditors.SpinEdit();
			this.seMaxPolygon = new DevExpress.XtraEditors.SpinEdit();
			this.tlpLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.seMinX.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxX.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinY.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxY.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinVertex.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxVertex.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinPolygon.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxPolygon.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// tlpLayoutPanel
			// 
			this.tlpLayoutPanel.AutoSize = true;
			this.tlpLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tlpLayoutPanel.ColumnCount = 6;
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 57F));
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 57F));
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpLayoutPanel.Controls.Add(this.lbMin, 0, 1);
			this.tlpLayoutPanel.Controls.Add(this.seMinX, 1, 1);
			this.tlpLayoutPanel.Controls.Add(this.lbMax, 0, 2);
			this.tlpLayoutPanel.Controls.Add(this.seMaxX, 1, 2);
			this.tlpLayoutPanel.Controls.Add(this.seMinY, 2, 1);
			this.tlpLayoutPanel.Controls.Add(this.seMaxY, 2, 2);
			this.tlpLayoutPanel.Controls.Add(this.lbX, 1, 0);
			this.tlpLayoutPanel.Controls.Add(this.lbY, 2, 0);
			this.tlpLayoutPanel.Controls.Add(this.lbVertex, 3, 0);
			this.tlpLayoutPanel.Controls.Add(this.seMinVertex, 3, 1);
			this.tlpLayoutPanel.Controls.Add(this.seMaxVertex, 3, 2);
			this.tlpLayoutPanel.Controls.Add(this.lbPolygon, 4, 0);
			this.tlpLayoutPanel.Controls.Add(this.seMinPolygon, 4, 1);
			this.tlpLayoutPanel.Controls.Add(this.seMaxPolygon, 4, 2);
			this.tlpLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tlpLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.tlpLayoutPanel.Name = "tlpLayoutPanel";
			this.tlpLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 0, 8, 0);
			this.tlpLayoutPanel.RowCount = 4;
			this.tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
			this.tlpLayoutPanel.Size = new System.Drawing.Size(272, 77);
			this.tlpLayoutPanel.TabIndex = 9;
			// 
			// lbMin
			// 
			this.lbMin.AllowHtmlString = true;
			this.lbMin.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbMin.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbMin.Location = new System.Drawing.Point(4, 24);
			this.lbMin.Margin = new System.Windows.Forms.Padding(4, 0, 0, 8);
			this.lbMin.Name = "lbMin";
			this.lbMin.Size = new System.Drawing.Size(24, 13);
			this.lbMin.TabIndex = 0;
			this.lbMin.Text = "<b>&Min</b>:";
			// 
			// seMinX
			// 
			this.seMinX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.seMinX.EditValue = new decimal(new int[] {0, 0, 0, 0});
			this.seMinX.Location = new System.Drawing.Point(36, 21);
			this.seMinX.Margin = new System.Windows.Forms.Padding(4, 0, 4, 8);
			this.seMinX.Name = "seMinX";
			this.seMinX.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.seMinX.Properties.IsFloatValue = false;
			this.seMinX.Properties.Mask.EditMask = "N00";
			this.seMinX.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMinX.Properties.MaxLength = 6;
			this.seMinX.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.seMinX.Properties.MinValue = new decimal(new int[] {
            99,
            0,
            0,
            -2147483648});
			this.seMinX.Properties.ValidateOnEnterKey = true;
			this.seMinX.Size = new System.Drawing.Size(53, 20);
			this.seMinX.TabIndex = 1;
			// 
			// lbMax
			// 
			this.lbMax.AllowHtmlString = true;
			this.lbMax.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbMax.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbMax.Location = new System.Drawing.Point(4, 52);
			this.lbMax.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.lbMax.Name = "lbMax";
			this.lbMax.Size = new System.Drawing.Size(28, 13);
			this.lbMax.TabIndex = 2;
			this.lbMax.Text = "<b>Ma&x</b>:";
			// 
			// seMaxX
			// 
			this.seMaxX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.seMaxX.EditValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.seMaxX.Location = new System.Drawing.Point(36, 49);
			this.seMaxX.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.seMaxX.Name = "seMaxX";
			this.seMaxX.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.seMaxX.Properties.IsFloatValue = false;
			this.seMaxX.Properties.Mask.EditMask = "N00";
			this.seMaxX.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMaxX.Properties.MaxLength = 6;
			this.seMaxX.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.seMaxX.Properties.MinValue = new decimal(new int[] {
            99,
            0,
            0,
            -2147483648});
			this.seMaxX.Properties.ValidateOnEnterKey = true;
			this.seMaxX.Size = new System.Drawing.Size(53, 20);
			this.seMaxX.TabIndex = 3;
			// 
			// seMinY
			// 
			this.seMinY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.seMinY.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.seMinY.Location = new System.Drawing.Point(97, 21);
			this.seMinY.Margin = new System.Windows.Forms.Padding(4, 0, 0, 8);
			this.seMinY.Name = "seMinY";
			this.seMinY.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.seMinY.Properties.IsFloatValue = false;
			this.seMinY.Properties.Mask.EditMask = "N00";
			this.seMinY.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMinY.Properties.MaxLength = 6;
			this.seMinY.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.seMinY.Properties.MinValue = new decimal(new int[] {
            99,
            0,
            0,
            -2147483648});
			this.seMinY.Properties.ValidateOnEnterKey = true;
			this.seMinY.Size = new System.Drawing.Size(53, 20);
			this.seMinY.TabIndex = 5;
			// 
			// seMaxY
			// 
			this.seMaxY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.seMaxY.EditValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.seMaxY.Location = new System.Drawing.Point(97, 49);
			this.seMaxY.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.seMaxY.Name = "seMaxY";
			this.seMaxY.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.seMaxY.Properties.IsFloatValue = false;
			this.seMaxY.Properties.Mask.EditMask = "N00";
			this.seMaxY.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMaxY.Properties.MaxLength = 6;
			this.seMaxY.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.seMaxY.Properties.MinValue = new decimal(new int[] {
            99,
            0,
            0,
            -2147483648});
			this.seMaxY.Properties.ValidateOnEnterKey = true;
			this.seMaxY.Size = new System.Drawing.Size(53, 20);
			this.seMaxY.TabIndex = 7;
			// 
			// lbX
			// 
			this.lbX.AllowHtmlString = true;
			this.lbX.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbX.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbX.Location = new System.Drawing.Point(36, 4);
			this.lbX.Margin = new System.Windows.Forms.Padding(4);
			this.lbX.Name = "lbX";
			this.lbX.Size = new System.Drawing.Size(29, 13);
			this.lbX.TabIndex = 4;
			this.lbX.Text = "X-axis";
			// 
			// lbY
			// 
			this.lbY.AllowHtmlString = true;
			this.lbY.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbY.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbY.Location = new System.Drawing.Point(97, 4);
			this.lbY.Margin = new System.Windows.Forms.Padding(4);
			this.lbY.Name = "lbY";
			this.lbY.Size = new System.Drawing.Size(29, 13);
			this.lbY.TabIndex = 6;
			this.lbY.Text = "Y-axis";
			// 
			// lbVertex
			// 
			this.lbVertex.AllowHtmlString = true;
			this.lbVertex.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbVertex.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbVertex.Location = new System.Drawing.Point(154, 4);
			this.lbVertex.Margin = new System.Windows.Forms.Padding(8, 4, 4, 4);
			this.lbVertex.Name = "lbVertex";
			this.lbVertex.Size = new System.Drawing.Size(32, 13);
			this.lbVertex.TabIndex = 8;
			this.lbVertex.Text = "Vertex";
			// 
			// seMinVertex
			// 
			this.seMinVertex.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.seMinVertex.EditValue = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.seMinVertex.Location = new System.Drawing.Point(154, 21);
			this.seMinVertex.Margin = new System.Windows.Forms.Padding(8, 0, 0, 8);
			this.seMinVertex.Name = "seMinVertex";
			this.seMinVertex.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.seMinVertex.Properties.IsFloatValue = false;
			this.seMinVertex.Properties.Mask.EditMask = "N00";
			this.seMinVertex.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMinVertex.Properties.MaxLength = 2;
			this.seMinVertex.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.seMinVertex.Properties.MinValue = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.seMinVertex.Properties.ValidateOnEnterKey = true;
			this.seMinVertex.Size = new System.Drawing.Size(53, 20);
			this.seMinVertex.TabIndex = 9;
			// 
			// seMaxVertex
			// 
			this.seMaxVertex.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.seMaxVertex.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.seMaxVertex.Location = new System.Drawing.Point(154, 49);
			this.seMaxVertex.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
			this.seMaxVertex.Name = "seMaxVertex";
			this.seMaxVertex.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.seMaxVertex.Properties.IsFloatValue = false;
			this.seMaxVertex.Properties.Mask.EditMask = "N00";
			this.seMaxVertex.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMaxVertex.Properties.MaxLength = 2;
			this.seMaxVertex.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.seMaxVertex.Properties.MinValue = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.seMaxVertex.Properties.ValidateOnEnterKey = true;
			this.seMaxVertex.Size = new System.Drawing.Size(53, 20);
			this.seMaxVertex.TabIndex = 10;
			// 
			// lbPolygon
			// 
			this.lbPolygon.AllowHtmlString = true;
			this.lbPolygon.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbPolygon.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbPolygon.Location = new System.Drawing.Point(211, 4);
			this.lbPolygon.Margin = new System.Windows.Forms.Padding(8, 4, 4, 4);
			this.lbPolygon.Name = "lbPolygon";
			this.lbPolygon.Size = new System.Drawing.Size(38, 13);
			this.lbPolygon.TabIndex = 8;
			this.lbPolygon.Text = "Polygon";
			// 
			// seMinPolygon
			// 
			this.seMinPolygon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.seMinPolygon.EditValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.seMinPolygon.Location = new System.Drawing.Point(211, 21);
			this.seMinPolygon.Margin = new System.Windows.Forms.Padding(8, 0, 0, 8);
			this.seMinPolygon.Name = "seMinPolygon";
			this.seMinPolygon.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.seMinPolygon.Properties.IsFloatValue = false;
			this.seMinPolygon.Properties.Mask.EditMask = "N00";
			this.seMinPolygon.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMinPolygon.Properties.MaxLength = 2;
			this.seMinPolygon.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.seMinPolygon.Properties.MinValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.seMinPolygon.Properties.ValidateOnEnterKey = true;
			this.seMinPolygon.Size = new System.Drawing.Size(53, 20);
			this.seMinPolygon.TabIndex = 9;
			// 
			// seMaxPolygon
			// 
			this.seMaxPolygon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.seMaxPolygon.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.seMaxPolygon.Location = new System.Drawing.Point(211, 49);
			this.seMaxPolygon.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
			this.seMaxPolygon.Name = "seMaxPolygon";
			this.seMaxPolygon.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.seMaxPolygon.Properties.IsFloatValue = false;
			this.seMaxPolygon.Properties.Mask.EditMask = "N00";
			this.seMaxPolygon.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMaxPolygon.Properties.MaxLength = 2;
			this.seMaxPolygon.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.seMaxPolygon.Properties.MinValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.seMaxPolygon.Properties.ValidateOnEnterKey = true;
			this.seMaxPolygon.Size = new System.Drawing.Size(53, 20);
			this.seMaxPolygon.TabIndex = 10;
			// 
			// MySqlMultiPolygonGeneratorView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.tlpLayoutPanel);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "MySqlMultiPolygonGeneratorView";
			this.Size = new System.Drawing.Size(272, 77);
			this.tlpLayoutPanel.ResumeLayout(false);
			this.tlpLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.seMinX.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxX.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinY.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxY.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinVertex.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxVertex.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinPolygon.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxPolygon.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void SetTextsForControls()
		{
			this.lbMin.Text = MySqlDataGeneratorRes.MySqlMultiPolygonGeneratorView_lbMin_Text;
			this.lbMax.Text = MySqlDataGeneratorRes.MySqlMultiPolygonGeneratorView_lbMax_Text;
			this.lbX.Text = MySqlDataGeneratorRes.MySqlMultiPolygonGeneratorView_lbX_Text;
			this.lbY.Text = MySqlDataGeneratorRes.MySqlMultiPolygonGeneratorView_lbY_Text;
			this.lbVertex.Text = MySqlDataGeneratorRes.MySqlMultiPolygonGeneratorView_lbVertex_Text;
			this.lbPolygon.Text = MySqlDataGeneratorRes.MySqlMultiPolygonGeneratorView_lbPolygon_Text;
		}
	}
}
