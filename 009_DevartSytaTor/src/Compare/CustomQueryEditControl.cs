/*
 * A WinForms control for editing a named SQL query used in data comparison, with a name box above
 * a code editor hosted in a panel. After construction, Initialize must be called: it builds the
 * layout and the popup menu, then creates the code editor and fills the name and script from the
 * comparison object's source or target table. When that table is not already a custom query, the
 * script is a generated SELECT over the compared columns. Edits to either box raise QueryChanged,
 * and the Query property turns the current name and script into a DbCustomQuery. SetEditorEnable
 * switches read-only mode and restores the last text entered while the control was editable.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using System.Linq;

using Devart.Shell;
using Devart.SytaTor.Compare.CustomQuery;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraBars;
using Devart.Shell.Controls;
using Devart.SytaTor.DbObjects;
using Devart.Shell.UI.XtraBars;
using Devart.Shell.UI.Forms;

using DevExpress.XtraBars;

namespace Devart.SytaTor.Compare
{
    /// <summary>
    /// Represents the edit control for specified custom qeury used while compare process.
    /// </summary>
    public class CustomQueryEditControl : ScalableControl
    {
        #region Data members
        /// <summary>
        /// Used only by the Query property, which resolves DbCustomQuery from it.
        /// </summary>
        protected Devart.Shell.IIocContainer Container { get; private set; }

        DevExpress.XtraEditors.TextEdit tbQueryName;
        Panel pnQueryScript;
		ITextEditor tbQueryScript;
        protected IDataConnectionSupport connection;
        private ILanguageService langService;

        /// <summary>
        /// Resolved on the first Query read and reused on later reads; Clear drops it so the next
        /// read resolves a new one.
        /// </summary>
        DbCustomQuery query;

        PopupMenu pmQueryEditor;
        BarManager pmEditorManager;

        /// <summary>
        /// Updated only while the script editor is not read-only; SetEditorEnable(true) writes it
        /// back into the editor.
        /// </summary>
        string tbQueryScriptLastText;
        /// <summary>
        /// Updated only while the name box is enabled; SetEditorEnable(true) writes it back into
        /// the name box.
        /// </summary>
        string tbQueryNameLastText;

        /// <summary>
        /// {0} is the column list, each entry beginning with its own line break, and {1} is the
        /// table's full name.
        /// </summary>
        protected const string TableSelectTemplate = "SELECT{0}\r\nFROM\r\n  {1}";
        protected const string QueryDefaultName = "CUSTOM_QUERY";
        protected const string TableQueryNameTemplate = "QUERY_{0}";

        private TableLayoutPanel tlpLayout;
		private DevExpress.XtraEditors.LabelControl lbName;
        private IContainer components;
        #endregion Data members

        #region Events

        /// <summary>
        /// Raised for edits to both the name box and the script editor, with whichever of them
        /// changed as the sender.
        /// </summary>
        public event EventHandler QueryChanged;

        /// <summary>
        /// Raised when the Validate item of the script popup menu is clicked, passing that click's
        /// sender and arguments.
        /// </summary>
        public event ItemClickEventHandler Validate;
        #endregion Events

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <tt>CustomQueryEditControl</tt>.
        /// </summary>
        public CustomQueryEditControl(IIocContainer container)
        {
            // Only the component container is created here, because InitializePopupMenu adds to
            // it; the controls themselves are built in Initialize.
            Container = container;            
            components = new System.ComponentModel.Container();
        }
        #endregion Constructors

        /// <summary>
        /// Initializes editor to work with database connection, language service, comparison object.
        /// </summary>
        public void Initialize(IDataConnectionSupport connectionSupport, ILanguageService languageService, IComparisonObject comparisonObject, bool isSource)
        {
            langService = languageService;
            connection = connectionSupport;

            // Order matters: InitializeComponent creates pnQueryScript, which CreateTextEditor
            // adds the editor to. Members that touch tbQueryScript, such as QueryScript, fail
            // until InitializeComparisonObject has run.
            InitializeComponent();
            InitializeControls();
            InitializePopupMenu();

            InitializeComparisonObject(comparisonObject, isSource);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
                // The handlers are detached before the editor is disposed, so it no longer calls
                // back into this control.
                if (tbQueryScript != null)
                {
                    tbQueryScript.TextChanged -= OnTextEditorTextChanged;
                    tbQueryScript.MouseAction -= OnTextEditorMouseAction;
                    tbQueryScript.KeyUp -= OnTextEditorKeyUp;
                    ((IDisposable)tbQueryScript).Dispose();
                    tbQueryScript = null;
                }
				// This event belongs to the shared ServiceManager rather than to this control, so
				// the handler added in CreateTextEditor is removed here. Otherwise the handler
				// would still fire on this control after it has been disposed.
				ServiceManager.TextEditors.ActiveEditorChanged -= new EventHandler(OnActiveEditorChanged);
            }

            base.Dispose(disposing);
        }

        #region Public propeties
        /// <summary>
        /// Gets or sets query name.
        /// </summary>
        public string QueryName
        {
            get { return tbQueryName.Text; }
            set { tbQueryName.Text = value; }
        }

        /// <summary>
        /// Gets query control.
        /// </summary>
        public ITextEditor QueryControl
        {
            get { return tbQueryScript; }
        }

        /// <summary>
        /// Gets or sets query script.
        /// </summary>
        public string QueryScript
        {
            get { return tbQueryScript.Text; }
            set
            {
                // Skips the assignment when the editor already holds the same text.
                if (tbQueryScript.Text != value)
                {
                    tbQueryScript.Text = value;
                }
            }
        }

        /// <summary>
        /// Gets query.
        /// </summary>
        public IDbTable Query
        {
            get
            {
                // Returns null if either the name or the script is empty, so a named query with a
                // blank script yields nothing.
                if (string.IsNullOrEmpty(QueryName) || string.IsNullOrEmpty(QueryScript))
                {
                    return null;
                }

                if (query == null)
                {
                    query = Container.Resolve<DbCustomQuery>();
                }

                // The cached object is refreshed on every read, so a caller holding an earlier
                // reference sees the current name, connection and script.
                query.Name = QueryName;
                query.ConnectionSupport = connection;
                query.SourceText = QueryScript;

                return query;
            }
        }

        #endregion Public propeties

        #region Public methods
        /// <summary>
        /// Clears edit control content.
        /// </summary>
        public void Clear()
        {
            // Setting these runs the text-changed handlers, so while the controls are editable the
            // saved last texts become empty too.
            QueryName = string.Empty;
            QueryScript = string.Empty;
            query = null;
        }

        public void SetEditorEnable(Boolean enable)
        {
            tbQueryScript.ReadOnly = !enable;
            SetReadOnlyColor(tbQueryScript, enable);

            this.tbQueryName.Properties.ReadOnly = !enable;
            this.tbQueryName.Enabled = enable;

            // Only re-enabling restores the saved texts; disabling leaves the current contents in
            // place.
            if (enable)
            {
                tbQueryScript.Text = tbQueryScriptLastText;
                tbQueryName.Text = tbQueryNameLastText;
            }
        } 
        #endregion Public methods

        #region Private/protected methods
        private void InitializeComponent()
        {
            this.tbQueryName = new DevExpress.XtraEditors.TextEdit();
            this.pnQueryScript = new Panel();
            this.tlpLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lbName = new DevExpress.XtraEditors.LabelControl();            
            ((System.ComponentModel.ISupportInitialize)(this.tbQueryName.Properties)).BeginInit();
            this.tlpLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbQueryName
            // 
            this.tbQueryName.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)); 
            this.tbQueryName.Location = new System.Drawing.Point(39, 0);
            this.tbQueryName.Margin = new System.Windows.Forms.Padding(0);
            this.tbQueryName.Name = "tbQueryName";
            this.tbQueryName.Properties.MaxLength = 30;
            this.tbQueryName.Size = new System.Drawing.Size(92, 20);
            this.tbQueryName.TabIndex = 1;            
            this.tbQueryName.TextChanged += new EventHandler(OnQueryControlTextChanged);
            // 
            // pnQueryScript
            // 
            this.pnQueryScript.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.tlpLayout.SetColumnSpan(this.pnQueryScript, 2);
            this.pnQueryScript.Location = new System.Drawing.Point(0, 29);
            this.pnQueryScript.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.pnQueryScript.Name = "pnQueryScript";
            this.pnQueryScript.Size = new System.Drawing.Size(131, 132);
            this.pnQueryScript.TabIndex = 3;            
            // 
            // tlpLayout
            // 
            this.tlpLayout.ColumnCount = 2;
            this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLayout.Controls.Add(this.pnQueryScript, 0, 1);
            this.tlpLayout.Controls.Add(this.tbQueryName, 1, 0);
            this.tlpLayout.Controls.Add(this.lbName, 0, 0);
            this.tlpLayout.Dock = DockStyle.Fill;
            this.tlpLayout.Location = new System.Drawing.Point(0, 0);
            this.tlpLayout.Name = "tlpLayout";
            this.tlpLayout.RowCount = 2;
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpLayout.Size = new System.Drawing.Size(131, 161);
            this.tlpLayout.TabIndex = 4;
            // 
            // lbName
            // 
            this.lbName.Location = new System.Drawing.Point(4, 4);
            this.lbName.Margin = new System.Windows.Forms.Padding(4);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(31, 13);
            this.lbName.TabIndex = 2;
            this.lbName.Text = "&Name:";            
            // 
            // CustomQueryEditControl
            // 
            this.Controls.Add(this.tlpLayout);
            this.MinimumSize = new Size(100, 100);
            this.Name = "CustomQueryEditControl";
            this.Size = new System.Drawing.Size(131, 161);
            ((System.ComponentModel.ISupportInitialize)(this.tbQueryName.Properties)).EndInit();
            this.tlpLayout.ResumeLayout(false);
            this.tlpLayout.PerformLayout();
            this.ResumeLayout(false);
        }

        private void InitializeControls()
        {
			lbName.Text = CompareRes.CustomQueryEditControl_lbName_Text;
		}

        void OnTextEditorTextChanged(object sender, TextChangedEventArgs e)
        {
            // Text set while the editor is read-only is not recorded, so SetEditorEnable(true)
            // brings back the last editable text instead.
            if (!((ITextEditor)sender).ReadOnly)
            {
                tbQueryScriptLastText = ((ITextEditor)sender).Text;
            }

            // UpdateState reads this to decide whether to wipe the editor when it becomes active.
            hasUserDefined = !((ITextEditor)sender).IsEmpty;
            if (QueryChanged != null)
                QueryChanged((ITextEditor)sender, new EventArgs());
        }

        void OnTextEditorMouseAction(object sender, TextMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ShowQueryControlPopupMenu((ITextEditor)sender, Control.MousePosition);
            }
        }

        void OnTextEditorKeyUp(object sender, KeyEventArgs e)
        {
            // The context-menu key opens the menu at the caret, converted from text coordinates to
            // screen coordinates.
            if (e.KeyCode == Keys.Apps)
            {
                ITextEditor editor = (ITextEditor)sender;
                Point pos = editor.CaretPosition;
                ShowQueryControlPopupMenu(editor, editor.TextToScreen(pos.X, pos.Y));
            }
        }

        void OnQueryControlTextChanged(object sender, EventArgs args)
        {
            if (this.tbQueryName.Enabled)
            {
                tbQueryNameLastText = tbQueryName.Text;
            }
            if (QueryChanged != null)
                QueryChanged(sender, args);
        }

        void CutClick(object sender, ItemClickEventArgs e)
        {
            // Cut, Copy and Paste do nothing when the editor does not implement IClipboardUser.
            IClipboardUser user = QueryControl as IClipboardUser;
            if (user != null)
            {
                user.Cut();
            }
        }

        void CopyClick(object sender, ItemClickEventArgs e)
        {
            IClipboardUser user = QueryControl as IClipboardUser;
            if (user != null)
            {
                user.Copy();
            }
        }

        void PasteClick(object sender, ItemClickEventArgs e)
        {
            IClipboardUser user = QueryControl as IClipboardUser;
            if (user != null)
            {
                user.Paste();
            }
        }

        void ValidateClick(object sender, ItemClickEventArgs e)
        {
            if (Validate != null)
                Validate(sender, e);
        }

        void OnQueryEditPopupMenuPopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            IClipboardUser user = QueryControl as IClipboardUser;
            // The indexes depend on the AddItem order in InitializePopupMenu: 0 is Cut, 1 Copy, 2
            // Paste and 3 Validate. Validate is enabled only when the script is not empty.
            pmQueryEditor.ItemLinks[0].Item.Enabled = user != null && user.CanCut;
            pmQueryEditor.ItemLinks[1].Item.Enabled = user != null && user.CanCopy;
            pmQueryEditor.ItemLinks[2].Item.Enabled = user != null && user.CanPaste;
            pmQueryEditor.ItemLinks[3].Item.Enabled = !QueryControl.IsEmpty;
        }

        private void InitializePopupMenu()
        {
            pmEditorManager = new BitmapBarManager();
            pmEditorManager.AllowQuickCustomization = false;
            pmEditorManager.AllowCustomization = false;
            pmEditorManager.AllowShowToolbarsPopup = false;
            pmEditorManager.Form = this;
            // Matches the four items added below.
            pmEditorManager.MaxItemId = 4;            
            pmEditorManager.Images = ServiceManager.Images.ImageList;
            // The manager, the menu and each item go into components, so disposing the control
            // disposes them as well.
            components.Add(pmEditorManager);

            pmQueryEditor = new DPopupMenu(pmEditorManager);
            components.Add(pmQueryEditor);

            BarItem item = new DBarButtonItem(pmEditorManager, CompareSR.FilterForm_CutText, ServiceManager.Images.GetImageIndex((int)ServiceImage.Cut));
            item.ItemClick += new ItemClickEventHandler(CutClick);
            pmQueryEditor.AddItem(item);
            components.Add(item);

            item = new DBarButtonItem(pmEditorManager, CompareSR.FilterForm_CopyText, ServiceManager.Images.GetImageIndex((int)ServiceImage.Copy));
            item.ItemClick += new ItemClickEventHandler(CopyClick);
            pmQueryEditor.AddItem(item);
            components.Add(item);

            item = new DBarButtonItem(pmEditorManager, CompareSR.FilterForm_PasteText, ServiceManager.Images.GetImageIndex((int)ServiceImage.Paste));
            item.ItemClick += new ItemClickEventHandler(PasteClick);
            pmQueryEditor.AddItem(item);
            components.Add(item);

            item = new DBarButtonItem(pmEditorManager, CompareSR.FilterForm_Validate, ServiceManager.Images.GetImageIndex((int)ServiceImage.Validate));
            item.ItemClick += new ItemClickEventHandler(ValidateClick);
            pmQueryEditor.AddItem(item);
            components.Add(item);

            // Starts a new group, which separates Validate from the clipboard items.
            pmQueryEditor.ItemLinks[3].BeginGroup = true;

            pmQueryEditor.BeforePopup += new System.ComponentModel.CancelEventHandler(OnQueryEditPopupMenuPopup);
        }

        void SetReadOnlyColor(ITextEditor text, bool readOnly)
        {
			// Under the Visual Studio IDE type the background colour is left unchanged.
			if (ServiceManager.Shell.IdeType == IdeType.Visual_Studio)
			{
				return;
			}

            Color readOnlyColor = readOnly ? ServiceManager.VisualStyle.GetColor(SkinColors.ScriptWindowBackColor) : ServiceManager.VisualStyle.GetColor(SkinColors.EditorBackColor);
            text.SetProperty("BackColor", readOnlyColor);
        }


        void ShowQueryControlPopupMenu(ITextEditor editor, Point point)
        {            
            // Does nothing when the menu is already open, so a repeated right-click or key press
            // does not reopen it.
            if (!pmQueryEditor.Opened)
            {
                pmQueryEditor.ShowPopup(point);
            }
        }

        private ITextEditor CreateTextEditor()
        {            
            // The editor is configured through named properties: no gutter, outlining or
            // splitting, with both scroll bars and a border.
            ICodeEditor editor = (ICodeEditor) ServiceManager.TextEditors.CreateEditor(TextEditorType.CodeEditor, null);

            editor.SetProperty("PopupMenuId", null);
            editor.SetProperty("GutterVisible", false);
            editor.SetProperty("AllowOutlining", false);
            editor.SetProperty("DrawLineModifiers", false);
            editor.SetProperty("DrawStatementContours", false);
            editor.SetProperty("ScrollBars", System.Windows.Forms.ScrollBars.Both);
            editor.SetProperty("Inplaced", true);
            editor.SetProperty("BorderVisible", true);
            editor.SetProperty("AllowSplitHorz", false);
            editor.SetProperty("AllowSplitVert", false);

            // The language service is optional; without one the editor gets no editor source.
            if (langService != null)
            {
                langService.CreateEditorSource(editor);
            }

            editor.TextChanged += new EventHandler<TextChangedEventArgs>(this.OnTextEditorTextChanged);
            editor.MouseAction += new EventHandler<TextMouseEventArgs>(this.OnTextEditorMouseAction);
            editor.KeyUp += new KeyEventHandler(OnTextEditorKeyUp);

	        // This subscribes to a shared service event and is removed again in Dispose.
	        ServiceManager.TextEditors.ActiveEditorChanged += new EventHandler(OnActiveEditorChanged);	
            
            ((Control)editor).Dock = DockStyle.Fill;
            // Requires pnQueryScript, which is created in InitializeComponent.
            pnQueryScript.Controls.Add((Control)editor);

            return editor;            
        }

        void OnActiveEditorChanged(object sender, EventArgs e)
        {
            // Reacts only when the editor that became active is this control's script editor.
            if (ServiceManager.TextEditors.ActiveEditor == this.tbQueryScript)
            {
                UpdateState();
            }
        }

        void UpdateState()
        {
            if (!clearActiveEditorOnReadonly)
            {
                return;
            }

            // If the editor was empty after its last change, any leftover text and all markers are
            // removed.
            if (!hasUserDefined)
            {
                tbQueryScript.Text = string.Empty;
                tbQueryScript.Markers.RemoveAll();
            }
        }

        private void InitializeComparisonObject(IComparisonObject value, bool isSource)
        {
            SuspendLayout();

            // The editor must exist before SetComparisonObject runs, because assigning QueryScript
            // writes into it.
            tbQueryScript = CreateTextEditor();
            SetComparisonObject(value as DataComparisonObject, isSource);

            ResumeLayout(false);
            PerformLayout();
        }

        private void SetComparisonObject(DataComparisonObject comparisonObject, bool isSource)
        {           
            // A null comparison object, one that is not a DataComparisonObject, or a null side all
            // lead to the default name with the script left untouched.
            IDbTable table = (comparisonObject == null) ? null : (isSource) ? comparisonObject.Source : comparisonObject.Target;

            if (table == null)
            {
                QueryName = QueryDefaultName;
                return;
            }

            // This value is replaced a few lines below.
            QueryName = table.Name;                        
            DbCustomQuery customQuery = table as DbCustomQuery;
            
            QueryName = customQuery != null ? customQuery.Name : string.Format(TableQueryNameTemplate, table.Name); 
            // For example, a plain table T on the source side gets the name QUERY_T and a SELECT
            // built from each compared column's SourceName.
            QueryScript = customQuery != null ? customQuery.SourceText : GetTableSelectScript(table, comparisonObject.GetColumnsToCompare(false).Select(c => isSource ? c.SourceName : c.TargetName).ToList());
        }


        protected virtual string GetTableSelectScript(IDbTable table, IList<string> columns)
        {
            StringBuilder columnNames = new StringBuilder();

            foreach (string column in columns)
            {
                // The comma goes after the indent and before the name. For ID and NAME on table
                // dbo.T the result is "SELECT\r\n  ID\r\n  ,NAME\r\nFROM\r\n  dbo.T"; with no
                // columns it is "SELECT\r\nFROM\r\n  dbo.T".
                columnNames.AppendFormat("\r\n  {1}{0}", column, columnNames.Length == 0 ? string.Empty : ",");
            }

            return string.Format(TableSelectTemplate, columnNames.ToString(), table.FullName);
        }

        #endregion Private methods

		/// <summary>
		/// While this is false, UpdateState does nothing.
		/// </summary>
		private bool clearActiveEditorOnReadonly = true;

		/// <summary>
		/// Indicates of there are any user entered script in this editor control
		/// </summary>
		private bool hasUserDefined;
    }
}
