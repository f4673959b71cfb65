/*
 * A search toolbar view: two grouped check buttons choose the search mode, a look-up editor takes
 * the search term and offers suggestions, and a progress animation shows while a search runs. The
 * view keeps no search state of its own. User actions are written into the SearchViewModel
 * assigned through Model, and the view reacts to that model's PropertyChanged events for
 * SearchProcessing and ObjectSearchMode. Model must be set before any click, key press, style
 * change, UpdateDataSource or UpdateButtonsState call, because these dereference it without a null
 * check. Suggestions are pulled into the editor only when UpdateDataSource is called.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Accessibility;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraWaitForm;

using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Shell.UI.Accessibility;
using Devart.Windows.Forms;
using SearchOperations;
using Devart.SytaTor.SqlSearch;

using Paddings = Devart.Windows.Forms.Paddings;
using SystemPalette = Devart.Shell.SkinColors;
using SqlSearchSR = Devart.SytaTor.SqlSearchSR;

using DevRepositoryItemLookUpEditBase = DevExpress.XtraEditors.Repository.RepositoryItemLookUpEditBase;
using DevRepositoryItemPopupBaseEdit = DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseEdit;
using DevRepositoryItemPopupBaseAutoSearchEdit = DevExpress.XtraEditors.Repository.RepositoryItemPopupBaseAutoSearchEdit;
using DevRepositoryItemTextEdit = DevExpress.XtraEditors.Repository.RepositoryItemTextEdit;

namespace SqlSearchControls
{
    /// <summary>
    /// All child controls sit in one row of a four-column table: the objects button, the data
    /// button, the search editor and the wait panel, in that order.
    /// </summary>
    internal class SearchPanelView : ScalableControl
    {
        /// <summary>
        /// Both mode buttons share GroupIndex 0, so checking one unchecks the other.
        /// </summary>
        private readonly CheckButton searchByDataButton;
        private readonly CheckButton searchByObjectsButton;

        private readonly DTableLayoutPanel layoutPanel;
        private readonly LimitedLookUpEdit searchEdit;
        private readonly ProgressPanel waitPanel;

        /// <summary>
        /// Null until the Model setter runs.
        /// </summary>
        private SearchViewModel model;

        public SearchPanelView()
        {
            //
            // btSearchByObjects
            //
            CheckButton buttonSearchByObjects = new CheckButton
            {
                AllowFocus = false,
                Anchor = AnchorStyles.Left,
                AutoSize = true,
                Checked = true,
                GroupIndex = 0,
                ImageIndex = ServiceManager.Images.GetImageIndex(ImageLibrary.SqlSearchSearchByName),
                ImageList = ServiceManager.Images.ImageList,
                Margin = Paddings.DefaultMargin,
                Name = "btSearchByObjects",
                Text = SqlSearchSR.SearchPanelView_btSearchByObjects_Text,
                ToolTip = CommonServicesSR.SqlSearchNameSourceTooltip
            };
            searchByObjectsButton = buttonSearchByObjects;
            searchByObjectsButton.ImageOptions.Location = ImageLocation.MiddleLeft;
            searchByObjectsButton.AttachCustomAccessibility(null);
            searchByObjectsButton.Click += OnSearchByObjectsClick;

            //
            // btSearchByData
            //
            CheckButton buttonSearchByData = new CheckButton
            {
                AllowFocus = false,
                Anchor = AnchorStyles.Left,
                AutoSize = true,
                GroupIndex = 0,
                Margin = Paddings.DefaultMargin,
                Name = "btSearchByData",
                Text = SqlSearchSR.SearchPanelView_btSearchByData_Text,
                ToolTip = CommonServicesSR.SqlSearchDataModeTooltip,
                ImageList = ServiceManager.Images.ImageList,
                ImageIndex = ServiceManager.Images.GetImageIndex(ImageLibrary.SqlSearchSearchByColumns)
            };
            searchByDataButton = buttonSearchByData;
            searchByDataButton.ImageOptions.Location  = ImageLocation.MiddleLeft;
            searchByDataButton.AttachCustomAccessibility(null);
            searchByDataButton.Click += OnSearchByDataClick;

            //
            // edSearch
            //
            LimitedLookUpEdit searchEditor = new LimitedLookUpEdit();
            searchEditor.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            searchEditor.AutoPopup = true;
            searchEditor.MaxRowCount = 15;
            searchEditor.Margin = Paddings.DefaultMargin;
            searchEditor.Name = "edSearch";
            searchEditor.Size = new Size(WinUtils.Scale(132), WinUtils.Scale(20));
            searchEditor.ToolTip = DbStringsRes.EnterSearchTextTooltip;
            searchEdit = searchEditor;

            // The default buttons are replaced by exactly two. Index 0 is the search/stop glyph
            // and index 1 is the drop-down. Later code reaches the glyph as Buttons[0], so this
            // order must not change.
            searchEdit.Properties.Buttons.Clear();
            searchEdit.Properties.Buttons.AddRange(new[] {
                new EditorButton(ButtonPredefines.Glyph, DbStringsRes.StartSearchTooltip),
                new EditorButton(ButtonPredefines.DropDown)
            });

            searchEdit.Properties.Buttons[0].ImageOptions.ImageList = ServiceManager.Images.ImageList;
            searchEdit.Properties.Buttons[1].ImageOptions.ImageList = ServiceManager.Images.ImageList;
            // Suggestion matching while typing distinguishes letter case.
            searchEdit.Properties.CaseSensitiveSearch = true;
            // The display member and the single column both use SuggestCache.ValueField, so the
            // source returned by GetSuggestion must expose that field.
            searchEdit.Properties.DisplayMember = SuggestCache.ValueField;
            searchEdit.Properties.DropDownRows = 15;
            searchEdit.Properties.ImmediatePopup = true;
            // An empty NullText lets the NullValuePrompt show when the editor has no value.
            searchEdit.Properties.NullText = "";
            searchEdit.Properties.NullValuePrompt = Devart.Shell.ControlsSR.Search;
            searchEdit.Properties.PopupSizeable = false;
            searchEdit.Properties.ShowHeader = false;
            searchEdit.Properties.ShowLines = false;
            searchEdit.Properties.TextEditStyle = TextEditStyles.Standard;
            // Together with DropDownRows = 15, this caps the visible suggestion list at 15 rows.
            searchEdit.Properties.UseDropDownRowsAsMaxCount = true;

            searchEdit.Properties.ButtonClick += OnSearchEditButtonClick;
            searchEdit.Properties.Columns.Add(new LookUpColumnInfo(SuggestCache.ValueField));
            // Fires when the typed text matches no suggestion; the handler stores it as a search
            // term.
            searchEdit.Properties.ProcessNewValue += OnSearchEditProcessNewValue;
            searchEdit.KeyPress += OnSearchEditKeyPress;

            //
            // waitControl
            //
            waitPanel = new ProgressPanel
            {
                Name = "waitControl",
                WaitAnimationType = DevExpress.Utils.Animation.WaitingAnimatorType.Line,
                RingAnimationDiameter = 24,
                ShowCaption = false,
                ShowDescription = false,
                ContentAlignment = ContentAlignment.MiddleCenter,
                AutoHeight = true,
                AutoWidth = true,
                Anchor = AnchorStyles.Left,
                Visible = false
            };

            //
            // tlpLayoutPanel
            //
            layoutPanel = new DTableLayoutPanel
            {
                Name = "tlpLayoutPanel"
            };
            layoutPanel.SuspendLayout();

            // Four columns are created and column 2, the search editor, gets the 100 percent style
            // so it takes the spare width; the single row gets 100 percent height.
            layoutPanel.InitColumnStyles(4, (2, new ColumnStyle(SizeType.Percent, 100F)));
            layoutPanel.InitRowStyles(1, (0, new RowStyle(SizeType.Percent, 100F)));

            layoutPanel.Controls.Add(searchByObjectsButton, 0, 0);
            layoutPanel.Controls.Add(searchByDataButton, 1, 0);
            layoutPanel.Controls.Add(searchEdit, 2, 0);
            layoutPanel.Controls.Add(waitPanel, 3, 0);

            layoutPanel.ResumeLayout(false);

            //
            // SearchPanelView
            //
            SuspendLayout();

            Dock = DockStyle.Fill;
            Margin = Padding.Empty;
            Name = "SearchPanelView";
            Controls.Add(layoutPanel);

            ResumeLayout(false);
            PerformLayout();

            // Takes the table's preferred size only after layout has been resumed and performed,
            // so the measured size includes the added controls.
            Size = layoutPanel.PreferredSize;
        }

        public SearchViewModel Model
        {
            get
            {
                return model;
            }
            set
            {
                // Unsubscribing the previous model stops it from driving this view after
                // replacement.
                if( model != null )
                {
                    model.PropertyChanged -= OnModelPropertyChanged;
                }

                model = value;
                // The new value is dereferenced here, so it must not be null. Nothing is read from
                // it at this point; the controls change only when it next raises PropertyChanged.
                model.PropertyChanged += OnModelPropertyChanged;
            }
        }

        public void UpdateDataSource()
        {
            // Replaces the whole suggestion list with a fresh result from the model.
            searchEdit.Properties.DataSource = Model.GetSuggestion();
        }

        public void UpdateButtonsState()
        {
            // Both mode buttons are disabled while a search runs and enabled otherwise.
            searchByObjectsButton.Enabled = searchByDataButton.Enabled = !Model.SearchProcessing;
        }

        protected override void OnVisualStyleChanged( IVisualStyleService c )
        {
            base.OnVisualStyleChanged( c );

            waitPanel.Appearance.ForeColor = c.GetColor( SystemPalette.ResultsPanelHintForecolor );
            // Reloads the glyph in the new palette color, choosing the stop image during a search
            // and the search image otherwise, so the icon matches the current state after a theme
            // switch.
            searchEdit.Properties.Buttons[0].ImageOptions.ImageIndex = ServiceManager.Images.GetImageIndex( Model.SearchProcessing ? ImageLibrary.ToolbarStop : ImageLibrary.SearchEditorSearch, SystemPalette.GlyphForecolor );
        }

        private void OnSearchEditButtonClick( object c, ButtonPressedEventArgs e )
        {
            // The drop-down button only opens the popup. Any other button, which is the glyph,
            // sends the current value to the model. This call is the same whether the glyph shows
            // search or stop.
            if( e.Button.Kind == ButtonPredefines.DropDown )
            {
                searchEdit.ShowPopup();
                return;
            }

            Model.SelectSuggestion( searchEdit.EditValue );
        }

        private void OnSearchEditKeyPress( object c, KeyPressEventArgs e )
        {
            // Only Enter ('\r') starts a selection; every other key is left to the editor.
            if( e.KeyChar != '\r' ) return;


            // Marking the key as handled keeps the editor from doing its own processing of Enter.
            e.Handled = true;
            Model.SelectSuggestion( searchEdit.EditValue );
        }

        private void OnSearchEditProcessNewValue( object c, ProcessNewValueEventArgs e )
        {
            // Handling the event tells the editor the unknown text has been dealt with, and the
            // text is handed to the model as a term to remember.
            e.Handled = true;
            Model.RememberSearchTerm( e.DisplayValue.ToString() );
        }

        private void OnModelPropertyChanged( object c, PropertyChangedEventArgs e )
        {
            // Property names are matched as literal strings, so renaming SearchProcessing or
            // ObjectSearchMode in the model would silently stop these updates.
            if( string.Equals( e.PropertyName, "SearchProcessing" ) )
            {
                if( Model.SearchProcessing )
                {
                    waitPanel.Visible = true;

                    // While searching, the text area is hidden so the term cannot be edited, and
                    // the glyph switches to a stop image with a stop tooltip.
                    searchEdit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                    searchEdit.Properties.Buttons[0].ImageOptions.ImageIndex = ServiceManager.Images.GetImageIndex( ImageLibrary.ToolbarStop, SystemPalette.GlyphForecolor );
                    searchEdit.Properties.Buttons[0].ToolTip = DbStringsRes.StopSearchTooltip;
                }
                else
                {
                    waitPanel.Visible = false;

                    // When the search ends, the editable text, search glyph and start tooltip are
                    // restored.
                    searchEdit.Properties.TextEditStyle = TextEditStyles.Standard;
                    searchEdit.Properties.Buttons[0].ImageOptions.ImageIndex = ServiceManager.Images.GetImageIndex( ImageLibrary.SearchEditorSearch, SystemPalette.GlyphForecolor );
                    searchEdit.Properties.Buttons[0].ToolTip = DbStringsRes.StartSearchTooltip;
                }
            }

            if( string.Equals( e.PropertyName, "ObjectSearchMode" ) )
            {
                // DataOnly checks the data button; every other mode value checks the objects
                // button.
                if( Model.ObjectSearchMode == ObjectSearchMode.DataOnly )
                {
                    searchByDataButton.Checked = true;
                    searchByObjectsButton.Checked = false;
                }
                else
                {
                    searchByDataButton.Checked = false;
                    searchByObjectsButton.Checked = true;
                }
            }
        }

        private void OnSearchByDataClick( object c, System.EventArgs e )
        {
            // The click only changes the model. The buttons' checked states are then set from the
            // model's PropertyChanged handler.
            Model.ObjectSearchMode = ObjectSearchMode.DataOnly;
        }

        private void OnSearchByObjectsClick( object c, System.EventArgs e )
        {
            // The objects button maps to DdlOnly, which the change handler shows by checking this
            // button.
            Model.ObjectSearchMode = ObjectSearchMode.DdlOnly;
        }
    }
}
