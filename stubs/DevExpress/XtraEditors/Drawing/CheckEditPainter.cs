// Stand-in for DevExpress.XtraEditors.Drawing.CheckEditPainter (DevExpress WinForms is not served): draws a check
// editor's box as Windows Forms draws a check box, in the state its view info holds.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Drawing
{
	public class CheckEditPainter
	{
		public void Draw(ControlGraphicsInfoArgs info)
		{
			DrawCheck(info);
		}

		protected virtual void DrawCheck(ControlGraphicsInfoArgs info)
		{
			CheckObjectInfoArgs check = (info.ViewInfo as CheckEditViewInfo)?.CheckInfo;
			if (check == null)
				return;
			ButtonState state = check.CheckState == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal;
			if (check.State == ObjectState.Disabled)
				state |= ButtonState.Inactive;
			int size = System.Math.Min(13, System.Math.Min(info.Bounds.Width, info.Bounds.Height));
			Rectangle box = new Rectangle(info.Bounds.X + (info.Bounds.Width - size) / 2, info.Bounds.Y + (info.Bounds.Height - size) / 2, size, size);
			ControlPaint.DrawCheckBox(info.Cache.Graphics, box, state);
		}
	}
}
