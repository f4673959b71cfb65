/*
 * Shows a dialog where the user picks a report format (CSV, Excel or HTML) with checkable toolbar
 * buttons and edits that format's options on a tab page whose header is hidden. Each button's Tag
 * pairs its report type with its tab page. The constructor builds the layout, replaces captions
 * with resource strings, and then creates the presenter and binds each options page to its view
 * model. Every button click goes through UpdateButtonState, which keeps the buttons, the visible
 * tab and the view model's report type in step. Closing with any result other than Cancel
 * validates and applies the options, and saving the command line applies them too.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

using Devart.SytaTor.Compare;
using Devart.SytaTor.Resources;

using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Controls;
using Devart.Shell.UI.XtraBars;
using Devart.Windows.Forms.Drawing;

namespace Devart.SytaTor.Compare.Report
{
  /// <summary>
  /// Data Comparison Report dialog with tabs for report type selection.
  /// </summary>
  public partial class DataComparisonReportForm : SizeableDialog
  {
    /// <summary>
    /// Created in Initialize rather than at declaration. OnFormClosing and BtSaveCommandLine_Click
    /// dereference it, so Initialize must have run first.
    /// </summary>
    private DataComparisonReportPresenter reportPresenter;
    private readonly ComparisonDocument<DataComparisonObject> document;
    private readonly DataComparison comparison;
    private readonly ComparisonReportOptionGroup options;
    private readonly IIocContainer container;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataComparisonReportForm"/> class.
    /// </summary>
    /// <param name="container">The IoC container.</param>
    /// <param name="options">The report options.</param>
    /// <param name="document">The comparison document.</param>
    /// <param name="comparison">The data comparison.</param>
    public DataComparisonReportForm(IIocContainer container, ComparisonReportOptionGroup options,
        ComparisonDocument<DataComparisonObject> document, DataComparison comparison)
    {
      InitializeComponent();
      InitializeStrings();
      this.document = document;
      this.comparison = comparison;
      this.options = options;
      this.container = container;

      btSaveCommandLine.ImageOptions.Image = ServiceManager.Images.GetImage(1);

      btnTypeCsv.LargeGlyph = XamlImage.Load(FileTypesLarge.Csv_32, 32, 32);
      btnTypeExcel.LargeGlyph = XamlImage.Load(FileTypesLarge.Xls_32, 32, 32);
      btnTypeHtml.LargeGlyph = XamlImage.Load(FileTypesLarge.Html_32, 32, 32);

      // Tags must be set before Initialize runs. UpdateButtonState casts every bar manager item's
      // Tag to ReportButtonTag, and unboxing a null Tag would throw.
      btnTypeCsv.Tag = new ReportButtonTag { ReportType = ReportType.Csv, ReportTab = pageCSV };
      btnTypeExcel.Tag = new ReportButtonTag { ReportType = ReportType.Excel, ReportTab = pageExcel };
      btnTypeHtml.Tag = new ReportButtonTag { ReportType = ReportType.Html, ReportTab = pageHTML };

      Initialize(options);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // The size reached after the base load is kept as the minimum, and the height is pinned, so
      // the user can only widen the dialog. The size is saved and restored around turning AutoSize
      // off so that the layout does not change it.
      Size currentSize = Size;
      MinimumSize = new Size(Width, Height);
      MaximumSize = new Size(SystemInformation.MaxWindowTrackSize.Width, Height);
      AutoSize = false;
      Size = currentSize;
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);

      // Cancel skips validation, so the dialog can always be dismissed.
      if(DialogResult == DialogResult.Cancel)
        return;

      // Setting e.Cancel keeps the dialog open while the options are invalid, and nothing is
      // applied.
      if(!reportPresenter.Validate())
      {
        e.Cancel = true;
        return;
      }

      reportPresenter.ApplyChanges();
    }


    private void Initialize(ComparisonReportOptionGroup options)
    {
      reportPresenter = new DataComparisonReportPresenter(options);

      UpdateButtonState(reportPresenter.MainViewModel.ReportType);

      csvReportOptionsPage.Bind(reportPresenter.MainViewModel.CsvViewModel);
      excelReportOptionsPage.SetViewModel(reportPresenter.MainViewModel.ExcelViewModel);
      htmlReportOptionsPage.DataBind(reportPresenter.MainViewModel.HtmlViewModel);
    }

    private void UpdateButtonState(ReportType reportType)
    {
      // The cast throws if any bar manager item is not a BarLargeButtonItem.
      var buttons = barManager.Items.Cast<BarLargeButtonItem>().ToList();

      for(int i = 0; i < buttons.Count; i++)
      {
        var tag = (ReportButtonTag)buttons[i].Tag;
        // Only a button whose tag type equals the requested type stays pressed. For example, Excel
        // presses the Excel button, releases CSV and HTML, and selects pageExcel.
        buttons[i].Down = tag.ReportType == reportType;
        if(buttons[i].Down)
          tabControl.SelectedTabPage = tag.ReportTab;
      }
      // Writing the type after the loop keeps the view model in line with the selected tab. During
      // Initialize, this writes back the value just read.
      reportPresenter.MainViewModel.ReportType = reportType;
    }

    private void Button_ItemClick(object sender, ItemClickEventArgs e)
    {
      UpdateButtonState(((ReportButtonTag)e.Item.Tag).ReportType);
    }

    private void BtSaveCommandLine_Click(object sender, EventArgs e)
    {
      try
      {
        // The pages' current values are applied first, so the command-line editor receives the
        // options as they are shown.
        reportPresenter.ApplyChanges();
        var reportCommand = new ComparisonUI.DataCompareCommandLineEditor(container, this);
        reportCommand.ShowEditor(document, comparison, comparison.SourceProvider, comparison.TargetProvider, options);
      }
      catch(Exception exception)
      {
        ServiceManager.HandleException(this, exception);
      }
    }

    private void InitializeStrings()
    {
      btnCancel.Text = Devart.SytaTor.CompareRes.DataComparisonReportForm_btnCancel_Text;
      btSaveCommandLine.Text = Devart.SytaTor.CompareRes.DataComparisonReportForm_btSaveCommandLine_Text;
      btnGenerate.Text = Devart.SytaTor.CompareRes.DataComparisonReportForm_btnGenerate_Text;
      this.Text = Devart.SytaTor.CompareRes.DataComparisonReportForm_this_Text;
      bar.Text = Devart.SytaTor.CompareRes.DataComparisonReportForm_bar_Text;
      btnTypeCsv.Caption = Devart.SytaTor.CompareRes.DataComparisonReportForm_btnTypeCsv_Caption;
      btnTypeHtml.Caption = Devart.SytaTor.CompareRes.DataComparisonReportForm_btnTypeHtml_Caption;
      btnTypeExcel.Caption = Devart.SytaTor.CompareRes.DataComparisonReportForm_btnTypeExcel_Caption;
      pageCSV.Text = Devart.SytaTor.CompareRes.DataComparisonReportForm_pageCSV_Text;
      pageHTML.Text = Devart.SytaTor.CompareRes.DataComparisonReportForm_pageHTML_Text;
      pageExcel.Text = Devart.SytaTor.CompareRes.DataComparisonReportForm_pageExcel_Text;
    }

    /// <summary>
    /// This is a struct, so each Tag holds a boxed copy, and the casts unbox it.
    /// </summary>
    private struct ReportButtonTag
    {
      public ReportType ReportType { get; set; }

      public XtraTabPage ReportTab { get; set; }
    }
  }
}
