/*
 * Supplies labels, enablement, visibility, defaults and editing for a data-synchronization option
 * group, and every plain read and write goes straight through to the group. Two options, LimitBulk
 * and UseCommitMode, get labels formatted from other stored values and their own dialog editors.
 * LimitBulk shows and edits BulkMaxSize in thousands, while UseCommitMode shows and edits
 * CommitPageLength unscaled. DropCheckConstraints is shown and enabled only when the connection's
 * server reports check-constraint support. A change to DropKeys or DisableForeignKeys adjusts the
 * other option and queues it for refresh, keeping the rule that DropKeys on implies
 * DisableForeignKeys on.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Devart.Common;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.MySql.ExecutionEngine;
using Devart.SytaTor.MySql.Parser;
using Devart.SytaTor.MySql;
using Devart.Shell;
using Devart.Shell.Controls;
using MyCompareSR = Devart.SytaTor.MySql.MySqlCompareSR;
using Devart.SytaTor.ExecutionEngine;
using Devart.SytaTor.Data.MySql;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    partial class MySqlDgDataSynchronizationOptionGroupController : IOptionGroupController
    {
        #region IOptionGroupController Members

        /// <summary>
        /// The name is the display text, so every option except LimitBulk and UseCommitMode also
        /// gets null here.
        /// </summary>
        public string GetName(object context, IOptionGroup group, string name)
        {
            return GetDisplayText(context, group, name);
        }

        public string GetDisplayText(object context, IOptionGroup group, string name)
        {
            switch (name)
            {
                // The label resource is a format pattern, and BulkMaxSize is shown with integer
                // division by 1000: a stored 50000 shows as 50, and 2500 shows as 2.
                case "LimitBulk":
                    {
                        // Reads the NameAttribute on the group's property of the same name by
                        // reflection, so the group's runtime type must declare that property.
                        object[] attrs = group.GetType().GetProperty(name).GetCustomAttributes(typeof(NameAttribute), false);
                        if (attrs != null && attrs.Length > 0)
                        {
                            NameAttribute a = (NameAttribute)attrs[0];
                            StringResourceAttribute stringResource = new StringResourceAttribute(a.Resource, a.Name);
                            return string.Format(stringResource.GetValue(), group.GetValue<int>("BulkMaxSize") / 1000);
                        }
                        // Without the attribute the switch is left and the method returns null.
                        break;
                    }
                // CommitPageLength goes into the label unscaled.
                case "UseCommitMode":
                    {
                        object[] attrs = group.GetType().GetProperty(name).GetCustomAttributes(typeof(NameAttribute), false);
                        if (attrs != null && attrs.Length > 0)
                        {
                            NameAttribute a = (NameAttribute)attrs[0];
                            StringResourceAttribute stringResource = new StringResourceAttribute(a.Resource, a.Name);
                            return string.Format(stringResource.GetValue(), group.GetValue<int>("CommitPageLength"));
                        }
                        break;
                    }
            }
            // Null for every other option name, and for the two above when their property has no
            // NameAttribute.
            return null;
        }

        /// <summary>
        /// No option gets a description from this controller.
        /// </summary>
        public string GetDescription(object context, IOptionGroup group, string name)
        {
            return null;
        }	

        public bool IsEnabled(object context, IOptionGroup group, string name)
        {
            // The answer depends on the server behind the context's connection, so the same option
            // can be enabled for one connection and disabled for another.
            if (name == "DropCheckConstraints")
                return GetConnectionSupport(context).ServerInformation.IsPropertySupported("CheckConstraint");
            return true;
        }

        public bool IsVisible(object context, IOptionGroup group, string name)
        {                      
            if (name == "DropCheckConstraints")
                return GetConnectionSupport(context).ServerInformation.IsPropertySupported("CheckConstraint");
            return true;
        }

        /// <summary>
        /// Only these two names open the custom dialogs in Edit.
        /// </summary>
        public bool HasSpecialEditor(object context, IOptionGroup group, string name)
        {
            return name == "LimitBulk" || name == "UseCommitMode";
        }

        public object GetValue(object context, IOptionGroup group, string name)
        {
            return group.GetValue(name);
        }

        /// <summary>
        /// For these four options the current value stands in as the default, so restoring defaults
        /// keeps what is set now.
        /// </summary>
        public object GetDefaultValue(object context, IOptionGroup group, string name)
        {
            if ((name == "SynchronizeType" || name == "OpenScriptInEditor" || name == "SynchronizationEditorFileName" || name == "SynchronizationFileName"))
            {
                 return group.GetValue(name);
            }
            return group.GetDefaultValue(name);
        }

        /// <summary>
        /// Accepts every value as given; the DropKeys and DisableForeignKeys coupling is done in
        /// OnValueChanging, not here.
        /// </summary>
        public bool SetValue(object context, IOptionGroup group, string name, object value, IList<string> optionsToRefresh)
        {
            group.SetValue(name, value);
            return true;
        }

        public bool Edit(object context, IOptionGroup group, string name, IList<string> optionsToRefresh)
        {
            if (name == "LimitBulk")
            {
                // The dialog works in thousands, so a stored BulkMaxSize of 50000 opens as 50.
                using (CustomValueEditor editor = new CustomValueEditor(group.GetValue<int>("BulkMaxSize") / 1000,
                    MyCompareSR.DataSynchronizationOptionDesc_LimitBulkSize))
                {
                    editor.AllowZeroValue = false;
                    // The mask admits 1 to 999 with no leading zero, so the stored size ranges
                    // from 1000 to 999000.
                    editor.SetEditorMask(@"[1-9]\d{0,2}", DevExpress.XtraEditors.Mask.MaskType.RegEx);

                    // Cancelling leaves the stored value unchanged and reports no edit.
                    if (editor.ShowDialog(ServiceManager.Windows.DialogOwner) != DialogResult.OK)
                        return false;

                    // Scaled back up: entering 25 stores 25000.
                    group.SetValue("BulkMaxSize", (int)editor.Result * 1000);
                    return true;
                }
            }
            else if (name == "UseCommitMode")
            {
                using (CustomValueEditor editor = new CustomValueEditor(group.GetValue<int>("CommitPageLength"),
                    Devart.SytaTor.CompareSR.DataSynchronizationOptionDesc_CommitPageLength))
                {
                    editor.AllowZeroValue = false;
                    // The mask admits 1 to 99999, and that value is stored as entered.
                    editor.SetEditorMask(@"[1-9]\d{0,4}", DevExpress.XtraEditors.Mask.MaskType.RegEx);

                    if (editor.ShowDialog(ServiceManager.Windows.DialogOwner) != DialogResult.OK)
                        return false;

                    group.SetValue("CommitPageLength", editor.Result);
                    return true;
                }
            }
            // Other names have no custom editor and report no change.
            return false;
        }

        public bool OnValueChanging(object context, IOptionGroup group, string name, object newValue, IList<string> optionsToRefresh)
        {
            bool val = false;
            bool valD = (bool)group.GetValue("DropKeys");
            bool valF = (bool)group.GetValue("DisableForeignKeys");
            switch (name)
            {
                case "DropKeys":
                    {
                        bool nv = (bool)newValue;
                        val = (bool)group.GetValue("DisableForeignKeys");
                        // Turning DropKeys on forces DisableForeignKeys on, and turning it off
                        // leaves DisableForeignKeys as it was.
                        val |= (bool)newValue;
                        group.SetValue("DisableForeignKeys", val);

                        optionsToRefresh.Add("DisableForeignKeys");
                        break;
                    }
                case "DisableForeignKeys":
                    {
                        bool nv = (bool)newValue;
                        val = (bool)group.GetValue("DropKeys");
                        // Turning DisableForeignKeys off forces DropKeys off, and turning it on
                        // leaves DropKeys as it was.
                        val &= (bool)newValue;
                        group.SetValue("DropKeys", val);

                        optionsToRefresh.Add("DropKeys");
                        break;
                    }
            }
            // The change itself is always allowed, after the partner option has been adjusted.
            return true;
        }
        #endregion
    }
}
