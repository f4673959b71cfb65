/*
 * Shows, in a tool window, a read-only code editor with the script preview of the active document.
 * It listens for window activation, and when the active document implements IScriptPreviewProvider
 * it subscribes to that provider's UpdatePreview and loads its Preview text and caption. While the
 * control is not on screen it only sets m_update, and the editor's TextPainted handler later
 * reloads from the active document window. Editor sources are cached per provider key, so each is
 * created once. Context-menu commands toggle line numbers and word wrap and switch among three
 * fonts built from the Code font option. Text search is passed to the editor.
 */
using Devart.SytaTor;
using Devart.SytaTor.UI;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Devart.SytaTor.Controls
{
    internal class ScriptPreviewControl : ToolWindowControl, ITextSearchProvider
    {
        private ICodeEditor m_Editor;
        /// <summary>
        /// Created on first use. It maps a provider's Provider string to the editor source built
        /// for it, so switching between providers reuses sources instead of creating new ones.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, IDbEditorSource> m_sources;
        private IToolWindow m_previewViewerToolWindow;
        private IScriptPreviewProvider m_CurrentPreviewProvider;
        /// <summary>
        /// Set when a provider is assigned while the control is off screen. It tells
        /// Editor_TextPainted that the preview still has to be loaded.
        /// </summary>
        private bool m_update;
        /// <summary>
        /// The three fonts belong to this control and are disposed with it. Small and large are 0.8
        /// and 1.2 times the configured code font.
        /// </summary>
        private Font m_FontSmall;
        private Font m_Font;
        private Font m_FontLarge;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // AssignDocument(null) unsubscribes from the current provider's UpdatePreview,
                // clears the text and resets the caption.
                if (this.m_Editor.EditorSource != null)
                {
                    this.AssignDocument(null);
                }

                // TryGetService lets disposal continue when no window service is returned.
                IWindowService tryGetService = ServiceManager.TryGetService<IWindowService>();
                if (tryGetService != null)
                {
                    tryGetService.WindowActivated -= new WindowEventHandler(this.WindowService_WindowActivated);
                }
                this.m_FontSmall.TryDispose();
                this.m_Font.TryDispose();
                this.m_FontLarge.TryDispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The window is looked up lazily and kept once found. While FindToolWindow returns null,
        /// the lookup is repeated on every access.
        /// </summary>
        private IToolWindow PreviewViewerToolWindow
        {
            get
            {
                if (this.m_previewViewerToolWindow == null)
                {
                    this.m_previewViewerToolWindow = ServiceManager.Windows.FindToolWindow(ToolWindows.ScriptPreview);

                }
                return this.m_previewViewerToolWindow;
            }
        }

        public ScriptPreviewControl()
        {
            InitializeComponent();

            this.m_Editor = (ICodeEditor)ServiceManager.TextEditors.CreateEditor(TextEditorType.Code, null);
            // Configures the editor as an embedded viewer: no gutter, outlining, line modifiers,
            // statement contours or border, and no editing.
            this.m_Editor.SetProperty("Inplaced", true);
            this.m_Editor.SetProperty("GutterVisible", false);
            this.m_Editor.SetProperty("AllowOutlining", false);
            this.m_Editor.SetProperty("DrawLineModifiers", false);
            this.m_Editor.SetProperty("DrawStatementContours", false);
            this.m_Editor.SetProperty("BorderVisible", false);
            this.m_Editor.ReadOnly = true;
            this.m_Editor.TextPainted += new EventHandler<TextPaintEventArgs>(this.Editor_TextPainted);

            (this.m_Editor as Control).Dock = DockStyle.Fill;
            Controls.Add((Control)m_Editor);

            ServiceManager.Windows.WindowActivated += new WindowEventHandler(this.WindowService_WindowActivated);
            // Runs the activation handler once for the window already active, so the preview is
            // filled at creation instead of on the next activation.
            this.WindowService_WindowActivated(ServiceManager.Windows.ActiveDocumentWindow);
            HelpKeyword = Utils.DbHelpKeywords.SchemaUpdateScriptWindow;
            this.InitializeViewer();
        }

        private void InitializeViewer()
        {
            this.InitializeFonts();
            this.m_Editor.SetProperty("PopupMenuId", "TextComparePopup");
            this.InitializeEvents();
        }

        private void InitializeEvents()
        {
            // The same pair of handlers serves all five commands; both branch on the command name.
            this.m_Editor.RegisterCommandHandlers("ShowLineNumbersLocal", "TextCompare", new CommandHandler(this.CommandHandler_Execute), new CommandHandler(this.CommandHandler_QueryStatus));
            this.m_Editor.RegisterCommandHandlers("WordWrapLocal", "TextCompare", new CommandHandler(this.CommandHandler_Execute), new CommandHandler(this.CommandHandler_QueryStatus));
            this.m_Editor.RegisterCommandHandlers("SmallFontLocal", "TextCompare", new CommandHandler(this.CommandHandler_Execute), new CommandHandler(this.CommandHandler_QueryStatus));
            this.m_Editor.RegisterCommandHandlers("MediumFontLocal", "TextCompare", new CommandHandler(this.CommandHandler_Execute), new CommandHandler(this.CommandHandler_QueryStatus));
            this.m_Editor.RegisterCommandHandlers("LargeFontLocal", "TextCompare", new CommandHandler(this.CommandHandler_Execute), new CommandHandler(this.CommandHandler_QueryStatus));
        }

        private void InitializeFonts()
        {
            // Reads the Code entry from the Text font and color options. For example, a 10 pt code
            // font gives 8 pt small and 12 pt large fonts with the same family and style.
            TextElement textElement = (TextElement)((SortedList<string, ColoredElement>)ServiceManager.Options.GetValue("Text", "FontColorsOptions"))["Code"];
            this.m_Font = new Font(textElement.FontName, textElement.FontSize, textElement.FontStyle);
            this.m_FontSmall = new Font(this.m_Font.FontFamily, (this.m_Font.Size * 0.8f), this.m_Font.Style);
            this.m_FontLarge = new Font(this.m_Font.FontFamily, (this.m_Font.Size * 1.2f), this.m_Font.Style);
        }

        private void CommandHandler_Execute(ICommand pCmd, ref CommandStatus StatusOption, object pvaIn)
        {
            this.ExecuteCommand(pCmd.Name);
            StatusOption = CommandStatus.Zero;
        }

        private void ExecuteCommand(string cmd)
        {
            switch (cmd)
            {
                case "ShowLineNumbersLocal":
                    // Toggles by reading the current boolean and writing its inverse.
                    this.m_Editor.SetProperty("ShowLineNumbers", !(bool)this.m_Editor.GetProperty("ShowLineNumbers"));
                    break;
                case "WordWrapLocal":
                    this.m_Editor.SetProperty("WordWrap", !(bool)this.m_Editor.GetProperty("WordWrap"));
                    break;
                case "SmallFontLocal":
                    this.m_Editor.SetProperty("Font", this.m_FontSmall);
                    break;
                case "MediumFontLocal":
                    this.m_Editor.SetProperty("Font", this.m_Font);
                    break;
                case "LargeFontLocal":
                    this.m_Editor.SetProperty("Font", this.m_FontLarge);
                    break;
            }
        }

        /// <summary>
        /// A command whose editor property is unsupported is disabled and hidden, and its Checked
        /// state is not read. The font checks use reference equality, so a font item is checked
        /// only while the editor holds the exact Font instance that ExecuteCommand gave it.
        /// </summary>
        private void CommandHandler_QueryStatus(ICommand theCommand, ref CommandStatus StatusOption, object pvaIn)
        {
            switch (theCommand.Name)
            {
                case "ShowLineNumbersLocal":
                    theCommand.Enabled = theCommand.Visible = this.m_Editor.IsPropertySupported("ShowLineNumbers");
                    if (!theCommand.Enabled)
                    {
                        break;
                    }
                    theCommand.Checked = (bool)this.m_Editor.GetProperty("ShowLineNumbers");
                    break;
                case "WordWrapLocal":
                    theCommand.Enabled = theCommand.Visible = this.m_Editor.IsPropertySupported("WordWrap");
                    if (!theCommand.Enabled)
                    {
                        break;
                    }
                    theCommand.Checked = (bool)this.m_Editor.GetProperty("WordWrap");
                    break;
                case "SmallFontLocal":
                    theCommand.Enabled = theCommand.Visible = this.m_Editor.IsPropertySupported("Font");
                    if (!theCommand.Enabled)
                    {
                        break;
                    }
                    theCommand.Checked = this.m_FontSmall == ((Font)this.m_Editor.GetProperty("Font"));
                    break;
                case "MediumFontLocal":
                    theCommand.Enabled = theCommand.Visible = this.m_Editor.IsPropertySupported("Font");
                    if (!theCommand.Enabled)
                    {
                        break;
                    }
                    theCommand.Checked = this.m_Font == ((Font)this.m_Editor.GetProperty("Font"));
                    break;
                case "LargeFontLocal":
                    theCommand.Enabled = theCommand.Visible = this.m_Editor.IsPropertySupported("Font");
                    if (!theCommand.Enabled)
                    {
                        break;
                    }
                    theCommand.Checked = this.m_FontLarge == ((Font)this.m_Editor.GetProperty("Font"));
                    break;
            }
            StatusOption = CommandStatus.Zero;
        }

        /// <summary>
        /// Activating a window that is not a document window, such as this tool window itself,
        /// re-assigns the current provider when it is also an IDocument. Otherwise the preview is
        /// cleared.
        /// </summary>
        private void WindowService_WindowActivated(IWindow window)
        {
            IDocumentWindow documentWindow = window as IDocumentWindow;
            if (documentWindow != null)
            {
                this.AssignDocument(documentWindow.Document);
            }
            else
            {
                this.AssignDocument(m_CurrentPreviewProvider as IDocument);
            }
        }

        /// <summary>
        /// The provider raises UpdatePreview with itself as the sender, so the preview is reloaded
        /// from it. A sender that is not an IDocument clears the preview.
        /// </summary>
        private void OnUpdatePreview(object sender, EventArgs e)
        {
            AssignDocument(sender as IDocument);
        }

        private void AssignDocument(IDocument document)
        {
            // Reference comparison. When the same provider is assigned again, its UpdatePreview
            // subscription is neither removed nor added a second time.
            bool needUpdateBinding = m_CurrentPreviewProvider != document;

            if (m_CurrentPreviewProvider != null && needUpdateBinding)
            {
                m_CurrentPreviewProvider.UpdatePreview -= new EventHandler(this.OnUpdatePreview);
            }

            this.m_CurrentPreviewProvider = document as IScriptPreviewProvider;
            string previewCaption = string.Empty;
            if (this.m_CurrentPreviewProvider != null)
            {
                if (needUpdateBinding)
                {
                    this.m_CurrentPreviewProvider.UpdatePreview += new EventHandler(this.OnUpdatePreview);
                }

                // Off screen, the subscription is kept but the text and caption are left as they
                // were. m_update makes the next TextPainted load them.
                if (!this.IsOnScreen)
                {
                    this.m_update = true;
                    return;
                }
                previewCaption = this.m_CurrentPreviewProvider.FullPreviewInfo;
                string previewInfo = this.m_CurrentPreviewProvider.PreviewInfo;

                if (m_sources == null)
                {
                    m_sources = new System.Collections.Generic.Dictionary<string, IDbEditorSource>();
                }

                // For a new provider key, the language service builds a source on the editor and
                // that source is cached. For a known key, the cached source is put back on the
                // editor before the text is set.
                if (!m_sources.TryGetValue(m_CurrentPreviewProvider.Provider, out var source))
                {
                    ILanguageService service = ServiceManager.GetService<ILanguageService>();
                    service.CreateEditorSource(m_Editor);
                    m_sources.Add(m_CurrentPreviewProvider.Provider, (IDbEditorSource)m_Editor.EditorSource);
                }
                else
                {
                    m_Editor.EditorSource = (Devart.Shell.LanguageService.IEditorSource)source;
                }

                m_Editor.Text = this.m_CurrentPreviewProvider.Preview;
            }
            else
            {
                this.m_Editor.Text = string.Empty;
            }
            // The default caption is used when there is no provider or its FullPreviewInfo is
            // empty.
            this.PreviewViewerToolWindow.Caption = (string.IsNullOrEmpty(previewCaption) ? CompareSR.SchemaComparisonPreviewWindow : previewCaption);
            this.m_update = false;
        }

        /// <summary>
        /// Works only while m_update is set. It reloads from the active document window rather than
        /// from the saved provider. m_update stays set, so the reload is retried on later paints,
        /// when there is no active document window or the control is still off screen. Exceptions
        /// are passed to HandleException instead of leaving the paint event.
        /// </summary>
        private void Editor_TextPainted(object sender, TextPaintEventArgs e)
        {
            if (this.m_update)
            {
                try
                {
                    IDocumentWindow activeDocumentWindow = ServiceManager.Windows.ActiveDocumentWindow;
                    if (activeDocumentWindow != null)
                    {
                        this.AssignDocument(activeDocumentWindow.Document);
                    }
                }
                catch (Exception ex)
                {
                    ServiceManager.HandleException(this, ex);
                }
            }
        }

        #region ITextSearchProvider Members

        /// <summary>
        /// Returns 0 when the editor has no search target.
        /// </summary>
        public int ItemCount
        {
            get
            {
                if (this.SearchTarget == null)
                {
                    return 0;
                }
                return this.SearchTarget.ItemCount;
            }
        }

        /// <summary>
        /// The editor is cast to ITextSearchProvider, so both properties pass search through to the
        /// editor.
        /// </summary>
        public ITextSearchProvider NextTarget
        {
            get
            {
                return ((ITextSearchProvider)m_Editor).NextTarget;
            }
        }

        public ITextSearchProvider SearchTarget
        {
            get
            {
                return ((ITextSearchProvider)m_Editor).SearchTarget;
            }
        }
        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "ScriptPreviewControl";
            components = new System.ComponentModel.Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
        #endregion
    }
}
