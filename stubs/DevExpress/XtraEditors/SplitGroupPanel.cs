// Stand-in for DevExpress.XtraEditors.SplitGroupPanel (DevExpress WinForms is not served): one side of a
// SplitContainerControl; MinSize is that panel's minimum size.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public class SplitGroupPanel
	{
		private readonly SplitContainer owner;
		private readonly SplitterPanel panel;

		internal SplitGroupPanel(SplitContainer owner, SplitterPanel panel)
		{
			this.owner = owner;
			this.panel = panel;
		}

		/// <summary>The panel itself, for callers that take the group panel as a control.</summary>
		public static implicit operator Control(SplitGroupPanel group)
		{
			return group?.panel;
		}

		public Control.ControlCollection Controls
		{
			get { return panel.Controls; }
		}

		public string Name
		{
			get { return panel.Name; }
			set { panel.Name = value; }
		}

		/// <summary>The panel's place and size follow its container's splitter.</summary>
		public System.Drawing.Point Location
		{
			get { return panel.Location; }
			set { }
		}

		public System.Drawing.Size Size
		{
			get { return panel.Size; }
			set { }
		}

		public int TabIndex
		{
			get { return panel.TabIndex; }
			set { panel.TabIndex = value; }
		}

		public void SuspendLayout()
		{
			panel.SuspendLayout();
		}

		public void ResumeLayout(bool performLayout)
		{
			panel.ResumeLayout(performLayout);
		}

		public bool Enabled
		{
			get { return panel.Enabled; }
			set { panel.Enabled = value; }
		}

		public int MinSize
		{
			get { return panel == owner.Panel1 ? owner.Panel1MinSize : owner.Panel2MinSize; }
			set
			{
				if (panel == owner.Panel1)
					owner.Panel1MinSize = value;
				else
					owner.Panel2MinSize = value;
			}
		}
	}
}
