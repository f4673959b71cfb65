// Stand-in for DevExpress.XtraEditors.ProgressBarControl (DevExpress WinForms is not served): a ProgressBar whose
// Position is its value (0-100).
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public class ProgressBarControl : ProgressBar
	{
		/// <summary>How the bar is drawn; the Windows Forms bar draws itself, so these are kept only.</summary>
		public DevExpress.XtraEditors.Repository.RepositoryItemProgressBar Properties { get; } = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();

		public event System.EventHandler PositionChanged;

		public int Position
		{
			get { return Value; }
			set
			{
				int position = System.Math.Max(Minimum, System.Math.Min(Maximum, value));
				if (position == Value)
					return;
				Value = position;
				PositionChanged?.Invoke(this, System.EventArgs.Empty);
			}
		}
	}
}
