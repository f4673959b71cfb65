/*
 * Edits the SQL WHERE filters for the source and target tables of one data comparison object in a
 * dialog. Initialize builds the layout, two SQL editors and a right-click menu; an editor with no
 * filter shows an example text that is cleared once that editor becomes active. While the "same
 * expression" box is checked, the target editor mirrors the source as read-only, and its own text
 * is kept aside to restore when unchecked. Validate rewrites each filled filter and checks it
 * against its database, and OK writes only real text back to the comparison object, else null.
 * Shared flags record whether each editor holds real text and whether it has passed validation
 * since its last edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.Controls;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Utils;
using Devart.SytaTor.Utils.Validation;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Shell.Controls.DataControl;
using Devart.Shell.UI.XtraBars;

namespace Devart.SytaTor.Compare.Wizards
{
	public class FilterForm : SizeableDialog
	{
		private DataComparison _dataComparison;
		private DataComparisonObject _comparisonObject;
		private ILanguageService _languageService;
		private ComparisonProviderSpecifics _providerSpecifics;
        private ValueFormatter _formatter;

		/// <summary>
		/// Target text held while the target editor mirrors the source; SetEnabled puts it back
		/// when the box is unchecked.
		/// </summary>
		private string _savedFilter;

		/// <summary>
		/// True only while the editor holds text that is neither empty nor the example text;
		/// btnOk_Click uses these flags to choose between storing the text and storing null.
		/// </summary>
		private bool _dirtySourceFilter;
		private bool _dirtyTargetFilter;

        private TableRecords _currentTable;
		private ITextEditor _currentEditor;
		private BitmapBarManager _barManager;
		private PopupMenu _popupMenu;
		/// <summary>
		/// Set true by btnValidate_Click when that side passes validation and reset to false by
		/// every edit, so a side is checked again only after it changes.
		/// </summary>
		private bool _isSourceDirty;
		private bool _isTargetDirty;
		/// <summary>
		/// The filter editor that last became active; btnValidate_Click returns focus to it after
		/// showing its message.
		/// </summary>
		private Control _lastActiveControl;
        private readonly IIocContainer _container;
		private ITextEditor _edtSourceFilter;
		private ITextEditor _edtTargetFilter;
		private SourceTargetPanelLarge sourceTargetPanel;
		private SourceTargetPanelLargePresenter _presenter;

		private IContainer components;
		private DevExpress.XtraEditors.LabelControl lbTarget;
		private DevExpress.XtraEditors.CheckEdit chkSame;
		private DevExpress.XtraEditors.LabelControl lbSource;
		private DevExpress.XtraEditors.LabelControl lbDescription;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnValidate;
		private BorderControl bottomBorder;
		private TableLayoutPanel tlpLayout;
		private DevExpress.XtraEditors.PanelControl pnTarget;
		private DevExpress.XtraEditors.PanelControl pnSource;
		private TableLayoutPanel tlpButtons;
		private DevExpress.XtraEditors.LabelControl lbSourceInfo;
		private DevExpress.XtraEditors.LabelControl lbTargetInfo;

		/// <summary>
		/// Example text shown in an editor that has no filter; it never counts as a filter (see the
		/// TextChanged handlers).
		/// </summary>
		private string _emptyFilter = "-- Example:\r\npk_id < 1001";

        /// <summary>
        /// Cleared on OK and on closing so that OnFilterTextChanged no longer wipes editor text
        /// while the form shuts down.
        /// </summary>
        private bool _isValidationEnabled = true;

        /// <summary>
        /// Initialize must be called after construction; the controls, editors and menu are created
        /// there and not here.
        /// </summary>
        public FilterForm(IIocContainer container)
		{
			this._container = container;

			_providerSpecifics = container.Resolve<ComparisonProviderSpecifics>();
			_formatter = container.Resolve<ValueFormatter>();
		}

		/// <summary>
		/// Order matters: InitializeComponent must run before the captions are set, InitBarManager
		/// before CreatePopupMenu because the menu items need the bar manager, and PrepareControls
		/// creates and fills the editors.
		/// </summary>
		public void Initialize(DataComparison comparison, DataComparisonObject comparisonObject, ILanguageService languageService)
		{
			_languageService = languageService;
			_dataComparison = comparison;
			_comparisonObject = comparisonObject;
			
			base.LayoutInfo = LayoutInfo.TopLeftControlRightResizeRight;

			HelpKeyword = DbHelpKeywords.FilterForm;

			InitializeComponent();

			lbTarget.Text = CompareRes.FilterForm_lbTarget_Text;
			lbSource.Text = CompareRes.FilterForm_lbSource_Text;
			lbDescription.Text = CompareRes.FilterForm_lbDescription_Text;
			chkSame.Properties.Caption = CompareRes.FilterForm_chkSame_Properties_Caption;
			btnOk.Text = CompareRes.FilterForm_btnOk_Text;
			btnCancel.Text = CompareRes.FilterForm_btnCancel_Text;
			Text = CompareRes.FilterForm_this_Text;
			btnValidate.Text = CompareRes.FilterForm_btnValidate_Text;

			btnValidate.ImageList = ServiceManager.Images.ImageList;
			btnValidate.ImageIndex = ServiceManager.Images.GetImageIndex(806);
			lbSource.Appearance.ImageList = lbTarget.Appearance.ImageList = ServiceManager.Images.ImageList;
			lbSourceInfo.Appearance.ImageList = ServiceManager.Images.ImageList;
			lbTargetInfo.Appearance.ImageList = ServiceManager.Images.ImageList;
			lbSourceInfo.Appearance.ImageIndex = lbTargetInfo.Appearance.ImageIndex = ServiceManager.Images.GetImageIndex(22);


			InitBarManager();
			CreatePopupMenu();
			PrepareControls();
            // For a Russian UI culture the checkbox caption is wrapped and centered vertically
            // instead of auto-sized.
            if (string.Compare(ServiceManager.Shell.Culture.TwoLetterISOLanguageName, "ru", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                chkSame.Properties.AutoHeight = false;
                chkSame.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
                chkSame.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            }

			_presenter = new SourceTargetPanelLargePresenter(sourceTargetPanel);
			_presenter.Initialize((IStorageComparison)comparison, _providerSpecifics);
		}

		protected override void Dispose(bool disposing)
		{
			// Removes the handlers attached in CreateTextEditor, including the one on the shared
			// ServiceManager.TextEditors service, so that service does not keep calling into this
			// form.
			if (disposing)
			{		       
                _edtSourceFilter.TextChanged -= _edtSourceText_TextChanged;
				_edtTargetFilter.TextChanged -= _edtTargetText_TextChanged;

				_edtSourceFilter.MouseAction -= _editor_MouseAction;
				_edtTargetFilter.MouseAction -= _editor_MouseAction;

				_edtSourceFilter.KeyUp -= _editor_KeyUp;
				_edtTargetFilter.KeyUp -= _editor_KeyUp;

				ServiceManager.TextEditors.ActiveEditorChanged -= TextEditors_ActiveEditorChanged;
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Validation is switched off before the marker collections are disposed, so an editor
        /// activation during closing cannot reach OnFilterTextChanged and touch the disposed
        /// markers.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            _isValidationEnabled = false;
            this._edtSourceFilter.Markers.Dispose();
            this._edtTargetFilter.Markers.Dispose();
            base.OnClosing(e);
        }

		private void InitBarManager()
		{
			_barManager = new BitmapBarManager();
			_barManager.AllowQuickCustomization = false;
			_barManager.AllowCustomization = false;
			_barManager.AllowShowToolbarsPopup = false;
			_barManager.Form = this;
			_barManager.MaxItemId = 4;
			_barManager.Images = ServiceManager.Images.ImageList;
		}

		/// <summary>
		/// Both editors are always created and wired, but an editor is placed on its panel only for
		/// a database side that is not a custom query. Otherwise it stays off screen and the panel
		/// shows its info label, while Text writes and TextChanged still work on the hidden editor.
		/// </summary>
		private void CreateTextEditor()
		{
			_edtSourceFilter = (ICodeEditor)ServiceManager.TextEditors.CreateEditor(TextEditorType.SqlInplaced, null);
			Control control = (Control)_edtSourceFilter;
			control.Dock = DockStyle.Fill;

			if (_dataComparison.SourceProvider.Type == StorageTypes.Database && _comparisonObject.Source.ObjectType != "CustomQuery")
			{
				pnSource.Controls.Add(control);
			}

			_edtTargetFilter = (ICodeEditor)ServiceManager.TextEditors.CreateEditor(TextEditorType.SqlInplaced, null);
			control = (Control)_edtTargetFilter;
			control.Dock = DockStyle.Fill;

			if (_dataComparison.TargetProvider.Type == StorageTypes.Database && _comparisonObject.Target.ObjectType != "CustomQuery")
			{
				pnTarget.Controls.Add(control);
			}

			EditorSetup(_edtSourceFilter as ICodeEditor);
			EditorSetup(_edtTargetFilter as ICodeEditor);

			_edtSourceFilter.TextChanged += _edtSourceText_TextChanged;
			_edtTargetFilter.TextChanged += _edtTargetText_TextChanged;
			_edtSourceFilter.MouseAction += _editor_MouseAction;
			_edtTargetFilter.MouseAction += _editor_MouseAction;
			_edtSourceFilter.KeyUp += _editor_KeyUp;
			_edtTargetFilter.KeyUp += _editor_KeyUp;

			ServiceManager.TextEditors.ActiveEditorChanged += TextEditors_ActiveEditorChanged;
		}

		/// <summary>
		/// The language service is optional; without it the editor gets only the display settings
		/// below, passed by property name.
		/// </summary>
		private void EditorSetup(ICodeEditor editor)
		{
            if (_languageService != null)
                _languageService.CreateEditorSource(editor);
			editor.SetProperty("PopupMenuId", null);

			editor.SetProperty("BorderVisible", false);
			editor.SetProperty("GutterVisible", false);
			editor.SetProperty("AllowOutlining", false);
			editor.SetProperty("DrawLineModifiers", false);
			editor.SetProperty("AllowSplitHorz", false);
			editor.SetProperty("AllowSplitVert", false);
			editor.SetProperty("DrawStatementContours", false);
			editor.SetProperty("ScrollBars", RichTextBoxScrollBars.ForcedBoth);
			editor.SetProperty("Inplaced", true);
		}

		/// <summary>
		/// Fires for any editor in the application; only activation of one of this form's two
		/// editors is handled, which clears its example text and remembers it for refocusing.
		/// </summary>
		private void TextEditors_ActiveEditorChanged(object sender, EventArgs e)
		{
			if (ServiceManager.TextEditors.ActiveEditor == _edtSourceFilter)
			{
				OnFilterTextChanged(true);
				_lastActiveControl = (Control)ServiceManager.TextEditors.ActiveEditor;
			}

			if (ServiceManager.TextEditors.ActiveEditor == _edtTargetFilter)
			{
				OnFilterTextChanged(false);
				_lastActiveControl = (Control)ServiceManager.TextEditors.ActiveEditor;
			}
		}

		/// <summary>
		/// Clears example text when an editor gains focus. Activating the source clears its text
		/// only when it is not dirty. The target, if not dirty, is cleared when it is activated
		/// itself or when the box is checked. For example, with no filters and the box checked,
		/// clicking the source empties both editors and _savedFilter.
		/// </summary>
		private void OnFilterTextChanged(bool source)
		{
			if (!_isValidationEnabled)
				return;			
				
			if (source && !_dirtySourceFilter)
		    {
			    _edtSourceFilter.Text = string.Empty;
			    _edtSourceFilter.Markers.RemoveAll();
		    }
			
			if(!_dirtyTargetFilter)
			{
				if (chkSame.Checked || !source)
			    {
				    _edtTargetFilter.Text = string.Empty;
				    _savedFilter = string.Empty;
				    _edtTargetFilter.Markers.RemoveAll();
			    }
			}
		}

		/// <summary>
		/// When the editor shows exactly the example text, a ContentPhrase marker is added over a
		/// fixed span starting at its first character.
		/// </summary>
		private void SetFilterEmptyIfChecked(ITextEditor textEditor)
		{
			if (string.Equals(textEditor.Text, _emptyFilter))
			{
				TextSpan emptyPhraseFinalTextPosition = new TextSpan(0, 0, 99, 1);
				textEditor.Markers.Add(TextMarkerType.ContentPhrase, emptyPhraseFinalTextPosition);
			}
		}

		private void  PrepareControls()
		{
			// The checkbox is usable only when both sides are databases and the object is not a
			// custom query.
			chkSame.Enabled = _dataComparison.SourceProvider.Type == StorageTypes.Database
				&& _dataComparison.TargetProvider.Type == StorageTypes.Database
				&& _comparisonObject.ObjectType != "CustomQuery";

			pnSource.SuspendLayout();
			pnTarget.SuspendLayout();

			SuspendLayout();

			// At this point the editors do not exist yet, so the CheckedChanged this may raise
			// reaches SetEnabled, which returns at its null check; the explicit SetEnabled call
			// further down applies the state.
			if (_comparisonObject.SourceSqlFilter == null && _comparisonObject.TargetSqlFilter == null && chkSame.Enabled)
				chkSame.Checked = true;

			CreateTextEditor();

			if (_comparisonObject != null)
			{
				lbSource.Text = _comparisonObject.Source.TableName;
				lbTarget.Text = _comparisonObject.Target.TableName;

				lbSource.Appearance.ImageIndex = ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(_comparisonObject.Source.ObjectType));
				lbTarget.Appearance.ImageIndex = ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(_comparisonObject.Target.ObjectType));

				if (!string.IsNullOrEmpty(_comparisonObject.SourceSqlFilter))
				{
					_edtSourceFilter.Text = _comparisonObject.SourceSqlFilter;
					_dirtySourceFilter = true;
				}
				else
				{
				    _edtSourceFilter.Text = _emptyFilter;
				    SetFilterEmptyIfChecked(_edtSourceFilter);
				}

				// string.Compare treats two nulls as equal, so an object with no filters on either
				// side starts with the box checked. Example: source "a = 1" and target null gives
				// a non-zero result, so the target shows the example text instead.
				if (string.Compare(_comparisonObject.SourceSqlFilter, _comparisonObject.TargetSqlFilter) == 0)
					chkSame.Checked = true;
				else if(_comparisonObject.TargetSqlFilter != null)
				{
					_edtTargetFilter.Text = _savedFilter = _comparisonObject.TargetSqlFilter;
					_dirtyTargetFilter = true;
				}
				else
				{
					_edtTargetFilter.Text = _savedFilter = _emptyFilter;
				}

				// Applies the checkbox state now that both editors hold their starting text.
				SetEnabled();


                // A side that is not a database, or is a custom query, has no filter editor; its
                // info label is shown and mirroring is turned off, which restores the target text
                // through SetEnabled.
                if (_dataComparison.SourceProvider.Type != StorageTypes.Database || _comparisonObject.Source.ObjectType == "CustomQuery")
				{
					lbSourceInfo.Visible = true;
					lbSourceInfo.Text = string.Format(CompareRes.FilterForm_lbFilterNotAvailable_Text, 
                        (_comparisonObject.ObjectType == "CustomQuery") ? CompareSR.CustomQuery : SR.DataSourceType_Backup);
					chkSame.Checked = false;
					chkSame.Enabled = false;
				}

                if (_dataComparison.TargetProvider.Type != StorageTypes.Database || _comparisonObject.Target.ObjectType == "CustomQuery")
				{
					lbTargetInfo.Visible = true;
					lbTargetInfo.Text = string.Format(CompareRes.FilterForm_lbFilterNotAvailable_Text, 
                        (_comparisonObject.ObjectType == "CustomQuery") ? CompareSR.CustomQuery : SR.DataSourceType_Backup);
					chkSame.Checked = false;
					chkSame.Enabled = false;
				}
			}

			pnTarget.ResumeLayout(false);
			pnSource.ResumeLayout(false);
			
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// The order in which items are added fixes the ItemLinks indices used below: 0 is
		/// Insert Column, 1 Cut, 2 Copy and 3 Paste. BeginGroup draws a separator above Cut.
		/// </summary>
		private void CreatePopupMenu()
		{
			_popupMenu = new Windows.Forms.XtraBars.DPopupMenu(_barManager);
			BarItem subCols = new Windows.Forms.XtraBars.DBarSubItem(_barManager, CompareSR.FilterForm_InsertColumn);
			_popupMenu.AddItem(subCols);
			BarItem itemCut = new Windows.Forms.XtraBars.DBarButtonItem(_barManager, CompareSR.FilterForm_CutText, ServiceManager.Images.GetImageIndex(5));
			itemCut.ItemClick += barItemCut_ItemClick;
			_popupMenu.AddItem(itemCut);
			BarItem itemCopy = new Windows.Forms.XtraBars.DBarButtonItem(_barManager, CompareSR.FilterForm_CopyText, ServiceManager.Images.GetImageIndex(6));
			itemCopy.ItemClick += barItemCopy_ItemClick;
			_popupMenu.AddItem(itemCopy);
			BarItem itemPaste = new Windows.Forms.XtraBars.DBarButtonItem(_barManager, CompareSR.FilterForm_PasteText, ServiceManager.Images.GetImageIndex(7));
			itemPaste.ItemClick += barItemPaste_ItemClick;
			_popupMenu.AddItem(itemPaste);
			_popupMenu.ItemLinks[1].BeginGroup = true;
			// The Insert Column submenu is filled in BeforePopup for the editor that opened the
			// menu and emptied in CloseUp, so each opening lists that side's column names.
			_popupMenu.BeforePopup += _popupMenu_BeforePopup;
			_popupMenu.CloseUp += _popupMenu_CloseUp;
		}

		/// <summary>
		/// Records which editor and table the menu acts on before showing it; the BeforePopup and
		/// item click handlers read these fields. A request while the menu is already open is
		/// ignored.
		/// </summary>
		private void CreateAndShowPopupMenu(ITextEditor editor, Point screenPoint)
		{
			if (_popupMenu.Opened)
				return;

			_currentEditor = editor;
			_currentTable = editor == _edtSourceFilter ? _comparisonObject.Source : _comparisonObject.Target;
			_popupMenu.ShowPopup(screenPoint);
		}

		/// <summary>
		/// The null check covers CheckedChanged events raised before CreateTextEditor has run.
		/// </summary>
		private void SetEnabled()
		{
			if (_edtSourceFilter == null || _edtTargetFilter == null)
				return;

			_edtTargetFilter.ReadOnly = chkSame.Enabled && chkSame.Checked;

			if (chkSame.Checked)
			{
				// Only text the user actually entered is kept for later restoring; an example or
				// empty target is saved as an empty string.
				_savedFilter = _dirtyTargetFilter ? _edtTargetFilter.Text : string.Empty;
				_edtTargetFilter.Text = _edtSourceFilter.Text;
				_edtTargetFilter.ReadOnly = true;
				SetControlColor(_edtTargetFilter, false);
				// Resets both scroll positions to zero so the mirrored text is shown from its
				// start.
				_edtTargetFilter.SetScrollPosition(false, 0);
				_edtTargetFilter.SetScrollPosition(true, 0);

				if (_edtTargetFilter.Text == _emptyFilter)
				{
					SetFilterEmptyIfChecked(_edtTargetFilter);
					btnValidate.Enabled = false;
				}
			}
			else
			{
				// If the target shows the example text copied from the source, it is left as is
				// instead of restoring _savedFilter.
				if (_edtTargetFilter.Text != _emptyFilter)
				{
					_edtTargetFilter.Text = _savedFilter;
				}
				_edtTargetFilter.ReadOnly = false;
				SetControlColor(_edtTargetFilter, true);
			}
		}

        /// <summary>
        /// Skipped in the Visual Studio shell; otherwise a read-only editor gets the skin's
        /// alternate back color.
        /// </summary>
        private void SetControlColor(ITextEditor editor, bool isEnabled)
        {
            if (ServiceManager.Shell.IdeType == IdeType.VsIde)
            {
                return;
            }

            Color backColor = isEnabled ? ServiceManager.VisualStyle.GetColor(SkinColors.EditorColorBack) : ServiceManager.VisualStyle.GetColor(SkinColors.EditorColorForBack);
            editor.SetProperty("BackColor", backColor);
        }

		private void chkSame_EditValueChanged(object sender, EventArgs e)
		{
			SetEnabled();
		}

		/// <summary>
		/// Runs before the dialog closes with its OK result. When the box is checked, the target
		/// text was copied from the source, so its TextChanged handler has already set
		/// _dirtyTargetFilter from the copied text.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			_isValidationEnabled = false;
			if (_dirtySourceFilter)
			{
				_comparisonObject.SourceSqlFilter = _edtSourceFilter.Text;
			}
			else
			{
				_comparisonObject.SourceSqlFilter = null;
			}
			if (_dirtyTargetFilter)
			{
				_comparisonObject.TargetSqlFilter = _edtTargetFilter.Text;
			}
			else
			{
				_comparisonObject.TargetSqlFilter = null;
			}
		}

		/// <summary>
		/// Each edit marks the source for revalidation. Validate stays enabled while either editor
		/// has any text, the example text included. With the box checked, the edit is copied to the
		/// target at once.
		/// </summary>
		private void _edtSourceText_TextChanged(object sender, TextChangedEventArgs e)
		{
			ITextEditor edtSourceFilterText = (ITextEditor)sender;
			_isSourceDirty = false;
			_dirtySourceFilter = !edtSourceFilterText.IsEmpty && !string.Equals(edtSourceFilterText.Text, _emptyFilter);
			btnValidate.Enabled = !edtSourceFilterText.IsEmpty || !_edtTargetFilter.IsEmpty;
			if (chkSame.Checked)
				_edtTargetFilter.Text = _edtSourceFilter.Text;
		}

		private void _edtTargetText_TextChanged(object sender, TextChangedEventArgs e)
		{
	        var edtTargetFilterText = (ITextEditor) sender;
			_isTargetDirty = false;
			_dirtyTargetFilter = !edtTargetFilterText.IsEmpty && !string.Equals(edtTargetFilterText.Text, _emptyFilter);
			btnValidate.Enabled = !edtTargetFilterText.IsEmpty || !_edtSourceFilter.IsEmpty;
		}

		#region _editor_MouseAction

		/// <summary>
		/// A right-click opens the menu at the mouse position.
		/// </summary>
		private void _editor_MouseAction(object sender, TextMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
				CreateAndShowPopupMenu((ITextEditor)sender, MousePosition);
		}
		#endregion

		#region _editor_KeyUp

		/// <summary>
		/// The context-menu key opens the menu at the caret, converted from text position to screen
		/// coordinates.
		/// </summary>
		private void _editor_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Apps)
			{
				ITextEditor editor = (ITextEditor)sender;
				Point screenPoint = editor.TextToScreen(editor.CaretPosition.X, editor.CaretPosition.Y);
				CreateAndShowPopupMenu(editor, screenPoint);
			}
		}
		#endregion

		#region barItemCut_ItemClick

		private void barItemCut_ItemClick(object sender, ItemClickEventArgs e)
		{
			IClipboardUser editor = _currentEditor as IClipboardUser;
			if (editor != null)
				editor.Cut();
		}
		#endregion

		#region barItemCopy_ItemClick

		private void barItemCopy_ItemClick(object sender, ItemClickEventArgs e)
		{
			IClipboardUser editor = _currentEditor as IClipboardUser;
			if (editor != null)
				editor.Copy();
		}
		#endregion

		#region barItemPaste_ItemClick

		private void barItemPaste_ItemClick(object sender, ItemClickEventArgs e)
		{
			IClipboardUser editor = _currentEditor as IClipboardUser;
			if (editor != null)
				editor.Paste();
		}
		#endregion

		#region _popupMenu_CloseUp

		/// <summary>
		/// The submenu is enabled only when BeforePopup filled it, so only a filled submenu is
		/// cleared.
		/// </summary>
		private void _popupMenu_CloseUp(object sender, EventArgs e)
		{
            _currentTable = null;
            _currentEditor = null;

			Windows.Forms.XtraBars.DBarSubItem barSubItem = (Windows.Forms.XtraBars.DBarSubItem)_popupMenu.ItemLinks[0].Item;
			if (barSubItem.Enabled)
				barSubItem.ItemLinks.Clear();
		}
		#endregion

		#region _popupMenu_BeforePopup

		/// <summary>
		/// Cut, Copy and Paste are enabled from what the current editor reports. The Insert Column
		/// entry is enabled and shown only for a writable editor whose table has columns, so the
		/// mirrored read-only target offers no columns.
		/// </summary>
		private void _popupMenu_BeforePopup(object sender, CancelEventArgs e)
		{
			IClipboardUser editor = _currentEditor as IClipboardUser;
			_popupMenu.ItemLinks[1].Item.Enabled = editor != null && editor.CanCut;
			_popupMenu.ItemLinks[2].Item.Enabled = editor != null && editor.CanCopy;
			_popupMenu.ItemLinks[3].Item.Enabled = editor != null && editor.CanPaste;

			Windows.Forms.XtraBars.DBarSubItem barSubItem = (Windows.Forms.XtraBars.DBarSubItem)_popupMenu.ItemLinks[0].Item;
			barSubItem.Enabled = !_currentEditor.ReadOnly && _currentTable.Columns.Count > 0;
			_popupMenu.ItemLinks[0].Visible = barSubItem.Enabled;
			if (barSubItem.Enabled)
			{
				int imageIndex = ServiceManager.Images.GetImageIndex(1042); //Simple column
				int pkIndex = ServiceManager.Images.GetImageIndex(1014); //Primary key column
				int ukIndex = ServiceManager.Images.GetImageIndex(1016); //Unique columns

				bool isSource = _currentTable == _comparisonObject.Source;
				IDmlGenerator generator = _container.Resolve<IDmlGenerator>();
				// A column's icon comes from the selected unique key: a column in a key named
				// "PRIMARY" gets the primary key icon, and a column in another key gets the unique
				// icon only if the current table has a key of that name. Membership compares
				// SourceName ignoring case, even for the target side; for example "id" matches a
				// key column "ID".
				foreach (ColumnComparisonObject column in _comparisonObject.GetColumnsToCompare(true))
				{
					int imgIndex = imageIndex;
					IList<string> idx = _comparisonObject.UniqueKeys[_comparisonObject.UniqueKey];
					if (idx.Contains(column.SourceName, StringComparer.OrdinalIgnoreCase))
					{
						if (_comparisonObject.UniqueKey == "PRIMARY")
							imgIndex = pkIndex; //Primary key column
						else if (_currentTable.Keys.ContainsKey(_comparisonObject.UniqueKey))
							imgIndex = ukIndex; //Unique columns
					}

					string name = isSource ? column.SourceName : column.TargetName;
					BarItem item = new Windows.Forms.XtraBars.DBarButtonItem(_barManager, name, imgIndex);
					// The tag holds the quoted name, which is the text inserted into the editor,
					// while the caption shows the plain name.
					item.Tag = generator.QuoteIdentifier(name);
					item.ItemClick += itemInsertColumn_ItemClick;
					((BarLinkContainerItem)barSubItem).AddItem(item);
				}
			}
		}
		#endregion

		#region itemInsertColumn_ItemClick

		/// <summary>
		/// The quoted name replaces the current selection, or is inserted at the caret when nothing
		/// is selected.
		/// </summary>
		private void itemInsertColumn_ItemClick(object sender, ItemClickEventArgs e)
		{
			string columnName = (string)e.Item.Tag;
			TextSpan span = _currentEditor.Selection;

			if (!span.IsEmpty)
			{
				_currentEditor.ReplaceText(span.Start, span.End, columnName);
			}
			else
			{
				_currentEditor.ReplaceText(_currentEditor.CaretPosition, _currentEditor.CaretPosition, columnName);
			}
		}
		#endregion

        /// <summary>
        /// Checks source then target. For each side that holds real text and has not passed since
        /// its last edit, the filter is first rewritten by TryReplaceSourceAndTargetExpression with
        /// the other side's connection and a source/target flag. The rewritten filter is then
        /// validated against that side's schema and table, and the result is stored in the flag
        /// inside the condition.
        /// </summary>
        private void btnValidate_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_isSourceDirty || !_isTargetDirty)
                {
                    WhereExpressionValidator validator = this._container.Resolve<WhereExpressionValidator>();

                    DataComparisonHelper helper = (DataComparisonHelper)_container.Resolve<IDataComparisonHelper>();
                    Exception exception;

                    IDatabaseMetadataProvider sourceProvider = _dataComparison.SourceProvider as IDatabaseMetadataProvider;
                    IDatabaseMetadataProvider targetProvider = _dataComparison.TargetProvider as IDatabaseMetadataProvider;                    

                    string fitler = _dirtySourceFilter ? _edtSourceFilter.Text : null;

                    if (!_isSourceDirty && !string.IsNullOrEmpty(fitler))
                    {
                        // Returns without any message when either provider is not a database
                        // metadata provider.
                        if (sourceProvider == null || targetProvider == null)
                            return;

                        // If the rewrite fails, the validator is not called and the flag keeps its
                        // value; the error shown is the one from the rewrite. A failure on the
                        // source returns before the target is checked.
                        if (!CompareUtils.TryReplaceSourceAndTargetExpression(_comparisonObject, targetProvider.ConnectionSupport, true, ref fitler, out exception, _formatter, helper.ExpressionStartChar)
                            || !(_isSourceDirty = validator.Validate(sourceProvider.ConnectionSupport, sourceProvider.SchemaName, _comparisonObject.Source.TableName, fitler, out exception)))
                        {
                            ServiceManager.Messages.ShowError(this, string.Format(CultureInfo.CurrentCulture, CompareSR.FilterForm_SourceFilterInvalid, exception.Message));
                            return;
                        }
                    }

                    fitler = _dirtyTargetFilter ? _edtTargetFilter.Text : null;
                    
                    if (!_isTargetDirty && !string.IsNullOrEmpty(fitler))
                    {
                        if (sourceProvider == null || targetProvider == null)
                            return;
                        if (!CompareUtils.TryReplaceSourceAndTargetExpression(_comparisonObject, sourceProvider.ConnectionSupport, false, ref fitler, out exception, _formatter, helper.ExpressionStartChar)
                            || !(_isTargetDirty = validator.Validate(targetProvider.ConnectionSupport, targetProvider.SchemaName, _comparisonObject.Target.TableName, fitler, out exception)))
                        {
                            ServiceManager.Messages.ShowError(this, String.Format(CultureInfo.CurrentCulture, CompareSR.FilterForm_TargetFilterInvalid, exception.Message));
                            return;
                        }
                    }
                }

                // Shown whenever no check failed or returned early, including when both sides were
                // already validated or hold no real text.
                ServiceManager.Messages.ShowInformation(this, (_comparisonObject.ObjectType == "CustomQuery") ?
                    CompareSR.FilterForm_FilterValid : CompareSR.FilterForm_BothFilterValid);
            }
            finally
            {
                // Focusing the last editor raises ActiveEditorChanged, which clears that editor's
                // text only if it holds no real filter.
                if (_lastActiveControl != null)
                {
                    _lastActiveControl.Focus();
                }
            }
        }

		/// <summary>
		/// Four table rows hold the description, the two name labels, the two editor panels (which
		/// take the remaining height) and the checkbox. The buttons are docked at the bottom, and
		/// OK carries DialogResult.OK, so the dialog closes after btnOk_Click runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.sourceTargetPanel = new SourceTargetPanelLarge();
			this.lbTarget = new DevExpress.XtraEditors.LabelControl();
			this.chkSame = new DevExpress.XtraEditors.CheckEdit();
			this.lbSource = new DevExpress.XtraEditors.LabelControl();
			this.lbDescription = new DevExpress.XtraEditors.LabelControl();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnValidate = new DevExpress.XtraEditors.SimpleButton();
			this.tlpLayout = new TableLayoutPanel();
			this.pnTarget = new DevExpress.XtraEditors.PanelControl();
			this.lbTargetInfo = new DevExpress.XtraEditors.LabelControl();
			this.pnSource = new DevExpress.XtraEditors.PanelControl();
			this.lbSourceInfo = new DevExpress.XtraEditors.LabelControl();
			this.tlpButtons = new TableLayoutPanel();
			this.bottomBorder = new BorderControl();
			((ISupportInitialize)(this.chkSame.Properties)).BeginInit();
			this.tlpLayout.SuspendLayout();
			((ISupportInitialize)(this.pnTarget)).BeginInit();
			this.pnTarget.SuspendLayout();
			((ISupportInitialize)(this.pnSource)).BeginInit();
			this.pnSource.SuspendLayout();
			this.tlpButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// sourceTargetPanel
			// 
			this.sourceTargetPanel.AutoSize = true;
			this.sourceTargetPanel.Dock = DockStyle.Top;
			this.sourceTargetPanel.Location = new Point(0, 0);
			this.sourceTargetPanel.Margin = new Padding(4);
			this.sourceTargetPanel.Name = "sourceTargetPanel";
			this.sourceTargetPanel.Padding = new Padding(8, 0, 8, 0);
			this.sourceTargetPanel.Size = new Size(600, 70);
			this.sourceTargetPanel.TabIndex = 0;
			// 
			// lbTarget
			// 
			this.lbTarget.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lbTarget.Appearance.ImageAlign = ContentAlignment.MiddleLeft;
			this.lbTarget.AutoEllipsis = true;
			this.lbTarget.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbTarget.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this.lbTarget.Location = new Point(304, 33);
			this.lbTarget.Margin = new Padding(4, 0, 0, 4);
			this.lbTarget.Name = "lbTarget";
			this.lbTarget.Size = new Size(288, 13);
			this.lbTarget.TabIndex = 3;
			this.lbTarget.Text = "&Target Expression";
			// 
			// chkSame
			// 
			this.tlpLayout.SetColumnSpan(this.chkSame, 2);
			this.chkSame.Location = new Point(8, 293);
			this.chkSame.Margin = new Padding(0, 8, 0, 8);
			this.chkSame.Name = "chkSame";
			this.chkSame.Properties.AutoWidth = true;
			this.chkSame.Properties.Caption = "&Use the same expression for Source and Target";
			this.chkSame.Size = new Size(251, 19);
			this.chkSame.TabIndex = 4;
			this.chkSame.CheckedChanged += new EventHandler(this.chkSame_EditValueChanged);
			// 
			// lbSource
			// 
			this.lbSource.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lbSource.Appearance.ImageAlign = ContentAlignment.MiddleLeft;
			this.lbSource.AutoEllipsis = true;
			this.lbSource.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbSource.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this.lbSource.Location = new Point(8, 33);
			this.lbSource.Margin = new Padding(0, 0, 4, 4);
			this.lbSource.Name = "lbSource";
			this.lbSource.Size = new Size(288, 13);
			this.lbSource.TabIndex = 1;
			this.lbSource.Text = "&Source Expression";
			// 
			// lbDescription
			// 
			this.lbDescription.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbDescription.Location = new Point(11, 8);
			this.lbDescription.Margin = new Padding(3, 8, 0, 12);
			this.lbDescription.Name = "lbDescription";
			this.lbDescription.Size = new Size(384, 13);
			this.lbDescription.TabIndex = 6;
			this.lbDescription.Text = "Specify a WHERE clause expression to prevent undesired rows being compared.";
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(434, 8);
			this.btnOk.Margin = new Padding(0, 0, 4, 0);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(75, 25);
			this.btnOk.TabIndex = 7;
			this.btnOk.Text = "&OK";
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(517, 8);
			this.btnCancel.Margin = new Padding(0);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 25);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnValidate
			// 
			this.btnValidate.Appearance.Options.UseTextOptions = true;
			this.btnValidate.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.btnValidate.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.btnValidate.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
			this.btnValidate.Location = new Point(8, 8);
			this.btnValidate.Margin = new Padding(0);
			this.btnValidate.Name = "btnValidate";
			this.btnValidate.Size = new Size(85, 25);
			this.btnValidate.TabIndex = 9;
			this.btnValidate.Text = "Validate";
			this.btnValidate.Click += new EventHandler(this.btnValidate_Click);
			// 
			// tlpLayout
			// 
			this.tlpLayout.ColumnCount = 2;
			this.tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tlpLayout.Controls.Add(this.lbSource, 0, 1);
			this.tlpLayout.Controls.Add(this.pnTarget, 1, 2);
			this.tlpLayout.Controls.Add(this.lbTarget, 1, 1);
			this.tlpLayout.Controls.Add(this.pnSource, 0, 2);
			this.tlpLayout.Controls.Add(this.chkSame, 0, 3);
			this.tlpLayout.Controls.Add(this.lbDescription, 0, 0);
			this.tlpLayout.Dock = DockStyle.Fill;
			this.tlpLayout.Location = new Point(0, 88);
			this.tlpLayout.Margin = new Padding(0);
			this.tlpLayout.Name = "tlpLayout";
			this.tlpLayout.Padding = new Padding(8, 0, 8, 0);
			this.tlpLayout.RowCount = 4;
			this.tlpLayout.RowStyles.Add(new RowStyle());
			this.tlpLayout.RowStyles.Add(new RowStyle());
			this.tlpLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tlpLayout.RowStyles.Add(new RowStyle());
			this.tlpLayout.Size = new Size(600, 320);
			this.tlpLayout.TabIndex = 10;
			// 
			// pnTarget
			// 
			this.pnTarget.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.pnTarget.Controls.Add(this.lbTargetInfo);
			this.pnTarget.Location = new Point(304, 50);
			this.pnTarget.Margin = new Padding(4, 0, 0, 0);
			this.pnTarget.Name = "pnTarget";
			this.pnTarget.Size = new Size(288, 235);
			this.pnTarget.TabIndex = 12;
			// 
			// lbTargetInfo
			// 
			this.lbTargetInfo.Appearance.ImageAlign = ContentAlignment.MiddleLeft;
			this.lbTargetInfo.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.lbTargetInfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.lbTargetInfo.Dock = DockStyle.Fill;
			this.lbTargetInfo.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this.lbTargetInfo.Location = new Point(2, 2);
			this.lbTargetInfo.Margin = new Padding(0);
			this.lbTargetInfo.Name = "lbTargetInfo";
			this.lbTargetInfo.Padding = new Padding(42);
			this.lbTargetInfo.Size = new Size(284, 231);
			this.lbTargetInfo.TabIndex = 5;
			this.lbTargetInfo.Visible = false;
			// 
			// pnSource
			// 
			this.pnSource.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.pnSource.Controls.Add(this.lbSourceInfo);
			this.pnSource.Location = new Point(8, 50);
			this.pnSource.Margin = new Padding(0, 0, 4, 0);
			this.pnSource.Name = "pnSource";
			this.pnSource.Size = new Size(288, 235);
			this.pnSource.TabIndex = 11;
			// 
			// lbSourceInfo
			// 
			this.lbSourceInfo.Appearance.ImageAlign = ContentAlignment.MiddleLeft;
			this.lbSourceInfo.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.lbSourceInfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.lbSourceInfo.Dock = DockStyle.Fill;
			this.lbSourceInfo.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this.lbSourceInfo.Location = new Point(2, 2);
			this.lbSourceInfo.Margin = new Padding(0);
			this.lbSourceInfo.Name = "lbSourceInfo";
			this.lbSourceInfo.Padding = new Padding(42);
			this.lbSourceInfo.Size = new Size(284, 231);
			this.lbSourceInfo.TabIndex = 4;
			this.lbSourceInfo.Visible = false;
			// 
			// tlpButtons
			// 
			this.tlpButtons.AutoSize = true;
			this.tlpButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.tlpButtons.ColumnCount = 3;
			this.tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tlpButtons.ColumnStyles.Add(new ColumnStyle());
			this.tlpButtons.ColumnStyles.Add(new ColumnStyle());
			this.tlpButtons.Controls.Add(this.btnValidate, 0, 0);
			this.tlpButtons.Controls.Add(this.btnOk, 1, 0);
			this.tlpButtons.Controls.Add(this.btnCancel, 2, 0);
			this.tlpButtons.Dock = DockStyle.Bottom;
			this.tlpButtons.Location = new Point(0, 409);
			this.tlpButtons.Name = "tlpButtons";
			this.tlpButtons.Padding = new Padding(8, 8, 8, 0);
			this.tlpButtons.RowCount = 1;
			this.tlpButtons.RowStyles.Add(new RowStyle());
			this.tlpButtons.Size = new Size(600, 33);
			this.tlpButtons.TabIndex = 11;
			// 
			// bottomBorder
			// 
			this.bottomBorder.Dock = DockStyle.Bottom;
			this.bottomBorder.Location = new Point(0, 408);
			this.bottomBorder.Name = "bottomBorder";
			this.bottomBorder.Size = new Size(600, 1);
			this.bottomBorder.TabIndex = 12;
			// 
			// FilterForm
			// 
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(600, 450);
			this.Controls.Add(this.tlpLayout);
			this.Controls.Add(this.bottomBorder);
			this.Controls.Add(this.tlpButtons);
			this.Controls.Add(this.sourceTargetPanel);
			this.MinimumSize = new Size(550, 450);
			this.Name = "FilterForm";
			this.Padding = new Padding(0, 0, 0, 8);
			this.Text = "WHERE Filter";
			((ISupportInitialize)(this.chkSame.Properties)).EndInit();
			this.tlpLayout.ResumeLayout(false);
			this.tlpLayout.PerformLayout();
			((ISupportInitialize)(this.pnTarget)).EndInit();
			this.pnTarget.ResumeLayout(false);
			((ISupportInitialize)(this.pnSource)).EndInit();
			this.pnSource.ResumeLayout(false);
			this.tlpButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
