/*
 * Shows a grid cell with the count of mapped columns for a compared table, plus a warning icon and
 * tooltip when the comparison object has warnings. The static Info binds the editor, the
 * repository item, the view info and the painter together. Both the repository item and
 * ButtonEditWithOpacity return it, so the editor framework builds SimpleButtonColumnViewInfo and
 * ColumnsEditErrorIconPainter for the cell. The view info computes the text, font and warning
 * tooltip, and the painter draws the shared warning image in the error icon slot.
 */
using System;
using System.Globalization;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Accessibility;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Compare.Wizards
{
	public class SchemaComparisonRepositoryItemColumnsEdit : RepositoryItemButtonEdit
	{
		public static readonly EditorClassInfo Info =
			new EditorClassInfo("RepositoryItemColumnsEdit", typeof(ButtonEditWithOpacity),
			typeof(SchemaComparisonRepositoryItemColumnsEdit), typeof(SimpleButtonColumnViewInfo),
			new ColumnsEditErrorIconPainter(), false);

        /// <summary>
        /// Returns true for any value, so the view info's Enabled is always true and DisplayText
        /// always takes the count branch for a comparison object.
        /// </summary>
        public static bool EnabledFor(object val)
		{
			return true;
		}

		public SchemaComparisonRepositoryItemColumnsEdit()
		{
			// Hides the text box, so the cell shows only drawn text and cannot be typed into.
			TextEditStyle = TextEditStyles.HideTextEditor;
		}

		protected override EditorClassInfo EditorClassInfo
		{
			get { return Info; }
		}
	}

	internal class ButtonEditWithOpacity : ButtonEdit
	{
		protected override EditorClassInfo EditorClassInfo
		{
			get { return SchemaComparisonRepositoryItemColumnsEdit.Info; }
		}

        public bool IsViewInfoEnabled()
        {
            return this.ViewInfo.Enabled;
        }

    }

	internal class SimpleButtonColumnViewInfo : ButtonEditViewInfo
	{
		private Font fontBold;
		private Font fontUsual;
		private bool disposed;

		public SimpleButtonColumnViewInfo(RepositoryItem item)
			: base(item)
		{
			WinUtils.FixFPU();
			// fontBold is a new font this object owns and disposes; fontUsual is the appearance's
			// own font, kept so DisplayText can switch back to it.
			fontBold = new Font(Appearance.Font, FontStyle.Bold);
			fontUsual = Appearance.Font;
		}


		public override void Dispose()
		{
			base.Dispose();
			// Dispose(true) frees only fontBold, and the disposed flag stops a repeated Dispose
			// from freeing it twice.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (!disposed && disposing)
			{
				fontBold.Dispose();
				disposed = true;
			}
		}

		public override bool Enabled
		{
			get { return SchemaComparisonRepositoryItemColumnsEdit.EnabledFor(EditValue); }
		}

		public override string DisplayText
		{
			get
			{
				SchemaComparisonObject comparisonObject = EditValue as SchemaComparisonObject;
				if (comparisonObject == null)
					return base.DisplayText;

				if (Enabled)
				{
					// Counts come from the source side, which must be an IDbTable. A null
					// MappedSubObjects counts as 0. With 5 columns and 3 mapped, the font becomes
					// bold and the format gets 3 and 5; with 5 of 5 mapped, the usual font is
					// used.
					int columnsCount = ((IDbTable)comparisonObject.Source).Columns.Count;
					int nMapped = comparisonObject.MappedSubObjects == null ? 0 : comparisonObject.MappedSubObjects.Count;
					// The font change is a side effect of reading DisplayText.
					Appearance.Font = (nMapped != columnsCount) ? fontBold : fontUsual;
					return string.Format(CultureInfo.CurrentCulture, CompareSR.ColumnsInComparisonFormat, nMapped, columnsCount);
				}
				else
					return string.Empty;
			}
		}

		private bool HasWarnings()
		{
			SchemaComparisonObject comparisonObject = EditValue as SchemaComparisonObject;
			return comparisonObject != null &&
				comparisonObject.Warnings != null && comparisonObject.Warnings.Count > 0;
		}

		public override string ErrorIconText
		{
			// The text is non-empty only when HasWarnings is true.
			get { return (!HasWarnings()) ? string.Empty : "."; }
		}

		public override ToolTipControlInfo GetToolTipInfo(Point p)
		{
			ToolTipControlInfo info = base.GetToolTipInfo(p);

			// The base tooltip is replaced by the warning list only while the point is inside the
			// error icon bounds.
			if (ErrorIconBounds.Contains(p))
			{
				info.Text = GetWarningsText();
				info.Title = GlossaryRes.Warnings;
				info.ToolTipImage = ServiceManager.Images.GetImage(21);
			}

			return info;
		}

		private string GetWarningsText()
		{
			StringBuilder sb = new StringBuilder();

			foreach (WarningInfo warning in ((SchemaComparisonObject)EditValue).Warnings)
			{
				// Writes each warning's description on its own line.
				sb.AppendLine(warning.Description);
			}

			return sb.ToString();

		}

		protected override void CalcClientRect(Rectangle bounds)
		{
			// Sets the error icon size before the base layout runs, so the base computes
			// ErrorIconBounds from it.
			fErrorIconSize = new Size(WinUtils.Scale(16), WinUtils.Scale(14));
			base.CalcClientRect(bounds);
		}
	}

	internal class ColumnsEditErrorIconPainter : RepositoryItemButtonEmptyPainter
	{
		protected override void DrawErrorIcon(ControlGraphicsInfoArgs info)
		{
			BaseEditViewInfo bvi = info.ViewInfo as BaseEditViewInfo;

			// Draws nothing when there are no icon bounds; otherwise draws the shared warning
			// image one pixel below the icon's top-left corner.
			if (bvi.ErrorIconBounds.IsEmpty)
				return;

			Point p = bvi.ErrorIconBounds.Location;
			p.Offset(0,1);
			info.Cache.Graphics.DrawImage(SchemaComparisonRepositoryItemIncludeEdit.WarningImage, p);
		}
	}
}
