// Stand-in for DevExpress.XtraEditors.SplitContainerControl (DevExpress WinForms is not served): a Windows Forms
// SplitContainer; Horizontal places the panels side by side, SplitterPosition is the fixed panel's size
// (kept until the control is large enough for it and the other panel); SuspendLayout/ResumeLayout hold the panels' layout too.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public class SplitContainerControl : SplitContainer
	{
		private readonly SplitGroupPanel panel1;
		private readonly SplitGroupPanel panel2;

		public SplitContainerControl()
		{
			panel1 = new SplitGroupPanel(this, base.Panel1);
			panel2 = new SplitGroupPanel(this, base.Panel2);
		}

		public new SplitGroupPanel Panel1
		{
			get { return panel1; }
		}

		public new SplitGroupPanel Panel2
		{
			get { return panel2; }
		}

		public bool Horizontal
		{
			get { return Orientation == Orientation.Vertical; }
			set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; }
		}

		public new SplitFixedPanel FixedPanel
		{
			get { return (SplitFixedPanel)base.FixedPanel; }
			set { base.FixedPanel = (FixedPanel)value; }
		}

		public SplitCollapsePanel CollapsePanel { get; set; }

		/// <summary>Which panels show: both, or one with the other collapsed.</summary>
		public SplitPanelVisibility PanelVisibility
		{
			get { return Panel1Collapsed ? SplitPanelVisibility.Panel2 : Panel2Collapsed ? SplitPanelVisibility.Panel1 : SplitPanelVisibility.Both; }
			set
			{
				Panel1Collapsed = value == SplitPanelVisibility.Panel2;
				Panel2Collapsed = value == SplitPanelVisibility.Panel1;
			}
		}

		public System.Drawing.Rectangle SplitterBounds => SplitterRectangle;

		/// <summary>
		/// The fixed panel's size; one given before the control is large enough for it and the other panel's MinSize is kept
		/// and taken once it is.
		/// </summary>
		public int SplitterPosition
		{
			get { return FixedPanel == SplitFixedPanel.Panel2 ? Length - SplitterDistance - SplitterWidth : SplitterDistance; }
			set
			{
				if (value > 0)
				{
					pendingPosition = value;
					ApplySplitterPosition();
				}
			}
		}

		private int pendingPosition;

		private void ApplySplitterPosition()
		{
			int distance = FixedPanel == SplitFixedPanel.Panel2 ? Length - pendingPosition - SplitterWidth : pendingPosition;
			if (pendingPosition > 0 && distance > 0 && distance + SplitterWidth < Length)
			{
				SplitterDistance = distance;
				// The other panel's MinSize may have left the fixed panel less: it is tried again as the control grows.
				if (SplitterPosition >= pendingPosition)
					pendingPosition = 0;
			}
		}

		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			ApplySplitterPosition();
		}

		/// <summary>
		/// The panels' layout is held with the container's, as the split container's own panels are.
		/// </summary>
		public new void SuspendLayout()
		{
			base.SuspendLayout();
			base.Panel1.SuspendLayout();
			base.Panel2.SuspendLayout();
		}

		public new void ResumeLayout(bool performLayout)
		{
			base.Panel1.ResumeLayout(performLayout);
			base.Panel2.ResumeLayout(performLayout);
			base.ResumeLayout(performLayout);
		}

		public new void ResumeLayout()
		{
			ResumeLayout(true);
		}

		/// <summary>The size the two panels and the splitter share (the height when the panels are stacked).</summary>
		private int Length
		{
			get { return Orientation == Orientation.Horizontal ? Height : Width; }
		}
	}
}
