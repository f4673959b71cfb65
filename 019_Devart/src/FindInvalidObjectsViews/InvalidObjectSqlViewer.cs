/*
 * Hosts a read-only inplace code editor that shows the SQL source of the invalid objects selected
 * in a view model. It also has a small toolbar and a context menu for word wrap, line numbers,
 * whitespace, copy and select all. The constructor builds the designer controls, fills the popup
 * menu, creates the editor and sets the toolbar images. SetViewModel must then be called to attach
 * the model and create the editor source. Whenever the model reports a SelectedItems change, the
 * editor text is rebuilt from the selected items, their positions are marked, and the first mark
 * is scrolled into view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using Devart.SytaTor;
using Devart.SytaTor.FindInvalidObjects.ViewModel;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.UI.XtraBars;
using Devart.Windows.Forms.XtraBars;
using Devart.Windows.Forms.XtraEditors;

namespace FindInvalidObjectsViews {
/// <summary>
/// SQL Viewer of the dialog of view InvalidObject
/// </summary>
internal class InvalidObjectSqlViewer : ScalableControl {

#region Fields
/// <summary>
/// Kind values for the expand/collapse button. IsCollapsed compares the button's Kind against
/// CollapsedKind, and the designer starts the button at ExpandedKind, so the toolbar begins
/// expanded.
/// </summary>
private static readonly ButtonPredefines ExpandedKind = (ButtonPredefines)(-1);
private static readonly ButtonPredefines CollapsedKind = (ButtonPredefines)(-2);

/// <summary>
/// Created once by InitializeEditor from the text editor service. It stays null if the services
/// were unloading or had no text editors at construction.
/// </summary>
private ICodeEditor ICodeEditor;
/// <summary>
/// The same object as ICodeEditor, viewed as a Control so it can be docked into the second row of
/// tlpMain.
/// </summary>
private Control pgCodeEdit;
/// <summary>
/// The current model, kept so that its PropertyChanged subscription can be removed when another
/// model is set.
/// </summary>
private FindInvalidObjectsPresentation.SqlViewerState mInvalidObjectViewModel;
private char[] LineSeparator = new char[] { '\n' };
private char[] TrimSpaceSeparator = new char[] { ' ', '\t' };

/// <summary>
/// Owns the bar manager, the popup menu and the five menu items added in InitializePopupMenu, so
/// Dispose releases them together.
/// </summary>
private IContainer components;
private BitmapBarManager barManager;
private PopupMenu editorPopupMenu;
private DBarButtonItem buttonItemSelectAll;
private DBarButtonItem buttonItemCopy;
private DBarCheckItem barButtonItemWrap;
private DBarCheckItem barButtonItemShowNumbers;
private DBarCheckItem barButtonItemWhiteSpaces;
private TableLayoutPanel tlpMain;
private TransparentButton btnWrap;
private TransparentButton btnShowNumbers;
private TransparentButton btnShowWhiteSpace;
private BarDockControl barDockControlTop;
private BarDockControl barDockControlLeft;
private BarDockControl barDockControlRight;
private BarDockControl barDockControlBottom;
private TransparentButton btnExpandCollapse;
#endregion

/// <summary>
/// The editor must exist before SetViewModel runs. InitializeEditor also turns line numbers on,
/// which updates a menu item created by InitializeComponent.
/// </summary>
public InvalidObjectSqlViewer() {
    InitializeComponent();
    InitializePopupMenu();
    InitializeEditor();
    InitializeToolbarButtons();
    btnExpandCollapse.ToolTip = ControlsSR.CollapseToolbarToolTip;
}

#region Properties

/// <summary>
/// Defines if the toolbar of invalid object SQL viewer is collapsed
/// </summary>
public bool IsCollapsed {
    // True only after btnExpandCollapse_Click has switched the button to CollapsedKind.
    get { return btnExpandCollapse.Kind == CollapsedKind; }
}

/// <summary>
/// Gets the invalid object SQL viewer toolbar height including the top padding
/// </summary>
public int ToolbarHeight {
    get { return btnExpandCollapse.Height + this.Padding.Top; }
}
#endregion

#region Events
/// <summary>
/// Raised on every click of the expand/collapse button, before the button's Kind changes, so a
/// handler that reads IsCollapsed sees the state from before the toggle.
/// </summary>
public event EventHandler ExpandedChanged;
#endregion

#region Methods

/// <summary>
/// Set view model for current instance of Invalid object SQL viewer
/// </summary>
/// <param name="viewModel">Model to be setup</param>
public void SetViewModel(FindInvalidObjectsPresentation.SqlViewerState viewModel) {
    // Detaching from the previous model stops it from rewriting this editor after a switch.
    // viewModel must be non-null, because it is subscribed to directly.
    if (mInvalidObjectViewModel != null) {
        mInvalidObjectViewModel.PropertyChanged -= ViewModel_PropertyChanged;
    }
    mInvalidObjectViewModel = viewModel;
    mInvalidObjectViewModel.PropertyChanged += ViewModel_PropertyChanged;
    // The editor source is created only on the first call, then tagged with a fixed moniker
    // through IIdentifiedByMoniker.
    if (ICodeEditor.EditorSource == null) {
        ServiceManager.GetService<ILanguageService>().CreateEditorSource(ICodeEditor);
        ((Devart.Shell.LanguageService.IIdentifiedByMoniker)ICodeEditor.EditorSource).Moniker = "70F6F492-6BAE-448A-82D2-BCA9D00F9454";
    }
}

void InitializeToolbarButtons() {
    // Skipped when the service layer is shutting down or has no images, which leaves the buttons
    // without images or tooltips.
    if (ServiceManager.IsUnloading || ServiceManager.Images == null) {
        return;
    }
    btnWrap.ImageList = ServiceManager.Images.ImageList;
    btnWrap.ImageIndex = ServiceManager.Images.GetImageIndex(212);
    btnWrap.ToolTip = TextCompareSR.WordWrapCmdTooltip;
    btnShowNumbers.ImageList = ServiceManager.Images.ImageList;
    btnShowNumbers.ImageIndex = ServiceManager.Images.GetImageIndex(218);
    btnShowNumbers.ToolTip = TextCompareSR.ShowLineNumbersCmdTooltip;
    btnShowWhiteSpace.ImageList = ServiceManager.Images.ImageList;
    btnShowWhiteSpace.ImageIndex = ServiceManager.Images.GetImageIndex(213);
    btnShowWhiteSpace.ToolTip = TextCompareSR.ViewWhiteSpaceTooltip;
}

/// <summary>
/// Each command-backed item copies its caption, hint, image and Global-scope shortcut text from the
/// Standard command of the same name.
/// </summary>
void InitializePopupMenu() {
    if (ServiceManager.IsUnloading || ServiceManager.Images == null) {
        return;
    }
    ICommand command;
    command = ServiceManager.Commands.FindCommand("SelectAll", "Standard");
    buttonItemSelectAll.Caption = command.Text;
    buttonItemSelectAll.Hint = command.ToolTip;
    buttonItemSelectAll.ImageIndex = ServiceManager.Images.GetImageIndex(command.ImageId);
    buttonItemSelectAll.ShortcutKeyDisplayString = SytaTorUtils.GetShortcut("Global", command);
    editorPopupMenu.AddItem(buttonItemSelectAll);
    components.Add(buttonItemSelectAll);
    command = ServiceManager.Commands.FindCommand("Copy", "Standard");
    buttonItemCopy.Caption = command.Text;
    buttonItemCopy.Hint = command.ToolTip;
    buttonItemCopy.ImageIndex = ServiceManager.Images.GetImageIndex(command.ImageId);
    buttonItemCopy.ShortcutKeyDisplayString = SytaTorUtils.GetShortcut("Global", command);
    editorPopupMenu.AddItem(buttonItemCopy);
    components.Add(buttonItemCopy);
    // The three check items hide their check box; their Checked state is set by the shared Set
    // methods.
    barButtonItemWrap.Caption = TextCompareSR.WordWrapCmdText;
    barButtonItemWrap.Hint = TextCompareSR.WordWrapCmdTooltip;
    barButtonItemWrap.ImageIndex = ServiceManager.Images.GetImageIndex(212);
    barButtonItemWrap.Enabled = true;
    barButtonItemWrap.CheckBoxVisibility = CheckBoxVisibility.None;
    editorPopupMenu.AddItem(barButtonItemWrap);
    components.Add(barButtonItemWrap);
    barButtonItemShowNumbers.Caption = TextCompareSR.ShowLineNumbersCmdText;
    barButtonItemShowNumbers.Hint = TextCompareSR.ShowLineNumbersCmdTooltip;
    barButtonItemShowNumbers.ImageIndex = ServiceManager.Images.GetImageIndex(218);
    barButtonItemShowNumbers.Enabled = true;
    barButtonItemShowNumbers.CheckBoxVisibility = CheckBoxVisibility.None;
    editorPopupMenu.AddItem(barButtonItemShowNumbers);
    components.Add(barButtonItemShowNumbers);
    barButtonItemWhiteSpaces.Caption = TextCompareSR.ViewWhiteSpaceText;
    barButtonItemWhiteSpaces.Hint = TextCompareSR.ViewWhiteSpaceTooltip;
    barButtonItemWhiteSpaces.ImageIndex = ServiceManager.Images.GetImageIndex(213);
    barButtonItemWhiteSpaces.Enabled = true;
    barButtonItemWhiteSpaces.CheckBoxVisibility = CheckBoxVisibility.None;
    editorPopupMenu.AddItem(barButtonItemWhiteSpaces);
    components.Add(barButtonItemWhiteSpaces);
}


void InitializeEditor() {
    // The null test makes repeat calls do nothing. The editor is read-only, has no gutter or
    // current-line highlight, and starts with line numbers shown.
    if (ICodeEditor != null || ServiceManager.IsUnloading || ServiceManager.TextEditors == null) {
        return;
    }
    ICodeEditor = (ICodeEditor)ServiceManager.TextEditors.CreateEditor(TextEditorType.Inplace, null);
    ((Devart.Shell.IPropertyProvider)ICodeEditor).SetProperty("Inplaced", true);
    ((Devart.Shell.IPropertyProvider)ICodeEditor).SetProperty("GutterVisible", false);
    ((Devart.Shell.IPropertyProvider)ICodeEditor).SetProperty("AllowOutlining", true);
    ((Devart.Shell.IPropertyProvider)ICodeEditor).SetProperty("DrawLineModifiers", false);
    ((Devart.Shell.IPropertyProvider)ICodeEditor).SetProperty("DrawStatementContours", false);
    ((Devart.Shell.IPropertyProvider)ICodeEditor).SetProperty("BorderVisible", true);
    ((Devart.Shell.IPropertyProvider)ICodeEditor).SetProperty("PopupMenuId", null);
    ((Devart.Shell.IPropertyProvider)ICodeEditor).SetProperty("HighlightCurrentLine", false);
    SetViewWhiteSpaces(true);
    ICodeEditor.ReadOnly = true;
    ICodeEditor.MouseAction += ICodeEditor_MouseAction;
    ICodeEditor.KeyUp += ICodeEditor_KeyUp;
    ICodeEditor.KeyDown += ICodeEditor_KeyDown;
    // Placed in column 0 of row 1 and spanning all four columns, below the row of toolbar buttons.
    pgCodeEdit = ICodeEditor as Control;
    pgCodeEdit.Dock = DockStyle.Fill;
    pgCodeEdit.TabIndex = 0;
    tlpMain.Controls.Add(pgCodeEdit, 0, 1);
    tlpMain.SetColumnSpan(pgCodeEdit, 4);
}

/// <summary>
/// Shared by the toolbar button and the menu item, so both of them and the editor's ShowLineNumbers
/// property stay in step.
/// </summary>
void SetViewWhiteSpaces(bool value) {
    btnShowNumbers.Pushed = value;
    barButtonItemShowNumbers.Checked = value;
    ((Devart.Shell.IPropertyProvider)ICodeEditor).SetProperty("ShowLineNumbers", value);
}

/// <summary>
/// Keeps btnWrap, the wrap menu item and the editor's WordWrap property in step.
/// </summary>
void SetWordWrap(bool value) {
    btnWrap.Pushed = value;
    barButtonItemWrap.Checked = value;
    ((Devart.Shell.IPropertyProvider)ICodeEditor).SetProperty("WordWrap", value);
}

/// <summary>
/// Keeps btnShowWhiteSpace, its menu item and the editor's ViewWhiteSpaces property in step.
/// </summary>
void SetShowWhiteSpace(bool value) {
    btnShowWhiteSpace.Pushed = value;
    barButtonItemWhiteSpaces.Checked = value;
    ((Devart.Shell.IPropertyProvider)ICodeEditor).SetProperty("ViewWhiteSpaces", value);
}

void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
    // Only a SelectedItems change is handled. Markers and text are cleared first, so a null
    // selection leaves an empty editor.
    if (e.PropertyName == nameof(FindInvalidObjectsPresentation.SqlViewerState.SelectedItems)) {
        ICodeEditor.Markers.RemoveAll();
        ICodeEditor.Text = string.Empty;
        if (mInvalidObjectViewModel.SelectedItems != null) {
            List<TextSpan> spans = new List<TextSpan>();
            foreach (SqlViewerViewModelItem item in mInvalidObjectViewModel.SelectedItems) {
                // Items after the first are separated by a blank line.
                if (!ICodeEditor.IsEmpty) {
                    ICodeEditor.Text += Environment.NewLine + Environment.NewLine;
                }
                for (int i = 0; i < item.Positions.Length; i++) {
                    TextSpan position = item.Positions[i];
                    // Item positions are relative to the item's own text, so each row is shifted
                    // by LinesCount - 1, measured before this item's text is appended. For
                    // example, if LinesCount is 5, a span on item row 2 becomes row 6.
                    spans.Add(new TextSpan(position.Left, position.Top + ICodeEditor.LinesCount - 1, position.Right, position.Bottom + ICodeEditor.LinesCount - 1));
                }
                // Appended only after the spans are computed, because the offset has to be
                // measured before this item's own lines are added.
                ICodeEditor.Text += item.SourceText;
            }
            foreach (TextSpan span in spans) {
                ICodeEditor.Markers.Add(TextMarkerType.LineExecution, span);
            }
            if (spans.Count > 0) {
                int minimum, maximum, position, pageSize;
                ICodeEditor.GetScrollInfo(true, out minimum, out maximum, out position, out pageSize);
                // Scrolls only when the first span's Top lies outside the visible range, then
                // centres it. For example, with position 0, pageSize 20 and Top 50, the test
                // 0+20<=50 holds and the position becomes 50-10=40.
                if (position + pageSize <= spans[0].Top || position > spans[0].Top) {
                    ICodeEditor.SetScrollPosition(true, spans[0].Top - (pageSize / 2));
                }
                // Horizontal scrolling is adjusted only when word wrap is off, using the same
                // centring rule on the first span's Right column.
                if (!btnWrap.Pushed) {
                    ICodeEditor.GetScrollInfo(false, out minimum, out maximum, out position, out pageSize);
                    if (position + pageSize <= spans[0].Right || position > spans[0].Right) {
                        ICodeEditor.SetScrollPosition(false, spans[0].Right - (pageSize / 2));
                    }
                }
            }
        }
    }
}

void buttonItemCopy_ItemClick(object sender, ItemClickEventArgs e) {
    // Copies the selection as plain text, the same action as Ctrl+C in ICodeEditor_KeyDown.
    ClipboardUtils.SetDataToClipboard(ICodeEditor.SelectedText, DataFormats.Text);
}

void buttonItemSelectAll_ItemClick(object sender, ItemClickEventArgs e) {
    // Runs the Standard SelectAll command against the editor, as Ctrl+A does.
    ICommand invalidObjectSqlViewerCommand = ServiceManager.Commands.FindCommand("SelectAll", "Standard");
    ((ICommandTarget)ICodeEditor).InvokeCommand(invalidObjectSqlViewerCommand, null);
}

void ShowEditorPopupMenu(ITextEditor editor, Point location) {
    // Does nothing if the menu is already open. Copy is enabled only when there is selected text,
    // and Select All only when the editor is not empty.
    if (!editorPopupMenu.Opened) {
        buttonItemCopy.Enabled = !string.IsNullOrEmpty(editor.SelectedText);
        buttonItemSelectAll.Enabled = !editor.IsEmpty;
        editorPopupMenu.ShowPopup(location);
    }
}

/// <summary>
/// Passes the menu item's Checked state on, so the toolbar button and the editor follow it.
/// </summary>
void barButtonItemShowNumbers_ItemClick(object sender, ItemClickEventArgs e) {
    SetViewWhiteSpaces(barButtonItemShowNumbers.Checked);    
}

void barButtonItemWhiteSpaces_ItemClick(object sender, ItemClickEventArgs e) {
    SetShowWhiteSpace(barButtonItemWhiteSpaces.Checked);    
}

void barButtonItemWrap_ItemClick(object sender, ItemClickEventArgs e) {
    SetWordWrap(barButtonItemWrap.Checked);    
}

/// <summary>
/// A right click opens the menu at the current screen cursor position.
/// </summary>
void ICodeEditor_MouseAction(object sender, TextMouseEventArgs e) {
    if (e.Button == MouseButtons.Right) {
        ShowEditorPopupMenu((ITextEditor)sender, Control.MousePosition);
    }
}

void ICodeEditor_KeyDown(object sender, KeyEventArgs e) {
    // Handled is set so that the editor's own handling of these keys does not also run.
    if (e.KeyCode == Keys.C && e.Control) {
        e.Handled = true;
        ClipboardUtils.SetDataToClipboard(ICodeEditor.SelectedText, DataFormats.Text);
    } else if (e.KeyCode == Keys.A && e.Control) {
        e.Handled = true;
        ICommand invalidObjectSqlViewerCommand = ServiceManager.Commands.FindCommand("SelectAll", "Standard");
        ((ICommandTarget)ICodeEditor).InvokeCommand(invalidObjectSqlViewerCommand, null);
    }
}

void ICodeEditor_KeyUp(object sender, KeyEventArgs e) {
    // The context-menu key opens the menu at the caret. The caret is mapped from editor
    // coordinates to client coordinates, then to screen coordinates.
    if (e.KeyCode == Keys.Apps) {
        ITextEditor editor = (ITextEditor)sender;
        Point p = editor.CaretPosition;
        ShowEditorPopupMenu(editor, ((Control)sender).PointToScreen(editor.PosToClient(p.X, p.Y)));
    }
}

/// <summary>
/// Negates the button's Pushed state and routes it through SetWordWrap, so the menu item follows.
/// </summary>
void btnWrap_Click(object sender, EventArgs e) {
    SetWordWrap(!btnWrap.Pushed);    
}

void btnShowNumbers_Click(object sender, EventArgs e) {
    SetViewWhiteSpaces(!btnShowNumbers.Pushed);    
}

void btnShowWhiteSpace_Click(object sender, EventArgs e) {
    SetShowWhiteSpace(!btnShowWhiteSpace.Pushed);    
}

/// <summary>
/// Expanding shows the three option buttons and sets the collapse tooltip; collapsing hides them
/// and sets the expand tooltip.
/// </summary>
void btnExpandCollapse_Click(object sender, EventArgs e) {
    if (IsCollapsed) {
        ExpandedChanged?.Invoke(this, EventArgs.Empty);
        btnExpandCollapse.Kind = ExpandedKind;
        btnExpandCollapse.ToolTip = ControlsSR.CollapseToolbarToolTip;
        btnWrap.Visible = btnShowNumbers.Visible = btnShowWhiteSpace.Visible = true;
    } else {
        ExpandedChanged?.Invoke(this, EventArgs.Empty);
        btnExpandCollapse.Kind = CollapsedKind;
        btnExpandCollapse.ToolTip = ControlsSR.ExpandToolbarToolTip;
        btnWrap.Visible = btnShowNumbers.Visible = btnShowWhiteSpace.Visible = false;
    }
}
#endregion

/// <summary>
/// Disposes the container built in InitializeComponent, including the menu items added to it.
/// </summary>
protected override void Dispose(bool disposing) {
    if (disposing && (components != null)) {
        components.Dispose();
    }
    base.Dispose(disposing);
}

#region Component Designer generated code


/// <summary> 
/// Required method for Designer support - do not modify 
/// the contents of this method with the code editor.
/// </summary>
private void InitializeComponent() {
    this.components = new System.ComponentModel.Container();
    this.barManager = new BitmapBarManager(this.components);
    this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
    this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
    this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
    this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
    this.editorPopupMenu = new DPopupMenu(this.components);
    this.buttonItemCopy = new DBarButtonItem();
    this.buttonItemSelectAll = new DBarButtonItem();
    this.barButtonItemWrap = new DBarCheckItem();
    this.barButtonItemShowNumbers = new DBarCheckItem();
    this.barButtonItemWhiteSpaces = new DBarCheckItem();
    this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
    this.btnWrap = new TransparentButton();
    this.btnShowNumbers = new TransparentButton();
    this.btnShowWhiteSpace = new TransparentButton();
    this.btnExpandCollapse = new TransparentButton();
    ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.editorPopupMenu)).BeginInit();
    this.tlpMain.SuspendLayout();
    this.SuspendLayout();
    // 
    // barManager
    // 
    this.barManager.AllowCustomization = false;
    this.barManager.AllowQuickCustomization = false;
    this.barManager.AllowShowToolbarsPopup = false;
    this.barManager.DockControls.Add(this.barDockControlTop);
    this.barManager.DockControls.Add(this.barDockControlLeft);
    this.barManager.DockControls.Add(this.barDockControlRight);
    this.barManager.DockControls.Add(this.barDockControlBottom);
    this.barManager.Form = this;
    this.barManager.MaxItemId = 0;
    // 
    // barDockControlTop
    // 
    this.barDockControlTop.CausesValidation = false;
    this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
    this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
    this.barDockControlTop.Manager = this.barManager;
    this.barDockControlTop.Size = new System.Drawing.Size(486, 0);
    // 
    // barDockControlLeft
    // 
    this.barDockControlLeft.CausesValidation = false;
    this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Bottom;
    this.barDockControlLeft.Location = new System.Drawing.Point(0, 251);
    this.barDockControlLeft.Manager = this.barManager;
    this.barDockControlLeft.Size = new System.Drawing.Size(486, 0);
    // 
    // barDockControlRight
    // 
    this.barDockControlRight.CausesValidation = false;
    this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Left;
    this.barDockControlRight.Location = new System.Drawing.Point(0, 0);
    this.barDockControlRight.Manager = this.barManager;
    this.barDockControlRight.Size = new System.Drawing.Size(0, 251);
    // 
    // barDockControlBottom
    // 
    this.barDockControlBottom.CausesValidation = false;
    this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Right;
    this.barDockControlBottom.Location = new System.Drawing.Point(486, 0);
    this.barDockControlBottom.Manager = this.barManager;
    this.barDockControlBottom.Size = new System.Drawing.Size(0, 251);
    // 
    // editorPopupMenu
    // 
    this.editorPopupMenu.Manager = this.barManager;
    this.editorPopupMenu.Name = "editorPopupMenu";
    // 
    // buttonItemCopy
    // 
    this.buttonItemCopy.Id = 1;
    this.buttonItemCopy.Name = "buttonItemCopy";
    this.buttonItemCopy.ItemClick += buttonItemCopy_ItemClick;
    // 
    // buttonItemSelectAll
    // 
    this.buttonItemSelectAll.Id = 2;
    this.buttonItemSelectAll.Name = "buttonItemSelectAll";
    this.buttonItemSelectAll.ItemClick += buttonItemSelectAll_ItemClick;
    // 
    // barButtonItemWrap
    // 
    this.barButtonItemWrap.Id = 3;
    this.barButtonItemWrap.Name = "barButtonItemWrap";
    this.barButtonItemWrap.ItemClick += barButtonItemWrap_ItemClick;
    // 
    // barButtonItemShowNumbers
    // 
    this.barButtonItemShowNumbers.Id = 4;
    this.barButtonItemShowNumbers.Name = "barButtonItemShowNumbers";
    this.barButtonItemShowNumbers.ItemClick += barButtonItemShowNumbers_ItemClick;
    // 
    // barButtonItemWhiteSpaces
    // 
    this.barButtonItemWhiteSpaces.Id = 5;
    this.barButtonItemWhiteSpaces.Name = "barButtonItemWhiteSpaces";
    this.barButtonItemWhiteSpaces.ItemClick += barButtonItemWhiteSpaces_ItemClick;
    // 
    // tlpMain
    // 
    this.tlpMain.ColumnCount = 4;
    this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
    this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
    this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
    this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 430F));
    this.tlpMain.Controls.Add(this.btnWrap, 0, 0);
    this.tlpMain.Controls.Add(this.btnShowNumbers, 1, 0);
    this.tlpMain.Controls.Add(this.btnShowWhiteSpace, 2, 0);
    this.tlpMain.Controls.Add(this.btnExpandCollapse, 3, 0);
    this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
    this.tlpMain.Location = new System.Drawing.Point(0, 0);
    this.tlpMain.Margin = new System.Windows.Forms.Padding(0);
    this.tlpMain.Name = "tlpMain";
    this.tlpMain.RowCount = 2;
    this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
    this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
    this.tlpMain.Size = new System.Drawing.Size(486, 251);
    this.tlpMain.TabIndex = 1;
    // 
    // btnWrap
    // 
    this.btnWrap.AllowFocus = false;
    this.btnWrap.Anchor = System.Windows.Forms.AnchorStyles.Left;
    this.btnWrap.AutoSize = true;
    this.btnWrap.ButtonType = CalcButtonType.Check;
    this.btnWrap.Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
    this.btnWrap.Location = new System.Drawing.Point(0, 0);
    this.btnWrap.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
    this.btnWrap.Name = "btnWrap";
    this.btnWrap.Pushed = false;
    this.btnWrap.Size = new System.Drawing.Size(16, 20);
    this.btnWrap.TabIndex = 0;
    this.btnWrap.TabStop = false;
    this.btnWrap.TextColor = Color.Empty;
    this.btnWrap.Transparent = true;
    this.btnWrap.Click += btnWrap_Click;
    // 
    // btnShowNumbers
    // 
    this.btnShowNumbers.AllowFocus = false;
    this.btnShowNumbers.Anchor = System.Windows.Forms.AnchorStyles.Left;
    this.btnShowNumbers.AutoSize = true;
    this.btnShowNumbers.ButtonType = CalcButtonType.Check;
    this.btnShowNumbers.Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
    this.btnShowNumbers.Location = new System.Drawing.Point(20, 0);
    this.btnShowNumbers.Margin = new System.Windows.Forms.Padding(4, 0, 0, 4);
    this.btnShowNumbers.Name = "btnShowNumbers";
    this.btnShowNumbers.Pushed = false;
    this.btnShowNumbers.Size = new System.Drawing.Size(16, 20);
    this.btnShowNumbers.TabIndex = 1;
    this.btnShowNumbers.TabStop = false;
    this.btnShowNumbers.TextColor = Color.Empty;
    this.btnShowNumbers.Transparent = true;
    this.btnShowNumbers.Click += btnShowNumbers_Click;
    // 
    // btnShowWhiteSpace
    // 
    this.btnShowWhiteSpace.AllowFocus = false;
    this.btnShowWhiteSpace.Anchor = System.Windows.Forms.AnchorStyles.Left;
    this.btnShowWhiteSpace.AutoSize = true;
    this.btnShowWhiteSpace.ButtonType = CalcButtonType.Check;
    this.btnShowWhiteSpace.Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
    this.btnShowWhiteSpace.Location = new System.Drawing.Point(40, 0);
    this.btnShowWhiteSpace.Margin = new System.Windows.Forms.Padding(4, 0, 0, 4);
    this.btnShowWhiteSpace.Name = "btnShowWhiteSpace";
    this.btnShowWhiteSpace.Pushed = false;
    this.btnShowWhiteSpace.Size = new System.Drawing.Size(16, 20);
    this.btnShowWhiteSpace.TabIndex = 2;
    this.btnShowWhiteSpace.TabStop = false;
    this.btnShowWhiteSpace.TextColor = Color.Empty;
    this.btnShowWhiteSpace.Transparent = true;
    this.btnShowWhiteSpace.Click += btnShowWhiteSpace_Click;
    // 
    // btnExpandCollapse
    // 
    this.btnExpandCollapse.AllowFocus = false;
    this.btnExpandCollapse.Anchor = System.Windows.Forms.AnchorStyles.Right;
    this.btnExpandCollapse.AutoSize = true;
    this.btnExpandCollapse.ButtonType = CalcButtonType.Check;
    this.btnExpandCollapse.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
    this.btnExpandCollapse.Kind = ExpandedKind;
    this.btnExpandCollapse.Location = new System.Drawing.Point(466, 1);
    this.btnExpandCollapse.Margin = new System.Windows.Forms.Padding(0);
    this.btnExpandCollapse.Name = "btnExpandCollapse";
    this.btnExpandCollapse.Pushed = false;
    this.btnExpandCollapse.Size = new System.Drawing.Size(20, 22);
    this.btnExpandCollapse.TabIndex = 3;
    this.btnExpandCollapse.TabStop = false;
    this.btnExpandCollapse.TextColor = Color.Empty;
    this.btnExpandCollapse.Transparent = true;
    this.btnExpandCollapse.Click += btnExpandCollapse_Click;
    // 
    // InvalidObjectSqlViewer
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.tlpMain);
    this.Controls.Add(this.barDockControlRight);
    this.Controls.Add(this.barDockControlBottom);
    this.Controls.Add(this.barDockControlLeft);
    this.Controls.Add(this.barDockControlTop);
    this.Name = "InvalidObjectSqlViewer";
    this.Size = new System.Drawing.Size(486, 251);
    ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.editorPopupMenu)).EndInit();
    this.tlpMain.ResumeLayout(false);
    this.tlpMain.PerformLayout();
    this.ResumeLayout(false);
    this.PerformLayout();
}


#endregion
}
}
