/*
 * Shows the resolvable warnings of a database synchronization in an editable grid, where the user
 * picks how each one is resolved. On load, each warning becomes a ResolvingTypeItem row, and each
 * distinct warning text is mapped to an icon item for the Warning column. Rows are grouped by
 * their Group field and show the object name, chosen action, value and warning. Grid events let
 * the Value column be edited only when the chosen action allows a custom value, and they raise a
 * flag when any cell changes. SaveState writes the rows back to their warnings only when that flag
 * is set, then calls the wizard's ChangeSequence.
 */
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Interfaces;
using Devart.Shell;
using Devart.Shell.Drawing;
using Devart.Shell.Wizards;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraGrid;
using Devart.Windows.Forms.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization
{
    /// <summary>
    /// Represents a database synchronization wizard page that processes warning resolve options.
    /// </summary>
    public class
        DatabaseSynchronizationIssuesPage<TComparisonObject> : WizardPage
        where TComparisonObject : class, IComparisonObject
    {
        #region Fields

        /// <summary>
        /// The grid, its view and the warning editor are created once in the constructor;
        /// LoadStateInternal only rebinds their data.
        /// </summary>
        private readonly DGridControl gridControl;
        private readonly DGridView gridView;
        private readonly RepositoryItemImageComboBox rimWarning;

        private readonly DatabaseSynchronizationWizard<TComparisonObject>
            _dbSynchronizationWiz;

        private readonly DatabaseSynchronization<TComparisonObject>
            _dbSynchronization;

        /// <summary>
        /// One row per resolvable warning, rebuilt on each reload; the index of a row in this list
        /// is its data source row index in the grid.
        /// </summary>
        private List<ResolvingTypeItem> _WarnResolveItems;

        /// <summary>
        /// Keyed by warning text, so warnings that share a text also share one icon item.
        /// </summary>
        private Dictionary<string, ImageComboBoxItem> _warningToComboItem;
        /// <summary>
        /// Set by any cell edit and cleared on each load; SaveState writes nothing back while it is
        /// false.
        /// </summary>
        private bool _modifyValue;

        #endregion

        /// <summary>
        /// Initializes a new instance of the DatabaseSynchronizationIssuesPage class.
        /// </summary>
        /// <param name="wizard">The wizard that contains this page.</param>
        public DatabaseSynchronizationIssuesPage(IWizard wizard)
            : base(wizard)
        {
            // The cast requires this page to be hosted by a DatabaseSynchronizationWizard of the
            // same TComparisonObject; any other wizard throws InvalidCastException.
            _dbSynchronizationWiz =
                (DatabaseSynchronizationWizard<TComparisonObject>)wizard;
            _dbSynchronization = _dbSynchronizationWiz.DatabaseSynchronization;

            _warningToComboItem = new Dictionary<string, ImageComboBoxItem>();

            // Layout is suspended while the grid and its columns are configured, then resumed
            // before the grid is added.
            SuspendLayout();

            Name = nameof(DatabaseSynchronizationIssuesPage<TComparisonObject>);
            Padding = Paddings.DefaultPadding + Paddings.DefaultMargin;

            gridView = new DGridView
            {
                Name = "gridView",
                RowHeight = 20,
                GroupFormat = "{1}{2}"
            };

            var groupSum = new GridGroupSummaryItem();
            groupSum.DisplayFormat = " " +
                SytaTor.CompareSR.IssueGroupFormat;
            // The summary counts the rows in each group; the singular format is used until a load
            // finds more than one row.
            groupSum.SummaryType = DevExpress.Data.SummaryItemType.Count;
            GridGroupSummaryItem customSummaryItem = groupSum;

            gridView.GroupSummary.Add(customSummaryItem);
            gridView.OptionsBehavior.AllowIncrementalSearch = true;
            gridView.OptionsCustomization.AllowColumnMoving = false;
            gridView.OptionsCustomization.AllowFilter = false;
            gridView.OptionsMenu.EnableFooterMenu = false;
            gridView.OptionsMenu.EnableGroupPanelMenu = false;
            gridView.OptionsNavigation.UseTabKey = false;
            gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            gridView.OptionsView.RowAutoHeight = true;
            gridView.OptionsView.AllowHtmlDrawGroups = true;
            gridView.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.OptionsView.ShowIndicator = false;

            gridView.RowCellStyle +=
                new RowCellStyleEventHandler(grid_RowCellStyle);
            gridView.FocusedRowChanged +=
                new FocusedRowChangedEventHandler(gridView_FocusedRowChanged);
            gridView.CellValueChanged +=
                new CellValueChangedEventHandler(gridView_CellValueChanged);

            gridControl = new DGridControl {
                Dock = DockStyle.Fill,
                MainView = gridView,
                Name = "gridControl"
            };

            // This combo box is shared by all rows of the Action column; riActionType_Enter
            // refills its items with the focused row's actions.
            var riActionType = new RepositoryItemComboBox {
                Name = "riActionType",
                TextEditStyle = TextEditStyles.HideTextEditor
            };
            riActionType.EditValueChanged += riActionType_EditValueChanged;
            riActionType.Enter += riActionType_Enter;

            rimWarning = new RepositoryItemImageComboBox {
                Name = "riWarning",
                SmallImages = ServiceManager.Images.ImageList
            };

            gridControl.RepositoryItems.AddRange(new RepositoryItem[] {
                riActionType,
                rimWarning
            });

            // The field names bind to properties of ResolvingTypeItem and are also used by the
            // event handlers to read and set cells.
            var name = gridView.Columns.AddField("Name");
            name.OptionsColumn.AllowEdit = false;
            name.Caption = GlossaryRes.Column;
            name.VisibleIndex = 0;

            var action = gridView.Columns.AddField("ResolvingType");
            action.ColumnEdit = riActionType;
            action.Caption = SytaTor.CompareSR.Action;
            action.VisibleIndex = 1;

            var value = gridView.Columns.AddField("Value");
            // Value starts read-only; the focus and action-change handlers enable it for actions
            // that allow a custom value.
            value.OptionsColumn.AllowEdit = false;
            value.Caption = GlossaryRes.Value;
            value.VisibleIndex = 2;

            var warning = gridView.Columns.AddField("Warning");
            warning.OptionsColumn.AllowEdit = false;
            // Warning cells hold the warning text, and the image combo box shows it with the icon
            // item that has the same text.
            warning.ColumnEdit = rimWarning;
            warning.Caption = GlossaryRes.Warning;
            warning.VisibleIndex = 3;

            // grid group
            var group = gridView.Columns.AddField("Group");
            group.GroupInterval = ColumnGroupInterval.Value;
            // Grouping by this column takes it out of the visible columns, so the rows appear
            // under headers built from their Group value.
            group.Group();

            gridView.BestFitColumns();

            ResumeLayout(false);

            Controls.Add(gridControl);
        }

        /// <summary>
        /// Saves the state of the wizard page.
        /// </summary>
        public override void SaveState()
        {
            base.SaveState();
            // A page that was loaded but never edited leaves the warnings and the wizard sequence
            // unchanged.
            if (!_modifyValue)
                return;
            var resolvableWarnings = _dbSynchronization.Warnings.Resolvable;
            var warningsCache = ((IIssuesCacheProvider)_dbSynchronization.Warnings).IssuesCache;
            foreach (ResolvingTypeItem item in _WarnResolveItems)
            {
                // Each row updates the warning it was created from, so several warnings of one
                // object are each resolved and cached separately.
                var warn = item.WarningObj;
                var idd = item.ResolvingType.Id;
                // The row's warning gets the new type.
                item.WarningObj.ResolveConfiguration.SetResolvingTypeById(idd);
                warn.ResolveConfiguration.SetResolvingTypeById(idd);

                // The chained assignment stores the row's Value as the custom value of both the
                // warning's current resolving type and the row's type.
                if (item.ResolvingType.AllowCustomValue)
                {
                    item.ResolvingType.CustomValue = warn.ResolveConfiguration.ResolvingType.CustomValue = item.Value;
                }
                // The warning's string form is recorded in the issues cache of the warnings
                // collection.
                warningsCache.Add(warn.ToString());
            }
            // Runs once, after every row has been written back.
            _dbSynchronizationWiz.ChangeSequence();
        }

        /// <summary>
        /// Loads the state of the wizard page.
        /// </summary>
        /// <param name="reload"><b>true</b> to reload and update the wizard page; otherwise, <b>false</b>.</param>
        protected override void LoadStateInternal(bool reload)
        {
            base.LoadStateInternal(reload);

            // Clearing the flag here means only edits made after this load count as changes.
            _modifyValue = false;

            if (!reload)
                return;


            // Each resolvable warning becomes one row; building the rows also fills
            // _warningToComboItem with any new warning texts.
            _WarnResolveItems = new List<ResolvingTypeItem>();
            _dbSynchronization.Warnings.Resolvable.ForEach(
                x => _WarnResolveItems.Add(CreateWarningViaWarnInfo(x)));

            foreach (var item in _warningToComboItem.Values)
            {
                rimWarning.Items.Add(item);
            }

            // The choice uses the total row count, so with two or more rows every group header
            // takes the plural wording.
            if (_WarnResolveItems.Count > 1)
            {
                gridView.GroupSummary[0].DisplayFormat =
                    " " + SytaTor.CompareSR.IssuesGroupFormat;
            }
            gridControl.DataSource = _WarnResolveItems;
            // With no resolvable warnings the grid is hidden instead of showing empty.
            gridControl.Visible = _WarnResolveItems.Count > 0;
            gridView.ExpandAllGroups();
        }

        private void ResolveWarningType(IWarningResolveConfiguration config)
        {
            // Adds an icon item only for warning texts not seen before; a second type with the
            // same text reuses the first item.
            foreach (ResolvingType item in config.GetResolvingTypes())
            {
                if (!_warningToComboItem.ContainsKey(item.Warning))
                {
                    // Critical and Error categories get the error outline icon; every other
                    // category gets the warning outline icon, both tinted orange.
                    var num = item.WarningCategory == ErrorCategory.Critical ||
                              item.WarningCategory == ErrorCategory.Error
                        ? (int)ImageType.ErrorOutline
                        : (int)ImageType.WarningOutline;
                    var im = ServiceManager.Images.GetImageIndex(num, SkinColors.Orange);
                    _warningToComboItem[item.Warning] = new ImageComboBoxItem(item.Warning, im);
                }
            }
        }

        private ResolvingTypeItem CreateWarningViaWarnInfo(WarningInfo warn)
        {
            var conf = warn.ResolveConfiguration;
            ResolvingType currentType = conf.ResolvingType;
            ResolveWarningType(conf);
            // The row's value comes from the current type: for example, a type that allows a
            // custom value of "10" shows "10", while any other type shows the short not-available
            // text.
            return new ResolvingTypeItem(warn.ObjectName, conf.ResolvingType, GetStringForValue(currentType), conf.GetResolvingTypes(), warn.Synopsis, warn);
        }

        #region DgridEvents

        private void grid_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Only data cells in the Value column are styled; group rows and invalid handles have
            // no resolving type to read.
            if (gridView.IsGroupRow(e.RowHandle) || !gridView.IsValidRowHandle(e.RowHandle) ||
                e.Column.FieldName != "Value")
                return;
            var val = gridView.GetRowCellValue(e.RowHandle, "ResolvingType") as ResolvingType;
            // Values that cannot be edited for the row's action are drawn in the ButtonShadow
            // color.
            if (val != null && !val.AllowCustomValue)
            {
                e.Appearance.ForeColor = SystemColors.ButtonShadow;
            }
        }


        private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            var activeRes = gridView.GetFocusedRowCellValue("ResolvingType") as ResolvingType;
            // AllowEdit applies to the whole column, so it is reset on each focus change to match
            // the focused row's action.
            gridView.Columns["Value"].OptionsColumn.AllowEdit =
                activeRes != null && activeRes.AllowCustomValue;
        }


        private void riActionType_EditValueChanged(object sender, EventArgs e)
        {
            var comboBoxEdit = (ComboBoxEdit)sender;
            // An index of -1 means no item is selected, so the row is left as it is.
            if (comboBoxEdit.SelectedIndex == -1)
                return;
            var selected = (ResolvingType)comboBoxEdit.SelectedItem;

            // The editor is closed before the other cells of the focused row are updated from the
            // new selection.
            gridView.CloseEditor();
            gridView.Columns["Value"].OptionsColumn.AllowEdit =
                selected.AllowCustomValue;
            // Replaces the row's value with the new type's custom value, or with the not-available
            // text when it allows none.
            gridView.SetFocusedRowCellValue("Value", GetStringForValue(selected));
            // The new type's warning text then picks its matching icon item in the Warning column.
            gridView.SetFocusedRowCellValue("Warning", selected.Warning);
        }

        private void riActionType_Enter(object sender, EventArgs e)
        {
            var senderButton = (ComboBoxEdit)sender;
            // Row handles follow the grouped display order, so the handle is mapped to its data
            // source index before the list is indexed.
            var selected = _WarnResolveItems[gridView.GetDataSourceRowIndex(gridView.FocusedRowHandle)];
            senderButton.Properties.Items.Clear();
            // The shared editor is given only the actions of this row.
            senderButton.Properties.Items.AddRange(selected.Actions.ToArray());
        }

        #endregion

        private string GetStringForValue(ResolvingType res)
        {
            return !res.AllowCustomValue ? SytaTor.CompareSR.NotAvailableShort : res.CustomValue;
        }


        private void gridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Any cell change, including one made by the action handler, marks the page for
            // writing back in SaveState.
            _modifyValue = true;
        }
    }
}
