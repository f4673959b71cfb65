/*
 * Provides the in-place check box that includes a comparison row. The repository item registers
 * IncludeEdit with CheckEditViewInfo and IncludeEditPainter, and derives the check state from the
 * row's IncludeInComparison. EnabledFor is the shared test: a row blocked by a missing table or
 * view, or by missing key columns, shows Indeterminate, becomes read-only in the editor and is
 * painted with a warning image instead of a check box. Toggling the box writes straight into the
 * row through SetInclude.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using Devart.Shell;
using Devart.Shell.Common.Utils;

namespace Devart.SytaTor.Compare.Wizards
{
    public class DataComparisonRepositoryItemIncludeEdit : RepositoryItemCheckEdit
    {
        public static readonly EditorClassInfo Info = new EditorClassInfo(
            "DataComparisonRepositoryItemIncludeEdit",
            typeof(IncludeEdit),
            typeof(DataComparisonRepositoryItemIncludeEdit),
            typeof(CheckEditViewInfo),
            new IncludeEditPainter(),
            false
        );

        internal static readonly Image img = ServiceManager.Images.GetImage(21);

        /// <summary>
        /// Accepts a DataComparisonObject, or an InclusionNode tested through its comparison
        /// object; any other value, null included, counts as enabled.
        /// </summary>
        public static bool EnabledFor(object val)
        {
            DataComparisonObject obj = val as DataComparisonObject;
            if (obj != null)
                return (obj.Validity & (DataComparisonObjectValidity.TableAbsent | DataComparisonObjectValidity.TableOrViewAbsent | DataComparisonObjectValidity.NoKeyColumnsSelected)) == 0;
            InclusionNode node = val as InclusionNode;
            return node == null || (node.GetComparisonObject().Validity & (DataComparisonObjectValidity.TableAbsent | DataComparisonObjectValidity.TableOrViewAbsent | DataComparisonObjectValidity.NoKeyColumnsSelected)) == 0;
        }

        protected override EditorClassInfo EditorClassInfo
        {
            get { return Info; }
        }

        protected override CheckState GetStateByValue(object val, bool allowGrayed)
        {
            DataComparisonObject comparisonObject = val as DataComparisonObject;
            if (comparisonObject == null)
                return base.GetStateByValue(val, allowGrayed);
            // Blocked rows report Indeterminate whatever their IncludeInComparison value.
            if (!EnabledFor(val))
                return CheckState.Indeterminate;
            return this.GetInclude(comparisonObject) ? CheckState.Checked : CheckState.Unchecked;
        }

        /// <summary>
        /// GetInclude and SetInclude are a virtual pair that binds the check box to a row flag; a
        /// derived item may override both to bind another flag.
        /// </summary>
        protected internal virtual bool GetInclude(DataComparisonObject comparisonObject)
        {
            return comparisonObject.IncludeInComparison;
        }

        protected internal virtual void SetInclude(DataComparisonObject comparisonObject, bool value)
        {
            comparisonObject.IncludeInComparison = value;
        }
    }
}

namespace Devart.SytaTor.Compare.Wizards
{
#region IncludeEdit class

    class IncludeEdit : CheckEdit
    {
        protected override EditorClassInfo EditorClassInfo
        {
            get { return DataComparisonRepositoryItemIncludeEdit.Info; }
        }

        public override object EditValue
        {
            get { return base.EditValue; }
            set
            {
                base.EditValue = value;
                // Read-only is recalculated for each new value, so a blocked row cannot be
                // toggled.
                Properties.ReadOnly = !DataComparisonRepositoryItemIncludeEdit.EnabledFor(value);
            }
        }
        public override CheckState CheckState
        {
            set
            {
                // The new state goes to the row instead of base.CheckState, and only Checked means
                // included, so Indeterminate stores false. The display is then refreshed and
                // EditValueChanged is raised, because the edit value is still the same row object.
                DataComparisonObject comparisonObject = EditValue as DataComparisonObject;
                if (comparisonObject == null)
                {
                    base.CheckState = value;
                }
                else
                {
                    ((DataComparisonRepositoryItemIncludeEdit)Properties).SetInclude(comparisonObject, value == CheckState.Checked);
                    ViewInfo.RefreshDisplayText = true;
                    ViewInfo.UpdateEditValue();
                    OnEditValueChanged();
                }
            }

        }
    }
#endregion

#region IncludeEditPainter class

    class IncludeEditPainter : CheckEditPainter
    {
        protected override void DrawCheck(ControlGraphicsInfoArgs info)
        {
            if (DataComparisonRepositoryItemIncludeEdit.EnabledFor(((CheckEditViewInfo)info.ViewInfo).EditValue))
            {
                base.DrawCheck(info);
            }
            else
            {
                DrawImage(DataComparisonRepositoryItemIncludeEdit.img, info);
            }
        }

        protected void DrawImage(Image image, ControlGraphicsInfoArgs info)
        {
            // Centers the image horizontally plus one pixel, 2 pixels below the top. Example: a
            // 40-pixel cell and a 16-pixel image give X = 12 + 1 = 13.
            int X = (info.Bounds.Width - DataComparisonRepositoryItemIncludeEdit.img.Width) / 2 + 1;
            info.Cache.Graphics.DrawImageUnscaled(image, info.Bounds.X + X, info.Bounds.Y + 2);
        }
    }
#endregion
}
