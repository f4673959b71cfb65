/*
 * Controls how a data-comparison option group is labelled, enabled, shown and edited, routing each
 * option name through string switches. Five boolean options each have a hidden companion value:
 * decimal places, tolerance, or one of three masks. A companion appears only inside its boolean
 * option's text and is changed only through that option's dialog. Edit reads the companion, shows
 * a modal dialog and, on OK, switches the boolean on and writes the companion back. A second class
 * registers a filter submenu and two commands for the source context.
 */
using System;
using System.Collections.Generic;
using Devart.Shell.Controls;
using Devart.Shell;
using Devart.SytaTor;
using System.Windows.Forms;
using CompareSR = Devart.SytaTor.CompareSR;

namespace Devart.SytaTor.Compare
{
  public class DataComparisonOptionGroupController : IOptionGroupController
  {
    /// <summary>
    /// Delegates to GetDisplayText, so the name and the display text are always the same string,
    /// including null for names without a case there.
    /// </summary>
    public virtual string GetName(object context, IOptionGroup group, string name)
    {
      return GetDisplayText(context, group, name);
    }

    public virtual string GetDisplayText(object context, IOptionGroup group, string name)
    {
      string s;
      switch (name)
      {
        // Reading the text also repairs the stored value: a negative decimal-places count such as
        // -2 is written back as 0 and shown as 0.
        case "RoundFloatTypes":
          {
            int decimalPlaces = group.GetValue<int>("RoundFloatTypesUpTo");
            if (decimalPlaces < 0)
            {
              decimalPlaces = 0;
              group.SetValue("RoundFloatTypesUpTo", decimalPlaces);
            }
            return string.Format(CompareSR.DataComparisonOption_RoundFloatTypes, decimalPlaces);
          }
        case "ToleranceInterval":
          return string.Format(CompareSR.DataComparisonOption_ToleranceInterval,
            group.GetValue<decimal>("ToleranceIntervalValue"));
        // A null or empty mask shows the plain caption; a mask such as "tmp*" is instead formatted
        // into the caption text, and the two object-mask cases below follow the same pattern.
        case "IgnoreColumnsByMask":
          s = group.GetValue<string>("MappingColumnsMask");
          if (String.IsNullOrEmpty(s))
            return CompareSR.DataComparisonOption_IgnoreColumnsByMask;
          return string.Format(CompareSR.DataComparisonOption_IgnoreColumnsByMaskExpression, s);
        case "IncludeObjectsByMask":
          s = group.GetValue<string>("IncludeObjectsMask");
          if (String.IsNullOrEmpty(s))
            return CompareSR.DataComparisonOption_IncludeObjectsByMask;
          return string.Format(CompareSR.DataComparisonOption_IncludeObjectsByMaskExpression, s);
        case "ExcludeObjectsByMask":
          s = group.GetValue<string>("ExcludeObjectsMask");
          if (String.IsNullOrEmpty(s))
            return CompareSR.DataComparisonOption_ExcludeObjectsByMask;
          return string.Format(CompareSR.DataComparisonOption_ExcludeObjectsByMaskExpression, s);
      }
      // Any option name without a case here gets null.
      return null;
    }

    public virtual string GetDescription(object context, IOptionGroup group, string name)
    {
      // Only this one option has a description; every other name returns null.
      if (name == "IsEmptyStringEqualsNull")
        return CompareSR.DataComparisonOptionDesc_IsEmptyStringEqualsNull;
      return null;
    }

    public virtual bool IsEnabled(object context, IOptionGroup group, string name)
    {
      // When the context is not a storage routine, every option is enabled. When either the source
      // or the target uses XML or CSV file storage, only the two named options are disabled.
      IStorageRoutine routine = context as IStorageRoutine;
      if (routine != null)
        if (routine.SourceProvider.Type == StorageTypes.XMLFiles ||
            routine.TargetProvider.Type == StorageTypes.XMLFiles ||
            routine.SourceProvider.Type == StorageTypes.CSVFiles ||
            routine.TargetProvider.Type == StorageTypes.CSVFiles)
          if (name == "CompareViews" || name == "CompareClrTypesAsBinary")
            return false;
      return true;
    }

    public virtual bool IsVisible(object context, IOptionGroup group, string name)
    {
      // The five hidden names are exactly the companion values that the dialogs in Edit read and
      // write, so they never appear as separate rows.
      return name != "RoundFloatTypesUpTo" && name != "MappingColumnsMask" && name != "IncludeObjectsMask"
             && name != "ExcludeObjectsMask" && name != "ToleranceIntervalValue";
    }

    /// <summary>
    /// These five names match the cases in Edit; any other name would make Edit return false
    /// without showing a dialog.
    /// </summary>
    public virtual bool HasSpecialEditor(object context, IOptionGroup group, string name)
    {
      return name == "RoundFloatTypes" || name == "IgnoreColumnsByMask" ||
             name == "ExcludeObjectsByMask" || name == "IncludeObjectsByMask" ||
             name == "ToleranceInterval";
    }

    public virtual object GetValue(object context, IOptionGroup group, string name)
    {
      return group.GetValue(name);
    }

    public virtual object GetDefaultValue(object context, IOptionGroup group, string name)
    {
      return group.GetDefaultValue(name);
    }

    /// <summary>
    /// Stores the value unconditionally, always reports success and leaves optionsToRefresh
    /// unchanged.
    /// </summary>
    public virtual bool SetValue(object context, IOptionGroup group, string name, object value,
      IList<string> optionsToRefresh)
    {
      group.SetValue(name, value);
      return true;
    }

    /// <summary>
    /// Returns true only after a dialog is confirmed and its values are stored; a cancelled dialog
    /// or a name without a case returns false and changes nothing.
    /// </summary>
    public virtual bool Edit(object context, IOptionGroup group, string name, IList<string> optionsToRefresh)
    {
      switch (name)
      {
        case "RoundFloatTypes":
          {
            int decimalPlaces = group.GetValue<int>("RoundFloatTypesUpTo");
            using (CustomValueEditor dlg =
              new CustomValueEditor(decimalPlaces, CompareSR.DataComparisonOption_RoundFloatTypesUpTo))
            {
              // Zero is accepted as a count, the upper bound is 53, and the preset list offers 0,
              // 2, 3 and 5, with the stored count preselected.
              dlg.AllowZeroValue = true;
              dlg.MaxValue = 53;
              dlg.SetEditorItems(new[] {"0", "2", "3", "5"});
              dlg.SetCurrentItem(decimalPlaces.ToString());
              if (dlg.ShowDialog(ServiceManager.Windows.DialogOwner) == DialogResult.OK)
              {
                // Confirming the dialog enables rounding even if it was off, so choosing a count
                // is enough to turn the option on.
                group.SetValue("RoundFloatTypes", true);
                group.SetValue("RoundFloatTypesUpTo", dlg.Result);
                return true;
              }
            }

            break;
          }

        case "ToleranceInterval":
          {
            decimal toleranceInterval = group.GetValue<decimal>("ToleranceIntervalValue");
            // The minimum of zero keeps the tolerance from being negative, and the using block
            // disposes the dialog after it closes.
            DecimalValueSpinEditorDialog editor = new DecimalValueSpinEditorDialog();
            editor.Value = toleranceInterval;
            editor.MinValue = decimal.Zero;
            editor.MaxValue = decimal.MaxValue;
            editor.Caption = CompareSR.DataComparisonOption_ToleranceIntervalValue;
            using (DecimalValueSpinEditorDialog dlg = editor)
            {
              if (dlg.ShowDialog(ServiceManager.Windows.DialogOwner) == DialogResult.OK)
              {
                // As with rounding, confirming turns the tolerance option on before storing the
                // chosen value.
                group.SetValue("ToleranceInterval", true);
                group.SetValue("ToleranceIntervalValue", dlg.Value);
                return true;
              }
            }

            break;
          }

        case "IgnoreColumnsByMask":
          {
            string mapping = group.GetValue<string>("MappingColumnsMask");
            // The dialog receives the current mask, the group's default mask and the regex flag.
            // On OK, the enable flag, mask text and regex flag are written together, so the mask
            // and the way it is interpreted stay in step.
            string defaultMask = group.GetDefaultValue<string>("MappingColumnsMask");
            bool mappingUseRegexp = group.GetValue<bool>("MappingColumnsMaskUseRegexp");
            using (MaskEditorForm mask = new MaskEditorForm(mapping, CompareSR.DataComparisonOption_ColumnsMask,
              defaultMask, mappingUseRegexp))
            {
              if (mask.ShowDialog(ServiceManager.Windows.DialogOwner) == DialogResult.OK)
              {
                group.SetValue("IgnoreColumnsByMask", true);
                group.SetValue("MappingColumnsMask", mask.MaskText);
                group.SetValue("MappingColumnsMaskUseRegexp", mask.UseRegularExpressions);
                return true;
              }
            }

            break;
          }

        case "IncludeObjectsByMask":
          {
            string include = group.GetValue<string>("IncludeObjectsMask");
            // Same flow as the column mask, but on the include-mask keys.
            string defaultMask = group.GetDefaultValue<string>("IncludeObjectsMask");
            bool includeUseRegexp = group.GetValue<bool>("IncludeObjectsMaskUseRegexp");
            using (MaskEditorForm mask = new MaskEditorForm(include, CompareSR.DataComparisonOption_IncludeObjectsMask,
              defaultMask, includeUseRegexp))
            {
              if (mask.ShowDialog(ServiceManager.Windows.DialogOwner) == DialogResult.OK)
              {
                group.SetValue("IncludeObjectsByMask", true);
                group.SetValue("IncludeObjectsMask", mask.MaskText);
                group.SetValue("IncludeObjectsMaskUseRegexp", mask.UseRegularExpressions);
                return true;
              }
            }

            break;
          }

        case "ExcludeObjectsByMask":
          {
            string exclude = group.GetValue<string>("ExcludeObjectsMask");
            // Same flow again, on the exclude-mask keys.
            string defaultMask = group.GetDefaultValue<string>("ExcludeObjectsMask");
            bool excludeUseRegexp = group.GetValue<bool>("ExcludeObjectsMaskUseRegexp");
            using (MaskEditorForm mask = new MaskEditorForm(exclude, CompareSR.DataComparisonOption_ExcludeObjectsMask,
              defaultMask, excludeUseRegexp))
            {
              if (mask.ShowDialog(ServiceManager.Windows.DialogOwner) == DialogResult.OK)
              {
                group.SetValue("ExcludeObjectsByMask", true);
                group.SetValue("ExcludeObjectsMask", mask.MaskText);
                group.SetValue("ExcludeObjectsMaskUseRegexp", mask.UseRegularExpressions);
                return true;
              }
            }

            break;
          }
      }

      // Reached after any cancelled dialog through its break, or for an unmatched name.
      return false;
    }

    public virtual bool OnValueChanging(object context, IOptionGroup group, string name, object newValue,
      IList<string> optionsToRefresh)
    {
      // Accepts every change; no new value is ever vetoed.
      return true;
    }
  }

  /// <summary>
  /// Adds data-comparison entries to the command set registered by the base registrar.
  /// </summary>
  internal class DataComparisonCommandInfoRegistrar : ComparisonCommandInfoRegistrar
  {
    protected override void Initialize(string srcContextId, string targetContextId)
    {
      // The base registrations run first, and the entries below are then added to the source
      // context only.
      base.Initialize(srcContextId, targetContextId);
      // The submenu is registered before its items, and each item names this submenu and its
      // context as its parent. The numbers order the items: the "all" entry is first, then the
      // difference-state filters, then the selection filters, then the validity filters.
      base.RegisterCommandInfo(@"ComparisonFilter", srcContextId, 510,
        CommandBarControlType.SubItemMenu);
      base.RegisterCommandInfo(@"ComparisonFilterAll", srcContextId,
        @"ComparisonFilter", srcContextId, 520,
        CommandBarControlType.Text);
      base.RegisterCommandInfo(@"ComparisonFilterDifferent", srcContextId,
        @"ComparisonFilter", srcContextId, 1010,
        CommandBarControlType.Text);
      base.RegisterCommandInfo(@"ComparisonFilterEqual", srcContextId,
        @"ComparisonFilter", srcContextId, 1020,
        CommandBarControlType.Text);
      base.RegisterCommandInfo(@"ComparisonFilterConflict", srcContextId,
        @"ComparisonFilter", srcContextId, 1070,
        CommandBarControlType.Text);
      base.RegisterCommandInfo(@"ComparisonFilterSelected", srcContextId,
        @"ComparisonFilter", srcContextId, 2010,
        CommandBarControlType.Text);
      base.RegisterCommandInfo(@"ComparisonFilterUnSelected", srcContextId,
        @"ComparisonFilter", srcContextId, 2020,
        CommandBarControlType.Text);
      base.RegisterCommandInfo(@"ComparisonFilterValid", srcContextId,
        @"ComparisonFilter", srcContextId, 3010,
        CommandBarControlType.Text);
      base.RegisterCommandInfo(@"ComparisonFilterInValid", srcContextId,
        @"ComparisonFilter", srcContextId, 3020,
        CommandBarControlType.Text);
      // These two commands have no parent, so they sit beside the filter submenu, placed by
      // positions 2110 and 2120.
      base.RegisterCommandInfo(@"ShowObjectMapping", srcContextId, 2110,
        CommandBarControlType.Text);
      base.RegisterCommandInfo(@"ChangeSyncDirection", srcContextId, 2120,
        CommandBarControlType.Text);
    }
  }
}
