/*
 * Builds the dialog for editing a code analysis profile. It holds a filter box and a tri-state
 * select-all box above a tree of rules, a description tab for the focused rule, and Save, Save As
 * and Cancel buttons. The constructor lays out the controls and wires the tree events.
 * DoInitialize then binds the buttons to view model commands and the tree and select-all box to
 * EditCodeAnalysisProfileViewModel. In-place check and combo edits are posted at once, so each
 * change raises CellValueChanged, which marks the view model as changed.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;

using Devart.ComponentModel.Data;
using Devart.SytaTor.UI.OptionsProfileDialog;
using Devart.SytaTor.UI.OptionsProfileDialog.ViewModel;
using Devart.SytaTor.CodeAnalysis.OptionsProfileDialog.ViewModel;
using Devart.SytaTor.CodeAnalysis.OptionsProfileDialog.ViewModel.Data;
using Devart.Shell;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.XtraEditors.Repository;
using Devart.Windows.Forms.XtraTab;
using Devart.Windows.Forms.XtraTreeList;

namespace Devart.SytaTor.CodeAnalysis.OptionsProfileDialog
{
    public class CodeAnalysisProfileEditDialog : OptionsProfileEditDialog
    {
        /// <summary>
        /// Bound to SelectAllState in DoInitialize; AllowGrayed lets it show a mixed state when
        /// only some rules are enabled.
        /// </summary>
        readonly DCheckEdit chkSelectAll;
        readonly DTreeList tlRules;
        readonly DLabelControl lbDescription;
        readonly DLabelControl lbDocumentation;
        readonly DSimpleButton btSaveAs;
        readonly DSimpleButton btSave;

        public CodeAnalysisProfileEditDialog()
        {
            Name = "CodeAnalysisProfileEditDialog";
            Padding = Paddings.DefaultPadding;
            // Setting 640x480 first lets MinimumSize capture the matching window size; the dialog
            // then opens at 800x600 but cannot shrink below the smaller size.
            ClientSize = new System.Drawing.Size(640, 480);

            this.MinimumSize = this.Size;
            this.ClientSize = new Size(800, 600);

            // Row 0 holds filter and select-all, row 1 the rule tree (takes all spare height), row
            // 2 the description tab, row 3 the buttons in columns 2 to 4; column 1 stretches and
            // pushes the buttons right.
            var tlpContents = new DTableLayoutPanel() { Name = "tlpContents", RowCount = 4, ColumnCount = 5 };
            tlpContents.SuspendLayout();

            tlpContents.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tlpContents.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tlpContents.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tlpContents.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            tlpContents.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tlpContents.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tlpContents.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tlpContents.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tlpContents.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            var edFilter = new Devart.Shell.Controls.FilterEdit() { Name = "edFilter", PreferredWidth = 240, ShowCount = true };

            tlpContents.Controls.Add(edFilter, 0, 0);

            tlpContents.Controls.Add(chkSelectAll = new DCheckEdit()
            {
                Name = "chkSelectAll",
                Text = CodeAnalysisRes.CodeAnalysisProfileEditDialog_chbSelectAll_Properties_Caption
            }, 1, 0);
            chkSelectAll.Properties.AllowGrayed = true;
            // Starts at column 1 and spans ColumnCount - 1 = 4 columns, so it fills the rest of
            // the first row.
            tlpContents.SetColumnSpan(chkSelectAll, tlpContents.ColumnCount - 1);

            this.tlRules = new DTreeList
            {
                Name = "tlRules",
                Filter = edFilter
            };
            this.tlRules.OptionsBehavior.Editable = true;
            // Find searches only the Enabled column, whose display text OnCustomColumnDisplayText
            // replaces with the rule's DisplayName, so the filter matches rule names.
            this.tlRules.OptionsFind.FindFilterColumns = "Enabled";
            this.tlRules.OptionsFilter.FilterMode = FilterMode.Smart;

            InitializeTreeList();

            tlpContents.SetColumnSpan(tlRules, tlpContents.ColumnCount);
            tlpContents.Controls.Add(tlRules, 0, 1);

            // Its row is AutoSize, so this fixed height decides how tall the description area is.
            var tcDescription = new DXtraTabControl() { Name = "tcDescription", Height = 120 };

            var tlpDescription = new DTableLayoutPanel() { Name = "tlpDescription", ColumnCount = 1, RowCount = 3 };
            tlpDescription.SuspendLayout();

            tlpDescription.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tlpDescription.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tlpDescription.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tlpDescription.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));

            tlpDescription.Controls.Add(this.lbDescription = new DLabelControl(true) { Name = "lbDescription" }, 0, 0);
            // Hidden until a focused node has a help link; OnFocusedNodeChanged toggles it.
            this.lbDocumentation = new DLabelControl() { Name = "lbDocumentation", AllowHtmlString = true, Text = "<a>" + CodeAnalysisSR.DocumentationLink + "</a>", Visible = false };

            tlpDescription.Controls.Add(this.lbDocumentation, 0, 1);
            tlpDescription.ResumeLayout();

            tcDescription.TabPages.Add(CodeAnalysisRes.CodeAnalysisProfileEditDialog_tabDescriptioPage_Text).Controls.Add(tlpDescription);
            tlpContents.SetColumnSpan(tcDescription, tlpContents.ColumnCount);
            tlpContents.Controls.Add(tcDescription, 0, 2);

            // DialogResult.OK makes Save close the dialog; Save As has no DialogResult, so it does
            // not close the dialog by itself.
            tlpContents.Controls.Add(
                btSave = new DSimpleButton() { Name = "btSave", Text = CodeAnalysisRes.CodeAnalysisProfileEditDialog_btSave_Text, DialogResult = DialogResult.OK },
                2, 3);

            tlpContents.Controls.Add(
                btSaveAs = new DSimpleButton() { Name = "btSaveAs", Text = CodeAnalysisRes.CodeAnalysisProfileEditDialog_btSaveAs_Text },
                3, 3);

            var btCancel = new DSimpleButton() { Name = "btCancel", Text = GlossaryRes.CancelButton };
            tlpContents.Controls.Add(
                btCancel,
                4, 3);

            // Replaced by Save As in DoInitialize when the profile is read-only.
            AcceptButton = this.btSave;
            CancelButton = btCancel;

            tlpContents.ResumeLayout();
            this.Controls.Add(tlpContents);

            tlRules.CellValueChanged += TreeViewCellValueChangedHandler;
            tlRules.CustomColumnDisplayText += OnCustomColumnDisplayText;
            tlRules.ShownEditor += OnShownEditor;
            tlRules.FocusedNodeChanged += OnFocusedNodeChanged;
            tlRules.NodeCellStyle += OnNodeCellStyle;
            lbDocumentation.HyperlinkClick += LbDocumentation_HyperlinkClick;
        }

        private void InitializeTreeList()
        {
            // In-place check editor for the Enabled column. Its CheckedChanged posts the value at
            // once, and MouseUp closes the editor, so a single click commits the toggle.
            var chbIsEnabled = new DRepositoryItemCheckEdit { AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True, GlyphAlignment = DevExpress.Utils.HorzAlignment.Near };
            chbIsEnabled.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            chbIsEnabled.CheckedChanged += CheckBox_CheckStateChanged;
            chbIsEnabled.MouseUp += TreeList_MouseUp;
            this.tlRules.RepositoryItems.Add(chbIsEnabled);

            // Offers the three error categories; NullText is shown when a node's Category value is
            // null.
            var chbDisplayMode = new DRepositoryItemImageComboBoxEdit { NullText = CodeAnalysisSR.EditRuleProfileDialog_UndefinedStatus };
            chbDisplayMode.Items.Add(CodeAnalysisSR.EditRuleProfileDialog_Error, Shell.ErrorCategory.Error, -1);
            chbDisplayMode.Items.Add(CodeAnalysisSR.EditRuleProfileDialog_Warning, Shell.ErrorCategory.Warning, -1);
            chbDisplayMode.Items.Add(CodeAnalysisSR.EditRuleProfileDialog_Hint, Shell.ErrorCategory.Hint, -1);
            chbDisplayMode.EditValueChanged += ComboBox_EditValueChanged;
            this.tlRules.RepositoryItems.Add(chbDisplayMode);

            // OnCustomColumnDisplayText and OnNodeCellStyle find this column as Columns[0], so it
            // must stay the first column added.
            var treeListColumn = this.tlRules.Columns.Add();
            treeListColumn.FieldName = "Enabled";
            treeListColumn.VisibleIndex = 0;
            treeListColumn.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            treeListColumn.ColumnEdit = chbIsEnabled;

            var descriptionColumn = this.tlRules.Columns.Add();
            descriptionColumn.FieldName = "Category";
            descriptionColumn.VisibleIndex = 1;
            descriptionColumn.ColumnEdit = chbDisplayMode;
            descriptionColumn.OptionsColumn.FixedWidth = true;
        }

        private void OnFocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // e.Node is null when focus is cleared. Any record that is not a RulesTreeNode also
            // gives null, which empties the description and hides the link.
            var rulesTreeNode = e.Node?.TreeList.GetDataRecordByNode(e.Node) as RulesTreeNode;
            lbDescription.Text = rulesTreeNode?.Description;
            lbDocumentation.Visible = !string.IsNullOrEmpty(rulesTreeNode?.HelpLink);
        }

        void OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column == this.tlRules.Columns[0])
            {
                // The check column's caption comes from the rule's DisplayName rather than the
                // Enabled value.
                e.DisplayText = (e.Node.TreeList.GetDataRecordByNode(e.Node) as RulesTreeNode)?.DisplayName;
            }
        }

        private void OnShownEditor(object sender, EventArgs e)
        {
            if (this.tlRules.ActiveEditor is CheckEdit checkEdit)
            {
                // The open editor would otherwise lose the caption drawn for the cell, so it
                // copies the node's display text, which holds the rule name.
                checkEdit.Properties.Caption = this.tlRules.FocusedNode.GetDisplayText("Enabled");
            }
        }

        private void OnNodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            // Group rows are drawn bold in the name column to set them apart from individual
            // rules.
            if (e.Column == this.tlRules.Columns[0] && e.Node.TreeList.GetDataRecordByNode(e.Node) is GroupNode)
            {
                e.Appearance.FontStyleDelta = FontStyle.Bold;
            }
        }

        protected override void DoInitialize(MVVMContextFluentAPI<EditProfileViewModel> fluent)
        {
            base.DoInitialize(fluent);
            // The null inside the expression is only a placeholder; the parameter selector passes
            // this dialog to SaveAs as the command parameter.
            fluent.BindCommand(this.btSaveAs, editProfileViewModel => editProfileViewModel.SaveAs(null), ignored => this);

            // For a read-only profile, Enter triggers Save As, and Save is hidden, disabled and
            // never bound to ApplyChanges.
            if (fluent.ViewModel.IsReadOnly)
            {
                AcceptButton = this.btSaveAs;

                this.btSave.Visible = this.btSave.Enabled = false;
            }
            else
            {
                fluent.BindCommand(this.btSave, editProfileViewModel => editProfileViewModel.ApplyChanges());
            }
            // The tree shows RulesTreeModel, and the select-all box's CheckState follows
            // SelectAllState.
            mvvmContext.OfType<EditCodeAnalysisProfileViewModel>().SetBinding(this.tlRules, x => x.Data, x => x.RulesTreeModel);
            mvvmContext.OfType<EditCodeAnalysisProfileViewModel>().SetBinding(this.chkSelectAll, x => x.CheckState, viewModel => viewModel.SelectAllState);
            // Expanding first lets BestFitColumns measure nested rows too; collapsing afterwards
            // makes the tree open collapsed.
            this.tlRules.ExpandAll();
            this.tlRules.BestFitColumns(true);
            this.tlRules.CollapseAll();
        }

        private void ComboBox_EditValueChanged(object sender, EventArgs e)
        {
            // Posting commits the chosen category immediately, raising CellValueChanged without
            // the user leaving the cell.
            this.tlRules.PostEditor();
        }

        private void CheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            this.tlRules.PostEditor();
        }

        private void TreeList_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends editing after the click so the cell returns to display mode.
            this.tlRules.CloseEditor();
        }

        private void TreeViewCellValueChangedHandler(object sender, CellValueChangedEventArgs e)
        {
            // Any cell change sets HasChanges; nothing in this dialog resets it.
            mvvmContext.GetViewModel<EditProfileViewModel>().HasChanges = true;
        }

        protected override string RegistryBranch => "CodeAnalysisEditProfileDialog";

        private void LbDocumentation_HyperlinkClick(object sender, DevExpress.Utils.HyperlinkClickEventArgs e)
        {
            // The link is visible only when the focused row had a help link, so a click normally
            // finds a RulesTreeNode with one.
            RulesTreeNode rulesTreeNode = this.tlRules.GetFocusedRow() as RulesTreeNode;
            var url = ServiceManager.Help.GetAbsoluteUrl(rulesTreeNode?.HelpLink);
            ServiceManager.Help.ShowHelpFromUrl(url);
        }
    }
}
