/*
 * Provides a dialog for editing per-object-type filter rules. On load, it copies Context.Filters
 * into a working list and binds the type lookup to the copies' names. It then selects the current
 * filter and shows that filter's expression and include/exclude choice. Changes to the filter
 * expression, the include radio and Reset go only into the working copies. UpdateFilterName
 * compares each copy against its original to set a Changed mark. OK writes the copies back into
 * Context.Filters, while Cancel and Escape close without writing. Initialize must run before the
 * form loads, because OnLoad reads Context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Model;
using Devart.Shell.Controls;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraGrid;
using FilterControl = DevExpress.XtraEditors.Filtering.FilterControl;

namespace Devart.SytaTor.Compare.ObjectsFilter
{
	public class TypeFilterEditorForm : SizeableDialog
	{
		/// <summary>
		/// Differs from FilterControl only in the node model it creates, which limits the operators
		/// the editor offers.
		/// </summary>
		private class TypeFilterControl : FilterControl
        {
            protected override WinFilterTreeNodeModel CreateModel()
            {
                return new TypeFilterTreeNodeModel(this);
            }
        }

        private class TypeFilterTreeNodeModel : WinFilterTreeNodeModel
        {
            public TypeFilterTreeNodeModel(FilterControl filterControl) : base(filterControl)
            {
            }

            /// <summary>
            /// Allows only equality, prefix/suffix, pattern and null tests, and ignores
            /// columnClass. Every other clause type is rejected for every column.
            /// </summary>
            public override bool IsValidClause(ClauseType type, FilterColumnClauseClass columnClass)
            {
                switch (type)
                {
                    case ClauseType.Equals:
                    case ClauseType.DoesNotEqual:
                    case ClauseType.BeginsWith:
                    case ClauseType.EndsWith:
                    case ClauseType.Like:
                    case ClauseType.NotLike:
                    case ClauseType.IsNull:
                    case ClauseType.IsNotNull:
                        return true;
                    default:
                        return false;
                }
            }
        }

		private TypeFilterEditorContext context;

		private TypeFilterControl filterControl;

		private LookUpEdit cbTypeSelect;

		private CheckEdit rbIncludeIf;

		private CheckEdit rbExcludeIf;

		/// <summary>
		/// Holds the working copies that all edits go to. It stays null until OnLoad, and
		/// lookUpEdit_FilterChanged checks for that.
		/// </summary>
		private ICollection<FilterViewModel> filters;
        private IContainer components;
        private TableLayoutPanel tlpLayout;
        private TableLayoutPanel pnCmbBoxes;
        private TableLayoutPanel pnButtons;
        private LabelControl lbFilterRule;
        private SimpleButton btReset;
        private SimpleButton btOk;
        private SimpleButton btCancel;

		public TypeFilterEditorForm()
		{
            InitializeComponent();
            // Runs after InitializeComponent so the resource texts replace the designer's default
            // captions.
            InitializeUI();
		}

        /// <summary>
        /// Sets what the form edits; called before it is shown.
        /// </summary>
        internal void Initialize(TypeFilterEditorContext context)
        {
            Context = context;
        }

        internal TypeFilterEditorContext Context
		{
			get
			{
				return context;
			}
            set
            {
                context = value;
            }
        }

		protected override void OnLoad(EventArgs e)
        {
            // filters is still null here, so any FilterChanged raised by these assignments is
            // ignored by lookUpEdit_FilterChanged.
            filterControl.FilterString = Context.CurrentFilter.Filter;
            filterControl.SourceControl = Context.FilteredComponent;
            filterControl.SetDefaultColumn(filterControl.FilterColumns["SourceObject"]);
            // The null-conditional calls skip captioning when a grid has no owner columns.
            filterControl.FilterColumns["SourceOwner"]?.SetColumnCaption(CompareSR.SourceOwner);
            filterControl.FilterColumns["TargetOwner"]?.SetColumnCaption(CompareSR.TargetOwner);

            filters = new List<FilterViewModel>();
            MergeFilterObjectsToNewCollection(Context.Filters, filters);

            // The data source holds FilterImagedValue objects, so EditValue is one of them, and
            // every handler casts it back. "DisplayName" names the property the lookup column
            // shows.
            cbTypeSelect.Properties.DataSource = filters.Select((FilterViewModel f) => f.Name).ToArray();
            cbTypeSelect.Properties.DisplayMember = "DisplayName";

            // Each copy has a new Name instance, so this match relies on how FilterImagedValue
            // compares values. First throws if no copy matches.
            var filterModel = filters.First(f => f.Name.Equals(Context.CurrentFilter.Name));
            // A changed EditValue raises EditValueChanged, which is handled by
            // cbTypeSelect_CloseUp; that handler loads the selected filter's expression and radio
            // state.
            cbTypeSelect.EditValue = filterModel.Name;
            if (filterModel.Include)
            {
                rbIncludeIf.Checked = true;
            }
            else
            {
                rbExcludeIf.Checked = true;
            }

            base.OnLoad(e);
        }

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Escape closes the form as Cancel does, leaving Context.Filters untouched.
			if (keyData == Keys.Escape)
			{
				Close();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Clears target and then adds one new model per source item, building the new Name from
		/// ObjectName alone. It serves both to create the working list and to write it back on OK.
		/// </summary>
		private void MergeFilterObjectsToNewCollection(ICollection<FilterViewModel> source, ICollection<FilterViewModel> target)
        {
            target.Clear();
            foreach (FilterViewModel item in source)
            {
                target.Add(new FilterViewModel
                {
                    Checked = item.Checked,
                    Filter = item.Filter,
                    Name = new FilterImagedValue(item.Name.ObjectName),
                    Include = item.Include
                });
            }
        }

		/// <summary>
		/// Compares a working copy with its original in Context.Filters. For example, suppose the
		/// original has Include=true and a non-empty filter, and the user picks exclude: Include
		/// differs and the filter is non-empty, so Changed becomes true and Checked becomes null.
		/// If a copy differs but has an empty filter, both flags are left as they were.
		/// </summary>
		private void UpdateFilterName(FilterViewModel filterModel)
        {
            FilterViewModel originalModel = Context.Filters.First(val => val.Name.Equals(filterModel.Name));
            if (filterModel.Include == originalModel.Include && string.Equals(filterModel.Filter, originalModel.Filter, StringComparison.Ordinal))
            {
                filterModel.Name.Changed = false;
            }
            else if (!string.IsNullOrEmpty(filterModel.Filter))
            {
                filterModel.Name.Changed = true;
                filterModel.Checked = null;
            }

            // Repaints the lookup so the new Changed state shows.
            cbTypeSelect.Refresh();
        }

        /// <summary>
        /// Finds the working copy for the selected type and stores the radio choice in it.
        /// </summary>
        private void IncludeChanged(bool include)
        {
            FilterImagedValue filterImagedValue = (FilterImagedValue)cbTypeSelect.EditValue;
            FilterViewModel filterModel = filters.First(f => f.Name.Equals(filterImagedValue));
            filterModel.Include = include;
            UpdateFilterName(filterModel);
        }

		/// <summary>
		/// Only this radio has a handler. Both radios share group 0, so checking Exclude unchecks
		/// Include, and this handler then runs with false.
		/// </summary>
		private void rbIncludeIf_CheckedChanged(object sender, EventArgs e)
        {
            IncludeChanged(rbIncludeIf.Checked);
        }

		private void btCancel_Click(object sender, EventArgs e)
		{
            Close();
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // Commits a value still being edited, so the filter string is current before the
            // copies are merged back.
            filterControl.ActiveEditor?.DoValidate();
            MergeFilterObjectsToNewCollection(filters, Context.Filters);
            Close();
        }

		/// <summary>
		/// Restores the selected copy from its original. UpdateFilterName then finds the two equal
		/// and clears Changed.
		/// </summary>
		private void btReset_Click(object sender, EventArgs e)
        {
            FilterImagedValue filterImagedValue = (FilterImagedValue)cbTypeSelect.EditValue;
            FilterViewModel one = filters.First(f => f.Name.Equals(filterImagedValue));
            FilterViewModel two = Context.Filters.First(f => f.Name.Equals(one.Name));

            one.Filter = two.Filter;
            one.Include = two.Include;

            // This assignment may raise FilterChanged, which stores the same string into the copy
            // again.
            filterControl.FilterString = two.Filter;
            if (two.Include)
            {
                rbIncludeIf.Checked = true;
            }
            else
            {
                rbExcludeIf.Checked = true;
            }

            UpdateFilterName(one);
        }

		private void lookUpEdit_FilterChanged(object sender, FilterChangedEventArgs e)
        {
            // Ignores changes raised before OnLoad has built the working list.
            if (filters == null)
            {
                return;
            }
            FilterImagedValue filterImagedValue = (FilterImagedValue)cbTypeSelect.EditValue;
            FilterViewModel filterModel = filters.First(f => f.Name.Equals(filterImagedValue));

            filterModel.Filter = filterControl.FilterString;
            UpdateFilterName(filterModel);
        }

		/// <summary>
		/// Wired to EditValueChanged despite its name. It shows the selected type's stored
		/// expression and include/exclude choice.
		/// </summary>
		private void cbTypeSelect_CloseUp(object sender, EventArgs e)
        {
            FilterImagedValue filterImagedValue = (FilterImagedValue)cbTypeSelect.EditValue;
            FilterViewModel filterModel = filters.First(f => f.Name.Equals(filterImagedValue));
            filterControl.FilterString = filterModel.Filter;
            if (filterModel.Include)
            {
                rbIncludeIf.Checked = true;
                return;
            }

            rbExcludeIf.Checked = true;
        }

        private void lookUpEdit_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (e.Value is FilterImagedValue imageComboBoxItem)
            {
                e.DisplayText = imageComboBoxItem.DisplayName;
            }
        }

		/// <summary>
		/// Fills the value dropdown for SourceObject and TargetObject with values from the grid's
		/// DataTable, skipping null and empty cells. Duplicate values are not removed.
		/// </summary>
		private void filterControl_BeforeShowValueEditor(object sender, ShowValueEditorEventArgs e)
        {
            if ((e.PropertyName != "SourceObject" && e.PropertyName != "TargetObject") || !(e.Editor is ComboBoxEdit comboBoxEdit))
            {
                return;
            }
            string objectName = ((FilterImagedValue)cbTypeSelect.EditValue).ObjectName;
            // Assumes that FilteredComponent is a GridControl whose DataSource is a DataTable.
            DataTable dataTable = (DataTable)((GridControl)Context.FilteredComponent).DataSource;
            comboBoxEdit.Properties.BeginUpdate();
            try
            {
                comboBoxEdit.Properties.Items.Clear();
                // For the "All object types" entry every row contributes. Otherwise, only rows
                // whose ObjectType equals the selected ObjectName contribute.
                if (objectName == "All object types")
                {
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        string item = dataTable.Rows[i][e.PropertyName] as string;
                        if (!string.IsNullOrEmpty(item))
                        {
                            comboBoxEdit.Properties.Items.Add(item);
                        }
                    }
                    return;
                }
                for (int j = 0; j < dataTable.Rows.Count; j++)
                {
                    DataRow dataRow = dataTable.Rows[j];
                    if (dataRow["ObjectType"] as string == objectName)
                    {
                        string item2 = dataRow[e.PropertyName] as string;
                        if (!string.IsNullOrEmpty(item2))
                        {
                            comboBoxEdit.Properties.Items.Add(item2);
                        }
                    }
                }
            }
            finally
            {
                // Runs even after the early return above, so the update begun earlier is always
                // ended.
                comboBoxEdit.Properties.EndUpdate();
            }
        }

		private void InitializeUI()
        {
            // These resource texts overwrite the literal captions set in InitializeComponent.
            btOk.Text = CompareRes.TypeFilterEditorForm_btOk_Text;
            btCancel.Text = CompareRes.TypeFilterEditorForm_btCancel_Text;
            lbFilterRule.Text = CompareRes.TypeFilterEditorForm_lbFilterRule_Text;
            Text = CompareRes.TypeFilterEditorForm_this_Text;
            btReset.Text = CompareRes.TypeFilterEditorForm_btReset_Text;
            rbIncludeIf.Properties.Caption = CompareRes.TypeFilterEditorForm_rbIncludeIf_Properties_Caption;
            rbExcludeIf.Properties.Caption = CompareRes.TypeFilterEditorForm_rbExcludeIf_Properties_Caption;
        }

		protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Lays the form out in three rows: type selector and radios at the top, the filter control
		/// filling the middle, and buttons at the bottom. It also connects the event handlers
		/// above.
		/// </summary>
		private void InitializeComponent()
        {
            filterControl = new TypeFilterControl();
            cbTypeSelect = new LookUpEdit();
            rbIncludeIf = new CheckEdit();
            rbExcludeIf = new CheckEdit();
            pnCmbBoxes = new TableLayoutPanel();
            lbFilterRule = new LabelControl();
            pnButtons = new TableLayoutPanel();
            btReset = new SimpleButton();
            btOk = new SimpleButton();
            btCancel = new SimpleButton();
            tlpLayout = new TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)cbTypeSelect.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rbIncludeIf.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rbExcludeIf.Properties).BeginInit();
            pnCmbBoxes.SuspendLayout();
            pnButtons.SuspendLayout();
            tlpLayout.SuspendLayout();
            SuspendLayout();
            // 
            // filterControl
            // 
            filterControl.AllowCreateDefaultClause = false;
            filterControl.Cursor = Cursors.Arrow;
            filterControl.Dock = DockStyle.Fill;
            filterControl.Margin = new Padding(8, 4, 8, 4);
            filterControl.Name = "filterControl";
            filterControl.TabIndex = 0;
            filterControl.FilterChanged += lookUpEdit_FilterChanged;
            filterControl.BeforeShowValueEditor += filterControl_BeforeShowValueEditor;
            // 
            // lbFilterRule
            // 
            lbFilterRule.AutoSizeMode = LabelAutoSizeMode.Vertical;
            lbFilterRule.Dock = DockStyle.Fill;
            lbFilterRule.Margin = new Padding(0, 2, 0, 0);
            lbFilterRule.Name = "lblFilterRule";
            lbFilterRule.TabIndex = 0;
            lbFilterRule.Text = "Filter rule for:";
            // 
            // cbTypeSelect
            // 
            cbTypeSelect.Dock = DockStyle.Fill;
            cbTypeSelect.Margin = new Padding(4, 0, 0, 0);
            cbTypeSelect.Name = "cbTypeSelect";
            cbTypeSelect.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            cbTypeSelect.Properties.Columns.Add(new LookUpColumnInfo("DisplayName"));
            cbTypeSelect.Properties.ShowFooter = false;
            cbTypeSelect.Properties.ShowHeader = false;
            cbTypeSelect.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cbTypeSelect.Size = new System.Drawing.Size(100, 20);
            cbTypeSelect.TabIndex = 1;
            cbTypeSelect.EditValueChanged += cbTypeSelect_CloseUp;
            cbTypeSelect.CustomDisplayText += lookUpEdit_CustomDisplayText;
            // 
            // rbIncludeIf
            // 
            pnCmbBoxes.SetColumnSpan(rbIncludeIf, 2);
            rbIncludeIf.EditValue = true;
            rbIncludeIf.Margin = new Padding(0, 8, 4, 0);
            rbIncludeIf.Name = "rbIncludeIf";
            rbIncludeIf.Properties.AutoWidth = true;
            rbIncludeIf.Properties.Caption = "&Include objects if:";
            rbIncludeIf.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbIncludeIf.Properties.RadioGroupIndex = 0;
            rbIncludeIf.Size = new System.Drawing.Size(73, 19);
            rbIncludeIf.TabIndex = 2;
            rbIncludeIf.CheckedChanged += rbIncludeIf_CheckedChanged;
            // 
            // rbExcludeIf
            // 
            pnCmbBoxes.SetColumnSpan(rbExcludeIf, 2);
            rbExcludeIf.Margin = new Padding(0, 4, 4, 0);
            rbExcludeIf.Name = "rbExcludeIf";
            rbExcludeIf.Properties.AutoWidth = true;
            rbExcludeIf.Properties.Caption = "&Exclude objects if:";
            rbExcludeIf.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            rbExcludeIf.Properties.RadioGroupIndex = 0;
            rbExcludeIf.Size = new System.Drawing.Size(73, 19);
            rbExcludeIf.TabIndex = 3;
            rbExcludeIf.TabStop = false;
            // 
            // pnCmbBoxes
            // 
            pnCmbBoxes.AutoSize = true;
            pnCmbBoxes.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnCmbBoxes.ColumnCount = 2;
            pnCmbBoxes.ColumnStyles.Add(new ColumnStyle());
            pnCmbBoxes.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnCmbBoxes.Controls.Add(lbFilterRule, 0, 0);
            pnCmbBoxes.Controls.Add(cbTypeSelect, 1, 0);
            pnCmbBoxes.Controls.Add(rbIncludeIf, 0, 1);
            pnCmbBoxes.Controls.Add(rbExcludeIf, 0, 2);
            pnCmbBoxes.Dock = DockStyle.Top;
            pnCmbBoxes.Margin = new Padding(8, 8, 8, 4);
            pnCmbBoxes.Name = "pnCmbBoxes";
            pnCmbBoxes.RowCount = 3;
            pnCmbBoxes.RowStyles.Add(new RowStyle());
            pnCmbBoxes.RowStyles.Add(new RowStyle());
            pnCmbBoxes.RowStyles.Add(new RowStyle());
            pnCmbBoxes.TabIndex = 1;
            // 
            // pnButtons
            // 
            pnButtons.AutoSize = true;
            pnButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnButtons.ColumnCount = 3;
            pnButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnButtons.ColumnStyles.Add(new ColumnStyle());
            pnButtons.ColumnStyles.Add(new ColumnStyle());
            pnButtons.Controls.Add(btReset, 0, 0);
            pnButtons.Controls.Add(btOk, 1, 0);
            pnButtons.Controls.Add(btCancel, 2, 0);
            pnButtons.Dock = DockStyle.Bottom;
            pnButtons.Margin = new Padding(8, 4, 8, 8);
            pnButtons.Name = "pnButtons";
            pnButtons.RowCount = 1;
            pnButtons.RowStyles.Add(new RowStyle());
            pnButtons.TabIndex = 1;
            // 
            // btReset
            // 
            btReset.Dock = DockStyle.Left;
            btReset.Margin = new Padding(0);
            btReset.Name = "btReset";
            btReset.Size = new System.Drawing.Size(75, 23);
            btReset.TabIndex = 0;
            btReset.Text = "&Reset";
            btReset.Click += btReset_Click;
            // 
            // btOk
            // 
            btOk.DialogResult = DialogResult.OK;
            btOk.Dock = DockStyle.Right;
            btOk.Margin = new Padding(0, 0, 4, 0);
            btOk.Name = "btOk";
            btOk.Size = new System.Drawing.Size(75, 23);
            btOk.TabIndex = 1;
            btOk.Text = "&OK";
            btOk.Click += btOk_Click;
            // 
            // btCancel
            // 
            btCancel.Margin = new Padding(4, 0, 0, 0);
            btCancel.Name = "btCancel";
            btCancel.Size = new System.Drawing.Size(75, 23);
            btCancel.TabIndex = 2;
            btCancel.Text = "&Cancel";
            btCancel.Click += btCancel_Click;
            // 
            // tlpLayout
            // 
            tlpLayout.AutoSize = true;
            tlpLayout.ColumnCount = 1;
            tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpLayout.Controls.Add(pnCmbBoxes, 0, 0);
            tlpLayout.Controls.Add(filterControl, 0, 1);
            tlpLayout.Controls.Add(pnButtons, 0, 2);
            tlpLayout.Dock = DockStyle.Fill;
            tlpLayout.Name = "tlpLayout";
            tlpLayout.RowCount = 3;
            tlpLayout.RowStyles.Add(new RowStyle());
            tlpLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpLayout.RowStyles.Add(new RowStyle());
            tlpLayout.Size = new System.Drawing.Size(548, 476);
            tlpLayout.TabIndex = 0;
            // 
            // TypeFilterEditorControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tlpLayout);
            MinimumSize = new System.Drawing.Size(420, 280);
            Name = "TypeFilterEditorControl";
            Size = new System.Drawing.Size(420, 280);
            Text = "Filter Editor";
            ((System.ComponentModel.ISupportInitialize)cbTypeSelect.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)rbIncludeIf.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)rbExcludeIf.Properties).EndInit();
            pnCmbBoxes.ResumeLayout(false);
            pnButtons.ResumeLayout(false);
            tlpLayout.ResumeLayout(false);
            tlpLayout.PerformLayout();
            ResumeLayout(false);
        }
	}
}
