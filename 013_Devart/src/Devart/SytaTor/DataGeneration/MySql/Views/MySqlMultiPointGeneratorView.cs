/*
 * Options panel for a multipoint generator, with six spin editors for the minimum and maximum X
 * coordinate, Y coordinate and point count. The constructor builds the layout and then sets the
 * label text from resources. The caller assigns ViewModel, which must be a
 * MySqlMultiPointGeneratorViewModel, and then calls OnReady. OnReady sets each editor's allowed
 * range from the model and binds the editor's Value two-way to the matching model property.
 */
namespace Devart.SytaTor.DataGeneration.MySql.Views
{
	using Devart.SytaTor.DataGeneration.Interfaces;
	using DevExpress.XtraEditors;
	using System.Windows.Forms;
	using System.ComponentModel;
	using Devart.SytaTor.DataGeneration.Views;
	using Devart.Shell.Controls;
	using Devart.SytaTor.MySql;

	/// <summary>
	/// The MySql multipoint generator options view
	/// </summary>
	public class MySqlMultiPointGeneratorView : ScalableControl, IGeneratorOptionsView
	{
		/// <summary>
		/// Set through ViewModel and read only by OnReady.
		/// </summary>
		private GeneratorOptionsViewModel _viewModel;
		private SpinEdit sePoint;
		private SpinEdit seMinPoint;
		private LabelControl lbMin;
		private LabelControl lbMax;
		private SpinEdit seMinY;
		private SpinEdit seMaxY;
		private LabelControl lbX;
		private LabelControl lbY;
		private SpinEdit seMaxPoint;
		private SpinEdit seMinX;
		private SpinEdit seMaxX;
		private LabelControl lbPoint;
		private IContainer components;
		private TableLayoutPanel tlpLayoutPanel;

		public MySqlMultiPointGeneratorView()
		{
			InitializeComponent();
			InitText();
		}

		/// <summary>
		/// Gets or sets of the parameters generator.
		/// </summary>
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
		/// Special kind of syncronization. This method is called at the moment UI is ready to sync.
		/// </summary>
		public void OnReady()
		{
			// The cast throws InvalidCastException if ViewModel is another type. A null ViewModel
			// fails when the limits are read below.
			MySqlMultiPointGeneratorViewModel model = (MySqlMultiPointGeneratorViewModel)this.ViewModel;
			// Clearing first lets OnReady run again without adding a second "Value" binding to the
			// same editor, which WinForms rejects with an exception.
			this.ClearBindings();
			// Limits are applied before binding so that the model's values are checked against the
			// model's ranges instead of the designer defaults.
			seMinX.Properties.MinValue = seMaxX.Properties.MinValue = (decimal)model.MinAllowedX;
			seMinX.Properties.MaxValue = seMaxX.Properties.MaxValue = (decimal)model.MaxAllowedX;

			seMinY.Properties.MinValue = seMaxY.Properties.MinValue = (decimal)model.MinAllowedY;
			seMinY.Properties.MaxValue = seMaxY.Properties.MaxValue = (decimal)model.MaxAllowedY;

			seMinPoint.Properties.MinValue = seMaxPoint.Properties.MinValue = (decimal)model.MinAllowedPointCount;
			seMinPoint.Properties.MaxValue = seMaxPoint.Properties.MaxValue = (decimal)model.MaxAllowedPointCount;

			// OnPropertyChanged writes each spin change into the model at once, not only when
			// focus leaves the editor.
			seMinX.DataBindings.Add("Value", model, "MinX", false, DataSourceUpdateMode.OnPropertyChanged);
			seMaxX.DataBindings.Add("Value", model, "MaxX", false, DataSourceUpdateMode.OnPropertyChanged);

			seMinY.DataBindings.Add("Value", model, "MinY", false, DataSourceUpdateMode.OnPropertyChanged);
			seMaxY.DataBindings.Add("Value", model, "MaxY", false, DataSourceUpdateMode.OnPropertyChanged);

			seMinPoint.DataBindings.Add("Value", model, "MinPointCount", false, DataSourceUpdateMode.OnPropertyChanged);
			seMaxPoint.DataBindings.Add("Value", model, "MaxPointCount", false, DataSourceUpdateMode.OnPropertyChanged);
		}

		private void ClearBindings()
		{
			seMinX.DataBindings.Clear();
			seMaxX.DataBindings.Clear();

			seMinY.DataBindings.Clear();
			seMaxY.DataBindings.Clear();

			seMinPoint.DataBindings.Clear();
			seMaxPoint.DataBindings.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Row 0 holds the axis headers, row 1 the Min editors and row 2 the Max editors. Column 0
		/// holds the row labels.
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
			this.lbPoint = new DevExpress.XtraEditors.LabelControl();
			this.seMinPoint = new DevExpress.XtraEditors.SpinEdit();
			this.seMaxPoint = new DevExpress.XtraEditors.SpinEdit();
			this.tlpLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.seMinX.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxX.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinY.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxY.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinPoint.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxPoint.Properties)).BeginInit();
			this.SuspendLayout();
			//
			//tlpLayoutPanel
			//
			this.tlpLayoutPanel.AutoSize = true;
			this.tlpLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tlpLayoutPanel.ColumnCount = 5;
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 57F));
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 57F));
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpLayoutPanel.Controls.Add(this.lbMin, 0, 1);
			this.tlpLayoutPanel.Controls.Add(this.seMinX, 1, 1);
			this.tlpLayoutPanel.Controls.Add(this.lbMax, 0, 2);
			this.tlpLayoutPanel.Controls.Add(this.seMaxX, 1, 2);
			this.tlpLayoutPanel.Controls.Add(this.seMinY, 2, 1);
			this.tlpLayoutPanel.Controls.Add(this.seMaxY, 2, 2);
			this.tlpLayoutPanel.Controls.Add(this.lbX, 1, 0);
			this.tlpLayoutPanel.Controls.Add(this.lbY, 2, 0);
			this.tlpLayoutPanel.Controls.Add(this.lbPoint, 3, 0);
			this.tlpLayoutPanel.Controls.Add(this.seMinPoint, 3, 1);
			this.tlpLayoutPanel.Controls.Add(this.seMaxPoint, 3, 2);
			this.tlpLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tlpLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.tlpLayoutPanel.Name = "tlpLayoutPanel";
			this.tlpLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 0, 8, 0);
			this.tlpLayoutPanel.RowCount = 4;
			this.tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
			this.tlpLayoutPanel.Size = new System.Drawing.Size(215, 77);
			this.tlpLayoutPanel.TabIndex = 9;
			//
			//lbMin
			//
			this.lbMin.AllowHtmlString = true;
			this.lbMin.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbMin.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbMin.Location = new System.Drawing.Point(4, 24);
			this.lbMin.Margin = new System.Windows.Forms.Padding(4, 0, 0, 8);
			this.lbMin.Name = "lbMin";
			this.lbMin.Size = new System.Drawing.Size(24, 13);
			this.lbMin.TabIndex = 0;
			this.lbMin.Text = "<b>&Min</b>:";
			//
			//seMinX
			//
			this.seMinX.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.seMinX.EditValue = new decimal(new int[] {
				0,
				0,
				0,
				0});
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
			//lbMax
			//
			this.lbMax.AllowHtmlString = true;
			this.lbMax.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbMax.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbMax.Location = new System.Drawing.Point(4, 52);
			this.lbMax.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.lbMax.Name = "lbMax";
			this.lbMax.Size = new System.Drawing.Size(28, 13);
			this.lbMax.TabIndex = 2;
			this.lbMax.Text = "<b>Ma&x</b>:";
			//
			//seMaxX
			//
			this.seMaxX.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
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
			//seMinY
			//
			this.seMinY.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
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
			//seMaxY
			//
			this.seMaxY.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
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
			//lbX
			//
			this.lbX.AllowHtmlString = true;
			this.lbX.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbX.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbX.Location = new System.Drawing.Point(36, 4);
			this.lbX.Margin = new System.Windows.Forms.Padding(4);
			this.lbX.Name = "lbX";
			this.lbX.Size = new System.Drawing.Size(29, 13);
			this.lbX.TabIndex = 4;
			this.lbX.Text = "X-axis";
			//
			//lbY
			//
			this.lbY.AllowHtmlString = true;
			this.lbY.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbY.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbY.Location = new System.Drawing.Point(97, 4);
			this.lbY.Margin = new System.Windows.Forms.Padding(4);
			this.lbY.Name = "lbY";
			this.lbY.Size = new System.Drawing.Size(29, 13);
			this.lbY.TabIndex = 6;
			this.lbY.Text = "Y-axis";
			//
			//lbPoint
			//
			this.lbPoint.AllowHtmlString = true;
			this.lbPoint.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbPoint.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbPoint.Location = new System.Drawing.Point(154, 4);
			this.lbPoint.Margin = new System.Windows.Forms.Padding(8, 4, 4, 4);
			this.lbPoint.Name = "lbPoint";
			this.lbPoint.Size = new System.Drawing.Size(24, 13);
			this.lbPoint.TabIndex = 8;
			this.lbPoint.Text = "Point";
			//
			//seMinPoint
			//
			this.seMinPoint.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.seMinPoint.EditValue = new decimal(new int[] {
				2,
				0,
				0,
				0});
			this.seMinPoint.Location = new System.Drawing.Point(154, 21);
			this.seMinPoint.Margin = new System.Windows.Forms.Padding(8, 0, 0, 8);
			this.seMinPoint.Name = "seMinPoint";
			this.seMinPoint.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.seMinPoint.Properties.IsFloatValue = false;
			this.seMinPoint.Properties.Mask.EditMask = "N00";
			this.seMinPoint.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMinPoint.Properties.MaxLength = 2;
			this.seMinPoint.Properties.MaxValue = new decimal(new int[] {
				10,
				0,
				0,
				0});
			this.seMinPoint.Properties.MinValue = new decimal(new int[] {
				2,
				0,
				0,
				0});
			this.seMinPoint.Properties.ValidateOnEnterKey = true;
			this.seMinPoint.Size = new System.Drawing.Size(53, 20);
			this.seMinPoint.TabIndex = 9;
			//
			//seMaxPoint
			//
			this.seMaxPoint.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.seMaxPoint.EditValue = new decimal(new int[] {
				10,
				0,
				0,
				0});
			this.seMaxPoint.Location = new System.Drawing.Point(154, 49);
			this.seMaxPoint.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
			this.seMaxPoint.Name = "seMaxPoint";
			this.seMaxPoint.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.seMaxPoint.Properties.IsFloatValue = false;
			this.seMaxPoint.Properties.Mask.EditMask = "N00";
			this.seMaxPoint.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMaxPoint.Properties.MaxLength = 2;
			this.seMaxPoint.Properties.MaxValue = new decimal(new int[] {
				10,
				0,
				0,
				0});
			this.seMaxPoint.Properties.MinValue = new decimal(new int[] {
				2,
				0,
				0,
				0});
			this.seMaxPoint.Properties.ValidateOnEnterKey = true;
			this.seMaxPoint.Size = new System.Drawing.Size(53, 20);
			this.seMaxPoint.TabIndex = 10;
			//
			//MySqlMultiPointGeneratorView
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.tlpLayoutPanel);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "MySqlMultiPointGeneratorView";
			this.Size = new System.Drawing.Size(215, 77);
			this.tlpLayoutPanel.ResumeLayout(false);
			this.tlpLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.seMinX.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxX.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinY.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxY.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinPoint.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxPoint.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Runs after InitializeComponent, so these values replace the designer text. The Min and
		/// Max labels allow HTML.
		/// </summary>
		private void InitText()
		{
			lbMin.Text = MySqlDataGeneratorRes.MySqlMultiPointGeneratorView_lbMin_Text;
			lbMax.Text = MySqlDataGeneratorRes.MySqlMultiPointGeneratorView_lbMax_Text;
			lbX.Text = MySqlDataGeneratorRes.MySqlMultiPointGeneratorView_lbX_Text;
			lbY.Text = MySqlDataGeneratorRes.MySqlMultiPointGeneratorView_lbY_Text;
			lbPoint.Text = MySqlDataGeneratorRes.MySqlMultiPointGeneratorView_lbPoint_Text;
		}
	}
}
