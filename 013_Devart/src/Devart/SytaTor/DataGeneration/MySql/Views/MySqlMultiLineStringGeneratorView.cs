/*
 * Provides an options panel where the user sets a minimum and maximum for four settings: the
 * X-axis range, the Y-axis range, the point count and the line count. The constructor builds eight
 * spin editors and six labels in a table grid, then replaces the label text with resource strings.
 * The host must assign ViewModel before calling OnReady. OnReady copies the allowed ranges from
 * the view model onto each editor and then binds each editor's Value to a property of the view
 * model. OnReady clears the old bindings first, so it can be called again for the same or a new
 * view model.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Devart.SytaTor.MySql;

using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Views;
using ViewModel = Devart.SytaTor.DataGeneration.Views.GeneratorOptionsViewModel;

namespace Devart.SytaTor.DataGeneration.MySql.Views
{
	/// <summary>
	/// Implements IGeneratorOptionsView, so a host can drive it only through ViewModel and OnReady.
	/// The layout is a single TableLayoutPanel whose rows are header, Min and Max, and whose
	/// columns hold the labels, X, Y, Point and Line.
	/// </summary>
	public class MySqlMultiLineStringGeneratorView: Devart.Shell.Controls.ScalableControl, IGeneratorOptionsView
	{
		/// <summary>
		/// Holds the value assigned through ViewModel. OnReady reads it back through the property
		/// and casts it to the concrete multi-line-string view model type.
		/// </summary>
		private ViewModel viewModel;
		/// <summary>
		/// Disposed in Dispose only when it is not null.
		/// </summary>
		private IContainer components;
		/// <summary>
		/// A grid of 6 columns and 4 rows that holds every label and editor; it is docked to fill
		/// the control and sizes itself to its contents.
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel tlpLayoutPanel;
		private LabelControl lbMin;
		private LabelControl lbMax;
		/// <summary>
		/// The editors come in Min/Max pairs. The Min editor of each pair sits in row 1 and the Max
		/// editor in row 2, in the same column.
		/// </summary>
		private SpinEdit seMinX;
		private SpinEdit seMaxX;
		private LabelControl lbX;
		private LabelControl lbY;
		private SpinEdit seMinY;
		private SpinEdit seMaxY;
		private LabelControl  lbPoint;
		private SpinEdit      seMinPoint;
		private SpinEdit      seMaxPoint;
		private LabelControl  lbLine;
		private SpinEdit      seMinLine;
		private SpinEdit      seMaxLine;

		/// <summary>
		/// InitLabels must run after InitializeComponents, because the label fields stay null until
		/// InitializeComponents creates them, and setting Text on a null field would throw
		/// NullReferenceException.
		/// </summary>
		public MySqlMultiLineStringGeneratorView()
		{
			InitializeComponents();

			InitLabels();
		}

		#region IGeneratorOptionsView members

		/// <summary>
		/// A plain stored property that raises no change notification. Assigning a new view model
		/// does not rebind the editors; OnReady must be called afterwards.
		/// </summary>
		public GeneratorOptionsViewModel ViewModel
		{
			get { return viewModel; }
			set { viewModel = value; }
		}

		#endregion

		/// <summary>
		/// Call only after ViewModel is set. Unbinding first lets this method run more than once,
		/// because WinForms throws ArgumentException when a second binding for the same control
		/// property ("Value") is added. This view never compares a Min editor with its Max editor,
		/// so any rule that Min must not exceed Max is left to the view model.
		/// </summary>
		public void OnReady()
		{
			// This local variable hides the field. If ViewModel holds another type, the cast
			// throws InvalidCastException. If ViewModel is null, the cast yields null and the
			// first property read below throws NullReferenceException.
			var viewModel = (MySqlMultiLineStringGeneratorViewModel)ViewModel;

			UnbindControls();

			// set constraints first
			seMinX.Properties.MinValue = seMaxX.Properties.MinValue = (decimal)viewModel.MinAllowedX;
			// The chained assignment gives the Min and Max editors of a pair the same bounds, so
			// both ends of a range accept exactly the values the view model allows. These bounds
			// replace the designer's -99 to 99.
			seMinX.Properties.MaxValue = seMaxX.Properties.MaxValue = (decimal)viewModel.MaxAllowedX;
			
			seMinY.Properties.MinValue = seMaxY.Properties.MinValue = (decimal)viewModel.MinAllowedY;
			seMinY.Properties.MaxValue = seMaxY.Properties.MaxValue = (decimal)viewModel.MaxAllowedY;
			
			// The count editors get their bounds from the view model too, replacing the designer's
			// range of 2 to 10.
			seMinPoint.Properties.MinValue = seMaxPoint.Properties.MinValue = (decimal)viewModel.MinAllowedPointCount;
			seMinPoint.Properties.MaxValue = seMaxPoint.Properties.MaxValue = (decimal)viewModel.MaxAllowedPointCount;
			
			seMinLine.Properties.MinValue = seMaxLine.Properties.MinValue = (decimal)viewModel.MinAllowedLineCount;
			seMinLine.Properties.MaxValue = seMaxLine.Properties.MaxValue = (decimal)viewModel.MaxAllowedLineCount;

			// then bind
			seMinX.DataBindings.Add("Value", viewModel, "MinX", false, DataSourceUpdateMode.OnPropertyChanged);
			// The arguments bind the editor's Value to the named view-model property with
			// formatting disabled. OnPropertyChanged writes to the view model every time the value
			// changes, not only when the editor is validated. The property names are plain
			// strings, so renaming a view-model property breaks the binding only at run time, when
			// Add cannot find the property.
			seMaxX.DataBindings.Add("Value", viewModel, "MaxX", false, DataSourceUpdateMode.OnPropertyChanged);
			
			seMinY.DataBindings.Add("Value", viewModel, "MinY", false, DataSourceUpdateMode.OnPropertyChanged);
			seMaxY.DataBindings.Add("Value", viewModel, "MaxY", false, DataSourceUpdateMode.OnPropertyChanged);
			
			// The point-count pair binds to MinPointCount and MaxPointCount in the same way.
			seMinPoint.DataBindings.Add("Value", viewModel, "MinPointCount", false, DataSourceUpdateMode.OnPropertyChanged);
			seMaxPoint.DataBindings.Add("Value", viewModel, "MaxPointCount", false, DataSourceUpdateMode.OnPropertyChanged);
			
			// The line-count pair binds to MinLineCount and MaxLineCount in the same way.
			seMinLine.DataBindings.Add("Value", viewModel, "MinLineCount", false, DataSourceUpdateMode.OnPropertyChanged);
			seMaxLine.DataBindings.Add("Value", viewModel, "MaxLineCount", false, DataSourceUpdateMode.OnPropertyChanged);
		}

		/// <summary>
		/// Removes every binding from all eight editors so that OnReady can add a fresh set.
		/// Without this step, the editors would stay attached to an earlier view model.
		/// </summary>
		private void UnbindControls()
		{
			seMinX.DataBindings.Clear();
			seMaxX.DataBindings.Clear();

			seMinY.DataBindings.Clear();
			seMaxY.DataBindings.Clear();
			
			seMinPoint.DataBindings.Clear();
			seMaxPoint.DataBindings.Clear();
			
			seMinLine.DataBindings.Clear();
			seMaxLine.DataBindings.Clear();
		}

		/// <summary>
		/// Disposes the components container when it exists, then lets the base control dispose its
		/// child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the whole control tree in code. It creates every control, sets its properties
		/// while layout and initialization are deferred, and places each control into a cell of the
		/// table.
		/// </summary>
		private void InitializeComponents()
		{
			this.tlpLayoutPanel   = new System.Windows.Forms.TableLayoutPanel();
			this.lbMin            = new DevExpress.XtraEditors.LabelControl();
			this.seMinX           = new DevExpress.XtraEditors.SpinEdit();
			this.lbMax            = new DevExpress.XtraEditors.LabelControl();
			this.seMaxX       = new DevExpress.XtraEditors.SpinEdit();
			this.seMinY           = new DevExpress.XtraEditors.SpinEdit();
			this.seMaxY           = new DevExpress.XtraEditors.SpinEdit();
			this.lbX              = new DevExpress.XtraEditors.LabelControl();
			this.lbY              = new DevExpress.XtraEditors.LabelControl();
			this.lbPoint          = new DevExpress.XtraEditors.LabelControl();
			this.seMinPoint       = new DevExpress.XtraEditors.SpinEdit();
			this.seMaxPoint       = new DevExpress.XtraEditors.SpinEdit();
			this.lbLine           = new DevExpress.XtraEditors.LabelControl();
			this.seMinLine        = new DevExpress.XtraEditors.SpinEdit();
			this.seMaxLine        = new DevExpress.XtraEditors.SpinEdit();

			// Layout is suspended and BeginInit is called on each editor's Properties, so the many
			// property changes below are applied as one batch. The matching EndInit and
			// ResumeLayout calls at the end of this method apply them.
			this.tlpLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.seMinX.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxX.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinY.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxY.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinPoint.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxPoint.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinLine.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxLine.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// tlpLayoutPanel
			// 
			this.tlpLayoutPanel.AutoSize = true;
			this.tlpLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			// Column 0 sizes itself to the Min/Max labels. Column 1 is 61 px wide, which is 4 + 53
			// + 4: the X editor's width plus its two side margins. Columns 2 to 4 are 57 px wide.
			// The last column takes 100 percent of whatever width remains.
			this.tlpLayoutPanel.ColumnCount = 6;
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 57F));
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 57F));
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 57F));
			this.tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100));
			// Controls.Add takes the column first and the row second. Here the Min label goes to
			// column 0, row 1.
			this.tlpLayoutPanel.Controls.Add(this.lbMin, 0,1);
			this.tlpLayoutPanel.Controls.Add(this.seMinX, 1,1);
			this.tlpLayoutPanel.Controls.Add(this.lbMax, 0,2);
			this.tlpLayoutPanel.Controls.Add(this.seMaxX, 1,2);
			this.tlpLayoutPanel.Controls.Add(this.seMinY, 2,1);
			this.tlpLayoutPanel.Controls.Add(this.seMaxY, 2,2);
			// Row 0 holds the column headers for X, Y, Point and Line, each above its own pair of
			// editors.
			this.tlpLayoutPanel.Controls.Add(this.lbX, 1,0);
			this.tlpLayoutPanel.Controls.Add(this.lbY, 2,0);
			this.tlpLayoutPanel.Controls.Add(this.lbPoint, 3,0);
			this.tlpLayoutPanel.Controls.Add(this.seMinPoint, 3,1);
			this.tlpLayoutPanel.Controls.Add(this.seMaxPoint, 3,2);
			this.tlpLayoutPanel.Controls.Add(this.lbLine, 4,0);
			this.tlpLayoutPanel.Controls.Add(this.seMinLine, 4,1);
			this.tlpLayoutPanel.Controls.Add(this.seMaxLine, 4,2);
			this.tlpLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tlpLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.tlpLayoutPanel.Name = "tlpLayoutPanel";
			// The right padding of 8 px keeps the last editor column clear of the control's edge.
			this.tlpLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 0, 8, 0);
			// The fourth row has a fixed height of 8 px and holds no controls, so it only adds
			// space below the Max row.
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
			this.lbMin.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbMin.Location = new System.Drawing.Point(4, 24);
			this.lbMin.Margin = new System.Windows.Forms.Padding(4, 0, 0, 8);
			this.lbMin.Name = "lbMin";
			this.lbMin.Size = new System.Drawing.Size(24, 13);
			this.lbMin.TabIndex = 0;
			// AllowHtmlString makes the <b> tags render as bold text, and the ampersand marks the
			// access-key letter. InitLabels replaces this text with a resource string.
			this.lbMin.Text = "<b>&Min</b>:";
			// 
			// seMinX
			// 
			this.seMinX.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			// This starting value shows only until OnReady binds the editor, after which the view
			// model supplies the value.
			this.seMinX.EditValue = new decimal(0);
			this.seMinX.Location = new System.Drawing.Point(36, 21);
			// The bottom margin of 8 px on the Min-row editors separates the Min row from the Max
			// row.
			this.seMinX.Margin = new System.Windows.Forms.Padding(4, 0, 4, 8);
			this.seMinX.Name = "seMinX";
			this.seMinX.Properties.Buttons.AddRange(new EditorButton[]{new EditorButton(ButtonPredefines.Combo)});
			// IsFloatValue set to false, together with the mask "N00" (a number with zero decimal
			// places), limits the editor to whole numbers. The mask is also used as the display
			// format.
			this.seMinX.Properties.IsFloatValue = false;
			this.seMinX.Properties.Mask.EditMask = "N00";
			this.seMinX.Properties.Mask.UseMaskAsDisplayFormat = true;
			// Typed text is capped at 6 characters. The designer range of -99 to 99 needs at most
			// 3, as in "-99".
			this.seMinX.Properties.MaxLength = 6;
			// These designer bounds apply only until OnReady overwrites them with the view model's
			// allowed X range.
			this.seMinX.Properties.MaxValue = new decimal(99);
			this.seMinX.Properties.MinValue = new decimal(-99);
			this.seMinX.Properties.ValidateOnEnterKey = true;
			this.seMinX.Size = new System.Drawing.Size(53, 20);
			this.seMinX.TabIndex = 1;
			// 
			// lbMax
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
			// seMaxX
			// 
			this.seMaxX.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			// This decimal constructor takes the raw bits: low word 99, middle word 0, high word
			// 0, and flags 0 for a positive value with scale 0. The result is exactly 99, the top
			// of the designer range.
			this.seMaxX.EditValue = new decimal(new int[] {99,0,0,0});
			this.seMaxX.Location = new System.Drawing.Point(36, 49);
			this.seMaxX.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.seMaxX.Name = "seMaxX";
			this.seMaxX.Properties.Buttons.AddRange(new EditorButton[]{new EditorButton(ButtonPredefines.Combo)});
			this.seMaxX.Properties.IsFloatValue = false;
			this.seMaxX.Properties.Mask.EditMask = "N00";
			this.seMaxX.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMaxX.Properties.MaxLength = 6;
			this.seMaxX.Properties.MaxValue = new decimal(99);
			this.seMaxX.Properties.MinValue = new decimal(-99);
			this.seMaxX.Properties.ValidateOnEnterKey = true;
			this.seMaxX.Size = new System.Drawing.Size(53, 20);
			this.seMaxX.TabIndex = 3;
			// 
			// seMinY
			// 
			this.seMinY.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.seMinY.EditValue = new decimal(0);
			// These are designer coordinates; the table layout places each control in its cell.
			// The value is consistent with the grid: 36 + 53 + 4 (seMinX's right margin) + 4
			// (seMinY's left margin) = 97.
			this.seMinY.Location = new System.Drawing.Point(97, 21);
			this.seMinY.Margin = new System.Windows.Forms.Padding(4, 0, 0, 8);
			this.seMinY.Name = "seMinY";
			this.seMinY.Properties.Buttons.AddRange(new EditorButton[] {new EditorButton(ButtonPredefines.Combo)});
			this.seMinY.Properties.IsFloatValue = false;
			this.seMinY.Properties.Mask.EditMask = "N00";
			this.seMinY.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMinY.Properties.MaxLength = 6;
			this.seMinY.Properties.MaxValue = new decimal(99);
			this.seMinY.Properties.MinValue = new decimal(-99);
			this.seMinY.Properties.ValidateOnEnterKey = true;
			this.seMinY.Size = new System.Drawing.Size(53, 20);
			this.seMinY.TabIndex = 5;
			// 
			// seMaxY
			// 
			this.seMaxY.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.seMaxY.EditValue = new decimal(new int[] {99,0,0,0});
			this.seMaxY.Location = new System.Drawing.Point(97, 49);
			this.seMaxY.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.seMaxY.Name = "seMaxY";
			this.seMaxY.Properties.Buttons.AddRange(new EditorButton[] {new EditorButton(ButtonPredefines.Combo)});
			this.seMaxY.Properties.IsFloatValue = false;
			this.seMaxY.Properties.Mask.EditMask = "N00";
			this.seMaxY.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMaxY.Properties.MaxLength = 6;
			this.seMaxY.Properties.MaxValue = new decimal(99);
			this.seMaxY.Properties.MinValue = new decimal(-99);
			this.seMaxY.Properties.ValidateOnEnterKey = true;
			this.seMaxY.Size = new System.Drawing.Size(53, 20);
			this.seMaxY.TabIndex = 7;
			// 
			// lbX
			// 
			this.lbX.AllowHtmlString = true;
			this.lbX.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbX.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbX.Location = new System.Drawing.Point(36, 4);
			this.lbX.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.lbX.Name = "lbX";
			this.lbX.Size = new System.Drawing.Size(29, 13);
			this.lbX.TabIndex = 4;
			this.lbX.Text = "X-axis";
			// 
			// lbY
			// 
			this.lbY.AllowHtmlString = true;
			this.lbY.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbY.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbY.Location = new System.Drawing.Point(97, 4);
			this.lbY.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.lbY.Name = "lbY";
			this.lbY.Size = new System.Drawing.Size(29, 13);
			this.lbY.TabIndex = 6;
			this.lbY.Text = "Y-axis";
			// 
			// lbPoint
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
			// seMinPoint
			// 
			this.seMinPoint.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			// A starting point count of 2, which is also the designer minimum for this editor.
			this.seMinPoint.EditValue = new decimal(new int[] {2,0,0,0});
			this.seMinPoint.Location = new System.Drawing.Point(154, 21);
			this.seMinPoint.Margin = new System.Windows.Forms.Padding(8, 0, 0, 8);
			this.seMinPoint.Name = "seMinPoint";
			this.seMinPoint.Properties.Buttons.AddRange(new EditorButton[] {new EditorButton(ButtonPredefines.Combo)});
			this.seMinPoint.Properties.IsFloatValue = false;
			this.seMinPoint.Properties.Mask.EditMask = "N00";
			this.seMinPoint.Properties.Mask.UseMaskAsDisplayFormat = true;
			// A MaxLength of 2 fits the two-digit designer maximum of 10.
			this.seMinPoint.Properties.MaxLength = 2;
			// The designer range of 2 to 10 holds until OnReady applies the view model's allowed
			// point-count range.
			this.seMinPoint.Properties.MaxValue = new decimal(10);
			this.seMinPoint.Properties.MinValue = new decimal(2);
			this.seMinPoint.Properties.ValidateOnEnterKey = true;
			this.seMinPoint.Size = new System.Drawing.Size(53, 20);
			this.seMinPoint.TabIndex = 9;
			// 
			// seMaxPoint
			// 
			this.seMaxPoint.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.seMaxPoint.EditValue = new decimal(new int[] {10,0,0,0});
			this.seMaxPoint.Location = new System.Drawing.Point(154, 49);
			this.seMaxPoint.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
			this.seMaxPoint.Name = "seMaxPoint";
			this.seMaxPoint.Properties.Buttons.AddRange(new EditorButton[] {new EditorButton(ButtonPredefines.Combo)});
			this.seMaxPoint.Properties.IsFloatValue = false;
			this.seMaxPoint.Properties.Mask.EditMask = "N00";
			this.seMaxPoint.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMaxPoint.Properties.MaxLength = 2;
			this.seMaxPoint.Properties.MaxValue = new decimal(10);
			this.seMaxPoint.Properties.MinValue = new decimal(2);
			this.seMaxPoint.Properties.ValidateOnEnterKey = true;
			this.seMaxPoint.Size = new System.Drawing.Size(53, 20);
			this.seMaxPoint.TabIndex = 10;
			// 
			// lbLine
			// 
			this.lbLine.AllowHtmlString = true;
			this.lbLine.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lbLine.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbLine.Location = new System.Drawing.Point(211, 4);
			this.lbLine.Margin = new System.Windows.Forms.Padding(8, 4, 4, 4);
			this.lbLine.Name = "lbLine";
			this.lbLine.Size = new System.Drawing.Size(19, 13);
			this.lbLine.TabIndex = 8;
			this.lbLine.Text = "Line";
			// 
			// seMinLine
			// 
			this.seMinLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			// The line-count editors repeat the point-count settings: a start of 2 and 10,
			// MaxLength 2 and a designer range of 2 to 10, until OnReady replaces the range.
			this.seMinLine.EditValue = new decimal(new int[] {2,0,0,0});
			this.seMinLine.Location = new System.Drawing.Point(211, 21);
			this.seMinLine.Margin = new System.Windows.Forms.Padding(8, 0, 0, 8);
			this.seMinLine.Name = "seMinLine";
			this.seMinLine.Properties.Buttons.AddRange(new EditorButton[] {new EditorButton(ButtonPredefines.Combo)});
			this.seMinLine.Properties.IsFloatValue = false;
			this.seMinLine.Properties.Mask.EditMask = "N00";
			this.seMinLine.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMinLine.Properties.MaxLength = 2;
			this.seMinLine.Properties.MaxValue = new decimal(10);
			this.seMinLine.Properties.MinValue = new decimal(2);
			this.seMinLine.Properties.ValidateOnEnterKey = true;
			this.seMinLine.Size = new System.Drawing.Size(53, 20);
			this.seMinLine.TabIndex = 9;
			// 
			// seMaxLine
			// 
			this.seMaxLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.seMaxLine.EditValue = new decimal(new int[] {10,0,0,0});
			this.seMaxLine.Location = new System.Drawing.Point(211, 49);
			this.seMaxLine.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
			this.seMaxLine.Name = "seMaxLine";
			this.seMaxLine.Properties.Buttons.AddRange(new EditorButton[] {new EditorButton(ButtonPredefines.Combo)});
			this.seMaxLine.Properties.IsFloatValue = false;
			this.seMaxLine.Properties.Mask.EditMask = "N00";
			this.seMaxLine.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.seMaxLine.Properties.MaxLength = 2;
			this.seMaxLine.Properties.MaxValue = new decimal(10);
			this.seMaxLine.Properties.MinValue = new decimal(2);
			this.seMaxLine.Properties.ValidateOnEnterKey = true;
			this.seMaxLine.Size = new System.Drawing.Size(53, 20);
			this.seMaxLine.TabIndex = 10;

			// 
			// MySqlMultiLineStringGeneratorView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			// AutoSize with GrowAndShrink lets the control follow the size of the table, which
			// itself grows and shrinks to fit its contents.
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.tlpLayoutPanel);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "MySqlMultiLineStringGeneratorView";
			this.Size = new System.Drawing.Size(272, 77);
			// The table resumes layout without an immediate pass, and PerformLayout then forces a
			// single layout once all its children are configured.
			this.tlpLayoutPanel.ResumeLayout(false);
			this.tlpLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.seMinX.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxX.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinY.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxY.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinPoint.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxPoint.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMinLine.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seMaxLine.Properties)).EndInit();
			// The control itself resumes layout last, after every editor's EndInit has applied its
			// deferred properties.
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Overwrites the designer text of all six labels with resource strings. AllowHtmlString
		/// stays true, so any markup in a resource string is rendered the same way as the designer
		/// text.
		/// </summary>
		private void InitLabels()
		{
			this.lbMin.Text               = MySqlDataGeneratorRes.MySqlMultiLineStringGeneratorView_lbMin_Text;
			this.lbMax.Text               = MySqlDataGeneratorRes.MySqlMultiLineStringGeneratorView_lbMax_Text;
			this.lbX.Text                 = MySqlDataGeneratorRes.MySqlMultiLineStringGeneratorView_lbX_Text;
			this.lbY.Text                 = MySqlDataGeneratorRes.MySqlMultiLineStringGeneratorView_lbY_Text;
			this.lbPoint.Text             = MySqlDataGeneratorRes.MySqlMultiLineStringGeneratorView_lbPoint_Text;
			this.lbLine.Text              = MySqlDataGeneratorRes.MySqlMultiLineStringGeneratorView_lbLine_Text;
		}
	}
}
