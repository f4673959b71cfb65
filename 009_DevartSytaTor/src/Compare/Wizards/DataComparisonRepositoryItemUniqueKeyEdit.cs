/*
 * Provides the combo-box cell editor that picks a row's comparison key. The popup is rebuilt from
 * the row's UniqueKeys each time it opens, with Columns always last. Picking an entry does not
 * replace the row as edit value; instead it raises the item's EditValueChanging with the old and
 * new key names, so a handler can apply or cancel the change. The view info shows the current key
 * and disables the cell when the row's table is absent.
 */
using DevExpress.Accessibility;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.Compare.Wizards
{
    internal class DataComparisonRepositoryItemKeyEdit : RepositoryItemComboBox
    {
        /// <summary>
        /// Registers the control, view info and painter types for this item; KeyEditPainter is also
        /// the base of ColumnsEditPainter.
        /// </summary>
        public static DevExpress.XtraEditors.Registrator.EditorClassInfo Info = new DevExpress.XtraEditors.Registrator.EditorClassInfo("DataComparisonRepositoryItemKeys", typeof(DataComparisonRepositoryItemKeyEditControl), typeof(DataComparisonRepositoryItemKeyEdit), typeof(KeyEditViewInfo), new KeyEditPainter(), true, DevExpress.XtraEditors.Registrator.EditImageIndexes.ComboBoxEdit, typeof(PopupEditAccessible));

        public static bool EnabledFor(object value)
        {
            DataComparisonObject c = value as DataComparisonObject;
            if (c == null)
            {
                return true;
            }
            // Only TableAbsent disables the key cell; other validity flags leave it usable.
            return (c.Validity & DataComparisonObjectValidity.TableAbsent) == 0;
        }

        protected override EditorClassInfo EditorClassInfo
        {
            get { return Info; }
        }

        internal void RaiseKeyChanging(DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            // Exposes the protected RaiseEditValueChanging to the control so it can raise the
            // changing event with key names instead of edit values.
            this.RaiseEditValueChanging(e);
        }
    }
}

namespace Devart.SytaTor.Compare.Wizards
{
    class DataComparisonRepositoryItemKeyEditControl : ComboBoxEdit
    {
        protected override DevExpress.XtraEditors.Registrator.EditorClassInfo EditorClassInfo
        {
            get { return DataComparisonRepositoryItemKeyEdit.Info; }
        }

        protected override bool CanShowPopup
        {
            // No popup opens for a row whose table is absent.
            get { return this.ViewInfo.Enabled; }
        }

        protected override void DoShowPopup()
        {
            this.Properties.Items.Clear();
            // Items are cleared and refilled on each popup because each row has its own keys;
            // Columns is skipped in the loop and appended after it, so it appears once and last.
            foreach (string column in (((DataComparisonObject)EditValue)).UniqueKeys.Keys)
            {
                if (column != "Columns")
                    this.Properties.Items.Add(new KeyColumnSpecimen(column, true));
            }
            this.Properties.Items.Add(new KeyColumnSpecimen("Columns", true));

            // The old popup form is destroyed so the next one is built from the new item list.
            DestroyPopupForm();

            base.DoShowPopup();
        }

        public override object EditValue
        {
            get
            {
                return base.EditValue;
            }
            set
            {
                KeyColumnSpecimen v = value as KeyColumnSpecimen;
                DataComparisonObject rec = this.EditValue as DataComparisonObject;
                // Only a KeyColumnSpecimen set over a row is intercepted; anything else, including
                // the row itself, is stored normally.
                if (v == null || rec == null)
                {
                    base.EditValue = value;
                    return;
                }
                // The row stays the edit value: handlers get the old and new key names,
                // EditValueChanged fires only if they did not cancel, and the text is refreshed
                // either way.
                DevExpress.XtraEditors.Controls.ChangingEventArgs changingEventArgs = new DevExpress.XtraEditors.Controls.ChangingEventArgs(rec.UniqueKey, v.Key);
                ((DataComparisonRepositoryItemKeyEdit)Properties).RaiseKeyChanging(changingEventArgs);
                if (!changingEventArgs.Cancel)
                    RaiseEditValueChanged();
                ViewInfo.RefreshDisplayText = true;
                ViewInfo.UpdateEditValue();
            }
        }
    }
}

namespace Devart.SytaTor.Compare.Wizards
{
    class KeyEditViewInfo : DevExpress.XtraEditors.ViewInfo.ComboBoxViewInfo
    {
        public KeyEditViewInfo(RepositoryItem item) : base(item)
        {
        }

        public override bool Enabled
        {
            get { return DataComparisonRepositoryItemKeyEdit.EnabledFor(this.EditValue); }
        }

        protected override string GetDisplayText()
        {
            DataComparisonObject cObj = EditValue as DataComparisonObject;
            if (cObj != null)
            {
                // Text is empty when the table is absent or the key has no columns.
                if (Enabled && cObj.KeyColumns.Count > 0)
                    return new KeyColumnSpecimen(cObj.UniqueKey, true).ToString();
                return string.Empty;
            }

            return base.GetDisplayText();
        }
    }
}

namespace Devart.SytaTor.Compare.Wizards
{
    /// <summary>
    /// Adds nothing to ButtonEditPainter and serves as the common painter type for the key and
    /// columns editors.
    /// </summary>
    class KeyEditPainter : DevExpress.XtraEditors.Drawing.ButtonEditPainter
    {
    }
}
