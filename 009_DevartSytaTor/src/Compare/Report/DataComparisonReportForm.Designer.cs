using Devart.SytaTor.Compare.Report;
using Devart.SytaTor.Compare.UI;
using Devart.SytaTor.Compare.UI.ReportOptions;

using Devart.SytaTor.Resources;

namespace Devart.SytaTor.Compare.Report
{
  partial class DataComparisonReportForm
  {
    private System.ComponentModel.IContainer components = null;


    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null)) {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      tlpButtons = new System.Windows.Forms.TableLayoutPanel();
      btnGenerate = new DevExpress.XtraEditors.SimpleButton();
      btSaveCommandLine = new DevExpress.XtraEditors.SimpleButton();
      btnCancel = new DevExpress.XtraEditors.SimpleButton();
      tlpMain = new System.Windows.Forms.TableLayoutPanel();
      panelControl = new DevExpress.XtraEditors.PanelControl();
      tabControl = new DevExpress.XtraTab.XtraTabControl();
      pageHTML = new DevExpress.XtraTab.XtraTabPage();
      htmlReportOptionsPage = new HtmlReportOptionsPage();
      pageCSV = new DevExpress.XtraTab.XtraTabPage();
      csvReportOptionsPage = new DataCsvReportOptionsPage();
      pageExcel = new DevExpress.XtraTab.XtraTabPage();
      excelReportOptionsPage = new ExcelReportOptionsPage();
      standaloneBarDockControl = new DevExpress.XtraBars.StandaloneBarDockControl();
      barManager = new Devart.Shell.UI.XtraBars.BitmapBarManager(components);
      bar = new Devart.Windows.Forms.XtraBars.DBar();
      btnTypeCsv = new Devart.Windows.Forms.XtraBars.DBarLargeButtonItem();
      btnTypeExcel = new Devart.Windows.Forms.XtraBars.DBarLargeButtonItem();
      btnTypeHtml = new Devart.Windows.Forms.XtraBars.DBarLargeButtonItem();
      barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      tlpButtons.SuspendLayout();
      tlpMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(panelControl)).BeginInit();
      panelControl.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(tabControl)).BeginInit();
      tabControl.SuspendLayout();
      pageHTML.SuspendLayout();
      pageCSV.SuspendLayout();
      pageExcel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(barManager)).BeginInit();
      SuspendLayout();
      // 
      // tlpButtons
      // 
      tlpButtons.ColumnCount = 3;
      tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tlpButtons.Controls.Add(btSaveCommandLine, 0, 0);
      tlpButtons.Controls.Add(btnGenerate, 1, 0);
      tlpButtons.Controls.Add(btnCancel, 2, 0);
      tlpButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      tlpButtons.Location = new System.Drawing.Point(8, 430);
      tlpButtons.Margin = new System.Windows.Forms.Padding(8);
      tlpButtons.Name = "tlpButtons";
      tlpButtons.RowCount = 1;
      tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tlpButtons.Size = new System.Drawing.Size(448, 23);
      tlpButtons.TabIndex = 9;
      // 
      // btSaveCommandLine
      // 
      btSaveCommandLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
      btSaveCommandLine.AutoSize = true;
      btSaveCommandLine.Margin = new System.Windows.Forms.Padding(0);
      btSaveCommandLine.Name = "btSaveCommandLine";
      btSaveCommandLine.TabIndex = 2;
      btSaveCommandLine.Text = "Save Command &Line...";
      btSaveCommandLine.Name = "btSaveCommandLine";
      btSaveCommandLine.Click += BtSaveCommandLine_Click;
      // 
      // btnGenerate
      // 
      btnGenerate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      btnGenerate.DialogResult = System.Windows.Forms.DialogResult.OK;
      btnGenerate.Location = new System.Drawing.Point(294, 0);
      btnGenerate.Margin = new System.Windows.Forms.Padding(0);
      btnGenerate.Name = "btnGenerate";
      btnGenerate.Size = new System.Drawing.Size(75, 23);
      btnGenerate.TabIndex = 0;
      btnGenerate.Text = "&Generate";
      // 
      // btnCancel
      // 
      btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
      btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      btnCancel.Location = new System.Drawing.Point(373, 0);
      btnCancel.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
      btnCancel.Name = "btnCancel";
      btnCancel.Size = new System.Drawing.Size(75, 23);
      btnCancel.TabIndex = 1;
      btnCancel.Text = "&Cancel";
      // 
      // tlpMain
      // 
      tlpMain.ColumnCount = 1;
      tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tlpMain.Controls.Add(panelControl, 0, 0);
      tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
      tlpMain.Location = new System.Drawing.Point(8, 8);
      tlpMain.Margin = new System.Windows.Forms.Padding(0);
      tlpMain.Name = "tlpMain";
      tlpMain.RowCount = 1;
      tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tlpMain.Size = new System.Drawing.Size(448, 422);
      tlpMain.TabIndex = 14;
      // 
      // panelControl
      // 
      panelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      panelControl.Controls.Add(tabControl);
      panelControl.Controls.Add(standaloneBarDockControl);
      panelControl.Dock = System.Windows.Forms.DockStyle.Fill;
      panelControl.Location = new System.Drawing.Point(0, 0);
      panelControl.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
      panelControl.Name = "panelControl";
      panelControl.Size = new System.Drawing.Size(448, 414);
      panelControl.TabIndex = 1;
      // 
      // tabControl
      // 
      tabControl.AppearancePage.PageClient.BackColor = System.Drawing.Color.FromArgb(128, 255, 255);
      tabControl.AppearancePage.PageClient.BackColor2 = System.Drawing.Color.FromArgb(255, 255, 128);
      tabControl.AppearancePage.PageClient.BorderColor = System.Drawing.Color.FromArgb(192, 192, 0);
      tabControl.AppearancePage.PageClient.Options.UseBackColor = true;
      tabControl.AppearancePage.PageClient.Options.UseBorderColor = true;
      tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      tabControl.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Top;
      tabControl.Location = new System.Drawing.Point(0, 33);
      tabControl.Margin = new System.Windows.Forms.Padding(0);
      tabControl.MultiLine = DevExpress.Utils.DefaultBoolean.False;
      tabControl.Name = "tabControl";
      tabControl.SelectedTabPage = pageHTML;
      tabControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
      tabControl.Size = new System.Drawing.Size(448, 381);
      tabControl.TabIndex = 4;
      tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
      pageCSV,
      pageExcel,
      pageHTML});
      // 
      // pageHTML
      // 
      pageHTML.Controls.Add(htmlReportOptionsPage);
      pageHTML.Name = "pageHTML";
      pageHTML.Padding = new System.Windows.Forms.Padding(8);
      pageHTML.Size = new System.Drawing.Size(442, 375);
      pageHTML.Text = "HTML";
      // 
      // htmlReportOptionsPage
      // 
      htmlReportOptionsPage.Dock = System.Windows.Forms.DockStyle.Fill;
      htmlReportOptionsPage.Font = new System.Drawing.Font("Tahoma", 8.25F);
      htmlReportOptionsPage.Location = new System.Drawing.Point(8, 8);
      htmlReportOptionsPage.Margin = new System.Windows.Forms.Padding(0);
      htmlReportOptionsPage.Name = "htmlReportOptionsPage";
      htmlReportOptionsPage.Size = new System.Drawing.Size(426, 359);
      htmlReportOptionsPage.TabIndex = 0;
      // 
      // pageCSV
      // 
      pageCSV.Controls.Add(csvReportOptionsPage);
      pageCSV.Margin = new System.Windows.Forms.Padding(0);
      pageCSV.Name = "pageCSV";
      pageCSV.Padding = new System.Windows.Forms.Padding(8);
      pageCSV.Size = new System.Drawing.Size(442, 375);
      pageCSV.Text = "CSV";
      // 
      // csvReportOptionsPage
      // 
      csvReportOptionsPage.Dock = System.Windows.Forms.DockStyle.Fill;
      csvReportOptionsPage.Font = new System.Drawing.Font("Tahoma", 8.25F);
      csvReportOptionsPage.Location = new System.Drawing.Point(8, 8);
      csvReportOptionsPage.Name = "csvReportOptionsPage";
      csvReportOptionsPage.Size = new System.Drawing.Size(426, 359);
      csvReportOptionsPage.TabIndex = 0;
      // 
      // pageExcel
      // 
      pageExcel.Controls.Add(excelReportOptionsPage);
      pageExcel.Name = "pageExcel";
      pageExcel.Padding = new System.Windows.Forms.Padding(8);
      pageExcel.Size = new System.Drawing.Size(442, 375);
      pageExcel.Text = "Excel";
      // 
      // excelReportOptionsPage
      // 
      excelReportOptionsPage.Dock = System.Windows.Forms.DockStyle.Fill;
      excelReportOptionsPage.Font = new System.Drawing.Font("Tahoma", 8.25F);
      excelReportOptionsPage.Location = new System.Drawing.Point(8, 8);
      excelReportOptionsPage.Name = "excelReportOptionsPage";
      excelReportOptionsPage.Size = new System.Drawing.Size(426, 359);
      excelReportOptionsPage.TabIndex = 0;
      // 
      // standaloneBarDockControl
      // 
      standaloneBarDockControl.AutoSize = true;
      standaloneBarDockControl.CausesValidation = false;
      standaloneBarDockControl.Dock = System.Windows.Forms.DockStyle.Top;
      standaloneBarDockControl.Location = new System.Drawing.Point(0, 0);
      standaloneBarDockControl.Name = "standaloneBarDockControl";
      standaloneBarDockControl.Size = new System.Drawing.Size(448, 33);
      // 
      // barManager
      // 
      barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar });
      barManager.DockControls.Add(barDockControlTop);
      barManager.DockControls.Add(barDockControlBottom);
      barManager.DockControls.Add(barDockControlLeft);
      barManager.DockControls.Add(barDockControlRight);
      barManager.DockControls.Add(standaloneBarDockControl);
      barManager.Form = this;
      barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
      btnTypeCsv,
      btnTypeHtml,
      btnTypeExcel});
      barManager.MaxItemId = 3;
      // 
      // bar
      // 
      bar.BarName = "Tools";
      bar.DockCol = 0;
      bar.DockRow = 0;
      bar.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
      bar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
      new DevExpress.XtraBars.LinkPersistInfo(btnTypeCsv),
      new DevExpress.XtraBars.LinkPersistInfo(btnTypeExcel),
      new DevExpress.XtraBars.LinkPersistInfo(btnTypeHtml)});
      bar.OptionsBar.AllowQuickCustomization = false;
      bar.OptionsBar.DisableClose = true;
      bar.OptionsBar.DisableCustomization = true;
      bar.OptionsBar.DrawDragBorder = false;
      bar.StandaloneBarDockControl = standaloneBarDockControl;
      bar.Text = "Tools";
      // 
      // btnTypeCsv
      // 
      btnTypeCsv.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      btnTypeCsv.Caption = "CSV";
      btnTypeCsv.CaptionAlignment = DevExpress.XtraBars.BarItemCaptionAlignment.Bottom;
      btnTypeCsv.Id = 0;
      btnTypeCsv.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      btnTypeCsv.ItemAppearance.Normal.Options.UseFont = true;
      btnTypeCsv.MinSize = new System.Drawing.Size(80, 0);
      btnTypeCsv.Name = "btnTypeCsv";
      btnTypeCsv.ItemClick += Button_ItemClick;
      // 
      // btnTypeExcel
      // 
      btnTypeExcel.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      btnTypeExcel.Caption = "Excel";
      btnTypeExcel.CaptionAlignment = DevExpress.XtraBars.BarItemCaptionAlignment.Bottom;
      btnTypeExcel.Id = 2;
      btnTypeExcel.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      btnTypeExcel.ItemAppearance.Normal.Options.UseFont = true;
      btnTypeExcel.MinSize = new System.Drawing.Size(80, 0);
      btnTypeExcel.Name = "btnTypeExcel";
      btnTypeExcel.ItemClick += Button_ItemClick;
      // 
      // btnTypeHtml
      // 
      btnTypeHtml.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
      btnTypeHtml.Caption = "HTML";
      btnTypeHtml.CaptionAlignment = DevExpress.XtraBars.BarItemCaptionAlignment.Bottom;
      btnTypeHtml.Id = 1;
      btnTypeHtml.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      btnTypeHtml.ItemAppearance.Normal.Options.UseFont = true;
      btnTypeHtml.MinSize = new System.Drawing.Size(80, 0);
      btnTypeHtml.Name = "btnTypeHtml";
      btnTypeHtml.ItemClick += Button_ItemClick;
      // 
      // barDockControlTop
      // 
      barDockControlTop.CausesValidation = false;
      barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
      barDockControlTop.Location = new System.Drawing.Point(8, 8);
      barDockControlTop.Size = new System.Drawing.Size(448, 0);
      // 
      // barDockControlBottom
      // 
      barDockControlBottom.CausesValidation = false;
      barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      barDockControlBottom.Location = new System.Drawing.Point(8, 453);
      barDockControlBottom.Size = new System.Drawing.Size(448, 0);
      // 
      // barDockControlLeft
      // 
      barDockControlLeft.CausesValidation = false;
      barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
      barDockControlLeft.Location = new System.Drawing.Point(8, 8);
      barDockControlLeft.Size = new System.Drawing.Size(0, 445);
      // 
      // barDockControlRight
      // 
      barDockControlRight.CausesValidation = false;
      barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
      barDockControlRight.Location = new System.Drawing.Point(456, 8);
      barDockControlRight.Size = new System.Drawing.Size(0, 445);
      // 
      // ComparisonReportForm
      // 
      AcceptButton = btnGenerate;
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      CancelButton = btnCancel;
      Controls.Add(tlpMain);
      Controls.Add(tlpButtons);
      Controls.Add(barDockControlLeft);
      Controls.Add(barDockControlRight);
      Controls.Add(barDockControlBottom);
      Controls.Add(barDockControlTop);
      MaximumSize = new System.Drawing.Size(1000, 530);
      MinimumSize = new System.Drawing.Size(450, 530);
      Name = "ComparisonReportForm";
      Padding = new System.Windows.Forms.Padding(8);
      Size = new System.Drawing.Size(450, 530);
      Text = "Comparison Report";
      tlpButtons.ResumeLayout(false);
      tlpMain.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(panelControl)).EndInit();
      panelControl.ResumeLayout(false);
      panelControl.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(tabControl)).EndInit();
      tabControl.ResumeLayout(false);
      pageHTML.ResumeLayout(false);
      pageCSV.ResumeLayout(false);
      pageExcel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(barManager)).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }
    #endregion

    private System.Windows.Forms.TableLayoutPanel tlpButtons;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private System.Windows.Forms.TableLayoutPanel tlpMain;
    private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl;
    private Devart.Shell.UI.XtraBars.BitmapBarManager barManager;
    private Devart.Windows.Forms.XtraBars.DBar bar;
    private Devart.Windows.Forms.XtraBars.DBarLargeButtonItem btnTypeCsv;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private Devart.Windows.Forms.XtraBars.DBarLargeButtonItem btnTypeHtml;
    private Devart.Windows.Forms.XtraBars.DBarLargeButtonItem btnTypeExcel;
    private DevExpress.XtraEditors.PanelControl panelControl;
    private DevExpress.XtraTab.XtraTabControl tabControl;
    private DevExpress.XtraTab.XtraTabPage pageCSV;
    private DevExpress.XtraTab.XtraTabPage pageHTML;
    private DevExpress.XtraTab.XtraTabPage pageExcel;
    private HtmlReportOptionsPage htmlReportOptionsPage;
    private DataCsvReportOptionsPage csvReportOptionsPage;
    private ExcelReportOptionsPage excelReportOptionsPage;
    private DevExpress.XtraEditors.SimpleButton btnGenerate;
    private DevExpress.XtraEditors.SimpleButton btSaveCommandLine;
  }
}
