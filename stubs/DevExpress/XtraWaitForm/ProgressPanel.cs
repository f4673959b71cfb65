// Stand-in for DevExpress.XtraWaitForm.ProgressPanel (DevExpress WinForms is not served): a busy indicator, here a
// Windows Forms ProgressBar in marquee style, with the caption settings callers give.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Animation;

namespace DevExpress.XtraWaitForm
{
	public class ProgressPanel : ProgressBar
	{
		public ProgressPanel()
		{
			Style = ProgressBarStyle.Marquee;
			Size = new Size(48, 12);
		}

		public AppearanceObject Appearance { get; } = new AppearanceObject();

		public WaitingAnimatorType WaitAnimationType { get; set; }

		public int RingAnimationDiameter { get; set; }

		public bool ShowCaption { get; set; } = true;

		public bool ShowDescription { get; set; } = true;

		public ContentAlignment ContentAlignment { get; set; }

		public bool AutoHeight { get; set; }

		public bool AutoWidth { get; set; }
	}
}
