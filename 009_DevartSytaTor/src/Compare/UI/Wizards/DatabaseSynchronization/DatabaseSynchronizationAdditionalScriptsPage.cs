/*
 * Shows a wizard page where the user picks SQL to run before and after synchronization, either
 * typed into an embedded plain-text editor or taken from an external file. The two embedded
 * editors are built on the first LoadToControls call, filled from the wizard's option group, and
 * wired to handlers that set a shared dirty flag. SaveState writes the controls back to the same
 * options, and calls the wizard's ChangeSequence, only when that flag is set. The "before" and
 * "after" halves mirror each other: each has a checkable group, two radio-style choices, an
 * editor, a file box and an optional USE checkbox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Devart.SytaTor.Utils;
using DevExpress.XtraEditors.DXErrorProvider;
using Devart.Shell.Wizards;
using Devart.Shell.UI;
using Devart.Shell;

namespace Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization
{
    /// <summary>
    /// The generic parameter only has to match the wizard passed to the constructor, which is cast
    /// to DatabaseSynchronizationWizard&lt;TComparisonObject&gt;.
    /// </summary>
    public class DatabaseSynchronizationAdditionalScriptsPage<TComparisonObject> : WizardPage
        where TComparisonObject : class, IComparisonObject
    {
        /// <summary>
        /// Created in LoadToControls rather than InitializeComponent, so this and _scriptAfter stay
        /// null until the first load; the state setters dereference them.
        /// </summary>
        private Control _scriptBefore;
        private Control _scriptAfter;
        /// <summary>
        /// Makes the one-time build in LoadToControls run once, so editors are not added twice and
        /// handlers are not attached twice on reload.
        /// </summary>
        private bool _interfaceCreated;
        protected DatabaseSynchronizationWizard<TComparisonObject> databaseSynchronizationWizard;
        private readonly IOptionGroup _options;
        /// <summary>
        /// Dirty flag. Change handlers set it, and LoadToControls and SaveState clear it; SaveState
        /// writes options only while it is true.
        /// </summary>
        private bool _checkBoxState;

        public DatabaseSynchronizationAdditionalScriptsPage(IWizard wizard)
            : base(wizard)
        {
            // Must come before LocalizeControlsText, which writes captions on controls that
            // InitializeComponent creates, replacing the designer's literal texts.
            InitializeComponent();
            LocalizeControlsText();

            // Throws InvalidCastException if the page is hosted by a wizard of another type.
            databaseSynchronizationWizard = (DatabaseSynchronizationWizard<TComparisonObject>)wizard;
            // Both load and save read and write this same option group through string keys.
            _options = databaseSynchronizationWizard.Options;
        }

        public string HelpKeyword
        {
            get { return DbHelpKeywords.DataGenerationPopulationOutputPage; }
        }

        protected override void LoadStateInternal(bool reload)
        {
            base.LoadStateInternal(reload);
            // Runs on every load or reload, but LoadToControls reads the options only the first
            // time.
            LoadToControls();
        }

        /// <summary>
        /// After the first call, later calls skip the whole block and only clear the dirty flag, so
        /// they do not re-read the options.
        /// </summary>
        public virtual void LoadToControls()
        {
            if (!_interfaceCreated)
            {
                // Layout is suspended so the added editors and changed visibility cause one layout
                // pass at the end instead of one per change.
                SuspendLayout();
                gbBefore.SuspendLayout();
                tplBefore.SuspendLayout();

                _scriptBefore = CreatePlainTextEditor();
                _scriptBefore.Dock = DockStyle.Fill;
                // Row 1 of the inner table is the 100% row, so the editor takes the leftover
                // height; spanning both columns puts it under the radio and file box.
                tplBefore.Controls.Add(_scriptBefore, 0, 1);
                tplBefore.SetColumnSpan(_scriptBefore, 2);

                tplBefore.ResumeLayout(false);
                gbBefore.ResumeLayout(false);

                gbAfter.SuspendLayout();
                tplAfter.SuspendLayout();

                _scriptAfter = CreatePlainTextEditor();
                _scriptAfter.Dock = DockStyle.Fill;
                tplAfter.Controls.Add(_scriptAfter, 0, 1);
                tplAfter.SetColumnSpan(_scriptAfter, 2);

                tplAfter.ResumeLayout(false);
                gbAfter.ResumeLayout(false);

                ExecuteCustomScriptType typeScriptBefore =
                    _options.GetValue<ExecuteCustomScriptType>("ExecuteCustomScriptTypeBefore");

                // A stored value of 0 or None gets UseEmbeddedScript added, so the embedded choice
                // is preselected. For example, a stored None shows embedded selected, external
                // cleared, and the group unchecked because Predefined is absent.
                if (typeScriptBefore == 0 ||
                    typeScriptBefore == ExecuteCustomScriptType.None)
                    typeScriptBefore |= ExecuteCustomScriptType.UseEmbeddedScript;

                // The group's check box reflects the Predefined flag; the radio choices come from
                // the other two flags.
                gbBefore.Checked = typeScriptBefore.HasFlag(ExecuteCustomScriptType.Predefined);
                cbIsUseEmbeddedScriptBefore.Checked = typeScriptBefore.HasFlag(ExecuteCustomScriptType.UseEmbeddedScript);
                cbIsUseExternalScriptBefore.Checked = typeScriptBefore.HasFlag(ExecuteCustomScriptType.UseExternalScript);
                _scriptBefore.Text = _options.GetValue<string>("EmbeddedScriptBefore");
                edtExternalScriptBefore.Text = _options.GetValue<string>("ExternalScriptBefore");

                // Attached after the text is set, so loading the stored script does not mark the
                // page dirty.
                _scriptBefore.TextChanged += customerScriptChanged;

                ExecuteCustomScriptType typeScriptAfter =
                    _options.GetValue<ExecuteCustomScriptType>("ExecuteCustomScriptTypeAfter");

                if (typeScriptAfter == 0 ||
                    typeScriptAfter == ExecuteCustomScriptType.None)
                    typeScriptAfter |= ExecuteCustomScriptType.UseEmbeddedScript;

                gbAfter.Checked = typeScriptAfter.HasFlag(ExecuteCustomScriptType.Predefined);
                cbIsUseEmbeddedScriptAfter.Checked = typeScriptAfter.HasFlag(ExecuteCustomScriptType.UseEmbeddedScript);
                cbIsUseExternalScriptAfter.Checked = typeScriptAfter.HasFlag(ExecuteCustomScriptType.UseExternalScript);
                _scriptAfter.Text = _options.GetValue<string>("EmbeddedScriptAfter");
                edtExternalScriptAfter.Text = _options.GetValue<string>("ExternalScriptAfter");

                _scriptAfter.TextChanged += customerScriptChanged;

                // The USE-statement checkboxes are shown and wired only when the option group
                // supports that option; otherwise they stay hidden, but their Checked value is
                // still written on save.
                if (_options.IsOptionSupported("IncludeUseDatabase"))
                {
                    chkIncludeUseBefore.Visible = true;
                    chkIncludeUseBefore.Text = CompareSR.IncludeUseDatabase;
                    chkIncludeUseBefore.Checked = _options.GetValue<bool>("IncludeStatementUSEBefore");
                    // The USE checkbox is usable only while the external-script choice is
                    // selected; setScriptBeforeState keeps this in step afterwards.
                    chkIncludeUseBefore.Enabled = cbIsUseExternalScriptBefore.Checked;
                    chkIncludeUseBefore.CheckedChanged += controlValueChanged;

                    chkIncludeUseAfter.Visible = true;
                    chkIncludeUseAfter.Text = CompareSR.IncludeUseDatabase;
                    chkIncludeUseAfter.Checked = _options.GetValue<bool>("IncludeStatementUSEAfter");
                    chkIncludeUseAfter.Enabled = cbIsUseExternalScriptAfter.Checked;
                    chkIncludeUseAfter.CheckedChanged += controlValueChanged;
                }
                else
                {
                    chkIncludeUseBefore.Visible = false;
                    chkIncludeUseAfter.Visible = false;
                }

                gbBefore.CheckedChanged += controlValueChanged;
                cbIsUseEmbeddedScriptBefore.CheckedChanged += cbIsUseScriptBefore_CheckedChanged;
                cbIsUseExternalScriptBefore.CheckedChanged += cbIsUseScriptBefore_CheckedChanged;
                edtExternalScriptBefore.TextChanged += customerScriptChanged;

                // Sets the initial enabled state of the editor, the file box and the USE checkbox.
                // It also sets the dirty flag, which the reset at the end of this method clears.
                setScriptBeforeState();

                gbAfter.CheckedChanged += controlValueChanged;
                cbIsUseEmbeddedScriptAfter.CheckedChanged += cbIsUseScriptAfter_CheckedChanged;
                cbIsUseExternalScriptAfter.CheckedChanged += cbIsUseScriptAfter_CheckedChanged;
                edtExternalScriptAfter.TextChanged += customerScriptChanged;

                setScriptAfterState();

                ResumeLayout(false);
                PerformLayout();

                _interfaceCreated = true;
            }
            // Clears the flag, including any setting made by the state setters above, so a freshly
            // loaded page is saved only after the user changes something.
            _checkBoxState = false;
        }

        private void customerScriptChanged(object sender, EventArgs e)
        {
            _checkBoxState = true;
        }

        private void controlValueChanged(object sender, EventArgs e)
        {
            _checkBoxState = true;
        }

        private void cbIsUseScriptBefore_CheckedChanged(object scriptTextBox, EventArgs e)
        {
            setScriptBeforeState();
        }

        /// <summary>
        /// Each control is enabled by its radio choice: the editor by "embedded", the file box and
        /// the USE checkbox by "external". The flag is set because switching the choice changes the
        /// saved type.
        /// </summary>
        private void setScriptBeforeState()
        {
            _checkBoxState = true;
            _scriptBefore.Enabled = cbIsUseEmbeddedScriptBefore.Checked;
            edtExternalScriptBefore.Enabled = cbIsUseExternalScriptBefore.Checked;
            chkIncludeUseBefore.Enabled = cbIsUseExternalScriptBefore.Checked;
        }

        private void cbIsUseScriptAfter_CheckedChanged(object scriptTextBox, EventArgs e)
        {
            setScriptAfterState();
        }

        private void setScriptAfterState()
        {
            _checkBoxState = true;
            _scriptAfter.Enabled = cbIsUseEmbeddedScriptAfter.Checked;
            edtExternalScriptAfter.Enabled = cbIsUseExternalScriptAfter.Checked;
            chkIncludeUseAfter.Enabled = cbIsUseExternalScriptAfter.Checked;
        }

        /// <summary>
        /// Builds a plain-text editor through the shell's editor service, turns off code-editor
        /// features such as the gutter, line numbers, outlining and splitting, and returns it as a
        /// Control. The cast to Control assumes the service's editor is a WinForms control;
        /// otherwise it throws InvalidCastException.
        /// </summary>
        private Control CreatePlainTextEditor()
        {
            ICodeEditor textEditor = (ICodeEditor)ServiceManager.TextEditors.CreateEditor(TextEditorType.Plain, null);
            textEditor.SetProperty("PopupMenuId", "PopupPlainTextEditor");
            textEditor.SetProperty("GutterVisible", false);
            textEditor.SetProperty("AllowLineBookmarks", false);
            textEditor.SetProperty("ShowLineNumbers", false);
            textEditor.SetProperty("AllowOutlining", false);
            textEditor.SetProperty("DrawLineModifiers", false);
            textEditor.SetProperty("DrawStatementContours", false);
            textEditor.SetProperty("ScrollBars", System.Windows.Forms.ScrollBars.Both);
            textEditor.SetProperty("Inplaced", true);
            textEditor.SetProperty("BorderVisible", true);
            textEditor.SetProperty("AllowSplitHorz", false);
            textEditor.SetProperty("AllowSplitVert", false);
            ((Control)textEditor).Margin = new Padding(16, 8, 0, 4);
            ServiceManager.GetService<ILanguageService>().CreateEditorSource(textEditor);
            return (Control)textEditor;
        }

        /// <summary>
        /// Shared by both file boxes through their ButtonClick events, so the sender is cast to
        /// ButtonEdit to find which box to fill.
        /// </summary>
        private void customerScriptBrowse_Click(object scriptButtonEdit, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog
            {
                Filter = DbStringsRes.SqlFileFilter + "|" + GlossaryRes.AnyFileFilter,
                FilterIndex = 1,
                RestoreDirectory = true,
                Multiselect = false,
                Title = ShellSR.OpenFileDialogCaption,
            };
            // Only an OK result changes the text; setting it raises TextChanged, which marks the
            // page dirty.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ((DevExpress.XtraEditors.ButtonEdit) scriptButtonEdit).Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Rebuilds each flag value from the controls. The group check gives Predefined, or None
        /// when the group is unchecked, and each selected radio ORs in its flag. Example: group
        /// checked and external selected gives Predefined | UseExternalScript. Both script texts
        /// are stored whichever choice is active.
        /// </summary>
        private void saveCustomerScript()
        {
            ExecuteCustomScriptType typeScriptBefore = ExecuteCustomScriptType.None;

            if (gbBefore.Checked)
                typeScriptBefore = ExecuteCustomScriptType.Predefined;

            if (cbIsUseEmbeddedScriptBefore.Checked)
                typeScriptBefore |= ExecuteCustomScriptType.UseEmbeddedScript;

            if (cbIsUseExternalScriptBefore.Checked)
                typeScriptBefore |= ExecuteCustomScriptType.UseExternalScript;

            // Both radio choices share a RadioGroupIndex, so normally only one is checked; if both
            // flags are still present, the method throws before any "before" option is written.
            if (typeScriptBefore.HasFlag(ExecuteCustomScriptType.UseEmbeddedScript) &&
                typeScriptBefore.HasFlag(ExecuteCustomScriptType.UseExternalScript))
            {
                throw new Exception("UseEmbeddedScript and UseExternalScript are mutually exclusive!");
            }

            _options.SetValue("ExecuteCustomScriptTypeBefore", typeScriptBefore);
            _options.SetValue("EmbeddedScriptBefore", _scriptBefore.Text);
            _options.SetValue("ExternalScriptBefore", edtExternalScriptBefore.Text);
            _options.SetValue("IncludeStatementUSEBefore", chkIncludeUseBefore.Checked);

            ExecuteCustomScriptType typeScriptAfter = ExecuteCustomScriptType.None;

            if (gbAfter.Checked)
                typeScriptAfter = ExecuteCustomScriptType.Predefined;

            if (cbIsUseEmbeddedScriptAfter.Checked)
                typeScriptAfter |= ExecuteCustomScriptType.UseEmbeddedScript;

            if (cbIsUseExternalScriptAfter.Checked)
                typeScriptAfter |= ExecuteCustomScriptType.UseExternalScript;

            // The "before" options are already written by this point, so a throw here leaves them
            // saved and the "after" options unchanged.
            if (typeScriptAfter.HasFlag(ExecuteCustomScriptType.UseEmbeddedScript) &&
                typeScriptAfter.HasFlag(ExecuteCustomScriptType.UseExternalScript))
            {
                throw new Exception("UseEmbeddedScript and UseExternalScript are mutually exclusive!");
            }

            _options.SetValue("ExecuteCustomScriptTypeAfter", typeScriptAfter);
            _options.SetValue("EmbeddedScriptAfter", _scriptAfter.Text);
            _options.SetValue("ExternalScriptAfter", edtExternalScriptAfter.Text);
            _options.SetValue("IncludeStatementUSEAfter", chkIncludeUseAfter.Checked);
        }

        /// <summary>
        /// Writing the options and calling ChangeSequence happen only when something changed since
        /// the last load or save; the flag is cleared only if saveCustomerScript does not throw.
        /// </summary>
        public override void SaveState()
        {
            base.SaveState();
            if (_checkBoxState)
            {
                saveCustomerScript();
                databaseSynchronizationWizard.ChangeSequence();
                _checkBoxState = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the error provider created with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: an outer two-row table holds the "before" and "after" check groups at
        /// 50% height each. Each group's inner table puts the embedded radio in row 0, leaves row 1
        /// for the editor added later, and puts the external radio and file box in row 2 and the
        /// USE checkbox in row 3.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tlpLayout = new System.Windows.Forms.TableLayoutPanel();
            this.gbAfter = new Devart.Shell.Controls.CheckGroupControl();
            this.tplAfter = new System.Windows.Forms.TableLayoutPanel();
            this.cbIsUseEmbeddedScriptAfter = new DevExpress.XtraEditors.CheckEdit();
            this.cbIsUseExternalScriptAfter = new DevExpress.XtraEditors.CheckEdit();
            this.edtExternalScriptAfter = new DevExpress.XtraEditors.ButtonEdit();
            this.chkIncludeUseAfter = new DevExpress.XtraEditors.CheckEdit();
            this.gbBefore = new Devart.Shell.Controls.CheckGroupControl();
            this.tplBefore = new System.Windows.Forms.TableLayoutPanel();
            this.cbIsUseEmbeddedScriptBefore = new DevExpress.XtraEditors.CheckEdit();
            this.cbIsUseExternalScriptBefore = new DevExpress.XtraEditors.CheckEdit();
            this.edtExternalScriptBefore = new DevExpress.XtraEditors.ButtonEdit();
            this.chkIncludeUseBefore = new DevExpress.XtraEditors.CheckEdit();
            this.dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            this.tlpLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gbAfter)).BeginInit();
            this.gbAfter.SuspendLayout();
            this.tplAfter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbIsUseEmbeddedScriptAfter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbIsUseExternalScriptAfter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtExternalScriptAfter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIncludeUseAfter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbBefore)).BeginInit();
            this.gbBefore.SuspendLayout();
            this.tplBefore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbIsUseEmbeddedScriptBefore.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbIsUseExternalScriptBefore.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtExternalScriptBefore.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIncludeUseBefore.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpLayout
            // 
            this.tlpLayout.AutoSize = true;
            this.tlpLayout.ColumnCount = 1;
            this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLayout.Controls.Add(this.gbAfter, 0, 1);
            this.tlpLayout.Controls.Add(this.gbBefore, 0, 0);
            this.tlpLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpLayout.Location = new System.Drawing.Point(0, 0);
            this.tlpLayout.Margin = new System.Windows.Forms.Padding(0);
            this.tlpLayout.Name = "tlpLayout";
            this.tlpLayout.Padding = new System.Windows.Forms.Padding(8);
            this.tlpLayout.RowCount = 2;
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpLayout.Size = new System.Drawing.Size(602, 389);
            this.tlpLayout.TabIndex = 7;
            // 
            // gbAfter
            // 
            this.gbAfter.AutoSize = true;
            this.gbAfter.Checked = false;
            this.gbAfter.CheckEditEnabled = true;
            this.gbAfter.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
            this.gbAfter.Controls.Add(this.tplAfter);
            this.gbAfter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbAfter.Location = new System.Drawing.Point(8, 202);
            this.gbAfter.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.gbAfter.Name = "gbAfter";
            this.gbAfter.Size = new System.Drawing.Size(586, 179);
            this.gbAfter.TabIndex = 6;
            this.gbAfter.Text = "Scripts to execute after:";
            // 
            // tplAfter
            // 
            this.tplAfter.AutoSize = true;
            this.tplAfter.ColumnCount = 2;
            this.tplAfter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tplAfter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tplAfter.Controls.Add(this.cbIsUseEmbeddedScriptAfter, 0, 0);
            this.tplAfter.Controls.Add(this.cbIsUseExternalScriptAfter, 0, 2);
            this.tplAfter.Controls.Add(this.edtExternalScriptAfter, 1, 2);
            this.tplAfter.Controls.Add(this.chkIncludeUseAfter, 1, 3);
            this.tplAfter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tplAfter.Name = "tplAfter";
            this.tplAfter.Padding = new System.Windows.Forms.Padding(8);
            this.tplAfter.RowCount = 4;
            this.tplAfter.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tplAfter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tplAfter.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tplAfter.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tplAfter.Size = new System.Drawing.Size(582, 156);
            this.tplAfter.TabIndex = 1;
            // 
            // cbIsUseEmbeddedScriptAfter
            // 
            this.cbIsUseEmbeddedScriptAfter.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.cbIsUseEmbeddedScriptAfter.Name = "cbIsUseEmbeddedScriptAfter";
            this.cbIsUseEmbeddedScriptAfter.Properties.AutoWidth = true;
            this.cbIsUseEmbeddedScriptAfter.Properties.Caption = "Use embedded script:";
            this.cbIsUseEmbeddedScriptAfter.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.cbIsUseEmbeddedScriptAfter.Properties.RadioGroupIndex = 0;
            this.cbIsUseEmbeddedScriptAfter.Size = new System.Drawing.Size(126, 19);
            this.cbIsUseEmbeddedScriptAfter.TabIndex = 3;
            this.cbIsUseEmbeddedScriptAfter.TabStop = false;
            // 
            // cbIsUseExternalScriptAfter
            // 
            this.cbIsUseExternalScriptAfter.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.cbIsUseExternalScriptAfter.Name = "cbIsUseExternalScriptAfter";
            this.cbIsUseExternalScriptAfter.Properties.AutoWidth = true;
            this.cbIsUseExternalScriptAfter.Properties.Caption = "Use external script:";
            this.cbIsUseExternalScriptAfter.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.cbIsUseExternalScriptAfter.Properties.RadioGroupIndex = 0;
            this.cbIsUseExternalScriptAfter.Size = new System.Drawing.Size(116, 19);
            this.cbIsUseExternalScriptAfter.TabIndex = 4;
            this.cbIsUseExternalScriptAfter.TabStop = false;
            // 
            // edtExternalScriptAfter
            // 
            this.edtExternalScriptAfter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.edtExternalScriptAfter.EditValue = "";
            this.edtExternalScriptAfter.Location = new System.Drawing.Point(134, 101);
            this.edtExternalScriptAfter.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.edtExternalScriptAfter.Name = "edtExternalScriptAfter";
            this.edtExternalScriptAfter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edtExternalScriptAfter.Size = new System.Drawing.Size(440, 20);
            this.edtExternalScriptAfter.TabIndex = 3;
            this.edtExternalScriptAfter.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.customerScriptBrowse_Click);
            // 
            // chkIncludeUseAfter
            // 
            this.chkIncludeUseAfter.Location = new System.Drawing.Point(134, 129);
            this.chkIncludeUseAfter.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.chkIncludeUseAfter.Name = "chkIncludeUseAfter";
            this.chkIncludeUseAfter.Properties.AutoWidth = true;
            this.chkIncludeUseAfter.Properties.Caption = "Include Use ";
            this.chkIncludeUseAfter.Size = new System.Drawing.Size(81, 19);
            this.chkIncludeUseAfter.TabIndex = 6;
            // 
            // gbBefore
            // 
            this.gbBefore.AutoSize = true;
            this.gbBefore.Checked = false;
            this.gbBefore.CheckEditEnabled = true;
            this.gbBefore.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
            this.gbBefore.Controls.Add(this.tplBefore);
            this.gbBefore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbBefore.Location = new System.Drawing.Point(8, 8);
            this.gbBefore.Margin = new System.Windows.Forms.Padding(0);
            this.gbBefore.Name = "gbBefore";
            this.gbBefore.Size = new System.Drawing.Size(586, 186);
            this.gbBefore.TabIndex = 5;
            this.gbBefore.Text = "Scripts to execute before:";
            // 
            // tplBefore
            // 
            this.tplBefore.AutoSize = true;
            this.tplBefore.ColumnCount = 2;
            this.tplBefore.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tplBefore.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tplBefore.Controls.Add(this.cbIsUseEmbeddedScriptBefore, 0, 0);
            this.tplBefore.Controls.Add(this.cbIsUseExternalScriptBefore, 0, 2);
            this.tplBefore.Controls.Add(this.edtExternalScriptBefore, 1, 2);
            this.tplBefore.Controls.Add(this.chkIncludeUseBefore, 1, 3);
            this.tplBefore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tplBefore.Location = new System.Drawing.Point(2, 21);
            this.tplBefore.Name = "tplBefore";
            this.tplBefore.Padding = new System.Windows.Forms.Padding(8);
            this.tplBefore.RowCount = 4;
            this.tplBefore.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tplBefore.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tplBefore.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tplBefore.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tplBefore.Size = new System.Drawing.Size(582, 163);
            this.tplBefore.TabIndex = 1;
            // 
            // cbIsUseEmbeddedScriptBefore
            // 
            this.cbIsUseEmbeddedScriptBefore.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.cbIsUseEmbeddedScriptBefore.Name = "cbIsUseEmbeddedScriptBefore";
            this.cbIsUseEmbeddedScriptBefore.Properties.AutoWidth = true;
            this.cbIsUseEmbeddedScriptBefore.Properties.Caption = "Use embedded script:";
            this.cbIsUseEmbeddedScriptBefore.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.cbIsUseEmbeddedScriptBefore.Properties.RadioGroupIndex = 1;
            this.cbIsUseEmbeddedScriptBefore.Size = new System.Drawing.Size(126, 19);
            this.cbIsUseEmbeddedScriptBefore.TabIndex = 3;
            this.cbIsUseEmbeddedScriptBefore.TabStop = false;
            // 
            // cbIsUseExternalScriptBefore
            // 
            this.cbIsUseExternalScriptBefore.Location = new System.Drawing.Point(8, 108);
            this.cbIsUseExternalScriptBefore.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.cbIsUseExternalScriptBefore.Name = "cbIsUseExternalScriptBefore";
            this.cbIsUseExternalScriptBefore.Properties.AutoWidth = true;
            this.cbIsUseExternalScriptBefore.Properties.Caption = "Use external script:";
            this.cbIsUseExternalScriptBefore.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.cbIsUseExternalScriptBefore.Properties.RadioGroupIndex = 1;
            this.cbIsUseExternalScriptBefore.Size = new System.Drawing.Size(116, 19);
            this.cbIsUseExternalScriptBefore.TabIndex = 4;
            this.cbIsUseExternalScriptBefore.TabStop = false;
            // 
            // edtExternalScriptBefore
            // 
            this.edtExternalScriptBefore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.edtExternalScriptBefore.EditValue = "";
            this.edtExternalScriptBefore.Location = new System.Drawing.Point(134, 108);
            this.edtExternalScriptBefore.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.edtExternalScriptBefore.Name = "edtExternalScriptBefore";
            this.edtExternalScriptBefore.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edtExternalScriptBefore.Size = new System.Drawing.Size(440, 20);
            this.edtExternalScriptBefore.TabIndex = 3;
            this.edtExternalScriptBefore.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.customerScriptBrowse_Click);
            // 
            // chkIncludeUseBefore
            // 
            this.chkIncludeUseBefore.Location = new System.Drawing.Point(134, 136);
            this.chkIncludeUseBefore.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.chkIncludeUseBefore.Name = "chkIncludeUseBefore";
            this.chkIncludeUseBefore.Properties.AutoWidth = true;
            this.chkIncludeUseBefore.Properties.Caption = "Include Use";
            this.chkIncludeUseBefore.Size = new System.Drawing.Size(81, 19);
            this.chkIncludeUseBefore.TabIndex = 5;
            // 
            // dxErrorProvider
            // 
            this.dxErrorProvider.ContainerControl = this;
            // 
            // DataPopulationAddtionalScriptsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpLayout);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DataPopulationAddtionalScriptsPage";
            this.Size = new System.Drawing.Size(602, 389);
            this.tlpLayout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gbAfter)).EndInit();
            this.gbAfter.ResumeLayout(false);
            this.gbAfter.PerformLayout();
            this.tplAfter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbIsUseEmbeddedScriptAfter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbIsUseExternalScriptAfter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtExternalScriptAfter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIncludeUseAfter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbBefore)).EndInit();
            this.gbBefore.ResumeLayout(false);
            this.gbBefore.PerformLayout();
            this.tplBefore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbIsUseEmbeddedScriptBefore.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbIsUseExternalScriptBefore.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtExternalScriptBefore.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIncludeUseBefore.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tlpLayout;
        private DXErrorProvider dxErrorProvider;
        private Devart.Shell.Controls.CheckGroupControl gbAfter;
        private System.Windows.Forms.TableLayoutPanel tplAfter;
        private DevExpress.XtraEditors.CheckEdit cbIsUseEmbeddedScriptAfter;
        private DevExpress.XtraEditors.CheckEdit cbIsUseExternalScriptAfter;
        private DevExpress.XtraEditors.ButtonEdit edtExternalScriptAfter;
        private Devart.Shell.Controls.CheckGroupControl gbBefore;
        private System.Windows.Forms.TableLayoutPanel tplBefore;
        private DevExpress.XtraEditors.CheckEdit cbIsUseEmbeddedScriptBefore;
        private DevExpress.XtraEditors.CheckEdit cbIsUseExternalScriptBefore;
        private DevExpress.XtraEditors.ButtonEdit edtExternalScriptBefore;
        private DevExpress.XtraEditors.CheckEdit chkIncludeUseAfter;
        private DevExpress.XtraEditors.CheckEdit chkIncludeUseBefore;

        /// <summary>
        /// Replaces the designer's literal captions with resource strings; the USE checkbox
        /// captions can be overwritten again in LoadToControls when that option is supported.
        /// </summary>
        private void LocalizeControlsText()
        {
            gbAfter.Text = CompareRes.DatabaseSynchronizationAdditionalScriptsPage_gbAfter_Text;
            cbIsUseEmbeddedScriptAfter.Properties.Caption = CompareRes.DatabaseSynchronizationAdditionalScriptsPage_cbIsUseEmbeddedScriptAfter_Properties_Caption;
            cbIsUseExternalScriptAfter.Properties.Caption = CompareRes.DatabaseSynchronizationAdditionalScriptsPage_cbIsUseExternalScriptAfter_Properties_Caption;
            chkIncludeUseAfter.Properties.Caption = CompareRes.DatabaseSynchronizationAdditionalScriptsPage_chkIncludeUseAfter_Properties_Caption;
            gbBefore.Text = CompareRes.DatabaseSynchronizationAdditionalScriptsPage_gbBefore_Text;
            cbIsUseEmbeddedScriptBefore.Properties.Caption = CompareRes.DatabaseSynchronizationAdditionalScriptsPage_cbIsUseEmbeddedScriptBefore_Properties_Caption;
            cbIsUseExternalScriptBefore.Properties.Caption = CompareRes.DatabaseSynchronizationAdditionalScriptsPage_cbIsUseExternalScriptBefore_Properties_Caption;
            chkIncludeUseBefore.Properties.Caption = CompareRes.DatabaseSynchronizationAdditionalScriptsPage_chkIncludeUseBefore_Properties_Caption;
        }
    }
}
