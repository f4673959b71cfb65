/*
 * Adapts the schema comparison view and its option controller to MySQL. The view hides owner
 * columns and offers HTML, Excel, XML and XML-for-Excel reports. While it produces an object's DDL
 * it temporarily changes two options on the comparison's own option group, and after an editor
 * opens it lists the synchronization warnings in the error list. The option controller ties
 * dependent ignore options to their parent, makes the temporal options depend on support in both
 * servers, and turns children on when their parent is turned on.
 */
namespace Devart.SytaTor.Compare {
  using System;
  using System.Linq;
  using System.Windows.Forms;

  using DevExpress.XtraGrid.Columns;

  using Devart.SytaTor.Compare.Report;
  using Devart.SytaTor.DbObjects.MySql;
  using Devart.SytaTor.MySql;
  using Devart.Shell;
  using System.Collections;
  using System.Collections.Generic;
  using DevExpress.XtraGrid.Views.Grid;

  using DevExpress.Utils;
  using Devart.SytaTor.UI;

  public class MySqlSchemaComparisonControl : SchemaComparisonControl {
    public MySqlSchemaComparisonControl(IIocContainer container) : base(container) { }

    protected override bool ViewOwnerColumnVisible {
      get {
        return false;
      }
    }

    protected override ComparisonReportOptionGroup CreateComaprisonReportOptions() {
      ComparisonReportOptionGroup group = base.CreateComaprisonReportOptions();
      group.EnabledReports = ReportType.Html | ReportType.Excel | ReportType.Xml | ReportType.XmlExcel;
      return group;
    }

    protected override IReportRenderer CreateRenderer(ComparisonReportOptionGroup options) {
      switch (options.ReportType) {
        case ReportType.Html:
          // The HTML and XML renderers also take the current synchronization as a
          // SchemaSynchronization, and the HTML one also takes the container.
          return new SchemaComparisonHtmlReportRenderer(options, this.Comparison, (SchemaSynchronization)this.Synchronization, Container);
        case ReportType.Excel:
          return new MySqlSchemaComparisonXlsReportRenderer(options, this.Comparison);
        case ReportType.Xml:
          return new MySqlSchemaComparisonXmlReportRenderer(options, this.Comparison, (SchemaSynchronization)this.Synchronization);
        case ReportType.XmlExcel:
          return new MySqlSchemaComparisonXmlForExcelReportRenderer(options, this.Comparison);
      }

      return base.CreateRenderer(options);
    }

    protected override void SetupGridContent() {
      base.SetupGridContent();

      // Owner columns are also excluded from filtering, so no filter can target a hidden column.
      this.MainView.Columns["SourceOwner"].Visible = false;
      this.MainView.Columns["TargetOwner"].Visible = false;
      this.MainView.Columns["SourceOwner"].OptionsFilter.AllowFilter = false;
      this.MainView.Columns["TargetOwner"].OptionsFilter.AllowFilter = false;
    }

    protected override string GetDdlText(SchemaComparisonObject comparisonObject, bool isSource) {
      IOptionGroup optionsGroup = this.Comparison.Options;
      SchemaComparison comparison = this.Comparison;
      // Holds the option's value from before the call so the finally block can put it back.
      bool oldValue = false;

      if (optionsGroup.IsOptionSupported("AlwaysWriteRowFormat")) {
        oldValue = (bool)optionsGroup.GetValue("AlwaysWriteRowFormat");
        // Row format is written when either side is a scripts folder and left off between two
        // databases, for this DDL generation only.
        optionsGroup.SetValue("AlwaysWriteRowFormat", comparison.SourceProvider.Type == StorageTypes.MySqlScriptsFolder || comparison.TargetProvider.Type == StorageTypes.MySqlScriptsFolder);
      }

      if (optionsGroup.IsOptionSupported("CheckConstraintsOutlineSyntaxForce")) {
        // The option is forced on for the call, and the finally block sets it to false rather than
        // to a saved value, so after any call it reads false.
        optionsGroup.SetValue("CheckConstraintsOutlineSyntaxForce", true);
      }

      // The try/finally runs the restore even when base DDL generation throws. The options belong
      // to the comparison itself, so anything that reads them during the call sees the temporary
      // values.
      try {
        return base.GetDdlText(comparisonObject, isSource);
      } finally {
        if (optionsGroup.IsOptionSupported("AlwaysWriteRowFormat")) {
          optionsGroup.SetValue("AlwaysWriteRowFormat", oldValue);
        }

        if (optionsGroup.IsOptionSupported("CheckConstraintsOutlineSyntaxForce")) {
          optionsGroup.SetValue("CheckConstraintsOutlineSyntaxForce", false);
        }
      }
    }

    protected override void OnAfterOpeningEditor(IDocument document) {
      base.OnAfterOpeningEditor(document);

      // Nothing is reported when no document opened or there is no synchronization to take
      // warnings from.
      if (document == null || this.Synchronization == null)
        return;

      SchemaSynchronization syncParams = (SchemaSynchronization)this.Synchronization;
      // Warnings are rebuilt each time an editor opens, so the list reflects the synchronization's
      // current state.
      syncParams.RefreshWarnings();

      if (syncParams.Warnings != null && syncParams.Warnings.All.Any()) {
        foreach (WarningInfo warning in syncParams.Warnings.All)
          (document as IErrorProvider).AddError(warning.Category, warning.Description, document.Moniker, TextSpan.Empty);
        ServiceManager.ErrorList.Window.Show();
      }
    }
  }
}

namespace Devart.SytaTor.Compare {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Devart.SytaTor;
  using Devart.SytaTor.Compare;
  using Devart.SytaTor.MySql;
  using Devart.SytaTor.DbObjects.MySql;
  using Devart.Shell;

  class MySqlSchemaComparisonOptionGroupController : SchemaComparisonOptionGroupController {
    public override bool IsEnabled(object context, IOptionGroup group, string name) {
      IStorageComparison comparison = context as IStorageComparison;
      switch (name) {
        case "IgnoreSpatialIndexes":
        case "IgnoreFullTextIndexes":
          // The spatial and full-text index options can be changed only while indexes as a whole
          // are not ignored.
          return !(bool)group.GetValue("IgnoreIndexes");
        case "IgnoreForeignKeys":
        case "IgnoreAvgRowLength":
          return !(bool)group.GetValue("IgnoreTableEngine");
        case "IgnoreAppTimePeriods":
          // Both servers must report the property. With support on one side only, this option is
          // disabled, and so are its two children through the recursive checks below.
          return comparison != null
              && comparison.SourceProvider.ServerInformation.IsPropertySupported("SupportsApplicationTimePeriod")
              && comparison.TargetProvider.ServerInformation.IsPropertySupported("SupportsApplicationTimePeriod");
        case "IgnoreAppTimeColumns":
        case "IgnoreAppTimePeriodsName":
          // The recursive call lands on the IgnoreAppTimePeriods case, so a child is enabled only
          // when its parent is enabled and not set.
          return this.IsEnabled(context, group, "IgnoreAppTimePeriods")
              && !(bool)group.GetValue("IgnoreAppTimePeriods");
        case "IgnoreSystemVersion":
          return comparison != null
              && comparison.SourceProvider.ServerInformation.IsPropertySupported("SupportsSystemTimePeriod")
              && comparison.TargetProvider.ServerInformation.IsPropertySupported("SupportsSystemTimePeriod");
        case "IgnoreSystemVersionColumns":
          return this.IsEnabled(context, group, "IgnoreSystemVersion")
              && !(bool)group.GetValue("IgnoreSystemVersion");
      }

      return base.IsEnabled(context, group, name);
    }

    public override bool SetValue(object context, IOptionGroup group, string name, object newValue, IList<string> optionsToRefresh) {
      bool value = (bool)newValue;

      switch (name) {
        case "IgnoreIndexes":
          // Setting a parent to true also sets its children to true. Setting it to false leaves
          // the children's values alone, but they are refreshed either way because their enabled
          // state follows the parent.
          if (value) {
            group.SetValue("IgnoreSpatialIndexes", value);
            group.SetValue("IgnoreFullTextIndexes", value);
          }
          optionsToRefresh.Add("IgnoreSpatialIndexes");
          optionsToRefresh.Add("IgnoreFullTextIndexes");
          break;
        case "IgnoreAppTimePeriods":
          if (value) {
            group.SetValue("IgnoreAppTimePeriodsName", value);
            group.SetValue("IgnoreAppTimeColumns", value);
          }
          optionsToRefresh.Add("IgnoreAppTimePeriodsName");
          optionsToRefresh.Add("IgnoreAppTimeColumns");
          break;
        case "IgnoreSystemVersion":
          if (value) {
            group.SetValue("IgnoreSystemVersionColumns", value);
          }

          optionsToRefresh.Add("IgnoreSystemVersionColumns");
          break;
      }

      // The base controller stores the parent's own value after its children are updated.
      return base.SetValue(context, group, name, newValue, optionsToRefresh);
    }

    public override bool IsVisible(object context, IOptionGroup group, string name) {
      if (string.Equals(name, "SkipEmptyCharset", StringComparison.Ordinal)
        || string.Equals(name, "IgnoreObjectNamesInDefinitions", StringComparison.Ordinal)
        || string.Equals(name, "QuoteObjectNames", StringComparison.Ordinal)) {
        // These three options are hidden, matched by exact ordinal name.
        return false;
      }

      return base.IsVisible(context, group, name);
    }

    public override bool OnValueChanging(object context, IOptionGroup group, string name, object newValue, IList<string> optionsToRefresh) {
      // Every change is accepted without the base controller's check.
      return true;
    }
  }
}
