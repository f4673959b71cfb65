/*
 * Supplies a grid check-box editor whose value is a DataComparisonResultInfo and whose check state
 * mirrors the record selection of one comparison result. The repository item registers the edit,
 * view info and painter through the shared static Info, and turns the selection into checked,
 * unchecked or indeterminate. The edit control writes checked or unchecked back into the selection
 * and refreshes itself. The view info and painter draw the value's text beside a left-aligned
 * glyph, and hot tracking and mouse toggling are limited to the glyph area near the left edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Utils.Drawing;

namespace Devart.SytaTor.Compare
{
    internal class RepositoryItemCompareResultEdit : RepositoryItemCheckEdit
    {
        /// <summary>
        /// A single registration record tying the editor name to CompareResultEdit, this item,
        /// CompareResultViewInfo and one shared painter instance; both the item and the edit return
        /// it as their EditorClassInfo.
        /// </summary>
        public static EditorClassInfo Info = new EditorClassInfo(nameof(RepositoryItemCompareResultEdit), typeof(CompareResultEdit), typeof(RepositoryItemCompareResultEdit), typeof(CompareResultViewInfo), new CompareResultEditPainter(), false);

        public RepositoryItemCompareResultEdit()
        {
            // The glyph sits at the left and the built-in caption is cleared, because the painter
            // draws the value's own text to the right of the glyph.
            GlyphAlignment = HorzAlignment.Near;
            Caption = string.Empty;
        }

        protected override EditorClassInfo EditorClassInfo => Info;

        public override string EditorTypeName => "CompareResultCheckEdit";

        /// <summary>
        /// Reads the selection for the result's State. A value that is not a
        /// DataComparisonResultInfo, a missing selection or zero included records gives Unchecked;
        /// all records included gives Checked; all excluded gives Unchecked; any other mix is
        /// Indeterminate. For example, 3 of 10 records included gives Indeterminate.
        /// </summary>
        protected override CheckState GetStateByValue(object val, bool allowGrayed)
        {
            DataComparisonResultInfo resultInfo = val as DataComparisonResultInfo;
            if (resultInfo == null)
                return CheckState.Unchecked;
            SyncRecordsStorage storage = resultInfo.Result.GetRecordsSelection(resultInfo.State);
            if (storage == null || storage.IncludedCount == 0)
                return CheckState.Unchecked;
            if (storage.AllIncluded)
                return CheckState.Checked;
            if (storage.AllExcluded)
                return CheckState.Unchecked;
            return CheckState.Indeterminate;
        }
    }

    internal class CompareResultViewInfo : CheckEditViewInfo
    {
        public CompareResultViewInfo(RepositoryItem item)
            : base(item)
        {
        }

        public override bool Enabled
        {
            get
            {
                // Follows the value's ICheckable.Enabled flag; a value that does not implement
                // ICheckable counts as disabled, and the painter then skips the glyph.
                if (!(EditValue is Devart.Shell.Controls.ICheckable checkable))
                    return false;
                return checkable.Enabled;
            }
        }

        public override string DisplayText
        {
            get
            {
                // The text is the value's ToString, which the painter draws next to the glyph; a
                // null value shows nothing.
                if (EditValue != null)
                    return EditValue.ToString();
                return string.Empty;
            }
        }

        /// <summary>
        /// Painters are updated first so the measurements use current painters. The best size is
        /// the check client size widened by the text width, with the height taken as the larger of
        /// the two, then grown by the border.
        /// </summary>
        public override Size CalcBestFit(Graphics g)
        {
            UpdatePainters();
            CalcBestFitTextSize(g);
            Size clientSize = CalcClientSize(g);
            if (!TextSize.IsEmpty)
            {
                clientSize.Width += TextSize.Width;
                clientSize.Height = Math.Max(TextSize.Height, clientSize.Height);
            }
            clientSize = BorderPainter.CalcBoundsByClientRectangle(new BorderObjectInfoArgs(null, new Rectangle(Point.Empty, clientSize), null)).Size;
            return clientSize;
        }

        protected override bool IsHotEdit(EditHitInfo hitInfo)
        {
            // Inside the editor, only points with X below 15 are hot, the same test Toggle uses;
            // other non-empty hits are never hot, and an empty hit falls back to the base logic.
            if (!hitInfo.IsEmpty)
            {
                if (hitInfo.IsInEdit)
                    return hitInfo.HitPoint.X < 15;
                return false;
            }
            return base.IsHotEdit(hitInfo);
        }
    }

    internal class CompareResultEdit : CheckEdit
    {
        private bool fromKeyboard;
        protected override EditorClassInfo EditorClassInfo => RepositoryItemCompareResultEdit.Info;

        public override object EditValue
        {
            set
            {
                // After storing the value, the edit becomes read-only when the result's comparison
                // object fails EditableObject; values of other types leave ReadOnly unchanged.
                base.EditValue = value;
                DataComparisonResultInfo resultInfo = EditValue as DataComparisonResultInfo;
                if (resultInfo != null)
                    Properties.ReadOnly = !DataComparisonRepositoryItemIncludeEdit.EditableObject(resultInfo.ComparisonObject);
            }
        }

        public override CheckState CheckState
        {
            // For a result value, Checked includes all records and Unchecked excludes all of them,
            // while Indeterminate changes no selection. In every case the display text is
            // refreshed and EditValueChanged is raised.
            set
            {
                DataComparisonResultInfo editValue = EditValue as DataComparisonResultInfo;
                if (editValue == null)
                {
                    base.CheckState = value;
                }
                else
                {
                    SyncRecordsStorage recordsSelection = editValue.Result.GetRecordsSelection(editValue.State);
                    if (recordsSelection != null)
                    {
                        if (value == CheckState.Checked)
                        {
                            recordsSelection.AllIncluded = true;
                        }
                        else if (value == CheckState.Unchecked)
                        {
                            recordsSelection.AllExcluded = true;
                        }
                    }
                    ViewInfo.RefreshDisplayText = true;
                    ViewInfo.UpdateEditValue();
                    OnEditValueChanged();
                }
            }
        }

        protected override void OnEditorKeyUp(KeyEventArgs e)
        {
            // Remembers whether the key just released was Space, so Toggle can tell a keyboard
            // toggle from a mouse click.
            fromKeyboard = e.KeyCode == Keys.Space;
            base.OnEditorKeyUp(e);
        }

        /// <summary>
        /// A keyboard toggle always goes through and clears the flag. A mouse toggle happens only
        /// when the cursor is inside the editor with X below 15, so clicking the text leaves the
        /// selection alone.
        /// </summary>
        public override void Toggle()
        {
            if (fromKeyboard)
            {
                fromKeyboard = false;
                base.Toggle();
                return;
            }
            EditHitInfo hitInfo = ViewInfo.CalcHitInfo(ViewInfo.MousePosition);
            if (hitInfo.IsInEdit)
            {
                if (hitInfo.HitPoint.X < 15)
                    base.Toggle();
            }
        }
    }

    internal class CompareResultEditPainter : CheckEditPainter
    {
        protected override void DrawCheck(ControlGraphicsInfoArgs info)
        {
            // The caption is always drawn, but the glyph only when enabled; any state other than
            // Hot is forced to Normal before drawing, so only the normal and hot looks appear.
            CheckEditViewInfo ee = info.ViewInfo as CheckEditViewInfo;
            DrawSimpleCaption(info);
            if (ee.Enabled)
            {
                if (ee.CheckInfo.State != ObjectState.Hot)
                    ee.CheckInfo.State = ObjectState.Normal;
                base.DrawCheck(info);
            }
        }

        private void DrawSimpleCaption(ControlGraphicsInfoArgs ee)
        {
            CompareResultViewInfo edit = ee.ViewInfo as CompareResultViewInfo;
            SolidBrush brush = (SolidBrush)ee.Cache.GetSolidBrush(edit.PaintAppearance.ForeColor);
            StringFormat format = edit.Appearance.GetStringFormat();
            // The text starts 20 scaled pixels to the right of the check bounds and is narrowed by
            // the same amount, leaving room for the glyph on its left.
            Rectangle textBounds = new Rectangle(edit.CheckInfo.Bounds.X + Devart.Shell.Common.Utils.WinUtils.Scale(20), edit.CheckInfo.Bounds.Y, edit.CheckInfo.Bounds.Width - Devart.Shell.Common.Utils.WinUtils.Scale(20), edit.CheckInfo.Bounds.Height);
            ee.Cache.DrawString(edit.DisplayText, edit.Appearance.Font, brush, textBounds, format);
        }
    }
}
