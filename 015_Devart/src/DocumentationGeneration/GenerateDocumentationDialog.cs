/*
 * Shows a dialog for choosing a documentation output format (HTML, PDF or Markdown) and editing
 * that format's options. Each format button carries a binding in its Tag that pairs a format with
 * its tab page. Selecting a format stores it, pushes it to the presenter, checks the matching
 * button, shows the matching tab and raises SelectedFormatChanged. SetPresenter must run before
 * the dialog is shown or a format is set, because the setter, OnShown and the click handlers all
 * use the presenter.
 */
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Utils;
using Devart.Shell.Common;
using Devart.Shell.Controls;
using Devart.Windows.Forms.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DocumenterUI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static Devart.SytaTor.DocumenterRes;

namespace DocumentationGeneration
{
    class GenerateDocumentationDialog : SizeableDialog
    {
        public GenerateDocumentationDialog()
        {
            // LocalizeComponent must run after InitializeComponent, since it overwrites the
            // designer's captions with resource strings.
            InitializeComponent();
            LocalizeComponent();

            btnHtml.LargeGlyph = XamlImage.Load(
                    Devart.SytaTor.Resources.FileTypesLarge.Html_32, 32, 32, true);
            btnPdf.LargeGlyph = XamlImage.Load(
                    Devart.SytaTor.Resources.FileTypesLarge.Pdf_32, 32, 32, true);
            btnMarkdown.LargeGlyph = XamlImage.Load(
                    Devart.SytaTor.Resources.FileTypesLarge.Markdown_32x, 32, 32, true);

            btnSaveAsCommandLine.ImageList = Devart.Shell.ServiceManager.Images.ImageList;
            btnSaveAsCommandLine.ImageIndex = Devart.Shell.ServiceManager.Images
                .GetImageIndex(1);
            // FormatPageBinding is a struct, so Tag holds a boxed copy. Both setters must
            // therefore be called before the value is assigned to Tag.
            var binding = new FormatPageBinding();
            binding.SetFormat(Devart.SytaTor.Documenter.FileFormat.Html);
            binding.SetTabPage(pageHtml);
            btnHtml.Tag = binding;
            binding = new FormatPageBinding();
            binding.SetFormat(Devart.SytaTor.Documenter.FileFormat.Pdf);
            binding.SetTabPage(pagePdf);
            btnPdf.Tag = binding;
            binding = new FormatPageBinding();
            binding.SetFormat(Devart.SytaTor.Documenter.FileFormat.Markdown);
            binding.SetTabPage(pageMarkdown);
            btnMarkdown.Tag = binding;
            // UpdateFormatButtons walks this array, so any new format button must be added here as
            // well as given a binding.
            formatButtons = new[] { btnHtml, btnPdf, btnMarkdown };
            pagePdf.BackColor = pageHtml.BackColor = pageMarkdown.BackColor
                = Devart.Shell.ServiceManager.VisualStyle.GetColor(Devart.Shell
                .SkinColors.Primary);
        }

        protected override string HelpKeyword
        {
            get
            {
                return DbHelpKeywords.GenerateDocumentDocumenterForm;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Runs at show time rather than in the constructor because the presenter only exists
            // after SetPresenter. The button is hidden whenever the command reports it cannot
            // execute.
            btnSaveAsCommandLine.Visible = GetPresenter().GetCommandLineCommand().CanExecute(null);
        }

        public event EventHandler SelectedFormatChanged;
        private DocumenterViewModel presenter;
        public void SetPresenter(
            DocumenterViewModel value)
        {
            // Throws on a second call, so the option pages and format stay bound to a single
            // presenter.
            if (presenter != null)
            {
                throw new ArgumentException(
                    "Second initialization is not allowed.");
            }

            presenter = value;
            pdfOptions.Options = presenter.GetPdfOptions();
            htmlOptions.Options = presenter.GetHtmlOptions();
            markdownOptions.Options = presenter.GetMarkdownOptions();
            // If the presenter's format equals the field's default value, the setter's equality
            // guard skips syncing, and the buttons keep the designer state with HTML checked.
            SelectedFormat = presenter.SelectedFormat;
        }

        public DocumenterViewModel GetPresenter()
        {
            return presenter;
        }

        private Devart.SytaTor.Documenter.FileFormat selectedFormat;
        public Devart.SytaTor.Documenter.FileFormat SelectedFormat
        {
            get
            {
                return selectedFormat;
            }
            set
            {
                // The equality guard ends the mutual call with UpdateFormatButtons. For example,
                // with HTML selected, clicking PDF calls UpdateFormatButtons(Pdf), which sets
                // SelectedFormat to Pdf. That store calls UpdateFormatButtons(Pdf) again, whose
                // SelectedFormat assignment now matches and stops, so the event is raised once.
                if (selectedFormat != value)
                {
                    selectedFormat = value;
                    presenter.SelectedFormat = selectedFormat;
                    UpdateFormatButtons(selectedFormat);
                    SelectedFormatChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private void UpdateFormatButtons(Devart.SytaTor.Documenter.FileFormat format)
        {
            for (var i = 0; i < formatButtons.Length; i++)
            {
                var binding = (FormatPageBinding)formatButtons[i].Tag;
                // Checks exactly the button whose bound format matches, and unchecks the others.
                // This keeps the check-style buttons acting as a single choice.
                formatButtons[i].Down = binding.GetFormat() == format;
                if (formatButtons[i].Down)
                    tabControl.SelectedTab = binding.GetTabPage();
            }
            // Routes the format through the setter, so a change made from a button click also
            // reaches the presenter and listeners.
            SelectedFormat = format;
        }

        private void btnFormat_ItemClick(
            object sender,
            ItemClickEventArgs e)
        {
            // The handler is shared by all three format buttons. The clicked item's Tag binding
            // supplies the format.
            UpdateFormatButtons(((FormatPageBinding)((BarLargeButtonItem)e.Item).Tag)
                .GetFormat());
        }

        private void btnSaveAsCommandLine_Click(object sender, EventArgs e)
        {
            presenter.GetCommandLineCommand().Execute(null);
        }

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            // btnGenerate's designer DialogResult is OK. Resetting it to None when the apply
            // command cannot run keeps the modal dialog open.
            if (presenter.GetApplyCommand().CanExecute(null))
            {
                presenter.GetApplyCommand().Execute(null);
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.None;
            }
        }

        private BarLargeButtonItem[] formatButtons;
        protected override void Dispose(bool disposing)
        {
            // components owns the bar manager, so disposing it releases the bar resources.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private IContainer components;
        private MultilineTabControl tabControl;
        private TabPage pageHtml;
        private TabPage pagePdf;
        private TabPage pageMarkdown;
        private BarManager barManager;
        private Bar bar;
        private BarLargeButtonItem btnMarkdown;
        private BarLargeButtonItem btnHtml;
        private BarLargeButtonItem btnPdf;
        private StandaloneBarDockControl standaloneBarDockControl;
        private OutputViews.FormatOptionsPanel htmlOptions;
        private Documenter.Pdf.PdfOptionsPage pdfOptions;
        private OutputViews.FormatOptionsPanel markdownOptions;
        private TableLayoutPanel tlpButtons;
        private SimpleButton btnCancel;
        private AutoSizeSimpleButton btnGenerate;
        private AutoSizeSimpleButton btnSaveAsCommandLine;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BorderControl border;

        private void InitializeComponent()
        {
            components = new Container();
            this.tabControl = new MultilineTabControl();
            this.pageHtml = new System.Windows.Forms.TabPage();
            this.htmlOptions = new OutputViews.FormatOptionsPanel();
            this.pagePdf = new System.Windows.Forms.TabPage();
            this.pdfOptions = new Documenter.Pdf.PdfOptionsPage();
            this.pageMarkdown = new System.Windows.Forms.TabPage();
            this.markdownOptions = new OutputViews.FormatOptionsPanel();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.bar = new DevExpress.XtraBars.Bar();
            this.btnHtml = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnPdf = new DevExpress.XtraBars.BarLargeButtonItem();
            this.btnMarkdown = new DevExpress.XtraBars.BarLargeButtonItem();
            this.standaloneBarDockControl = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnGenerate = new Devart.Shell.Controls.AutoSizeSimpleButton();
            this.btnSaveAsCommandLine = new Devart.Shell.Controls.AutoSizeSimpleButton();
            this.border = new Devart.Shell.Controls.BorderControl();
            tabControl.SuspendLayout();
            pageHtml.SuspendLayout();
            pagePdf.SuspendLayout();
            pageMarkdown.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(barManager)).BeginInit();
            tlpButtons.SuspendLayout();
            border.SuspendLayout();
            SuspendLayout();
            // 
            // tabControl
            // 
            tabControl.Controls.Add(pageHtml);
            tabControl.Controls.Add(pagePdf);
            tabControl.Controls.Add(pageMarkdown);
            tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControl.Location = new System.Drawing.Point(1, 1);
            tabControl.Margin = new System.Windows.Forms.Padding(0);
            tabControl.Multiline = true;
            tabControl.Name = "tabControl";
            tabControl.Padding = new System.Drawing.Point(0, 0);
            tabControl.SelectedIndex = 0;
            tabControl.Size = new System.Drawing.Size(446, 213);
            tabControl.TabIndex = 3;
            // 
            // pageHtml
            // 
            pageHtml.Controls.Add(htmlOptions);
            pageHtml.Location = new System.Drawing.Point(4, 22);
            pageHtml.Name = "pageHtml";
            pageHtml.Padding = new System.Windows.Forms.Padding(8);
            pageHtml.Size = new System.Drawing.Size(438, 187);
            pageHtml.TabIndex = 0;
            pageHtml.Text = "HTML";
            // 
            // htmlOptions
            // 
            htmlOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            htmlOptions.Location = new System.Drawing.Point(16, 16);
            htmlOptions.Name = "htmlOptions";
            htmlOptions.Padding = new System.Windows.Forms.Padding(8);
            htmlOptions.ScaleControls = true;
            htmlOptions.Size = new System.Drawing.Size(406, 155);
            htmlOptions.TabIndex = 0;
            htmlOptions.UseCustomActiveControlTracking = false;
            // 
            // pagePdf
            // 
            pagePdf.Controls.Add(pdfOptions);
            pagePdf.Location = new System.Drawing.Point(4, 22);
            pagePdf.Name = "pagePdf";
            pagePdf.Padding = new System.Windows.Forms.Padding(8);
            pagePdf.Size = new System.Drawing.Size(192, 74);
            pagePdf.TabIndex = 1;
            pagePdf.Text = "PDF";
            // 
            // pdfOptions
            // 
            pdfOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            pdfOptions.Location = new System.Drawing.Point(8, 8);
            pdfOptions.Name = "pdfOptions";
            pdfOptions.Padding = new System.Windows.Forms.Padding(8);
            pdfOptions.ScaleControls = true;
            pdfOptions.Size = new System.Drawing.Size(176, 58);
            pdfOptions.TabIndex = 0;
            pdfOptions.UseCustomActiveControlTracking = false;
            // 
            // pageMarkdown
            // 
            pageMarkdown.Controls.Add(markdownOptions);
            pageMarkdown.Location = new System.Drawing.Point(4, 22);
            pageMarkdown.Name = "pageMarkdown";
            pageMarkdown.Padding = new System.Windows.Forms.Padding(8);
            pageMarkdown.Size = new System.Drawing.Size(192, 74);
            pageMarkdown.TabIndex = 2;
            pageMarkdown.Text = "Markdown";
            // 
            // markdownOptions
            // 
            markdownOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            markdownOptions.Location = new System.Drawing.Point(16, 16);
            markdownOptions.Name = "markdownOptions";
            markdownOptions.Padding = new System.Windows.Forms.Padding(8);
            markdownOptions.ScaleControls = true;
            markdownOptions.Size = new System.Drawing.Size(160, 42);
            markdownOptions.TabIndex = 0;
            markdownOptions.UseCustomActiveControlTracking = false;
            // 
            // barManager
            // 
            barManager.AllowCustomization = false;
            barManager.AllowQuickCustomization = false;
            barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar });
            barManager.DockControls.Add(standaloneBarDockControl);
            barManager.DockControls.Add(barDockControlBottom);
            barManager.DockControls.Add(barDockControlLeft);
            barManager.DockControls.Add(barDockControlRight);
            barManager.Form = this;
            barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { btnHtml, btnPdf, btnMarkdown });
            barManager.MaxItemId = 4;
            // 
            // bar
            // 
            bar.BarName = "Tools";
            bar.DockCol = 0;
            bar.DockRow = 0;
            bar.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            bar.FloatLocation = new System.Drawing.Point(513, 281);
            bar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(btnHtml),
            new DevExpress.XtraBars.LinkPersistInfo(btnPdf),
            new DevExpress.XtraBars.LinkPersistInfo(btnMarkdown) });
            bar.OptionsBar.AllowQuickCustomization = false;
            bar.OptionsBar.DisableClose = true;
            bar.OptionsBar.DisableCustomization = true;
            bar.OptionsBar.DrawBorder = false;
            bar.OptionsBar.DrawDragBorder = false;
            bar.OptionsBar.UseWholeRow = true;
            bar.StandaloneBarDockControl = standaloneBarDockControl;
            bar.Text = "Tools";
            // 
            // btnHtml
            // 
            btnHtml.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            btnHtml.Caption = "HTML";
            btnHtml.CaptionAlignment = DevExpress.XtraBars.BarItemCaptionAlignment.Right;
            btnHtml.Down = true;
            btnHtml.Id = 2;
            btnHtml.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            btnHtml.ItemAppearance.Normal.Options.UseFont = true;
            btnHtml.MinSize = new System.Drawing.Size(80, 0);
            btnHtml.Name = "btnHtml";
            btnHtml.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnFormat_ItemClick);
            // 
            // btnPdf
            // 
            btnPdf.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            btnPdf.Caption = "PDF";
            btnPdf.CaptionAlignment = DevExpress.XtraBars.BarItemCaptionAlignment.Right;
            btnPdf.Id = 3;
            btnPdf.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            btnPdf.ItemAppearance.Normal.Options.UseFont = true;
            btnPdf.MinSize = new System.Drawing.Size(80, 0);
            btnPdf.Name = "btnPdf";
            btnPdf.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnFormat_ItemClick);
            // 
            // btnMarkdown
            // 
            btnMarkdown.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            btnMarkdown.Caption = "Markdown";
            btnMarkdown.CaptionAlignment = DevExpress.XtraBars.BarItemCaptionAlignment.Right;
            btnMarkdown.Id = 4;
            btnMarkdown.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            btnMarkdown.ItemAppearance.Normal.Options.UseFont = true;
            btnMarkdown.MinSize = new System.Drawing.Size(80, 0);
            btnMarkdown.Name = "btnMarkdown";
            btnMarkdown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnFormat_ItemClick);
            // 
            // standaloneBarDockControl
            // 
            standaloneBarDockControl.AutoSize = true;
            standaloneBarDockControl.CausesValidation = false;
            standaloneBarDockControl.Dock = System.Windows.Forms.DockStyle.Top;
            standaloneBarDockControl.Location = new System.Drawing.Point(8, 0);
            standaloneBarDockControl.Manager = barManager;
            standaloneBarDockControl.Name = "standaloneBarDockControl";
            standaloneBarDockControl.Size = new System.Drawing.Size(448, 33);
            standaloneBarDockControl.Text = "standaloneBarDockControl1";
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(8, 283);
            barDockControlBottom.Manager = barManager;
            barDockControlBottom.Size = new System.Drawing.Size(448, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(8, 0);
            barDockControlLeft.Manager = barManager;
            barDockControlLeft.Size = new System.Drawing.Size(0, 283);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(456, 0);
            barDockControlRight.Manager = barManager;
            barDockControlRight.Size = new System.Drawing.Size(0, 283);
            // 
            // tlpButtons
            // 
            tlpButtons.AutoSize = true;
            tlpButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tlpButtons.ColumnCount = 4;
            tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpButtons.Controls.Add(btnCancel, 3, 1);
            tlpButtons.Controls.Add(btnGenerate, 2, 1);
            tlpButtons.Controls.Add(btnSaveAsCommandLine, 0, 1);
            tlpButtons.Controls.Add(border, 0, 0);
            tlpButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpButtons.Location = new System.Drawing.Point(8, 33);
            tlpButtons.Name = "tlpButtons";
            tlpButtons.RowCount = 2;
            tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpButtons.Size = new System.Drawing.Size(448, 250);
            tlpButtons.TabIndex = 9;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(373, 227);
            btnCancel.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "&Cancel";
            // 
            // btnGenerate
            // 
            btnGenerate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnGenerate.AutoSizeType = AutoSizeType.WidthOnly;
            btnGenerate.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnGenerate.Location = new System.Drawing.Point(290, 227);
            btnGenerate.Margin = new System.Windows.Forms.Padding(0);
            btnGenerate.Name = "btnGenerate";
            btnGenerate.Size = new System.Drawing.Size(75, 23);
            btnGenerate.TabIndex = 1;
            btnGenerate.Text = "&Generate";
            btnGenerate.Click += new System.EventHandler(btnGenerate_Click);
            // 
            // btnSaveAsCommandLine
            // 
            btnSaveAsCommandLine.AutoSizeType = AutoSizeType.None;
            btnSaveAsCommandLine.Location = new System.Drawing.Point(0, 227);
            btnSaveAsCommandLine.Margin = new System.Windows.Forms.Padding(0);
            btnSaveAsCommandLine.Name = "btnSaveAsCommandLine";
            btnSaveAsCommandLine.Size = new System.Drawing.Size(145, 23);
            btnSaveAsCommandLine.TabIndex = 7;
            btnSaveAsCommandLine.Text = "Save &Command Line...";
            btnSaveAsCommandLine.Click += new System.EventHandler(btnSaveAsCommandLine_Click);
            // 
            // border
            // 
            tlpButtons.SetColumnSpan(border, 4);
            border.Controls.Add(tabControl);
            border.Dock = System.Windows.Forms.DockStyle.Fill;
            border.Location = new System.Drawing.Point(0, 4);
            border.Margin = new System.Windows.Forms.Padding(0, 4, 0, 8);
            border.Name = "border";
            border.Padding = new System.Windows.Forms.Padding(1);
            border.ScaleControls = true;
            border.Size = new System.Drawing.Size(448, 215);
            border.TabIndex = 8;
            border.UseCustomActiveControlTracking = false;
            // 
            // GenerateDocumentationForm
            // 
            AcceptButton = btnGenerate;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(464, 291);
            Controls.Add(tlpButtons);
            Controls.Add(standaloneBarDockControl);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            MaximumSize = new System.Drawing.Size(1000, 330);
            MinimumSize = new System.Drawing.Size(480, 330);
            Name = "GenerateDocumentationForm";
            Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            Text = "Generate Documentation";
            tabControl.ResumeLayout(false);
            pageHtml.ResumeLayout(false);
            pagePdf.ResumeLayout(false);
            pageMarkdown.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(barManager)).EndInit();
            tlpButtons.ResumeLayout(false);
            border.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Overrides the designer's hard-coded texts with values from DocumenterRes, imported
        /// through using static.
        /// </summary>
        private void LocalizeComponent()
        {
            pageHtml.Text = GenerateDocumentationForm_pageHtml_Text;
            pagePdf.Text = GenerateDocumentationForm_pagePdf_Text;
            bar.Text = GenerateDocumentationForm_bar_Text;
            btnHtml.Caption = GenerateDocumentationForm_btnHtml_Caption;
            btnPdf.Caption = GenerateDocumentationForm_btnPdf_Caption;
            standaloneBarDockControl.Text = GenerateDocumentationForm_standaloneBarDockControl_Text;
            btnCancel.Text = GenerateDocumentationForm_btnCancel_Text;
            btnGenerate.Text = GenerateDocumentationForm_btnGenerate_Text;
            Text = GenerateDocumentationForm_this_Text;
            pageMarkdown.Text = GenerateDocumentationForm_pageMarkdown_Text;
            btnMarkdown.Caption = GenerateDocumentationForm_btnMarkdown_Caption;
            btnSaveAsCommandLine.Text = GenerateDocumentationForm_btnSaveAsCommandLine_Text;
        }

        private class MultilineTabControl : TabControl
        {
            public MultilineTabControl()
            {
                // DesignMode is checked so the designer keeps its own handling. At run time, tabs
                // wrap onto several rows.
                if (!DesignMode)
                    Multiline = true;
            }

            protected override void WndProc(ref Message m)
            {
                // Outside design mode, this message is answered with a result of 1 instead of the
                // base handling. All other messages pass through unchanged.
                if (m.Msg == 4904 && !DesignMode)
                    m.Result = new IntPtr(1);
                else
                    base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Pairs one output format with the tab page that holds its options. It is read back from a
        /// button's Tag by unboxing, which yields a copy.
        /// </summary>
        private struct FormatPageBinding
        {
            private Devart.SytaTor.Documenter.FileFormat format;

            public Devart.SytaTor.Documenter.FileFormat GetFormat()
            {
                return format;
            }

            public void SetFormat(Devart.SytaTor.Documenter.FileFormat value)
            {
                format = value;
            }

            private TabPage tabPage;

            public TabPage GetTabPage()
            {
                return tabPage;
            }

            public void SetTabPage(TabPage value)
            {
                tabPage = value;
            }
        }
    }
}
