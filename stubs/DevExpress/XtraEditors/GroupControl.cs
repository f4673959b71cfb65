// Stand-in for DevExpress.XtraEditors.GroupControl (DevExpress WinForms is not served): a panel with its Text as a
// caption above its controls.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
	public class GroupControl : PanelControl
	{
		public GroupControl()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();

		/// <summary>Whether the caption is drawn above the controls (and takes its room).</summary>
		public bool ShowCaption
		{
			get { return showCaption; }
			set
			{
				showCaption = value;
				PerformLayout();
				Invalidate();
			}
		}

		private bool showCaption = true;

		private int CaptionHeight
		{
			get { return ShowCaption ? Font.Height + 4 : 0; }
		}

		public override Rectangle DisplayRectangle
		{
			get
			{
				Rectangle area = base.DisplayRectangle;
				int caption = CaptionHeight;
				return new Rectangle(area.X, area.Y + caption, area.Width, System.Math.Max(0, area.Height - caption));
			}
		}

		/// <summary>An auto-sized group is as high as its controls and the caption above them.</summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			Size size = base.GetPreferredSize(proposedSize);
			return AutoSize ? new Size(size.Width, size.Height + CaptionHeight) : size;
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
			if (ShowCaption)
				TextRenderer.DrawText(e.Graphics, Text, Font, new Point(2, 2), ForeColor, TextFormatFlags.HidePrefix);
		}
	}
}
