/*
 * Provides the grid editor for a compared object's include-in-script flag, whose repository item,
 * edit control and painter all read a DataComparisonObjectCheckInfo value. The edit reports
 * Unchecked for objects that cannot be included, and writing a state sets the object's
 * IncludeInScript. Objects with an error message are made read-only. For several kinds of object,
 * the painter draws a state image, or nothing at all, in place of the check box.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using static Devart.Shell.ServiceManager;

namespace Devart.SytaTor.Compare
{
    /// <summary>
    /// Check-box editor for a compared object's "include in script" flag. Its value is a
    /// DataComparisonObjectCheckInfo.
    /// </summary>
    internal class DataComparisonRepositoryItemIncludeEdit : RepositoryItemCheckEdit
    {
        public static readonly EditorClassInfo Info = new EditorClassInfo("RepositoryItemIncludeInScriptEdit", typeof(DataComparisonIncludeEdit), typeof(DataComparisonRepositoryItemIncludeEdit), typeof(CheckEditViewInfo), new DataComparisonIncludeEditPainter(), false);

        /// <summary>
        /// Shared image drawn for objects with an error message.
        /// </summary>
        internal static readonly Image CommentImage = Images.GetImage(20);

        /// <summary>
        /// True only for a DataComparisonObject whose ErrorMessage is null or empty; anything else,
        /// including null, is not editable. This editor and the result editor both use it to set
        /// ReadOnly.
        /// </summary>
        public static bool EditableObject(object value)
        {
            DataComparisonObject cobj = value as DataComparisonObject;
            if (cobj == null)
                return false;
            return string.IsNullOrEmpty(cobj.ErrorMessage);
        }

        protected override EditorClassInfo EditorClassInfo => Info;

        /// <summary>
        /// Unlike the edit's CheckState getter, this ignores CanIncludeInScript and returns the
        /// stored state as it is.
        /// </summary>
        protected override CheckState GetStateByValue(object val, bool allowGrayed)
        {
            DataComparisonObjectCheckInfo item = val as DataComparisonObjectCheckInfo;
            if (item != null)
                return item.CheckState;
            return base.GetStateByValue(val, allowGrayed);
        }
    }

    internal class DataComparisonIncludeEdit : CheckEdit
    {
        protected override EditorClassInfo EditorClassInfo => DataComparisonRepositoryItemIncludeEdit.Info;

        public override object EditValue
        {
            set
            {
                base.EditValue = value;
                var editValue = value as DataComparisonObjectCheckInfo;
                if (editValue != null)
                    Properties.ReadOnly = !DataComparisonRepositoryItemIncludeEdit.EditableObject(editValue.ComparisonObject);
            }
        }

        public override CheckState CheckState
        {
            get
            {
                // Objects that cannot be included always read Unchecked, whatever their stored
                // state.
                var editValue = EditValue as DataComparisonObjectCheckInfo;
                if (editValue == null)
                    return base.CheckState;
                if (!editValue.ComparisonObject.CanIncludeInScript)
                    return CheckState.Unchecked;
                return editValue.CheckState;
            }
            set
            {
                // Writes to non-includable objects are dropped without any refresh. Otherwise only
                // Checked sets IncludeInScript to true, so both Unchecked and Indeterminate clear
                // it, then the display refreshes and EditValueChanged fires.
                var editValue = EditValue as DataComparisonObjectCheckInfo;
                if (editValue == null)
                {
                    base.CheckState = value;
                    return;
                }
                if (!editValue.ComparisonObject.CanIncludeInScript)
                    return;
                editValue.ComparisonObject.IncludeInScript = value == CheckState.Checked;
                ViewInfo.RefreshDisplayText = true;
                ViewInfo.UpdateEditValue();
                OnEditValueChanged();
            }
        }
    }

    internal class DataComparisonIncludeEditPainter : StateImageCheckEditPainter
    {
        /// <summary>
        /// An object without records that passes EnabledFor shows the comment image if it has an
        /// error message, and nothing otherwise. A non-includable object shows the comment image on
        /// error, else the other image if it has a validity description, else nothing. Only
        /// includable objects reach the base check-box drawing.
        /// </summary>
        protected override void DrawCheck(ControlGraphicsInfoArgs info)
        {
            var dci = ((CheckEditViewInfo)info.ViewInfo).EditValue as DataComparisonObjectCheckInfo;
            if (dci.ComparisonObject != null && !dci.ComparisonObject.HasRecords && Wizards.DataComparisonRepositoryItemIncludeEdit.EnabledFor(((CheckEditViewInfo)info.ViewInfo).EditValue))
            {
                if (dci.ComparisonObject.ErrorMessage.Length > 0)
                    DrawStateImage(DataComparisonRepositoryItemIncludeEdit.CommentImage, info);
                return;
            }
            if (!dci.ComparisonObject.CanIncludeInScript)
            {
                if (!string.IsNullOrEmpty(dci.ComparisonObject.ErrorMessage))
                    DrawStateImage(DataComparisonRepositoryItemIncludeEdit.CommentImage, info);
                else if (!string.IsNullOrEmpty(dci.ComparisonObject.ValidityDescription))
                    DrawStateImage(Wizards.DataComparisonRepositoryItemIncludeEdit.img, info);
                return;
            }
            base.DrawCheck(info);
        }
    }
}
