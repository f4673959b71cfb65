/*
 * Paints the include check box for comparison objects, choosing between nothing, a warning icon, a
 * greyed check box or the normal one.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.Shell;

namespace ComparisonUI
{
	internal class CheckEditIncludePainter : CheckEditPainter
	{
		internal static readonly Image WarningImage = ServiceManager.Images.GetImage(21);

		protected override void DrawCheck(ControlGraphicsInfoArgs info)
		{
			CheckEditViewInfo checkEditViewInfo = (CheckEditViewInfo)info.ViewInfo;
			// With no operation, an equal object draws nothing and one with a warning message
			// draws only the icon. An operation that can't be toggled shows its include state
			// disabled. Every other case, and any non-comparison value, falls through to the
			// normal check.
			if (checkEditViewInfo.EditValue is SchemaComparisonObject schemaComparisonObject)
			{
				if (schemaComparisonObject.Operation == SyncActions.None)
				{
					if (schemaComparisonObject.State == ComparisonState.Equal)
					{
						return;
					}
					if (!string.IsNullOrEmpty(schemaComparisonObject.WarningMessage))
					{
						DrawImageCentered(WarningImage, info);
						return;
					}
				}
				else if (!schemaComparisonObject.AllowToggleOperation)
				{
					((CheckObjectInfoArgs)checkEditViewInfo.CheckInfo).CheckState = ((!schemaComparisonObject.IncludeInScript) ? CheckState.Unchecked : CheckState.Checked);
					((ObjectInfoArgs)checkEditViewInfo.CheckInfo).State = ObjectState.Disabled;
				}
			}
			base.DrawCheck(info);
		}

		private void DrawImageCentered(Image image, ControlGraphicsInfoArgs info)
		{
			// Centres horizontally with one extra pixel and places the image two pixels below the
			// top; for example, a 20-pixel cell and a 16-pixel image give an offset of 3.
			int offset = (info.Bounds.Width - WarningImage.Width) / 2 + 1;
			info.Cache.Graphics.DrawImageUnscaled(image, info.Bounds.X + offset, info.Bounds.Y + 2);
		}
	}
}
