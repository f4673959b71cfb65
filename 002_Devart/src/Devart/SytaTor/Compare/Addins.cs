/*
 * Two option controllers set how MySQL data comparison and data synchronization options are shown,
 * enabled, edited and read. Each method handles a few option names itself and passes every other
 * name to its base controller. The synchronization controller builds the bulk-limit and
 * commit-mode labels from the values of their companion options and opens its own value editors
 * for those two options. It also keeps DisableForeignKeys tied to DropKeys, and it reports every
 * option as false when the provider is a MySQL scripts folder and the synchronization type is
 * Update.
 */
namespace Devart.SytaTor.Compare {
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;

  using DevExpress.XtraEditors;
  using DevExpress.XtraGrid;
  using DevExpress.XtraGrid.Columns;

  using Devart.SytaTor.DbObjects.MySql;
  using Devart.SytaTor.LobViewers;
  using Devart.Shell;
  using Devart.SytaTor.Common.MySql;
  using Devart.SytaTor.MySql;
  using Devart.SytaTor.UI;
  using Devart.SytaTor;
  using Devart.Shell.Controls;
  using Devart.Data.MySql;
  using Devart.Shell.UI;
  using Devart.SytaTor.Compare.Cache;
  using Devart.SytaTor.Utils;
  using Devart.SytaTor.Compare.Report;
  using System.Collections;
  using Devart.SytaTor.Compare.MetadataProviders;
  using Devart.SytaTor.Compare.UI.DataComparison;

  /// <summary>
  /// Makes the temporal-table system column option depend on server support; all other options keep
  /// the base rules.
  /// </summary>
  internal sealed class MySqlDataComparisonOptionGroupController : DataComparisonOptionGroupController {
    public override bool IsEnabled(object context, IOptionGroup group, string name) {
      IStorageRoutine routine = context as IStorageRoutine;
      // The option is enabled only when the context is a storage routine and both the source and
      // target servers report SupportsSystemTimePeriod; any other context falls through to the
      // base check.
      if (routine != null && name == "IgnoreTemporalTableSysColumns") {
        return routine.TargetProvider.ServerInformation.IsPropertySupported("SupportsSystemTimePeriod")
          && routine.SourceProvider.ServerInformation.IsPropertySupported("SupportsSystemTimePeriod");
      }

      return base.IsEnabled(context, group, name);
    }
  }

  internal class MySqlDataSynchronizationOptionGroupController : DatabaseSynchronizationOptionGroupController {
    public override string GetName(object context, IOptionGroup group, string name) {
      // Names and display texts are the same string, so a label built in GetDisplayText shows in
      // both places.
      return GetDisplayText(context, group, name);
    }

    public override string GetDisplayText(object context, IOptionGroup group, string name) {
      switch (name) {
        case "BackupExtension":
          return string.Format(Devart.SytaTor.CompareSR.DataSynchronizationOption_BackupExtension, group.GetValue<string>("BackupExtensionName"));
        case "LimitBulk":
          // The label template is the NameAttribute resource on the group's property of the same
          // name, filled with the size and its unit; for example, 300 with Kb gives the text of a
          // DataSizeItem of 300 Kb.
          object[] description = group.GetType().GetProperty(name).GetCustomAttributes(typeof(NameAttribute), false);
          if (description != null && description.Length > 0) {
            NameAttribute desc = (NameAttribute)description[0];
            return string.Format(
                new StringResourceAttribute(desc.Resource, desc.Name).GetValue(),
                new DataSizeItem(group.GetValue<int>("BulkMaxSize"), group.GetValue<DataSizeDimension>("BulkSizeDimension")).ToString());
          }
          // Without the attribute the case leaves the switch and the base display text is used.
          break;
        case "UseCommitMode":
          // This follows the same pattern as LimitBulk, but the template takes the plain
          // CommitPageLength number.
          object[] description2 = group.GetType().GetProperty(name).GetCustomAttributes(typeof(NameAttribute), false);
          if (description2 != null && description2.Length > 0) {
            NameAttribute desc = (NameAttribute)description2[0];
            return string.Format(
                new StringResourceAttribute(desc.Resource, desc.Name).GetValue(),
                group.GetValue<int>("CommitPageLength"));
          }
          break;
      }

      return base.GetDisplayText(context, group, name);
    }

    public override string GetDescription(object context, IOptionGroup group, string name) {
      if (name == "BulkMaxSize") {
        return Devart.SytaTor.MySql.MySqlCompareSR.DataSynchronizationOptionDesc_BulkMaxSize;
      }

      return base.GetDescription(context, group, name);
    }

    public override bool Edit(object context, IOptionGroup group, string name, IList<string> optionsToRefresh) {
      if (name == "LimitBulk") {
        int maxSize = group.GetValue<int>("BulkMaxSize");
        DataSizeDimension maxSizeDimension = group.GetValue<DataSizeDimension>("BulkSizeDimension");

        // The editor starts from the stored size and unit, AllowZeroValue is false, and the
        // offered presets are 0, 100 Kb, 300 Kb and 1 Mb.
        using (CustomValueEditor bulkSizeEditor = new CustomValueEditor(new DataSizeItem(maxSize, maxSizeDimension), Devart.SytaTor.MySql.MySqlCompareSR.DataSynchronizationOptionDesc_LimitBulkSize)) {
          bulkSizeEditor.AllowZeroValue = false;
          bulkSizeEditor.SetEditorItems(
              new DataSizeItem(0),
              new DataSizeItem(100, DataSizeDimension.Kb),
              new DataSizeItem(300, DataSizeDimension.Kb),
              new DataSizeItem(1, DataSizeDimension.Mb));

          // Cancelling returns false and leaves both companion options as they were.
          if (bulkSizeEditor.ShowDialog(ServiceManager.Windows.DialogOwner) != DialogResult.OK) {
            return false;
          }

          DataSizeItem newSize = (DataSizeItem)bulkSizeEditor.Result;
          // Size and unit are stored as two separate options, which GetDisplayText combines again
          // on later reads.
          group.SetValue("BulkMaxSize", newSize.Size);
          group.SetValue("BulkSizeDimension", newSize.SizeDimension);

          return true;
        }
      } else if (name == "UseCommitMode") {
        using (CustomValueEditor commitSizeEditor = new CustomValueEditor(group.GetValue<int>("CommitPageLength"), Devart.SytaTor.CompareSR.DataSynchronizationOptionDesc_CommitPageLength)) {
          commitSizeEditor.AllowZeroValue = false;
          // The mask accepts one to five digits with a nonzero first digit, which is 1 to 99999;
          // "0" and "100000" are both rejected.
          commitSizeEditor.SetEditorMask("[1-9]\\d{0,4}", DevExpress.XtraEditors.Mask.MaskType.RegEx);
          if (commitSizeEditor.ShowDialog(ServiceManager.Windows.DialogOwner) != DialogResult.OK) {
            return false;
          }

          group.SetValue("CommitPageLength", commitSizeEditor.Result);
          return true;
        }
      }

      return base.Edit(context, group, name, optionsToRefresh);
    }

    /// <summary>
    /// The listed options never appear in the option list. Their values are still read and written
    /// through the group, as the LimitBulk and UseCommitMode handling does for the size and
    /// page-length options.
    /// </summary>
    public override bool IsVisible(object context, IOptionGroup group, string name) {
      switch (name) {
        case "BulkMaxSize":
        case "CommitPageLength":
        case "BackupDatabase":
        case "BackupExtension":
        case "ExecuteAsSingleTransaction":
        case "DisableDdlTriggers":
        case "IncludePrintComments":
          return false;
        case "SynchronizeViaFiles":
          return false;
      }

      return base.IsVisible(context, group, name);
    }

    public override bool IsEnabled(object context, IOptionGroup group, string name) {
      bool isEnabled = base.IsEnabled(context, group, name);

      if (name == "DisableForeignKeys") {
        // DisableForeignKeys can be edited only while DropKeys is false, and OnValueChanging keeps
        // its value equal to DropKeys.
        return isEnabled && !(bool)group.GetValue("DropKeys");
      } else {
        return isEnabled;
      }
    }

    public override bool HasSpecialEditor(object context, IOptionGroup group, string name) {
      if (name == "LimitBulk" || name == "UseCommitMode") {
        return true;
      }

      return base.HasSpecialEditor(context, group, name);
    }

    public override object GetValue(object context, IOptionGroup group, string name) {
      // For a scripts-folder provider with the Update synchronization type, every option reads as
      // false whatever is stored; otherwise the stored value is returned without the base
      // controller's rules.
      if (GetMetadataProvider(context).Type.Equals(StorageTypes.MySqlScriptsFolder)
        && group.GetValue<SynchronizeType>("SynchronizeType").Equals(SynchronizeType.Update)) {
        return false;
      }

      return group.GetValue(name);
    }

    public override bool OnValueChanging(object context, IOptionGroup group, string name, object newValue, IList<string> optionsToRefresh) {
      // A DropKeys change copies the same boolean into DisableForeignKeys and asks for that option
      // to be redrawn, because both its value and its enabled state follow DropKeys.
      if (name == "DropKeys") {
        bool dropKeys = (bool)newValue;
        group.SetValue("DisableForeignKeys", dropKeys);
        optionsToRefresh.Add("DisableForeignKeys");
      }

      // Every change is accepted, and the base handler is not consulted.
      return true;
    }
  }
}
