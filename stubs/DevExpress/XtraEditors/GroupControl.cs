// Stand-in for DevExpress.XtraEditors.GroupControl (DevExpress WinForms is not served): a panel with its Text as a caption
// over its content.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public class GroupControl : PanelControl
	{
		public GroupControl()
		{
			Padding = new Padding(2, 20, 2, 2);
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			TextRenderer.DrawText(e.Graphics, Text, Font, new Point(4, 3), ForeColor);
		}
	}
}
