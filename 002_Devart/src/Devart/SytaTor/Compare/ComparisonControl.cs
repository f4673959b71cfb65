/*
 * Adapts the data comparison view and its grid controller to MySQL. The view hides the owner
 * column, offers HTML, Excel and CSV reports and builds a MySQL renderer for each. When a
 * non-cloned cell's column has no large-object editor, the controller creates a date-time holder
 * that carries the target connection's text encoding and shows MySqlDateTime values as formatted
 * text.
 */
namespace Devart.SytaTor.Compare {
  using System;
  using System.Text;
  using System.Windows.Forms;

  using Devart.SytaTor.DbObjects.MySql;
  using Devart.SytaTor.UI;
  using Devart.SytaTor.Compare.UI.MySqlSupport;
  using DevExpress.XtraGrid.Columns;
  using DevExpress.XtraGrid.Views.Grid;
  using DevExpress.XtraEditors;
  using DevExpress.XtraEditors.Repository;
  using Devart.Data.MySql;
  using Devart.SytaTor.Utils;
  using Devart.SytaTor.Compare.Report;
  using Devart.SytaTor.Compare.UI.DataComparison;
  using Devart.Shell;
  using Devart.SytaTor.Interfaces.Data.Controls;

  internal class MySqlDataComparisonControl : DataComparisonControl {
    public MySqlDataComparisonControl(Devart.Shell.IIocContainer container) : base(container) { }

    protected override bool ShowOwnerColumn {
      get {
        return false;
      }
    }
    protected override ComparisonReportOptionGroup CreateComaprisonReportOptions() {
      ComparisonReportOptionGroup group = base.CreateComaprisonReportOptions();
      // Only these three report formats are offered; CreateRenderer has a MySQL renderer for each,
      // and any other type goes to the base.
      group.EnabledReports = ReportType.Html | ReportType.Excel | ReportType.Csv;
      return group;
    }

    protected override IReportRenderer CreateRenderer(ComparisonReportOptionGroup options) {
      switch (options.ReportType) {
        case ReportType.Html:
          // Each renderer gets the comparison plus a data serializer and a DML generator, resolved
          // from the container when the report is made.
          return new MySqlDataComparisonHtmlReportRenderer(options, this.Comparison, Container.Resolve<IDataSerializer>(), Container.Resolve<IDmlGenerator>());
        case ReportType.Excel:
          return new MySqlDataComparisonXlsReportRenderer(options, this.Comparison, Container.Resolve<IDataSerializer>(), Container.Resolve<IDmlGenerator>());
        case ReportType.Csv:
          return new MySqlDataComparisonCsvReportRenderer(options, this.Comparison, Container.Resolve<IDataSerializer>(), Container.Resolve<IDmlGenerator>());
      }

      return base.CreateRenderer(options);
    }
  }

  class MySqlCompareController : CompareController {
    public MySqlCompareController(
      Devart.Shell.IIocContainer container,
      ComparisonState state,
      Devart.SytaTor.Compare.UI.DataComparison.DataComparisonResultsControl grid,
      CompareGridControl gridControl,
      CompareGridView gridView,
      bool isEditorGrid = false)
      : base(container, state, grid, gridControl, gridView, isEditorGrid) {
    }

    protected override void SetupCustomEditor(GridColumn column, TableRecords table) {
      // The compared rows carry their columns' names, not their types, and no spatial editor (a repository item
      // factory) is in the build: spatial columns keep the default editor until both are.
      // IDbColumn gridColumn = table.Columns[column.FieldName];
      // if (gridColumn != null && MySqlColumnType.IsSpatialType(gridColumn.DataType.Name)) {
      //   column.ColumnEdit = (RepositoryItem)container.Resolve<IRepositoryItemFactory>().CreateRepositoryEditor(Devart.SytaTor.RepositoryEditorType.SpatialBinaryEdit);
      // }

      base.SetupCustomEditor(column, table);
    }

    protected override ILobData CustomCreateLob(bool isClone, GridColumn column) {
      // Clones are left to the base implementation; only a fresh holder is customised.
      if (!isClone) {
        var lobEdit = column.ColumnEdit as IRepositoryItemLobEdit;

        if (lobEdit == null) {
          var lob = new MySqlDateTimeLob();

          // Any null along the chain falls back to Encoding.Default: no selected object, no
          // connection support, no Encoding property, or a value that is not an Encoding.
          lob.Encoding = ((IDbObject)this.comparisonResultsControl.SelectedComparisonObject?.Target)?.ConnectionSupport?.GetProperty("Encoding") as Encoding ?? Encoding.Default;
          return lob;
        }

        // A column with a large-object editor supplies its own default holder.
        return lobEdit.DefaultLobData;
      } else {
          return base.CustomCreateLob(isClone, column);
      }
    }
  }
}

namespace Devart.SytaTor.Compare.UI.MySqlSupport {
  using System;
  using System.Text;
  using Devart.SytaTor;
  using Devart.Data.MySql;
  using Devart.SytaTor.Compare;
  using Devart.SytaTor.DbObjects.MySql;
  using Devart.SytaTor.Compare.UI;

  class MySqlDateTimeLob : Lob {
    /// <summary>
    /// The field is public and writable, so a change affects every later formatting call. Under
    /// .NET custom format rules the F specifiers drop trailing zero fraction digits, so a fraction
    /// of .250000 prints as .25.
    /// </summary>
    public static string DateTimeFormat = "yyyy-MM-dd' 'HH:mm:ss.FFFFFF";

    public MySqlDateTimeLob() : base(false) {
    }

    public override object GetFormattedValue(LobFormat format) {
      // The custom text applies only when the holder's initial value was a MySqlDateTime and the
      // requested format is textual; other values and binary formats use the base formatting.
      if (
        this.initialValueType != null
        && this.initialValueType == typeof(MySqlDateTime)
        && LobFormatDetector.IsText(format)) {
        return ((MySqlDateTime)content).ToString(DateTimeFormat);
      }

      return base.GetFormattedValue(format);
    }
  }
}
