/*
 * Shows the tables paired for a schema comparison in a grid and lets the user inspect and edit
 * those pairs. Each grid row holds a SchemaComparisonObject and is filled by FillNewRow. Flags for
 * validity, auto mapping and full column mapping are derived from that object, and UpdateValidity
 * refreshes them after an edit. Loading, saving and comparer subscription are passed on to a
 * controller taken from the wizard's container in InitializeComponent. The object-name cell is
 * painted by DrawMappedSchemaObject, which shows the source name, a separator text and, when there
 * is room, the target's icon and name, highlighting the active filter's text. The columns cell is
 * bold while a table's columns are only partly mapped.
 */
using Devart.SytaTor.Controls;
using Devart.SytaTor.Wizards;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Controls;
using Devart.Shell.Wizards;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Devart.SytaTor.DbObjects;
using CompareAction = Devart.SytaTor.Compare.ComparisonState;

namespace Devart.SytaTor.Compare.Wizards
{
  /// <summary>
  /// Represents the schema comparison page where user manually maps source tables and target tables.
  /// </summary>
  /// <include file="DocTags.xml" path="DocTags/class[@name='SchemaComparisonTableMappingPage']/doc/*" />
  public class SchemaComparisonTableMappingPage : DatabaseComparisonMappingPage
  {
    /// <summary>
    /// Read-only editor for the columns cell; a double click or a button click on it starts column
    /// mapping.
    /// </summary>
    private SchemaComparisonRepositoryItemColumnsEdit columnsEditor;
    /// <summary>
    /// Resolved from the wizard's container; it performs this page's load, save and comparer
    /// subscription.
    /// </summary>
    private SchemaComparisonTableMappingPageController controller;
    /// <summary>
    /// Name of a hidden data column typed as IComparisonObject.
    /// </summary>
    public const string ColumnComparisonObject = "ColumnComparisonObject";
    private DataColumn columnColumnComparisonObject;
    /// <summary>
    /// Naming options with the schema prefix turned off. GetObjectFullName uses them when its
    /// searchPlainName argument is false, and null options otherwise.
    /// </summary>
    private static readonly SchemaSynchronizationOptionGroup FWideDbObjectOptionGroup;

    /// <summary>
    /// Initializes static members of the <see cref="SchemaComparisonTableMappingPage"/> type.
    /// </summary>
    static SchemaComparisonTableMappingPage()
    {
      var wideOptions = new SchemaSynchronizationOptionGroup();
      wideOptions.UseSchemaNamePrefix = false;
      FWideDbObjectOptionGroup = wideOptions;
    }
    /// <include file="DocTags.xml" path="DocTags/constructor[@name='SchemaComparisonTableMappingPage(Control,Control,Devart.SytaTor.Compare.SchemaComparison)']/*" />
    public SchemaComparisonTableMappingPage(IWizard wizard)
      : base(wizard)
    {
      // Registers the editor with the page's component container.
      Components.Add(columnsEditor);
      biFilter.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
    }

    /// <include file="DocTags.xml" path="DocTags/method[@name='UpdateValidity(Devart.SytaTor.Compare.ComparisonObject)']/*" />
    public override void UpdateValidity(IComparisonObject compareObject)
    {
      base.UpdateValidity(compareObject);

      // The flags are written to the focused row, not to a row looked up from compareObject, so
      // the edited object must be the focused one.
      int rowHandle = gridView.FocusedRowHandle;
      DataRow dataRow = gridView.GetDataRow(rowHandle);
      var schemaComparisonObject = (SchemaComparisonObject)compareObject;
      dataRow[ColumnFullyMapped] = CheckColumnsMapped(schemaComparisonObject);
      // A row is valid unless its state is Error or MappingConflict, the same rule FillNewRow
      // uses.
      dataRow[ColumnValid] = schemaComparisonObject.State != CompareAction.Error && schemaComparisonObject.State != CompareAction.MappingConflict;
      gridView.RefreshRow(rowHandle);
      UpdateButtons();
      UpdateFilter();
    }

    #region override

    /// <include file="DocTags.xml" path="DocTags/method[@name='IsValid(System.Data.DataRow,System.Boolean)']/*" />
    protected override bool Validity(DataRow dataRow, bool invalidOnly)
    {
      // Ignores the row, so the answer depends only on the flag.
      return invalidOnly;
    }

    /// <include file="DocTags.xml" path="DocTags/method[@name='LoadStateInternal(System.Boolean)']/*" />
    protected override void LoadStateInternal(bool reload)
    {
      Tracer.WriteInfoLine("MappingPage: Load state, reload = {0}.", reload);

      // The base loads first, then the controller.
      base.LoadStateInternal(reload);

      controller.Load(reload);
    }

    /// <include file="DocTags.xml" path="DocTags/method[@name='SaveState()']/*" />
    public override void SaveState()
    {
      // The controller saves before the base does, the reverse of the load order.
      controller.SaveState();
      base.SaveState();
    }

    /// <include file="DocTags.xml" path="DocTags/method[@name='Unsubscribe()']/*" />
    public void Unsubscribe()
    {
      // Passing false tells the controller to detach from the comparer.
      controller.SubscribeComparer(false);
    }

    #endregion

    #region Localization

    /// <include file="DocTags.xml" path="DocTags/method[@name='NoObjectsFoundText']/*" />
    protected override string ObjectsNotFoundLabelText
    {
      get
      {
        return CompareRes.SchemaComparisonTableMappingPage_lbLoading_Text;
      }
    }

    /// <include file="DocTags.xml" path="DocTags/method[@name='ManualMapText']/*" />
    protected override string ManualMapLabelText
    {
      get
      {
        return CompareSR.SchemaComparisonYouCanMapManually;
      }
    }

    #endregion

    #region popup menu

    /// <include file="DocTags.xml" path="DocTags/method[@name='InitializePopupMenu()']/*" />
    protected override void InitializePopupMenu()
    {
      base.InitializePopupMenu();
      // Items appear in this order. The two BeginGroup flags put a separator before Unmap and
      // another before Refresh.
      popupMenu.AddItems(
        miEditObjectsMapping, miEdit, miUnmap, miUnMapAllButThis, miRefresh
      );
      miUnmap.Links[0].BeginGroup = true;
      miRefresh.Links[0].BeginGroup = true;
    }
    #endregion

    #region objects mapping

    /// <include file="DocTags.xml" path="DocTags/method[@name='SelectObject(ComparisonObject)']/*" />
    protected override void SelectObject(IComparisonObject comparisonObject)
    {
      SchemaComparisonObject schemaComparisonObject;
      // Anything other than a SchemaComparisonObject is ignored.
      if ((schemaComparisonObject = comparisonObject as SchemaComparisonObject) == null)
        return;

      int index = -1;
      var column = gridView.Columns[ColumnColumns];

      // Scans the rows in order for the first whose columns cell holds an object with the same
      // Name and ObjectType. Identity is not compared, so a matching but different instance is
      // found as well.
      for (int i = 0; i < gridView.RowCount; i++)
      {
        var cellValue = gridView.GetRowCellValue(i, column) as SchemaComparisonObject;

        if (cellValue != null && cellValue.Name == schemaComparisonObject.Name && cellValue.ObjectType == schemaComparisonObject.ObjectType)
        {
          index = i;
          break;
        }
      }

      // If no row matches, the selection and focus stay as they were.
      if (index < 0)
        return;

      gridView.ClearSelection();
      gridView.FocusedColumn = gridView.Columns[ColumnObjectName];
      gridView.FocusedRowHandle = index;
      gridView.SelectRow(index);

      // Scrolls so the chosen row becomes the top visible row.
      gridView.TopRowIndex = gridView.GetVisibleIndex(index);
    }
    #endregion

    private SchemaComparisonObject GetСomparisonObject(DataRow dataRow)
    {
      // Reads the object stored in the hidden comparison-object column.
      return (SchemaComparisonObject)dataRow[ColumnComparisonObject];
    }

    protected override void FillNewRow(DataRow newRow, IComparisonObject сompareObject)
    {
      // The base fills its columns first; the rest are derived from the comparison object, which
      // must be a SchemaComparisonObject because the result of the as-cast is used without a null
      // check.
      base.FillNewRow(newRow, сompareObject);

      var schemaСompareObject = сompareObject as SchemaComparisonObject;
      newRow[ColumnObjectName] = schemaСompareObject.Name;
      newRow[ColumnColumns] = сompareObject;
      newRow[ColumnValid] = schemaСompareObject.State != CompareAction.MappingConflict && schemaСompareObject.State != CompareAction.Error;
      // A row counts as auto-mapped exactly when the pair was not mapped by hand.
      newRow[ColumnAutoMapped] = !schemaСompareObject.CustomMapped;
      newRow[ColumnFullyMapped] = CheckColumnsMapped(schemaСompareObject);
      newRow[ColumnCachedInclude] = schemaСompareObject.IncludeInComparison;
    }

    /// <summary>
    /// Counts the source table's columns that appear as the source of at least one mapped
    /// sub-object. The result is true only when that count equals the column total. Example: with 3
    /// columns and sub-objects covering 2 of them, 2 != 3 gives false. The inner break keeps a
    /// column that is mapped twice from being counted twice. With no sub-object list the result is
    /// false, and a table with no columns and an empty list gives 0 == 0, true. The source must be
    /// an IDbTable.
    /// </summary>
    private bool CheckColumnsMapped(SchemaComparisonObject schemaComparisonObject)
    {
      int mappedColumns = 0;
      
      if (schemaComparisonObject.MappedSubObjects == null) return false;

      IDbTable table1 = (IDbTable)schemaComparisonObject.Source;
      foreach (IDbColumn column in table1.Columns)
      {
        foreach (SchemaComparisonObject сompareObject in schemaComparisonObject.MappedSubObjects)
        {
          IDbColumn srcCol = (IDbColumn) сompareObject.Source;
          if (srcCol.Equals(column))
          {
            mappedColumns++;
            break; //we have found appropriate column. continue ColumnGrid.Columns loop
          }
        }
      }
      return (table1.Columns.Count) == (mappedColumns);
    }

    protected override void InitializeGrid()
    {
      base.InitializeGrid();

      // The columns cell uses the custom editor, which is kept read-only; the Include and
      // comparison-object columns stay in the data but are hidden.
      gridView.Columns[ColumnColumns].ColumnEdit = columnsEditor;
      gridView.Columns[ColumnInclude].Visible = false;
      gridView.Columns[ColumnComparisonObject].Visible = false;

      columnsEditor.ReadOnly = true;
    }

    #region Designer Support Code

    /// <inheritdoc />
    /// <include file="DocTags.xml" path="DocTags/method[@name='InitializeComponent()']/*" />
    protected override void InitializeComponent()
    {
      base.InitializeComponent();

      controller = ((SchemaComparisonWizard)Wizard).Container.Resolve<SchemaComparisonTableMappingPageController>();
      controller.Initialize((SytaTorWizard)Wizard, this, ((SchemaComparisonWizard)Wizard).SchemaComparison, ServiceManager.Messages);

      columnColumnComparisonObject = new DataColumn();
      columnsEditor = new SchemaComparisonRepositoryItemColumnsEdit();

      gridView.CustomDrawCell += Grid_CustomDrawCell;

      // 
      // columnColumnComparisonObject
      // 
      columnColumnComparisonObject.DataType = typeof(IComparisonObject);
      columnColumnComparisonObject.ColumnName = ColumnComparisonObject;

      dataTable.Columns.Add(columnColumnComparisonObject);

      // 
      // repositoryItemColumns
      // 
      columnsEditor.Name = "repositoryItemColumns";
      columnsEditor.ButtonClick += ColumnsEditor_ButtonClick;
      columnsEditor.DoubleClick += columnsEditor_DoubleClick;

      biFilterIncluded.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
      biFilterExcluded.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

      string finalizeText = "Could not find any pair of tables matching mapping criteria.";
      lbLoading.Text = finalizeText;
    }

    /// <include file="DocTags.xml" path="DocTags/method[@name='ResourcesInitialization()']/*" />
    protected override void InitializeStrings()
    {
      // Replaces the fixed label text set in InitializeComponent with the resource string.
      base.InitializeStrings();
      lbLoading.Text = CompareRes.SchemaComparisonTableMappingPage_lbLoading_Text;
    }

    #endregion

    #region event handlers

    private static void DrawMappedSchemaObject(SchemaComparisonObject сompareObject, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e, bool searchPlainName)
    {
      // A cell is treated as focused only when both its row and its column have focus; only then
      // is a focus rectangle drawn.
      bool isFocused = e.RowHandle == e.Column.View.FocusedRowHandle && e.Column == e.Column.View.FocusedColumn;
      string cellFilter = GetColumnValueFilter(e.Column.View.ActiveFilterString);

      Rectangle bounds = e.Bounds;

      e.Appearance.DrawBackground(e.Cache, bounds);

      if (isFocused)
      {
        Rectangle checkBounds = e.Bounds;
        checkBounds.Inflate(0, 1);
        e.Cache.Paint.DrawFocusRectangle(e.Graphics, checkBounds, e.Appearance.GetForeColor(),
          e.Appearance.GetBackColor());
      }

      string sourceName = GetObjectFullName(сompareObject, true, searchPlainName);
      string targetName = GetObjectFullName(сompareObject, false, searchPlainName);
      var objectImage = ServiceManager.Images.GetImage(SytaTorUtils.GetImageByType(сompareObject.Source.ObjectType));

      // draw schema name with parent source object if it is set as custom
      string sourceObject = сompareObject.CustomMapped || !searchPlainName ? sourceName : сompareObject.Name;
      bool drawSchemaName = сompareObject.CustomMapped;
      if (!drawSchemaName && !CompareObjectTypesIsSame(сompareObject))
      {
        sourceObject = sourceName;
        drawSchemaName = true;
      }
      if (!searchPlainName)
      {
        // plain names should be drawn
        if (string.Equals(sourceName, targetName))
          drawSchemaName = false;
      }

      // The icon sits 2 pixels from the left and is centred vertically. The content area starts
      // after it and is 8 pixels narrower than the cell minus the icon.
      e.Graphics.DrawImage(objectImage, bounds.Left + 2, bounds.Top + (Math.Abs(bounds.Bottom - bounds.Top - objectImage.Height)) / 2);

      var rcContent = new Rectangle(bounds.Left + objectImage.Width + 4, bounds.Top, bounds.Width - objectImage.Width - 8, bounds.Height);
      var format = new StringFormat
      {
        Alignment = StringAlignment.Near,
        LineAlignment = StringAlignment.Center,
        Trimming = StringTrimming.EllipsisCharacter,
        FormatFlags = StringFormatFlags.NoWrap
      };
      // Example with the cell at x 0, width 200 and a 16-pixel icon: the content area starts at 20
      // and is 176 wide. A source text 100 wide gives a source box of 20 to 120. With a separator
      // 30 wide, the separator box runs from 124 to 154. Since 154 + 16 < 196, the target icon is
      // drawn at 158, and the target name box starts at 180 and is 176 - 24 - 130 = 22 wide.
      var size = e.Cache.CalcTextSize(sourceObject, e.Appearance.Font, format, e.Bounds.Width);

      var rcObject = new Rectangle(rcContent.Left, rcContent.Top, Math.Min(size.ToSize().Width, rcContent.Width), rcContent.Height);
      // End and width are taken before the 2-pixel shift, so later boxes are placed from the
      // unshifted source box.
      int contentEndPosition = rcObject.Right;
      int contentWidth = rcObject.Width;

      rcObject.X += 2;

      // With an active filter value, matches inside the text are drawn highlighted; otherwise the
      // text is drawn plainly.
      if (!string.IsNullOrEmpty(cellFilter))
        FilterControlUtils.DrawColorEntrances(sourceObject, cellFilter, e, rcObject, format, true);
      else
        e.Appearance.DrawString(e.Cache, sourceObject, rcObject, format);

      if (drawSchemaName)
      {
        string schemaName = CompareSR.With;
        SizeF sizeSchemaName = e.Cache.CalcTextSize(schemaName, e.Appearance.Font, format, e.Bounds.Width);

        var rcSchemaName = new Rectangle(rcContent.Left + rcObject.Width + 4, rcContent.Top, Math.Min(rcContent.Width - rcObject.Width, sizeSchemaName.ToSize().Width), rcContent.Height);
        contentEndPosition = rcSchemaName.Right;
        contentWidth += rcSchemaName.Width;

        // The separator is grey unless the cell state includes Focused, in which case the
        // appearance's fore colour is used.
        Color textColor = SystemColors.GrayText;
        if (e.Cell is DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo cellInfo && (cellInfo.State & DevExpress.XtraGrid.Views.Grid.ViewInfo.GridRowCellState.Focused) != 0)
        {
          textColor = e.Appearance.ForeColor;
        }
        e.Appearance.DrawString(e.Cache, schemaName, rcSchemaName, e.Cache.GetSolidBrush(textColor), format);

        // The target is drawn only if another icon still fits before the content's right edge;
        // otherwise the cell ends after the separator.
        if (contentEndPosition + objectImage.Width < rcContent.Right)
        {
          Image image = ServiceManager.Images.GetImage(SytaTorUtils.GetImageByType(сompareObject.Target.ObjectType));
          e.Graphics.DrawImage(image, contentEndPosition + 4, rcObject.Top + (Math.Abs(rcObject.Bottom - rcObject.Top - objectImage.Height)) / 2);
          var rcTargetName = new Rectangle(contentEndPosition + image.Width + 8, rcObject.Top, rcContent.Width - objectImage.Width - 8 - contentWidth, rcObject.Height);
          rcTargetName.X += 2;

          if (!string.IsNullOrEmpty(cellFilter))
            FilterControlUtils.DrawColorEntrances(targetName, cellFilter, e, rcTargetName, format, true);
          else
            e.Appearance.DrawString(e.Cache, targetName, rcTargetName, format);
        }
      }
      // Marks the cell as painted, so the grid skips its default drawing.
      e.Handled = true;
    }

    private static string GetColumnValueFilter(string filterString)
    {
      // Returns the text between the first '%' and the next '%' or the string's end. Example:
      // "x%abc%y" gives "abc", "a%bc" gives "bc", and a string with no '%' gives an empty string,
      // which turns off highlighting.
      int index = filterString.IndexOf('%');

      if (index < 0)
        return string.Empty;

      StringBuilder str = new StringBuilder();

      while (++index < filterString.Length && filterString[index] != '%')
      {
        str.Append(filterString[index]);
      }

      return str.ToString();
    }

    private static string GetObjectFullName(SchemaComparisonObject schemaComparisonObject, bool isSource, bool searchPlainName)
    {
      var dbObject = isSource ? schemaComparisonObject.Source : schemaComparisonObject.Target;
      return !searchPlainName ?
        schemaComparisonObject.GetObjectFullName(dbObject, FWideDbObjectOptionGroup) : schemaComparisonObject.GetObjectFullName(dbObject, null);
    }

    private static bool CompareObjectTypesIsSame(SchemaComparisonObject schemaComparisonObject)
    {
      return schemaComparisonObject.Source.ObjectType == schemaComparisonObject.Target.ObjectType;
    }

    private void Grid_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
    {
      // Group and other non-data rows are left to the default painting.
      if (!gridView.IsDataRow(e.RowHandle))
        return;

      switch (e.Column.FieldName)
      {
        case ColumnColumns:
          // Bold marks tables whose source columns are not all mapped.
          if (!(bool)gridView.GetDataRow(e.RowHandle)[ColumnFullyMapped])
          {
            e.Appearance.Font = VisualStyleConstants.FontUIBold;
            e.Appearance.Options.UseFont = true;
          }
          break;
        case ColumnObjectName:
          {
            // The object for this cell is read from the Include column, which InitializeGrid
            // hides.
            var сompareObject = (SchemaComparisonObject)gridView.GetDataRow(e.RowHandle)[ColumnInclude];

            DrawMappedSchemaObject(сompareObject, e, ViewObjectsFullName);
            break;
          }
      }
    }

    /// <summary>
    /// Double-click and button click both open column mapping for the row.
    /// </summary>
    private void columnsEditor_DoubleClick(object sender, EventArgs e)
    {
      OnMapColumns();
    }

    private void ColumnsEditor_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
      OnMapColumns();
    }

    #endregion

    private void biRefresh_ItemClick(object sender, EventArgs e)
    {
      // Commits the value being edited in the active cell to the grid's data.
      gridView.PostEditor();
    }
  }
}
