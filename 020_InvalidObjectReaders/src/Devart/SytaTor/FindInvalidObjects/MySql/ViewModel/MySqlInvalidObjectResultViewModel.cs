/*
 * Adapts the shared result grid to MySQL. Each error of an invalid object becomes one row. The
 * grid gets image combo editors for Database and Type, sorts by type and groups by database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Devart.SytaTor.FindInvalidObjects.ViewModel;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.SytaTor;
using InvalidObjectReaders;

namespace Devart.SytaTor.FindInvalidObjects.MySql.ViewModel
{
  public class MySqlInvalidObjectResultViewModel : InvalidObjectResultViewModel
  {
    public const string SchemaColumnName = "Schema";
    public const string SchemaColumnRes = "InvalidObjectsColumnSchema";

    public MySqlInvalidObjectResultViewModel()
    {
      // A BindingList raises change notifications, so the bound grid sees rows added by AddResult.
      this.Items = new BindingList<ResultViewModelItem>();
    }

    public override void SetupGridView(CheckColumnGridView gridView)
    {
      // The columns named below must exist, and the Database and Type editors must be
      // RepositoryItemImageComboBox, or the casts throw.
      base.SetupGridView(gridView);
      
      gridView.Images = ServiceManager.Images.ImageList;
      gridView.Columns["InvalidReason"].ImageIndex = ServiceManager.Images.GetImageIndex(21);

      RepositoryItemImageComboBox repositoryImageSpecComboBox = (RepositoryItemImageComboBox)gridView.Columns["Database"].ColumnEdit;

      // Database entries are rebuilt from the rows present now, one per distinct database name;
      // rows added later get no entry until this runs again.
      repositoryImageSpecComboBox.Items.Clear();

      List<ImageComboBoxItem> dbitems = new List<ImageComboBoxItem>(this.Items.Count);

      foreach (ResultViewModelItem item in this.Items)
      {
        if (dbitems.FindIndex(i => i.Description == item.Database) == -1)
        {
          dbitems.Add(new ImageComboBoxItem(item.Database, item.Database, ServiceManager.Images.GetImageIndex(1006, SkinColors.PackageDirty)));
        }
      }

      repositoryImageSpecComboBox.Items.AddRange(dbitems.ToArray());
      gridView.Columns["Database"].FilterMode = ColumnFilterMode.DisplayText;

      RepositoryItemImageComboBox repositoryImageTypeComboBox = (RepositoryItemImageComboBox)gridView.Columns["Type"].ColumnEdit;
      var objects = ObjectTypesHelper.GetObjectTypes();
      // Built from ObjectTypesHelper, so the Type filter offers the same six names the search
      // uses.
      var items = new List<ImageComboBoxItem>(objects.Count());
      foreach (var objectType in objects)
      {
        items.Add(new ImageComboBoxItem(objectType, objectType,
          ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(objectType), SkinColors.PackageDirty)));
      }

      repositoryImageTypeComboBox.Items.AddRange(items.ToArray());

      gridView.Columns["Type"].FilterMode = ColumnFilterMode.DisplayText;
      gridView.Columns["Type"].SortOrder = ColumnSortOrder.Ascending;

      // -1 lets best fit measure every row instead of a sample.
      gridView.BestFitMaxRowCount = -1;
      gridView.BestFitColumns();
      gridView.Columns["Database"].Group();
    }

    /// <summary>
    /// One row per error; a result with no errors adds no row.
    /// </summary>
    public override void AddResult(InvalidObjectModel result)
    {
      foreach (var err in result.Errors)
      {
        this.Items.Add(new ResultViewModelItem(result, err));
      }
    }
  }
}
